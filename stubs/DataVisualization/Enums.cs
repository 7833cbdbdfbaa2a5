// Stand-in for the framework's chart control, which Mono does not implement: the enumerations
// that the pages set.
namespace System.Windows.Forms.DataVisualization.Charting
{
    /// <summary> How a series is drawn; a fast line is a plain polyline through the points. </summary>
    public enum SeriesChartType
    {
        FastLine
    }

    /// <summary> The Y axis a series is scaled on: the left (primary) or the right (secondary). </summary>
    public enum AxisType
    {
        Primary,
        Secondary
    }

    /// <summary> Auto shows an axis when a series is drawn on it. </summary>
    public enum AxisEnabled
    {
        Auto,
        True,
        False
    }

    /// <summary> FixedCount draws five intervals; VariableCount as many as the axis length holds. </summary>
    public enum IntervalAutoMode
    {
        FixedCount,
        VariableCount
    }

    [Flags]
    public enum AntiAliasingStyles
    {
        None = 0,
        Text = 1,
        Graphics = 2,
        All = Text | Graphics
    }
}
