/*
 * Imports JForex CSV exports from the input directory into the program's data directory on a
 * BackgroundWorker, so the conversion runs off the caller's thread. InitializeImporter loads the
 * settings and fills in default directories, StartImport resets progress and runs the worker, and
 * FinalizeImporter saves the settings back. The worker collects per-file metadata into
 * jForexFilesMeta, then sends bar files (Period > 0) to a tab-separated text writer and tick files
 * (Period == 0) to a binary writer that groups ticks by minute. Messages and progress are raised
 * as events from the worker thread, and ImportFinished follows from RunWorkerCompleted.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Media;
using ForexStrategyBuilder.Core.Interfaces;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Events;
using ForexStrategyBuilder.Infrastructure.Interfaces;

namespace ForexStrategyBuilder.Core.DataImport
{
    public class JForexService : IJForexService
    {
        private const string SETTINGS_FILE_NAME = "JForexSettings.json";   // Settings file name
        /// <summary>
        /// Tolerance for treating two prices as equal; used for flat-bar skipping, duplicate-tick
        /// filtering and Simplify.
        /// </summary>
        private const double minimalDifference = 0.000001;

        private readonly BackgroundWorker backgroundWorker;
        private readonly IDirStructure dirStructure;
        private readonly IIoHelper ioHelper;
        private readonly ISettingsFileIo settingsFileIo;
        private readonly ITranslationManager translationManager;
        /// <summary>
        /// Cleared and refilled by GetDataSets at the start of every worker run, so repeated
        /// imports don't accumulate files.
        /// </summary>
        private readonly List<JForexFileMeta> jForexFilesMeta = new List<JForexFileMeta>();        // Meta info for all Data Files
        /// <summary>
        /// Reset by StartImport and incremented once per processed file by the two converters.
        /// </summary>
        private int totalFihishedFiles; // Total finished files
        private JForexSettings jforexSettings;

        public JForexService(IDirStructure dirStructure, IIoHelper ioHelper,
            ISettingsFileIo settingsFileIo, ITranslationManager translationManager)
        {
            if (dirStructure == null) throw new ArgumentNullException("dirStructure");
            if (settingsFileIo == null) throw new ArgumentNullException("settingsFileIo");
            if (translationManager == null) throw new ArgumentNullException("translationManager");
            if (ioHelper == null) throw new ArgumentNullException("ioHelper");

            this.dirStructure = dirStructure;
            this.settingsFileIo = settingsFileIo;
            this.translationManager = translationManager;
            this.ioHelper = ioHelper;

            // Cancellation support is what lets StopImport work: the loops in DoWork and both
            // converters poll CancellationPending between lines and files.
            backgroundWorker = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
            backgroundWorker.DoWork += backgroundWorker_DoWork;
            backgroundWorker.RunWorkerCompleted += backgroundWorker_RunWorkerCompleted;
        }

        public JForexSettings Settings
        {
            get { return jforexSettings; }
            set { jforexSettings = value; }
        }

        public bool IsWorking
        {
            get { return backgroundWorker.IsBusy; }
        }

        /// <summary>
        /// Initializes an importer.
        /// </summary>
        public void InitializeImporter()
        {
            // Settings are replaced wholesale here, so any Settings object assigned before this
            // call is discarded.
            Settings = settingsFileIo.LoadJsonSystemFile<JForexSettings>(SETTINGS_FILE_NAME);

            // Defaults apply only when a directory is empty, so directories saved in the settings
            // file are kept across sessions.
            if (string.IsNullOrEmpty(Settings.InputDir))
                Settings.InputDir = Path.Combine(ioHelper.DesktopDirectory, "JForex");
            if (string.IsNullOrEmpty(Settings.OutputDir))
                Settings.OutputDir = Path.Combine(dirStructure.PathData, "JForex");
        }

        /// <summary>
        /// Starts the import.
        /// </summary>
        public void StartImport()
        {
            // Progress is reset before the worker starts so listeners don't show values from a
            // previous run.
            totalFihishedFiles = 0;
            OnCurrentProgressChanged(new ProgressNumberEventArgs(0));
            OnTotalProgressChanged(new ProgressNumberEventArgs(0));
            // RunWorkerAsync throws InvalidOperationException if the worker is still busy; callers
            // can check IsWorking first.
            backgroundWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Stops the  import.
        /// </summary>
        public void StopImport()
        {
            // CancelAsync only sets a flag; the current file stops at its next line check and
            // DoWork then sets e.Cancel.
            backgroundWorker.CancelAsync();
        }

        /// <summary>
        /// Finalizes the importer.
        /// </summary>
        public void FinalizeImporter()
        {
            settingsFileIo.SaveJsonSystemFile(Settings, SETTINGS_FILE_NAME);
        }

        /// <summary>
        /// Message shown event.
        /// </summary>
        public event EventHandler<TextMessageEventArgs> MessageShown;

        /// <summary>
        /// Finished import event.
        /// </summary>
        public event EventHandler<EventArgs> ImportFinished;

        /// <summary>
        /// Current progress changed event.
        /// </summary>
        public event EventHandler<ProgressNumberEventArgs> CurrentProgressChanged;

        /// <summary>
        /// Total progress changed event.
        /// </summary>
        public event EventHandler<ProgressNumberEventArgs> TotalProgressChanged;

        /// <summary>
        /// Imports the JForex data files.
        /// </summary>
        private void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            var worker = sender as BackgroundWorker;
            if (worker == null) return;

            jForexFilesMeta.Clear();
            GetDataSets();

            // GetDataSets has already reported why the list is empty, so this returns silently;
            // the run is not marked cancelled, so the completion message still appears.
            if (jForexFilesMeta == null || jForexFilesMeta.Count == 0) return;

            OnMessageShown(Translate("Start importing {0} data files."), jForexFilesMeta.Count);

            // The output directory is checked only after listing inputs, so the file-count message
            // is shown even when the output directory is missing.
            if (!ioHelper.DirectoryExists(Settings.OutputDir))
            {
                OnMessageShown("");
                OnMessageShown(Translate("Directory doesn't exist: {0}"), Settings.OutputDir);
                return;
            }

            double progress = 0;
            foreach (var jFile in jForexFilesMeta)
            {
                if (worker.CancellationPending) break;

                OnMessageShown(string.Empty);
                OnMessageShown(Translate("Importing: {0}"), Path.GetFileName(jFile.FilePath));

                // A negative period matches neither branch and the file is skipped, though it
                // still counts toward total progress.
                if (jFile.Period > 0)
                    ConvertCandleToBinary(jFile, worker);

                if (worker.CancellationPending) break;

                if (jFile.Period == 0)
                    ConvertTickToBinary(jFile, worker);

                ++progress;
                // Overall progress counts files, not bytes: with 3 files, after the second,
                // 100*2/3 gives 66.
                var percentage = (int) (100.0*progress/jForexFilesMeta.Count);
                if (percentage < 0) percentage = 0;
                if (percentage > 100) percentage = 100;
                OnTotalProgressChanged(new ProgressNumberEventArgs(percentage));
            }
            // Setting e.Cancel makes RunWorkerCompleted see e.Cancelled, which suppresses the
            // sound and completion message.
            e.Cancel = worker.CancellationPending;
        }

        /// <summary>
        /// Import process is completed.
        /// </summary>
        private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (!e.Cancelled)
            {
                SystemSounds.Exclamation.Play();
                OnMessageShown(string.Empty);
                OnMessageShown(Translate("Import completed."));
            }

            OnImportFinished();
        }

        /// <summary>
        /// Gets all dataset with meta info.
        /// </summary>
        private void GetDataSets()
        {
            if (!ioHelper.DirectoryExists(Settings.InputDir))
            {
                OnMessageShown(Translate("Directory doesn't exist: {0}"), Settings.InputDir);
                return;
            }

            string[] files = ioHelper.DirectoryGetFiles(Settings.InputDir);
            if (files == null || files.Length == 0)
            {
                OnMessageShown(Translate("Cannot find data files in input directory!"));
                return;
            }

            foreach (string file in files)
            {
                // The comparison is case-sensitive, so a file ending in ".CSV" is skipped.
                if (Path.GetExtension(file) != ".csv") continue;
                // Only files whose metadata reports IsCorrect are kept; the target path is built
                // from the current output directory.
                var jForexFileMeta = new JForexFileMeta(file, Settings.OutputDir);
                if (jForexFileMeta.IsCorrect)
                    jForexFilesMeta.Add(jForexFileMeta);
            }

            if (jForexFilesMeta == null || jForexFilesMeta.Count == 0)
                OnMessageShown("Cannot find JForex files in input directory!");
        }

        /// <summary>
        /// Converts Bar data and saves it to a tab-separated text file
        /// </summary>
        private void ConvertCandleToBinary(JForexFileMeta jforexFileMeta, BackgroundWorker backgroundWorker)
        {
            // Despite the name, bars are written as tab-separated text, one line per bar.
            StreamWriter streamWriter;
            try
            {
                // FileMode.Create truncates an existing target file. If opening fails the method
                // returns before the finished-file counter is incremented.
                streamWriter = new StreamWriter(new FileStream(jforexFileMeta.FileTargetPath, FileMode.Create));
            }
            catch (Exception exception)
            {
                OnMessageShown(exception.Message);
                return;
            }

            try
            {
                int tot = 0; // Total bars

                // The '#' values mean "not detected yet"; delimiter and time format are detected
                // from the first data line and reused for the rest of the file.
                string timeFormat = "#";
                char delimetersChar = '#';
                using (FileStream fileStream = File.Open(jforexFileMeta.FilePath, FileMode.Open, FileAccess.Read,
                    FileShare.ReadWrite))
                using (BufferedStream bufferedStream = new BufferedStream(fileStream))
                using (var sr = new StreamReader(bufferedStream))
                {
                    // Length is taken once and used as the denominator for the per-file progress
                    // percentage.
                    long length = fileStream.Length;
                    while (!sr.EndOfStream)
                    {
                        if (backgroundWorker.CancellationPending) break;

                        string str = sr.ReadLine();
// Skip comments and header
                        if (str == null || str.StartsWith("Time")) continue;

// Default delimeter is ';' or ','
                        if (delimetersChar == '#')
                            delimetersChar = DetectDelimiters(str);
                        string[] ss = str.Split(delimetersChar);

// If date and time are given together use ss[0] as a datetime.
// If they are given separatly make a concatenated string of date and time
                        string openTimeText = ss.Length == 6 ? ss[0] : (ss[0] + " " + ss[1]);

// Default time format is "yyyy.MM.dd HH:mm" or similar
                        if (timeFormat == "#")
                            timeFormat = DetectFormat(openTimeText);

                        // Six fields mean combined date-time plus OHLCV; otherwise date and time
                        // are the first two fields. For "2013.01.02
                        // 00:00:00.000,1.3,1.31,1.29,1.305,120.5" the space split gives 2 parts,
                        // the comma split 6, and the time text becomes "2013.01.02 00:00" with
                        // format "yyyy.MM.dd HH:mm".
                        DateTime barPeriodTime = GetDateTime(openTimeText, timeFormat);
                        // Prices are read counting back from the end, so the OHLCV fields are
                        // always the last five regardless of how the time was split.
                        double open = ParseDouble(ss[ss.Length - 5]);
                        double high = ParseDouble(ss[ss.Length - 4]);
                        double low = ParseDouble(ss[ss.Length - 3]);
                        double close = ParseDouble(ss[ss.Length - 2]);
                        // Volume is parsed as a double and truncated, so "120.5" becomes 120.
                        int vol = (int) ParseDouble(ss[ss.Length - 1]);

// Skip the bar with equal prices.
                        if (Math.Abs(open - high) < minimalDifference && Math.Abs(open - low) < minimalDifference &&
                            Math.Abs(open - close) < minimalDifference) continue;

                        ++tot;
                        // Output looks like "2013-01-02<tab>00:00<tab>1.3<tab>...", with prices
                        // formatted in the current culture.
                        streamWriter.WriteLine("{0:yyyy-MM-dd\tHH:mm}\t{1}\t{2}\t{3}\t{4}\t{5}",
                            barPeriodTime, open, high, low, close, vol);

                        // IEEERemainder is zero only at multiples of 5000, so progress is reported
                        // every 5000 written bars; Position counts bytes already buffered, so the
                        // percentage can run ahead of the parsed line.
                        if ((int) Math.IEEERemainder(tot, 5000) != 0) continue;
                        int percentage = (int) (100L*fileStream.Position/length);
                        if (percentage < 0) percentage = 0;
                        if (percentage > 100) percentage = 100;
                        OnCurrentProgressChanged(new ProgressNumberEventArgs(percentage));
                    }
                }
                // On cancellation the loop exits here too, so the bars written so far are kept and
                // reported.
                streamWriter.Flush();
                streamWriter.Close();
                OnCurrentProgressChanged(new ProgressNumberEventArgs(100));
                OnMessageShown("{0} {1} - bars: {2}", jforexFileMeta.Symbol, jforexFileMeta.Period, tot);

                // Trimming drops the first n lines and keeps the last MaxNumberOfBars, i.e. the
                // latest bars when the input is oldest first: with 120000 bars and a limit of
                // 100000, the first 20000 lines are removed. The whole file is read into memory to
                // do this.
                if (tot > Settings.MaxNumberOfBars)
                {
                    int n = tot - Settings.MaxNumberOfBars;
                    OnMessageShown(Translate("Cutting out: {0} bars"), n);

                    var lines = File.ReadAllLines(jforexFileMeta.FileTargetPath);
                    File.WriteAllLines(jforexFileMeta.FileTargetPath, lines.Skip(n).ToArray());

                    OnMessageShown(Translate("Remaining: {0} bars"), Settings.MaxNumberOfBars);
                }
            }

            catch (Exception woof)
            {
                // Any parse or I/O error aborts this file, closes the writer and deletes the
                // partial output.
                streamWriter.Close();
                OnMessageShown(Translate("Error: {0}"), woof.Message);

                ioHelper.DeleteFile(jforexFileMeta.FileTargetPath);
            }

            ++totalFihishedFiles;
        }

        /// <summary>
        /// Shows a message.
        /// </summary>
        /// <param name="message">Message.</param>
        /// <param name="param">Format arguments.</param>
        private void OnMessageShown(string message, params object[] param)
        {
            // Every message goes through String.Format, so literal braces in a message would have
            // to be doubled.
            OnMessageShown(new TextMessageEventArgs(String.Format(message, param)));
        }

        // Determines the data delimiter char
        private char DetectDelimiters(string inputString)
        {
            // Candidates are tried in order and the first that splits the line into five or more
            // fields wins; space comes first, so space-separated data is preferred over
            // comma-separated data.
            char[] delimetersChar = {' ', ',', ';', '.', '/'};
            for (int i = 0; i < delimetersChar.Length; i++)
            {
                char delimeterChar = delimetersChar[i];
                if (inputString.Split(delimeterChar).Length > 4)
                    return delimeterChar;
            }
// Return default if nothing is detected
            return ',';
        }

        // Determines the time format
        private string DetectFormat(string openTimeText)
        {
            // Everything from the last colon on is removed before matching, so "00:00:00.000"
            // leaves "00:00"; the text must contain a colon or Remove throws.
            string separatedTimeAndDate = openTimeText.Remove(openTimeText.LastIndexOf(':'));
            string[] formatsArray = {"yyyy.MM.dd HH:mm", "yyyy-MM-dd HH:mm", "yyyy/MM/dd HH:mm", "dd.MM.yyyy HH:mm",
                                        "dd-MM-yyyy HH:mm", "dd/MM/yyyy HH:mm"};
            // The first format that parses exactly wins; the default returned below may not match,
            // in which case GetDateTime later throws and the converter's catch ends the file.
            for (int i = 0; i < formatsArray.Length; i++)
            {
                string format = formatsArray[i];
                IFormatProvider ci = CultureInfo.InvariantCulture;
                DateTime dateTime;
                if (DateTime.TryParseExact(separatedTimeAndDate, format, ci, DateTimeStyles.None, out dateTime))
                    return format;
            }
// Return default if nothing is detected
            return "yyyy.MM.dd HH:mm";
        }

        /// <summary>
        /// Reorder Tick data to 1Min data and save to binary file
        /// </summary>
        private void ConvertTickToBinary(JForexFileMeta jforexFileMeta, BackgroundWorker backgroundWorker)
        {
            // Each minute of ticks becomes one binary record; weekend minutes, per the settings,
            // are dropped.
            BinaryWriter binaryWriter;
            try
            {
                binaryWriter = new BinaryWriter(new FileStream(jforexFileMeta.FileTargetPath, FileMode.Create));
            }
            catch (Exception exception)
            {
                OnMessageShown(exception.Message);
                return;
            }

            try
            {
                string timeFormat = "#";
                char delimiterChar = '#';
                // tot starts at 1 and tickCount at 0 so progress reporting avoids tot being zero at the
                // start; both are decremented before the summary message.
                int tot = 1;
                int tickCount = 0;
                // MinValue together with nt = 0 guarantees the first tick always opens a new
                // minute.
                DateTime barPeriodTime = DateTime.MinValue;
                int nt = 0;
                var ticks = new List<double>();

                using (FileStream fileStream = File.Open(jforexFileMeta.FilePath, FileMode.Open, FileAccess.Read,
                    FileShare.ReadWrite))
                using (BufferedStream bufferedStream = new BufferedStream(fileStream))
                using (var sr = new StreamReader(bufferedStream))
                {
                    long length = fileStream.Length;
                    while (!sr.EndOfStream)
                    {
                        if (backgroundWorker.CancellationPending) break;

                        string str = sr.ReadLine();
// Skip comments and header
                        if (str == null || str.StartsWith("Time")) continue;
// Default delimeter is ';' or ','
                        if (delimiterChar == '#')
                            delimiterChar = DetectDelimiters(str);
                        string[] ss = str.Split(delimiterChar);

// Default time format is "yyyy.MM.dd HH:mm:ss:FFF" or similar
                        if (timeFormat == "#")
                            timeFormat = DetectFormat(ss[0] + " " + ss[1]);

                        DateTime time = GetDateTime(ss[0] + " " + ss[1], timeFormat);
                        // Seconds and milliseconds are cut off so all ticks of one minute share
                        // the same key.
                        var t = new DateTime(time.Year, time.Month, time.Day, time.Hour, time.Minute, 0);
                        double price = ParseDouble(ss[2]);

// Tick inside the current minute bar
                        if (t == barPeriodTime && nt != 0)
                        {
                            // Every tick counts toward nt, but a price is stored only when it
                            // differs from the last stored one.
                            if (ticks.Count > 0 && Math.Abs(price - ticks[ticks.Count - 1]) > minimalDifference)
                                ticks.Add(price);
                        }
                        else
                        {
                            // The finished minute is written only when the new tick belongs to a
                            // different minute.
                            if (nt > 0 && !IsWeekEnd(barPeriodTime))
                            {
                                Simplify(ticks);
                                WriteTicksStream(binaryWriter, barPeriodTime, nt, ticks);
                                ++tot;
                            }

                            barPeriodTime = t;
                            nt = 0;
                            ticks.Clear();
                            ticks.Add(price);
                        }

                        ++nt;
                        ++tickCount;

                        // Progress keys on bars written, not ticks read, so it can fire for
                        // several ticks while the bar count sits at a multiple of 5000.
                        if ((int) Math.IEEERemainder(tot, 5000) != 0) continue;
                        int percentage = (int) (100L*fileStream.Position/length);
                        if (percentage < 0) percentage = 0;
                        if (percentage > 100) percentage = 100;
                        OnCurrentProgressChanged(new ProgressNumberEventArgs(percentage));
                    }

                    // The last minute never sees a following tick, so it is flushed here after the
                    // loop.
                    if (nt > 0 && !IsWeekEnd(barPeriodTime))
                    {
                        Simplify(ticks);
                        WriteTicksStream(binaryWriter, barPeriodTime, nt, ticks);
                        ++tot;
                    }
                }
                binaryWriter.Flush();
                binaryWriter.Close();
                OnCurrentProgressChanged(new ProgressNumberEventArgs(100));
                --tickCount;
                --tot;
                OnMessageShown("{0} Ticks - ticks: {1} - 1M bars: {2}", jforexFileMeta.Symbol, tickCount, tot);

                // Unlike the bar conversion, only a successful conversion is counted.
                ++totalFihishedFiles;
            }

            catch (Exception exception)
            {
                // The partial binary file is left in place on error, whereas bar conversion
                // deletes its output.
                binaryWriter.Close();
                OnMessageShown(exception.Message);
            }
        }

        private string Translate(string text)
        {
            // All texts are looked up in the "Interface" translation category.
            return translationManager.T("Interface", text);
        }

        // Convert string to DateTime according to format
        private DateTime GetDateTime(string value, string format)
        {
            IFormatProvider ci = CultureInfo.InvariantCulture;
            // Parsing uses the invariant culture and drops everything from the last colon on,
            // matching DetectFormat; ParseExact throws FormatException on a mismatch.
            string separatedTimeAndDate = value.Remove(value.LastIndexOf(':'));
            return DateTime.ParseExact(separatedTimeAndDate, format, ci);
        }

// Determines weekend
        private bool IsWeekEnd(DateTime dateTime)
        {
            // The week is closed from Friday at FridayCloseHour through Saturday to Sunday before
            // SundayOpenHour; with a close hour of 22, Friday 21:59 is kept and 22:00 is dropped.
            // Hours are compared as parsed, without time zone conversion.
            return (dateTime.DayOfWeek == DayOfWeek.Friday && dateTime.Hour >= Settings.FridayCloseHour
                    || dateTime.DayOfWeek == DayOfWeek.Saturday ||
                    (dateTime.DayOfWeek == DayOfWeek.Sunday && dateTime.Hour < Settings.SundayOpenHour));
        }

// Removes unnecessary data points from an array
        private void Simplify(List<double> ticks)
        {
            // Keeps only turning points: the middle of any strictly rising or falling run is
            // replaced by the next price. Lists under three prices are left unchanged.
            int n = ticks.Count;
            if (n < 3) return;
            var newTicks = new List<double>(n - 1) {ticks[0], ticks[1]};
            int k = 1;
            bool reduced = false;
            for (int i = 2; i < n; i++)
            {
                double pr = ticks[i];
                // Trace [1.0, 1.1, 1.2, 1.15]: 1.2 continues the rise and replaces 1.1, giving
                // [1.0, 1.2]; 1.15 reverses and is appended, giving [1.0, 1.2, 1.15].
                if ((newTicks[k - 1] < newTicks[k] - minimalDifference && newTicks[k] < pr + minimalDifference) ||
                    (newTicks[k - 1] > newTicks[k] + minimalDifference && newTicks[k] > pr - minimalDifference))
                {
                    newTicks[k] = pr;
                    reduced = true;
                }
                else
                {
                    newTicks.Add(pr);
                    k++;
                }
            }
            // The caller's list is replaced only when a point was dropped.
            if (reduced)
            {
                ticks.Clear();
                ticks.AddRange(newTicks);
            }
        }

// Write ticks to binary file
        private void WriteTicksStream(BinaryWriter binaryWriter, DateTime barPeriodTime, int nt, List<double> ticks)
        {
            // Record layout: Int64 from DateTime.ToBinary, Int32 raw tick count, Int32 stored
            // price count, then that many doubles, all little-endian; three prices take 8+4+4+24 =
            // 40 bytes. An empty list writes nothing.
            int n = ticks.Count;
            if (n < 1) return;
            binaryWriter.Write(barPeriodTime.ToBinary());
            binaryWriter.Write(nt);
            binaryWriter.Write(n);
            foreach (var t in ticks)
                binaryWriter.Write(t);
        }

// Double.Parse with recognizing the decimal separator
        private double ParseDouble(string value)
        {
            // When the text lacks the current culture's decimal separator, both '.' and ',' are
            // replaced with it, so "1.3050" parses under a comma culture as well.
            string sep = NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;
            if (!value.Contains(sep))
            {
                value = value.Replace(".", sep);
                value = value.Replace(",", sep);
            }
            return Double.Parse(value);
        }

        /// <summary>
        /// Raises the message-shown event.
        /// </summary>
        /// <param name="textMessageEventArgs">The <see cref="TextMessageEventArgs" /> instance containing the event data.</param>
        private void OnMessageShown(TextMessageEventArgs textMessageEventArgs)
        {
            // Copying the delegate to a local before the null check keeps a handler that
            // unsubscribes concurrently from causing a null call.
            EventHandler<TextMessageEventArgs> handler = MessageShown;
            if (handler != null) handler(this, textMessageEventArgs);
        }

        /// <summary>
        /// Raises the ImportFinished event.
        /// </summary>
        private void OnImportFinished()
        {
            EventHandler<EventArgs> handler = ImportFinished;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Protected virtual so a derived class can intercept progress reports; it uses the same
        /// local-copy pattern as the other raisers.
        /// </summary>
        protected virtual void OnCurrentProgressChanged(ProgressNumberEventArgs e)
        {
            EventHandler<ProgressNumberEventArgs> handler = CurrentProgressChanged;
            if (handler != null) handler(this, e);
        }

        protected virtual void OnTotalProgressChanged(ProgressNumberEventArgs e)
        {
            EventHandler<ProgressNumberEventArgs> handler = TotalProgressChanged;
            if (handler != null) handler(this, e);
        }
    }
}
