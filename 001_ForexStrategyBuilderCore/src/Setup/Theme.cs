/*
 * Holds one full set of UI colors, layout sizes and a renderer name, fills them with a light
 * default palette, and builds two lookup tables from some of those colors. The parameterless
 * constructor runs SetDefaults and then SetDictionaries. That order matters because the tables
 * copy Color values, which are structs, at the moment they are built. Newtonsoft.Json skips the
 * two tables, while every flat property has a public getter and setter. Persisted state therefore
 * lives in the flat properties, and the tables must be rebuilt from them with SetDictionaries
 * after any change.
 */
using System.Collections.Generic;
using System.Drawing;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using Newtonsoft.Json;

namespace ForexStrategyBuilder.Core.Setup
{
    /// <summary>
    /// Implements ITheme with plain auto-properties, so any value can be overwritten after
    /// construction; nothing here validates or clamps what is assigned.
    /// </summary>
    public class Theme : ITheme
    {
        /// <summary>
        /// Backing store for PeriodColor. It holds whatever dictionary reference was last assigned,
        /// either by SetDictionaries or through the public setter, so outside code holding the same
        /// reference sees later edits to its entries.
        /// </summary>
        private Dictionary<DataPeriod, Color> _periodColor;
        /// <summary>
        /// Backing store for MethodColor; like _periodColor it is replaced wholesale by each
        /// SetDictionaries call rather than updated in place.
        /// </summary>
        private Dictionary<InterpolationMethod, Color> _methodColor;

        // Constructor
        public Theme()
        {
            // Must run first: SetDictionaries reads the period and comparator line colors, and
            // before SetDefaults those are still default(Color), the empty color.
            SetDefaults();
            // Builds the tables from the values just set. If a caller later changes PeriodH1Color,
            // PeriodColor[DataPeriod.H1] keeps the old color until SetDictionaries is called
            // again. When Newtonsoft.Json fills an instance, it runs this constructor before
            // setting properties, so the tables hold defaults until rebuilt.
            SetDictionaries();
        }

        /// <summary>
        /// Dictionary containing pairs between periods and theme colors
        /// </summary>
        [JsonIgnore]
        public Dictionary<DataPeriod, Color> PeriodColor
        {
            get { return _periodColor; }
            // Stores the given reference as is; assigning null leaves PeriodColor null until
            // SetDictionaries runs again.
            set { _periodColor = value; }
        }

        /// <summary>
        /// Dictionary containing pair between interpolation methods and theme colors
        /// </summary>
        [JsonIgnore]
        public Dictionary<InterpolationMethod, Color> MethodColor
        {
            get { return _methodColor; }
            // Replacing this table does not change the ComparatorChart line properties, and the
            // next SetDictionaries call discards the replacement.
            set { _methodColor = value; }
        }

