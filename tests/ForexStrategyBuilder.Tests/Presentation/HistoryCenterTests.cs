using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Presentation.Pages;
using Xunit;

namespace ForexStrategyBuilder.Tests.Presentation
{
    /// <summary> The history center's import pages, opened from its side bar. </summary>
    public class HistoryCenterTests
    {
        /// <summary> An MT4 history file (version 401): a 148-byte header, then 60-byte bars. </summary>
        private static void WriteHst(string path, string symbol, int period, DateTime from, int bars)
        {
            using (var writer = new BinaryWriter(File.Create(path), Encoding.ASCII))
            {
                writer.Write(401);
                writer.Write(new byte[64]);
                writer.Write(Encoding.ASCII.GetBytes(symbol.PadRight(12, '\0')));
                writer.Write(period);
                writer.Write(5);
                writer.Write(new byte[60]);
                for (int bar = 0; bar < bars; bar++)
                {
                    double open = 1.3 + 0.0001 * (bar % 50);
                    writer.Write((long) (from.AddMinutes(bar * period) - new DateTime(1970, 1, 1)).TotalSeconds);
                    writer.Write(open);
                    writer.Write(open + 0.0020);
                    writer.Write(open - 0.0010);
                    writer.Write(open + 0.0005);
                    writer.Write(100L + bar);
                    writer.Write(0);
                    writer.Write(0L);
                }
            }
        }

        [Fact]
        public void Mt4HstFileImportedAppearsInTheDataSourceFiles()
        {
            using (var host = new PageHost())
            {
                var dataSourceManager = (IDataSourceManager) host.Container.Resolve(typeof(IDataSourceManager), null);
                string input = Path.Combine(host.Root, "MT4History");
                Directory.CreateDirectory(input);
                WriteHst(Path.Combine(input, "EURUSD60.hst"), "EURUSD", 60, DateTime.Today.AddDays(-30), 500);
                string dataDir = dataSourceManager.GetFullDataDirPath("FSB Demo data");
                Directory.CreateDirectory(dataDir);

                var center = host.Show<HistoryCenterPage>("History Center");
                center.SetActivePage("MT4 HST Import", null);
                var page = (MT4HistoryPage) center.Content;
                page.InputDir = input;
                page.OutputDir = dataDir;
                var start = (Button) page.Controls.Find("btnStart", true).Single();
                start.PerformClick();
                Assert.True(host.WaitFor(() => start.Text == "Import"));

                string[] bars = File.ReadAllLines(Path.Combine(dataDir, "EURUSD60.csv"));
                Assert.Equal(500, bars.Length);
                Assert.StartsWith(DateTime.Today.AddDays(-30).ToString("yyyy-MM-dd") + "\t00:00\t1.3\t1.302", bars[0]);
            }
        }
    }
}
