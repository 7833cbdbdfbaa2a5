using System;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Presentation.Enums;

namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// The Interface for the Comparator Page
    /// </summary>
    public interface IComparatorPage
    {
        /// <summary>
        /// Sets whether the options are enabled
        /// </summary>
        bool OptionsEnable { set; }

        /// <summary>
        /// Gets or sets the flag that indicates a report for changes needed
        /// </summary>
        bool IsReportChanges { get; set; }

        /// <summary>
        /// Gets or sets the options
        /// </summary>
        ComparatorOptions Options { get; set; }

        /// <summary>
        /// Updates the progress bar
        /// </summary>
        /// <param name="progressPercent">Progress value from 0 to 100</param>
        void UpdateProgress(int progressPercent);

        /// <summary>
        /// Sets the validation error
        /// </summary>
        /// <param name="message">Validation message</param>
        void SetValidationErrorMessage(string message);

        /// <summary>
        /// Sets the Start/Stop button
        /// </summary>
        /// <param name="status">Status of Start Stop Button</param>
        void SetStartStopButton(StartStopStatus status);

        /// <summary>
        /// Sets whether the start/stop button is enabled
        /// </summary>
        void SetStartStopButtonEnable(bool enabled);

        /// <summary>
        /// Updates the number of calculations
        /// </summary>
        /// <param name="calculations">Number of calculations</param>
        void UpdateCalculations(int calculations);

        /// <summary>
        /// Disables the side bar
        /// </summary>
        void DisableSideBar(BusyStatus busyStatus);

        /// <summary>
        /// Enables the side bar
        /// </summary>
        void EnableSideBar();

        /// <summary>
        /// Updates the chart with a new indicator
        /// </summary>
        /// <param name="dataSet">Instruments bars</param>
        /// <param name="dto">Comparator display dto</param>
        void UpdateComparatorChart(IDataSet dataSet, ComparatorDto dto);
    }
}
