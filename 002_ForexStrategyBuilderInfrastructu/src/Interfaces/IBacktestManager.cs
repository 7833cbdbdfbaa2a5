/*
 * Declares the contract for running strategy backtests and serving their results by strategy name.
 * Both CalculateStrategy overloads take a strategy, a profile and three data sets and return a
 * BacktestObject; the second overload also takes MonteCarloSettings. CalculateStats and
 * SetBacktestObject take such an object back. The getters keyed by strategyName return stats
 * records, panel and chart DTOs, a stats buffer or the object itself.
 */
using System;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Events;

namespace ForexStrategyBuilder.Infrastructure.Interfaces
{
    public interface IBacktestManager
    {
        void LoadCustomCode();
        int GetBacktestId();
        void StartBacktestWorker(IStrategy strategy);
        BacktestObject CalculateStrategy(IStrategy strategy, IProfile profile, IDataSet dataSet,
            IIntrabarDataSet intrabarDataSet, ITickDataSet tickDataSet);
        BacktestObject CalculateStrategy(IStrategy strategy, IProfile profile, IDataSet dataSet,
            IIntrabarDataSet intrabarDataSet, ITickDataSet tickDataSet, MonteCarloSettings monteCarloSettings);
        void CalculateStats(BacktestObject backtestObject);
        void SetBacktestObject(BacktestObject backtestObject);
        void RemoveStrategy(string strategyName);
        InfoRecord[] GetAccountStatsInfoRecords(string strategyName);
        AdditionalStatsPanelDto GetAdditionalStatsPanelDto(string strategyName);
        BalanceChartDto GetBalanceChartDto(string strategyName);
        IStatsBuffer GetStatsBuffer(string strategyName);
        BacktestObject GetBacktestObject(string strategyName);
        /// <summary>
        /// OnStrategyCalculated and OnStrategyNotCalculated take the same
        /// StrategyCalculatedEventArgs type as the StrategyCalculated and StrategyNotCalculated
        /// events, so one argument object fits either outcome.
        /// </summary>
        void OnStrategyCalculated(StrategyCalculatedEventArgs e);
        void OnStrategyNotCalculated(StrategyCalculatedEventArgs e);
        event EventHandler<StrategyBacktestEventArgs> StrategyBacktested;
        event EventHandler<StrategyCalculatedEventArgs> StrategyCalculated;
        event EventHandler<StrategyCalculatedEventArgs> StrategyNotCalculated;
    }
}
