namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// The Interface for the Data Sources Page Presenter
    /// </summary>
    public interface IDataSourcesPagePresenter
    {
        /// <summary>
        /// Sets the view
        /// </summary>
        /// <param name="dataSourcesPage"></param>
        /// <param name="pageDto"></param>
        void SetView(IDataSourcesPage dataSourcesPage, object pageDto);

        /// <summary>
        /// Controls the event when the users changed the order of the Data Sources
        /// </summary>
        /// <param name="dataSourcesNames">New order of the Data Sources</param>
        void DataSourcesReordered(string[] dataSourcesNames);
        
        /// <summary>
        /// Indicates whether a new Data Source can be added
        /// </summary>
        /// <param name="dataSourceName">Datasource to add</param>
        /// <returns>True if can be added</returns>
        bool CanAddDataSource(string dataSourceName);

        /// <summary>
        /// Adds a new Data Source
        /// </summary>
        /// <param name="dataSourceName">The name of the new Data Source</param>
        void AddDataSource(string dataSourceName, bool isCopy, string sourceName, string directory, bool isCreateDir);

        /// <summary>
        /// Deletes a Data Source
        /// </summary>
        /// <param name="dataSourceName">Data Source name to delete</param>
        void DeleteDataSource(string dataSourceName);

        /// <summary>
        /// Executes actions when the Main Control is closing
        /// </summary>
        void View_Closing();

        /// <summary>
        /// Sets whether the active Data Source has the ability to change properties
        /// </summary>
        void SelectedDataSourceChanged(string dataSourceName);

        /// <summary>
        /// DataFolder Browse Button click
        /// </summary>
        void BrowseFolder();

        /// <summary>
        /// Settings Tab Data Folder browse button click
        /// </summary>
        void SettingsBrowseFolder();

        /// <summary>
        /// Controls a change in the page properties.
        /// </summary>
        /// <param name="dataSourceName">Selected Data Source</param>
        /// <param name="directory">Data directory</param>
        /// <param name="description">Data source description</param>
        void ApplyChanges(string dataSourceName, string directory, string description);

        /// <summary>
        /// Executes opening DAta source directory action
        /// </summary>
        /// <param name="dataSourceName">Data source</param>
        void OpenDataDir(string dataSourceName);

        /// <summary>
        /// Executes the Reload Data Files action
        /// </summary>
        void ReloadDataFiles();

        /// <summary>
        /// Executesimporting from Instrument xml action
        /// </summary>
        void ImportInstrumentXml_Clicked();

        /// <summary>
        /// Executes importing from another data source
        /// </summary>
        /// <param name="fromDataSourceName">Data source to import from</param>
        void ImportDataSource_Click(string fromDataSourceName);

        /// <summary>
        /// Executes the MT4 data source import
        /// </summary>
        /// <param name="connectionId">Selected connection Id</param>
        void ImportMT4_Click(int connectionId);

        /// <summary>
        /// Control the Connection Id changed event
        /// </summary>
        void ConnectionIdChanged();
    }
}
