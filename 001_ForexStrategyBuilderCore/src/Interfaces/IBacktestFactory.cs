/*
 * Contracts for a factory that supplies a backtest object and custom code loading and builds
 * statistics and chart providers bound to a given backtester, plus a source of small balance chart
 * data.
 */
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Interfaces;

namespace ForexStrategyBuilder.Core.Interfaces
{
    public interface IBacktestFactory
    {
        BacktestObject GetBackTestObject();
        void LoadCustomCode();
        IAccountStatistics GetAccountStats();
        IAdditionalStatistics GetAdditionalStats(IBacktester backtester);
        IStatsBuffer GetStatsBuffer(IBacktester backtester);
        IBalanceChartStats GetBalanceChartStats(IBacktester backtester);
    }

    public interface IBalanceChartStats
    {
        BalanceChartDto GetSmallBalanceChartDto();
    }
}
