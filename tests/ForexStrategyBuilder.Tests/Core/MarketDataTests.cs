/*
 * Tests that market data survives each route into the program: MT4 history and JForex CSV imports,
 * CSV loading with a date horizon, the text parser, saving data sources and symbols, and
 * downloading from a local server process. Every test resolves its services from one PageHost,
 * which owns the container and the temporary user folders and is disposed after the test. Work
 * that ends in an event goes through RunToEnd, which subscribes before starting and then pumps
 * messages until a handler fires. Expected bars come from MakeBars and are compared with what the
 * program loads through AssertSameBars.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using ForexStrategyBuilder.Core.HistData;
using ForexStrategyBuilder.Core.Setup;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Core.Interfaces;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Tests.Presentation;
using Unity;
using Xunit;

namespace ForexStrategyBuilder.Tests.Core
{
    /// <summary>
    /// Market data: importing, loading and filtering bar files, data sources and symbols, and the
    /// data download against the local stand-in server, through the program's container.
    /// </summary>
    public class MarketDataTests : IDisposable
    {
        /// <summary>
        /// Created anew for each test, since xUnit makes a new class instance per test, so no
        /// folders or settings leak between tests.
        /// </summary>
        private readonly PageHost host = new PageHost();

        public void Dispose()
        {
            host.Dispose();
        }

        [Fact]
        public void Mt4HistoryFileImportedThenLoadedGivesTheSameBars()
        {
            // Forty hourly bars from 2020-01-06 lie inside the FromDate/ToDate range of 2019 to
            // 2021 set below, so none of them should be cut.
            List<Bar> bars = MakeBars(40, DataPeriod.H1, 1.1);
            string input = host.Folders.Folder("MT4 input");
            WriteHst(Path.Combine(input, "EURUSD60.hst"), 60, bars);

            var service = host.Resolve<IMT4HistService>();
            service.InitializeImporter();
            service.Settings.InputDir = input;
            service.Settings.OutputDir = host.Folders.Folder("MT4 output");
            service.Settings.FromDate = new DateTime(2019, 1, 1);
            service.Settings.ToDate = new DateTime(2021, 1, 1);
            // The import runs until ImportFinished is raised, and the output file is named from
            // the symbol plus the period in minutes.
            RunToEnd(h => service.ImportFinished += h, service.StartImport);

            AssertSameBars(bars, Load(Path.Combine(service.Settings.OutputDir, "EURUSD60.csv"), DataPeriod.H1));
        }

        [Fact]
        public void JForexCsvImportedThenLoadedGivesTheSameBars()
        {
            List<Bar> bars = MakeBars(40, DataPeriod.M15, 1.3);
            string input = host.Folders.Folder("JForex input");
            // The fractional ".25" added to each volume must be dropped by the import, or the
            // volume check in AssertSameBars fails.
            var csv = new StringBuilder("Time (UTC),Open,High,Low,Close,Volume\r\n");
            foreach (Bar bar in bars)
                csv.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "{0:dd.MM.yyyy HH:mm:ss.fff},{1},{2},{3},{4},{5}.25\r\n",
                    bar.Time, bar.Open, bar.High, bar.Low, bar.Close, bar.Volume);
            // The file name gives the symbol and a 15-minute period, which becomes the "15" in the
            // output name EURUSD15.csv.
            File.WriteAllText(Path.Combine(input, "EURUSD_Candlestick_15_M_BID_06.01.2020-07.01.2020.csv"), csv.ToString());

            var service = host.Resolve<IJForexService>();
            service.InitializeImporter();
            service.Settings.InputDir = input;
            service.Settings.OutputDir = host.Folders.Folder("JForex output");
            RunToEnd(h => service.ImportFinished += h, service.StartImport);

            AssertSameBars(bars, Load(Path.Combine(service.Settings.OutputDir, "EURUSD15.csv"), DataPeriod.M15));
        }

        [Fact]
        public void LoadingDropsTheBarsOutsideTheDataHorizon()
        {
            List<Bar> bars = MakeBars(100, DataPeriod.H1, 1.2);
            string path = Path.Combine(host.Folders.Folder("Data"), "EURUSD60.csv");
            File.WriteAllText(path, ToDataSet(bars).ToCsvString());
            DataParams dataParams = Params(path, DataPeriod.H1);
            dataParams.IsUseStartDate = true;
            // The start is inclusive and the end exclusive: bars 20 through 69 are expected, which
            // is 50 bars.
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
            // The header row is skipped and the 09:00 row is dropped because it comes after 10:00,
            // which leaves the 10:00 and 11:00 bars. The comma decimals are read as fractions, so
            // the first close is 1.15.
            int bars = parser.Parse("Date\tTime\tOpen\tHigh\tLow\tClose\tVolume\r\n" +
                                    "2020-01-06\t10:00\t1,1\t1,2\t1,0\t1,15\t7\r\n" +
                                    "2020-01-06\t09:00\t1,1\t1,2\t1,0\t1,15\t7\r\n" +
                                    "2020-01-06\t11:00\t1,15\t1,3\t1,1\t1,2\t9\r\n", 60);

            Assert.Equal(2, bars);
            Assert.Equal(new DateTime(2020, 1, 6, 11, 0, 0), parser.Bar[1].Time);
            Assert.Equal(1.15, parser.Bar[0].Close);
            // The note is expected to report the count of 2 bars.
            Assert.Contains("2", parser.LoadingNote);
        }

        [Fact]
        public void AddedSymbolIsSavedAndReadBackAndBadNamesAreRefused()
        {
            var manager = host.Resolve<IDataSourceManager>();
            // No rate can be had from this machine's closed port.
            host.Resolve<IDataDownloadManager>().Settings.DataServerUrl = "http://127.0.0.1:1";
            // The new source is expected to hold EURUSD already, since it appears in the reloaded
            // list ahead of the added GBPJPY.
            manager.AddDataSource("Broker", "Broker");
            manager.AddSymbol("Broker", "GBPJPY", InstrumentType.Forex);
            manager.SaveDataSources();

            // A fresh container holds nothing in memory, so whatever it reports must come from the
            // saved file.
            var reloaded = Program.CreateContainer().Resolve<IDataSourceManager>();
            reloaded.LoadDataSources();

            Assert.Equal(new[] {"EURUSD", "GBPJPY"}, reloaded.GetSymbols("Broker"));
            InstrumentProperties properties = reloaded.GetSymbol("Broker", "GBPJPY");
            Assert.Equal("British Pound vs Japanese Yen", properties.Comment);
            Assert.Equal(3, properties.Digits);
            // No rate could be had, so the JPY fallback stands.
            Assert.Equal(100.0, properties.RateToUSD);
            // An empty string means the name is accepted. A five-letter name, a pair of the same
            // currency, and a CFD name containing a space each return a message.
            Assert.Equal(string.Empty, manager.ValidateSymbolName("EURUSD", InstrumentType.Forex));
            Assert.NotEmpty(manager.ValidateSymbolName("EURUS", InstrumentType.Forex));
            Assert.NotEmpty(manager.ValidateSymbolName("EUREUR", InstrumentType.Forex));
            Assert.NotEmpty(manager.ValidateSymbolName("US 30", InstrumentType.CFD));
        }

        [Fact]
        public void DownloadWritesTheDataSetThatTheServerFolderHolds()
        {
            List<Bar> bars = MakeBars(48, DataPeriod.H1, 1.1);
            string serverFolder = host.Folders.Folder("Server");
            // Of the 48 hourly bars written here, the server is expected to give back the same
            // bars and a derived H4 file.
            File.WriteAllText(Path.Combine(serverFolder, "EURUSD60.csv"), ToDataSet(bars).ToCsvString());
            string address;
            using (Process server = UserFolders.StartServer("DataDownloadServer", serverFolder, out address))
            {
                try
                {
                    var manager = host.Resolve<IDataDownloadManager>();
                    manager.Settings.DataServerUrl = address;
                    var dataSource = new DataSource {DataSourceName = "Broker"};
                    dataSource.InstrumentProperties.Add("EURUSD", new InstrumentProperties("EURUSD", InstrumentType.Forex));
                    string target = host.Folders.Folder("Downloaded");

                    // DownloadDataSets is called with the single symbol and a source that holds
                    // only EURUSD, and it writes into the target folder.
                    RunToEnd(h => manager.ImportFinished += h, () => manager.DownloadDataSets(new[] {"EURUSD"}, dataSource, target));

                    // The output log is the failure message, so a failed download shows what went
                    // wrong.
                    Assert.True(File.Exists(Path.Combine(target, "EURUSD60.csv")), manager.OutputLog);
                    // The cache is stamped with the written file's time, so it stays valid for that file.
                    Assert.True(host.Resolve<IDataCacheHelper>().IsDataCached(Path.Combine(target, "EURUSD60.csv"), new DataId("Broker", "EURUSD", DataPeriod.H1)));
                    AssertSameBars(bars, Load(Path.Combine(target, "EURUSD60.csv"), DataPeriod.H1));
                    // H4 bars are made of four H1 bars each.
                    IDataSet h4 = Load(Path.Combine(target, "EURUSD240.csv"), DataPeriod.H4);
                    // 48 H1 bars make 12 H4 bars. H4 bar 1 covers H1 bars 4 to 7, so its high is
                    // the largest of their highs. This relies on the first bar, at midnight,
                    // falling on a four-hour boundary.
                    Assert.Equal(12, h4.Bars);
                    Assert.Equal(bars.Skip(4).Take(4).Max(b => b.High), h4.High[1], 5);

                    OperationResult<double> rate = host.Resolve<ICurrencyHelper>().DownloadForexRate("EURUSD");
                    Assert.True(rate.Success, rate.ErrorMessage);
                    // The rate comes from the same server and equals the close of the last served
                    // bar.
                    Assert.Equal(bars.Last().Close, rate.Result, 5);
                }
                finally
                {
                    // Killed in the finally block, so the server process stops even when an
                    // assertion throws.
                    server.Kill();
                }
            }
        }

        private IDataSet Load(string path, DataPeriod period)
        {
            return Load(Params(path, period));
        }

        private IDataSet Load(DataParams dataParams)
        {
            // Resolved on every call, so handlers added by one load stay on that loader instance.
            var loader = host.Resolve<IDataFilesLoader>();
            IDataSet dataSet = null;
            RunToEnd(h =>
            {
                // Both the loaded and the not-loaded events end the wait. A failed load then shows
                // up in the assertion with its path, not as a timeout.
                loader.DataFileLoaded += (s, e) => { dataSet = e.DataSet; h(s, e); };
                loader.DataFileNotLoaded += (s, e) => h(s, e);
            }, () => loader.LoadDataFile(dataParams));
            Assert.True(dataSet != null, dataParams.Path + " is not loaded");
            return dataSet;
        }

        private static DataParams Params(string path, DataPeriod period)
        {
            // Every load uses the source "Broker" and the symbol EURUSD, and only the period
            // varies.
            var dataId = new DataId("Broker", "EURUSD", period);
            return new DataParams
            {
                DataId = dataId, DataSourceName = dataId.Source, Symbol = dataId.Symbol, Period = period, Path = path,
                MinimumBars = 10, MaximumBars = 20000, MaxIntrabarBars = 50000
            };
        }

        /// <summary> Starts the work and pumps the messages, as the program's window does, until it ends. </summary>
        private void RunToEnd(Action<EventHandler<EventArgs>> subscribe, Action start)
        {
            bool done = false;
            // Subscribing before the start means an event raised during start() itself is still
            // caught.
            subscribe((sender, e) => done = true);
            start();
            // WaitFor pumps Windows messages, so events raised through the message loop can
            // arrive. The wait fails after 30 seconds.
            Assert.True(host.WaitFor(() => done, 30));
        }

        private static List<Bar> MakeBars(int count, DataPeriod period, double price)
        {
            var bars = new List<Bar>();
            var time = new DateTime(2020, 1, 6);
            for (int i = 0; i < count; i++)
            {
                // Prices repeat with the cycles of i%7, i%3 and i%5 and are rounded to 5 decimals.
                // For i=0 and price 1.1: open 1.1, close 1.09983, high 1.10021, low 1.09966.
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

        /// <summary> An MT4 history file (version 401): a 148-byte header, then 60-byte bars. </summary>
        internal static void WriteHst(string path, int period, IEnumerable<Bar> bars)
        {
            using (var writer = new BinaryWriter(File.Create(path)))
            {
                // Header: a 4-byte version, 64 zero bytes, a 12-byte symbol, two 4-byte ints and
                // 60 zero bytes, for 148 bytes in all.
                writer.Write(401);
                writer.Write(new byte[64]);
                writer.Write(Encoding.ASCII.GetBytes("EURUSD".PadRight(12, '\0')));
                writer.Write(period);
                writer.Write(5);
                writer.Write(new byte[60]);
                foreach (Bar bar in bars)
                {
                    // Each bar is 8 bytes of Unix seconds, four 8-byte prices, an 8-byte volume, a
                    // 4-byte int and an 8-byte long, for 60 bytes.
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
        }

        private static IDataSet ToDataSet(List<Bar> bars)
        {
            // Always labelled H1 whatever the bars' spacing. The tests here only pass it hourly
            // bars.
            var dataSet = new DataSet("EURUSD", DataPeriod.H1, bars.Count);
            for (int i = 0; i < bars.Count; i++)
                dataSet.UpdateBar(i, bars[i]);
            return dataSet;
        }

        private static void AssertSameBars(List<Bar> expected, IDataSet actual)
        {
            Assert.Equal(expected.Count, actual.Bars);
            // Time and volume must match exactly, and the prices must match to 5 decimal places.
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
    }
}
