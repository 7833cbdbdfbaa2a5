/*
 * Defines the view for the Monte Carlo page. The presenter enables and disables the options and
 * side bar, pushes progress, calculation counts, chart lines and a results DataTable, and reads
 * the selected tests and options back as MonteCarloSettings.
 */
using System.Data;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Presentation.Enums;

namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// Interface for the page of the Monte Carlo simulator.
    /// </summary>
    public interface IMonteCarloPage
    {
        /// <summary>
        /// Sets if Page Option Change should be reported. 
        /// </summary>
        bool IsReportChanges { set; }

        void SetOptionsEnabled(bool isEnabled);

        void UpdateProgress(int progressPercent);

        void SetValidationErrorMessage(string message);

        /// <summary>
        /// Sets the button from a StartStopStatus value, not from a bool.
        /// </summary>
        void SetStartStopButton(StartStopStatus status);

        void UpdateCalculations(int calculations);

        void DisableSideBar(BusyStatus busyStatus);

        void EnableSideBar();

        /// <summary>
        /// SetTestsThreadSafe and SetOptionsThreadSafe write the same two setting groups that
        /// GetTestsSettings and GetOptionSettings read back, all as MonteCarloSettings.
        /// </summary>
        void SetTestsThreadSafe(MonteCarloSettings settings);

        void SetOptionsThreadSafe(MonteCarloSettings settings);

        MonteCarloSettings GetTestsSettings();

        MonteCarloSettings GetOptionSettings();

        /// <summary>
        /// Answers whether any test is checked, without reading the full settings object.
        /// </summary>
        bool AreAnyTestsChecked();

        void ClearChart();

        void UpdateChart(LineChartDto dto);

        void UpdateDataGrid(DataTable table);
    }
}
