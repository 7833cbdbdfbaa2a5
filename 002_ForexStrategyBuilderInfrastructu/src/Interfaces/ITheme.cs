using ForexStrategyBuilder.Infrastructure.Enums;
using System.Collections.Generic;
using System.Drawing;

namespace ForexStrategyBuilder.Infrastructure.Interfaces
{
    /// <summary>
    /// All colors and sizes of one application theme; the UI reads every drawing color from here.
    /// </summary>
    public interface ITheme
    {
        /// <summary>
        /// Name of the tool strip renderer to use, kept as a string so that the theme can be stored
        /// as text.
        /// </summary>
        string ToolStripRenderer { get; set; }
        /// <summary>Gets or sets the color of application theme.</summary>
        Color ApplicationBack { get; set; }
        /// <summary>A space between the elements in the workspace.</summary>
        int WorkspaceGap { get; set; }
        /// <summary>Gets or sets the vertical splitter width.</summary>
        int VSplitterWidth { get; set; }
        /// <summary>Gets or sets the horizontal splitter height.</summary>
        int HSplitterHeight { get; set; }
        #region Panel colors
        /// <summary>Gets or sets the back color of panel.</summary>
        /// <value>The panel back.</value>
        Color PanelBack { get; set; }
        /// <summary>Gets or sets the fore color of panel.</summary>
        /// <value>The panel fore.</value>
        Color PanelFore { get; set; }
        /// <summary>Gets or sets the border color of panel — color of border.</summary>
        /// <value>The panel border.</value>
        Color PanelBorder { get; set; }
        /// <summary>Gets or sets the active back color.</summary>
        /// <value>The panel active back.</value>
        Color PanelActiveBack { get; set; }
        /// <summary>Gets or sets the active fore color.</summary>
        /// <value>The panel active fore.</value>
        Color PanelActiveFore { get; set; }
        /// <summary>Gets or sets the active border color.</summary>
        /// <value>The panel active border.</value>
        Color PanelActiveBorder { get; set; }
        /// <summary>Gets or sets the hover color.</summary>
        /// <value>The panel hover.</value>
        Color PanelHover { get; set; }
        #endregion Panel colors
        #region Dialog Box colors
        /// <summary>Gets or sets the back color of dialog.</summary>
        /// <value>The dialog back.</value>
        Color DialogBack { get; set; }
        /// <summary>Gets or sets the fore color of dialog.</summary>
        /// <value>The dialog fore.</value>
        Color DialogFore { get; set; }
        /// <summary>Gets or sets the back color of dialog header.</summary>
        /// <value>The dialog header back.</value>
        Color DialogHeaderBack { get; set; }
        /// <summary>Gets or sets the fore color of dialog header.</summary>
        /// <value>The dialog header fore.</value>
        Color DialogHeaderFore { get; set; }
        /// <summary>Gets or sets the border color of dialog.</summary>
        /// <value>The dialog border.</value>
        Color DialogBorder { get; set; }
        /// <summary>Gets or sets the back color of dialog footer.</summary>
        /// <value>The dialog footer back.</value>
        Color DialogFooterBack { get; set; }
        #endregion Dialog Box colors

        /// <summary>Gets or sets the html page back color.</summary>
        /// <value>The page back.</value>
        Color PageBack { get; set; }
        /// <summary>Gets or sets the html page fore(text) color.</summary>
        /// <value>The page fore.</value>
        Color PageFore { get; set; }

        #region Status bar
        /// <summary>Gets or sets the color of the status bar background.</summary>
        Color StatusBarBack { get; set; }
        /// <summary>Gets or sets the color of the status bar element.</summary>
        Color StatusBarFore { get; set; }
        #endregion Status bar

        /// <summary>Gets or sets the red color.</summary>
        /// <value>The signal  red.</value>
        Color SignalRed { get; set; }

