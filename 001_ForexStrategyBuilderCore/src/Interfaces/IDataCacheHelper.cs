/*
 * Contract for a data cache keyed by DataId that can check whether a source is cached, load and
 * store data sets, clear one source, and persist settings.
 */
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using System;

namespace ForexStrategyBuilder.Core.Interfaces
{
    public interface IDataCacheHelper
    {
        bool IsRecord(DataId dataId);
        bool IsDataCached(string sourcePath, DataId sourceId);
        IDataSet LoadData(DataParams dataParams);
        void CacheData(IDataSet dataSet, DateTime lastWriteTime);
        void ClearCachedData(string dataSourceName);
        void LoadSettings();
        void SaveSettings();
    }
}
