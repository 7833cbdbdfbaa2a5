using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Text;
using System.Threading;
using ForexStrategyBuilder.Core;
using ForexStrategyBuilder.Core.DataImport;
using ForexStrategyBuilder.Core.Helpers;
using ForexStrategyBuilder.Core.HistData;
using ForexStrategyBuilder.Core.Setup;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using Xunit;

namespace ForexStrategyBuilder.Tests.Core
{
    /// <summary>
    /// Market data: importing, loading and filtering bar files, data sources and symbols, and the
    /// data download against the local stand-in server. User folders sit in a temporary root.
    /// </summary>
    public class MarketDataTests : IDisposable
    {
        private readonly string root;
        private readonly string previousDirectory;
        private readonly Logger logger = new Logger();
        private readonly IoHelper ioHelper = new IoHelper();
        private readonly Settings settings = new Settings();
        private readonly DirectoryStructure dirStructure;
        private readonly SettingsFileIo settingsFileIo;
        private readonly TranslationManager translationManager;
        private readonly DataCacheHelper cacheHelper;

        public MarketDataTests()
        {
            root = Path.Combine(Path.GetTempPath(), "fsb-tests-" + Guid.NewGuid().ToString("N"));
            string current = Path.Combine(root, "Program", "bin");
            Directory.CreateDirectory(current);
            previousDirectory = Environment.CurrentDirectory;
            Environment.CurrentDirectory = current;

            dirStructure = new DirectoryStructure();
            dirStructure.DeployDirectories();
            settingsFileIo = new SettingsFileIo(dirStructure, logger, ioHelper);
            translationManager = new TranslationManager(dirStructure, ioHelper, logger);
            cacheHelper = new DataCacheHelper(ioHelper, logger, dirStructure);
            cacheHelper.LoadSettings();
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = previousDirectory;
            Directory.Delete(root, true);
        }

        [Fact]
        public void Mt4HistoryFileImportedThenLoadedGivesTheSameBars()
        {
            List<Bar> bars = MakeBars(40, DataPeriod.H1, 1.1);
            string input = Folder("MT4 input");
            using (var writer = new BinaryWriter(File.Create(Path.Combine(input, "EURUSD60.hst"))))
            {
                writer.Write(401);
                writer.Write(new byte[64]);
                writer.Write(Encoding.ASCII.GetBytes("EURUSD".PadRight(12, '\0')));
                writer.Write(60);
                writer.Write(5);
                writer.Write(new byte[60]);
                foreach (Bar bar in bars)
                {
                    writer.Write((long) (bar.Time - new DateTime(1970, 1, 1)).TotalSeconds);
                    writer.Write(bar.Open);
                    writer.Write(bar.High);
                    writer.Write(bar.Low);
                    writer.Write(bar.Close);
                    writer.Write((long) bar.Volume);
                    writer.Write(0);
                    writer.Write(0L);
                }
            }

            var service = new MT4HistService(dirStructure, ioHelper, settingsFileIo, translationManager);
            service.InitializeImporter();
            service.Settings.InputDir = input;
            service.Settings.OutputDir = Folder("MT4 output");
            service.Settings.FromDate = new DateTime(2019, 1, 1);
            service.Settings.ToDate = new DateTime(2021, 1, 1);
            RunToEnd(h => service.ImportFinished += h, service.StartImport);

            AssertSameBars(bars, Load(Path.Combine(service.Settings.OutputDir, "EURUSD60.csv"), DataPeriod.H1));
        }

        [Fact]
        public void JForexCsvImportedThenLoadedGivesTheSameBars()
        {
            List<Bar> bars = MakeBars(40, DataPeriod.M15, 1.3);
            string input = Folder("JForex input");
            var csv = new StringBuilder("Time (UTC),Open,High,Low,Close,Volume\r\n");
            foreach (Bar bar in bars)
                csv.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "{0:dd.MM.yyyy HH:mm:ss.fff},{1},{2},{3},{4},{5}.25\r\n",
                    bar.Time, bar.Open, bar.High, bar.Low, bar.Close, bar.Volume);
            File.WriteAllText(Path.Combine(input, "EURUSD_Candlestick_15_M_BID_06.01.2020-07.01.2020.csv"), csv.ToString());

            var service = new JForexService(dirStructure, ioHelper, settingsFileIo, translationManager);
            service.InitializeImporter();
            service.Settings.InputDir = input;
            service.Settings.OutputDir = Folder("JForex output");
            RunToEnd(h => service.ImportFinished += h, service.StartImport);

            AssertSameBars(bars, Load(Path.Combine(service.Settings.OutputDir, "EURUSD15.csv"), DataPeriod.M15));
        }

