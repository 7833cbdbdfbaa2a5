using System;
using ForexStrategyBuilder.Core.Events;
using ForexStrategyBuilder.Infrastructure.Interfaces;

namespace ForexStrategyBuilder.Core.Interfaces
{
    public interface ITickDataLoader
    {
        /// <summary>
        /// Loads the tick file beside the data file in the background; TickDataLoaded tells the
        /// result.
        /// </summary>
        void LoadTickFile(IDataSet dataSet);

        event EventHandler<TickFileLoadedEventArgs> TickDataLoaded;
    }
}
