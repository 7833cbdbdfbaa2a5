using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ForexStrategyBuilder.Core;
using ForexStrategyBuilder.Core.Setup;
using ForexStrategyBuilder.Core.Trader;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Infrastructure.TraderInterfaces;
using ForexStrategyBuilder.Presentation;
using ForexStrategyBuilder.Presentation.Components;
using ForexStrategyBuilder.Presentation.Controls;
using ForexStrategyBuilder.Presentation.Entities;
using ForexStrategyBuilder.Presentation.Interfaces;
using ForexStrategyBuilder.Presentation.Pages;
using ForexStrategyBuilder.Presentation.Presenters;
using ForexStrategyBuilder.Presentation.Utilis;
using Unity;
using Unity.Lifetime;
using Xunit;

namespace ForexStrategyBuilder.Tests.Presentation
{
    /// <summary>
    /// The strategy pages joined as the program joins them, over user folders in a temporary root
    /// ("User Files" two levels above the current folder) and a bar file of the strategy's data.
    /// </summary>
    public class StrategyPagesTests : IDisposable
    {
        private readonly string root;
        private readonly string previousDirectory;

        public StrategyPagesTests()
        {
            root = Path.Combine(Path.GetTempPath(), "fsb-tests-" + Guid.NewGuid().ToString("N"));
            string current = Path.Combine(root, "Program", "bin");
            Directory.CreateDirectory(current);
            previousDirectory = Environment.CurrentDirectory;
            Environment.CurrentDirectory = current;
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = previousDirectory;
            Directory.Delete(root, true);
        }

        private static IUnityContainer NewContainer()
        {
            var container = new UnityContainer();
            container.RegisterType<IEventAggregator, EventAggregator>(new ContainerControlledLifetimeManager())
                     .RegisterType<IIndicatorManager, IndicatorManager>(new ContainerControlledLifetimeManager())
                     .RegisterType<IAppInfo, AppInfo>()
                     .RegisterType<IBridgeFactory, BridgeFactory>();
            new CoreModule(container).Initialize();

            // The built-in filters allow both directions alike; this custom one leads the trades.
            string indicators = container.Resolve<IDirStructure>().PathIndicators;
            Directory.CreateDirectory(indicators);
            File.WriteAllText(Path.Combine(indicators, "MomentumSign.cs"), Core.AnalysisToolsTests.Momentum);
            container.Resolve<IOnStartup>().Initialize();

            // As PresentationModule registers them; the editor's presenter is shared so that the
            // test drives the one the page holds.
            container.RegisterType<IPaintService, PaintService>(new ContainerControlledLifetimeManager())
                     .RegisterType<IPresentationUtils, PresentationUtils>(new ContainerControlledLifetimeManager())
                     .RegisterType<IPageFactory, PageFactory>(new ContainerControlledLifetimeManager())
                     .RegisterType<IDialogService, DialogService>(new ContainerControlledLifetimeManager())
                     .RegisterType<IPage, EditorPage>("Editor")
                     .RegisterType<IPage, JournalPage>("Journal")
                     .RegisterType<IEditorPagePresenter, EditorPagePresenter>(new ContainerControlledLifetimeManager())
                     .RegisterType<IJournalPagePresenter, JournalPagePresenter>()
                     .RegisterType<IHelperPresenter, HelperPresenter>()
                     .RegisterType<IStrategyDescriptionDialogPresenter, StrategyDescriptionDialogPresenter>()
                     .RegisterType<IStrategyOutputPanel, StrategyOutputPanel>()
                     .RegisterType<IStrategyLayout, StrategyLayout>()
                     .RegisterType<IJournalByPositions, JournalByPositions>()
                     .RegisterType<IStrategyPropertiesDialog, StrategyPropertiesDialog>()
                     .RegisterType<IStrategyDescriptionDialog, StrategyDescriptionDialog>()
                     .RegisterType<IStrategySlotDialog, StrategySlotDialog>()
                     .RegisterType<IEditorLeftPanel, EditorLeftPanel>();
            return container;
        }