        /// <summary>
        /// Overwrites the renderer name, sizes, flag and colors with the built-in light palette.
        /// Because it is public, calling it on a live theme discards customized values. PeriodColor
        /// and MethodColor keep their old entries until SetDictionaries follows.
        /// </summary>
        public void SetDefaults()
        {
            // Kept as plain text, so a misspelled renderer name is not caught here.
            ToolStripRenderer = "Light";

            // Layout sizes are plain integers set together with the colors; nothing enforces a
            // positive value.
            WorkspaceGap = 4;
            VSplitterWidth = 6;
            HSplitterHeight = 6;

            // Color.FromArgb with three arguments gives a fully opaque color (alpha 255). The
            // six-digit #RRGGBB strings passed to ColorTranslator.FromHtml below are opaque as
            // well, so the two styles can be mixed freely.
            ApplicationBack = Color.FromArgb(239, 239, 242);

            PanelBack = Color.FromArgb(255, 255, 255);
            PanelFore = Color.FromArgb(30, 30, 30);
            PanelBorder = Color.FromArgb(220, 220, 220);
            PanelActiveBack = Color.FromArgb(209, 232, 255);
            PanelActiveFore = Color.FromArgb(0, 0, 0);
            PanelActiveBorder = Color.FromArgb(74, 165, 226);
            PanelHover = Color.FromArgb(229, 243, 251);

            DialogBack = Color.FromArgb(234, 234, 235);
            DialogFore = Color.FromArgb(0, 0, 0);
            DialogBorder = Color.FromArgb(187, 187, 187);
            DialogHeaderBack = Color.FromArgb(207, 231, 255);
            DialogHeaderFore = Color.FromArgb(21, 128, 232);
            DialogFooterBack = Color.FromArgb(153, 153, 153);

            // Both values are assigned again near the end of this method. The later
            // Color.FromArgb(102, 153, 204) and (255, 255, 255) calls are the ones left in place,
            // and they give the same red, green and blue as these hex strings (0x66 = 102, 0x99 =
            // 153, 0xCC = 204).
            TableHeaderBack = ColorTranslator.FromHtml("#6699CC");
            TableHeaderFore = ColorTranslator.FromHtml("#FFFFFF");

            PageBack = ColorTranslator.FromHtml("#F6F6F6");
            PageFore = ColorTranslator.FromHtml("#1E1E1E");

            StatusBarBack = ColorTranslator.FromHtml("#BCC7D8");
            StatusBarFore = ColorTranslator.FromHtml("#000000");

            FlatButtonBack = ColorTranslator.FromHtml("#FFFFFF");
            FlatButtonBorder = ColorTranslator.FromHtml("#DCDCDC");

            MainTabControlBack = ColorTranslator.FromHtml("#EFEFF2");

            MainTabControlTabActiveBack = ColorTranslator.FromHtml("#007ACC");
            // The inactive tab background #EFEFF2 equals MainTabControlBack and ApplicationBack
            // (239, 239, 242). Changing only one of them makes inactive tabs stand out from the
            // strip.
            MainTabControlTabInactiveBack = ColorTranslator.FromHtml("#EFEFF2");
            MainTabControlTabHoverBack = ColorTranslator.FromHtml("#1C97EA");

            MainTabControlTabHoverFore = ColorTranslator.FromHtml("#FFFFFF");
            MainTabControlTabActiveFore = ColorTranslator.FromHtml("#FFFFFF");
            MainTabControlTabInactiveFore = ColorTranslator.FromHtml("#1E1E1E");
            MainTabControlTabInactiveHoverFore = ColorTranslator.FromHtml("#FFFFFF");

            MainTabControlLeaveBack = ColorTranslator.FromHtml("#CCCEDB");
            MainTabControlLeaveFore = ColorTranslator.FromHtml("#1E1E1E");

            MainTabControlActiveBuildingBack = ColorTranslator.FromHtml("#D56F01");
            MainTabControlInactiveBuildingBack = ColorTranslator.FromHtml("#E7BB76");

            MainTabControlActiveTradingBack = ColorTranslator.FromHtml("#24772A");
            MainTabControlInactiveTradingBack = ColorTranslator.FromHtml("#96D29A");

            ToolTabControlBack = Color.FromArgb(239, 239, 242);
            ToolTabControlTabActiveBack = Color.FromArgb(246, 246, 246);
            ToolTabControlTabActiveFore = Color.FromArgb(28, 151, 234);

            ToolTabControlTabInactiveBack = Color.FromArgb(239, 239, 242);
            ToolTabControlTabInactiveFore = Color.FromArgb(0, 0, 0);
            ToolTabControlTabInactiveHoverBack = Color.FromArgb(28, 151, 234);
            ToolTabControlTabInactiveHoverFore = Color.FromArgb(255, 255, 255);
            // The only boolean in the theme; it is reset to true together with the colors.
            ToolTabControlTextUnderline = true;

            SlotForeColor = ColorTranslator.FromHtml("#000000");
            SlotActiveBackColor = ColorTranslator.FromHtml("#1C97EA");
            SlotActiveForeColor = ColorTranslator.FromHtml("#FFFFFF");
            SlotHoverBackColor = ColorTranslator.FromHtml("#BAEAFF");

            SlotPropertiesBackColor = ColorTranslator.FromHtml("#C4BE90");

            SlotOpenBackColor = ColorTranslator.FromHtml("#B3D2AC");
            SlotOpenFilterBackColor = ColorTranslator.FromHtml("#D0DFD4");

            SlotCloseBackColor = ColorTranslator.FromHtml("#D8B5AB");
            SlotCloseFilterBackColor = ColorTranslator.FromHtml("#F0DFDA");

            SlotCaptionForeColor = ColorTranslator.FromHtml("#000000");
            SlotLogicForeColor = ColorTranslator.FromHtml("#000000");
            SlotIndicatorForeColor = ColorTranslator.FromHtml("#000000");

            ChartBack = ColorTranslator.FromHtml("#F6F6F6");
            ChartFore = ColorTranslator.FromHtml("#1E1E1E");
            ChartBarWhite = ColorTranslator.FromHtml("#FFFFFF");
            ChartBarBlack = ColorTranslator.FromHtml("#000000");
            ChartBarBorder = ColorTranslator.FromHtml("#000000");

            SignalRed = ColorTranslator.FromHtml("#FF0000");
            ChartTradeLong = ColorTranslator.FromHtml("#1EA01E");
            ChartTradeShort = ColorTranslator.FromHtml("#E11E1E");
            ChartTradeClose = ColorTranslator.FromHtml("#E1821E");

            ChartVolume = ColorTranslator.FromHtml("#9600D2");

            ChartLabelBack = ColorTranslator.FromHtml("#FFFFFF");
            ChartLabelFore = ColorTranslator.FromHtml("#1E1E1E");

            ChartGrid = ColorTranslator.FromHtml("#CCCCCC");
            ChartCross = ColorTranslator.FromHtml("#99A3CC");

            ColorIndicatorText = ColorTranslator.FromHtml("#4169E1");

            ChartBalanceLine = ColorTranslator.FromHtml("#666699");
            ChartEquityLine = ColorTranslator.FromHtml("#E1821E");

            SplitterBackColor = ColorTranslator.FromHtml("#CCCEDB");

            SeparatorForeColor = ColorTranslator.FromHtml("#1E90FF");

            SideBarBack = Color.FromArgb(239, 239, 242);
            SideBarFore = Color.FromArgb(30, 30, 30);
            SideBarActiveBack = Color.FromArgb(28, 151, 234);
            SideBarActiveFore = Color.FromArgb(255, 255, 255);
            SideBarHoverBack = Color.FromArgb(255, 255, 255);
            SideBarHoverFore = Color.FromArgb(0, 0, 0);
            SideBarLabelFore = Color.FromArgb(28, 151, 234);
            SideBarDisabledFore = Color.FromArgb(90, 90, 90);

            InfoPanelNormalBack = ColorTranslator.FromHtml("#F6F6F6");
            InfoPanelNormalFore = ColorTranslator.FromHtml("#1E1E1E");

            InfoPanelWarningBack = ColorTranslator.FromHtml("#F9D654");
            InfoPanelWarningFore = ColorTranslator.FromHtml("#000000");

            InfoPanelBadBack = ColorTranslator.FromHtml("#F3D5BD");
            InfoPanelBadFore = ColorTranslator.FromHtml("#000000");

            InfoPanelVeryBadBack = ColorTranslator.FromHtml("#E44D2E");
            InfoPanelVeryBadFore = ColorTranslator.FromHtml("#000000");

            InfoPanelGoodBack = ColorTranslator.FromHtml("#C7E1BA");
            InfoPanelGoodFore = ColorTranslator.FromHtml("#000000");

            InfoPanelVeryGoodBack = ColorTranslator.FromHtml("#628B61");
            InfoPanelVeryGoodFore = ColorTranslator.FromHtml("#000000");            

            // Repeats the TableHeader assignments from the top of the method with equal colors, so
            // editing only the earlier hex lines changes nothing.
            TableHeaderBack = Color.FromArgb(102, 153, 204);
            TableHeaderFore = Color.FromArgb(255, 255, 255);

            ControlStripBack = Color.FromArgb(105, 105, 105);
            ControlStripFore = Color.FromArgb(255, 255, 255);

            // The optimistic, pessimistic, nearest, shortest and random line colors are copied
            // into MethodColor by SetDictionaries. The balance line, random area and random bands
            // colors get no MethodColor entry and are reachable only through their own properties.
            ComparatorChartBalanceLine = Color.FromArgb(102, 102, 153);
            ComparatorChartOptimisticLine = Color.FromArgb(255, 153, 153);
            ComparatorChartPessimisticLine = Color.FromArgb(0, 0, 0);
            ComparatorChartShortestLine = Color.FromArgb(225, 102, 0);
            ComparatorChartNearestLine = Color.FromArgb(153, 102, 153);
            ComparatorChartRandomLine = Color.FromArgb(51, 102, 0);
            ComparatorChartRandomArea = Color.FromArgb(153, 255, 153);
            ComparatorChartRandomBands = Color.FromArgb(204, 204, 153);

            // These nine colors feed PeriodColor one to one, from M1 through MN1.
            PeriodM1Color = ColorTranslator.FromHtml("#04FF14");
            PeriodM5Color = ColorTranslator.FromHtml("#87E800");
            PeriodM15Color = ColorTranslator.FromHtml("#FFED00");
            PeriodM30Color = ColorTranslator.FromHtml("#E8C400");
            PeriodH1Color = ColorTranslator.FromHtml("#E8AB00");
            PeriodH4Color = ColorTranslator.FromHtml("#FF8B07");
            PeriodD1Color = ColorTranslator.FromHtml("#E84006");
            PeriodW1Color = ColorTranslator.FromHtml("#FF0E1F");
            PeriodMN1Color = ColorTranslator.FromHtml("#000000");
        }

