// Stand-in for the framework's chart control, which Mono does not implement: the chart areas,
// axes, strip lines, series, points and legends that the pages build a chart from, and the
// collections that hold them. A change to a collection repaints the chart that owns it.
namespace System.Windows.Forms.DataVisualization.Charting
{
    using System.Collections.ObjectModel;
    using System.Drawing;
    using System.Globalization;
    using System.Linq;

    public abstract class ChartNamedElement
    {
        public string Name { get; set; } = "";

        internal Chart Chart { get; set; }
    }

    public class ChartElementCollection<T> : Collection<T>
    {
        private readonly Func<Chart> chart;

        internal ChartElementCollection(Func<Chart> chart)
        {
            this.chart = chart;
        }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            chart()?.Changed();
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            chart()?.Changed();
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            chart()?.Changed();
        }
    }

    /// <summary> Elements looked up by name; a name stands once in a collection. </summary>
    public class ChartNamedElementCollection<T> : ChartElementCollection<T> where T : ChartNamedElement
    {
        private readonly Chart owner;

        internal ChartNamedElementCollection(Chart owner) : base(() => owner)
        {
            this.owner = owner;
        }

        public T this[string name] =>
            this.FirstOrDefault(item => item.Name == name) ?? throw new ArgumentException("No chart element is named '" + name + "'.");

        protected override void InsertItem(int index, T item)
        {
            if (this.Any(other => other.Name == item.Name))
                throw new ArgumentException("A chart element named '" + item.Name + "' is already in the collection.");
            item.Chart = owner;
            base.InsertItem(index, item);
        }
    }

    public class SeriesCollection : ChartNamedElementCollection<Series>
    {
        internal SeriesCollection(Chart owner) : base(owner)
        {
        }

        public Series Add(string name)
        {
            var series = new Series(name);
            Add(series);
            return series;
        }
    }

    public class ChartArea : ChartNamedElement
    {
        public ChartArea()
        {
            AxisX = new Axis(this);
            AxisY = new Axis(this);
            AxisY2 = new Axis(this);
        }

        public Color BackColor { get; set; }

        public Axis AxisX { get; }

        public Axis AxisY { get; }

        public Axis AxisY2 { get; }
    }

    public class Axis
    {
        internal Axis(ChartArea area)
        {
            StripLines = new ChartElementCollection<StripLine>(() => area.Chart);
        }

        public AxisEnabled Enabled { get; set; }

        public Color LineColor { get; set; } = Color.Black;

        public Grid MajorGrid { get; } = new Grid();

        public TickMark MajorTickMark { get; } = new TickMark();

        public LabelStyle LabelStyle { get; } = new LabelStyle();

        public IntervalAutoMode IntervalAutoMode { get; set; }

        /// <summary> When set, the axis range always holds zero. </summary>
        public bool IsStartedFromZero { get; set; } = true;

        /// <summary> The labels are drawn in the chart's font, no larger than this many points. </summary>
        public int LabelAutoFitMaxFontSize { get; set; } = 10;

        public ChartElementCollection<StripLine> StripLines { get; }
    }

    public class Grid
    {
        public bool Enabled { get; set; } = true;

        public Color LineColor { get; set; } = Color.Black;
    }

    public class TickMark : Grid
    {
    }

    public class LabelStyle
    {
        public bool Enabled { get; set; } = true;
    }

    /// <summary>
    /// A band shaded across the chart area from IntervalOffset, StripWidth wide in axis values,
    /// drawn once when Interval is zero and else repeated every Interval.
    /// </summary>
    public class StripLine
    {
        public double IntervalOffset { get; set; }

        public double StripWidth { get; set; }

        public double Interval { get; set; }

        public Color BackColor { get; set; }
    }

    public class Series : ChartNamedElement
    {
        public Series()
        {
            Points = new DataPointCollection(this);
        }

        public Series(string name) : this()
        {
            Name = name;
        }

        /// <summary> The name of the chart area the series is drawn in; empty for the first. </summary>
        public string ChartArea { get; set; } = "";

        public SeriesChartType ChartType { get; set; }

        public AxisType YAxisType { get; set; }

        /// <summary> The line colour; empty takes one from the chart's palette. </summary>
        public Color Color { get; set; }

        /// <summary> Kept for the callers; a fast line draws no markers. </summary>
        public Color MarkerColor { get; set; }

        public DataPointCollection Points { get; }

        /// <summary> True once a point was added with a date for X; the X labels then show dates. </summary>
        internal bool XIsDate { get; set; }
    }

    public class DataPoint
    {
        internal DataPoint(double xValue, double yValue)
        {
            XValue = xValue;
            YValue = yValue;
        }

        public double XValue { get; }

        public double YValue { get; }
    }

    public class DataPointCollection : ChartElementCollection<DataPoint>
    {
        private readonly Series series;

        internal DataPointCollection(Series series) : base(() => series.Chart)
        {
            this.series = series;
        }

        /// <summary> Adds a point; a date is stored as its OLE Automation value, in days. </summary>
        public int AddXY(object xValue, object yValue)
        {
            if (xValue is DateTime)
                series.XIsDate = true;
            Add(new DataPoint(ToDouble(xValue), ToDouble(yValue)));
            return Count - 1;
        }

        private static double ToDouble(object value)
        {
            return value is DateTime date ? date.ToOADate() : Convert.ToDouble(value, CultureInfo.InvariantCulture);
        }
    }

    /// <summary> Lists the series with their line colours at the right of the chart. </summary>
    public class Legend : ChartNamedElement
    {
        public Color BackColor { get; set; }

        public Color ForeColor { get; set; } = Color.Black;
    }
}
