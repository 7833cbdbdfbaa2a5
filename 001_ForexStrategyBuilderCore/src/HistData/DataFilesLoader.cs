/*
 * Loads one historical price data set on a background worker and reports the outcome through one
 * of two events. LoadDataFile starts a BackgroundWorker whose DoWork tries the cache first when
 * caching is enabled, otherwise reads and parses the file and caches the new set, then runs the
 * filtering steps from IDataFiltering in a fixed order. The worker returns a
 * DataFilesLoaderResult, and the completion handler raises DataFileLoaded only when the set has at
 * least MinimumBars bars. Otherwise, or when the worker throws, it raises DataFileNotLoaded with
 * the requested DataId.
 */
using System;
using System.ComponentModel;
using ForexStrategyBuilder.Core.Events;
using ForexStrategyBuilder.Core.Interfaces;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Events;
using ForexStrategyBuilder.Infrastructure.Interfaces;

// ReSharper disable once CheckNamespace
namespace ForexStrategyBuilder.Core.HistData
{
    /// <summary>
    /// Each load is independent: it keeps no per-load state in fields, only the injected helpers
    /// shared by all loads.
    /// </summary>
    public class DataFilesLoader : IDataFilesLoader
    {
        #region Private data

        private readonly IDataCacheHelper cacheHelper;
        private readonly IDataFiltering dataFiltering;
        private readonly ITranslationManager translationManager;
        private readonly IIoHelper ioHelper;
        private readonly ILogger logger;

        #endregion

        #region Events

        /// <summary>
        /// Raised from the worker's completion handler, so handlers run on the context that called
        /// LoadDataFile when that context supports it, such as a UI thread.
        /// </summary>
        public event EventHandler<DataFileLoadedEventArgs> DataFileLoaded;
        /// <summary>
        /// Carries only the DataId, because a failed load may have no data set at all.
        /// </summary>
        public event EventHandler<DataIdEventArgs> DataFileNotLoaded;

        #endregion

        #region Constructors

        /// <summary>
        /// Every dependency is required; a null one throws ArgumentNullException at construction,
        /// not later on the worker thread.
        /// </summary>
        public DataFilesLoader(ILogger logger, IIoHelper ioHelper, IDataCacheHelper cacheHelper, IDataFiltering dataFiltering, ITranslationManager translationManager)
        {
            if (logger == null)
            {
                throw new ArgumentNullException("logger");
            }
            if (ioHelper == null)
            {
                throw new ArgumentNullException("ioHelper");
            }
            if (cacheHelper == null)
            {
                throw new ArgumentNullException("cacheHelper");
            }
            if (dataFiltering == null)
            {
                throw new ArgumentNullException("dataFiltering");
            }
            if (translationManager == null)
            {
                throw new ArgumentNullException("translationManager");
            }

            this.logger = logger;
            this.ioHelper = ioHelper;
            this.cacheHelper = cacheHelper;
            this.dataFiltering = dataFiltering;
            this.translationManager = translationManager;
        }

        #endregion

        #region IDataFilesLoader Members

        public void LoadDataFile(DataParams dataParams)
        {
            // A fresh worker per call, so several files can load at once; the lambda captures
            // dataParams to report the DataId if DoWork throws.
            var bwLoader = new BackgroundWorker();
            bwLoader.DoWork += BwLoader_DoWork;
            bwLoader.RunWorkerCompleted += (sender, e) =>
            {
                // Reading e.Result when e.Error is set throws, so the error path must return
                // before calling the normal completion handler.
                if (e.Error != null)
                {
                    logger.LogError(e.Error.Message);
                    OnDataFile_NotLoaded(new DataIdEventArgs(dataParams.DataId));
                    return;
                }
                BwLoader_RunWorkerCompleted(sender, e);
            };
            bwLoader.RunWorkerAsync(dataParams);
        }

        #endregion

        #region Worker methods

        /// <summary>
        /// Runs on a thread-pool thread. It must only store the outcome in e.Result and never raise
        /// the events itself.
        /// </summary>
        private void BwLoader_DoWork(object sender, DoWorkEventArgs e)
        {
            var dataParams = (DataParams)e.Argument;

            IDataSet dataSet = null;
            // Try to load from cached
            if (dataParams.IsCacheData && cacheHelper.IsDataCached(dataParams.Path, dataParams.DataId))
            {
                // A null result from the cache falls through to reading the file below.
                dataSet = LoadDataFromCache(dataParams);
            }

            // Not loaded so read the file
            DateTime lastWriteTime = DateTime.Now;
            if (dataSet == null)
            {
                dataSet = ReadDataFile(dataParams);

                // Cache the new data
                if (dataSet != null)
                {
                    // The cache entry is stamped with the file's last write time.
                    lastWriteTime = ioHelper.FileInfo(dataParams.Path).LastWriteTime;
                    cacheHelper.CacheData(dataSet, lastWriteTime);
                }
            }

            // An empty or unreadable set still produces a result object, so the completion handler
            // can report the DataId as not loaded.
            if (dataSet == null || dataSet.Bars == 0)
            {
                e.Result = new DataFilesLoaderResult(dataParams.DataId, null);

                return;
            }

            // Process versions of the loaded data
            if (dataParams.IsCutOffSatSunData)
            {
                // Weekend bars are removed before gaps are filled, so each filled open comes from
                // the previous kept bar's close.
                dataSet = dataFiltering.CutOffSatSunData(dataSet);
            }

            // Fill in the data gaps
            if (dataParams.IsFillInDataGaps)
            {
                dataFiltering.FillInDataGaps(dataSet);
            }

            if (dataParams.IsCutOffBadData)
            {
                dataSet = dataFiltering.CutBadData(dataSet);
            }

            // Always applied, after the optional cuts, so the start/end dates and bar limits act
            // on the cleaned bars.
            dataSet = dataFiltering.DataHorizon(dataSet);

            if (dataParams.IsCheckDataAtLoad)
            {
                OperationResult<string> checkResult = dataFiltering.CheckData(dataSet);

                // A failed check does not reject the data: the set is still delivered, with the
                // problems in LoadingNote and IsLoadingErrors set.
                if (checkResult.Success)
                {
                    dataSet.LoadingNote += checkResult.Result;
                }
                else
                {
                    dataSet.LoadingNote += checkResult.ErrorMessage;
                    dataSet.IsLoadingErrors = true;
                }
            }

            e.Result = new DataFilesLoaderResult(dataParams.DataId, dataSet);
        }

