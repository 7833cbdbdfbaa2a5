/*
 * Draws a candle chart of a data set with the strategy's indicators, volume, back-test positions,
 * orders and ambiguous bars. Data arrives through UpdateChart, or through SetData for derived
 * charts. InitChart, which also runs on every resize, sets the scroll bar so that its value is the
 * index of the leftmost visible bar and the newest bars are in view. Each paint takes the visible
 * range from GetRange and builds bar-to-x and price-to-y functions. It then draws the grid,
 * volume, candles, the clipped price-chart indicators and positions, followed by one pane per
 * separated-chart slot. Mouse moves store the pointer, rebuild CurrentBarInfo and repaint the
 * cross and the info panel.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Windows.Forms;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Interfaces;

namespace ForexStrategyBuilder.Presentation.Controls
{
    /// <summary>
    /// Price chart of a back-test: bars, the indicators of the strategy slots (separated ones in
    /// panes under the price), volume, positions and ambiguous bars. It is scrolled by a bar at a
    /// time; the newest bars are shown first.
    /// </summary>
    public class IndicatorChart : Control
    {
        #region Fields

        /// <summary>
        /// This right margin holds the price labels and is excluded from the width that bars are
        /// fitted into.
        /// </summary>
        private const int RightSpace = 60;
        private const int TopSpace = 5;
        /// <summary>
        /// The scroll bar's height is kept free at the bottom of the painting area unless
        /// FitAllBars hides it.
        /// </summary>
        private const int ScrollHeight = 17;

        private readonly HScrollBar scrollBar;
        private IDataSet dataSet;
        private IStrategy strategy;
        private IStatsBuffer statsBuffer;
        /// <summary>
        /// This is the strategy's first bar, used as the left edge only when FitAllBars is set.
        /// </summary>
        private int firstBar;
        /// <summary>
        /// -1 marks the pointer as outside, which hides the cross.
        /// </summary>
        private int mouseX = -1;
        private int mouseY = -1;

        #endregion Fields

        #region Constructor

        public IndicatorChart()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint |
                     ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);

            // The scroll bar is a docked child control, and every change of its value repaints the
            // chart.
            scrollBar = new HScrollBar {Dock = DockStyle.Bottom, Height = ScrollHeight, SmallChange = 1};
            scrollBar.ValueChanged += (sender, e) => Invalidate();
            Controls.Add(scrollBar);

            BarPixels = 8;
            ShowGrid = true;
            ShowIndicators = true;
            ShowOrders = true;
            ShowPositionLots = true;
            ShowPositionPrice = true;
            ShowAmbiguousBars = true;
            ColorBarWhite = Color.White;
            ColorBarBlack = Color.Black;
            ColorBarBorder = Color.Black;
            ColorTradeLong = Color.Green;
            ColorTradeShort = Color.Red;
            ColorTradeClose = Color.Orange;
            ColorVolume = Color.Purple;
            ColorLabelBack = Color.White;
            ColorLabelText = Color.Black;
            ColorChartGrid = Color.LightGray;
            ColorChartCross = Color.SteelBlue;
            ColorIndicatorText = Color.RoyalBlue;
            ColorSignalRed = Color.Red;
        }

        #endregion Constructor

        #region Properties

        public int BarPixels { get; set; }
        public bool ShowInfoPanel { get; set; }
        public bool ShowGrid { get; set; }
        public bool ShowCross { get; set; }
        public bool ShowVolume { get; set; }
        public bool ShowPositionLots { get; set; }
        public bool ShowOrders { get; set; }
        public bool ShowPositionPrice { get; set; }
        public bool ShowIndicators { get; set; }
        public bool ShowProtections { get; set; }
        public bool ShowAmbiguousBars { get; set; }
        /// <summary>
        /// The price scale is of the bars alone; the indicators of the price chart do not stretch it.
        /// </summary>
        public bool TrueCharts { get; set; }

        /// <summary>
        /// The chart keeps the info of the bar under the mouse for its host.
        /// </summary>
        public bool ShowDynamicInfo { get; set; }

        public Color ColorBarWhite { get; set; }
        public Color ColorBarBlack { get; set; }
        public Color ColorBarBorder { get; set; }
        public Color ColorTradeLong { get; set; }
        public Color ColorTradeShort { get; set; }
        public Color ColorTradeClose { get; set; }
        public Color ColorVolume { get; set; }
        public Color ColorLabelBack { get; set; }
        public Color ColorLabelText { get; set; }
        public Color ColorChartGrid { get; set; }
        public Color ColorChartCross { get; set; }
        public Color ColorIndicatorText { get; set; }
        public Color ColorSignalRed { get; set; }
        public Color BalanceLineColor { get; set; }
        public Color EquityLineColor { get; set; }

        /// <summary>
        /// Time, prices and indicator values of the bar under the mouse.
        /// </summary>
        public string CurrentBarInfo { get; private set; }

        /// <summary>
        /// When set, all bars from the strategy's first bar are fitted into the width and the
        /// scroll bar is hidden.
        /// </summary>
        protected bool FitAllBars
        {
            // FitAllBars has no field of its own; it is the inverse of the scroll bar's
            // visibility.
            get { return !scrollBar.Visible; }
            set { scrollBar.Visible = !value; }
        }

        /// <summary>
        /// When set, free space of a fifth of the width is left after the newest bar.
        /// </summary>
        protected bool ChartShift { get; set; }

        #endregion Properties

        #region Public methods

        /// <summary>
        /// Only clears the references without repainting; the next paint finds dataSet null and
        /// draws an empty chart.
        /// </summary>
        public void ClearChart()
        {
            dataSet = null;
            strategy = null;
            statsBuffer = null;
            CurrentBarInfo = string.Empty;
        }

        /// <summary>
        /// The strategy to draw is taken from the statistics, so with null stats no indicators or
        /// positions are shown.
        /// </summary>
        public void UpdateChart(IDataSet data, IStatsBuffer stats, IProfile profile)
        {
            SetData(data, stats != null ? stats.Strategy : null, stats);
        }

        /// <summary>
        /// Sets the scroll range for the current data and size and shows the newest bars.
        /// </summary>
        public void InitChart()
        {
            // In fit mode there is nothing to scroll.
            if (dataSet == null || FitAllBars)
                return;
            // With 100 visible bars, 1000 bars in the data and ChartShift off, the result is
            // LargeChange 100, Maximum 999 and Value 900, showing bars 900 to 999. With ChartShift
            // on, shift is 20, Maximum becomes 1019 and Value 920, leaving 20 empty slots after
            // the last bar.
            int bars = VisibleBars;
            int shift = ChartShift ? bars / 5 : 0;
            scrollBar.Minimum = 0;
            scrollBar.LargeChange = Math.Max(bars, 1);
            // Maximum is set before Value because the scroll bar rejects a value above its current
            // maximum; Value never exceeds Maximum since bars is at least 1.
            scrollBar.Maximum = Math.Max(dataSet.Bars - 1 + shift, 0);
            scrollBar.Value = Math.Max(dataSet.Bars - bars + shift, 0);
        }

        #endregion Public methods

        #region Data for derived charts

        protected void SetData(IDataSet data, IStrategy strategyToShow, IStatsBuffer stats)
        {
            dataSet = data;
            strategy = strategyToShow;
            statsBuffer = stats;
            // Uses the statistics' first bar when present, otherwise the strategy's, otherwise 0.
            firstBar = stats != null ? stats.FirstBar : strategyToShow != null ? strategyToShow.FirstBar : 0;
        }

        /// <summary>
        /// The position held at the end of the bar: direction, price and lots; the back-test one by
        /// default.
        /// </summary>
        protected virtual Position GetPosition(int bar)
        {
            // Returns the session's last position, which is the state after all of the bar's
            // trades. It returns null with no statistics, a bar past the sessions, or a bar
            // without positions.
            if (statsBuffer == null || statsBuffer.Session == null || bar >= statsBuffer.Session.Length)
                return null;
            List<Position> positions = statsBuffer.Session[bar].Positions;
            return positions.Count > 0 ? positions[positions.Count - 1] : null;
        }

        /// <summary>
        /// The orders executed in the bar as (direction, price).
        /// </summary>
        protected virtual IEnumerable<KeyValuePair<OrderDirection, double>> GetOrders(int bar)
        {
            // Without statistics or for a bar beyond the sessions, the sequence is empty.
            if (statsBuffer == null || statsBuffer.Session == null || bar >= statsBuffer.Session.Length)
                yield break;
            foreach (Order order in statsBuffer.Session[bar].Orders)
                yield return new KeyValuePair<OrderDirection, double>(order.OrdDir, order.OrdPrice);
        }

        /// <summary>
        /// Only back-test sessions evaluated as ambiguous count; a missing statistics buffer or a
        /// bar out of range yields false.
        /// </summary>
        protected virtual bool IsAmbiguous(int bar)
        {
            return statsBuffer != null && statsBuffer.Session != null && bar < statsBuffer.Session.Length &&
                   statsBuffer.Session[bar].BacktestEval == BacktestEval.AMBIGUOUS_TRADE;
        }

        /// <summary>
        /// The price scale of the last painting.
        /// </summary>
        protected Func<double, float> PriceToY { get; private set; }

        #endregion Data for derived charts

        #region Drawing

        private int VisibleBars
        {
            // For example, a width of 860 with 8 pixels per bar gives (860-60)/8 = 100 bars. The
            // result is at least 1 on a narrow control, and a BarPixels below 1 is treated as 1.
            get { return Math.Max((ClientSize.Width - RightSpace) / Math.Max(BarPixels, 1), 1); }
        }

        /// <summary>
        /// Callers must check dataSet for null first.
        /// </summary>
        private void GetRange(out int first, out int last, out float barWidth)
        {
            if (FitAllBars)
            {
                // In fit mode the range runs from firstBar, clamped to the last bar, to the end,
                // and the width is shared out. For example, 800 pixels, firstBar 50 and 450 bars
                // give 400 bars at 2 pixels each.
                first = Math.Min(firstBar, Math.Max(dataSet.Bars - 1, 0));
                last = dataSet.Bars - 1;
                barWidth = (ClientSize.Width - RightSpace) / (float) Math.Max(last - first + 1, 1);
                return;
            }
            // When scrolling, the scroll value is the first bar, and the last bar is clamped to
            // the data's end.
            first = Math.Min(scrollBar.Value, Math.Max(dataSet.Bars - 1, 0));
            last = Math.Min(first + VisibleBars - 1, dataSet.Bars - 1);
            barWidth = Math.Max(BarPixels, 1);
        }

        /// <summary>
        /// Yields the slots of either the price chart or the separated panes; none are yielded
        /// without a strategy or when ShowIndicators is off.
        /// </summary>
        private IEnumerable<IIndicatorSlot> Slots(bool separated)
        {
            if (strategy == null || !ShowIndicators)
                yield break;
            foreach (IIndicatorSlot slot in strategy.Slot)
                if (slot != null && slot.Component != null && slot.SeparatedChart == separated)
                    yield return slot;
        }

        private static bool IsLine(IndicatorComp comp)
        {
            // Only components of type IndicatorValue that have values are scaled, drawn and listed
            // in the bar info.
            return comp != null && comp.Value != null && comp.DataType == IndComponentType.IndicatorValue;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.Clear(BackColor);
            // The scroll bar's strip is excluded when it is visible, and at least 20 pixels of
            // height are needed to draw anything.
            int bottom = ClientSize.Height - (FitAllBars ? 0 : ScrollHeight) - 1;
            if (dataSet == null || dataSet.Bars == 0 || bottom - TopSpace < 20)
                return;

            int first, last;
            float barWidth;
            GetRange(out first, out last, out barWidth);

            var separated = new List<IIndicatorSlot>(Slots(true));
            // Each pane gets the height divided by the pane count plus two, capped at 80 pixels,
            // so the price area keeps at least two shares. For example, 400 pixels and 2 panes
            // give 100, capped to 80, so priceBottom = bottom - 160.
            int paneHeight = separated.Count == 0 ? 0 : Math.Min((bottom - TopSpace) / (separated.Count + 2), 80);
            int priceBottom = bottom - paneHeight * separated.Count;

            // Price scale over the bars and the indicators of the price chart.
            double min = double.MaxValue, max = double.MinValue;
            // The scale starts from the lows and highs of the visible bars.
            for (int bar = first; bar <= last; bar++)
            {
                min = Math.Min(min, dataSet.Low[bar]);
                max = Math.Max(max, dataSet.High[bar]);
            }
            // Unless TrueCharts is set, positive values of the price-chart indicator lines widen
            // the scale; zero and negative values are skipped.
            foreach (IIndicatorSlot slot in Slots(false))
                foreach (IndicatorComp comp in slot.Component)
                    if (IsLine(comp) && !TrueCharts)
                        for (int bar = Math.Max(first, comp.FirstBar); bar <= last && bar < comp.Value.Length; bar++)
                            if (comp.Value[bar] > 0)
                            {
                                min = Math.Min(min, comp.Value[bar]);
                                max = Math.Max(max, comp.Value[bar]);
                            }
            // With a zero range, one unit is added so that y never divides by zero.
            if (max <= min)
                max = min + 1;

            // Maps min to priceBottom and max to TopSpace. It is published through PriceToY so
            // derived charts can place extra marks on the same scale.
            Func<double, float> y = price => (float) (priceBottom - (price - min) * (priceBottom - TopSpace) / (max - min));
            PriceToY = y;
            // Gives the left edge of a bar's slot, with the first visible bar at x 0.
            Func<int, float> x = bar => (bar - first) * barWidth;
            float right = ClientSize.Width - RightSpace;

            using (var gridPen = new Pen(ColorChartGrid) {DashStyle = DashStyle.Dash})
            using (var foreBrush = new SolidBrush(ForeColor))
            {
                if (ShowGrid)
                {
                    // Five lines mark the quarters of the price range, each labelled in the right
                    // margin with the instrument's digits.
                    for (int i = 0; i <= 4; i++)
                    {
                        double price = min + (max - min) * i / 4;
                        g.DrawLine(gridPen, 0, y(price), right, y(price));
                        g.DrawString(price.ToString("F" + dataSet.Properties.Digits, CultureInfo.InvariantCulture),
                                     Font, foreBrush, right + 2, y(price) - Font.Height / 2f);
                    }
                }
                // The border between the plot and the label margin is drawn even without the grid.
                g.DrawLine(Pens.Gray, right, TopSpace, right, bottom);
            }

            // Volume is drawn before the candles so that the bars paint over it.
            if (ShowVolume)
                DrawVolume(g, first, last, x, barWidth, priceBottom);
            DrawBars(g, first, last, x, y, barWidth);
            // Clipping to the price area keeps indicator lines that leave the scale, as they can
            // with TrueCharts, out of the panes and the margin.
            g.SetClip(new RectangleF(0, TopSpace, right, priceBottom - TopSpace));
            foreach (IIndicatorSlot slot in Slots(false))
                DrawComponents(g, slot, first, last, x, y, barWidth);
            g.ResetClip();
            // Positions are drawn after the clip is reset, so their marks are not cut at the price
            // area.
            DrawPositions(g, first, last, x, y, barWidth, priceBottom);

            // Panes are stacked downward from priceBottom in slot order, each paneHeight tall.
            int top = priceBottom;
            foreach (IIndicatorSlot slot in separated)
            {
                DrawPane(g, slot, first, last, x, barWidth, top, top + paneHeight, right);
                top += paneHeight;
            }

            // The cross is drawn only while the pointer is over the plot area.
            if (ShowCross && mouseX >= 0 && mouseX < right)
                using (var crossPen = new Pen(ColorChartCross))
                {
                    g.DrawLine(crossPen, mouseX, TopSpace, mouseX, bottom);
                    g.DrawLine(crossPen, 0, mouseY, right, mouseY);
                }

            // The info panel uses the text built at the last mouse move.
            if (ShowInfoPanel && !string.IsNullOrEmpty(CurrentBarInfo))
                using (var back = new SolidBrush(ColorLabelBack))
                using (var text = new SolidBrush(ColorLabelText))
                {
                    SizeF size = g.MeasureString(CurrentBarInfo, Font);
                    g.FillRectangle(back, 2, TopSpace, size.Width, size.Height);
                    g.DrawString(CurrentBarInfo, Font, text, 2, TopSpace);
                }
        }

        private void DrawBars(Graphics g, int first, int last, Func<int, float> x, Func<double, float> y, float barWidth)
        {
            using (var border = new Pen(ColorBarBorder))
            using (var white = new SolidBrush(ColorBarWhite))
            using (var black = new SolidBrush(ColorBarBlack))
            {
                for (int bar = first; bar <= last; bar++)
                {
                    float center = x(bar) + barWidth / 2;
                    // The wick is always drawn; bodies need bars at least 3 pixels wide and are
                    // inset by 1 pixel on each side.
                    g.DrawLine(border, center, y(dataSet.High[bar]), center, y(dataSet.Low[bar]));
                    if (barWidth < 3)
                        continue;
                    float top = y(Math.Max(dataSet.Open[bar], dataSet.Close[bar]));
                    // The body is at least 1 pixel tall, so a bar whose open equals its close
                    // still shows.
                    float height = Math.Max(y(Math.Min(dataSet.Open[bar], dataSet.Close[bar])) - top, 1);
                    var body = new RectangleF(x(bar) + 1, top, barWidth - 2, height);
                    g.FillRectangle(dataSet.Close[bar] >= dataSet.Open[bar] ? white : black, body);
                    g.DrawRectangle(border, body.X, body.Y, body.Width, body.Height);
                }
            }
        }

        private void DrawVolume(Graphics g, int first, int last, Func<int, float> x, float barWidth, int priceBottom)
        {
            // Starting at 1 avoids a division by zero when all volumes are zero.
            int maxVolume = 1;
            for (int bar = first; bar <= last; bar++)
                maxVolume = Math.Max(maxVolume, dataSet.Volume[bar]);
            // The tallest volume bar reaches a fifth of the price area. For example, with a
            // 300-pixel area and a maximum of 500, a volume of 250 is 60*250/500 = 30 pixels.
            float height = (priceBottom - TopSpace) / 5f;
            using (var pen = new Pen(ColorVolume))
                for (int bar = first; bar <= last; bar++)
                {
                    float center = x(bar) + barWidth / 2;
                    g.DrawLine(pen, center, priceBottom, center, priceBottom - height * dataSet.Volume[bar] / maxVolume);
                }
        }

        private void DrawComponents(Graphics g, IIndicatorSlot slot, int first, int last, Func<int, float> x,
                                    Func<double, float> y, float barWidth)
        {
            // Counts only line components, so successive lines alternate between
            // ColorIndicatorText and ColorVolume.
            int index = 0;
            foreach (IndicatorComp comp in slot.Component)
            {
                if (!IsLine(comp))
                    continue;
                var points = new List<PointF>();
                // Points start at the later of the first visible bar and the component's first
                // bar, and stop at the end of its values.
                for (int bar = Math.Max(first, comp.FirstBar); bar <= last && bar < comp.Value.Length; bar++)
                    points.Add(new PointF(x(bar) + barWidth / 2, y(comp.Value[bar])));
                // A line needs at least two points, so a single visible value draws nothing.
                using (var pen = new Pen(index++ % 2 == 0 ? ColorIndicatorText : ColorVolume))
                    if (points.Count > 1)
                        g.DrawLines(pen, points.ToArray());
            }
        }

        private void DrawPane(Graphics g, IIndicatorSlot slot, int first, int last, Func<int, float> x, float barWidth,
                              int top, int bottom, float right)
        {
            // Each pane is scaled to its own slot's visible line values.
            double min = double.MaxValue, max = double.MinValue;
            foreach (IndicatorComp comp in slot.Component)
                if (IsLine(comp))
                    for (int bar = Math.Max(first, comp.FirstBar); bar <= last && bar < comp.Value.Length; bar++)
                    {
                        min = Math.Min(min, comp.Value[bar]);
                        max = Math.Max(max, comp.Value[bar]);
                    }
            // No values in range leaves min above max, and then nothing is drawn, not even the
            // slot's name.
            if (min > max)
                return;
            if (max <= min)
                max = min + 1;
            g.DrawLine(Pens.Gray, 0, top, right, top);
            using (var brush = new SolidBrush(ColorIndicatorText))
                g.DrawString(slot.IndicatorName, Font, brush, 2, top + 1);
            // Keeps a 2-pixel margin above and below the values inside the pane.
            Func<double, float> y = value => (float) (bottom - 2 - (value - min) * (bottom - top - 4) / (max - min));
            DrawComponents(g, slot, first, last, x, y, barWidth);
        }

        private void DrawPositions(Graphics g, int first, int last, Func<int, float> x, Func<double, float> y,
                                   float barWidth, int priceBottom)
        {
            using (var longPen = new Pen(ColorTradeLong, 2))
            using (var shortPen = new Pen(ColorTradeShort, 2))
            using (var closePen = new Pen(ColorTradeClose, 2))
            using (var redBrush = new SolidBrush(ColorSignalRed))
            using (var lotsBrush = new SolidBrush(ColorIndicatorText))
            {
                for (int bar = first; bar <= last; bar++)
                {
                    float left = x(bar);
                    // An ambiguous bar is marked with a red dot at the top of the chart.
                    if (ShowAmbiguousBars && IsAmbiguous(bar))
                        g.FillEllipse(redBrush, left + barWidth / 2 - 3, TopSpace, 6, 6);

                    Position position = GetPosition(bar);
                    // Only long and short positions get a price line. The stop loss is drawn in
                    // the short colour and the take profit in the long colour, each only when
                    // above zero.
                    if (position != null && ShowPositionPrice &&
                        (position.PosDir == PosDirection.Long || position.PosDir == PosDirection.Short))
                    {
                        Pen pen = position.PosDir == PosDirection.Long ? longPen : shortPen;
                        g.DrawLine(pen, left, y(position.PosPrice), left + barWidth, y(position.PosPrice));
                        if (ShowProtections && position.AbsoluteSL > 0)
                            g.DrawLine(shortPen, left, y(position.AbsoluteSL), left + barWidth, y(position.AbsoluteSL));
                        if (ShowProtections && position.AbsoluteTP > 0)
                            g.DrawLine(longPen, left, y(position.AbsoluteTP), left + barWidth, y(position.AbsoluteTP));
                        // Lots are printed at the bottom of the price area only when bars are at
                        // least 8 pixels wide, where the text has room.
                        if (ShowPositionLots && barWidth >= 8)
                            g.DrawString(position.PosLots.ToString(CultureInfo.InvariantCulture), Font, lotsBrush,
                                         left, priceBottom - Font.Height);
                    }

                    if (!ShowOrders)
                        continue;
                    foreach (KeyValuePair<OrderDirection, double> order in GetOrders(bar))
                    {
                        // When the bar ends with a closed position, every order of that bar gets
                        // the closing colour.
                        bool closing = position != null && position.PosDir == PosDirection.Closed;
                        Pen pen = closing ? closePen : order.Key == OrderDirection.Buy ? longPen : shortPen;
                        float center = left + barWidth / 2;
                        float price = y(order.Value);
                        // Each order is a small cross, 8 pixels wide, at its price in the middle
                        // of the bar.
                        g.DrawLine(pen, center - 4, price, center + 4, price);
                        g.DrawLine(pen, center, price - 4, center, price + 4);
                    }
                }
            }
        }

        #endregion Drawing

        #region Mouse

        protected override void OnMouseMove(MouseEventArgs e)
        {
            mouseX = e.X;
            mouseY = e.Y;
            CurrentBarInfo = string.Empty;
            if (dataSet != null && dataSet.Bars > 0 && (ShowDynamicInfo || ShowInfoPanel))
            {
                int first, last;
                float barWidth;
                GetRange(out first, out last, out barWidth);
                // Takes the bar under the pointer from its x position and clamps it to the last
                // visible bar. For example, first 900, a bar width of 8 and x 100 give 900 + 12 =
                // 912.
                int bar = Math.Min(first + (int) (e.X / barWidth), last);
                if (bar >= first)
                    CurrentBarInfo = BarInfo(bar);
            }
            // Repaints only when the cross or the panel would change.
            if (ShowCross || ShowInfoPanel)
                Invalidate();
            base.OnMouseMove(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            // Hides the cross and clears the info text on the next paint.
            mouseX = -1;
            CurrentBarInfo = string.Empty;
            Invalidate();
            base.OnMouseLeave(e);
        }

        private string BarInfo(int bar)
        {
            string format = "F" + dataSet.Properties.Digits;
            // Holds the bar number plus one, the time, the prices in the instrument's digits and
            // the volume, followed by the values of the price-chart slots and then the separated
            // ones.
            string info = string.Format(CultureInfo.InvariantCulture, "{0} {1:yyyy-MM-dd HH:mm} O {2} H {3} L {4} C {5} V {6}",
                                        bar + 1, dataSet.Time[bar], dataSet.Open[bar].ToString(format, CultureInfo.InvariantCulture),
                                        dataSet.High[bar].ToString(format, CultureInfo.InvariantCulture),
                                        dataSet.Low[bar].ToString(format, CultureInfo.InvariantCulture),
                                        dataSet.Close[bar].ToString(format, CultureInfo.InvariantCulture), dataSet.Volume[bar]);
            foreach (IIndicatorSlot slot in Slots(false))
                AppendValues(ref info, slot, bar);
            foreach (IIndicatorSlot slot in Slots(true))
                AppendValues(ref info, slot, bar);
            return info;
        }

        private static void AppendValues(ref string info, IIndicatorSlot slot, int bar)
        {
            foreach (IndicatorComp comp in slot.Component)
                if (IsLine(comp) && bar < comp.Value.Length)
                    info += string.Format(CultureInfo.InvariantCulture, "  {0} {1:0.#####}", comp.CompName, comp.Value[bar]);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // Every resize reruns InitChart, which moves the view back to the newest bars.
            InitChart();
        }

        #endregion Mouse
    }
}
