/*
 * Declares a strategy generator whose data sets, profile and CollectionId are settable properties.
 * Start takes only the indicator choices and a starting strategy, so the remaining inputs come
 * through those properties. Results arrive through StrategyGenerated, progress through
 * CollectedChanged and CalculationsChanged, and errors through CalculationErrorArrise.
 */
using System;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Events;

namespace ForexStrategyBuilder.Infrastructure.Interfaces
{
    public interface IGeneratorService
    {
        string CollectionId { get; set; }
        IDataSet DataSet { get; set; }
        IIntrabarDataSet IntrabarDataSet { get; set; }
        ITickDataSet TickDataSet { get; set; }
        IProfile Profile { get; set; }
        void Start(IndicatorNamesBySlots generatorIndicators, IStrategy strategy);
        void Stop();
        event EventHandler<StrategyBacktestEventArgs> StrategyGenerated;
        event EventHandler<ProgressNumberEventArgs> CollectedChanged;
        event EventHandler<ProgressNumberEventArgs> CalculationsChanged;
        event EventHandler<ErrorMessageEventArgs> CalculationErrorArrise;
    }
}
