/*
 * Builds strategy pages through the page factory over a host container and feeds them a generated
 * EURUSD H1 bar file, written where the data source manager looks for it. One test adds an
 * opening-logic slot through the editor's presenter, changes its parameter, and follows the trade
 * count in the statistics panel and in the journal rows. Another saves a strategy with file
 * statistics and reads the start page's icon back. A third lowers the maximum bars on the
 * data-horizon page and waits for the loaded data to come back at that size. Private page fields
 * are read by name through PageHost.Field, so renaming such a field breaks these tests.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Presentation.Components;
using ForexStrategyBuilder.Presentation.Controls;
using ForexStrategyBuilder.Presentation.Entities;
using ForexStrategyBuilder.Presentation.Interfaces;
using ForexStrategyBuilder.Presentation.Pages;
using Xunit;

namespace ForexStrategyBuilder.Tests.Presentation
{
    /// <summary>
    /// The strategy pages joined as the program joins them, over a bar file of the strategy's data.
    /// </summary>
    public class StrategyPagesTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own host, and Dispose
        /// frees it.
        /// </summary>
        private readonly PageHost host = new PageHost();

        public StrategyPagesTests()
        {
            // The built-in filters allow both directions alike; this custom one leads the trades.
            AnalysisPagesTests.LoadMomentum(host);
        }

        public void Dispose()
        {
            host.Dispose();
        }

        /// <summary> A new strategy on H1 bars of a new data source, made active. </summary>
        private string NewStrategy()
        {
            var dataSources = host.Resolve<IDataSourceManager>();
            IStrategy strategy = host.Resolve<IStrategyManager>().GetNewStrategy();
            strategy.ProfileName = host.Resolve<IProfileManager>().LastUsedProfileName;
            dataSources.AddDataSource("Broker", "Broker");
            strategy.DataSourceName = "Broker";
            strategy.Symbol = "EURUSD";
            strategy.Period = DataPeriod.H1;

            // 1000 bars, all filled in by the loop below.
            var dataSet = new DataSet("EURUSD", DataPeriod.H1, 1000);
            var time = new DateTime(2020, 1, 6);
            for (int bar = 0; bar < dataSet.Bars; bar++)
            {
                // Open and close use the same sine shifted by one bar, so each close equals the
                // next bar's open. Bar 0 opens at 1.1 and closes at 1.10111, and bar 1 opens at
                // 1.10111. Prices swing between 1.09 and 1.11 over about 56.5 bars.
                double open = Math.Round(1.1 + 0.01 * Math.Sin(bar / 9.0), 5);
                double close = Math.Round(1.1 + 0.01 * Math.Sin((bar + 1) / 9.0), 5);
                // Runs from 0.0005 to 0.0009 and is set above the higher and below the lower of
                // open and close. Bar 0 gets High 1.10161 and Low 1.0995.
                double range = Math.Round(0.0005 + 0.0004 * Math.Abs(Math.Sin(bar / 5.0)), 5);
                // Bars are one hour apart, matching H1, and volume grows by one each bar.
                dataSet.UpdateBar(bar, new Bar {Time = time.AddHours(bar), Open = open, Close = close, Volume = 100 + bar,
                                                High = Math.Max(open, close) + range, Low = Math.Min(open, close) - range});
            }
            // The file goes where the manager places data for this source, symbol and period; its
            // folder is made first because File.WriteAllText does not create folders.
            string path = dataSources.GetDataParams(new DataId(strategy.DataSourceName, "EURUSD", DataPeriod.H1)).Path;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, dataSet.ToCsvString());

            var holder = host.Resolve<IStrategyHolder>();
            holder.SetStrategy(strategy);
            // Made active so the pages opened by this name find this strategy.
            holder.ActiveStrategyName = strategy.StrategyName;
            return strategy.StrategyName;
        }

        /// <summary> The count of trades that the statistics panel shows, or null. </summary>
        private static string ShownTrades(InfoPanel panel)
        {
            // The panel keeps its names and values in parallel private arrays. The result is null
            // before the names are filled or when the row is absent, which the waits treat as "not
            // yet".
            var names = PageHost.Field<string[]>(panel, "paramNames");
            int index = names == null ? -1 : Array.IndexOf(names, "Count of trades");
            return index < 0 ? null : PageHost.Field<string[]>(panel, "paramValues")[index];
        }

        private void RunUntil(Func<bool> condition)
        {
            // Fails the test when the condition is not met within WaitFor's limit of 60.
            Assert.True(host.WaitFor(condition, 60));
        }

        [Fact]
        public void AnOpenFilterAndItsParameterRecalculateTheBacktestThatTheStatisticsAndJournalShow()
        {
            string strategyName = NewStrategy();

            using (var form = new Form {Width = 1200, Height = 800})
            {
                var pageFactory = host.Resolve<IPageFactory>();
                var editor = (EditorPage) pageFactory.GetPage("Editor", strategyName);
                var journalPage = (JournalPage) pageFactory.GetPage("Journal", strategyName);
                // Both pages sit in one shown form, so their controls are created and laid out
                // together.
                var split = new SplitContainer {Dock = DockStyle.Fill};
                editor.Dock = DockStyle.Fill;
                journalPage.Dock = DockStyle.Fill;
                split.Panel1.Controls.Add(editor);
                split.Panel2.Controls.Add(journalPage);
                form.Controls.Add(split);
                form.Show();

                // The statistics panel is the first InfoPanel inside the editor's first
                // StrategyOutputPanel.
                InfoPanel statistics = PageHost.Find<InfoPanel>(PageHost.Find<StrategyOutputPanel>(editor).First()).First();
                JournalByPositions journal = PageHost.Find<JournalByPositions>(journalPage).First();
                // Bar Opening and Bar Closing alone give no direction, so no trade.
                RunUntil(() => ShownTrades(statistics) == "0");
                Assert.Equal(0, journal.RowCount);

                var presenter = PageHost.Field<IEditorPagePresenter>(editor, "presenter");
                // The new opening-logic slot becomes index 1, which the calls below pass and which
                // is checked against the strategy.
                presenter.StrategyLayout_AddOpeningLogicSlot();
                presenter.SlotDialog_SelectedIndicatorChanged("Momentum Sign", 1);
                // Waits for the count to leave "0", meaning the backtest has run again with the
                // new filter.
                RunUntil(() => ShownTrades(statistics) != "0");
                int followingFive = int.Parse(ShownTrades(statistics));
                // A trade opens and closes in its bar: two rows a trade, without the transfers.
                RunUntil(() => journal.RowCount == 2 * followingFive);

                IIndicatorSlot slot = host.Resolve<IStrategyHolder>().GetStrategy(strategyName).Slot[1];
                Assert.Equal("Momentum Sign", slot.IndicatorName);
                IIndicatorParam param = slot.IndParam.Clone();
                // Raises the first numeric parameter to 30 and hands it in as the slot dialog
                // would.
                param.NumParam[0].Value = 30;
                presenter.SlotDialog_IndicatorParametersChanged(new StrategySlotDto {IndicatorParam = param, LogicalGroup = slot.LogicalGroup}, 1);
                // Waits for a count that differs from the one before. If 30 gave the same count,
                // this wait would run out and fail.
                RunUntil(() => ShownTrades(statistics) != followingFive.ToString());
                int followingThirty = int.Parse(ShownTrades(statistics));
                RunUntil(() => journal.RowCount == 2 * followingThirty);
                // The backtest manager's own figure must match what the panel shows.
                Assert.Equal(followingThirty.ToString(), host.Resolve<IBacktestManager>().GetAccountStatsInfoRecords(strategyName)
                                                                 .First(record => record.Name == "Count of trades").Value);

                // Closed while the form still holds the pages, before it is disposed.
                editor.OnClosing();
                journalPage.OnClosing();
            }
        }

        [Fact]
        public void ASavedStrategyIsShownOnTheStartPageWithItsCurvesAndFigures()
        {
            var strategyManager = host.Resolve<IStrategyManager>();
            IStrategy strategy = strategyManager.GetNewStrategy();
            strategy.Symbol = "GBPUSD";
            strategy.Period = DataPeriod.H4;
            var stats = new StrategyFileStats {AccountCurrency = "USD", NetMoneyBalance = 10250, MoneyProfitPerDay = 12.5,
                                               WinLossRatio = 0.6, BalanceList = new[] {"10000", "10250"},
                                               EquityList = new[] {"10000", "10300"}};
            string path = Path.Combine(host.Resolve<IDirStructure>().PathStrategies, "Trend Rider.xml");
            // The start page takes the icon's name from the file name, not from the strategy.
            Assert.True(strategyManager.SaveStrategy(path, ref strategy, stats));

            var startPage = host.Show<StartPage>("Start Page");
            // Single assumes that this is the only strategy in the folder and the only icon in the
            // panel. The icon's data travels in its Tag.
            var icon = (StrategyIconDto) startPage.Controls.Find("pnlIcons", true).Single().Controls.Cast<Control>().Single().Tag;
            Assert.Equal("Trend Rider", icon.StrategyName);
            Assert.Equal(10250, icon.NetBalance);
            // The balance and equity strings saved above come back as numbers.
            Assert.Equal(new[] {10000, 10250}, icon.BalanceData);
            Assert.Equal(new[] {10000, 10300}, icon.EquityData);
            Assert.Contains("GBPUSD H4", icon.ToolTip);
            Assert.Contains("12.5", icon.ToolTip);
        }

        [Fact]
        public void ABuilderStrategyReloadsItsBarsAfterTheDataHorizonChanges()
        {
            string strategyName = NewStrategy();
            var dataHolder = host.Resolve<IDataHolder>();
            DataId dataId = host.Resolve<IStrategyHolder>().StrategyDataId(strategyName);
            // Loads the bars first, so that a later reload can be told apart by its bar count.
            dataHolder.GetData(dataId);
            RunUntil(() => dataHolder.GetLoadedData(dataId) != null);

            var page = host.Show<DataHorizonPage>("Data Horizon");
            page.SelectedDataSourceName = "Broker";
            ((NumericUpDown) page.Controls.Find("nudMaxBars", true).Single()).Value = 400;
            // Called as when the page loses focus, which is when the new maximum is applied.
            PageHost.Field<IDataHorizonPresenter>(page, "presenter").View_Leave();

            // Of the 1000 bars written, 400 must be kept after the reload.
            RunUntil(() => dataHolder.GetLoadedData(dataId) != null && dataHolder.GetLoadedData(dataId).Bars == 400);
        }
    }
}
