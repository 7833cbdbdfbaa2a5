/*
 * Starts a run of a named strategy over an array of market DataIds and can stop it. It reports
 * backtests, progress and readiness through events. GetNextTag returns an int, and IsWorking has
 * only a getter.
 */
using System;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Events;

namespace ForexStrategyBuilder.Infrastructure.Interfaces
{
    public interface IMultiMarketsService
    {
        int GetNextTag();
        bool IsWorking { get; }
        void Start(string strategyName, DataId[] markets);
        void Stop();
        event EventHandler<StrategyBacktestEventArgs> BacktestReady;
        event EventHandler<ProgressNumberEventArgs> ProgressChanged;
        event EventHandler<EventArgs> ServiceReady;
    }
}
