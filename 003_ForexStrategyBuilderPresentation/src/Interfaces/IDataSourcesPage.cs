namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// The Interface for the Data Sources Page
    /// </summary>
    public interface IDataSourcesPage
    {
        /// <summary>
        /// Gets or sets the data source names
        /// </summary>
        string[] DataSourceNames { get; set; }
        
        /// <summary>
        /// Gets or sets the selected data source name
        /// </summary>
        string SelectedDataSourceName { get; set; }

        /// <summary>
        /// Sets the list of source names for virtual source import
        /// </summary>
        string[] ImportDataSourceNames { set; }

        /// <summary>
        /// Gets the source name to import from
        /// </summary>
        string FromDataSourceName { get; }

        /// <summary>
        /// Gets or sets the new data source location
        /// </summary>
        string NewDataDirectory { get; set; }

        /// <summary>
        /// Gets or sets whether to create the directory of the new data
        /// </summary>
        bool IsCreateDataDir { get; set; }

        /// <summary>
        /// Gets or sets the Source folder in the Settings page
        /// </summary>
        string SettingsDataDirectory { get; set; }

        /// <summary>
        /// Gets or sets the Description in the Settings page
        /// </summary>
        string SettingsDescription { get; set; }

        /// <summary>
        /// Sets whether the Selected Data Source can be deleted
        /// </summary>
        void SetCanDeleteSelectedDataSource(bool status);

        /// <summary>
        /// Asks whether the Data Source has to be deleted
        /// </summary>
        bool ConfirmDelete(string name);

        /// <summary>
        /// Lets the user browse for a data folder
        /// </summary>
        /// <param name="initialPath">Initial folder</param>
        /// <returns>The selected folder</returns>
        string BrowseDataFolder(string initialPath);

        /// <summary>
        /// Gets or sets whether to copy the names of the loaded sources
        /// </summary>
        bool IsCopySymbols { get; set; }

        /// <summary>
        /// Sets the flag that indicates a report for changes needed
        /// </summary>
        bool IsReportChanges { set; }

        /// <summary>
        /// Gets or sets whether check data at loading
        /// </summary>
        bool IsCheckDataAtLoad { get; set; }

        /// <summary>
        /// Gets or sets whether to skip bad data entirely
        /// </summary>
        bool IsCutOffBadData { get; set; }

        /// <summary>
        /// Gets or sets whether to skip Sat and Sun data
        /// </summary>
        bool IsCutOffSatSunData { get; set; }

        /// <summary>
        /// Gets or sets whether to fill in data gaps
        /// </summary>
        bool IsFillInDataGaps { get; set; }

        /// <summary>
        /// Gets or sets whether fo cache data files
        /// </summary>
        bool IsCacheDataFiles { get; set; }

        /// <summary>
        /// Sets whether to import data source
        /// </summary>
        bool ImportDataSourceEnabled { set; }

        /// <summary>
        /// Sets the Import from MT4 button enablity
        /// </summary>
        void SetImportFromMT4Enabled(bool value);

        /// <summary>
        /// Gets the selected MT4 Import connection id
        /// </summary>
        int Mt4ImportConnectionId { get; }
    }
}
