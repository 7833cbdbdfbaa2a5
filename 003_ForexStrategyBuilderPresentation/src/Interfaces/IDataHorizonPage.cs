using System;

namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// The Interface for the Data Horizon Page
    /// </summary>
    public interface IDataHorizonPage
    {
        /// <summary>
        /// Sets the flag that indicates a report for changes needed
        /// </summary>
        bool IsReportChanges { set; }

        /// <summary>
        /// Gets or sets the Max Data Bars
        /// </summary>
        int MaxDataBars { get; set; }

        /// <summary>
        /// Sets the Min Data Bars
        /// </summary>
        int MinDataBars { set; }

        /// <summary>
        /// Gets or sets the Start date
        /// </summary>
        DateTime StartDate { get; set; }

        /// <summary>
        /// Gets or sets the End date
        /// </summary>
        DateTime EndDate { get; set; }

        /// <summary>
        /// Gets or sets the flag of using the start date
        /// </summary>
        bool IsUseStartDate { get; set; }

        /// <summary>
        /// Gets or sets the flag of using the end date
        /// </summary>
        bool IsUseEndDate { get; set; }

        /// <summary>
        /// Gets or sets the avalable data source names
        /// </summary>
        string[] DataSourceNames { get; set; }

        /// <summary>
        /// Gets or sets the selected data source name
        /// </summary>
        string SelectedDataSourceName { get; set; }

        /// <summary>
        /// Sets the allowed maximum loaded data bars
        /// </summary>
        int MaxDataBarsLimit { set; }

        /// <summary>
        /// Gets or sets the Max amount of intrabars
        /// </summary>
        int MaxIntrabars { get; set; }

        /// <summary>
        /// Sets the max amount of intrabars
        /// </summary>
        int MaxIntrabarsLimit { set; }
    }
}
