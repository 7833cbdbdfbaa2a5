/*
 * Holds the price data sets the program works with, keyed by DataId, and builds intrabar and tick
 * views from them on demand. Loads go out through the data files loader and the tick loader, and
 * results come back through their events, which the constructor subscribes to; a first GetData
 * call for an id therefore returns null, and callers learn of completion through DataFileLoaded,
 * IntrabarDataSetLoaded and TickDataLoaded. Regular files land in dataList and lower-period "long"
 * files in longDataList. Once every lower period of a queued main id is loaded or has failed, the
 * lower bars are fitted into each main bar, merged with its prices, checked for gaps and summed up
 * into coverage stats and a modelling quality figure, and tick data is then requested. In-flight
 * lists under lockDataList stop duplicate requests, and badDataList records failed ids.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using ForexStrategyBuilder.Core.Events;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Events;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Core.Interfaces;
using ForexStrategyBuilder.Core.HistData;
using ForexStrategyBuilder.Core.Entities;

namespace ForexStrategyBuilder.Core
{
    /// <summary>
    /// Public members and the regular and long file callbacks take lockDataList, while the four
    /// stores are ConcurrentDictionary instances. LoadIntrabarData takes lockIntrabarDataList, and
    /// on the paths shown it runs inside lockDataList. The tick callback takes no lock.
    /// </summary>
    public class DataHolder : IDataHolder
    {
        /// <summary>
        /// Ids whose regular or long load failed. An id leaves this list when a later load of it
        /// succeeds or when ClearBadDataList runs.
        /// </summary>
        private readonly List<DataId> badDataList;
        /// <summary>
        /// Regular data sets ready for use, one per DataId. GetData serves from here, and intrabar
        /// building takes its main bars from here.
        /// </summary>
        private readonly ConcurrentDictionary<DataId, IDataSet> dataList;
        private readonly IDataCacheHelper dataCacheHelper;
        private readonly IDataFilesLoader dataFilesLoader;
        private readonly IDataSourceManager dataSourceManager;
        private readonly IEventAggregator eventAggregator;
        /// <summary>
        /// Finished intrabar sets, keyed by the main DataId they were built for.
        /// </summary>
        private readonly ConcurrentDictionary<DataId, IIntrabarDataSet> intraBarDataList;
        /// <summary>
        /// Regular loads requested and not yet finished. A failed id stays here until
        /// ClearBadDataList removes it, so GetData keeps returning null for it.
        /// </summary>
        private readonly List<DataId> loadingDataList;
        /// <summary>
        /// Main ids waiting for their lower-period long data before their intrabar set can be
        /// built.
        /// </summary>
        private readonly List<DataId> loadingIntraBarDataQueue;
        /// <summary>
        /// Long-data loads in flight. An id whose load fails stays here, so LoadLongData does not
        /// request it again.
        /// </summary>
        private readonly List<DataId> loadingIntraBarDataList;
        /// <summary>
        /// Tick loads in flight; OnTickDataLoaded removes the id when its result arrives.
        /// </summary>
        private readonly List<DataId> loadingTickDataList;
        private readonly object lockDataList = new object();
        /// <summary>
        /// Taken only by LoadIntrabarData.
        /// </summary>
        private readonly object lockIntrabarDataList = new object();
        private readonly ILogger logger;
        /// <summary>
        /// Lower-period sets loaded with IsLongData set, read as the source of intrabar bars and
        /// keyed by source, symbol and lower period.
        /// </summary>
        private readonly ConcurrentDictionary<DataId, IDataSet> longDataList;
        /// <summary>
        /// Tick sets keyed by the main DataId they belong to.
        /// </summary>
        private readonly ConcurrentDictionary<DataId, ITickDataSet> tickDataList;
        private readonly ITickDataLoader tickDataLoader;
        private readonly ITimeService timeService;
        private readonly ITranslationManager tm;

        /// <summary>
        /// Set once the first old-data warning has gone out; after that, CheckAgeOfData does
        /// nothing for the life of this instance.
        /// </summary>
        private bool isOldHistoryData;

        public DataHolder(ILogger logger, IDataSourceManager dataSourceManager, IDataFilesLoader dataFilesLoader,
                          IDataCacheHelper dataCacheHelper, ITickDataLoader tickDataLoader, IEventAggregator eventAggregator,
                          ITimeService timeService, ITranslationManager tm)
        {
            // Every dependency is checked before any field is set, so a null argument throws
            // ArgumentNullException and no loader handlers get attached.
            if (logger == null)
            {
                throw new ArgumentNullException(nameof(logger));
            }
            if (dataSourceManager == null)
            {
                throw new ArgumentNullException(nameof(dataSourceManager));
            }
            if (dataFilesLoader == null)
            {
                throw new ArgumentNullException(nameof(dataFilesLoader));
            }
            if (dataCacheHelper == null)
            {
                throw new ArgumentNullException(nameof(dataCacheHelper));
            }
            if (tickDataLoader == null)
            {
                throw new ArgumentNullException(nameof(tickDataLoader));
            }
            if (eventAggregator == null)
            {
                throw new ArgumentNullException(nameof(eventAggregator));
            }
            if (timeService == null)
            {
                throw new ArgumentNullException(nameof(timeService));
            }
            if (tm == null)
            {
                throw new ArgumentNullException(nameof(tm));
            }
            this.logger = logger;
            this.dataSourceManager = dataSourceManager;
            this.dataFilesLoader = dataFilesLoader;
            this.dataCacheHelper = dataCacheHelper;
            this.tickDataLoader = tickDataLoader;
            this.eventAggregator = eventAggregator;
            this.timeService = timeService;
            this.tm = tm;

            loadingDataList = new List<DataId>();
            loadingIntraBarDataQueue = new List<DataId>();
            loadingIntraBarDataList = new List<DataId>();
            loadingTickDataList = new List<DataId>();

            badDataList = new List<DataId>();
            dataList = new ConcurrentDictionary<DataId, IDataSet>();
            longDataList = new ConcurrentDictionary<DataId, IDataSet>();
            intraBarDataList = new ConcurrentDictionary<DataId, IIntrabarDataSet>();
            tickDataList = new ConcurrentDictionary<DataId, ITickDataSet>();

            // Loader results reach the stores only through these handlers; without them, requested
            // files would never be stored.
            dataFilesLoader.DataFileLoaded += OnDataFileLoaded;
            dataFilesLoader.DataFileNotLoaded += OnDataFileLoadingError;
            tickDataLoader.TickDataLoaded += OnTickDataLoaded;
        }

        #region IDsataHolder Members

        public event EventHandler LoadedDataListChanged;
        public event EventHandler LoadedIntrabarDataListChanged;
        public event EventHandler LoadedTickDataListChanged;
        public event EventHandler<DataIdEventArgs> DataFileReloaded;
        public event EventHandler<DataIdEventArgs> DataFileLoaded;
        public event EventHandler<DataIdEventArgs> DataFileNotLoaded;
        public event EventHandler<DataIdEventArgs> IntrabarDataSetLoaded;
        public event EventHandler<DataIdEventArgs> TickDataLoaded;
        public event EventHandler<DataIdEventArgs> DataPropertiesChange;

        /// <summary>
        /// Returns a snapshot array, so callers can enumerate it while loads add or remove keys.
        /// </summary>
        public DataId[] GetLoadedDataList()
        {
            lock (lockDataList)
            {
                return dataList.Keys.ToArray();
            }
        }

        public bool IsCacheRecord(DataId dataId)
        {
            lock (lockDataList)
            {
                return dataCacheHelper.IsRecord(dataId);
            }
        }

        public DataId[] GetLoadedIntrabarDataList()
        {
            lock (lockDataList)
            {
                return intraBarDataList.Keys.ToArray();
            }
        }

        public DataId[] GetLoadedTickDataList()
        {
            lock (lockDataList)
            {
                return tickDataList.Keys.ToArray();
            }
        }

        public bool IsData(DataId dataId)
        {
            lock (lockDataList)
            {
                return dataList.ContainsKey(dataId);
            }
        }

        /// <summary>
        /// Unlike GetData, this only looks the set up and never starts a load.
        /// </summary>
        public IDataSet GetLoadedData(DataId dataId)
        {
            lock (lockDataList)
            {
                return dataList.ContainsKey(dataId) ? dataList[dataId] : null;
            }
        }

        public DataId[] GetBadData()
        {
            lock (lockDataList)
            {
                return badDataList.ToArray();
            }
        }

        /// <summary>
        /// Clears bad data list.
        /// </summary>
        public void ClearBadDataList()
        {
            // A failed load leaves its id in loadingDataList, which makes GetData return null for
            // it without retrying. Removing those ids here lets the next GetData request the file
            // again. Long-data ids in loadingIntraBarDataList are not touched.
            lock (lockDataList)
            {
                badDataList.Where(d => loadingDataList.Contains(d)).ToList().ForEach(d => loadingDataList.Remove(d));
                badDataList.Clear();
            }
        }

        public IIntrabarDataSet GetIntrabarData(DataId dataId)
        {
            lock (lockDataList)
            {
                return intraBarDataList.ContainsKey(dataId) ? intraBarDataList[dataId] : null;
            }
        }

        public ITickDataSet GetTickData(DataId dataId)
        {
            lock (lockDataList)
            {
                return tickDataList.ContainsKey(dataId) ? tickDataList[dataId] : null;
            }
        }

        public DataPeriod[] IntraBarsPeriods(DataId dataId)
        {
            lock (lockDataList)
            {
                // For each main bar, the period its intrabar bars came from, or the main period
                // itself where none were found.
                return intraBarDataList.ContainsKey(dataId) ? intraBarDataList[dataId].IntraBarsPeriods : null;
            }
        }

        public IntrabarDataStats TickStats(DataId dataId)
        {
            lock (lockDataList)
            {
                // TickStats is filled by FillTickStats when the tick set arrives.
                return tickDataList.ContainsKey(dataId) ? tickDataList[dataId].TickStats : null;
            }
        }

        /// <summary>
        /// Works as a request. The first call for an id starts an asynchronous load and returns
        /// null, and later calls return null until OnRegularDataFileLoaded stores the set; after
        /// that they return it. Callers wait for DataFileLoaded and then ask again.
        /// </summary>
        public IDataSet GetData(DataId dataId)
        {
            lock (lockDataList)
            {
                // A load is already under way, or has failed and not been cleared, so no second
                // request is made.
                if (loadingDataList.Contains(dataId))
                {
                    return null;
                }

                if (dataList.ContainsKey(dataId))
                {
                    return dataList[dataId];
                }

                // A symbol the data source does not know is logged and refused without being put
                // in badDataList or loadingDataList, so every later call logs it again.
                if (!dataSourceManager.IsSymbol(dataId.Source, dataId.Symbol))
                {
                    logger.LogError(tm.T("General", "Requested symbol: {0} is not set in Data Source: {1}"), dataId.Symbol,
                                      dataId.Source);
                    return null;
                }

                // Marked before the request, so a repeated call during the load returns early at
                // the check above.
                loadingDataList.Add(dataId);

                DataParams dataParams = dataSourceManager.GetDataParams(dataId);
                dataFilesLoader.LoadDataFile(dataParams);

                return null;
            }
        }

        /// <summary>
        /// Returns a cut only when the full set is already loaded; otherwise the inner GetData
        /// starts the load and this returns null. The inner call takes lockDataList again, which a
        /// C# lock allows on the same thread.
        /// </summary>
        public IDataSet GetData(DataId dataId, int startBar, int length)
        {
            lock (lockDataList)
            {
                IDataSet original = GetData(dataId);
                if (original == null)
                {
                    return null;
                }

                var df = new DataFiltering(tm);
                // startBar and length are not checked here before being passed on.
                IDataSet dataSet = df.CutData(original, startBar, length);
                dataSet.Properties = (IInstrumentProperties) original.Properties.GetClone();

                return dataSet;
            }
        }

        /// <summary>
        /// Unlike GetData, this requests the file even when the id is already in dataList, and it
        /// does not check the symbol. The result replaces the stored set in OnRegularDataFileLoaded
        /// and fires DataFileReloaded instead of DataFileLoaded.
        /// </summary>
        public void ReloadData(DataId dataId)
        {
            lock (lockDataList)
            {
                // A load in flight, or a failed one not yet cleared, blocks the reload.
                if (loadingDataList.Contains(dataId))
                {
                    return;
                }

                loadingDataList.Add(dataId);
                DataParams dataParams = dataSourceManager.GetDataParams(dataId);
                dataFilesLoader.LoadDataFile(dataParams);
            }
        }

        /// <summary>
        /// Drops each regular set whose id is not in usedDataIds. Intrabar and tick sets for those
        /// ids stay until ReleaseUnusedIntrabarData runs. LoadedDataListChanged fires even when
        /// nothing was removed.
        /// </summary>
        public void ReleaseUnusedData(List<DataId> usedDataIds)
        {
            lock (lockDataList)
            {
                foreach (DataId dataId in GetLoadedDataList().Except(usedDataIds))
                {
                    IDataSet dataSet;
                    dataList.TryRemove(dataId, out dataSet);
                }

                OnLoadedDataListChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Release long data.
        /// </summary>
        public void ReleaseLongData()
        {
            lock (lockDataList)
            {
                // After this, AskForIntrabarData finds the lower periods missing and requests them
                // again, because OnLongDataFileLoaded already cleared their loading marks.
                longDataList.Clear();
            }
        }

        /// <summary>
        /// Changes the instrument properties.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="symbol">The symbol.</param>
        /// <param name="properties">The instrument properties.</param>
        public void ChangeInstrumentProperties(string source, string symbol, InstrumentProperties properties)
        {
            lock (lockDataList)
            {
                // Long
                foreach (var pair in longDataList)
                {
                    // Matches on source and symbol only, so every period of the instrument is
                    // updated, and GetClone is called once for each matching set.
                    if (pair.Key.Source == source && pair.Key.Symbol == symbol)
                    {
                        pair.Value.Properties = (IInstrumentProperties) properties.GetClone();
                    }
                }

                // Regular
                foreach (var pair in dataList)
                {
                    if (pair.Key.Source == source && pair.Key.Symbol == symbol)
                    {
                        pair.Value.Properties = (IInstrumentProperties) properties.GetClone();
                        // Only regular sets raise DataPropertiesChange; long sets are updated
                        // without an event.
                        OnDataPropertiesChanged(pair.Key);
                    }
                }
            }
        }

        /// <summary>
        /// Starts, or completes, the chain that builds an intrabar set for a main id. M1 has no
        /// lower period, so it goes straight to tick data. For other periods the id is queued and
        /// each lower period missing from longDataList is requested as long data. The build runs at
        /// once only if every lower period is already present; otherwise LoadNextHigherIntrabarData
        /// finishes it when the last long file arrives or fails.
        /// </summary>
        public void AskForIntrabarData(DataId dataId)
        {
            lock (lockDataList)
            {
                if (dataId.Period == DataPeriod.M1)
                {
                    if (!tickDataList.ContainsKey(dataId))
                    {
                        // LoadTickData reads the regular M1 set through the dataList indexer, so
                        // that set must already be loaded.
                        LoadTickData(dataId);
                    }

                    return;
                }

                if (intraBarDataList.ContainsKey(dataId))
                {
                    return;
                }

                // The id is already waiting for long data, and the pending arrivals will complete
                // it.
                if (loadingIntraBarDataQueue.Contains(dataId))
                {
                    return;
                }

                loadingIntraBarDataQueue.Add(dataId);

                // Enum.GetValues lists values sorted by value, so the loop walks periods from the
                // smallest up, and the break stops at the requested period.
                int periods = Enum.GetValues(typeof (DataPeriod)).Length;
                bool isAllIntraBarsLoaded = true;
                int numberOfnLoadedIntraBars = 0;
                for (int i = 0; i < periods; i++)
                {
                    var period = (DataPeriod) Enum.GetValues(typeof (DataPeriod)).GetValue(i);
                    if (period >= dataId.Period)
                    {
                        break;
                    }

                    var nextDataId = new DataId(dataId.Source, dataId.Symbol, period);
                    // Unlike LoadNextHigherIntrabarData, a period in badDataList counts as missing
                    // here and is passed to LoadLongData, which skips it while its id is still in
                    // loadingIntraBarDataList.
                    if (!longDataList.ContainsKey(nextDataId))
                    {
                        isAllIntraBarsLoaded = false;
                        LoadLongData(nextDataId);
                        continue;
                    }

                    numberOfnLoadedIntraBars++;
                }

                // Example: with three lower periods all in longDataList, the count is 3 and the
                // set is built now. If any of them was missing, or the count is 0, the id stays
                // queued.
                if (isAllIntraBarsLoaded && numberOfnLoadedIntraBars > 0)
                {
                    loadingIntraBarDataQueue.Remove(dataId);
                    LoadIntrabarData(dataId);
                }
            }
        }

        /// <summary>
        /// Removes intrabar and tick sets whose main id is not in usedDataId. Only
        /// LoadedIntrabarDataListChanged fires here; LoadedTickDataListChanged is not raised for
        /// removed tick sets.
        /// </summary>
        public void ReleaseUnusedIntrabarData(List<DataId> usedDataId)
        {
            lock (lockDataList)
            {
                foreach (DataId id in GetLoadedIntrabarDataList().Except(usedDataId))
                {
                    IIntrabarDataSet intrabarDataSet;
                    intraBarDataList.TryRemove(id, out intrabarDataSet);
                }

                foreach (DataId id in GetLoadedTickDataList().Except(usedDataId))
                {
                    ITickDataSet tickDataSet;
                    tickDataList.TryRemove(id, out tickDataSet);
                }

                OnLoadedIntrabarDataListChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Returns 0 for an id that is not loaded, without starting a load.
        /// </summary>
        public int DataBars(DataId dataId)
        {
            lock (lockDataList)
            {
                return dataList.ContainsKey(dataId) ? dataList[dataId].Bars : 0;
            }
        }

        #endregion

        /// <summary>
        /// Requests a lower-period file with IsLongData set, so OnDataFileLoaded stores it in
        /// longDataList instead of dataList. Its only caller, AskForIntrabarData, holds
        /// lockDataList.
        /// </summary>
        private void LoadLongData(DataId dataId)
        {
            if (loadingIntraBarDataList.Contains(dataId))
            {
                return;
            }

            loadingIntraBarDataList.Add(dataId);
            DataParams dataParams = dataSourceManager.GetDataParams(dataId);
            dataParams.IsLongData = true;
            dataFilesLoader.LoadDataFile(dataParams);
        }

        /// <summary>
        /// Handles both regular and long files. A null or empty result is dropped before the lock,
        /// which leaves its id in its loading list and raises no event.
        /// </summary>
        private void OnDataFileLoaded(object sender, DataFileLoadedEventArgs e)
        {
            IDataSet dataSet = e.DataSet;
            if (dataSet == null || dataSet.Bars == 0)
            {
                return;
            }

            lock (lockDataList)
            {
                // Properties are replaced from the data source manager on every load, reloads
                // included.
                DataId dataId = dataSet.DataId;

                // Add instrument properties
                dataSet.Properties = (IInstrumentProperties) dataSourceManager.GetSymbol(dataId.Source, dataId.Symbol);

                // Check data age
                CheckAgeOfData(dataSet);

                // Continue with loaded dataset
                DataParams dataParams = dataSet.DataParams;
                // In this class only LoadLongData sets IsLongData, which decides which store the
                // set goes to.
                if (dataParams.IsLongData)
                {
                    OnLongDataFileLoaded(dataSet);
                }
                else
                {
                    // Regular arrivals also pass through LoadNextHigherIntrabarData below, just as
                    // long arrivals do.
                    OnRegularDataFileLoaded(dataSet);
                }

                // Try to load next higher dataset
                LoadNextHigherIntrabarData(dataId);
            }
        }

        /// <summary>
        /// Checks the age of data and warn for an old downloaded set
        /// </summary>
        /// <param name="dataSet">The data set.</param>
        private void CheckAgeOfData(IDataSet dataSet)
        {
            // Only the first old set is reported per instance; see isOldHistoryData.
            if (isOldHistoryData)
            {
                return;
            }

            const string downloadText = "Use the History Center tools for updating data files.";

            // Historical data.
            DateTime lastBarTime = timeService.TimeNow().AddDays(-90);
            // OnDataFileLoaded has already dropped sets with zero bars, so Last has a value.
            // Example: a last bar 120 days before TimeNow is older than the 90-day cutoff and goes
            // on to the checks below; one 30 days old returns here.
            DateTime lastDataTime = dataSet.Time.Last();
            if (lastDataTime > lastBarTime)
            {
                return;
            }

            // Old test history data.
            DataParams dataParams = dataSet.DataParams;
            // Without an end date, an old set is reported directly.
            if (!dataParams.IsUseEndDate)
            {
                string message = tm.T("General", "Old History Data");
                string body = tm.T("General", "You are using old history data.") + " " + tm.T("General", downloadText);
                var args = new WarningMessageEventArgs(message, body, WarningType.Warning)
                {
                    ButtonText = tm.T("Navigation", "History Center"),
                    ButtonTag = "Data Download",
                    ButtonSubTag = "History Center"
                };
                eventAggregator.OnWarningMessageSend(args);

                isOldHistoryData = true;
            }

            // Warns when EndDate lies more than a day after the last bar. Example: an EndDate
            // three days after the last bar warns; one twelve hours after does not.
            if (dataParams.EndDate > lastDataTime.AddDays(1))
            {
                string message = tm.T("General", "Old History Data");
                string body = tm.T("General", "You are using old history data.") + " " + tm.T("General", downloadText);
                var args = new WarningMessageEventArgs(message, body, WarningType.Warning)
                {
                    ButtonText = tm.T("Navigation", "History Center"),
                    ButtonTag = "Data Download",
                    ButtonSubTag = "History Center"
                };
                eventAggregator.OnWarningMessageSend(args);

                isOldHistoryData = true;
            }
        }

        /// <summary>
        /// Handles a failed regular or long file. The id is added to badDataList only once, and it
        /// stays in its loading list, so GetData does not request it again until ClearBadDataList
        /// runs, and LoadLongData skips it.
        /// </summary>
        private void OnDataFileLoadingError(object sender, DataIdEventArgs e)
        {
            lock (lockDataList)
            {
                DataId dataId = e.DataId;
                if (!badDataList.Contains(dataId))
                {
                    badDataList.Add(dataId);
                }

                // The failure still goes through LoadNextHigherIntrabarData below, because a bad
                // lower period counts as settled there and may complete a queued build.
                OnDataFileNotLoaded(new DataIdEventArgs(dataId));

                // Try to load next higher dataset
                LoadNextHigherIntrabarData(dataId);
            }
        }

        /// <summary>
        /// Called under lockDataList. A new id fires DataFileLoaded and LoadedDataListChanged; an
        /// id already present has its set replaced and fires only DataFileReloaded.
        /// </summary>
        private void OnRegularDataFileLoaded(IDataSet dataSet)
        {
            DataId dataId = dataSet.DataId;
            loadingDataList.Remove(dataId);

            if (badDataList.Contains(dataId))
            {
                badDataList.Remove(dataId);
            }

            if (dataList.ContainsKey(dataId))
            {
                dataList[dataId] = dataSet;
                OnDataFileReloaded(dataId);
            }
            else
            {
                dataList.TryAdd(dataId, dataSet);
                OnDataFileLoaded(dataId);
                OnLoadedDataListChanged(EventArgs.Empty);
            }

            string dataText = string.Format("{0} {1}", dataSet.Symbol, dataSet.Period);
            logger.LogInfo(tm.T("General", "Data file is loaded:") + " {0}, {1}", dataText, dataSet.Bars);
            // Loading errors only add a log warning; the set is stored and used as usual.
            if (dataSet.IsLoadingErrors)
            {
                logger.LogWarning(tm.T("General", "Data check warnings. See Data Statistic page in History Center for more details.") + " {0}", dataText);
            }
        }

        /// <summary>
        /// Long sets are stored without an event; they are read when intrabar sets are built.
        /// </summary>
        private void OnLongDataFileLoaded(IDataSet dataSet)
        {
            DataId dataId = dataSet.DataId;
            loadingIntraBarDataList.Remove(dataId);

            if (badDataList.Contains(dataId))
            {
                badDataList.Remove(dataId);
            }

            if (longDataList.ContainsKey(dataId))
            {
                longDataList[dataId] = dataSet;
            }
            else
            {
                longDataList.TryAdd(dataId, dataSet);
            }

            logger.LogInfo(tm.T("General", "Intrabar data is loaded:") + " {0} {1}, {2}",
                          dataSet.Symbol, dataSet.Period, dataSet.Bars);
        }

        /// <summary>
        /// Checks, after every arrival or failure, whether a queued main id now has all its lower
        /// periods settled. A lower period counts as settled when it is in longDataList or
        /// badDataList, and at least one must be in longDataList. Example: lower period values 1, 5
        /// and 15, where 5 failed and 1 and 15 loaded, count as settled with a count of 2, so the
        /// id is built; if 15 were still loading, it would keep waiting.
        /// </summary>
        private void LoadNextHigherIntrabarData(DataId dataId)
        {
            var restAdditionalData = new List<DataId>();
            // Only queued ids of the same source and symbol, with a period not below the arrived
            // one, are rechecked. Matching ids are collected first and handled after the loop,
            // because removing them from loadingIntraBarDataQueue while foreach enumerates it
            // would throw.
            foreach (DataId id in loadingIntraBarDataQueue)
            {
                // Not continue if different sources and symbols.
                if (dataId.Source != id.Source || dataId.Symbol != id.Symbol || dataId.Period > id.Period)
                {
                    continue;
                }

                bool isAllIntraBarsLoaded = true;
                int periods = Enum.GetValues(typeof (DataPeriod)).Length;
                int numberOfnLoadedIntraBars = 0;
                for (int i = 0; i < periods; i++)
                {
                    var period = (DataPeriod) Enum.GetValues(typeof (DataPeriod)).GetValue(i);
                    if (period >= id.Period)
                    {
                        break;
                    }

                    var nextDataId = new DataId(dataId.Source, dataId.Symbol, period);
                    if (!longDataList.ContainsKey(nextDataId) && !badDataList.Contains(nextDataId))
                    {
                        isAllIntraBarsLoaded = false;
                    }

                    if (longDataList.ContainsKey(nextDataId))
                    {
                        numberOfnLoadedIntraBars++;
                    }
                }

                if (isAllIntraBarsLoaded && numberOfnLoadedIntraBars > 0)
                {
                    restAdditionalData.Add(id);
                }
            }

            foreach (DataId id in restAdditionalData)
            {
                loadingIntraBarDataQueue.Remove(id);
                LoadIntrabarData(id);
            }
        }

        /// <summary>
        /// Builds the set in four steps whose order matters. CreateIntrabarDataSet fills the lower
        /// bars for each main bar and records each bar's period. MergeIntrabarPrices and
        /// CorrectionIntrabarPrices read those periods, and FillIntrabarPriceStats sums up the
        /// result. Tick data for the same main id is requested afterwards.
        /// </summary>
        private void LoadIntrabarData(DataId dataId)
        {
            lock (lockIntrabarDataList)
            {
                // An existing set is not rebuilt; it must first be removed with
                // ReleaseUnusedIntrabarData.
                if (intraBarDataList.ContainsKey(dataId))
                {
                    return;
                }
                // Without the regular set there are no main bars to fill. The caller has already
                // taken the id off the queue, so a later AskForIntrabarData call queues it again.
                if (!dataList.ContainsKey(dataId))
                {
                    return;
                }
                IIntrabarDataSet intrabarDataSet = CreateIntrabarDataSet(dataId);
                intrabarDataSet = MergeIntrabarPrices(intrabarDataSet);
                CorrectionIntrabarPrices(intrabarDataSet);
                FillIntrabarPriceStats(intrabarDataSet);

                intraBarDataList.TryAdd(dataId, intrabarDataSet);
                OnIntrabarDataSetLoaded(new DataIdEventArgs(dataId));
                OnLoadedIntrabarDataListChanged(EventArgs.Empty);

                logger.LogInfo(tm.T("General", "Intrabar data set is ready:") + " {0} {1} {2}", 
                               dataId.Source, dataId.Symbol, dataId.Period);

                LoadTickData(dataId);
            }
        }

        /// <summary>
        /// Walks DataPeriod values from the smallest up. Each loaded lower period fills main bars
        /// from the first one at or after its own first bar, up to the first main bar that a
        /// smaller period already filled, so the finest data is used where it exists and coarser
        /// data fills the earlier stretch. IntraBars[i] gets the loaded set's Bars for a lower
        /// period, barsMain for the main period and 0 otherwise.
        /// </summary>
        private IIntrabarDataSet CreateIntrabarDataSet(DataId dataId)
        {
            IDataSet dataSet = dataList[dataId];
            int barsMain = dataSet.Bars;
            int periodsCount = Enum.GetValues(typeof (DataPeriod)).Length;

            var intrabarDataSet = new IntrabarDataSet();
            intrabarDataSet.DataId = dataId;
            intrabarDataSet.IntraBars = new int[periodsCount];
            // A row is allocated only when a lower period's range reaches that main bar; other
            // rows stay null.
            intrabarDataSet.IntraBarData = new Bar[barsMain][];
            intrabarDataSet.IntraBarBars = new int[barsMain];
            intrabarDataSet.IntraBarsPeriods = new DataPeriod[barsMain];
            intrabarDataSet.LoadedIntraBarPeriods = 0;
            intrabarDataSet.ErrorMessages = new List<string>();

            // Initial period per bar - the main period of this DataSet
            for (int i = 0; i < barsMain; i++)
            {
                intrabarDataSet.IntraBarsPeriods[i] = dataId.Period;
                intrabarDataSet.IntraBarBars[i] = 0;
            }

            for (int i = 0; i < periodsCount; i++)
            {
                int intraBars = 0;
                var intrabarDataPeriod = (DataPeriod) Enum.GetValues(typeof (DataPeriod)).GetValue(i);
                if (intrabarDataPeriod < dataId.Period)
                {
                    var intrabarDataId = new DataId(dataId.Source, dataId.Symbol, intrabarDataPeriod);
                    if (longDataList.ContainsKey(intrabarDataId))
                    {
                        IDataSet intrabarDataSetLoaded = longDataList[intrabarDataId];

                        // Search first bar's index of current mainDataSet
                        int startMainIndex;
                        for (startMainIndex = 0; startMainIndex < barsMain; startMainIndex++)
                        {
                            if (dataSet.Time[startMainIndex] >= intrabarDataSetLoaded.Time[0])
                                break;
                        }

                        // Search last bar's index of current mainDataSet
                        int lastMainIndex;
                        // A bar whose IntraBarsPeriods entry still equals the main period has not
                        // been filled by a smaller period, and the first bar that differs ends the
                        // range.
                        for (lastMainIndex = startMainIndex; lastMainIndex < barsMain; lastMainIndex++)
                        {
                            if (intrabarDataSet.IntraBarsPeriods[lastMainIndex] != dataId.Period) break;
                        }

                        int next = 0;
                        for (int j = startMainIndex; j < lastMainIndex; j++)
                        {
                            // Slots are sized by the ratio of period values; for example, 60 / 15
                            // gives 4.
                            intrabarDataSet.IntraBarData[j] =
                                new Bar[(int) dataId.Period/(int) intrabarDataPeriod];
                            // The period value is used as minutes, so a main bar at 10:00 with
                            // value 60 takes lower bars from 10:00 up to, but not including,
                            // 11:00.
                            DateTime barEndTime = dataSet.Time[j] + new TimeSpan(0, (int) dataSet.Period, 0);

                            int intraBarIndex = 0;
                            // The scan resumes at the last matched lower bar instead of restarting
                            // at 0 for each main bar, so one pass over the lower file serves all
                            // main bars as long as both time arrays ascend.
                            for (int k = next; k < intrabarDataSetLoaded.Bars; k++)
                            {
                                if (intrabarDataSetLoaded.Time[k] >= barEndTime) break;
                                if (intrabarDataSetLoaded.Time[k] >= dataSet.Time[j])
                                {
                                    intrabarDataSet.IntraBarData[j][intraBarIndex].Time =
                                        intrabarDataSetLoaded.Time[k];
                                    intrabarDataSet.IntraBarData[j][intraBarIndex].Open =
                                        intrabarDataSetLoaded.Open[k];
                                    intrabarDataSet.IntraBarData[j][intraBarIndex].High =
                                        intrabarDataSetLoaded.High[k];
                                    intrabarDataSet.IntraBarData[j][intraBarIndex].Low =
                                        intrabarDataSetLoaded.Low[k];
                                    intrabarDataSet.IntraBarData[j][intraBarIndex].Close =
                                        intrabarDataSetLoaded.Close[k];

                                    // A bar's period changes only when at least one lower bar
                                    // lands in it.
                                    intrabarDataSet.IntraBarsPeriods[j] = intrabarDataPeriod;
                                    intrabarDataSet.IntraBarBars[j]++;
                                    next = k;
                                    intraBarIndex++;
                                }
                            }
                        }

                        // Counted once for each loaded lower period, even if none of its bars
                        // landed inside a main bar.
                        intraBars = intrabarDataSetLoaded.Bars;
                        intrabarDataSet.IsIntraBarData = true;
                        intrabarDataSet.LoadedIntraBarPeriods++;
                    }
                }
                else if (intrabarDataPeriod == dataId.Period)
                {
                    // The main period counts as a loaded level even without lower data.
                    intraBars = barsMain;
                    intrabarDataSet.LoadedIntraBarPeriods++;
                }

                intrabarDataSet.IntraBars[i] = intraBars;
            }

            return intrabarDataSet;
        }

        /// <summary>
        /// Fits each filled main bar's lower bars to the main bar's own prices. The first lower
        /// Open becomes the main Open, the last lower Close becomes the main Close, and each later
        /// lower Open becomes the previous Close. High or Low is widened wherever a new price falls
        /// outside it. Finally, the lowest Low and highest High among the lower bars are pushed out
        /// to the main Low and High where they fall short.
        /// </summary>
        private IIntrabarDataSet MergeIntrabarPrices(IIntrabarDataSet intrabarDataSet)
        {
            IDataSet dataSet = dataList[intrabarDataSet.DataId];
            int barsMain = dataList[intrabarDataSet.DataId].Bars;
            DataPeriod period = intrabarDataSet.DataId.Period;
            for (int i = 0; i < barsMain; i++)
            {
                // A bar still at the main period has no lower bars, and its row may be null, so it
                // is skipped.
                if (intrabarDataSet.IntraBarsPeriods[i] == period)
                    continue;

                double intraBarPrice = dataSet.Open[i];
                int firstIndex = 0;
                intrabarDataSet.IntraBarData[i][0].Open = dataSet.Open[i];
                // A price above both High and Low widens High; a price below both widens Low; a
                // price between them changes nothing. Example: with High 1.2010 and Low 1.2000, a
                // new Open of 1.2015 sets High to 1.2015.
                if (intraBarPrice > intrabarDataSet.IntraBarData[i][0].High &&
                    intraBarPrice > intrabarDataSet.IntraBarData[i][firstIndex].Low)
                {
                    intrabarDataSet.IntraBarData[i][firstIndex].High = intraBarPrice;
                }
                else if (intraBarPrice < intrabarDataSet.IntraBarData[i][firstIndex].High &&
                         intraBarPrice < intrabarDataSet.IntraBarData[i][firstIndex].Low)
                {
                    intrabarDataSet.IntraBarData[i][firstIndex].Low = intraBarPrice;
                }

                intraBarPrice = dataSet.Close[i];
                // IntraBarBars[i] is at least 1 here, because a bar's period changes only when a
                // lower bar was added.
                int lastIndex = intrabarDataSet.IntraBarBars[i] - 1;
                intrabarDataSet.IntraBarData[i][lastIndex].Close = dataSet.Close[i];
                if (intraBarPrice > intrabarDataSet.IntraBarData[i][lastIndex].High &&
                    intraBarPrice > intrabarDataSet.IntraBarData[i][lastIndex].Low)
                {
                    intrabarDataSet.IntraBarData[i][lastIndex].High = intraBarPrice;
                }
                else if (intraBarPrice < intrabarDataSet.IntraBarData[i][lastIndex].High &&
                         intraBarPrice < intrabarDataSet.IntraBarData[i][lastIndex].Low)
                {
                    intrabarDataSet.IntraBarData[i][lastIndex].Low = intraBarPrice;
                }

                // These start values make the first lower bar set both extremes, so minLowBar and
                // maxHighBar are valid indices after the loop.
                int minLowBar = -1;
                int maxHighBar = -1;
                double minLow = double.MaxValue;
                double maxHigh = double.MinValue;
                for (int j = 0; j < intrabarDataSet.IntraBarBars[i]; j++)
                {
                    if (intrabarDataSet.IntraBarData[i][j].Low < minLow)
                    {
                        minLow = intrabarDataSet.IntraBarData[i][j].Low;
                        minLowBar = j;
                    }
                    if (intrabarDataSet.IntraBarData[i][j].High > maxHigh)
                    {
                        maxHigh = intrabarDataSet.IntraBarData[i][j].High;
                        maxHighBar = j;
                    }

                    // Reset Open
                    if (j > 0)
                    {
                        // Chains each Open to the previous Close, so the lower bars leave no gaps
                        // between them.
                        intraBarPrice = intrabarDataSet.IntraBarData[i][j - 1].Close;
                        intrabarDataSet.IntraBarData[i][j].Open = intraBarPrice;
                        if (intraBarPrice > intrabarDataSet.IntraBarData[i][j].High &&
                            intraBarPrice > intrabarDataSet.IntraBarData[i][j].Low)
                        {
                            intrabarDataSet.IntraBarData[i][j].High = intraBarPrice;
                        }
                        else if (intraBarPrice < intrabarDataSet.IntraBarData[i][j].High &&
                                 intraBarPrice < intrabarDataSet.IntraBarData[i][j].Low)
                        {
                            intrabarDataSet.IntraBarData[i][j].Low = intraBarPrice;
                        }
                    }
                }

                // Example: a lowest lower Low of 1.1990 against a main Low of 1.1985 moves that
                // lower bar's Low down to 1.1985. A minimum already at or below the main Low is
                // left as it is.
                if (minLow > dataSet.Low[i])
                {
                    intrabarDataSet.IntraBarData[i][minLowBar].Low = dataSet.Low[i];
                }
                if (maxHigh < dataSet.High[i])
                {
                    intrabarDataSet.IntraBarData[i][maxHighBar].High = dataSet.High[i];
                }
            }
            return intrabarDataSet;
        }

        /// <summary>
        /// Changes no prices. It adds an error message, and logs it, for each stretch of bars with
        /// lower data that is followed by a bar without it.
        /// </summary>
        private void CorrectionIntrabarPrices(IIntrabarDataSet intrabarDataSet)
        {
            int barsMain = dataList[intrabarDataSet.DataId].Bars;
            DataPeriod period = intrabarDataSet.DataId.Period;

            int firstIntraBar = 0;
            for (int i = 0; i < barsMain; i++)
            {
                // firstIntraBar is 0 while the scan is outside a stretch, so a stretch that begins
                // at bar 0 leaves it at 0 and gets no message at its end.
                if (firstIntraBar == 0 && intrabarDataSet.IntraBarsPeriods[i] != period)
                {
                    firstIntraBar = i;
                }
                // Example: periods main, lower, lower, main set the marker to 1, and at i = 3 the
                // message names bar number 4 and that bar's time.
                if (firstIntraBar > 0 && intrabarDataSet.IntraBarsPeriods[i] == period)
                {
                    firstIntraBar = 0;
                    string errorMessage = string.Format(tm.T("General", "There is no intrabar data from bar No:") + " {0} - {1}", i + 1,
                                                        dataList[intrabarDataSet.DataId].Time[i]);
                    intrabarDataSet.ErrorMessages.Add(errorMessage);
                    logger.LogWarning(errorMessage);
                }
            }
        }

        /// <summary>
        /// Builds one IntrabarDataStats for each DataPeriod value, then the ModellingQuality
        /// figure.
        /// </summary>
        private void FillIntrabarPriceStats(IIntrabarDataSet intrabarDataSet)
        {
            int periodsCount = Enum.GetValues(typeof (DataPeriod)).Length;
            int barsCount = dataList[intrabarDataSet.DataId].Bars;

            var stats = new List<IntrabarDataStats>();
            for (int i = 0; i < periodsCount; i++)
            {
                var period = (DataPeriod) Enum.GetValues(typeof (DataPeriod)).GetValue(i);
                var periodDataId = new DataId(intrabarDataSet.DataId.Source, intrabarDataSet.DataId.Symbol, period);
                // covered is the period's IntraBars count, or 0 for every period when no lower
                // data was found at all; in that case the main period is handled by the else
                // branch below.
                int covered = intrabarDataSet.IntraBars != null && intrabarDataSet.IsIntraBarData
                                  ? intrabarDataSet.IntraBars[i]
                                  : 0;

                int start = 0;
                int end = 0;
                int coveredBars = 0;
                double percentCovered = 0;
                bool isMultiAreas = false;

                // Per period data
                if (covered > 0)
                {
                    bool foundStart = false;
                    bool foundEnd = false;
                    end = barsCount;
                    // Finds the first run of bars at this period: start is its first index and end
                    // the index after its last bar. Bars at this period after that run set
                    // IsMultiAreas and are added to coveredBars. Example: in 10 bars, with the
                    // main period on bars 0 to 2 and this period on bars 3 to 9, start is 3, end
                    // is 10, coveredBars is 7 and coverage is 70 percent.
                    for (int j = 0; j < barsCount; j++)
                    {
                        if (!foundStart && intrabarDataSet.IntraBarsPeriods[j] == period)
                        {
                            start = j;
                            foundStart = true;
                        }

                        if (foundStart && !foundEnd)
                        {
                            // A run that reaches the last bar ends at barsCount, so the last bar
                            // is included.
                            if (intrabarDataSet.IntraBarsPeriods[j] != period || j == barsCount - 1)
                            {
                                if (j < barsCount - 1)
                                {
                                    foundEnd = true;
                                    end = j;
                                }
                                else
                                {
                                    end = barsCount;
                                }

                                coveredBars = end - start;
                            }
                        }

                        if (foundStart & foundEnd && intrabarDataSet.IntraBarsPeriods[j] == period)
                        {
                            isMultiAreas = true;
                            coveredBars++;
                        }
                    }

                    if (foundStart)
                    {
                        percentCovered = 100.0*coveredBars/barsCount;
                        // FromBar becomes 1-based, while TillBar stays the exclusive end index,
                        // which equals the 1-based number of the run's last bar.
                        start++;
                    }
                    else
                    {
                        // The period has bars counted, but a smaller period took every main bar,
                        // so zero coverage is reported.
                        start = 0;
                        end = 0;
                        coveredBars = 0;
                        percentCovered = 0;
                    }
                }
                else
                {
                    // The main period no need intrabar data. 
                    if (period == intrabarDataSet.DataId.Period)
                    {
                        // Without lower data, the main period covers every bar.
                        covered = barsCount;
                        start = 1;
                        end = barsCount;
                        coveredBars = barsCount;
                        percentCovered = 100.0;
                    }
                }

                var stat = new IntrabarDataStats
                               {
                                   CoveredBars = coveredBars,
                                   DataId = periodDataId,
                                   FromBar = start,
                                   IntraBars = covered,
                                   IsMultiAreas = isMultiAreas,
                                   MainDataId = intrabarDataSet.DataId,
                                   PercentCovered = percentCovered,
                                   TillBar = end
                               };
                stats.Add(stat);
            }

            intrabarDataSet.Stats = stats;

            // Calculate MQ
            int mnp = 0; // The first bar with intrabar bars from an intermediate timeframe.
            // mnp stays 0 when no bar uses a smaller period.
            for (int i = 0; i < barsCount; i++)
            {
                if (intrabarDataSet.IntraBarsPeriods[i] < intrabarDataSet.DataId.Period)
                {
                    mnp = i;
                    break;
                }
            }

            int m1P = barsCount - 1; // The first bar with intrabar bars from 1 minute timeframe.
            for (int i = 0; i < barsCount; i++)
            {
                if (intrabarDataSet.IntraBarsPeriods[i] == DataPeriod.M1)
                {
                    m1P = i;
                    break;
                }
            }

            // Weights bars before mnp at 0.25, bars from mnp up to m1P at 0.5 and bars from m1P on
            // at 0.9, and gives the result as a percentage. Example: 100 bars with mnp 20 and m1P
            // 60 give (5 + 20 + 36) / 100 * 100 = 61. With no lower bars at all, mnp 0 and m1P 99
            // give 50.4.
            intrabarDataSet.ModellingQuality = (0.25*mnp + 0.5*(m1P - mnp) + 0.9*(barsCount - m1P))/barsCount*100;
        }

        /// <summary>
        /// The id must be in dataList, because the indexer throws KeyNotFoundException otherwise.
        /// Only one request per id is in flight at a time, and OnTickDataLoaded clears the mark.
        /// </summary>
        private void LoadTickData(DataId dataId)
        {
            if (loadingTickDataList.Contains(dataId))
            {
                return;
            }

            loadingTickDataList.Add(dataId);
            tickDataLoader.LoadTickFile(dataList[dataId]);
        }

        /// <summary>
        /// Runs without lockDataList. The loading mark is cleared first, and a result whose main
        /// set was released in the meantime is then dropped. A repeat load replaces the stored set
        /// and fires only TickDataLoaded; the first load also fires LoadedTickDataListChanged.
        /// </summary>
        private void OnTickDataLoaded(object sender, TickFileLoadedEventArgs e)
        {
            DataId dataId = e.TickDataSet.DataId;
            loadingTickDataList.Remove(dataId);
            if (!dataList.ContainsKey(dataId))
            {
                return;
            }

            bool isFirtsTime = false;
            if (tickDataList.ContainsKey(dataId))
            {
                tickDataList[dataId] = e.TickDataSet;
            }
            else
            {
                tickDataList.TryAdd(dataId, e.TickDataSet);
                isFirtsTime = true;
            }

            FillTickStats(dataId);
            logger.LogInfo(tm.T("General", "Tick data loaded. Symbol: {0}, Ticks: {1}."), dataId.Symbol, e.TickDataSet.Ticks);

            OnTickDataLoaded(new DataIdEventArgs(dataId));

            if (isFirtsTime)
            {
                OnLoadedTickDataListChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// TickData has one entry per main bar, null where that bar has no ticks. Unlike the
        /// intrabar stats, FromBar and TillBar here are 0-based indices of the first and last
        /// covered bars, or -1 when there are none. Example: 10 bars with ticks on bars 2 to 5 and
        /// on bar 8 give FromBar 2, TillBar 8, 5 covered bars and 50 percent.
        /// </summary>
        private void FillTickStats(DataId dataId)
        {
            int barsCount = dataList[dataId].Bars;
            long ticks = tickDataList[dataId].Ticks;

            double[][] tickData = tickDataList[dataId].TickData;

            int firstTickBar = -1;
            int lastTickBar = -1;
            int coveredBars = 0;
            for (int i = 0; i < barsCount; i++)
            {
                if (firstTickBar == -1 && tickData[i] != null)
                {
                    firstTickBar = i;
                }

                if (tickData[i] != null)
                {
                    lastTickBar = i;
                    coveredBars++;
                }
            }

            var stat = new IntrabarDataStats
                           {
                               CoveredBars = coveredBars,
                               DataId = dataId,
                               FromBar = firstTickBar,
                               IntraBars = ticks,
                               IsMultiAreas = false,
                               MainDataId = dataId,
                               PercentCovered = 100.0*coveredBars/barsCount,
                               TillBar = lastTickBar
                           };

            tickDataList[dataId].TickStats = stat;
        }

        #region Event firing

        private void OnDataFileReloaded(DataId dataId)
        {
            // The delegate is copied to a local first, so an unsubscribe on another thread cannot
            // make it null between the check and the call. This event and DataFileLoaded pass null
            // as the sender.
            EventHandler<DataIdEventArgs> handler = DataFileReloaded;
            if (handler != null)
            {
                handler(null, new DataIdEventArgs(dataId));
            }
        }

        private void OnDataFileLoaded(DataId dataId)
        {
            EventHandler<DataIdEventArgs> handler = DataFileLoaded;
            if (handler != null)
            {
                handler(null, new DataIdEventArgs(dataId));
            }
        }

        private void OnDataFileNotLoaded(DataIdEventArgs dataIdEventArgs)
        {
            EventHandler<DataIdEventArgs> handler = DataFileNotLoaded;
            if (handler != null)
            {
                handler(this, dataIdEventArgs);
            }
        }

        private void OnIntrabarDataSetLoaded(DataIdEventArgs dataIdEventArgs)
        {
            EventHandler<DataIdEventArgs> handler = IntrabarDataSetLoaded;
            if (handler != null)
            {
                handler(this, dataIdEventArgs);
            }
        }

        private void OnLoadedDataListChanged(EventArgs e)
        {
            // The sender is null, and handlers get a new EventArgs instead of the e passed in.
            EventHandler handler = LoadedDataListChanged;
            if (handler != null)
            {
                handler(null, new EventArgs());
            }
        }

        private void OnTickDataLoaded(DataIdEventArgs dataIdEventArgs)
        {
            EventHandler<DataIdEventArgs> handler = TickDataLoaded;
            if (handler != null)
            {
                handler(this, dataIdEventArgs);
            }
        }

        private void OnDataPropertiesChanged(DataId dataId)
        {
            EventHandler<DataIdEventArgs> handler = DataPropertiesChange;
            if (handler != null)
            {
                handler(this, new DataIdEventArgs(dataId));
            }
        }

        private void OnLoadedIntrabarDataListChanged(EventArgs e)
        {
            EventHandler handler = LoadedIntrabarDataListChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void OnLoadedTickDataListChanged(EventArgs e)
        {
            EventHandler handler = LoadedTickDataListChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        #endregion
    }
}
