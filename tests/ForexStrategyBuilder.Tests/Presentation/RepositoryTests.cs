/*
 * Drives the program's repository pages through a PageHost against a local server process started
 * over a temporary folder, with the RepositoryUrl setting pointed at that server's address. Each
 * test writes files into the folder and opens a tab of the repository page. It then waits for the
 * listing to fill in, clicks a record's load button and checks the program's events, managers and
 * folders. xUnit builds a new instance for each test, so the constructor starts a fresh server for
 * every test, and Dispose stops it before disposing the host.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ForexStrategyBuilder.Infrastructure.Events;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Presentation.Controls;
using ForexStrategyBuilder.Presentation.Pages;
using Xunit;

namespace ForexStrategyBuilder.Tests.Presentation
{
    /// <summary>
    /// The repository pages against the repository stand-in (stubs/RepositoryServer) serving a
    /// folder, the program pointed at it by the RepositoryUrl setting.
    /// </summary>
    public class RepositoryTests : IDisposable
    {
        private readonly PageHost host = new PageHost();
        private readonly string folder;
        private readonly Process server;

        public RepositoryTests()
        {
            // The folder is made under the host's temporary root, and the files written here are
            // what the server lists.
            folder = host.Folders.Folder("Repository");
            string address;
            // StartServer blocks until the server prints its first output line, which becomes the
            // address, so the setting below is written only after the server has answered.
            server = UserFolders.StartServer("RepositoryServer", folder, out address);
            host.Resolve<ISettings>().RepositoryUrl = address;
        }

        public void Dispose()
        {
            // WaitForExit after Kill makes sure the process has ended before the host is disposed.
            server.Kill();
            server.WaitForExit();
            host.Dispose();
        }

        private Control OpenRepositoryTab(string tab)
        {
            var repoPage = host.Show<RepoPage>("Repository");
            // The tests search the page's Content after switching tabs, so the tab must be set
            // first.
            repoPage.SetActivePage(tab, null);
            return (Control) repoPage.Content;
        }

        [Fact]
        public void StrategyListedByTheRepositoryIsLoadedIntoTheProgram()
        {
            IStrategyManager strategyManager = host.Resolve<IStrategyManager>();
            IStrategy strategy = strategyManager.GetNewStrategy();
            strategy.StrategyName = "Trend Rider";
            strategy.Description = "Rides the trend.";
            // Saving the strategy straight into the served folder makes it the one record the
            // Strategies tab should list.
            Assert.True(strategyManager.SaveStrategy(Path.Combine(folder, "Trend Rider.xml"), ref strategy, null));
            StrategyImportingEventArgs imported = null;
            // The handler keeps the event args so the later wait can poll until the import has
            // happened.
            host.Resolve<IEventAggregator>().StrategyImporting += (sender, e) => imported = e;

            Control page = OpenRepositoryTab("Strategies");
            // This is evaluated again on every call because the listing fills in asynchronously.
            // SingleOrDefault yields null until the record panel exists and throws if more than
            // one appears.
            Func<StrategyRepoRecordPanel> record = () => page.Controls.Find("pnlIndex", true).Single()
                .Controls.Find("StrategyRepoRecordPanel", true).Cast<StrategyRepoRecordPanel>().SingleOrDefault();
            Assert.True(host.WaitFor(() => record() != null));
            Assert.Equal("Trend Rider", record().Controls.Find("lblRecordName", true).Single().Text);

            ((Button) record().Controls.Find("btnLoad", true).Single()).PerformClick();
            Assert.True(host.WaitFor(() => imported != null));
            Assert.Equal("Trend Rider", imported.StrategyName);
            Assert.Equal("Rides the trend.", imported.XmlDocStrategy.GetElementsByTagName("description")[0].InnerText);
            // Loading also leaves the fetched index file in the program's system folder.
            Assert.True(File.Exists(Path.Combine(host.Resolve<IDirStructure>().PathSystem, "RepositoryStrategyIndex.xml")));
        }

        [Fact]
        public void IndicatorListedByTheRepositoryIsCompiledSavedAndAdded()
        {
            // The indicator source is shared with the core indicator tests, and its description is
            // the text the record is expected to show.
            File.WriteAllText(Path.Combine(folder, "RangeMiddle.cs"), Core.IndicatorTests.RangeMiddle);
            File.WriteAllText(Path.Combine(folder, "RangeMiddle.mqh"), "// Range Middle for the expert advisor");

            Control page = OpenRepositoryTab("Indicators");
            Func<IndicatorRepoRecordPanel> record = () => page.Controls.Find("pnlIndex", true).Single()
                .Controls.Find("IndicatorRepoRecordPanel", true).Cast<IndicatorRepoRecordPanel>().SingleOrDefault();
            Assert.True(host.WaitFor(() => record() != null));
            Assert.Equal("The middle of the bar's range.", record().Controls.Find("lblDescription", true).Single().Text);

            ((Button) record().Controls.Find("btnLoad", true).Single()).PerformClick();
            IIndicatorManager indicatorManager = host.Resolve<IIndicatorManager>();
            // Compiling can be slow, so this wait passes 60 as a longer limit than the default.
            Assert.True(host.WaitFor(() => indicatorManager.CustomIndicatorNames.Contains("Range Middle"), 60));
            IDirStructure dirs = host.Resolve<IDirStructure>();
            Assert.True(File.Exists(Path.Combine(dirs.PathIndicators, "RangeMiddle.cs")));
            // The matching .mqh file is expected under the user files' MQL folder tree, and it may
            // arrive after the indicator is added.
            string mqh = Path.Combine(dirs.PathUserFiles, "MT4 Files", "MQL", "Melvifen.com", "Custom", "RangeMiddle.mqh");
            Assert.True(host.WaitFor(() => File.Exists(mqh)));
        }

        [Fact]
        public void AMalformedIndicatorIndexIsShownAsAnErrorAndTheProgramGoesOn()
        {
            // The index stops after an open element, so parsing it fails. It is served at
            // repository/indicatorXML/getList by a plain file server.
            File.WriteAllText(Path.Combine(host.Folders.Folder("Malformed", "repository", "indicatorXML"), "getList"), "<indicators><indicator>");
            string address;
            using (Process files = UserFolders.StartFileServer(host.Folders.Folder("Malformed"), out address))
            {
                try
                {
                    // Repointing the setting before the tab opens makes the page read the broken
                    // index instead of the per-test server.
                    host.Resolve<ISettings>().RepositoryUrl = address;
                    Control page = OpenRepositoryTab("Indicators");
                    Assert.True(host.WaitFor(() => page.Controls.Find("lblStatus", true).Single().Text.StartsWith("Error:")));
                }
                finally
                {
                    // The server is killed in finally so that a failed assertion does not leave it
                    // running, and the using block then disposes the Process object.
                    files.Kill();
                }
            }
        }
    }
}
