using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using ForexStrategyBuilder.Core;
using ForexStrategyBuilder.Core.Interfaces;
using ForexStrategyBuilder.Core.Setup;
using ForexStrategyBuilder.Core.Trader;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Infrastructure.TraderEntities;
using ForexStrategyBuilder.Infrastructure.TraderEnums;
using ForexStrategyBuilder.Infrastructure.TraderInterfaces;
using ForexStrategyBuilder.Presentation;
using ForexStrategyBuilder.Presentation.Components;
using ForexStrategyBuilder.Presentation.Controls;
using ForexStrategyBuilder.Presentation.Interfaces;
using ForexStrategyBuilder.Presentation.Pages;
using ForexStrategyBuilder.Presentation.Presenters;
using ForexStrategyBuilder.Presentation.Utilis;
using ForexStrategyBuilder.Tests.Core;
using Unity;
using Unity.Lifetime;
using Xunit;

namespace ForexStrategyBuilder.Tests.Presentation
{
    /// <summary>
    /// The trading pages, resolved as the program joins them, trading with the terminal stand-in
    /// (stubs/MetaTraderTerminal) over a bar file of a rising market.
    /// </summary>
    public class TraderPagesTests : IDisposable
    {
        /// <summary> The strategy page that holds the auto trader page as its sub-page. </summary>
        public interface IStrategyContainerPage : IPage, IStrategyPage
        {
        }

        private readonly string root;
        private readonly string previousDirectory;
        private readonly IUnityContainer container = new UnityContainer();

        public TraderPagesTests()
        {
            root = Path.Combine(Path.GetTempPath(), "fsb-tests-" + Guid.NewGuid().ToString("N"));
            string current = Path.Combine(root, "Program", "bin");
            Directory.CreateDirectory(current);
            previousDirectory = Environment.CurrentDirectory;
            Environment.CurrentDirectory = current;

            var barFile = new StringBuilder();
            for (int bar = 0; bar < 300; bar++)
            {
                double open = 1.1 + bar * 0.0001;
                barFile.AppendLine(string.Format(CultureInfo.InvariantCulture, "{0:yyyy-MM-dd HH:mm},{1:F5},{2:F5},{3:F5},{4:F5},100",
                    new DateTime(2020, 1, 6).AddHours(bar), open, open + 0.0002, open - 0.0001, open + 0.0001));
            }
            string path = Path.Combine(root, "EURUSD60.csv");
            File.WriteAllText(path, barFile.ToString());
            Environment.SetEnvironmentVariable("TERMINAL_BAR_FILE", path);

            container.RegisterType<IEventAggregator, EventAggregator>(new ContainerControlledLifetimeManager())
                     .RegisterType<IIndicatorManager, IndicatorManager>(new ContainerControlledLifetimeManager())
                     .RegisterType<IAppInfo, AppInfo>()
                     .RegisterType<IBridgeFactory, BridgeFactory>();
            new CoreModule(container).Initialize();
            container.RegisterType<IPaintService, PaintService>(new ContainerControlledLifetimeManager())
                     .RegisterType<IPresentationUtils, PresentationUtils>(new ContainerControlledLifetimeManager())
                     .RegisterType<IPageFactory, PageFactory>(new ContainerControlledLifetimeManager())
                     .RegisterType<IPage, AutoTraderPage>("Auto Trader")
                     .RegisterType<IPage, TradeJournalPage>("Trade Journal")
                     .RegisterType<IPage, TradeSettingsPage>("Trade Settings")
                     .RegisterType<IPage, TradeStatusPage>("Trade Status")
                     .RegisterType<IPage, AutoStartPage>("Auto Start")
                     .RegisterType<ITradeSettingsPresenter, TradeSettingsPresenter>()
                     .RegisterType<ITradeStatusPresenter, TradeStatusPresenter>()
                     .RegisterType<IAutoStartPresenter, AutoStartPresenter>()
                     .RegisterType<IAutoTraderPresenter, AutoTraderPresenter>()
                     .RegisterType<IConnectionStatusPanelPresenter, ConnectionStatusPanelPresenter>()
                     .RegisterType<IMarketDataStatsPresenter, MarketDataStatsPresenter>()
                     .RegisterType<IOrderPanelPresenter, OrderPanelPresenter>()
                     .RegisterType<IStrategyDescriptionDialogPresenter, StrategyDescriptionDialogPresenter>()
                     .RegisterType<ITradeJournalPeresenter, TradeJournalPresenter>()
                     .RegisterType<IStrategyLayout, StrategyLayout>()
                     .RegisterType<IStrategyDescriptionDialog, StrategyDescriptionDialog>()
                     .RegisterType<IMarketDataStatsPanel, MarketDataStatsPanel>()
                     .RegisterType<IConnectionStatusPanel, ConnectionStatusPanel>()
                     .RegisterType<ITraderSettingsDialog, TraderSettingsDialog>()
                     .RegisterType<ITraderOrderPanel, TraderOrderPanel>()
                     .RegisterType<IDialogService, DialogService>(new ContainerControlledLifetimeManager());
            container.Resolve<IOnStartup>().Initialize();
        }

