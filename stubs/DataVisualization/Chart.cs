// Stand-in for the framework's chart control, which Mono does not implement. It paints each chart
// area with its strip lines, major grid, series as polylines and axes with labels, and a legend
// when one is added.
namespace System.Windows.Forms.DataVisualization.Charting
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Text;
    using System.Linq;

    public class Chart : Control, ISupportInitialize
    {
        /// <summary>
        /// Series with no colour of their own get these eight colours in turn, chosen by their
        /// index in Series. The framework control takes them from its default BrightPastel palette
        /// instead.
        /// </summary>
        private static readonly Color[] Palette =
        {
            Color.SteelBlue, Color.OrangeRed, Color.ForestGreen, Color.DarkViolet,
            Color.Goldenrod, Color.Teal, Color.Crimson, Color.SaddleBrown
        };

        private bool initializing;

        public Chart()
        {
            ChartAreas = new ChartNamedElementCollection<ChartArea>(this);
            Series = new SeriesCollection(this);
            Legends = new ChartNamedElementCollection<Legend>(this);
            DoubleBuffered = true;
            ResizeRedraw = true;
        }

        public ChartNamedElementCollection<ChartArea> ChartAreas { get; }

        public SeriesCollection Series { get; }

        public ChartNamedElementCollection<Legend> Legends { get; }

        public AntiAliasingStyles AntiAliasing { get; set; } = AntiAliasingStyles.All;

        void ISupportInitialize.BeginInit()
        {
            initializing = true;
        }

        void ISupportInitialize.EndInit()
        {
            initializing = false;
            Invalidate();
        }

        internal void Changed()
        {
            if (!initializing)
                Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            g.SmoothingMode = (AntiAliasing & AntiAliasingStyles.Graphics) != 0 ? SmoothingMode.AntiAlias : SmoothingMode.None;
            g.TextRenderingHint = (AntiAliasing & AntiAliasingStyles.Text) != 0 ? TextRenderingHint.AntiAlias : TextRenderingHint.SingleBitPerPixelGridFit;

            Rectangle bounds = ClientRectangle;
            bounds.Inflate(-4, -4);
            // Only the first legend is painted, always at the top right of the chart. The
            // framework control draws every legend in the collection at its own docked position.
            if (Legends.Count > 0 && Series.Count > 0)
                bounds.Width -= PaintLegend(g, Legends[0], bounds) + 4;

            // The chart areas share the height, one under another.
            for (int i = 0; i < ChartAreas.Count; i++)
            {
                int top = bounds.Top + bounds.Height * i / ChartAreas.Count;
                int bottom = bounds.Top + bounds.Height * (i + 1) / ChartAreas.Count;
                PaintArea(g, ChartAreas[i], Rectangle.FromLTRB(bounds.Left, top, bounds.Right, bottom));
            }
        }

        private Color SeriesColor(Series series)
        {
            return series.Color.IsEmpty ? Palette[Series.IndexOf(series) % Palette.Length] : series.Color;
        }

        /// <summary> Draws the legend at the top right of the bounds and returns its width. </summary>
        private int PaintLegend(Graphics g, Legend legend, Rectangle bounds)
        {
            int rowHeight = Font.Height + 2;
            int textWidth = (int)Math.Ceiling(Series.Max(series => g.MeasureString(series.Name, Font).Width));
            var box = new Rectangle(bounds.Right - textWidth - 28, bounds.Top, textWidth + 28, Series.Count * rowHeight + 4);
            using (var back = new SolidBrush(legend.BackColor))
            using (var text = new SolidBrush(legend.ForeColor))
            {
                g.FillRectangle(back, box);
                for (int i = 0; i < Series.Count; i++)
                {
                    int y = box.Top + 2 + i * rowHeight;
                    using (var pen = new Pen(SeriesColor(Series[i]), 2))
                        g.DrawLine(pen, box.Left + 4, y + rowHeight / 2, box.Left + 20, y + rowHeight / 2);
                    g.DrawString(Series[i].Name, Font, text, box.Left + 24, y);
                }
            }

            return box.Width;
        }

        private void PaintArea(Graphics g, ChartArea area, Rectangle bounds)
        {
            List<Series> series = Series.Where(s => s.ChartArea == area.Name || (s.ChartArea.Length == 0 && area == ChartAreas[0])).ToList();
            List<Series> primary = series.Where(s => s.YAxisType == AxisType.Primary).ToList();
            List<Series> secondary = series.Where(s => s.YAxisType == AxisType.Secondary).ToList();

            using (var x = new AxisScale(area.AxisX, area.AxisX.Enabled != AxisEnabled.False, series.SelectMany(s => s.Points).Select(p => p.XValue),
                                     series.Any(s => s.XIsDate), bounds.Width / 100, false, Font))
            using (var y = new AxisScale(area.AxisY, IsShown(area.AxisY, primary.Count > 0 || secondary.Count == 0),
                                     primary.SelectMany(s => s.Points).Select(p => p.YValue), false, bounds.Height / 40, true, Font))
            using (var y2 = new AxisScale(area.AxisY2, IsShown(area.AxisY2, secondary.Count > 0),
                                      secondary.SelectMany(s => s.Points).Select(p => p.YValue), false, bounds.Height / 40, true, Font))
            {
                // The margins hold the labels and ticks; half a label is left beside the plot's
                // edges for the labels that stand on them.
                float left = Math.Max(y.LabelWidth(g) + y.TickLength + 2, x.LabelWidth(g) / 2);
                float right = Math.Max(y2.LabelWidth(g) + y2.TickLength + 2, x.LabelWidth(g) / 2);
                float top = Math.Max(y.Font.Height, y2.Font.Height) / 2f;
                float bottom = (x.HasLabels ? x.Font.Height : 0) + x.TickLength + 2;
                RectangleF plot = RectangleF.FromLTRB(bounds.Left + left, bounds.Top + top, bounds.Right - right, bounds.Bottom - bottom);
                if (plot.Width < 2 || plot.Height < 2)
                    return;
                x.From = plot.Left;
                x.To = plot.Right;
                y.From = y2.From = plot.Bottom;
                y.To = y2.To = plot.Top;

                using (var back = new SolidBrush(area.BackColor))
                    g.FillRectangle(back, plot);
                PaintStrips(g, x, plot, true);
                PaintStrips(g, y, plot, false);
                PaintStrips(g, y2, plot, false);
                PaintGrid(g, x, plot, true);
                PaintGrid(g, y, plot, false);
                PaintGrid(g, y2, plot, false);

                g.SetClip(plot);
                // Every series is drawn as a polyline through its points, whatever its chart type,
                // and a series of fewer than two points draws nothing. The framework control draws
                // each series according to its ChartType.
                foreach (Series line in series)
                {
                    AxisScale scale = line.YAxisType == AxisType.Secondary ? y2 : y;
                    PointF[] points = line.Points.Select(p => new PointF(x.Pixel(p.XValue), scale.Pixel(p.YValue))).ToArray();
                    if (points.Length > 1)
                        using (var pen = new Pen(SeriesColor(line)))
                            g.DrawLines(pen, points);
                }

                g.ResetClip();
                PaintAxis(g, x, plot, 0, 1);
                PaintAxis(g, y, plot, -1, 0);
                PaintAxis(g, y2, plot, 1, 0);
            }
        }

        private static bool IsShown(Axis axis, bool used)
        {
            return axis.Enabled == AxisEnabled.True || (axis.Enabled == AxisEnabled.Auto && used);
        }

        private static void PaintStrips(Graphics g, AxisScale scale, RectangleF plot, bool vertical)
        {
            foreach (StripLine strip in scale.Axis.StripLines)
                using (var brush = new SolidBrush(strip.BackColor))
                    for (double from = strip.IntervalOffset; from <= scale.Max; from += strip.Interval)
                    {
                        if (from + strip.StripWidth >= scale.Min)
                        {
                            float a = scale.Pixel(Math.Max(from, scale.Min));
                            float b = scale.Pixel(Math.Min(from + strip.StripWidth, scale.Max));
                            g.FillRectangle(brush, vertical
                                ? RectangleF.FromLTRB(Math.Min(a, b), plot.Top, Math.Max(a, b), plot.Bottom)
                                : RectangleF.FromLTRB(plot.Left, Math.Min(a, b), plot.Right, Math.Max(a, b)));
                        }

                        if (strip.Interval <= 0)
                            break;
                    }
        }

        private static void PaintGrid(Graphics g, AxisScale scale, RectangleF plot, bool vertical)
        {
            if (!scale.Shown || !scale.Axis.MajorGrid.Enabled)
                return;
            using (var pen = new Pen(scale.Axis.MajorGrid.LineColor))
                foreach (double value in scale.Ticks())
                {
                    float p = scale.Pixel(value);
                    if (vertical)
                        g.DrawLine(pen, p, plot.Top, p, plot.Bottom);
                    else
                        g.DrawLine(pen, plot.Left, p, plot.Right, p);
                }
        }

        /// <summary> Draws the axis on the plot's edge that (dx, dy) points out of, with its ticks and labels. </summary>
        private void PaintAxis(Graphics g, AxisScale scale, RectangleF plot, int dx, int dy)
        {
            if (!scale.Shown)
                return;
            float edgeX = dx < 0 ? plot.Left : plot.Right;
            using (var pen = new Pen(scale.Axis.LineColor))
            {
                if (dy != 0)
                    g.DrawLine(pen, plot.Left, plot.Bottom, plot.Right, plot.Bottom);
                else
                    g.DrawLine(pen, edgeX, plot.Top, edgeX, plot.Bottom);
            }

            using (var tickPen = new Pen(scale.Axis.MajorTickMark.LineColor))
            using (var brush = new SolidBrush(ForeColor))
            using (var format = new StringFormat())
            {
                format.Alignment = dx < 0 ? StringAlignment.Far : dx > 0 ? StringAlignment.Near : StringAlignment.Center;
                format.LineAlignment = dy > 0 ? StringAlignment.Near : StringAlignment.Center;
                foreach (double value in scale.Ticks())
                {
                    float p = scale.Pixel(value);
                    var at = dy != 0 ? new PointF(p, plot.Bottom) : new PointF(edgeX, p);
                    var end = new PointF(at.X + dx * scale.TickLength, at.Y + dy * scale.TickLength);
                    if (scale.TickLength > 0)
                        g.DrawLine(tickPen, at, end);
                    if (scale.HasLabels)
                        g.DrawString(scale.Label(value), scale.Font, brush, end.X + dx * 2, end.Y + dy, format);
                }
            }
        }

        /// <summary> An axis's range, interval and pixel span, worked out from the values drawn on it. </summary>
        private sealed class AxisScale : IDisposable
        {
            private readonly bool isDate;

            public AxisScale(Axis axis, bool shown, IEnumerable<double> values, bool isDate, int variableCount, bool round, Font font)
            {
                Axis = axis;
                Shown = shown;
                this.isDate = isDate;
                Font = new Font(font.FontFamily, Math.Min(font.SizeInPoints, axis.LabelAutoFitMaxFontSize));

                double[] all = values.ToArray();
                Min = all.Length > 0 ? all.Min() : 0;
                Max = all.Length > 0 ? all.Max() : 1;
                if (axis.IsStartedFromZero)
                {
                    Min = Math.Min(Min, 0);
                    Max = Math.Max(Max, 0);
                }

                if (Max <= Min)
                {
                    Min -= 1;
                    Max += 1;
                }

                // The interval is 1, 2 or 5 times a power of ten, near the range over the count.
                int count = axis.IntervalAutoMode == IntervalAutoMode.VariableCount ? Math.Max(1, variableCount) : 5;
                double raw = (Max - Min) / count;
                double magnitude = Math.Pow(10, Math.Floor(Math.Log10(raw)));
                double norm = raw / magnitude;
                Step = (norm <= 1 ? 1 : norm <= 2 ? 2 : norm <= 5 ? 5 : 10) * magnitude;
                if (round)
                {
                    Min = Math.Floor(Min / Step) * Step;
                    Max = Math.Ceiling(Max / Step) * Step;
                }
            }

            public Axis Axis { get; }

            public bool Shown { get; }

            public Font Font { get; }

            public double Min { get; }

            public double Max { get; }

            public double Step { get; }

            public float From { get; set; }

            public float To { get; set; }

            public bool HasLabels => Shown && Axis.LabelStyle.Enabled;

            public int TickLength => Shown && Axis.MajorTickMark.Enabled ? 4 : 0;

            public IEnumerable<double> Ticks()
            {
                double first = Math.Ceiling(Min / Step - 1e-9) * Step;
                for (int i = 0; first + i * Step <= Max + Step * 1e-9; i++)
                    yield return first + i * Step;
            }

            public float Pixel(double value)
            {
                return From + (float)((value - Min) / (Max - Min)) * (To - From);
            }

            public string Label(double value)
            {
                if (isDate)
                    return DateTime.FromOADate(value).ToString(Step >= 1 ? "d" : "g");
                int digits = Math.Min(10, Math.Max(0, (int)-Math.Floor(Math.Log10(Step))));
                // Adding zero turns a rounded -0 into 0.
                return (Math.Round(value / Step) * Step + 0.0).ToString("N" + digits);
            }

            public float LabelWidth(Graphics g)
            {
                return HasLabels ? Ticks().Select(value => g.MeasureString(Label(value), Font).Width).DefaultIfEmpty(0).Max() : 0;
            }

            public void Dispose()
            {
                Font.Dispose();
            }
        }
    }
}
