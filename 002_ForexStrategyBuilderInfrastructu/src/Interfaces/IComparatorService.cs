/*
 * Declares a comparator run over one profile and strategy: Start and Stop return nothing, so
 * results and progress reach callers through the two events.
 */
using System;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Events;

namespace ForexStrategyBuilder.Infrastructure.Interfaces
{
    public interface IComparatorService
    {
        void Start(ComparatorOptions options, IProfile profile, IStrategy strategy);
        void Stop();
        event EventHandler<ComparatorDtoEventArgs> ComparatorReady;
        event EventHandler<ProgressNumberEventArgs> CalculationsChanged;
    }
}
