using ForexStrategyBuilder.Infrastructure.Interfaces;

namespace ForexStrategyBuilder.Presentation.Controls
{
    /// <summary>
    /// The indicator chart of the editor: all bars of the back-test fitted into the width.
    /// </summary>
    public class SmallIndicatorChart : IndicatorChart
    {
        public SmallIndicatorChart()
        {
            FitAllBars = true;
            ShowPositionLots = false;
        }

        public void InitChart(IDataSet dataSet, IStatsBuffer statsBuffer)
        {
            SetData(dataSet, statsBuffer != null ? statsBuffer.Strategy : null, statsBuffer);
        }
    }
}
