/*
 * Declares a store of loaded market data keyed by DataId. Bar data, intrabar data and tick data
 * are listed separately, and each list has its own query method and its own changed event.
 * ReleaseUnusedData and ReleaseUnusedIntrabarData take the DataIds still in use rather than the
 * ones to drop.
 */
using System;
using System.Collections.Generic;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Events;

namespace ForexStrategyBuilder.Infrastructure.Interfaces
{
    public interface IDataHolder
    {
        bool IsData(DataId dataId);
        DataId[] GetLoadedDataList();
        /// <summary>
        /// This overload adds startBar and count, naming a bar range, beside the GetData overload
        /// that takes only a DataId.
        /// </summary>
        IDataSet GetData(DataId dataId, int startBar, int count);
        IDataSet GetData(DataId dataId);
        IDataSet GetLoadedData(DataId dataId);
        void ReleaseUnusedData(List<DataId> usedData);
        void ReloadData(DataId dataId);
        bool IsCacheRecord(DataId dataId);
        void AskForIntrabarData(DataId dataId);
        DataId[] GetLoadedIntrabarDataList();
        DataId[] GetLoadedTickDataList();
        IIntrabarDataSet GetIntrabarData(DataId dataId);
        ITickDataSet GetTickData(DataId dataId);
        DataPeriod[] IntraBarsPeriods(DataId dataId);
        /// <summary>
        /// TickStats returns IntrabarDataStats, the same stats type used for intrabar data.
        /// </summary>
        IntrabarDataStats TickStats(DataId dataId);
        void ReleaseUnusedIntrabarData(List<DataId> usedDataId);
        void ReleaseLongData();
        void ClearBadDataList();
        void ChangeInstrumentProperties(string dataSourceName, string symbol, InstrumentProperties properties);
        int DataBars(DataId dataId);

        /// <summary>
        /// The three plain EventHandler events carry no DataId, so a handler has to query the
        /// loaded lists again; the DataIdEventArgs events below name the data involved.
        /// </summary>
        event EventHandler LoadedDataListChanged;
        event EventHandler LoadedIntrabarDataListChanged;
        event EventHandler LoadedTickDataListChanged;
        event EventHandler<DataIdEventArgs> DataFileReloaded;
        event EventHandler<DataIdEventArgs> DataFileLoaded;
        event EventHandler<DataIdEventArgs> DataFileNotLoaded;
        event EventHandler<DataIdEventArgs> DataPropertiesChange;
        event EventHandler<DataIdEventArgs> IntrabarDataSetLoaded;
        event EventHandler<DataIdEventArgs> TickDataLoaded;
    }
}
