/*
 * Downloads price data for a list of symbols on a background task and turns it into exported,
 * cached data sets. The task fetches a JSON metadata list from the configured server, maps each
 * data source, symbol and period to a blob URL, then downloads the LZMA-compressed bar streams in
 * parallel. Each stream is decompressed, optionally shifted to another time zone, exported as CSV
 * and cached; H1 data also yields derived H4, D1 and W1 sets. The progress counter and output log
 * are shared by the parallel workers, and IsRunning blocks overlapping runs until the task's
 * continuation clears it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ForexStrategyBuilder.Core.Entities;
using ForexStrategyBuilder.Core.Interfaces;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Events;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using Newtonsoft.Json;
using SevenZipLzma;

namespace ForexStrategyBuilder.Core
{
    ///<summary>
    /// Manages the data downloading process
    ///</summary>
    public class DataDownloadManager : IDataDownloadManager
    {
        #region Members

        /// <summary>
        /// JSON file read into Settings by the constructor and written back by SaveSettings.
        /// </summary>
        private const string SettingsFileName = "DataDownloadSettings.json";

        private readonly IDataCacheHelper dataCacheHelper;
        private readonly IDataFeedHelper dataFeedHelper;
        private readonly IIoHelper ioHelper;
        private readonly ISettingsFileIo settingsFileIo;
        private readonly ITranslationManager translationManager;
        private readonly IWebService webService;

        /// <summary>
        /// Progress steps done so far, incremented atomically because parallel downloads report
        /// concurrently.
        /// </summary>
        private int counter;
        /// <summary>
        /// Progress steps expected for the current run; set once per DownloadDataSets call.
        /// </summary>
        private int maxCount;

        #endregion Members

        #region Properties

        /// <summary>
        /// Gets or sets the data feed settings
        /// </summary>
        public DataFeedSettings Settings { get; set; }

        /// <summary>
        /// Gets if the manager is active
        /// </summary>
        public bool IsRunning { get; private set; }

        /// <summary>
        /// Percentage evaluation of the progress
        /// </summary>
        public int Progress { get; private set; }

        /// <summary>
        /// The output log 
        /// </summary>
        public string OutputLog { get; private set; }
        #endregion Properties

        #region Constructor

        ///<summary>
        /// Initializes a new instance of the DataDownloadManager class.
        ///</summary>
        public DataDownloadManager(
            IDataFeedHelper dataFeedHelper,
            ISettingsFileIo settingsFileIo,
            IWebService webService,
            IIoHelper ioHelper,
            IDataCacheHelper dataCacheHelper,
            ITranslationManager translationManager)
        {
            // Every dependency is required; a null one fails construction before any field is
            // assigned.
            if (dataFeedHelper == null)
                throw new ArgumentNullException("dataFeedHelper");

            if (settingsFileIo == null)
                throw new ArgumentNullException("settingsFileIo");
            
            if (webService == null)
                throw new ArgumentNullException("webService");

            if (ioHelper == null)
                throw new ArgumentNullException("ioHelper");
            
            if (dataCacheHelper == null)
                throw new ArgumentNullException("dataCacheHelper");
            
            if (translationManager == null)
                throw new ArgumentNullException("translationManager");

            this.dataFeedHelper = dataFeedHelper;
            this.settingsFileIo = settingsFileIo;
            this.webService = webService;
            this.ioHelper = ioHelper;
            this.dataCacheHelper = dataCacheHelper;
            this.translationManager = translationManager;

            // Settings come from the JSON system file at construction and can later be replaced
            // through the property.
            Settings = settingsFileIo.LoadJsonSystemFile<DataFeedSettings>(SettingsFileName);
        }
        #endregion Constructor

        #region IDataDownloadManager Members

        /// <summary>
        /// Download the selected DataSets
        /// </summary>
        public void DownloadDataSets(string[] symbols, IDataSource dataSource, string path)
        {
            // A call made while a download is in progress is dropped silently, not queued.
            if (IsRunning)
                return;

            IsRunning = true;

            // The upload process variables.
            Progress = 0;
            OutputLog = string.Empty;
            // For 3 symbols the budget is 3 * 7 + 1 = 22 steps, so after the metadata step
            // progress shows 100 * 1 / 22 = 4.
            maxCount = symbols.Length * 7 + 1;
            counter = 0;

            // The task is created unstarted so the completion continuation can be attached before
            // any work begins.
            Task task = new Task(delegate
            {
                OnImportMessageShown(new TextMessageEventArgs(Language("Data download started:")));

                // Symbols go to the server as one semicolon-separated query value, e.g.
                // "?symbols=EURUSD;GBPUSD".
                string arguments = "?symbols=" + string.Join(";", symbols);
                string uriString = Settings.DataServerUrl + arguments;
                OperationResult<string> download = webService.DownloadString(uriString);
                // The early returns below end the task normally, so TaskCompleted still reports it
                // as completed rather than failed.
                if (download.Success == false)
                {
                    string str = string.Format(Language("Cannot load meta data: {0}"), download.ErrorMessage);
                    OnImportMessageShown(new TextMessageEventArgs(str));
                    return;
                }

                // Load the Source meta data
                string source = download.Result;

                if (string.IsNullOrEmpty(source))
                {
                    OnImportMessageShown(new TextMessageEventArgs(Language("Error! Empty meta data.")));
                    return;
                }

                // A malformed JSON body throws here, which faults the task and leads TaskCompleted
                // to report a failure.
                DataBlobRecord[] meta = JsonConvert.DeserializeObject<DataBlobRecord[]>(source);

                var dictionary = new Dictionary<DataId, string>();

                // Dictionary.Add throws on a repeated source, symbol and period, so duplicate
                // metadata records fault the whole download.
                meta.ToList().ForEach(delegate(DataBlobRecord dataBlobRecord)
                {
                    // Create the DataSet Id
                    string symbol = dataBlobRecord.Symbol;
                    // The record's period is a number cast directly to the DataPeriod enum.
                    DataPeriod dataPeriod = (DataPeriod)dataBlobRecord.Period;
                    string dataUrl = dataBlobRecord.Url;
                    DataId key = new DataId(dataSource.DataSourceName, symbol, dataPeriod);

                    // Fill the dictionary
                    dictionary.Add(key, dataUrl);
                });

                // The metadata step accounts for the "+ 1" in maxCount.
                IncreaseCounterAndShowProgress();


                OnImportMessageShown(
                    new TextMessageEventArgs(Language("Meta data received;")));

                // Load the Source LZMA streams to the Data Repository
                LoadSourceData(dataSource, dictionary, path);
            });

            // TaskCompleted runs whatever the outcome, so IsRunning is always reset and
            // ImportFinished always raised.
            task.ContinueWith(TaskCompleted);
            task.Start();
        }

        /// <summary>
        /// Saves the settings
        /// </summary>
        public void SaveSettings()
        {
            // Writes the current Settings object to the same file the constructor reads.
            settingsFileIo.SaveJsonSystemFile<DataFeedSettings>(Settings, SettingsFileName);
        }

        #region EventHandler declaration

        /// <summary>
        /// These events are raised on background threads, from the task and from the parallel
        /// workers, so handlers cannot assume the caller's thread.
        /// </summary>
        public event EventHandler<TextMessageEventArgs> MessageShown;
        public event EventHandler<EventArgs> ImportFinished;
        public event EventHandler<ProgressNumberEventArgs> ProgressChanged;

        #endregion EventHandler declaration
        #endregion IDataDownloadManager Members

        #region Help methods

        /// <summary>
        /// Loads the source
        /// </summary>
        private void LoadSourceData(IDataSource dataSource, Dictionary<DataId, string> sources, string path)
        {
            // ForAll processes entries concurrently and blocks until all finish; an exception in
            // any entry propagates and faults the task.
            sources.AsParallel().ForAll(delegate(KeyValuePair<DataId, string> keyValuePair)
            {
                // Create the DataSet Id
                string symbol = keyValuePair.Key.Symbol;
                DataPeriod dataPeriod = keyValuePair.Key.Period;

                // Entries for symbols the data source has no instrument properties for are skipped
                // without a message or a progress step.
                if (!dataSource.InstrumentProperties.Keys.Contains<string>(symbol))
                    return;

                // Download the compressed data.
                OperationResult<byte[]> operationResult = webService.DownloadData(keyValuePair.Value);

                // Success.
                if (operationResult.Success && operationResult.Result != null)
                {
                    byte[] array = operationResult.Result;

                    // An empty download counts as an error for that entry only; other entries
                    // continue.
                    if (array.Length == 0)
                    {
                        // Show the empty result message.
                        string message = string.Format(Language("Error! Empty {0} {1} data."), symbol, dataPeriod);
                        OnImportMessageShown(new TextMessageEventArgs(message));
                        return;
                    }
                    // Decompress the uploaded data in the memory.
                    using (var ms = new MemoryStream(array))
                    {
                        // The downloaded bytes are decompressed in memory; both streams are
                        // disposed once the derived sets are saved.
                        using (var decompressedStream = new ZipLzma().Unzip(ms))
                        {
                            var lightBars = this.dataFeedHelper.DeserializeLightBars(decompressedStream).ToArray();
                            // Conversion uses the settings at the moment each entry is processed,
                            // and the converted bars feed every derived period below.
                            var ltfBars = this.Settings.IsChangeTimeZone
                                ? this.dataFeedHelper.ConvertTimeZone(lightBars, this.Settings.TimeZoneId)
                                : lightBars;
                            var dataId = new DataId(dataSource.DataSourceName, symbol, dataPeriod);
                            var dataSet = this.dataFeedHelper.GetDataSetFromLightBars(dataSource, dataId, ltfBars);
                            SaveDataSet(dataSet, path);

                            // Generate and Save DataSets
                            if (dataPeriod == DataPeriod.H1)
                            {
                                // H4
                                dataPeriod = DataPeriod.H4;
                                ltfBars = this.dataFeedHelper.GenerateLtfBars(ltfBars, 240);
                                dataId = new DataId(dataSource.DataSourceName, symbol, dataPeriod);
                                dataSet = this.dataFeedHelper.GetDataSetFromLightBars(dataSource, dataId, ltfBars);
                                SaveDataSet(dataSet, path);
                                // D1
                                dataPeriod = DataPeriod.D1;
                                ltfBars = this.dataFeedHelper.GenerateLtfBars(ltfBars, 1440);
                                dataId = new DataId(dataSource.DataSourceName, symbol, dataPeriod);
                                dataSet = this.dataFeedHelper.GetDataSetFromLightBars(dataSource, dataId, ltfBars);
                                SaveDataSet(dataSet, path);
                                // W1
                                dataPeriod = DataPeriod.W1;
                                ltfBars = this.dataFeedHelper.GenerateLtfBars(ltfBars, 10080);
                                dataId = new DataId(dataSource.DataSourceName, symbol, dataPeriod);
                                dataSet = this.dataFeedHelper.GetDataSetFromLightBars(dataSource, dataId, ltfBars);
                                SaveDataSet(dataSet, path);
                            }
                        }
                    }
                    // Skips the failure message, which is only for downloads that did not succeed
                    // or returned null.
                    return;
                }

                // Error.
                // Show the failed result message.
                string messageString = string.Format(Language("Error! Cannot load {0} {1} data: {2}."), symbol, dataPeriod, operationResult.ErrorMessage);
                // The message uses the download's own error text; no progress step is counted for
                // failed entries.
                OnImportMessageShown(new TextMessageEventArgs(messageString));
            });
        }

        /// <summary>
        /// Saves the DataSet
        /// </summary>
        private void SaveDataSet(IDataSet dataSet, string path)
        {
            // Save udpated DataSets
            string filePath = ioHelper.ExportCsvDataFile(dataSet, path);
            // The cache entry is stamped with the write time of the exported file read just after
            // the export.
            DateTime lastWriteTime = ioHelper.FileInfo(filePath).LastWriteTime;
            // The cache entry is keyed by the data set itself, so the cache and the CSV file
            // describe the same bars.
            dataCacheHelper.CacheData(dataSet, lastWriteTime);

            // Show message
            var text = string.Format(Language("Downloaded {0} {1}, bars: {2}, updated to: {3:yyyy-MM-dd HH:mm};"),
                dataSet.Symbol, dataSet.Period, dataSet.Bars, dataSet.Updated);
            var messageEvent = new TextMessageEventArgs(text);
            OnImportMessageShown(messageEvent);

            // Each saved data set, downloaded or derived, adds one progress step.
            IncreaseCounterAndShowProgress();
        }

        /// <summary>
        /// Gets a translation
        /// </summary>
        private string Language(string text)
        {
            // All user-facing texts are looked up in the "General" translation group, with the
            // English text as the key.
            return translationManager.T("General", text);
        }
        #endregion Help methods

        #region Auxiliary functions

        private void IncreaseCounterAndShowProgress()
        {
            // Only the increment is atomic; Progress is then computed from the shared counter,
            // e.g. 11 of 22 steps gives 50.
            Interlocked.Increment(ref this.counter);
            Progress = (int)(100.0 * counter / maxCount);
            // Clamping keeps the reported value within 0 to 100 even when more data sets are saved
            // than maxCount allows for.
            if (Progress < 0)
                Progress = 0;

            if (Progress > 100)
                Progress = 100;

            OnProgressChanged(new ProgressNumberEventArgs(Progress));
        }

        private void OnImportMessageShown(TextMessageEventArgs e)
        {
            // Every message is also appended to OutputLog, which DownloadDataSets clears at the
            // start of each run.
            OutputLog += e.Message + Environment.NewLine;
            // Copying the delegate to a local first means an unsubscribe after the null check
            // cannot make the call hit null.
            EventHandler<TextMessageEventArgs> eventHandler = MessageShown;
            if (eventHandler == null)
            {
                return;
            }
            eventHandler(this, e);
        }

        private void OnImportFinished()
        {
            EventHandler<EventArgs> eventHandler = ImportFinished;
            if (eventHandler == null)
            {
                return;
            }
            eventHandler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Protected virtual, so a subclass can change how progress is published.
        /// </summary>
        protected virtual void OnProgressChanged(ProgressNumberEventArgs e)
        {
            EventHandler<ProgressNumberEventArgs> eventHandler = ProgressChanged;
            if (eventHandler == null)
            {
                return;
            }
            eventHandler(this, e);
        }

        /// <summary>
        /// Method triggered when the task is completed
        /// </summary>
        private void TaskCompleted(Task task)
        {
            // Canceled and faulted are checked before IsCompleted because IsCompleted is also true
            // for those two final states.
            if (task.IsCanceled)
                OnImportMessageShown(new TextMessageEventArgs(Language("Data download canceled.")));
            else if (task.IsFaulted)
                OnImportMessageShown(new TextMessageEventArgs(Language("Data download failed.")));
            else if (task.IsCompleted)
                OnImportMessageShown(new TextMessageEventArgs(Language("Data download completed.")));
            else
                OnImportMessageShown(new TextMessageEventArgs("..."));

            // Start the next work.
            IsRunning = false;
            // IsRunning is cleared before ImportFinished is raised, so a handler can start a new
            // download right away.
            OnImportFinished();
        }
        #endregion Auxiliary functions

    }
}
