using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Presentation.Enums;

namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// The Interface for the Generator Page
    /// </summary>
    public interface IGeneratorPage
    {
        /// <summary>
        /// Gets or sets whether to report for changes
        /// </summary>
        bool IsReportChanges { set; }

        /// <summary>
        /// Gets or sets the Collection Name
        /// </summary>
        string CollectionId { get; set; }

        /// <summary>
        /// Sets the strategy name
        /// </summary>
        void SetStrategyName(string strategyName);

        /// <summary>
        /// Sets start stop error
        /// </summary>
        void SetStartStopError(string value);

        /// <summary>
        /// Sets OOS percentage
        /// </summary>
        void SetOOSPercent(int value);

        /// <summary>
        /// Sets whether the "Reset" button is enabled
        /// </summary>
        void SetResetEnabled(bool value);

        /// <summary>
        /// Sets whether the name of the collection is enabled
        /// </summary>
        void SetCollectionNameEnabled(bool value);

        /// <summary>
        /// Sets strategy layout
        /// </summary>
        /// <param name="strategy">Strategy instance</param>
        /// <param name="closingIndWithFilters">Closing indicators with filters</param>
        /// <param name="showToolTipPanel">Show ToolTipPanel</param>
        void SetStrategyLayout(IStrategy strategy, string[] closingIndWithFilters, bool showToolTipPanel);

        /// <summary>
        /// Rebuilds Strategy Layout
        /// </summary>
        void RebuildStrategyControls(IStrategy strategy);

        /// <summary>
        /// Updates the account panel
        /// </summary>
        /// <param name="infoRecords">Account data</param>
        void UpdateAccountStatistics(InfoRecord[] infoRecords);

        /// <summary>
        /// Updates the information in the ToolStrip panel above the Chart
        /// </summary>
        /// <param name="dto">Price chart dto</param>
        /// <param name="dataSet">Bar database</param>
        /// <param name="profile">Active profile</param>
        void UpdateBalanceChart(BalanceChartDto dto, IDataSet dataSet, IProfile profile);

        /// <summary>
        /// Updates the chart with a new indicator
        /// </summary>
        /// <param name="dataSet">Instruments bars</param>
        /// <param name="statsBuffer">Indicators values</param>
        void UpdateIndicatorChart(IDataSet dataSet, IStatsBuffer statsBuffer);

        /// <summary>
        /// Updates the Input Parameters panel
        /// </summary>
        /// <param name="infoRecords">Strategy input parameters</param>
        void UpdateInputParameters(InfoRecord[] infoRecords);

        /// <summary>
        /// Invalidates a Slot control to update its state
        /// </summary>
        /// <param name="strategy">Strategy instance</param>
        /// <param name="slotNumber">Slot number</param>
        void InvalidateStrategySlot(IStrategy strategy, int slotNumber);

        /// <summary>
        /// Show the common options panel
        /// </summary>
        void ShowCommonOptions();

        /// <summary>
        /// Shows the settings panel
        /// </summary>
        void ShowSettingsDialog();

        /// <summary>
        /// Shows the indicators panel
        /// </summary>
        void ShowIndicatorsDialog();

        /// <summary>
        /// Sets the common generator options
        /// </summary>
        void SetCommonOptions(GeneratorOptions options);

        /// <summary>
        /// Sets the common generator settings
        /// </summary>
        void SetGeneratorSettings(GeneratorSettings generatorSettings);

        /// <summary>
        /// Updates the options of the indicators generator
        /// </summary>
        /// <param name="banned">The banned indicators</param>
        /// <param name="all">All availale indicators</param>
        void SetGeneratorIndicators(IndicatorNamesBySlots banned, IndicatorNamesBySlots all);

        /// <summary>
        /// Closes all option dialogs
        /// </summary>
        void CloseOptionsDialogs();

        /// <summary>
        /// Disables the sidebar
        /// </summary>
        void DisableSideBar(BusyStatus building);

        /// <summary>
        /// Enables the sidebar
        /// </summary>
        void EnableSideBar();

        /// <summary>
        /// Disables option pabels
        /// </summary>
        void DisableOptionPanels();

        /// <summary>
        /// Enables option pabels
        /// </summary>
        void EnableOptionPanels();

        /// <summary>
        /// Updates the progress bar
        /// </summary>
        /// <param name="progressPercent">Progress value from 0 to 100</param>
        void UpdateProgress(int progressPercent);

        /// <summary>
        /// Switches the button between its start and stop states; it should follow the generator's
        /// real state.
        /// </summary>
        void SetStartStopButton(StartStopStatus status);
        /// <summary>
        /// These counters report generator progress: calculations done, strategies tried and
        /// strategies collected.
        /// </summary>
        void UpdateCalculations(int count);
        /// <summary>
        /// Shows the number of generated strategies.
        /// </summary>
        void UpdateStrategies(int count);
        /// <summary>
        /// Shows the number of strategies collected so far.
        /// </summary>
        void UpdateCollected(int count);
        /// <summary>
        /// Shows an error to the user with the given caption.
        /// </summary>
        void SendErrorMessage(string message, string caption);

        /// <summary>
        /// Sets the slot's tooltip
        /// </summary>
        /// <param name="toolTip"></param>
        void SetSlotToolTipText(string toolTip);
    }
}
