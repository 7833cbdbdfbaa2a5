namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// The Interface for the Intrabar Statistics Page Presenter
    /// </summary>
    public interface IIntrabarStatsPagePresenter
    {
        /// <summary>
        /// Sets the view
        /// </summary>
        /// <param name="intrabarStatsPage"></param>
        /// <param name="pageDto"></param>
        void SetView(IIntrabarStatsPage intrabarStatsPage, object pageDto);

        /// <summary>
        /// Executes actions when loading
        /// </summary>
        void View_Load();

        /// <summary>
        /// Commands executed when the application is closing
        /// </summary>
        void View_Closing();

        /// <summary>
        /// Executes actions when the page gets focus
        /// </summary>
        void View_Enter();

        /// <summary>
        /// Executes actions when the page loses focus
        /// </summary>
        void View_Leave();

        /// <summary>
        /// Controls the event when the data source is changed
        /// </summary>
        /// <param name="dataId">Data id </param>
        void SelectedDataChanged(string dataId);

        /// <summary>
        /// Control the ReleaseUnusedData event
        /// </summary>
        void ReleaseUnusedData();

        /// <summary>
        /// Opens the data directory
        /// </summary>
        /// <param name="dataId">Data id</param>
        void OpenDataDir(string dataId);
    }
}
