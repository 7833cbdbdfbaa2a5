/*
 * Draws a histogram of per-bar balance changes, grouped by their value rounded to whole units, as
 * vertical lines on a hand-laid-out grid. SetChartData walks the balance series and fills a sorted
 * dictionary plus running limits. InitChart turns those limits and the current ClientSize into
 * axis ranges, steps and pixel scales. OnPaint and the mouse lookup both read that shared layout,
 * so InitChart must run after new data and after each resize before painting or hit-testing.
 * IsAccumulationView switches the bar height between trade count and absolute summed result, and
 * it is read by InitChart, OnPaint and for the bar colors.
 */
namespace ForexStrategyBuilder.Presentation.Controls
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Globalization;
    using System.Windows.Forms;

    using ForexStrategyBuilder.Infrastructure.Entities;
    using ForexStrategyBuilder.Infrastructure.Interfaces;
    using ForexStrategyBuilder.Presentation.Utilis;

    /// <summary>
    /// Distributions chart
    /// </summary>
    public sealed class DistributionChart : Control
    {
        private const int LabelGap = 5;

        private int barsCount;
        /// <summary>
        /// Number of result slots across the X axis. SetChartData sets it from bar counts, but
        /// InitChart replaces it with maxResult - minResult + 2, which leaves one empty slot at
        /// each end.
        /// </summary>
        private int chartBars;

        /// <summary>
        /// Keyed by the rounded balance change. Each item holds the count and the sum of the
        /// changes that rounded to that key.
        /// </summary>
        private SortableDictionary<int, DistributionItem> distribution;

        private int xMarksCount;
        private int yMarksCount;
        private float xStepRaw;
        private float yStepRaw;

        /// <summary>
        /// True until SetChartData receives a non-null DTO. While set, painting shows only a
        /// waiting message and mouse moves clear CurrentBarInfo.
        /// </summary>
        private bool isNotPaint;

        private int xLabelWidth;
        private int yLabelWidth;
        /// <summary>
        /// Extremes gathered by UpdateLimits: min and max key, highest trade count, and highest
        /// plain and absolute summed result. InitChart builds the axis ranges from these.
        /// </summary>
        private double maxAbsTotalResult;
        private int maxTradesCount;
        private int maxResult;
        private double maxTotalResult;
        private int minResult;
        private int xStep;
        private int yStep;
        /// <summary>
        /// Either the profile's account currency or "points". It is appended to the values in the
        /// mouse-over text.
        /// </summary>
        private string unit;
        private int xAxisMax;
        private int xAxisMin;
        private int xFirstMark;
        private int yBottom;
        private int xLeft;
        private int xRight;
        /// <summary>
        /// Pixels per unit of result on the X axis. Bars, labels and GetResultByXPoint all share
        /// the mapping x = xLeft + (key - minResult + 1) * xScale.
        /// </summary>
        private float xScale;
        private int yAxisMax;
        private int yAxisMin;
        private int xLabelsBottom;
        /// <summary>
        /// Pixels per unit of bar height (a trade count or an absolute total) above yBottom.
        /// </summary>
        private float yScale;
        private int yTop;

        private bool showDynamicInfo;

        public bool ShowDynamicInfo
        {
            // The getter is private, so outside code can switch the mouse-over text on or off but
            // cannot read the flag back.
            private get
            {
                return this.showDynamicInfo;
            }

            set
            {
                this.showDynamicInfo = value;
            }
        }

        private string currentBarInfo;

        public string CurrentBarInfo
        {
            get
            {
                return this.currentBarInfo;
            }

            private set
            {
                this.currentBarInfo = value;
            }
        }

        private bool isAccumulationView;

        /// <summary>
        /// Changing this does not recompute the Y range. yAxisMax comes from either maxTradesCount
        /// or maxAbsTotalResult, so InitChart and a repaint are needed after toggling it.
        /// </summary>
        public bool IsAccumulationView
        {
            get
            {
                return this.isAccumulationView;
            }

            set
            {
                this.isAccumulationView = value;
            }
        }

        #region Colors

        private Color backColor;

        [Category("Appearance"), Description("Back color of control."), DefaultValue("#F6F6F6")]
        public override Color BackColor
        {
            get
            {
                return this.backColor;
            }

            set
            {
                // These color setters only store the value and do not invalidate. A new color
                // appears on the next paint.
                this.backColor = value;
            }
        }

        private Color foreColor;

        [Category("Appearance"), Description("Fore color of control."), DefaultValue("#1E1E1E")]
        public override Color ForeColor
        {
            get
            {
                return this.foreColor;
            }

            set
            {
                this.foreColor = value;
            }
        }

        private Color gridColor;

        [Category("Appearance"), Description("Grid color of control."), DefaultValue("#CCCCCC")]
        public Color GridColor
        {
            get
            {
                return this.gridColor;
            }

            set
            {
                this.gridColor = value;
            }
        }

        private Color crossColor;

        [Category("Appearance"), Description("Cross color of control."), DefaultValue("#99A3CC")]
        public Color CrossColor
        {
            get
            {
                return this.crossColor;
            }

            set
            {
                this.crossColor = value;
            }
        }

        private Color equityLineColor;

        [Category("Appearance"), Description("Equity line color of control."), DefaultValue("#E1821E")]
        public Color EquityLineColor
        {
            get
            {
                return this.equityLineColor;
            }

            set
            {
                this.equityLineColor = value;
            }
        }

        private Color balanceLineColor;

        [Category("Appearance"), Description("Balance line color of control."), DefaultValue("#666699")]
        public Color BalanceLineColor
        {
            get
            {
                return this.balanceLineColor;
            }

            set
            {
                this.balanceLineColor = value;
            }
        }

        private Color labelBackColor;

        [Category("Appearance"), Description("Label back color of control."), DefaultValue("#FFFFFF")]
        public Color LabelBackColor
        {
            get
            {
                return this.labelBackColor;
            }

            set
            {
                this.labelBackColor = value;
            }
        }

        private Color labelForeColor;

        [Category("Appearance"), Description("Label fore color of control."), DefaultValue("#1E1E1E")]
        public Color LabelForeColor
        {
            get
            {
                return this.labelForeColor;
            }

            set
            {
                this.labelForeColor = value;
            }
        }

        #endregion

        #region UserControl members
        private IContainer components;

        /// <summary>
        /// Initializes a new instance of the DistributionChart class.
        /// </summary>
        public DistributionChart()
        {
            // Opaque stops the background from being erased before painting, so OnPaint clears its
            // own bitmap with BackColor. Double buffering avoids flicker.
            SetStyle(ControlStyles.UserPaint | ControlStyles.Opaque | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            this.InitializeComponent();

            BackColor = ColorTranslator.FromHtml("#F6F6F6");
            ForeColor = ColorTranslator.FromHtml("#1E1E1E");
            GridColor = ColorTranslator.FromHtml("#CCCCCC");
            CrossColor = ColorTranslator.FromHtml("#99A3CC");
            EquityLineColor = ColorTranslator.FromHtml("#E1821E");
            BalanceLineColor = ColorTranslator.FromHtml("#666699");
            LabelBackColor = ColorTranslator.FromHtml("#FFFFFF");
            LabelForeColor = ColorTranslator.FromHtml("#1E1E1E");

            this.isNotPaint = true;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Sets the chart data
        /// </summary>
        public void SetChartData(BalanceChartDto chartDto, IDataSet dataSet, IProfile profile)
        {
            // dataSet and profile are only read when chartDto is non-null. A null DTO switches the
            // chart back to the waiting message and keeps the previous distribution.
            this.isNotPaint = chartDto == null;
            if (chartDto == null)
            {
                return;
            }

            this.barsCount = dataSet.Bars;
            this.chartBars = dataSet.Bars - chartDto.FirstBar;

            this.unit = profile.IsInfoInCurrency ? profile.AccountCurrency : "points";

            // The loop reads balance[0] through balance[Bars - 1], so the array must hold at least
            // dataSet.Bars entries.
            double[] balance = chartDto.Balance;

            this.distribution = new SortableDictionary<int, DistributionItem>();

            this.minResult = int.MaxValue;
            this.maxResult = int.MinValue;
            this.maxTradesCount = 0;
            this.maxAbsTotalResult = 0;
            this.maxTotalResult = double.MinValue;
            for (int i = 1; i < this.barsCount; i++)
            {
                var result = balance[i] - balance[i - 1];
                // Bars whose balance moved by less than 0.01 are not counted as results.
                if (Math.Abs(result) < 0.01)
                {
                    continue;
                }

                // Math.Round uses banker's rounding here, so 2.5 maps to key 2 and 3.5 to key 4.
                var key = (int) Math.Round(result);
                bool contains = this.distribution.ContainsKey(key);
                // DistributionItem is a struct, so the indexer returns a copy. The updated values
                // are built into a new item and written back whole. For example, changes of 12.4
                // and then 11.8 both land on key 12 with count 2 and total 24.2, and Result keeps
                // the last raw change, 11.8.
                int tradesCount = !contains ? 1 : this.distribution[key].TradesCount + 1;
                double totalResult = !contains ? result : this.distribution[key].TotalResult + result;
                var item = new DistributionItem
                {
                    TradesCount = tradesCount,
                    Result = result,
                    TotalResult = totalResult
                };
                if (contains)
                {
                    this.distribution[key] = item;
                }
                else
                {
                    this.distribution.Add(key, item);
                }

                // Limits are updated with the running count and total after each change, so the
                // maxima end as the highest final values per key.
                this.UpdateLimits(key, tradesCount, totalResult);
            }

            // Sorting once after all inserts puts the keys in order for OnPaint's enumeration.
            this.distribution.Sort();
        }

        /// <summary>
        /// Updates the chart limits with a new record
        /// </summary>
        private void UpdateLimits(int result, int tradesCount, double totalResult)
        {
            // Plain running min/max comparisons. The seeds set in SetChartData (int.MaxValue,
            // int.MinValue, double.MinValue, 0) are replaced by the first key that passes the 0.01
            // filter.
            if (this.minResult > result)
            {
                this.minResult = result;
            }

            if (this.maxResult < result)
            {
                this.maxResult = result;
            }

            if (this.maxTradesCount < tradesCount)
            {
                this.maxTradesCount = tradesCount;
            }

            if (this.maxTotalResult < totalResult)
            {
                this.maxTotalResult = totalResult;
            }

            if (this.maxAbsTotalResult < Math.Abs(totalResult))
            {
                this.maxAbsTotalResult = Math.Abs(totalResult);
            }
        }

        /// <summary>
        /// Sets tabs on the X and Y axis
        /// </summary>
        public void InitChart()
        {
            // With no recorded keys, minResult and maxResult keep their seed values, and their
            // unchecked difference wraps so chartBars becomes 3. The branch below widens 3 slots
            // to 51.
            this.chartBars = this.maxResult - this.minResult + 2;
            this.yAxisMin = 0;
            this.yAxisMax = IsAccumulationView ? this.maxTradesCount : (int) this.maxAbsTotalResult;
            this.xAxisMin = this.minResult - 1;
            this.xAxisMax = this.maxResult + 1;
            if (this.chartBars == 3)
            {
                this.chartBars = 51;
            }

            if (this.xAxisMax == 0)
            {
                this.xAxisMax = 51;
            }

            // Rounds the first X label toward zero to a multiple of 10. An xAxisMin of -23 gives
            // -20, and 17 gives 10.
            this.xFirstMark = (this.xAxisMin < 0)
                ? (int) Math.Ceiling(this.xAxisMin/10f)*10
                : (int) Math.Floor(this.xAxisMin/10f)*10;

            this.yTop = 5;
            // Vertical layout from the bottom: a 10-pixel margin, then one line of X labels, a
            // 3-pixel gap, and then the plot baseline yBottom.
            this.xLabelsBottom = ClientSize.Height - 10 - 1;
            this.yBottom = this.xLabelsBottom - 3 - Font.Height;

            // CreateGraphics needs the window handle. Text widths are measured so that labels of
            // the widest end values fit.
            Graphics graphics = CreateGraphics();
            this.yLabelWidth =
                (int)
                Math.Max(graphics.MeasureString(this.yAxisMin.ToString(CultureInfo.InvariantCulture), Font).Width,
                         graphics.MeasureString(this.yAxisMax.ToString(CultureInfo.InvariantCulture), Font).Width);
            this.xLabelWidth =
                (int)
                Math.Max(graphics.MeasureString(this.xAxisMin.ToString(CultureInfo.InvariantCulture), Font).Width,
                         graphics.MeasureString(this.xAxisMax.ToString(CultureInfo.InvariantCulture), Font).Width);
            graphics.Dispose();

            this.yLabelWidth = Math.Max(this.yLabelWidth, 30);
            this.xLabelWidth += 3;

            this.xLeft = 10;
            // The Y labels are drawn to the right of xRight, so the plot stops short of the right
            // edge by the label width plus 5 pixels.
            this.xRight = ClientSize.Width - 5 - this.yLabelWidth;
            this.xScale = (this.xRight - this.xLeft)/(float) this.chartBars;

            // Fits as many X labels as their measured width allows, from 1 to 20. The step is then
            // rounded up to a multiple of 10 (never below 10), and xAxisMax is pushed out to a
            // whole number of steps. For example, keys -23..41 give axis -24..42. With 16 marks,
            // the raw step is round(66/16) = 4, raised to 10, which gives 7 marks and xAxisMax 46.
            // xScale is already fixed from chartBars, so the extended marks only reach further,
            // and OnPaint drops any that pass xRight.
            this.xMarksCount = Math.Max(Math.Min((this.xRight - this.xLeft)/this.xLabelWidth, 20), 1);
            this.xStepRaw = (float) Math.Max(Math.Round((this.xAxisMax - this.xAxisMin)/(float) this.xMarksCount),
                                             10);
            this.xStep = (int) Math.Ceiling(this.xStepRaw/10)*10;
            this.xMarksCount = (int) Math.Ceiling((this.xAxisMax - this.xAxisMin)/(float) this.xStep);
            this.xAxisMax = this.xAxisMin + this.xMarksCount*this.xStep;

            // Allows at most one Y gridline per 20 pixels, up to 20 lines. With a 200-pixel plot
            // and yAxisMax 37, there are 10 marks, the step is round(3.7) = 4, the mark count is
            // recomputed as ceil(9.25) = 10, and yScale is 200 / 40 = 5 pixels per unit.
            this.yMarksCount = Math.Min((this.yBottom - this.yTop)/20, 20);
            this.yStepRaw = (float) Math.Round((this.yAxisMax - this.yAxisMin)/(float) this.yMarksCount);
            // A plot shorter than 20 pixels gives zero marks, and the float division yields
            // infinity, so a step of 20 is used instead. A step that rounds to 0 becomes 1.
            this.yStep = float.IsInfinity(this.yStepRaw) ? 20 : (int) this.yStepRaw;
            this.yStep = this.yStep == 0 ? 1 : this.yStep;
            this.yMarksCount = (int) Math.Ceiling((this.yAxisMax - this.yAxisMin)/(float) this.yStep);
            // When there are no heights at all, five empty marks and a top of 5 keep the scale
            // finite.
            this.yMarksCount = this.yMarksCount == 0 ? 5 : this.yMarksCount;
            this.yAxisMax = this.yAxisMax == 0 ? 5 : this.yAxisMax;
            this.yScale = (this.yBottom - this.yTop)/((float) this.yMarksCount*this.yStep);
        }

        #endregion

        /// <summary>
        /// Paints and draws chart
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // A Bitmap cannot have a zero width or height, so minimized or collapsed sizes skip
            // painting.
            if (ClientSize.Width == 0 || ClientSize.Height == 0)
            {
                return;
            }

            // Everything is drawn off-screen into this bitmap and then handed to
            // DibSection.DrawOnPaint for the control's surface.
            var image = new Bitmap(ClientSize.Width, ClientSize.Height);
            Graphics graphics = Graphics.FromImage(image);
            graphics.Clear(BackColor);

            if (this.isNotPaint)
            {
                using (var solidBrush = new SolidBrush(ForeColor))
                {
                    graphics.DrawString("Waiting for data...", Font, solidBrush, ClientRectangle);
                }

                DibSection.DrawOnPaint(e.Graphics, image, Width, Height);
                graphics.Dispose();
                image.Dispose();
                return;
            }

            var pen = new Pen(ForeColor);

            var gridPen = new Pen(GridColor);
            gridPen.DashStyle = DashStyle.Dash;
            gridPen.DashPattern = new float[] {4, 2};

            Brush brush = new SolidBrush(ForeColor);
            var stringFormat = new StringFormat {Alignment = StringAlignment.Center};

            int mark = this.xFirstMark;
            while (mark <= this.xAxisMax)
            {
                // This reduces to xLeft + (mark - xAxisMin) * xScale, the same mapping the bars
                // use, so each label sits under the bar of that result.
                float x = this.xLeft + (this.xFirstMark - this.xAxisMin + (mark - this.xFirstMark))*this.xScale;
                float y = this.xLabelsBottom - Font.Height;
                // Labels whose center falls within half a label width of xRight are skipped, so
                // they do not run into the Y label column.
                if (x <= this.xRight - this.xLabelWidth/2)
                {
                    graphics.DrawString(mark.ToString(CultureInfo.InvariantCulture), Font, brush, x, y,
                                        stringFormat);
                }
                mark += this.xStep;
            }

            for (var value = this.yAxisMin; value <= this.yAxisMax; value += this.yStep)
            {
                // Gridlines start at 0 and climb by yStep while value <= yAxisMax. yAxisMax is not
                // rounded up, so the top line can sit below the highest bar.
                int y = (int) (this.yBottom - (value - this.yAxisMin)*this.yScale);
                if (value > -1)
                {
                    graphics.DrawString(value.ToString(CultureInfo.InvariantCulture), Font, brush,
                                        this.xRight, y - Font.Height/2 - 1);
                }

                graphics.DrawLine(gridPen, this.xLeft, y, this.xRight, y);
            }

            foreach (var pair in this.distribution)
            {
                double barValue = IsAccumulationView
                    ? pair.Value.TradesCount
                    : Math.Abs(pair.Value.TotalResult);
                // minResult - 1 is xAxisMin, so the lowest key lands one slot in from the left
                // edge.
                float x = this.xLeft + (pair.Key - this.minResult + 1)*this.xScale;
                float yBase = this.yBottom;
                float yValue = (float) (this.yBottom - (barValue - this.yAxisMin)*this.yScale);
                Color color;
                if (!IsAccumulationView)
                {
                    // In total-result mode, bar height is the absolute sum, and the sign is shown
                    // by color: red for a net loss and green otherwise.
                    color = pair.Value.TotalResult < 0 ? Color.Red : Color.Green;
                }
                else
                {
                    color = Color.Blue;
                }

                using (var barPen = new Pen(color))
                {
                    graphics.DrawLine(barPen, x, yBase, x, yValue);
                }
            }

            // The axes are drawn after the bars so the baseline covers the bars' bottom ends.
            graphics.DrawLine(pen, this.xLeft - 1, this.yTop - 5, this.xLeft - 1, this.yBottom);
            graphics.DrawLine(pen, this.xLeft - 1, this.yBottom, this.xRight, this.yBottom);

            pen.Dispose();
            gridPen.Dispose();
            brush.Dispose();

            DibSection.DrawOnPaint(e.Graphics, image, Width, Height);
            graphics.Dispose();
            image.Dispose();
        }

        /// <summary>
        /// The layout depends on ClientSize, so the axes and scales are recomputed before every
        /// repaint after a resize. Before the chart is shown it has no window to measure in, and
        /// InitChart runs when it is shown.
        /// </summary>
        protected override void OnResize(EventArgs eventargs)
        {
            base.OnResize(eventargs);

            if (!IsHandleCreated)
            {
                return;
            }

            InitChart();
            Invalidate();
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (!ShowDynamicInfo || this.isNotPaint)
            {
                // CurrentBarInfo is only assigned here and raises no notification. A reader must
                // poll it, for example from its own mouse handler.
                this.CurrentBarInfo = string.Empty;
                return;
            }

            // Snaps the pointer to a nearby populated key, because a single result slot can be
            // narrower than a pixel or the pointer can sit between bars.
            int result = this.GetBestResult(e.X);
            if (this.distribution.Count == 0)
            {
                this.CurrentBarInfo = "No trades counted";
                return;
            }

            if (!this.distribution.ContainsKey(result))
            {
                // A key with no bar reports zero count and total without the unit.
                this.CurrentBarInfo = string.Format("Result: {0}  Count: 0  Total: 0", result);
                return;
            }

            DistributionItem item = this.distribution[result];
            // The Result value shown is the last raw change stored for that key, not the key
            // itself. "F2" formats with the current culture.
            this.CurrentBarInfo = string.Format("Result: {0}{1}  Count: {2}  Total: {3}{1}",
                                                item.Result.ToString("F2"), this.unit, item.TradesCount,
                                                item.TotalResult.ToString("F2"));
        }

        /// <summary>
        /// Picks a proper result for tooltip display.
        /// </summary>
        /// <param name="xPoint">X point</param>
        /// <returns>Result</returns>
        private int GetBestResult(int xPoint)
        {
            // Searches outward from the pointer for up to 5 pixels. At each offset, it first
            // checks the keys between the previous right edge and x + offset, then the whole span
            // from x - offset up to that right edge, lowest key first. If nothing is found, it
            // returns the key 5 pixels left of the pointer.
            int current = this.GetResultByXPoint(xPoint);
            for (int offset = 0; offset < 6; offset++)
            {
                int previous = current;
                current = this.GetResultByXPoint(xPoint + offset);
                for (int result = previous; result <= current; result++)
                {
                    if (this.distribution.ContainsKey(result))
                    {
                        return result;
                    }
                }

                previous = current;
                current = this.GetResultByXPoint(xPoint - offset);
                for (int result = current; result <= previous; result++)
                {
                    if (this.distribution.ContainsKey(result))
                    {
                        return result;
                    }
                }
            }

            return current;
        }

        /// <summary>
        /// Returns result by X point.
        /// </summary>
        /// <param name="xPoint">X point</param>
        /// <returns>Result</returns>
        private int GetResultByXPoint(int xPoint)
        {
            // The inverse of the bar mapping, rounded to the nearest key. With minResult -23,
            // xLeft 10 and xScale 5, x = 60 gives -24 + 10 = -14, and key -14 is drawn at 10 +
            // (-14 + 23 + 1) * 5 = 60.
            return (int) Math.Round(this.minResult - 1 + (xPoint - this.xLeft)/this.xScale);
        }

        protected override void Dispose(bool disposing)
        {
            // components holds only an empty Container created in InitializeComponent, and it is
            // disposed with the control.
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
        }

        /// <summary>
        /// Value type stored per key in the distribution. Its count, last raw result and running
        /// total are replaced as a whole item on each update.
        /// </summary>
        private struct DistributionItem
        {
            private int tradesCount;

            private double result;

            private double totalResult;

            public int TradesCount
            {
                get
                {
                    return this.tradesCount;
                }
                set
                {
                    this.tradesCount = value;
                }
            }

            public double Result
            {
                get
                {
                    return this.result;
                }
                set
                {
                    this.result = value;
                }
            }

            public double TotalResult
            {
                get
                {
                    return this.totalResult;
                }
                set
                {
                    this.totalResult = value;
                }
            }
        }
    }
}