        /// <summary>
        /// Set the dictionaries
        /// </summary>
        public void SetDictionaries()
        {
            // Creates new dictionaries on each call instead of updating the old ones, so a
            // reference taken earlier from PeriodColor or MethodColor keeps the previous colors.
            // Each entry copies the current Color value, which is why this must run after
            // SetDefaults and after any change to the period or comparator colors.
            PeriodColor = new Dictionary<DataPeriod, Color>
                              {
                                  {DataPeriod.M1, PeriodM1Color},
                                  {DataPeriod.M5, PeriodM5Color},
                                  {DataPeriod.M15, PeriodM15Color},
                                  {DataPeriod.M30, PeriodM30Color},
                                  {DataPeriod.H1, PeriodH1Color},
                                  {DataPeriod.H4, PeriodH4Color},
                                  {DataPeriod.D1, PeriodD1Color},
                                  {DataPeriod.W1, PeriodW1Color},
                                  {DataPeriod.MN1, PeriodMN1Color}
                              };

            // Only these five interpolation methods get an entry; reading any other
            // InterpolationMethod value with the indexer throws KeyNotFoundException.
            MethodColor = new Dictionary<InterpolationMethod, Color>
                              {
                                  {InterpolationMethod.Optimistic, ComparatorChartOptimisticLine},
                                  {InterpolationMethod.Pessimistic, ComparatorChartPessimisticLine},
                                  {InterpolationMethod.Nearest, ComparatorChartNearestLine},
                                  {InterpolationMethod.Shortest, ComparatorChartShortestLine},
                                  {InterpolationMethod.Random, ComparatorChartRandomLine}
                              };
        }

