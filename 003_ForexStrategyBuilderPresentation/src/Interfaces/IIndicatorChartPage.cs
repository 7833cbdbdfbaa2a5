using ForexStrategyBuilder.Infrastructure.Interfaces;

namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// Interface for the Indicator Chart page
    /// </summary>
    public interface IIndicatorChartPage
    {
        /// <summary>
        /// Bar width in pixels
        /// </summary>
        int ChartBarPixels { get; set; }

        /// <summary>
        /// Controls the display of the Info panel
        /// </summary>
        bool ChartShowInfoPanel { get; set; }

        /// <summary>
        /// Controls the display of the Chart grid
        /// </summary>
        bool ChartShowGrid { get; set; }

        /// <summary>
        /// Controls the display of the Chart crosshair
        /// </summary>
        bool ChartShowCross { get; set; }

        /// <summary>
        /// Controls the display of the Volume chart
        /// </summary>
        bool ChartShowVolume { get; set; }

        /// <summary>
        /// Controls the display of the Lots chart
        /// </summary>
        bool ChartShowPositionLots { get; set; }

        /// <summary>
        /// Controls the display of the Orders chart
        /// </summary>
        bool ChartShowOrders { get; set; }

        /// <summary>
        /// Controls the display of the Open price chart
        /// </summary>
        bool ChartShowPositionPrice { get; set; }

        /// <summary>
        /// Controls the display of the Indicators chart
        /// </summary>
        bool ChartShowIndicators { get; set; }

        /// <summary>
        /// Controls the display of stop loss and take profit
        /// </summary>
        bool ChartShowProtections { get; set; }

        /// <summary>
        /// Controls the display of ambiguo bars
        /// </summary>
        bool ChartShowAmbiguousBars { get; set; }

        /// <summary>
        /// Controls the display of true charts
        /// </summary>
        bool ChartTrueCharts { get; set; }

        /// <summary>
        /// Updates the chart data
        /// </summary>
        /// <param name="dataSet">Bar arrays</param>
        /// <param name="statsBuffer">Statistics arrays</param>
        /// <param name="profile">Profile</param>
        void UpdateChart(IDataSet dataSet, IStatsBuffer statsBuffer, IProfile profile);
    }
}
