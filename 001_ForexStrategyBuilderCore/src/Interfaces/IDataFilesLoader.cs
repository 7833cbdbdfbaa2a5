/*
 * Loads a data file described by DataParams and reports the outcome only through the loaded and
 * not-loaded events, so handlers should be attached before the call.
 */
using System;
using ForexStrategyBuilder.Core.Events;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Events;
using ForexStrategyBuilder.Infrastructure.Interfaces;

namespace ForexStrategyBuilder.Core.Interfaces
{
    public interface IDataFilesLoader
    {
        void LoadDataFile(DataParams dataParams);

        event EventHandler<DataFileLoadedEventArgs> DataFileLoaded;

        event EventHandler<DataIdEventArgs> DataFileNotLoaded;
    }
}
