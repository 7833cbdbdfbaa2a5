using ForexStrategyBuilder.Infrastructure.Entities;

namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// Interface for the Portfolio page.
    /// </summary>
    public interface IPortfolioPage
    {
        /// <summary>
        /// Lists every strategy; the not-selected list marks those left out of the portfolio.
        /// </summary>
        void SetStrategies(string[] names, string[] notSelected);

        void SetStats(InfoRecord[] infoRecords);

        void SetStagnation(StagnationDto stagnation);

        void SetChart(LineChartDto balanceChart);

        void ClearChart();

        /// <summary>
        /// Sets if Page Option Change should be reported. 
        /// </summary>
        bool IsReportChanges { set; }
    }
}
