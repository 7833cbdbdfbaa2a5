/*
 * Defines the presenter for profile management. CanAddProfile returns a bool for a proposed name,
 * and AddProfile takes a flag and a source profile name for copying settings. ProfilesReordered
 * passes the full list of names in their new order.
 */
namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// Interface of the Profiles page presenter.
    /// </summary>
    public interface IProfilesPagePresenter
    {
        void SetView(IProfilesPage profilesPage, object pageDto);

        void ProfilesReordered(string[] profilesNames);

        bool CanAddProfile(string profileName);

        void AddProfile(string profileName, bool isCopySettings, string sourceProfile);

        void DeleteProfile(string profileName);

        void View_Closing();

        void SelectedProfileChanged(string profileName);

        void ProfileChanged(string profileName);
    }
}