        #region MainTabControl colors
        /// <summary>
        /// Back color of the main tab control strip behind the tabs.
        /// </summary>
        Color MainTabControlBack { get; set; }
        /// <summary>
        /// Back color of the selected main tab.
        /// </summary>
        Color MainTabControlTabActiveBack { get; set; }
        /// <summary>
        /// Back color of main tabs that are not selected.
        /// </summary>
        Color MainTabControlTabInactiveBack { get; set; }
        /// <summary>
        /// Back color of a main tab under the mouse.
        /// </summary>
        Color MainTabControlTabHoverBack { get; set; }
        /// <summary>
        /// Text color of a main tab under the mouse.
        /// </summary>
        Color MainTabControlTabHoverFore { get; set; }
        /// <summary>
        /// Text color of the selected main tab.
        /// </summary>
        Color MainTabControlTabActiveFore { get; set; }
        /// <summary>
        /// Text color of main tabs that are not selected.
        /// </summary>
        Color MainTabControlTabInactiveFore { get; set; }
        /// <summary>
        /// Back color used when the mouse leaves a main tab.
        /// </summary>
        Color MainTabControlLeaveBack { get; set; }
        /// <summary>
        /// Text color used when the mouse leaves a main tab.
        /// </summary>
        Color MainTabControlLeaveFore { get; set; }
        // Building
        Color MainTabControlActiveBuildingBack { get; set; }
        /// <summary>
        /// Main tab colors depend on the strategy mode, so building and trading each have an active
        /// and an inactive back color.
        /// </summary>
        Color MainTabControlInactiveBuildingBack { get; set; }
        // Trading
        Color MainTabControlActiveTradingBack { get; set; }
        /// <summary>
        /// Trading counterpart of the building colors above; keep both pairs set so mode changes
        /// stay visible.
        /// </summary>
        Color MainTabControlInactiveTradingBack { get; set; }
        #endregion MainTabControl colors

        #region ToolTabControl colors
        /// <summary>Gets or sets the back color of the tab control.</summary>
        Color ToolTabControlBack { get; set; }
        /// <summary>Gets or sets the active tab back color of the tab control.</summary>
        Color ToolTabControlTabActiveBack { get; set; }
        /// <summary>Gets or sets the active tab fore color of the tab control.</summary>
        Color ToolTabControlTabActiveFore { get; set; }
        /// <summary>Gets or sets the inactive tab back color of the tab control.</summary>
        Color ToolTabControlTabInactiveBack { get; set; }
        /// <summary>Gets or sets the inactive tab fore color of the tab control.</summary>
        Color ToolTabControlTabInactiveFore { get; set; }
        /// <summary>Gets or sets the inactive tab back hover color of the tab control.</summary>
        Color ToolTabControlTabInactiveHoverBack { get; set; }
        /// <summary>Gets or sets the inactive tab fore hover color of the tab control.</summary>
        Color ToolTabControlTabInactiveHoverFore { get; set; }
        /// <summary>Gets or sets the state of the text underline.</summary>
        bool ToolTabControlTextUnderline { get; set; }
        #endregion ToolTabControl colors

        #region Slot colors
        /// <summary>This is the color of the slot general text.</summary>
        Color SlotForeColor { get; set; }
        /// <summary>It is the color of the text - when the mouse is above.</summary>
        Color SlotActiveForeColor { get; set; }
        /// <summary>It is the background color of the text - when the mouse is above.</summary>
        Color SlotActiveBackColor { get; set; }
        /// <summary>Gets or sets the properties background color of the slot.</summary>
        Color SlotPropertiesBackColor { get; set; }
        #region Slot colors - Entry and Exit Filters
        /// <summary>
        /// Back color of the entry (open) slot.
        /// </summary>
        Color SlotOpenBackColor { get; set; }
        /// <summary>
        /// Back color of entry filter slots.
        /// </summary>
        Color SlotOpenFilterBackColor { get; set; }
        /// <summary>
        /// Back color of the exit (close) slot.
        /// </summary>
        Color SlotCloseBackColor { get; set; }
        /// <summary>
        /// Back color of exit filter slots.
        /// </summary>
        Color SlotCloseFilterBackColor { get; set; }
        #endregion Slot colors - Entry and Exit Filters
        /// <summary>Contains commands.</summary>
        Color SlotCaptionForeColor { get; set; }
        /// <summary>Contains parameters.</summary>
        Color SlotIndicatorForeColor { get; set; }
        /// <summary>Contains parameters.</summary>
        Color SlotLogicForeColor { get; set; }
        /// <summary>Gets or sets the hover effect on mouse selection.</summary>
        Color SlotHoverBackColor { get; set; }
        #endregion Slot colors

