using ForexStrategyBuilder.Infrastructure.Entities;

namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// The Interface for the Data Statistics Page
    /// </summary>
    public interface IDataStatisticsPage
    {
        /// <summary>
        /// Sets the flag that indicates a report for changes needed
        /// </summary>
        bool IsReportChanges { set; }

        /// <summary>
        /// Sets the statistics data
        /// </summary>
        void SetDataStatistics(InfoRecord[] infoRecords);

        /// <summary>
        /// Sets the data information
        /// </summary>
        void SetDataParameters(InfoRecord[] value);

        /// <summary>
        /// Sets the Symbol parameters
        /// </summary>
        void SetSymbolParameters(InfoRecord[] value);

        /// <summary>
        /// Sets the loading log
        /// </summary>
        void SetLoadingOutput(string value);

        /// <summary>
        /// Gets the Selected data
        /// </summary>
        string GetSelectedData();

        /// <summary>
        /// Sets whether the "Release unused data" button is enabled
        /// </summary>
        void SetReleaseUnusedDataEnabled(bool value);

        /// <summary>
        /// Sets whether the "Reload selected data" button is enabled
        /// </summary>
        void SetReloadSelectedDataEnabled(bool value);

        /// <summary>
        /// Sets whether the "Reload all data" button is enabled
        /// </summary>
        void SetReloadAllDataEnabled(bool value);

        /// <summary>
        /// Sets the list of currently loaded data sets
        /// </summary>
        void SetLoadedDataList(string[] dataIdList);
    }
}
