namespace ForexStrategyBuilder.Infrastructure.Entities
{
    /// <summary>
    /// What a price chart shows and how wide its bars are. A new instance holds the chart's
    /// default view.
    /// </summary>
    public class ChartSettings
    {
        public ChartSettings()
        {
            BarWidth = 16;
            IsAmbiguousBars = true;
            IsGrid = true;
            IsIndicators = true;
            IsOrders = true;
            IsPositionLots = true;
            IsPositionPrice = true;
            IsAutoScroll = true;
            IsChartShift = true;
        }

        /// <summary> Bar width in pixels </summary>
        public int BarWidth { get; set; }

        public bool IsAmbiguousBars { get; set; }
        public bool IsCross { get; set; }
        public bool IsGrid { get; set; }
        public bool IsIndicators { get; set; }
        public bool IsInfoPanel { get; set; }
        public bool IsOrders { get; set; }
        public bool IsPositionLots { get; set; }
        public bool IsPositionPrice { get; set; }
        public bool IsProtections { get; set; }
        public bool IsVolume { get; set; }
        public bool IsTrueCharts { get; set; }

        /// <summary> The chart follows the newest bar </summary>
        public bool IsAutoScroll { get; set; }

        /// <summary> Free space is left after the newest bar </summary>
        public bool IsChartShift { get; set; }

        /// <summary> A copy; all members are values </summary>
        public ChartSettings GetClone()
        {
            return (ChartSettings) MemberwiseClone();
        }
    }
}