        #region Chart colors
        /// <summary>This is the background color of the chart panel.</summary>
        Color ChartBack { get; set; }
        /// <summary>This is the color of the graph.</summary>
        Color ChartFore { get; set; }
        /// <summary>This is the graph label color.</summary>
        Color ChartLabelBack { get; set; }
        /// <summary>This is the color of the chart label text.</summary>
        Color ChartLabelFore { get; set; }
        /// <summary>This is chart Indicator text Color.</summary>
        Color ColorIndicatorText { get; set; }
        /// <summary>This is a color of a Buy or Close Long trade signal.</summary>
        Color ChartTradeLong { get; set; }
        /// <summary>It is the color of a Sell or Close Short trade signal.</summary>
        Color ChartTradeShort { get; set; }
        /// <summary>It is a color of a Close All trade signal.</summary>
        Color ChartTradeClose { get; set; }
        /// <summary>This is a chart grid color.</summary>
        Color ChartGrid { get; set; }
        /// <summary>This is the cross color of the chart.</summary>
        Color ChartCross { get; set; }
        /// <summary>This is the color of the Volume column.</summary>
        Color ChartVolume { get; set; }
        /// <summary>This is the border color of the chart bar.</summary>
        Color ChartBarBorder { get; set; }
        /// <summary>This is the color of the white bars.</summary>
        Color ChartBarWhite { get; set; }
        /// <summary>It is the color of the black bars.</summary>
        Color ChartBarBlack { get; set; }
        /// <summary>This is the color of equity line.</summary>
        Color ChartEquityLine { get; set; }
        /// <summary>This is the color of balance line.</summary>
        Color ChartBalanceLine { get; set; }
        #endregion Chart colors

        /// <summary>This is the color of the division (splitter) between the panels.</summary>
        Color SplitterBackColor { get; set; }

        /// <summary>This section is in the slot properties window - ex. double click.</summary>
        Color SeparatorForeColor { get; set; }

        /// <summary>
        /// Back color of flat buttons.
        /// </summary>
        Color FlatButtonBack { get; set; }
        /// <summary>
        /// Border color of flat buttons.
        /// </summary>
        Color FlatButtonBorder { get; set; }

        #region Side Bar colors
        /// <summary>
        /// Back color of the side bar.
        /// </summary>
        Color SideBarBack { get; set; }
        /// <summary>
        /// Text color of side bar items.
        /// </summary>
        Color SideBarFore { get; set; }
        /// <summary>
        /// Back color of the selected side bar item.
        /// </summary>
        Color SideBarActiveBack { get; set; }
        /// <summary>
        /// Text color of the selected side bar item.
        /// </summary>
        Color SideBarActiveFore { get; set; }
        /// <summary>
        /// Back color of a side bar item under the mouse.
        /// </summary>
        Color SideBarHoverBack { get; set; }
        /// <summary>
        /// Text color of a side bar item under the mouse.
        /// </summary>
        Color SideBarHoverFore { get; set; }
        /// <summary>
        /// Text color of side bar labels.
        /// </summary>
        Color SideBarLabelFore { get; set; }
        /// <summary>
        /// Text color of disabled side bar items.
        /// </summary>
        Color SideBarDisabledFore { get; set; }
        #endregion Side Bar colors

        #region Info Panel colors
        /// <summary>Gets or sets the color of the Good information panel.</summary>
        Color InfoPanelGoodBack { get; set; }
        /// <summary>Gets or sets the color of the Good information panel text.</summary>
        Color InfoPanelGoodFore { get; set; }