        public void Dispose()
        {
            ITraderManager traderManager = container.Resolve<ITraderManager>();
            foreach (int connectionId in traderManager.Connections)
                traderManager.RemoveConnection(connectionId);
            Environment.SetEnvironmentVariable("TERMINAL_BAR_FILE", null);
            Environment.CurrentDirectory = previousDirectory;
            Directory.Delete(root, true);
        }

        private IStrategy NewStrategy(string name)
        {
            var indicatorManager = container.Resolve<IIndicatorManager>();
            var strategy = new Strategy(0, 0) {StrategyName = name};
            string[] indicators = {"Bar Opening", "Bar Closing"};
            for (int slot = 0; slot < indicators.Length; slot++)
            {
                IIndicator indicator = indicatorManager.CreateIndicator(indicators[slot]);
                indicator.Initialize(strategy.GetSlotType(slot));
                strategy.Slot[slot].IndicatorName = indicator.IndicatorName;
                strategy.Slot[slot].IndParam = indicator.IndParam;
            }
            return strategy;
        }

        /// <summary> Waits for the condition while the form's thread handles the trader's calls. </summary>
        private static void WaitFor(Func<bool> condition)
        {
            DateTime end = DateTime.Now.AddSeconds(20);
            while (!condition() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }
            Assert.True(condition());
        }

