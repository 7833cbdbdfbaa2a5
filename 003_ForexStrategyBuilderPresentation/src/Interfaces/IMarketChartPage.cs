using System;
using System.Collections.Generic;
using ForexStrategyBuilder.Infrastructure.TraderEntities;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Interfaces;

namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// Interface. Methods that the candle chart must implement.
    /// </summary>
    public interface IMarketChartPage
    {
        /// <summary>
        /// Sets if Page Option Change should be reported. 
        /// </summary>
        bool IsReportChanges { set; }

        /// <summary>
        /// When repaint is false, the chart may update its data without drawing again.
        /// </summary>
        void UpdateChart(bool repaint, IStrategy strategy, IDataSet dataSet, Dictionary<DateTime, BarStats> barStatistics, Position position);

        /// <summary>
        /// Sets up the chart in full, including the profile; call it before any UpdateChart.
        /// </summary>
        void InitChart(IStrategy strategy, IDataSet dataSet, Dictionary<DateTime, BarStats> barStatistics, Position position, IProfile profile);
    }
}