        /// <summary>Gets or sets the warning color of the information panel.</summary>
        Color InfoPanelWarningBack { get; set; }
        /// <summary>Gets or sets the warning color of the information panel text.</summary>
        Color InfoPanelWarningFore { get; set; }

        /// <summary>Gets or sets the bad color of the information panel.</summary>
        Color InfoPanelBadBack { get; set; }
        /// <summary> Gets or sets the bad color of the information panel text.</summary>
        Color InfoPanelBadFore { get; set; }

        /// <summary>Gets or sets the normal color of the information panel.</summary>
        Color InfoPanelNormalBack { get; set; }
        /// <summary>Gets or sets the normal color of the information panel text.</summary>
        Color InfoPanelNormalFore { get; set; }

        /// <summary>Gets or sets the very bad color of the information panel.</summary>
        Color InfoPanelVeryBadBack { get; set; }
        /// <summary>Gets or sets the very bad color of the information panel text.</summary>
        Color InfoPanelVeryBadFore { get; set; }

        /// <summary>Gets or sets the very good color of the information panel.</summary>
        Color InfoPanelVeryGoodBack { get; set; }
        /// <summary>Gets or sets the very good color of the information panel text.</summary>
        Color InfoPanelVeryGoodFore { get; set; }
        #endregion Info Panel colors

        #region Tools colors
        #region Strategy Report Tool colors
        /// <summary>
        /// Back color of table headers in the strategy report.
        /// </summary>
        Color TableHeaderBack { get; set; }
        /// <summary>
        /// Text color of table headers in the strategy report.
        /// </summary>
        Color TableHeaderFore { get; set; }

        /// <summary>
        /// Back color of the control strip in the strategy report.
        /// </summary>
        Color ControlStripBack { get; set; }
        /// <summary>
        /// Text color of the control strip in the strategy report.
        /// </summary>
        Color ControlStripFore { get; set; }
        #endregion Strategy Report Tool colors

        #region Strategy Comparator Tool colors
        #region Strategy Comparator Chart colors
        /// <summary>
        /// Color of the plain balance line in the comparator chart.
        /// </summary>
        Color ComparatorChartBalanceLine { get; set; }

        /// <summary>
        /// The next lines give one line color per intrabar simulation method, matching the methods
        /// listed in ITickDataSet.
        /// </summary>
        Color ComparatorChartPessimisticLine { get; set; }
        /// <summary>
        /// Line color for the optimistic method.
        /// </summary>
        Color ComparatorChartOptimisticLine { get; set; }
        /// <summary>
        /// Line color for the nearest method.
        /// </summary>
        Color ComparatorChartNearestLine { get; set; }
        /// <summary>
        /// Line color for the shortest method.
        /// </summary>
        Color ComparatorChartShortestLine { get; set; }
        /// <summary>
        /// Line color for the random method.
        /// </summary>
        Color ComparatorChartRandomLine { get; set; }
        /// <summary>
        /// Fill color of the area covered by the random runs.
        /// </summary>
        Color ComparatorChartRandomArea { get; set; }
        /// <summary>
        /// Color of the bands drawn around the random runs.
        /// </summary>
        Color ComparatorChartRandomBands { get; set; }
        #endregion Strategy Comparator Chart colors
        #endregion Strategy Comparator Tool colors

        #region Chart Type colors
        /// <summary>
        /// One color for each data period, used when charts are drawn per period.
        /// </summary>
        Dictionary<DataPeriod, Color> PeriodColor { get; set; }
        /// <summary>
        /// One color for each interpolation method.
        /// </summary>
        Dictionary<InterpolationMethod, Color> MethodColor { get; set; }
        #endregion Chart Type colors
        #endregion Tools colors

        /// <summary>
        /// Fills PeriodColor and MethodColor; call it after the colors change so the two
        /// dictionaries match the theme.
        /// </summary>
        void SetDictionaries();
    }
}