        /// <summary>
        /// Unlike the two tables, these auto-properties carry no JsonIgnore, so Newtonsoft.Json
        /// writes and reads them by default.
        /// </summary>
        public string ToolStripRenderer { get; set; }

        /// <summary>
        /// Stored without bounds; SetDefaults sets them to 4, 6 and 6.
        /// </summary>
        public int WorkspaceGap { get; set; }
        public int VSplitterWidth { get; set; }
        public int HSplitterHeight { get; set; }

        public Color ApplicationBack { get; set; }

        public Color PanelBack { get; set; }
        public Color PanelFore { get; set; }
        public Color PanelBorder { get; set; }
        public Color PanelActiveBack { get; set; }
        public Color PanelActiveFore { get; set; }
        public Color PanelActiveBorder { get; set; }
        public Color PanelHover { get; set; }

        public Color DialogBack { get; set; }
        public Color DialogFore { get; set; }
        public Color DialogHeaderBack { get; set; }
        public Color DialogHeaderFore { get; set; }
        public Color DialogBorder { get; set; }
        public Color DialogFooterBack { get; set; }

        public Color PageBack { get; set; }
        public Color PageFore { get; set; }

        public Color StatusBarBack { get; set; }
        public Color StatusBarFore { get; set; }

        public Color MainTabControlBack { get; set; }
        public Color MainTabControlTabActiveBack { get; set; }
        public Color MainTabControlTabActiveFore { get; set; }
        public Color MainTabControlTabInactiveBack { get; set; }
        public Color MainTabControlTabInactiveFore { get; set; }
        public Color MainTabControlTabInactiveHoverFore { get; set; }
        public Color MainTabControlTabHoverBack { get; set; }
        public Color MainTabControlTabHoverFore { get; set; }

        public Color MainTabControlLeaveBack { get; set; }
        public Color MainTabControlLeaveFore { get; set; }

        /// <summary>
        /// Building and trading states each have an active and an inactive background. SetDefaults
        /// makes each inactive shade a lighter tint of its active one, #D56F01 against #E7BB76 and
        /// #24772A against #96D29A.
        /// </summary>
        public Color MainTabControlActiveBuildingBack { get; set; }
        public Color MainTabControlInactiveBuildingBack { get; set; }

        public Color MainTabControlActiveTradingBack { get; set; }
        public Color MainTabControlInactiveTradingBack { get; set; }

        public Color ToolTabControlBack { get; set; }
        public Color ToolTabControlTabActiveBack { get; set; }
        public Color ToolTabControlTabActiveFore { get; set; }
        public Color ToolTabControlTabInactiveBack { get; set; }
        public Color ToolTabControlTabInactiveFore { get; set; }
        public Color ToolTabControlTabInactiveHoverBack { get; set; }
        public Color ToolTabControlTabInactiveHoverFore { get; set; }
        /// <summary>
        /// A flag, not a color; SetDefaults resets it to true.
        /// </summary>
        public bool ToolTabControlTextUnderline { get; set; }

