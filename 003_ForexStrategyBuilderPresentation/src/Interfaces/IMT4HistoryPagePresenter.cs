namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// Interface for the presenter of the MT4 HST history import page.
    /// </summary>
    public interface IMT4HistoryPagePresenter
    {
        /// <summary>
        /// The page DTO is passed as a plain object, so each presenter casts it to its own type.
        /// </summary>
        void SetView(IMT4HistoryPage mt4HistoryPage, object pageDto);

        void View_Load();

        void View_Closing();

        void View_Enter();

        void View_Leave();

        /// <summary>
        /// The path is the one currently shown, and browsing starts from it.
        /// </summary>
        void BrowseInput(string path);

        void BrowseOutput(string path);

        void StartImport();

        void StopImport();

        void View_OptionChanged();

        void GoToMt4HstImportHelpHel();
    }
}
