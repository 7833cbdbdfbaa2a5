using System.Collections.Generic;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Presentation.Entities;

namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// View contract for the strategy editor page; the presenter pushes the strategy, lists and
    /// statistics in and receives user actions through IEditorPagePresenter.
    /// </summary>
    public interface IEditorPage
    {
        /// <summary>
        /// Sets whether to report for changes
        /// </summary>
        bool IsReportChanges { set; }

        /// <summary>
        /// Sets the title
        /// </summary>
        string StrategyName { set; }

        /// <summary>
        /// Gets or sets the profile
        /// </summary>
        string Profile { get; set; }

        /// <summary>
        /// Gets or sets the data source
        /// </summary>
        string DataSource { get; set; }

        /// <summary>
        /// Gets or sets the symbol
        /// </summary>
        string Symbol { get; set; }

        /// <summary>
        /// Gets or sets the collections
        /// </summary>
        string CollectionId { get; set; }

        /// <summary>
        /// Gets or sets the data period
        /// </summary>
        DataPeriod Period { get; set; }

        /// <summary>
        /// Sets the data interpolation method
        /// </summary>
        InterpolationMethod InterpolationMethod { set; }

        /// <summary>
        /// Gets or sets currect slot size
        /// </summary>
        SlotSize SlotSize { get; set; }

        /// <summary>
        /// Sets the indicator list height
        /// </summary>
        int IndicatorListHeight { set; }

        /// <summary>
        /// Sets the name of each profile
        /// </summary>
        /// <param name="profilesNames">List of all profiles</param>
        void SetProfileList(IEnumerable<string> profilesNames);

        /// <summary>
        /// Sets the name of the available data sources
        /// </summary>
        void SetDataSourcesList(IEnumerable<string> dataSourcesNames);

        /// <summary>
        /// Sets the name of each symbol
        /// </summary>
        /// <param name="symbols">List of all symbols</param>
        void SetSymbolsList(IEnumerable<string> symbols);

        /// <summary>
        /// Gets or sets the controls layout depending on the strategy
        /// </summary>
        void SetStrategyLayout(IStrategy strategy, string[] closingIndWithFilters, bool showToolTipPanel);

        /// <summary>
        /// Shows the StrategyProperties dialog
        /// </summary>
        /// <param name="properties">Strategy properties</param>
        /// <param name="isReversingLocked">A flag for lockad reversing</param>
        void ShowStrategyPropertiesDialog(StrategyProperties properties, bool isReversingLocked);

        /// <summary>
        /// Shows the SlotEditor dialog
        /// </summary>
        /// <param name="indicatorParam">Active slot parameters</param>
        void ShowSlotEditor(StrategySlotDto indicatorParam);

        /// <summary>
        /// Updates the Slot Editor dialog
        /// </summary>
        /// <param name="slotDto">Slot dto</param>
        void UpdateSlotEditor(StrategySlotDto slotDto);

        /// <summary>
        /// Rebuilds Strategy Layout
        /// </summary>
        void RebuildStrategyControls(IStrategy strategy);

        /// <summary>
        /// Invalidate the properties control to update its state
        /// </summary>
        void InvalidateStrategyProperties(IStrategy strategy);

        /// <summary>
        /// Invalidates a Slot control to update its state
        /// </summary>
        /// <param name="strategy">Strategy instance</param>
        /// <param name="slotNumber">Slot number</param>
        void InvalidateStrategySlot(IStrategy strategy, int slotNumber);

        /// <summary>
        /// Sets name of the each symbol at Slot Editor
        /// </summary>
        void SetSlotEditorSymbolsList(IEnumerable<string> symbols);

        /// <summary>
        /// Sets whether the value of the indicator should be from the previous bar
        /// </summary>
        void EditorSetUsePreviousBarValue(bool value);

        /// <summary>
        /// Of no slots are active clears the IndicatorParm variable
        /// </summary>
        void ClearActiveSlot();

        /// <summary>
        /// Updates the Account Statistics Panel
        /// </summary>
        /// <param name="infoRecords">Account information</param>
        void UpdateAccountStatistics(InfoRecord[] infoRecords);

        /// <summary>
        /// Updates the information in the ToolStrip panel above the Chart
        /// </summary>
        /// <param name="dto">Chart dto</param>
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
        /// <param name="infoRecords">Strategy parameters</param>
        void UpdateInputParameters(InfoRecord[] infoRecords);

        /// <summary>
        /// Closes all dialog panels
        /// </summary>
        void CloseDialogPanels();
    }
}