        private static T Field<T>(object owner, string name)
        {
            return (T) owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        private static List<JournalRecord> Records(TraderJournalPanel panel)
        {
            return Field<List<JournalRecord>>(panel, "records");
        }

        [Fact]
        public void AConnectionMadeOnTheAutoTraderPageShowsItsStatusAndAccountAndAnOrderFromTheOrderPanelIsJournaled()
        {
            container.Resolve<IStrategyHolder>().SetStrategy(NewStrategy("Trader"));
            var pageFactory = container.Resolve<IPageFactory>();
            var strategyPage = Fake<IStrategyContainerPage>.Create();
            using (var form = new Form {Width = 1200, Height = 800})
            {
                var journalPage = (TradeJournalPage) pageFactory.GetPage("Trade Journal", null);
                var page = (AutoTraderPage) pageFactory.GetPage("Auto Trader", "Trader", strategyPage);
                journalPage.Dock = DockStyle.Bottom;
                page.Dock = DockStyle.Fill;
                form.Controls.Add(page);
                form.Controls.Add(journalPage);
                form.Show();

                page.ConnectionId = "7";
                Field<ToolStripButton>(page, "btnConnectionAdd").PerformClick();

                var statusJournal = Field<TraderJournalPanel>(Field<ConnectionStatusPanel>(page, "statusPanel"), "journalPanel");
                WaitFor(() => Records(statusJournal).Any(record => record.Message == "Connected to EURUSD H1"));
                var record = (ConnectionRecordPanel) Field<ScrollFlowPanel>(page, "pnlIndex").FlowPanelControls[0];
                WaitFor(() => Field<string>(record, "lineA").StartsWith("ID = 7  EURUSD H1"));
                var accountInfo = Field<InfoPanel>(page, "accountInfoPanel");
                WaitFor(() => Field<string[]>(accountInfo, "paramValues") != null &&
                              Field<string[]>(accountInfo, "paramValues").Contains("10000.00"));

                Field<FsbTabControl>(page, "tabControlCentral").SelectedIndex = 1;
                var orderPanel = Field<TraderOrderPanel>(page, "orderPanel");
                WaitFor(() => Field<Button>(orderPanel, "btnBuy").Enabled && Field<Button>(orderPanel, "btnBuy").Text.StartsWith("Buy at"));
                Field<NumericUpDown>(orderPanel, "nudLots").Value = 0.3m;
                Field<Button>(orderPanel, "btnBuy").PerformClick();

                TraderJournalPanel tradeJournal = Field<TraderJournalPanel>(journalPage, "panelJournal");
                WaitFor(() => Records(tradeJournal).Any(entry => entry.Icon == JournalIcons.OrderBuy));
                JournalRecord order = Records(tradeJournal).First(entry => entry.Icon == JournalIcons.OrderBuy);
                Assert.Equal(7, order.ConnectionId);
                Assert.Contains("An entry order sent: Buy 0.3 lots", order.Message);
                WaitFor(() => Field<string>(record, "lineB").StartsWith("Long 0.3 lots"));
            }
        }

        [Fact]
        public void TradeSettingsEditedOnThePageAreStoredWhenItCloses()
        {
            var page = (TradeSettingsPage) container.Resolve<IPageFactory>().GetPage("Trade Settings", null);
            Field<NumericUpDown>(page, "nudJournalLength").Value = 250;
            Field<CheckBox>(page, "chbAutoSlippage").Checked = false;
            Field<NumericUpDown>(page, "nudSlippageEntry").Value = 7;

            page.OnClosing();

            ISettings settings = container.Resolve<ISettings>();
            Assert.Equal(250, settings.TradeJournalLength);
            Assert.False(settings.IsAutoSlippage);
            Assert.Equal(7, settings.SlippageEntryOrders);
            Assert.Matches("\"TradeJournalLength\":\\s*250", File.ReadAllText(container.Resolve<IDirStructure>().PathSettingsFile));
        }

        [Fact]
        public void TheAutoStartScriptOpensItsConnectionStartsTradingAndTheTradeStatusPageListsIt()
        {
            container.Resolve<IStrategyHolder>().SetStrategy(NewStrategy("Trader"));
            File.WriteAllText(Path.Combine(container.Resolve<IDirStructure>().PathSystem, "AutoStartTrader.txt"), "\"Trader\" 5" + Environment.NewLine);
            var pageFactory = container.Resolve<IPageFactory>();
            using (var form = new Form())
            {
                var statusPage = (TradeStatusPage) pageFactory.GetPage("Trade Status", null);
                statusPage.Dock = DockStyle.Fill;
                form.Controls.Add(statusPage);
                form.Show();

                pageFactory.GetPage("Auto Start", true);

                ITraderManager traderManager = container.Resolve<ITraderManager>();
                Assert.Equal(new[] {5}, traderManager.Connections);
                WaitFor(() => traderManager.GetTraderActions(5).IsTrading);
                var grid = Field<DataGridView>(statusPage, "gridStatus");
                WaitFor(() => grid.Rows.Count == 1 && "EURUSD H1".Equals(grid.Rows[0].Cells["Chart"].Value));
                Assert.Equal("Trader", grid.Rows[0].Cells["Strategy"].Value);
            }
        }
    }
}
