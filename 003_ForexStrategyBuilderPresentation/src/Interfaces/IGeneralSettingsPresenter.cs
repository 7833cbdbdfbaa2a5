/*
 * Defines the presenter for IGeneralSettings: SetView binds the page, and then profile, settings
 * and program-state changes and closing arrive as calls.
 */
namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// Interface for the General Settings Presenter
    /// </summary>
    public interface IGeneralSettingsPresenter
    {
        void SetView(IGeneralSettings generalSettings, object pageDto);
        void View_Closing();
        void SelectedProfileChanged(string profileName);
        void SettingsChanged(string profileName);
        void CustomerExperienceProgramStateChanged();
    }
}