        /// <summary>
        /// Attaches the current request's DataParams to the cached set, so the filters and the
        /// minimum-bar test read this request's settings.
        /// </summary>
        private IDataSet LoadDataFromCache(DataParams dataParams)
        {
            IDataSet dataSet = null;

            dataSet = cacheHelper.LoadData(dataParams);

            if (dataSet == null)
            {
                return null;
            }

            dataSet.DataParams = dataParams;

            return dataSet;
        }

        /// <summary>
        /// Returns null when the file is missing, empty or unreadable, or when the parser finds no
        /// bars. The period is passed to the parser as its integer value.
        /// </summary>
        private IDataSet ReadDataFile(DataParams dataParams)
        {
            string rawData = null;
            DataParser dataParser = null;
            int bars;
            IDataSet dataSet = null;

            // Load the file.
            string filePath = dataParams.Path;
            rawData = LoadRawDataFile(filePath);
            if (string.IsNullOrEmpty(rawData))
            {
                return null;
            }

            // Parse the data
            dataParser = new DataParser();
            bars = dataParser.Parse(rawData, (int)dataParams.Period);

            // No bars parsed
            if (bars == 0)
            {
                return null;
            }

            // Add parse info to the data set
            dataSet = new DataSet(dataParams.Symbol, dataParams.Period, bars)
            {
                DataId = dataParams.DataId,
                DataParams = dataParams,
                LoadingNote = dataParser.LoadingNote
            };
            for (int bar = 0; bar < bars; bar++)
            {
                dataSet.UpdateBar(bar, dataParser.Bar[bar]);
            }

            return dataSet;
        }

        /// <summary>
        /// Converts a missing file or any read exception into an empty string after logging it, so
        /// ReadDataFile sees every failure as no data.
        /// </summary>
        private string LoadRawDataFile(string path)
        {
            string tempString = null;

            if (!ioHelper.FileExists(path))
            {
                logger.LogWarning(translationManager.T("General", "Could not find {0} file."), path);
                return string.Empty;
            }

            try
            {
                // Open, read and close the file
                tempString = ioHelper.ReadTextFile(path);
            }
            catch (Exception ex)
            {
                logger.LogError(ex.Message);
                tempString = string.Empty;
            }

            return tempString;
        }

        /// <summary>
        /// Only reached when DoWork finished without an exception. Example: MinimumBars 300 and a
        /// set of 250 bars raises DataFileNotLoaded, not DataFileLoaded.
        /// </summary>
        private void BwLoader_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            DataFilesLoaderResult result = null;
            IDataSet dataSet = null;
            DataParams dataParams = default(DataParams);

            result = (DataFilesLoaderResult)e.Result;
            dataSet = result.DataSet;

            // Check the loaded dataSet for success
            if (dataSet != null)
            {
                int bars = dataSet.Bars;
                dataParams = dataSet.DataParams;
                int minimumBars = dataParams.MinimumBars;
                if (bars >= minimumBars)
                {
                    OnDataFileLoaded(new DataFileLoadedEventArgs(dataSet));
                    return;
                }
            }

            // There were problems with the loading. Notify the main program.
            OnDataFile_NotLoaded(new DataIdEventArgs(result.DataId));
        }

        #endregion

        #region Events - Private

        private void OnDataFileLoaded(DataFileLoadedEventArgs e)
        {
            EventHandler<DataFileLoadedEventArgs> eventHler = DataFileLoaded;
            if (eventHler != null)
            {
                eventHler(this, e);
            }
        }

        /// <summary>
        /// Virtual, unlike OnDataFileLoaded, so a subclass can change how failures are announced.
        /// </summary>
        protected virtual void OnDataFile_NotLoaded(DataIdEventArgs e)
        {
            EventHandler<DataIdEventArgs> eventHler = DataFileNotLoaded;
            if (eventHler != null)
            {
                eventHler(this, e);
            }
        }

        #endregion

        #region DataFilesLoaderResult

        /// <summary>
        /// Pairs the DataId with the possibly null set, because a failed load has no set from which
        /// to read the id.
        /// </summary>
        private sealed class DataFilesLoaderResult
        {
            public DataFilesLoaderResult(DataId dataId, IDataSet dataSet)
            {
                DataId = dataId;
                DataSet = dataSet;
            }

            public DataId DataId { get; private set; }
            public IDataSet DataSet { get; private set; }
        }

        #endregion
    }
}
