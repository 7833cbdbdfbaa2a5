/*
 * Takes its inputs through write-only properties: a collection id, data set, intrabar and tick
 * data sets, and a profile. It then starts on a strategy, can be stopped, and reports collected
 * and calculation progress, each optimized strategy, and readiness through events.
 */
using System;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Events;

namespace ForexStrategyBuilder.Infrastructure.Interfaces
{
    public interface IOptimizerService
    {
        string CollectionId { set; }
        IDataSet DataSet { set; }
        IIntrabarDataSet IntrabarDataSet { set; }
        ITickDataSet TickDataSet { set; }
        IProfile Profile { set; }
        /// <summary>
        /// One Start overload takes explicit OptimizerParam entries, the other only the strategy.
        /// </summary>
        void Start(OptimizerParam[] optimizerParam, IStrategy strategy);
        void Start(IStrategy strategy);
        void Stop();
        event EventHandler<ProgressNumberEventArgs> CollectedChanged;
        event EventHandler<ProgressNumberEventArgs> CalculationsChanged;
        event EventHandler<StrategyBacktestEventArgs> StrategyOptimized;
        event EventHandler<EventArgs> OptimizerReady;
    }
}