        public Color SlotForeColor { get; set; }
        public Color SlotActiveBackColor { get; set; }
        public Color SlotActiveForeColor { get; set; }

        public Color SlotPropertiesBackColor { get; set; }

        public Color SlotOpenBackColor { get; set; }
        public Color SlotOpenFilterBackColor { get; set; }

        public Color SlotCloseBackColor { get; set; }
        public Color SlotCloseFilterBackColor { get; set; }

        public Color SlotCaptionForeColor { get; set; }
        public Color SlotIndicatorForeColor { get; set; }
        public Color SlotLogicForeColor { get; set; }

        public Color SlotHoverBackColor { get; set; }

        /// <summary>
        /// ChartBack and PageBack both default to #F6F6F6, so charts sit flush with the page unless
        /// one of them is changed.
        /// </summary>
        public Color ChartBack { get; set; }
        public Color ChartFore { get; set; }

        public Color ChartLabelBack { get; set; }
        public Color ChartLabelFore { get; set; }

        public Color ColorIndicatorText { get; set; }

        public Color ChartTradeLong { get; set; }
        public Color ChartTradeShort { get; set; }
        public Color ChartTradeClose { get; set; }
        public Color SignalRed { get; set; }

        public Color ChartGrid { get; set; }
        public Color ChartCross { get; set; }
        public Color ChartVolume { get; set; }

        public Color ChartBarBorder { get; set; }
        public Color ChartBarWhite { get; set; }
        public Color ChartBarBlack { get; set; }

        public Color ChartEquityLine { get; set; }
        public Color ChartBalanceLine { get; set; }

        public Color SplitterBackColor { get; set; }

        public Color SeparatorForeColor { get; set; }

        public Color FlatButtonBack { get; set; }
        public Color FlatButtonBorder { get; set; }

        public Color SideBarBack { get; set; }
        public Color SideBarFore { get; set; }
        public Color SideBarActiveBack { get; set; }
        public Color SideBarActiveFore { get; set; }
        public Color SideBarHoverBack { get; set; }
        public Color SideBarHoverFore { get; set; }
        public Color SideBarLabelFore { get; set; }
        public Color SideBarDisabledFore { get; set; }

        /// <summary>
        /// Info panel colors come in six background and foreground pairs, from very bad to very
        /// good. Every foreground defaults to black except the normal pair, which uses #1E1E1E.
        /// </summary>
        public Color InfoPanelNormalBack { get; set; }
        public Color InfoPanelNormalFore { get; set; }

        public Color InfoPanelWarningBack { get; set; }
        public Color InfoPanelWarningFore { get; set; }

        public Color InfoPanelBadBack { get; set; }
        public Color InfoPanelBadFore { get; set; }

        public Color InfoPanelVeryBadBack { get; set; }
        public Color InfoPanelVeryBadFore { get; set; }

        public Color InfoPanelGoodBack { get; set; }
        public Color InfoPanelGoodFore { get; set; }

        public Color InfoPanelVeryGoodBack { get; set; }
        public Color InfoPanelVeryGoodFore { get; set; }

        /// <summary>
        /// Declared once, though SetDefaults assigns both of these twice; the last assignment
        /// decides the default.
        /// </summary>
        public Color TableHeaderBack { get; set; }
        public Color TableHeaderFore { get; set; }

        public Color ControlStripBack { get; set; }
        public Color ControlStripFore { get; set; }

        /// <summary>
        /// Changes made here after construction reach MethodColor only when SetDictionaries is
        /// called again.
        /// </summary>
        public Color ComparatorChartBalanceLine { get; set; }
        public Color ComparatorChartPessimisticLine { get; set; }
        public Color ComparatorChartOptimisticLine { get; set; }
        public Color ComparatorChartNearestLine { get; set; }
        public Color ComparatorChartShortestLine { get; set; }
        public Color ComparatorChartRandomLine { get; set; }
        public Color ComparatorChartRandomArea { get; set; }
        public Color ComparatorChartRandomBands { get; set; }

        /// <summary>
        /// Changes made here after construction reach PeriodColor only when SetDictionaries is
        /// called again; PeriodMN1Color defaults to black.
        /// </summary>
        public Color PeriodM1Color { get; set; }
        public Color PeriodM5Color { get; set; }
        public Color PeriodM15Color { get; set; }
        public Color PeriodM30Color { get; set; }
        public Color PeriodH1Color { get; set; }
        public Color PeriodH4Color { get; set; }
        public Color PeriodD1Color { get; set; }
        public Color PeriodW1Color { get; set; }
        public Color PeriodMN1Color { get; set; }
    }
}
