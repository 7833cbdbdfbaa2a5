/*
 * Draws a comparison of balance lines over the same bars: one line for each interpolation method,
 * an optional filled band between a random upper line and a random lower line, and an optional
 * mean line. SetChartData only stores the dto and the data set. InitChart turns them and the
 * client size into a rounded value grid and the pixel-scale fields, and it must run before
 * GetImage; OnResize runs it. GetImage renders everything into a new bitmap through GetPoints,
 * which maps bars to points with those fields. OnPaint copies that bitmap onto the control, so the
 * same image can also be taken for use outside the control.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Presentation.Utilis;

namespace ForexStrategyBuilder.Presentation.Controls
{
    /// <summary>
    /// Draws the balance line of each interpolation method of the comparator, the band of the
    /// random method, their mean line and, under the grid, the intrabar period of each bar.
    /// </summary>
    public sealed class ComparatorChart : Control
    {
        #region Fields

        /// <summary>
        /// Margin in pixels around the plot and between the grid and its labels.
        /// </summary>
        const int Space = 5;
        /// <summary>
        /// Height in pixels of the intrabar period strip under the grid.
        /// </summary>
        const int PeriodStripHeight = 4;

        ComparatorDto comparatorDto;
        IDataSet dataSet;

        /// <summary>
        /// Drawn bars run from firstBar to bars - 1, where bars is the length of the shortest
        /// method line.
        /// </summary>
        int firstBar;
        int bars;
        /// <summary>
        /// InitChart rounds this value range out to whole grid steps; valueStep is the spacing and
        /// gridLines the number of steps.
        /// </summary>
        double minimum;
        double maximum;
        double valueStep;
        int gridLines;
        /// <summary>
        /// Pixels per bar and pixels per value unit, both worked out from the plot edges below.
        /// </summary>
        float xStep;
        float yScale;
        int labelWidth;
        /// <summary>
        /// Edges of the plot area in pixels, set by InitChart from the client size and the label
        /// width.
        /// </summary>
        int xLeft;
        int xRight;
        int yTop;
        int yBottom;

        IContainer components;

        #endregion Fields

        public ComparatorChart()
        {
            // Opaque skips the background erase, since OnPaint covers the whole control with the
            // bitmap.
            const ControlStyles Style = ControlStyles.UserPaint
                | ControlStyles.Opaque
                | ControlStyles.AllPaintingInWmPaint
                | ControlStyles.OptimizedDoubleBuffer;
            SetStyle(Style, true);

            InitializeComponent();

            // Default palette; any of these colours can be set afterwards.
            BackColor = ColorTranslator.FromHtml("#F6F6F6");
            ForeColor = ColorTranslator.FromHtml("#1E1E1E");
            GridColor = ColorTranslator.FromHtml("#CCCCCC");
            CrossColor = ColorTranslator.FromHtml("#99A3CC");
            LabelBackColor = ColorTranslator.FromHtml("#FFFFFF");
            LabelForeColor = ColorTranslator.FromHtml("#1E1E1E");
            MeanLineColor = ColorTranslator.FromHtml("#666699");
            RandomAreaColor = ColorTranslator.FromHtml("#99FF99");
            RandomBandsColor = ColorTranslator.FromHtml("#339933");
        }

        #region Appearance

        [Category("Appearance")]
        public override Color BackColor { get; set; }

        [Category("Appearance")]
        public override Color ForeColor { get; set; }

        [Category("Appearance")]
        public Color GridColor { get; set; }

        [Category("Appearance")]
        public Color CrossColor { get; set; }

        [Category("Appearance")]
        public Color LabelBackColor { get; set; }

        [Category("Appearance")]
        public Color LabelForeColor { get; set; }

        [Category("Appearance")]
        public Color MeanLineColor { get; set; }

        [Category("Appearance")]
        public Color RandomAreaColor { get; set; }

        [Category("Appearance")]
        public Color RandomBandsColor { get; set; }

        /// <summary> Line colour of each interpolation method. </summary>
        [Browsable(false)]
        public Dictionary<InterpolationMethod, Color> MethodColor { get; set; }

        /// <summary> Colour of each intrabar data period. </summary>
        [Browsable(false)]
        public Dictionary<DataPeriod, Color> PeriodColor { get; set; }

        /// <summary> Whether the mean of the method lines is drawn. </summary>
        public bool IsMeanLine { get; set; }

        #endregion Appearance

        #region Drawing

        /// <summary> Sets the comparison result and the data set it was calculated on. </summary>
        public void SetChartData(ComparatorDto dto, IDataSet data)
        {
            comparatorDto = dto;
            dataSet = data;
        }

        /// <summary>
        /// True when there is at least one method line, which every drawing step relies on.
        /// </summary>
        bool HasData
        {
            get { return comparatorDto != null && comparatorDto.MethodResult != null && comparatorDto.MethodResult.Count > 0; }
        }

        /// <summary> Calculates the scale of the chart from the data and the control's size. </summary>
        public void InitChart()
        {
            if (!HasData)
                return;

            // The shortest method line sets the count, so every method line can be indexed up to
            // bars - 1.
            bars = comparatorDto.MethodResult.Values.Min(line => line.Length);
            // Clamped to 0..bars - 1: FirstBar 500 with bars 300 gives 299.
            firstBar = Math.Max(0, Math.Min(comparatorDto.FirstBar, bars - 1));

            // The range also covers the random band lines, so the band stays on the grid.
            minimum = double.MaxValue;
            maximum = double.MinValue;
            foreach (double[] line in Lines())
                for (int bar = firstBar; bar < bars && bar < line.Length; bar++)
                {
                    minimum = Math.Min(minimum, line[bar]);
                    maximum = Math.Max(maximum, line[bar]);
                }
            // A range under one unit is stretched to one unit, so the step and the scale stay
            // finite.
            if (maximum - minimum < 1)
                maximum = minimum + 1;

            // The step of the grid is a round number: 1, 2 or 5 times a power of ten, so that
            // a grid line falls at least every 30 pixels.
            int height = Math.Max(ClientSize.Height - 2 * Space - PeriodStripHeight - Font.Height, 10);
            // Takes one step per 30 pixels of height, and at least one step. Example: the range
            // 9870..12210 is 2340 wide, and a 300-pixel height gives 10 steps, so rawStep is 234.
            double rawStep = (maximum - minimum) / Math.Max(height / 30, 1);
            // The power of ten at or below rawStep, which is 100 for 234.
            double power = Math.Pow(10, Math.Floor(Math.Log10(rawStep)));
            // 234 is above 200 and not above 500, so the step is 500.
            valueStep = rawStep <= power ? power : rawStep <= 2 * power ? 2 * power : rawStep <= 5 * power ? 5 * power : 10 * power;
            // Rounded out to the step: 9870 goes down to 9500 and 12210 up to 12500, so gridLines
            // is 6.
            minimum = Math.Floor(minimum / valueStep) * valueStep;
            maximum = Math.Ceiling(maximum / valueStep) * valueStep;
            gridLines = (int)Math.Round((maximum - minimum) / valueStep);

            // Label width is the wider of the two end labels plus a margin.
            using (Graphics g = CreateGraphics())
                labelWidth = (int)Math.Max(g.MeasureString(ValueText(minimum), Font).Width,
                                           g.MeasureString(ValueText(maximum), Font).Width) + Space;

            xLeft = Space;
            // Leaves room at the right for the labels and a margin.
            xRight = ClientSize.Width - labelWidth - Space;
            // Half a font height down, so the top label, centred on its line, fits inside the
            // control.
            yTop = Space + Font.Height / 2;
            // Leaves room below for the period strip and the bottom border.
            yBottom = ClientSize.Height - Space - PeriodStripHeight - 2;
            // Spreads the drawn bars across the width; the Max avoids dividing by zero for a
            // single bar.
            xStep = (xRight - xLeft) / (float)Math.Max(bars - firstBar - 1, 1);
            // The stretch and the rounding leave maximum above minimum, so this division is
            // finite.
            yScale = (float)((yBottom - yTop) / (maximum - minimum));
        }

        /// <summary> The method lines and the random band lines. </summary>
        IEnumerable<double[]> Lines()
        {
            // This is an iterator, so the dto is read anew each time it is enumerated.
            foreach (double[] line in comparatorDto.MethodResult.Values)
                yield return line;
            if (comparatorDto.RandomUpperLine != null)
                yield return comparatorDto.RandomUpperLine;
            if (comparatorDto.RandomLowerLine != null)
                yield return comparatorDto.RandomLowerLine;
        }

        static string ValueText(double value)
        {
            return value.ToString("F0", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Maps bars firstBar..bars - 1 through value to points with the scale from InitChart;
        /// value must accept every index in that range.
        /// </summary>
        PointF[] GetPoints(Func<int, double> value)
        {
            var points = new PointF[bars - firstBar];
            for (int bar = firstBar; bar < bars; bar++)
                points[bar - firstBar] = new PointF(xLeft + (bar - firstBar) * xStep,
                                                    (float)(yBottom - (value(bar) - minimum) * yScale));
            return points;
        }

        /// <summary> Gets the image of the chart. </summary>
        public Bitmap GetImage(int width, int height)
        {
            // The caller owns and disposes the bitmap; OnPaint does so after drawing it.
            var bitmap = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.Clear(BackColor);
                // DrawLines needs at least two points.
                if (!HasData || bars - firstBar < 2)
                    return bitmap;

                g.SmoothingMode = SmoothingMode.AntiAlias;

                // Grid and value labels
                using (var gridPen = new Pen(GridColor) { DashStyle = DashStyle.Dash })
                using (Brush textBrush = new SolidBrush(ForeColor))
                    for (int line = 0; line <= gridLines; line++)
                    {
                        // Grid lines fall on whole steps from the rounded minimum up to the
                        // rounded maximum, both ends included.
                        double value = minimum + line * valueStep;
                        float y = (float)(yBottom - (value - minimum) * yScale);
                        g.DrawLine(gridPen, xLeft, y, xRight, y);
                        g.DrawString(ValueText(value), Font, textBrush, xRight + Space, y - Font.Height / 2f);
                    }

                // Random band
                if (comparatorDto.RandomUpperLine != null && comparatorDto.RandomLowerLine != null)
                {
                    // The band is drawn only when both band lines are present.
                    PointF[] upper = GetPoints(bar => comparatorDto.RandomUpperLine[bar]);
                    PointF[] lower = GetPoints(bar => comparatorDto.RandomLowerLine[bar]);
                    // Upper points left to right followed by lower points right to left give one
                    // closed outline for the band.
                    using (Brush areaBrush = new SolidBrush(RandomAreaColor))
                        g.FillPolygon(areaBrush, upper.Concat(lower.Reverse()).ToArray());
                    using (var bandPen = new Pen(RandomBandsColor))
                    {
                        g.DrawLines(bandPen, upper);
                        g.DrawLines(bandPen, lower);
                    }
                }

                // Method lines
                foreach (KeyValuePair<InterpolationMethod, double[]> method in comparatorDto.MethodResult)
                {
                    // A method with no colour in MethodColor is drawn in ForeColor.
                    Color color = MethodColor != null && MethodColor.ContainsKey(method.Key) ? MethodColor[method.Key] : ForeColor;
                    using (var pen = new Pen(color))
                        g.DrawLines(pen, GetPoints(bar => method.Value[bar]));
                }

                // Mean of the method lines
                if (IsMeanLine)
                    using (var meanPen = new Pen(MeanLineColor, 2))
                        g.DrawLines(meanPen, GetPoints(bar => comparatorDto.MethodResult.Values.Average(line => line[bar])));

                // Intrabar periods under the grid
                if (comparatorDto.IsScanPerformed && comparatorDto.IntrabarPeriods != null && PeriodColor != null)
                    for (int bar = firstBar; bar < bars && bar < comparatorDto.IntrabarPeriods.Length; bar++)
                    {
                        // Bars whose period has no colour in PeriodColor are left blank.
                        Color color;
                        if (!PeriodColor.TryGetValue(comparatorDto.IntrabarPeriods[bar], out color))
                            continue;
                        // The pen is one pixel wide here, so when bar steps are wide the strip
                        // shows as separate ticks.
                        using (var periodPen = new Pen(color))
                        {
                            float x = xLeft + (bar - firstBar) * xStep;
                            g.DrawLine(periodPen, x, yBottom + 2, x, yBottom + 2 + PeriodStripHeight);
                        }
                    }

                // Border
                using (var borderPen = new Pen(ForeColor))
                {
                    // Left and bottom axes, one pixel outside the plot area.
                    g.DrawLine(borderPen, xLeft - 1, yTop - Space, xLeft - 1, yBottom + 1);
                    g.DrawLine(borderPen, xLeft - 1, yBottom + 1, xRight, yBottom + 1);
                }

                // The first and the last date of the data shown
                if (dataSet != null && dataSet.Bars >= bars)
                    using (Brush labelBrush = new SolidBrush(LabelForeColor))
                    {
                        // Drawn only when the data set holds at least bars bars, so both Time
                        // indexes exist.
                        string from = dataSet.Time[firstBar].ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                        string to = dataSet.Time[bars - 1].ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                        g.DrawString(from, Font, labelBrush, xLeft + Space, yTop);
                        // Right-aligned against the right edge of the plot.
                        g.DrawString(to, Font, labelBrush, xRight - g.MeasureString(to, Font).Width - Space, yTop);
                    }
            }

            return bitmap;
        }

        #endregion Drawing

        #region EventHandlers

        protected override void OnResize(EventArgs e)
        {
            // The scale depends on the client size, so it is recomputed and a repaint is requested
            // on each resize.
            InitChart();
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // A bitmap of zero width or height cannot be created.
            if (Width == 0 || Height == 0) return;

            using (Bitmap bitmap = GetImage(Width, Height))
                DibSection.DrawOnPaint(e.Graphics, bitmap, Width, Height);
        }

        #endregion EventHandlers

        #region Component

        protected override void Dispose(bool disposing)
        {
            // Disposes the container made in InitializeComponent.
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
        }

        #endregion Component
    }
}
