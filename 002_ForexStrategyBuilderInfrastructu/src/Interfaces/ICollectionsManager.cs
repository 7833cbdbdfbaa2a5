/*
 * Declares storage of strategy collections keyed by collection id. Records are added through
 * SetRecord, listed through RecordsList, pruned or deleted, and persisted with LoadCollection,
 * SaveCollection and SaveAsCollection. Strategy names map to collection names through
 * SetCollectionName and GetCollectionName. A default name for the latter can come from
 * GetDefaultName, which is built from a data source, a symbol and a period.
 */
using System;
using System.Collections.Generic;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Events;

namespace ForexStrategyBuilder.Infrastructure.Interfaces
{
    public interface ICollectionsManager
    {
        string[] Collections { get; }
        string GetDefaultName(string dataSourceName, string symbol, DataPeriod period);
        /// <summary>
        /// Both SetRecord overloads return a bool, and all three events below share the
        /// CollectionRecordEventArgs type.
        /// </summary>
        bool SetRecord(string collectionId, BacktestObject backtestObject);
        bool SetRecord(string collectionId, CollectionDto record);
        void SetCollectionName(string strategyName, string collectionName);
        string GetCollectionName(string strategyName, string defaultName);
        IStrategy[] GetStrategiesFromCollection(string collectionName);
        IStrategy[] GetStrategiesFromCollectionFile(string path);
        List<CollectionDto> RecordsList(string collectionId);
        void PruneCollection(string collectionId, List<string> shownStrategies);
        void DeleteCollection(string collectionId);
        void DeleteStrategy(string collectionId, string strategyHash);
        void LoadCollection();
        void SaveCollection(string collectionId);
        void SaveAsCollection(string oldName, string newName);
        event EventHandler<CollectionRecordEventArgs> CollectionAdded;
        event EventHandler<CollectionRecordEventArgs> RecordAdded;
        event EventHandler<CollectionRecordEventArgs> RecordUpdated;
    }
}
