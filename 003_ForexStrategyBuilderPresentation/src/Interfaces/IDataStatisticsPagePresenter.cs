namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// The Interface for the Data Statistics Page Presenter
    /// </summary>
    public interface IDataStatisticsPagePresenter
    {
        /// <summary>
        /// Sets the view
        /// </summary>
        void SetView(IDataStatisticsPage dataStatisticsPage, object pageDto);

        /// <summary>
        /// Loads the Data Statistics page
        /// </summary>
        void View_Load();

        /// <summary>
        /// Executes actions when the page is closing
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
        /// Updates the Data Statistics
        /// </summary>
        /// <param name="dataId">Data Id</param>
        void SelectedDataChanged(string dataId);

        /// <summary>
        /// Releases unused data
        /// </summary>
        void ReleaseUnusedData();

        /// <summary>
        /// Reloads the selected data source
        /// </summary>
        void ReloadSelectedFile(string dataId);

        /// <summary>
        /// Reloads all data sources
        /// </summary>
        void ReloadAllFiles();

        /// <summary>
        /// Opens the data directory
        /// </summary>
        /// <param name="dataId"></param>
        void OpenDataDir(string dataId);
    }
}