        [Fact]
        public void LoadingDropsTheBarsOutsideTheDataHorizon()
        {
            List<Bar> bars = MakeBars(100, DataPeriod.H1, 1.2);
            string path = Path.Combine(Folder("Data"), "EURUSD60.csv");
            File.WriteAllText(path, ToDataSet(bars).ToCsvString());
            DataParams dataParams = Params(path, DataPeriod.H1);
            dataParams.IsUseStartDate = true;
            dataParams.StartDate = bars[20].Time;
            dataParams.IsUseEndDate = true;
            dataParams.EndDate = bars[70].Time;

            IDataSet dataSet = Load(dataParams);

            AssertSameBars(bars.Skip(20).Take(50).ToList(), dataSet);
        }

        [Fact]
        public void ParserReadsDecimalCommasAndSkipsHeadersAndBarsOutOfOrder()
        {
            var parser = new DataParser();
            int bars = parser.Parse("Date\tTime\tOpen\tHigh\tLow\tClose\tVolume\r\n" +
                                    "2020-01-06\t10:00\t1,1\t1,2\t1,0\t1,15\t7\r\n" +
                                    "2020-01-06\t09:00\t1,1\t1,2\t1,0\t1,15\t7\r\n" +
                                    "2020-01-06\t11:00\t1,15\t1,3\t1,1\t1,2\t9\r\n", 60);

            Assert.Equal(2, bars);
            Assert.Equal(new DateTime(2020, 1, 6, 11, 0, 0), parser.Bar[1].Time);
            Assert.Equal(1.15, parser.Bar[0].Close);
            Assert.Contains("2", parser.LoadingNote);
        }

        [Fact]
        public void AddedSymbolIsSavedAndReadBackAndBadNamesAreRefused()
        {
            DataSourceManager manager = NewDataSourceManager();
            manager.LoadDataSources();
            manager.AddDataSource("Broker", "Broker");
            manager.AddSymbol("Broker", "GBPJPY", InstrumentType.Forex);
            manager.SaveDataSources();

            DataSourceManager reloaded = NewDataSourceManager();
            reloaded.LoadDataSources();

            Assert.Equal(new[] {"EURUSD", "GBPJPY"}, reloaded.GetSymbols("Broker"));
            InstrumentProperties properties = reloaded.GetSymbol("Broker", "GBPJPY");
            Assert.Equal("British Pound vs Japanese Yen", properties.Comment);
            Assert.Equal(3, properties.Digits);
            // No rate could be had, so the JPY fallback stands.
            Assert.Equal(100.0, properties.RateToUSD);
            Assert.Equal(string.Empty, manager.ValidateSymbolName("EURUSD", InstrumentType.Forex));
            Assert.NotEmpty(manager.ValidateSymbolName("EURUS", InstrumentType.Forex));
            Assert.NotEmpty(manager.ValidateSymbolName("EUREUR", InstrumentType.Forex));
            Assert.NotEmpty(manager.ValidateSymbolName("US 30", InstrumentType.CFD));
        }

        [Fact]
        public void DownloadWritesTheDataSetThatTheServerFolderHolds()
        {
            List<Bar> bars = MakeBars(48, DataPeriod.H1, 1.1);
            string serverFolder = Folder("Server");
            File.WriteAllText(Path.Combine(serverFolder, "EURUSD60.csv"), ToDataSet(bars).ToCsvString());
            string script = FindUp(Path.Combine("stubs", "DataDownloadServer", "server.py"));
            var startInfo = new ProcessStartInfo("python3", string.Format("\"{0}\" \"{1}\"", script, serverFolder))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            using (Process server = Process.Start(startInfo))
            {
                try
                {
                    DataDownloadManager manager = NewDataDownloadManager(server.StandardOutput.ReadLine());
                    var dataSource = new DataSource {DataSourceName = "Broker"};
                    dataSource.InstrumentProperties.Add("EURUSD", new InstrumentProperties("EURUSD", InstrumentType.Forex));
                    string target = Folder("Downloaded");

                    RunToEnd(h => manager.ImportFinished += h, () => manager.DownloadDataSets(new[] {"EURUSD"}, dataSource, target));

                    Assert.True(File.Exists(Path.Combine(target, "EURUSD60.csv")), manager.OutputLog);
                    AssertSameBars(bars, Load(Path.Combine(target, "EURUSD60.csv"), DataPeriod.H1));
                    // H4 bars are made of four H1 bars each.
                    IDataSet h4 = Load(Path.Combine(target, "EURUSD240.csv"), DataPeriod.H4);
                    Assert.Equal(12, h4.Bars);
                    Assert.Equal(bars.Skip(4).Take(4).Max(b => b.High), h4.High[1], 5);

                    var currencyHelper = new CurrencyHelper(new WebService(settings), new DataFeedHelper(), manager);
                    OperationResult<double> rate = currencyHelper.DownloadForexRate("EURUSD");
                    Assert.True(rate.Success, rate.ErrorMessage);
                    Assert.Equal(bars.Last().Close, rate.Result, 5);
                }
                finally
                {
                    server.Kill();
                }
            }
        }

