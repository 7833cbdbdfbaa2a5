using System;

namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// The Interface for the Data Feed Page
    /// </summary>
    public interface IDataFeedPage
    {
        /// <summary>
        /// Gets or sets the flag that indicates a report for changes needed
        /// </summary>
        bool IsReportChanges { get; set; }

        /// <summary>
        /// Gets the checked Symbols
        /// </summary>
        string[] SelectedSymbols { get; }

        /// <summary>
        /// Gets or sets the data source names
        /// </summary>
        string[] DataSourceNames { get; set; }

        /// <summary>
        /// Sets the selected data source name
        /// </summary>
        void SetSelectedDataSourceName(string value);

        /// <summary>
        /// Gets the selected data source name
        /// </summary>
        /// <returns></returns>
        string GetSelectedDataSourceName();

        /// <summary>
        /// Sets the available and the checked Symbols
        /// </summary>
        /// <param name="availableSymbols">Available Symbols</param>
        /// <param name="checkedSymbols">Checked Symbols</param>
        void SetSymbols(string[] availableSymbols, string[] checkedSymbols);

        /// <summary>Sets whether the TZ change is enabled</summary>
        void SetIsChangeTimeZone(bool value);

        /// <summary>Gets whether the TZ change is enabled</summary>
        bool GetIsChangeTimeZone();

        /// <summary>Sets the timezone list</summary>
        void SetTimeZones(string[] zoneList);

        /// <summary>Sets the currect time zone</summary>
        void SetTimeZone(string zone);

        /// <summary>
        /// Sets whether the page shows itself as busy, for example while a download runs; the flag
        /// is passed as a plain bool, unlike other pages that take a BusyStatus value.
        /// </summary>
        void SetBusyStatus(bool status);

        /// <summary>
        /// Appends message to the Log panel
        /// </summary>
        /// <param name="message">Message</param>
        void AppendLogMessage(string message);

        /// <summary>
        /// Sets the progress bar
        /// </summary>
        /// <param name="progress">Progress value</param>
        void SetProgress(int progress);
    }
}
