/*
 * Exercises the trading pages over a host whose folder holds the rising-market bar file played by
 * TraderTests, with a strategy named "Trader" built from Bar Opening and Bar Closing and set in
 * the holder. One test opens a connection on the Auto Trader page, waits for its status message,
 * its record line and the account figures, then buys from the order panel and finds the order in
 * the trade journal. Another edits trade settings and checks that they reach ISettings and the
 * settings file when the page closes. A third writes an auto-start script and checks that its
 * connection trades and is listed on the Trade Status page.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Infrastructure.TraderEntities;
using ForexStrategyBuilder.Infrastructure.TraderEnums;
using ForexStrategyBuilder.Infrastructure.TraderInterfaces;
using ForexStrategyBuilder.Presentation.Components;
using ForexStrategyBuilder.Presentation.Controls;
using ForexStrategyBuilder.Presentation.Interfaces;
using ForexStrategyBuilder.Presentation.Pages;
using ForexStrategyBuilder.Tests.Core;
using Xunit;
using static ForexStrategyBuilder.Tests.Presentation.PageHost;

namespace ForexStrategyBuilder.Tests.Presentation
{
    /// <summary>
    /// The trading pages, resolved as the program joins them, trading with the terminal stand-in
    /// (stubs/MetaTraderTerminal) over a bar file of a rising market.
    /// </summary>
    public class TraderPagesTests : IDisposable
    {
        private readonly PageHost host = new PageHost();

        public TraderPagesTests()
        {
            TraderTests.PlayRisingMarket(host.Folders.Root);
            host.Resolve<IStrategyHolder>().SetStrategy(TraderTests.NewStrategy(host.Resolve<IIndicatorManager>(), "Trader", "Bar Opening", "Bar Closing"));
        }

        public void Dispose()
        {
            // Connections are closed before the host is freed.
            TraderTests.CloseConnections(host.Resolve<ITraderManager>());
            host.Dispose();
        }

        private static List<JournalRecord> Records(TraderJournalPanel panel)
        {
            // Reads the panel's private list of shown journal entries.
            return Field<List<JournalRecord>>(panel, "records");
        }

        [Fact]
        public void AConnectionMadeOnTheAutoTraderPageShowsItsStatusAndAccountAndAnOrderFromTheOrderPanelIsJournaled()
        {
            var pageFactory = host.Resolve<IPageFactory>();
            using (var form = new Form {Width = 1200, Height = 800})
            {
                var journalPage = (TradeJournalPage) pageFactory.GetPage("Trade Journal", null);
                var strategyPage = (StrategyPage) pageFactory.GetPage("Strategy Page", "Trader");
                journalPage.Dock = DockStyle.Bottom;
                strategyPage.Dock = DockStyle.Fill;
                form.Controls.Add(strategyPage);
                form.Controls.Add(journalPage);
                form.Show();
                // Switches the strategy page to its Auto Trader sub-page, and Content then holds
                // that page.
                strategyPage.SetActivePage("Auto Trader", "Trader");
                var page = (AutoTraderPage) strategyPage.Content;

                page.ConnectionId = "7";
                // The id is typed as text and then used as the number 7, which is checked later on
                // the journaled order.
                Field<ToolStripButton>(page, "btnConnectionAdd").PerformClick();

                var statusJournal = Field<TraderJournalPanel>(Field<ConnectionStatusPanel>(page, "statusPanel"), "journalPanel");
                Assert.True(host.WaitFor(() => Records(statusJournal).Any(record => record.Message == "Connected to EURUSD H1")));
                // The first record panel in the index is the connection just added; its lines are
                // read while they fill in.
                var record = (ConnectionRecordPanel) Field<ScrollFlowPanel>(page, "pnlIndex").FlowPanelControls[0];
                Assert.True(host.WaitFor(() => Field<string>(record, "lineA").StartsWith("ID = 7  EURUSD H1")));
                var accountInfo = Field<InfoPanel>(page, "accountInfoPanel");
                // The values array is null until the account arrives, hence the check before
                // Contains.
                Assert.True(host.WaitFor(() => Field<string[]>(accountInfo, "paramValues") != null &&
                                          Field<string[]>(accountInfo, "paramValues").Contains("10000.00")));

                // The order panel is on the second tab.
                Field<FsbTabControl>(page, "tabControlCentral").SelectedIndex = 1;
                var orderPanel = Field<TraderOrderPanel>(page, "orderPanel");
                // The button is enabled and reads "Buy at" once a price has arrived; a click
                // before that is not awaited.
                Assert.True(host.WaitFor(() => Field<Button>(orderPanel, "btnBuy").Enabled && Field<Button>(orderPanel, "btnBuy").Text.StartsWith("Buy at")));
                Field<NumericUpDown>(orderPanel, "nudLots").Value = 0.3m;
                Field<Button>(orderPanel, "btnBuy").PerformClick();

                TraderJournalPanel tradeJournal = Field<TraderJournalPanel>(journalPage, "panelJournal");
                Assert.True(host.WaitFor(() => Records(tradeJournal).Any(entry => entry.Icon == JournalIcons.OrderBuy)));
                JournalRecord order = Records(tradeJournal).First(entry => entry.Icon == JournalIcons.OrderBuy);
                // The journal entry carries the id typed on the page, parsed to a number.
                Assert.Equal(7, order.ConnectionId);
                Assert.Contains("An entry order sent: Buy 0.3 lots", order.Message);
                // The connection's second line then shows the open position of the size bought.
                Assert.True(host.WaitFor(() => Field<string>(record, "lineB").StartsWith("Long 0.3 lots")));
            }
        }

        [Fact]
        public void TradeSettingsEditedOnThePageAreStoredWhenItCloses()
        {
            var page = host.Show<TradeSettingsPage>("Trade Settings");
            Field<NumericUpDown>(page, "nudJournalLength").Value = 250;
            Field<CheckBox>(page, "chbAutoSlippage").Checked = false;
            Field<NumericUpDown>(page, "nudSlippageEntry").Value = 7;

            // Closing stores the edits in the settings and writes the settings file.
            page.OnClosing();

            ISettings settings = host.Resolve<ISettings>();
            Assert.Equal(250, settings.TradeJournalLength);
            Assert.False(settings.IsAutoSlippage);
            Assert.Equal(7, settings.SlippageEntryOrders);
            // The pattern allows whitespace after the colon, so indented and compact JSON both
            // match.
            Assert.Matches("\"TradeJournalLength\":\\s*250", File.ReadAllText(host.Resolve<IDirStructure>().PathSettingsFile));
        }

        [Fact]
        public void TheAutoStartScriptOpensItsConnectionStartsTradingAndTheTradeStatusPageListsIt()
        {
            // One script line: the strategy's name in quotes and the connection id 5. It is
            // written before the Auto Start page runs it.
            File.WriteAllText(Path.Combine(host.Resolve<IDirStructure>().PathSystem, "AutoStartTrader.txt"), "\"Trader\" 5" + Environment.NewLine);
            // Shown first, so the page is open when the connection appears.
            var statusPage = host.Show<TradeStatusPage>("Trade Status");

            host.Resolve<IPageFactory>().GetPage("Auto Start", true);

            ITraderManager traderManager = host.Resolve<ITraderManager>();
            // Exactly one connection, the one that the script named.
            Assert.Equal(new[] {5}, traderManager.Connections);
            Assert.True(host.WaitFor(() => traderManager.GetTraderActions(5).IsTrading));
            var grid = Field<DataGridView>(statusPage, "gridStatus");
            // Equals is called on the literal, so a cell value that is still null gives false
            // rather than throwing.
            Assert.True(host.WaitFor(() => grid.Rows.Count == 1 && "EURUSD H1".Equals(grid.Rows[0].Cells["Chart"].Value)));
            Assert.Equal("Trader", grid.Rows[0].Cells["Strategy"].Value);
        }
    }
}