        private DataSourceManager NewDataSourceManager()
        {
            // Nothing is refused here on account of a strategy, so the holder is never asked.
            var strategyHolder = (IStrategyHolder) new NotCalled(typeof (IStrategyHolder)).GetTransparentProxy();
            var currencyHelper = new CurrencyHelper(new WebService(settings), new DataFeedHelper(), NewDataDownloadManager("http://127.0.0.1:1"));
            return new DataSourceManager(dirStructure, settings, logger, settingsFileIo, strategyHolder, ioHelper,
                currencyHelper, translationManager);
        }

        private DataDownloadManager NewDataDownloadManager(string serverUrl)
        {
            var manager = new DataDownloadManager(new DataFeedHelper(), settingsFileIo, new WebService(settings), ioHelper,
                cacheHelper, translationManager);
            manager.Settings.DataServerUrl = serverUrl;
            return manager;
        }

        private IDataSet Load(string path, DataPeriod period)
        {
            return Load(Params(path, period));
        }

        private IDataSet Load(DataParams dataParams)
        {
            var loader = new DataFilesLoader(logger, ioHelper, cacheHelper, new DataFiltering(translationManager), translationManager);
            IDataSet dataSet = null;
            RunToEnd(h =>
            {
                loader.DataFileLoaded += (s, e) => { dataSet = e.DataSet; h(s, e); };
                loader.DataFileNotLoaded += (s, e) => h(s, e);
            }, () => loader.LoadDataFile(dataParams));
            Assert.True(dataSet != null, dataParams.Path + " is not loaded");
            return dataSet;
        }

        private static DataParams Params(string path, DataPeriod period)
        {
            var dataId = new DataId("Broker", "EURUSD", period);
            return new DataParams
            {
                DataId = dataId, DataSourceName = dataId.Source, Symbol = dataId.Symbol, Period = period, Path = path,
                MinimumBars = 10, MaximumBars = 20000, MaxIntrabarBars = 50000
            };
        }

        private static void RunToEnd(Action<EventHandler<EventArgs>> subscribe, Action start)
        {
            var done = new ManualResetEventSlim();
            subscribe((sender, e) => done.Set());
            start();
            Assert.True(done.Wait(TimeSpan.FromSeconds(30)), "Timed out");
        }

        private static List<Bar> MakeBars(int count, DataPeriod period, double price)
        {
            var bars = new List<Bar>();
            var time = new DateTime(2020, 1, 6);
            for (int i = 0; i < count; i++)
            {
                double open = Math.Round(price + 0.0001*(i%7) - 0.0002*(i%3), 5);
                double close = Math.Round(open + 0.0001*(i%5 - 2) + 0.00003, 5);
                bars.Add(new Bar
                {
                    Time = time.AddMinutes(i*(int) period), Open = open, Close = close,
                    High = Math.Round(Math.Max(open, close) + 0.00021, 5), Low = Math.Round(Math.Min(open, close) - 0.00017, 5),
                    Volume = 100 + i
                });
            }
            return bars;
        }

        private static IDataSet ToDataSet(List<Bar> bars)
        {
            var dataSet = new DataSet("EURUSD", DataPeriod.H1, bars.Count);
            for (int i = 0; i < bars.Count; i++)
                dataSet.UpdateBar(i, bars[i]);
            return dataSet;
        }

        private static void AssertSameBars(List<Bar> expected, IDataSet actual)
        {
            Assert.Equal(expected.Count, actual.Bars);
            for (int i = 0; i < expected.Count; i++)
            {
                Assert.Equal(expected[i].Time, actual.Time[i]);
                Assert.Equal(expected[i].Open, actual.Open[i], 5);
                Assert.Equal(expected[i].High, actual.High[i], 5);
                Assert.Equal(expected[i].Low, actual.Low[i], 5);
                Assert.Equal(expected[i].Close, actual.Close[i], 5);
                Assert.Equal(expected[i].Volume, actual.Volume[i]);
            }
        }

        private string Folder(string name)
        {
            string path = Path.Combine(root, name);
            Directory.CreateDirectory(path);
            return path;
        }

        private static string FindUp(string relativePath)
        {
            for (var dir = new DirectoryInfo(Path.GetDirectoryName(typeof(MarketDataTests).Assembly.Location)); dir != null; dir = dir.Parent)
                if (File.Exists(Path.Combine(dir.FullName, relativePath)))
                    return Path.Combine(dir.FullName, relativePath);
            throw new FileNotFoundException(relativePath);
        }

        /// <summary> An interface whose members no test path calls </summary>
        private sealed class NotCalled : RealProxy
        {
            public NotCalled(Type type) : base(type)
            {
            }

            public override IMessage Invoke(IMessage msg)
            {
                throw new NotSupportedException();
            }
        }
    }
}
