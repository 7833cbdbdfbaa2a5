/*
 * Draws a back-test's balance and equity lines on a five-line value grid, from the dto's first bar
 * to the last bar that the data set and both arrays share. SetChartData only stores the data and
 * clamps the bar range. InitChart must run after it to find the value range and the label width,
 * and OnResize runs it again. OnPaint maps bars to x and values to y through X and Y, which read
 * the fields those two methods set. OnMouseMove inverts X to report the bar under the pointer in
 * CurrentBarInfo.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Interfaces;

namespace ForexStrategyBuilder.Presentation.Controls
{
    /// <summary>
    /// Balance and equity lines of a back-test from its first bar, with the net balance label, the
    /// out of sample window, the margin call bar and, after an intrabar scan, the period of each
    /// bar's intrabar data.
    /// </summary>
    public sealed class BalanceChart : Control
    {
        #region Fields

        /// <summary>
        /// Margin in pixels around the plot and beside the labels.
        /// </summary>
        private const int Space = 5;
        /// <summary>
        /// Height in pixels of the intrabar period strip under the bottom axis.
        /// </summary>
        private const int PeriodStripHeight = 4;

        /// <summary>
        /// Stays null until SetChartData gets both a dto and a data set, and every drawing path
        /// checks it first.
        /// </summary>
        private BalanceChartDto chartData;
        private IDataSet data;
        private string unit;
        /// <summary>
        /// Index of the first drawn bar, clamped into the data set; bars is one past the last drawn
        /// bar.
        /// </summary>
        private int firstBar;
        private int bars;
        private double minValue;
        private double maxValue;
        /// <summary>
        /// Pixel width kept at the right for the grid labels; ChartRight and every x position
        /// depend on it.
        /// </summary>
        private int labelWidth;

        #endregion Fields

        public BalanceChart()
        {
            // ResizeRedraw repaints the whole control on each resize, and double buffering keeps
            // that full repaint from flickering.
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint |
                     ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            // Starts empty so readers never get null before the first mouse move.
            CurrentBarInfo = string.Empty;
        }

        #region Properties

        public Color BalanceLineColor { get; set; }
        public Color EquityLineColor { get; set; }
        public Color CrossColor { get; set; }
        public Color GridColor { get; set; }
        public Color LabelBackColor { get; set; }
        public Color LabelForeColor { get; set; }
        public Color OOSWindowColor { get; set; }

        /// <summary>
        /// Colour of each intrabar data period.
        /// </summary>
        public Dictionary<DataPeriod, Color> PeriodColor { get; set; }

        /// <summary>
        /// When false, OnMouseMove leaves CurrentBarInfo empty.
        /// </summary>
        public bool ShowDynamicInfo { get; set; }

        /// <summary>
        /// Time, balance and equity of the bar under the mouse.
        /// </summary>
        public string CurrentBarInfo { get; private set; }

        #endregion Properties

        #region Public methods

        /// <summary>
        /// Takes the chart data; null clears the chart.
        /// </summary>
        public void SetChartData(BalanceChartDto dto, IDataSet dataSet, IProfile profile)
        {
            chartData = dto;
            data = dataSet;
            if (dto == null || dataSet == null)
                return;
            // profile is read only when both a dto and a data set are given.
            unit = profile.IsInfoInCurrency ? profile.AccountCurrency : "points";
            // Example: FirstBar 250 on a 200-bar set gives 199, and a negative FirstBar gives 0.
            firstBar = Math.Max(Math.Min(dto.FirstBar, dataSet.Bars - 1), 0);
            // Limited by the shorter array, so both arrays can be indexed up to bars - 1.
            bars = Math.Min(dataSet.Bars, Math.Min(dto.Balance.Length, dto.Equity.Length));
        }

        /// <summary>
        /// Finds the value range and the width of the labels.
        /// </summary>
        public void InitChart()
        {
            // Returns and keeps the old range when there is no bar to show.
            if (chartData == null || data == null || bars <= firstBar)
                return;
            minValue = double.MaxValue;
            maxValue = double.MinValue;
            for (int bar = firstBar; bar < bars; bar++)
            {
                minValue = Math.Min(minValue, Math.Min(chartData.Balance[bar], chartData.Equity[bar]));
                maxValue = Math.Max(maxValue, Math.Max(chartData.Balance[bar], chartData.Equity[bar]));
            }
            // A flat line would make the range zero, and Y divides by it. Widening 1000..1000 to
            // 999..1001 keeps the line in the middle.
            if (maxValue - minValue < 1)
            {
                minValue -= 1;
                maxValue += 1;
            }
            // The labels between the ends can be the longer ones ("10000.5" between 9999 and 10001).
            using (Graphics g = CreateGraphics())
                labelWidth = (int) Enumerable.Range(0, 5).Max(i => g.MeasureString(Label(GridValue(i)), Font).Width) + 2 * Space;
        }

        #endregion Public methods

        #region Drawing

        /// <summary>
        /// Up to two decimals in the invariant culture: 10000.5 stays "10000.5" and 1000 gives
        /// "1000".
        /// </summary>
        private static string Label(double value)
        {
            return value.ToString("0.##", CultureInfo.InvariantCulture);
        }

        /// <summary> The value of the i-th of the five grid lines, from the bottom. </summary>
        private double GridValue(int i)
        {
            // Example: the range 999..1001 gives 999, 999.5, 1000, 1000.5 and 1001.
            return minValue + (maxValue - minValue) * i / 4;
        }

        private float ChartRight
        {
            get { return ClientSize.Width - labelWidth; }
        }

        private float ChartBottom
        {
            get { return ClientSize.Height - Space - PeriodStripHeight - 1; }
        }

        private float X(int bar)
        {
            // Maps firstBar to Space and bars - 1 to ChartRight. With firstBar 0, bars 101 and
            // ChartRight 505, X(50) is 5 + 50 * 500 / 100 = 255. The Max keeps a one-bar range
            // from dividing by zero.
            return Space + (bar - firstBar) * (ChartRight - Space) / Math.Max(bars - 1 - firstBar, 1);
        }

        private float Y(double value)
        {
            // minValue lands on ChartBottom and maxValue on Space, so larger values are drawn
            // higher.
            return (float) (ChartBottom - (value - minValue) * (ChartBottom - Space) / (maxValue - minValue));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.Clear(BackColor);
            // DrawLines needs at least two points. maxValue <= minValue also holds before
            // InitChart has first run, since both start at zero.
            if (chartData == null || data == null || bars - firstBar < 2 || ChartBottom - Space < 10 || maxValue <= minValue)
                return;

            // Filled first, so the grid and lines are drawn over the out of sample window, which
            // runs from its bar to the right end.
            if (chartData.OutOfSampleBar > firstBar && chartData.OutOfSampleBar < bars)
                using (var oosBrush = new SolidBrush(OOSWindowColor))
                    g.FillRectangle(oosBrush, X(chartData.OutOfSampleBar), Space, ChartRight - X(chartData.OutOfSampleBar), ChartBottom - Space);

            using (var gridPen = new Pen(GridColor) {DashStyle = DashStyle.Dash})
            using (var foreBrush = new SolidBrush(ForeColor))
                for (int i = 0; i <= 4; i++)
                {
                    double value = GridValue(i);
                    g.DrawLine(gridPen, Space, Y(value), ChartRight, Y(value));
                    g.DrawString(Label(value), Font, foreBrush, ChartRight + Space, Y(value) - Font.Height / 2f);
                }

            // Point slots count from zero, so bar firstBar goes to slot 0.
            var balance = new PointF[bars - firstBar];
            var equity = new PointF[bars - firstBar];
            for (int bar = firstBar; bar < bars; bar++)
            {
                balance[bar - firstBar] = new PointF(X(bar), Y(chartData.Balance[bar]));
                equity[bar - firstBar] = new PointF(X(bar), Y(chartData.Equity[bar]));
            }
            // Equity is drawn before balance, so the thicker balance line stays on top where the
            // two meet.
            using (var equityPen = new Pen(EquityLineColor))
                g.DrawLines(equityPen, equity);
            using (var balancePen = new Pen(BalanceLineColor, 2))
                g.DrawLines(balancePen, balance);

            using (var forePen = new Pen(ForeColor))
            {
                g.DrawLine(forePen, Space - 1, Space, Space - 1, ChartBottom + 1);
                g.DrawLine(forePen, Space - 1, ChartBottom + 1, ChartRight, ChartBottom + 1);
            }

            // A margin call bar of zero or below is not drawn.
            if (chartData.MarginCallBar > 0 && chartData.MarginCallBar < bars)
                g.DrawLine(Pens.Red, X(chartData.MarginCallBar), Space, X(chartData.MarginCallBar), ChartBottom);

            if (chartData.IsScanPerformed && chartData.IntrabarPeriods != null && PeriodColor != null)
                for (int bar = firstBar; bar < bars && bar < chartData.IntrabarPeriods.Length; bar++)
                {
                    Color color;
                    if (!PeriodColor.TryGetValue(chartData.IntrabarPeriods[bar], out color))
                        continue;
                    // The pen is as wide as one bar step, and at least one pixel, so neighbouring
                    // bars form a solid strip.
                    using (var periodPen = new Pen(color, Math.Max(X(bar + 1) - X(bar), 1)))
                        g.DrawLine(periodPen, X(bar), ChartBottom + 2, X(bar), ChartBottom + 2 + PeriodStripHeight);
                }

            // The net balance label at the right.
            string netBalance = Label(chartData.NetBalance) + " " + unit;
            SizeF size = g.MeasureString(netBalance, Font);
            // Keeps the label inside the control when the net balance sits near the top or bottom.
            float top = Math.Min(Math.Max(Y(chartData.NetBalance) - size.Height / 2, 0), ClientSize.Height - size.Height);
            using (var crossPen = new Pen(CrossColor))
            using (var labelBack = new SolidBrush(LabelBackColor))
            using (var labelFore = new SolidBrush(LabelForeColor))
            {
                // The cross line spans the plot at the net balance, and the boxed label sits at
                // its right end, inside the plot.
                g.DrawLine(crossPen, Space, Y(chartData.NetBalance), ChartRight, Y(chartData.NetBalance));
                g.FillRectangle(labelBack, ChartRight - size.Width, top, size.Width, size.Height);
                g.DrawRectangle(crossPen, ChartRight - size.Width, top, size.Width, size.Height);
                g.DrawString(netBalance, Font, labelFore, ChartRight - size.Width, top);
            }
        }

        #endregion Drawing

        #region Mouse

        protected override void OnMouseMove(MouseEventArgs e)
        {
            // Cleared first, so it is empty whenever the pointer info cannot be worked out.
            CurrentBarInfo = string.Empty;
            if (ShowDynamicInfo && chartData != null && data != null && bars - firstBar > 1 && ChartRight > Space)
            {
                // This is the inverse of X. With the example under X, e.X 255 gives round(250 *
                // 100 / 500) = bar 50, and the clamp covers the margins.
                int bar = firstBar + (int) Math.Round((e.X - Space) * (bars - 1 - firstBar) / (ChartRight - Space));
                bar = Math.Max(firstBar, Math.Min(bar, bars - 1));
                // The bar number is shown counting from one, and argument 4 puts the unit after
                // both values.
                CurrentBarInfo = string.Format(CultureInfo.InvariantCulture, "Bar {0}  {1:yyyy-MM-dd HH:mm}  Balance {2} {4}  Equity {3} {4}",
                                               bar + 1, data.Time[bar], Label(chartData.Balance[bar]),
                                               Label(chartData.Equity[bar]), unit);
            }
            base.OnMouseMove(e);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // Recomputes the range and the label width; ResizeRedraw then repaints.
            InitChart();
        }

        #endregion Mouse
    }
}
