/*
 * Imports bars through two history center pages and checks the files they write to the demo
 * source's data folder. The first test writes an MT4 HST file of 500 hourly bars and runs the HST
 * import into that folder. The second starts a local data download server over a folder holding an
 * AUDUSD file, downloads that symbol and checks the symbol entry the download adds.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Presentation.Pages;
using ForexStrategyBuilder.Tests.Core;
using Xunit;

namespace ForexStrategyBuilder.Tests.Presentation
{
    /// <summary> The history center's import pages, opened from its side bar. </summary>
    public class HistoryCenterTests
    {
        [Fact]
        public void Mt4HstFileImportedAppearsInTheDataSourceFiles()
        {
            using (var host = new PageHost())
            {
                string input = host.Folders.Folder("MT4History");
                // This is today at midnight minus 30 days, so the first bar's time is 00:00.
                DateTime from = DateTime.Today.AddDays(-30);
                MarketDataTests.WriteHst(Path.Combine(input, "EURUSD60.hst"), 60, Enumerable.Range(0, 500).Select(bar =>
                {
                    // The open climbs 0.0001 per bar and restarts every 50 bars: bars 0 and 50
                    // open at 1.3 and bar 49 at 1.3049.
                    double open = 1.3 + 0.0001 * (bar % 50);
                    return new Bar {Time = from.AddHours(bar), Open = open, High = open + 0.0020, Low = open - 0.0010, Close = open + 0.0005, Volume = 100 + bar};
                }));
                string dataDir = host.Resolve<IDataSourceManager>().GetFullDataDirPath("FSB Demo data");
                // The output folder must exist before the import writes into it.
                Directory.CreateDirectory(dataDir);

                var center = host.Show<HistoryCenterPage>("History Center");
                center.SetActivePage("MT4 HST Import", null);
                var page = (MT4HistoryPage) center.Content;
                page.InputDir = input;
                page.OutputDir = dataDir;
                var start = (Button) page.Controls.Find("btnStart", true).Single();
                start.PerformClick();
                // The import has finished when the button's text is back to Import.
                Assert.True(host.WaitFor(() => start.Text == "Import"));

                string[] bars = File.ReadAllLines(Path.Combine(dataDir, "EURUSD60.csv"));
                Assert.Equal(500, bars.Length);
                // The fields are tab-separated: date, time, then open 1.3 and high 1.3 + 0.0020 =
                // 1.302.
                Assert.StartsWith(from.ToString("yyyy-MM-dd") + "\t00:00\t1.3\t1.302", bars[0]);
            }
        }

        [Fact]
        public void SymbolDownloadedNewToTheDataSourceIsAddedAsForexWithItsTruePrices()
        {
            using (var host = new PageHost())
            {
                string serverFolder = host.Folders.Folder("Server");
                // Writes 48 hourly bars over two days; bar 30, for example, falls on day 02 at
                // 06:00 with volume 130.
                File.WriteAllLines(Path.Combine(serverFolder, "AUDUSD60.csv"), Enumerable.Range(0, 48).Select(bar =>
                    string.Format("2024-01-{0:00}\t{1:00}:00\t0.66012\t0.66051\t0.65978\t0.66034\t{2}", 1 + bar / 24, bar % 24, 100 + bar)));
                var dataSourceManager = host.Resolve<IDataSourceManager>();
                string dataDir = dataSourceManager.GetFullDataDirPath("FSB Demo data");
                Directory.CreateDirectory(dataDir);
                string address;
                // StartServer gives the server process and its address, which the download
                // settings use.
                using (Process server = UserFolders.StartServer("DataDownloadServer", serverFolder, out address))
                {
                    try
                    {
                        var manager = host.Resolve<IDataDownloadManager>();
                        manager.Settings.DataServerUrl = address;
                        manager.Settings.CheckedSymbols = new[] {"AUDUSD"};
                        var center = host.Show<HistoryCenterPage>("History Center");
                        center.SetActivePage("Data Download", null);
                        var page = (DataFeedPage) center.Content;
                        ((Button) page.Controls.Find("btnDownload", true).Single()).PerformClick();
                        // Waits up to 30 seconds for the download to end.
                        Assert.True(host.WaitFor(() => !manager.IsRunning, 30));
                    }
                    finally
                    {
                        // The server is killed even if the download or the wait throws.
                        server.Kill();
                    }
                }

                InstrumentProperties properties = dataSourceManager.GetSymbol("FSB Demo data", "AUDUSD");
                // AUDUSD was new to the source, and the download adds it as Forex with five
                // digits.
                Assert.Equal(InstrumentType.Forex, properties.InstrType);
                Assert.Equal(5, properties.Digits);
                // The first stored line equals the server's first line, with prices unchanged.
                Assert.Equal("2024-01-01\t00:00\t0.66012\t0.66051\t0.65978\t0.66034\t100",
                    File.ReadLines(Path.Combine(dataDir, "AUDUSD60.csv")).First());
            }
        }
    }
}
