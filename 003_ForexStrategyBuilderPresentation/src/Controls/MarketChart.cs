/*
 * Draws the trader's live chart on top of the indicator chart. InitChart or UpdateChart store the
 * data set and a map of bar statistics keyed by bar time. The GetPosition, GetOrders and
 * IsAmbiguous overrides look up a bar's statistics by that time to tell the base chart what to
 * draw. OnPaint adds a label with the last close at the right edge. Each context menu option reads
 * and writes a base display flag through an Is property, then repaints and raises SettingsChanged.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Infrastructure.TraderEntities;
using ForexStrategyBuilder.Infrastructure.TraderEnums;

namespace ForexStrategyBuilder.Presentation.Controls
{
    /// <summary>
    /// The trader's chart: the indicator chart over the live data, with the positions and
    /// operations of the bar statistics and a label at the current price. Its options are switched
    /// from its context menu.
    /// </summary>
    public class MarketChart : IndicatorChart
    {
        /// <summary>
        /// Statistics keyed by the values of data.Time. When this is null, no bar gets a position,
        /// orders or ambiguity.
        /// </summary>
        private Dictionary<DateTime, BarStats> barStatistics;
        /// <summary>
        /// The data set last passed in; its Time array turns a bar index into a key of
        /// barStatistics.
        /// </summary>
        private IDataSet data;

        public MarketChart()
        {
            // Each item's check mark is refreshed from its getter when the menu opens, so it shows
            // the current flag even when the flag was set from code.
            var menu = new ContextMenuStrip();
            AddOption(menu, "Grid", () => IsGrid, value => IsGrid = value);
            AddOption(menu, "Cross", () => IsCross, value => IsCross = value);
            AddOption(menu, "Volume", () => IsVolume, value => IsVolume = value);
            AddOption(menu, "Indicators", () => IsIndicators, value => IsIndicators = value);
            AddOption(menu, "Info panel", () => IsInfoPanel, value => IsInfoPanel = value);
            AddOption(menu, "Orders", () => IsOrders, value => IsOrders = value);
            AddOption(menu, "Position price", () => IsPositionPrice, value => IsPositionPrice = value);
            AddOption(menu, "Position lots", () => IsPositionLots, value => IsPositionLots = value);
            AddOption(menu, "Protections", () => IsProtections, value => IsProtections = value);
            AddOption(menu, "Ambiguous bars", () => IsAmbiguousBars, value => IsAmbiguousBars = value);
            AddOption(menu, "Auto scroll", () => IsAutoScroll, value => IsAutoScroll = value);
            AddOption(menu, "Chart shift", () => IsChartShift, value => IsChartShift = value);
            AddOption(menu, "True charts", () => IsTrueCharts, value => IsTrueCharts = value);
            ContextMenuStrip = menu;
        }

        /// <summary>
        /// Raised when the user switches an option of the chart.
        /// </summary>
        public event EventHandler SettingsChanged;

        public bool IsGrid { get { return ShowGrid; } set { ShowGrid = value; } }
        public bool IsCross { get { return ShowCross; } set { ShowCross = value; } }
        public bool IsVolume { get { return ShowVolume; } set { ShowVolume = value; } }
        public bool IsIndicators { get { return ShowIndicators; } set { ShowIndicators = value; } }
        public bool IsInfoPanel { get { return ShowInfoPanel; } set { ShowInfoPanel = value; } }
        public bool IsOrders { get { return ShowOrders; } set { ShowOrders = value; } }
        public bool IsPositionPrice { get { return ShowPositionPrice; } set { ShowPositionPrice = value; } }
        public bool IsPositionLots { get { return ShowPositionLots; } set { ShowPositionLots = value; } }
        public bool IsProtections { get { return ShowProtections; } set { ShowProtections = value; } }
        public bool IsAmbiguousBars { get { return ShowAmbiguousBars; } set { ShowAmbiguousBars = value; } }
        public bool IsTrueCharts { get { return TrueCharts; } set { TrueCharts = value; } }
        /// <summary>
        /// Unlike the other flags this has no base value; it only decides whether UpdateChart
        /// re-initialises the chart.
        /// </summary>
        public bool IsAutoScroll { get; set; }
        /// <summary>
        /// Setting it also calls InitChart at once, while the other flags only set the base value.
        /// </summary>
        public bool IsChartShift { get { return ChartShift; } set { ChartShift = value; InitChart(); } }

        public Color BackPriceLabel { get; set; }
        public Color ForePriceLabel { get; set; }

        /// <summary>
        /// Stores the new data and re-initialises before the repaint, so the next paint uses the
        /// new layout.
        /// </summary>
        public void InitChart(IStrategy strategy, IDataSet dataSet, Dictionary<DateTime, BarStats> barStats, Position position)
        {
            SetChartData(strategy, dataSet, barStats);
            InitChart();
            Invalidate();
        }

        /// <summary>
        /// Re-initialises only while IsAutoScroll is set, and repaints only when repaint is true;
        /// otherwise the new data shows at the next paint.
        /// </summary>
        public void UpdateChart(bool repaint, IStrategy strategy, IDataSet dataSet, Dictionary<DateTime, BarStats> barStats, Position position)
        {
            SetChartData(strategy, dataSet, barStats);
            if (IsAutoScroll)
                InitChart();
            if (repaint)
                Invalidate();
        }

        /// <summary>
        /// The colours are read at each painting; this repaints with the new ones.
        /// </summary>
        public void SetBrushes()
        {
            Invalidate();
        }

        private void SetChartData(IStrategy strategy, IDataSet dataSet, Dictionary<DateTime, BarStats> barStats)
        {
            data = dataSet;
            barStatistics = barStats;
            SetData(dataSet, strategy, null);
        }

        private BarStats GetStats(int bar)
        {
            BarStats stats;
            // Returns null when no statistics are set or the bar's time has no entry, so that bar
            // draws nothing.
            return barStatistics != null && barStatistics.TryGetValue(data.Time[bar], out stats) ? stats : null;
        }

        protected override Position GetPosition(int bar)
        {
            BarStats stats = GetStats(bar);
            // Only direction, price and lots are filled in, which is all the base chart is given
            // for a bar's position.
            return stats == null ? null
                       : new Position {PosDir = stats.PositionDir, PosPrice = stats.PositionPrice, PosLots = stats.PositionLots};
        }

        protected override IEnumerable<KeyValuePair<OrderDirection, double>> GetOrders(int bar)
        {
            BarStats stats = GetStats(bar);
            if (stats == null)
                yield break;
            // Only buy and sell operations become order marks; closes and other types are skipped.
            foreach (Operation operation in stats.Operations)
                if (operation.OperationType == OperationType.Buy || operation.OperationType == OperationType.Sell)
                    yield return new KeyValuePair<OrderDirection, double>(
                        operation.OperationType == OperationType.Buy ? OrderDirection.Buy : OrderDirection.Sell,
                        operation.OperationPrice);
        }

        /// <summary>
        /// A bar on which a position was opened and then closed inside the bar, at a price other
        /// than its close, as by a stop: its prices do not tell the way between the two, as with a
        /// back-test's ambiguous bar.
        /// </summary>
        protected override bool IsAmbiguous(int bar)
        {
            BarStats stats = GetStats(bar);
            if (stats == null)
                return false;
            // Index of the first buy or sell; -1 when there was none, which makes the bar not
            // ambiguous.
            int entry = stats.Operations.FindIndex(operation =>
                operation.OperationType == OperationType.Buy || operation.OperationType == OperationType.Sell);
            // The half-point tolerance treats a close at the bar's own close price as a plain
            // close. With Point 0.0001 and a bar close of 1.2000, a later close at 1.1990 differs
            // by 0.001 and marks the bar. A close at 1.20004 differs by only 0.00004 and does not.
            return entry >= 0 && stats.Operations.FindLastIndex(operation => operation.OperationType == OperationType.Close &&
                Math.Abs(operation.OperationPrice - data.Close[bar]) > data.Properties.Point / 2) > entry;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Skips the label until there are bars and a PriceToY mapping, so an empty chart
            // paints only the base.
            if (data == null || data.Bars == 0 || PriceToY == null)
                return;
            // The last close is formatted with the instrument's digits in invariant culture, so
            // 1.2 with 5 digits shows as 1.20000.
            string price = data.Close[data.Bars - 1].ToString("F" + data.Properties.Digits, CultureInfo.InvariantCulture);
            SizeF size = e.Graphics.MeasureString(price, Font);
            float top = PriceToY(data.Close[data.Bars - 1]) - size.Height / 2;
            using (var back = new SolidBrush(BackPriceLabel))
            using (var fore = new SolidBrush(ForePriceLabel))
            {
                // The label is right-aligned with a 2-pixel margin. Its brushes are built at each
                // paint from the current colours.
                e.Graphics.FillRectangle(back, ClientSize.Width - size.Width - 2, top, size.Width, size.Height);
                e.Graphics.DrawString(price, Font, fore, ClientSize.Width - size.Width - 2, top);
            }
        }

        /// <summary>
        /// Wires one toggle item: Opening syncs its check mark, and Click flips the value, repaints
        /// and raises SettingsChanged.
        /// </summary>
        private void AddOption(ContextMenuStrip menu, string text, Func<bool> get, Action<bool> set)
        {
            var item = new ToolStripMenuItem(text);
            menu.Opening += (sender, e) => item.Checked = get();
            item.Click += (sender, e) =>
            {
                set(!get());
                Invalidate();
                if (SettingsChanged != null)
                    SettingsChanged(this, EventArgs.Empty);
            };
            menu.Items.Add(item);
        }
    }
}
