/*
 * Presenter contract for additional statistics: binds the view and handles closing and display
 * changes.
 */
namespace ForexStrategyBuilder.Presentation.Interfaces
{
    public interface IAdditionalStatsPagePresenter
    {
        void SetView(IAdditionalStatsPage additionalStatsPage);
        void OnPageClosing();
        void DisplaySettingsChanged();
    }
}
