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
            folder = Path.Combine(host.Root, "Repository");
            Directory.CreateDirectory(folder);
            string repository = Path.GetDirectoryName(typeof(RepositoryTests).Assembly.Location);
            while (!Directory.Exists(Path.Combine(repository, "stubs")))
                repository = Path.GetDirectoryName(repository);
            server = Process.Start(new ProcessStartInfo("python3",
                string.Format("\"{0}\" \"{1}\"", Path.Combine(repository, "stubs", "RepositoryServer", "server.py"), folder))
                {UseShellExecute = false, RedirectStandardOutput = true});
            Resolve<ISettings>().RepositoryUrl = server.StandardOutput.ReadLine();
        }

        public void Dispose()
        {
            server.Kill();
            server.WaitForExit();
            host.Dispose();
        }

        private T Resolve<T>()
        {
            return (T) host.Container.Resolve(typeof(T), null);
        }

        private Control OpenRepositoryTab(string tab)
        {
            var repoPage = host.Show<RepoPage>("Repository");
            repoPage.SetActivePage(tab, null);
            return (Control) repoPage.Content;
        }

        [Fact]
        public void StrategyListedByTheRepositoryIsLoadedIntoTheProgram()
        {
            IStrategyManager strategyManager = Resolve<IStrategyManager>();
            IStrategy strategy = strategyManager.GetNewStrategy();
            strategy.StrategyName = "Trend Rider";
            strategy.Description = "Rides the trend.";
            Assert.True(strategyManager.SaveStrategy(Path.Combine(folder, "Trend Rider.xml"), ref strategy, null));
            StrategyImportingEventArgs imported = null;
            Resolve<IEventAggregator>().StrategyImporting += (sender, e) => imported = e;

            Control page = OpenRepositoryTab("Strategies");
            Func<StrategyRepoRecordPanel> record = () => page.Controls.Find("pnlIndex", true).Single()
                .Controls.Find("StrategyRepoRecordPanel", true).Cast<StrategyRepoRecordPanel>().SingleOrDefault();
            Assert.True(host.WaitFor(() => record() != null));
            Assert.Equal("Trend Rider", record().Controls.Find("lblRecordName", true).Single().Text);

            ((Button) record().Controls.Find("btnLoad", true).Single()).PerformClick();
            Assert.True(host.WaitFor(() => imported != null));
            Assert.Equal("Trend Rider", imported.StrategyName);
            Assert.Equal("Rides the trend.", imported.XmlDocStrategy.GetElementsByTagName("description")[0].InnerText);
            Assert.True(File.Exists(Path.Combine(Resolve<IDirStructure>().PathSystem, "RepositoryStrategyIndex.xml")));
        }

        [Fact]
        public void IndicatorListedByTheRepositoryIsCompiledSavedAndAdded()
        {
            File.WriteAllText(Path.Combine(folder, "RangeMiddle.cs"), @"// The middle of the bar's range.
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Interfaces;

public class RangeMiddle : Indicator
{
    public RangeMiddle()
    {
        IndicatorName = ""Range Middle"";
        PossibleSlots = new[] {SlotTypes.Open};
    }

    public override void Initialize(SlotTypes slotType)
    {
        IndParam = new IndicatorParam {IndicatorName = IndicatorName, SlotType = slotType, ExecutionTime = ExecutionTime.DuringTheBar};
    }

    public override void Calculate(IDataSet dataSet)
    {
    }
}");
            File.WriteAllText(Path.Combine(folder, "RangeMiddle.mqh"), "// Range Middle for the expert advisor");

            Control page = OpenRepositoryTab("Indicators");
            Func<IndicatorRepoRecordPanel> record = () => page.Controls.Find("pnlIndex", true).Single()
                .Controls.Find("IndicatorRepoRecordPanel", true).Cast<IndicatorRepoRecordPanel>().SingleOrDefault();
            Assert.True(host.WaitFor(() => record() != null));
            Assert.Equal("The middle of the bar's range.", record().Controls.Find("lblDescription", true).Single().Text);

            ((Button) record().Controls.Find("btnLoad", true).Single()).PerformClick();
            IIndicatorManager indicatorManager = Resolve<IIndicatorManager>();
            Assert.True(host.WaitFor(() => indicatorManager.CustomIndicatorNames.Contains("Range Middle"), 60));
            IDirStructure dirs = Resolve<IDirStructure>();
            Assert.True(File.Exists(Path.Combine(dirs.PathIndicators, "RangeMiddle.cs")));
            string mqh = Path.Combine(dirs.PathUserFiles, "MT4 Files", "MQL", "Melvifen.com", "Custom", "RangeMiddle.mqh");
            Assert.True(host.WaitFor(() => File.Exists(mqh)));
        }
    }
}
