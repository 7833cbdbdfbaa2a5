/*
 * Converts every MetaTrader 4 .hst file in an input directory into a tab-separated text file on a
 * BackgroundWorker. InitializeImporter must run first, because every later step reads Settings; it
 * loads them and fills in default directories, and FinalizeImporter saves them back. The worker
 * checks both directories and converts the files one by one. ImportBinaryReader parses the header
 * and bar records and filters them by symbol and date range, and ConvertFromMT4History removes
 * empty outputs and trims long ones to the maximum bar count. Callers learn of progress, messages
 * and completion only through the events.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Media;
using System.Text;
using ForexStrategyBuilder.Core.Interfaces;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Events;
using ForexStrategyBuilder.Infrastructure.Interfaces;

namespace ForexStrategyBuilder.Core.DataImport
{
    /// <summary>
    /// Service "MT4History"
    /// </summary>
    public class MT4HistService : IMT4HistService
    {
        private const string SettingsFileName = "MT4HistSettings.json";

        /// <summary>
        /// Single worker reused for every import; its busy state backs IsWorking, and the import
        /// loops poll the cancellation that StopImport requests.
        /// </summary>
        private readonly BackgroundWorker backgroundWorker;
        private readonly IDirStructure dirStructure;
        private readonly IIoHelper ioHelper;
        private readonly ISettingsFileIo settingsFileIo;
        private readonly ITranslationManager translationManager;
        /// <summary>
        /// Null until InitializeImporter or the Settings setter assigns it; the worker dereferences
        /// it without a check.
        /// </summary>
        private MT4HistorySettings settings;

        /// <summary>
        /// Constructor
        /// </summary>
        public MT4HistService(IDirStructure dirStructure, IIoHelper ioHelper, ISettingsFileIo settingsFileIo,
                              ITranslationManager translationManager)
        {
            if (dirStructure == null)
                throw new ArgumentNullException("dirStructure");
            if (settingsFileIo == null)
                throw new ArgumentNullException("settingsFileIo");
            if (translationManager == null)
                throw new ArgumentNullException("translationManager");
            if (ioHelper == null)
                throw new ArgumentNullException("ioHelper");

            this.dirStructure = dirStructure;
            this.settingsFileIo = settingsFileIo;
            this.translationManager = translationManager;
            this.ioHelper = ioHelper;

            // Handlers are attached once here, so repeated StartImport calls reuse the same wiring
            // without piling up subscriptions.
            backgroundWorker = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
            backgroundWorker.DoWork += backgroundWorker_DoWork;
            backgroundWorker.RunWorkerCompleted += backgroundWorker_RunWorkerCompleted;
        }

        /// <summary>
        /// Settings property
        /// </summary>
        public MT4HistorySettings Settings
        {
            get { return settings; }
            set { settings = value; }
        }

        /// <summary>
        /// Flag indicating whether the import process is running
        /// </summary>
        public bool IsWorking
        {
            get { return backgroundWorker.IsBusy; }
        }
        
        /// <summary>
        /// Reads settings file
        /// </summary>
        public void InitializeImporter()
        {
            Settings = settingsFileIo.LoadJsonSystemFile<MT4HistorySettings>(SettingsFileName);

            // Empty directories fall back to an MT4History folder on the desktop for input and
            // under the data path for output; FinalizeImporter then persists these defaults.
            if (string.IsNullOrEmpty(Settings.InputDir))
                Settings.InputDir = Path.Combine(ioHelper.DesktopDirectory, "MT4History");
            if (string.IsNullOrEmpty(Settings.OutputDir))
                Settings.OutputDir = Path.Combine(dirStructure.PathData, "MT4History");
        }

        /// <summary>
        /// Starts import
        /// </summary>
        public void StartImport()
        {
            // Both progress values are reset before the worker starts so listeners do not show a
            // stale value from a previous run. RunWorkerAsync throws if the worker is still busy,
            // so callers should check IsWorking first.
            OnCurrentProgressChanged(new ProgressNumberEventArgs(0));
            OnTotalProgressChanged(new ProgressNumberEventArgs(0));
            backgroundWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Stops import
        /// </summary>
        public void StopImport()
        {
            // Only requests cancellation: the import stops at the next CancellationPending check,
            // between files or between bar records, and the completion handler still raises
            // ImportFinished.
            backgroundWorker.CancelAsync();
        }

        /// <summary>
        /// Saves settings file
        /// </summary>
        public void FinalizeImporter()
        {
            settingsFileIo.SaveJsonSystemFile(Settings, SettingsFileName);
        }

        // ----------------------------------------------------------------------------------------
        // BackgroundWorker
        // ----------------------------------------------------------------------------------------

        /// <summary>
        /// Import process
        /// </summary>
        private void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on a thread-pool thread, so MessageShown and the progress events raised from
            // here reach subscribers off the caller's thread.
            BackgroundWorker worker = sender as BackgroundWorker;
            if (worker == null) return;

            // Check directories
            if (!ioHelper.DirectoryExists(Settings.InputDir))
            {
                // A blank message separates the error from earlier output. Returning here leaves
                // e.Cancel false, so the completion handler still plays the sound and reports
                // completion.
                ShowMessage(string.Empty);
                ShowMessage(T("Directory doesn't exist: {0}"), Settings.InputDir);
                return;
            }

            if (!ioHelper.DirectoryExists(Settings.OutputDir))
            {
                ShowMessage(string.Empty);
                ShowMessage(T("Directory doesn't exist: {0}"), Settings.OutputDir);
                return;
            }

            // Importing
            List<MT4HistoryMeta> mt4Metas = GetMT4HistoryMetaList();
            if (mt4Metas == null || mt4Metas.Count == 0)
            {
                ShowMessage(string.Empty);
                ShowMessage(T("Cannot find data files in input directory!"));
                return;
            }

            ShowMessage(T("Start importing {0} data files."), mt4Metas.Count);
            // Kept as double so the percentage below divides without integer truncation until the
            // final cast; with 3 files, the first gives 100*1/3 = 33.3, reported as 33.
            double processedMetas = 0;
            foreach (MT4HistoryMeta mt4Meta in mt4Metas)
            {
                // Cancellation is checked before each file; a file already being converted also
                // polls it for each record.
                if (worker.CancellationPending)
                    break;

                ConvertFromMT4History(mt4Meta, worker);

                processedMetas++;
                int percentDone = (int) (100*processedMetas/mt4Metas.Count);
                if (percentDone < 0) percentDone = 0;
                if (percentDone > 100) percentDone = 100;
                OnTotalProgressChanged(new ProgressNumberEventArgs(percentDone));
            }
            // Marks the run as cancelled so RunWorkerCompleted can skip the completion sound and
            // message.
            e.Cancel = worker.CancellationPending;
        }

        /// <summary>
        /// RunWorkerCompleted event handler
        /// </summary>
        private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Cancelled runs skip the sound and completion message, but ImportFinished is raised
            // in both cases so listeners can reset their state.
            if (!e.Cancelled)
            {
                SystemSounds.Exclamation.Play();
                ShowMessage(string.Empty);
                ShowMessage(T("Import completed."));
            }
            ShowImportFinished();
        }

        /// <summary>
        /// Gets translation
        /// </summary>
        private string T(string text)
        {
            // Looks the text up in the Interface category of the translation manager; ShowMessage
            // then uses the result as a format string.
            return translationManager.T("Interface", text);
        }

        /// <summary>
        /// Gets a MT4HistoryMeta container
        /// </summary>
        private List<MT4HistoryMeta> GetMT4HistoryMetaList()
        {
            // Builds one meta object per .hst file, each pointing at the output directory; Symbol,
            // Period and FileTargetPath stay unset until ImportBinaryReader reads the file header.
            return ioHelper.DirectoryGetFiles(Settings.InputDir, "*.hst").Select(GetHistMeta).ToList();
        }

        /// <summary>
        /// Converts hst MT4 History to csv
        /// </summary>
        private void ConvertFromMT4History(MT4HistoryMeta mt4HistoryMeta, BackgroundWorker worker)
        {
            // Declared outside the try and filled through the ref parameter so the catch block can
            // close and delete a partly written output file.
            StreamWriter resultFile = null;
            try
            {
                using (FileStream fileStream = new FileStream(mt4HistoryMeta.FilePath, FileMode.Open, FileAccess.Read))
                using (BinaryReader binaryReader = new BinaryReader(fileStream, Encoding.ASCII))
                {
                    // A zero count means either the symbol was filtered out, leaving resultFile
                    // null, or no bar fell inside the date range, in which case the empty output
                    // file is closed and deleted.
                    int n = ImportBinaryReader(mt4HistoryMeta, worker, binaryReader, ref resultFile, fileStream);
                    if (n == 0)
                    {
                        if (resultFile != null)
                        {
                            resultFile.Close();
                            ioHelper.DeleteFile(mt4HistoryMeta.FileTargetPath);
                        }
                        return;
                    }
                    resultFile.Flush();
                    resultFile.Close();
                    OnCurrentProgressChanged(new ProgressNumberEventArgs(100));
                    ShowMessage("{0} {1} - bars: {2}", mt4HistoryMeta.Symbol, mt4HistoryMeta.Period, n);
                    // Trimming happens only after the writer is closed, by rereading the whole
                    // output and dropping its first lines, the earliest written; for example n =
                    // 120000 with MaxNumberOfBars = 100000 removes the first 20000 lines.
                    if (n <= Settings.MaxNumberOfBars)
                        return;
                    int binsToRemove = n - Settings.MaxNumberOfBars;
                    ShowMessage(T("Cutting out: {0} bars"), binsToRemove);
                    var fileContent = File.ReadAllLines(mt4HistoryMeta.FileTargetPath);
                    File.WriteAllLines(mt4HistoryMeta.FileTargetPath, fileContent.Skip(binsToRemove).ToArray());
                    ShowMessage(T("Remaining: {0} bars"), Settings.MaxNumberOfBars);
                }
            }
            catch (Exception exception)
            {
                // Exceptions are caught so one unreadable file does not stop the loop over the
                // remaining files; a partial output file is closed and removed.
                if (resultFile != null)
                {
                    resultFile.Close();
                    ioHelper.DeleteFile(mt4HistoryMeta.FileTargetPath);
                    ShowMessage(T("Error: {0}"), exception.Message);
                }
            }
        }

        /// <summary>
        /// Imports one file with historical data
        /// </summary>
        private int ImportBinaryReader(MT4HistoryMeta mt4HistoryMeta, BackgroundWorker worker, BinaryReader binaryReader, ref StreamWriter resultFile, FileStream fileStream)
        {
            int nBars = 0;

            // Header fields are read in file order even when discarded, because each read advances
            // the stream to the next field.
            binaryReader.ReadInt32(); // version 4xx - 401
            new string(binaryReader.ReadChars(64)).TrimEnd(new[] { '\0' }); // copyright info
            // Fixed-width text fields are padded with NUL characters, which are trimmed off.
            string symbol = new string(binaryReader.ReadChars(12)).TrimEnd(new[] { '\0' });
            // The header stores the bar period in minutes; for example 60 gives a one-hour
            // TimeSpan.
            TimeSpan period = TimeSpan.FromMinutes(binaryReader.ReadInt32());

            binaryReader.ReadInt32(); // timesign
            binaryReader.ReadInt32(); // last_sync
            binaryReader.ReadInt32(); // unused

            binaryReader.ReadBytes(13); // for version 4xx - not used currently

            // ReSharper disable UnusedVariable
            int bytesRead = 188; // just count it
            List<byte> unused = new List<byte>();
            // Consumes zero bytes that follow the fixed header fields, stopping at the first
            // non-zero byte or after 39 bytes, as bytesRead climbs from 188 to the 227 limit.
            while (binaryReader.PeekChar() == 0)
            {
                if (bytesRead >= 188 + 39)
                    break;

                bytesRead++;
                unused.Add(binaryReader.ReadByte());
            }
            // ReSharper restore UnusedVariable

            if (Settings.DataSourceSymbols != null && !Settings.DataSourceSymbols.Contains(symbol))
                return 0;

            // Only files that pass the symbol filter get their meta filled in and an output file
            // created.
            mt4HistoryMeta.Symbol = symbol;
            // The minute count is cast directly to the DataPeriod value, so 60 minutes becomes
            // (DataPeriod)60.
            mt4HistoryMeta.Period = (DataPeriod)(int)period.TotalMinutes;
            // The output name joins symbol and period minutes, e.g. EURUSD and 60 give
            // EURUSD60.csv in the target directory; FileMode.Create overwrites an existing file.
            mt4HistoryMeta.FileTargetPath = Path.Combine(mt4HistoryMeta.TargetDir,
                                                         symbol + period.TotalMinutes + ".csv");

            ShowMessage(string.Empty);
            ShowMessage(T("Importing: {0}"), Path.GetFileName(mt4HistoryMeta.FilePath));
            long fileLength = fileStream.Length;

            int n = 0;
            resultFile = new StreamWriter(new FileStream(mt4HistoryMeta.FileTargetPath, FileMode.Create));
            // Each pass consumes one 60-byte record: two 4-byte integers, four 8-byte prices, an
            // 8-byte volume, a 4-byte integer and another 8-byte integer.
            while (fileStream.Position < fileStream.Length - 1)
            {
                if (worker.CancellationPending)
                    break;

                int time = binaryReader.ReadInt32();
                binaryReader.ReadInt32(); // time_t in MT5
                double open = binaryReader.ReadDouble();
                double high = binaryReader.ReadDouble();
                double low = binaryReader.ReadDouble();
                double close = binaryReader.ReadDouble();
                int tickVolume = (int)binaryReader.ReadInt64();
                binaryReader.ReadInt32(); // int spread
                binaryReader.ReadInt64(); // long realVolume

                // Time counts seconds from the Unix epoch, so a value of 86400 lands exactly one
                // day after it.
                DateTime dateFromTimestamp = new DateTime(1970, 1, 1).AddSeconds(time);
                DateTime? date = dateFromTimestamp;

                // Both bounds are inclusive; bars outside the range are read but neither written
                // nor counted in n.
                if (date >= Settings.FromDate && date <= Settings.ToDate)
                {
                    n++;
                    resultFile.WriteLine("{0:yyyy-MM-dd\tHH:mm}\t{1}\t{2}\t{3}\t{4}\t{5}",
                                date, open, high, low, close, tickVolume);
                }

                // Show progress
                if ((int)Math.IEEERemainder(++nBars, 5000) == 0)
                {
                    // Reached on every 5000th record read, filtered or not, since nBars counts all
                    // records; the percentage comes from the stream position, e.g. 300000 of
                    // 1200000 bytes gives 25.
                    int percentDone = (int)((long)100 * fileStream.Position / fileLength);
                    if (percentDone < 0) percentDone = 0;
                    if (percentDone > 100) percentDone = 100;
                    OnCurrentProgressChanged(new ProgressNumberEventArgs(percentDone));
                }
            }
            // Returns only the count of bars written, which the caller compares with
            // MaxNumberOfBars.
            return n;
        }

        /// <summary>
        /// Shows message
        /// </summary>
        private void ShowMessage(string message, params object[] args)
        {
            // Every message goes through string.Format, so callers pass format strings with
            // numbered placeholders.
            OnMessageShown(new TextMessageEventArgs(string.Format(message, args)));
        }

        // ----------------------------------------------------------------------------------------
        // Events
        // ----------------------------------------------------------------------------------------

        #region Events

        /// <summary>
        /// Occurs when a message is displayed
        /// </summary>
        public event EventHandler<TextMessageEventArgs> MessageShown;


        /// <summary>
        /// Occurs when an import is completed
        /// </summary>
        public event EventHandler<EventArgs> ImportFinished;

        /// <summary>
        /// Raises the "MessageShown" event.
        /// </summary>
        private void OnMessageShown(TextMessageEventArgs e)
        {
            EventHandler<TextMessageEventArgs> handler = MessageShown;
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Raises the "ImportFinished" event.
        /// </summary>
        private void ShowImportFinished()
        {
            EventHandler<EventArgs> handler = ImportFinished;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Occurs when the current progress changes.
        /// </summary>
        public event EventHandler<ProgressNumberEventArgs> CurrentProgressChanged;

        /// <summary>
        /// Raises the "CurrentProgressChanged" event.
        /// </summary>
        protected virtual void OnCurrentProgressChanged(ProgressNumberEventArgs e)
        {
            EventHandler<ProgressNumberEventArgs> handler = CurrentProgressChanged;
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Occurs when the total progress changes.
        /// </summary>
        public event EventHandler<ProgressNumberEventArgs> TotalProgressChanged;

        /// <summary>
        /// Raises the "TotalProgressChanged" event.
        /// </summary>
        protected virtual void OnTotalProgressChanged(ProgressNumberEventArgs e)
        {
            EventHandler<ProgressNumberEventArgs> handler = TotalProgressChanged;
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Gets a History container
        /// </summary>
        private MT4HistoryMeta GetHistMeta(string x)
        {
            return new MT4HistoryMeta(x, Settings.OutputDir);
        }

        #endregion
    }
}