        /// <summary> A new strategy on H1 bars of a new data source, made active. </summary>
        private static string NewStrategy(IUnityContainer container)
        {
            var dataSources = container.Resolve<IDataSourceManager>();
            IStrategy strategy = container.Resolve<IStrategyManager>().GetNewStrategy();
            strategy.ProfileName = container.Resolve<IProfileManager>().LastUsedProfileName;
            dataSources.AddDataSource("Broker", "Broker");
            strategy.DataSourceName = "Broker";
            strategy.Symbol = "EURUSD";
            strategy.Period = DataPeriod.H1;

            var dataSet = new DataSet("EURUSD", DataPeriod.H1, 1000);
            var time = new DateTime(2020, 1, 6);
            for (int bar = 0; bar < dataSet.Bars; bar++)
            {
                double open = Math.Round(1.1 + 0.01 * Math.Sin(bar / 9.0), 5);
                double close = Math.Round(1.1 + 0.01 * Math.Sin((bar + 1) / 9.0), 5);
                double range = Math.Round(0.0005 + 0.0004 * Math.Abs(Math.Sin(bar / 5.0)), 5);
                dataSet.UpdateBar(bar, new Bar {Time = time.AddHours(bar), Open = open, Close = close, Volume = 100 + bar,
                                                High = Math.Max(open, close) + range, Low = Math.Min(open, close) - range});
            }
            string path = dataSources.GetDataParams(new DataId(strategy.DataSourceName, "EURUSD", DataPeriod.H1)).Path;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, dataSet.ToCsvString());

            var holder = container.Resolve<IStrategyHolder>();
            holder.SetStrategy(strategy);
            holder.ActiveStrategyName = strategy.StrategyName;
            return strategy.StrategyName;
        }

        private static T Find<T>(Control parent) where T : Control
        {
            foreach (Control control in parent.Controls)
            {
                T found = control as T ?? Find<T>(control);
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary> The count of trades that the statistics panel shows, or null. </summary>
        private static string ShownTrades(InfoPanel panel)
        {
            var names = (string[]) typeof(InfoPanel).GetField("paramNames", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(panel);
            var values = (string[]) typeof(InfoPanel).GetField("paramValues", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(panel);
            int index = names == null ? -1 : Array.IndexOf(names, "Count of trades");
            return index < 0 ? null : values[index];
        }

        private static void RunUntil(Func<bool> condition)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(watch.Elapsed < TimeSpan.FromSeconds(60), "Timed out");
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }

        [Fact]
        public void AnOpenFilterAndItsParameterRecalculateTheBacktestThatTheStatisticsAndJournalShow()
        {
            IUnityContainer container = NewContainer();
            string strategyName = NewStrategy(container);

            using (var form = new Form {Width = 1200, Height = 800})
            {
                var pageFactory = container.Resolve<IPageFactory>();
                var editor = (EditorPage) pageFactory.GetPage("Editor", strategyName);
                var journalPage = (JournalPage) pageFactory.GetPage("Journal", strategyName);
                var split = new SplitContainer {Dock = DockStyle.Fill};
                editor.Dock = DockStyle.Fill;
                journalPage.Dock = DockStyle.Fill;
                split.Panel1.Controls.Add(editor);
                split.Panel2.Controls.Add(journalPage);
                form.Controls.Add(split);
                form.Show();

                InfoPanel statistics = Find<InfoPanel>(Find<StrategyOutputPanel>(editor));
                JournalByPositions journal = Find<JournalByPositions>(journalPage);
                // Bar Opening and Bar Closing alone give no direction, so no trade.
                RunUntil(() => ShownTrades(statistics) == "0");
                Assert.Equal(0, journal.RowCount);

                var presenter = container.Resolve<IEditorPagePresenter>();
                presenter.StrategyLayout_AddOpeningLogicSlot();
                presenter.SlotDialog_SelectedIndicatorChanged("Momentum Sign", 1);
                RunUntil(() => ShownTrades(statistics) != "0");
                int followingFive = int.Parse(ShownTrades(statistics));
                // A trade opens and closes in its bar: two rows a trade, without the transfers.
                RunUntil(() => journal.RowCount == 2 * followingFive);

                IIndicatorSlot slot = container.Resolve<IStrategyHolder>().GetStrategy(strategyName).Slot[1];
                Assert.Equal("Momentum Sign", slot.IndicatorName);
                IIndicatorParam param = slot.IndParam.Clone();
                param.NumParam[0].Value = 30;
                presenter.SlotDialog_IndicatorParametersChanged(new StrategySlotDto {IndicatorParam = param, LogicalGroup = slot.LogicalGroup}, 1);
                RunUntil(() => ShownTrades(statistics) != followingFive.ToString());
                int followingThirty = int.Parse(ShownTrades(statistics));
                RunUntil(() => journal.RowCount == 2 * followingThirty);
                Assert.Equal(followingThirty.ToString(), container.Resolve<IBacktestManager>().GetAccountStatsInfoRecords(strategyName)
                                                                 .First(record => record.Name == "Count of trades").Value);

                editor.OnClosing();
                journalPage.OnClosing();
            }
        }
    }
}
