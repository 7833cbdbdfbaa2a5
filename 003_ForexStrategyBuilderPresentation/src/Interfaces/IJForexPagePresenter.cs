/*
 * Defines the presenter for the JForex import page: after SetView, the page forwards lifecycle
 * events, folder browsing, option edits, starting and stopping an import, and a help request.
 */
namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// Presenter Interface for the JForex import page
    /// </summary>
    public interface IJForexPagePresenter
    {
        void SetView(IJForexPage jForexPage, object pageDto);
        void View_Load();
        void View_Closing();
        void View_Enter();
        void View_Leave();
        void BrowseInput(string path);
        void BrowseOutput(string path);
        void StartImport();
        void StopImport();
        void View_OptionChanged();
        void GoToJForexImportHelp();
    }
}
