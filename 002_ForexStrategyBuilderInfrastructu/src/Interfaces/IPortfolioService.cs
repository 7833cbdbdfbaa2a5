/*
 * Calculates a portfolio from an array of IStatsBuffer. It exposes info rows, balance and equity
 * line charts and a maximum stagnation, plus an export call.
 */
using ForexStrategyBuilder.Infrastructure.Entities;

namespace ForexStrategyBuilder.Infrastructure.Interfaces
{
    public interface IPortfolioService
    {
        InfoRecord[] PortfolioInfo { get; }
        LineChartDto BalanceChart { get; }
        LineChartDto EquityChart { get; }
        StagnationDto MaxStagnation { get; }
        void CalculatePortfolio(IStatsBuffer[] statsBuffers);
        void ExportPortfolio();
    }
}
