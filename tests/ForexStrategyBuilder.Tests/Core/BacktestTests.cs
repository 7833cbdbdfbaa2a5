/*
 * Runs a hand-made five-bar strategy through the program's backtest manager and checks trades,
 * statistics and exports against figures worked out by hand. Each test takes the strategy from
 * NewStrategy, sometimes changes its slots, stops or lots, and passes it with bars from NewData to
 * Run, which calculates the strategy and then its statistics. Prices are in points above 1.10000.
 * With one lot and no spread, a point is worth 1 in account money, so expected profits read
 * straight off the bar table. NewStrategy takes its price components from the Bars table itself,
 * so they match only data built from that same table.
 */
using System;
using DataTable = System.Data.DataTable;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Threading;
using ForexStrategyBuilder.Core;
using ForexStrategyBuilder.Core.Backtest;
using ForexStrategyBuilder.Core.Helpers;
using ForexStrategyBuilder.Core.Reports;
using ForexStrategyBuilder.Core.Setup;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using OfficeOpenXml;
using Xunit;

namespace ForexStrategyBuilder.Tests.Core
{
    public class BacktestTests
    {
        /// <summary>
        /// One point is the fifth decimal. The expected figures take a lot as 100000 units, so a
        /// one-point move on one lot is worth 1.
        /// </summary>
        private const double Point = 0.00001;

        // Bars as {open, high, low, close}, in points above 1.10000.
        private static readonly double[][] Bars =
        {
            new double[] {0, 50, -50, 10},
            new double[] {10, 80, -5, 60},    // +50
            new double[] {60, 70, -20, 30},   // -30
            new double[] {30, 100, 20, 90},   // +60
            new double[] {90, 95, 0, 20}      // -70
        };

        [Fact]
        public void BarOpeningToBarClosingMakesOneTradeABarWithTheBarsProfit()
        {
            BacktestObject result = Run(NewStrategy(), NewData(Bars));
            IBacktester backtester = result.Backtester;

            // One trade for each of bars 1 to 4. Each trade opens at the bar's opening and closes
            // at its closing.
            Assert.Equal(4, backtester.TotalTrades);
            for (int bar = 1; bar < Bars.Length; bar++)
            {
                Assert.Equal(new[] {Transaction.OPEN, Transaction.CLOSE},
                    backtester.Session[bar].Positions.Select(p => p.PosTransaction).ToArray());
                // Expected money profit of one lot. For bar 1: (60 − 10) × 0.00001 × 100000 = 50.
                double expected = (Bars[bar][3] - Bars[bar][0]) * Point * 100000;
                Assert.Equal(expected, backtester.Session[bar].Positions[1].PosMoneyProfitLoss, 2);
            }
            // NetBalance counts points: 50 − 30 + 60 − 70 = 10. The money balance adds these 10 to
            // the 10000 starting account of the default profile.
            Assert.Equal(10, backtester.NetBalance);
            Assert.Equal(10000 + 10 * Point * 100000, backtester.NetMoneyBalance, 6);
        }

        [Fact]
        public void AccountStatisticsMatchTheTrades()
        {
            BacktestObject result = Run(NewStrategy(), NewData(Bars));
            IAccountStatistics stats = result.AccountStatistics;

            Assert.Equal(10, stats.NetBalance);
            Assert.Equal(10010, stats.NetMoneyBalance, 6);
            // Two of the four trades win (bars 1 and 3), giving 0.5. The profit factor is gross
            // profit 50 + 60 over gross loss 30 + 70.
            Assert.Equal(0.5, stats.WinLossRatio);
            Assert.Equal(110.0 / 100.0, stats.ProfitFactor, 6);
            // The balance peaks at +80 points after bar 3 and ends at +10.
            Assert.Equal(70, result.Backtester.MaxDrawdown);
            // The trade count appears as text in the account records and as total, long and short
            // in the additional panel. All trades are long because the filter forbids shorts.
            Assert.Equal("4", result.AccountStatsInfoRecords.First(r => r.Name == "Count of trades").Value);
            Assert.Equal(new[] {"4", "4", "0"}, CountOfTrades(result.AdditionalStatsPanelDto));
            // The stats buffer must report the same money balance at the last bar as the
            // backtester.
            Assert.Equal(result.Backtester.MoneyBalance(4), result.StatsBuffer.MoneyBalance(4));
        }

        [Fact]
        public void PermanentStopLossClosesALosingPositionAtTheStopPrice()
        {
            IStrategy strategy = NewStrategy();
            strategy.UsePermanentSL = true;
            // 16 points lies between the dips of bar 1 (15 below its opening at 10, down to -5)
            // and bar 2 (80 below its opening at 60).
            strategy.PermanentSL = 16;
            IBacktester backtester = Run(strategy, NewData(Bars)).Backtester;

            // Bar 2 opens at 60 and falls to -20: the stop at 44 closes it; bar 1 (low -5) stays open to its close.
            Order stop = backtester.Session[2].Orders.Last();
            Assert.Equal("Stop Loss", stop.OrdNote);
            Assert.Equal(1.10044, stop.OrdPrice, 5);
            // PosProfitLoss is in points: the close at 44 against the entry at 60.
            Assert.Equal(-16, backtester.Session[2].Positions.Last().PosProfitLoss, 6);
            Assert.Equal("Exit", backtester.Session[1].Orders.Last().OrdNote);
        }

        [Fact]
        public void AnEntryWhoseMarginExceedsTheFreeMoneyIsTheMarginCall()
        {
            IStrategy strategy = NewStrategy();
            // Ten lots make each point worth 10 in money. The filter forbids longs and allows
            // shorts on every bar.
            strategy.EntryLots = 10;
            strategy.Slot[1].Component = Filter(Bars.Select(b => 0.0), Bars.Select(b => 1.0));
            IBacktester backtester = Run(strategy, NewData(Bars), null, new Profile {InitialAccount = 11600}).Backtester;

            // Shorts of 10 lots lose 500, gain 300 and lose 600: 10800 USD cannot hold the 11009 USD margin at bar 4.
            Assert.Equal(3, backtester.TotalTrades);
            // The entry refused at bar 4 is recorded as the margin-call bar, so only bars 1 to 3
            // trade and no further loss follows.
            Assert.Equal(4, backtester.MarginCallBar);
            Assert.Equal(10800, backtester.NetMoneyBalance, 6);
        }

        [Fact]
        public void StopAndLimitInOneBarAreSettledByIntrabarDataWithAutoscanElseMarkedAmbiguous()
        {
            IStrategy strategy = NewStrategy();
            strategy.UsePermanentSL = true;
            strategy.PermanentSL = 10;
            strategy.UsePermanentTP = true;
            // The stop is 10 below and the limit 40 above the opening. At bar 3 that puts them at
            // 20 and 70, and the bar's range of 20 to 100 reaches both, so the bar alone cannot
            // tell which came first.
            strategy.PermanentTP = 40;
            IDataSet data = NewData(Bars);

            IBacktester pessimistic = Run(strategy, data).Backtester;
            Assert.Equal(BacktestEval.AMBIGUOUS_TRADE, pessimistic.Session[3].BacktestEval);
            // Without intrabar data the ambiguous bar is settled with the stop loss.
            Assert.Equal("Stop Loss", pessimistic.Session[3].Orders.Last().OrdNote);

            // Intrabar bars that reach the limit before the stop decide the bar.
            var intrabar = new IntrabarStub(data.Bars);
            // The first intrabar bar rises to 1.1010, past the limit at 1.10070, while its low of
            // 1.1003 stays above the stop at 1.10020. Only the second bar falls to 1.1002.
            intrabar.IntraBarData[3] = new[]
            {
                new Bar {Open = 1.1003, High = 1.1010, Low = 1.1003, Close = 1.1008},
                new Bar {Open = 1.1008, High = 1.1008, Low = 1.1002, Close = 1.1009}
            };
            // Only bar 3 gets intrabar bars. The other bars keep a count of zero.
            intrabar.IntraBarBars[3] = 2;
            // Same strategy and data as before; only the intrabar source and the profile differ.
            IBacktester scanned = Run(strategy, data, intrabar, new Profile {Autoscan = true}).Backtester;
            Assert.Equal(BacktestEval.NONE, scanned.Session[3].BacktestEval);
            Assert.Equal("Take Profit", scanned.Session[3].Orders.Last().OrdNote);
            Assert.True(scanned.IsScanPerformed);

            // With the profile's Autoscan off, the loaded intrabar data is left out.
            IBacktester unscanned = Run(strategy, data, intrabar).Backtester;
            Assert.Equal(BacktestEval.AMBIGUOUS_TRADE, unscanned.Session[3].BacktestEval);
            Assert.False(unscanned.IsScanPerformed);
        }

        [Fact]
        public void AReversingSignalReversesThePosition()
        {
            IStrategy strategy = NewStrategy();
            strategy.OppSignalAction = OppositeDirSignalAction.Reverse;
            strategy.CloseSlot.IndicatorName = "Close and Reverse";
            // With no components in the close slot, only an opposite filter signal can end the
            // long, and Reverse turns that signal into closing the long and opening a short.
            strategy.CloseSlot.Component = new IndicatorComp[0];
            // Long at bar 1 and 2, short from bar 3.
            strategy.Slot[1].Component = Filter(new double[] {0, 1, 1, 0, 0}, new double[] {0, 0, 0, 1, 1});
            IBacktester backtester = Run(strategy, NewData(Bars)).Backtester;

            // Bar 1 opens the long, and bar 2, which still allows longs, holds it.
            Assert.Equal(Transaction.OPEN, backtester.Session[1].SummaryTrans);
            Assert.Equal(Transaction.HOLD, backtester.Session[2].SummaryTrans);
            Assert.Equal(new[] {PosDirection.Closed, PosDirection.Short},
                backtester.Session[3].Positions.Where(p => p.PosTransaction == Transaction.REVERSE).Select(p => p.PosDir).ToArray());
            // The long from 10 is closed at bar 3's opening at 30.
            Assert.Equal(20, backtester.Session[3].Positions.First(p => p.PosDir == PosDirection.Closed).PosProfitLoss, 6);
            // Only the long is closed within the data. The short opened at bar 3 gets no exit
            // signal afterwards.
            Assert.Equal(1, backtester.TotalTrades);
        }

        [Fact]
        public void BbCodeAndHtmlOverviewNameTheSlotsAndFigures()
        {
            BacktestObject result = Run(NewStrategy(), NewData(Bars));
            IStrategy strategy = result.StatsBuffer.Strategy;

            // The BB code shows each slot's indicator name in bold blue.
            string bbCode = new BbCodeService().GetBbCode(strategy);
            Assert.Contains("[b][color=blue]Bar Opening[/color][/b]", bbCode);
            Assert.Contains("[b][color=blue]Bar Closing[/color][/b]", bbCode);

            // No strategy info records are passed; only the account records and the additional
            // panel from the run are passed.
            string html = new StrategyHtmlOverview().FormatOverview(result.StatsBuffer, new InfoRecord[0],
                result.AccountStatsInfoRecords, result.AdditionalStatsPanelDto);
            Assert.Contains("<h1>Test strategy</h1>", html);
            Assert.Contains("Opening Point of the Position: Bar Opening", html);
            Assert.Contains("Closing Point of the Position: Bar Closing", html);
            Assert.Contains("<td>Count of trades</td><td>4</td>", html);
            // The additional statistics row shows three counts: 4 long, 0 short and 4 in all.
            Assert.Contains("<td>Count of trades</td><td>4</td><td>0</td><td>4</td>", html);
        }

        [Fact]
        public void JournalExportsToAnXlsxWithOneRowAPosition()
        {
            IStatsBuffer buffer = Run(NewStrategy(), NewData(Bars)).StatsBuffer;
            var table = new DataTable();
            table.Columns.Add("Position", typeof(int));
            table.Columns.Add("Profit", typeof(double));
            // Only closing positions become rows, one for each trade, each with its money profit,
            // so the table gets four rows.
            for (int numb = 0; numb < buffer.PositionsTotal; numb++)
            {
                Position position = buffer.PosFromNumb(numb);
                if (position.PosDir == PosDirection.Closed)
                    table.Rows.Add(position.PosNumb, position.PosMoneyProfitLoss);
            }
            // A random folder under the temp folder keeps runs apart. The finally block deletes it
            // even when an assertion fails.
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            try
            {
                string path = Path.Combine(folder, "journal.xlsx");
                var done = new ManualResetEvent(false);
                var logger = new ListLogger();
                logger.Logged += () => done.Set();
                // The fake dialog answers ExportXlsxDialog with the test's path, so the file is
                // written where the test then reads it.
                var service = new JournalExportService(
                    Fake<IDialogService>.Create(new Dictionary<string, object> {{"ExportXlsxDialog", path}}), logger);
                service.ExportData(new JournalExcelDto
                {
                    FileName = "journal.xlsx", JournalHeader = "Journal", JournalTable = table,
                    CellFormats = new[] {"0", "0.00"}, HeaderBack = System.Drawing.Color.Gray,
                    HeaderFore = System.Drawing.Color.White
                });
                // The file is opened only after the service has logged something. The test waits
                // at most 30 seconds, and a timeout fails it.
                Assert.True(done.WaitOne(30000));

                using (var package = new ExcelPackage(new FileInfo(path)))
                {
                    ExcelWorksheet sheet = package.Workbook.Worksheets["Journal"];
                    // Row 2 holds the column names (checked next) under one header row, so the
                    // four trades fill rows 3 to 6.
                    Assert.Equal(2 + 4, sheet.Dimension.End.Row);
                    Assert.Equal("Profit", sheet.Cells[2, 2].Text);
                    // The last row is bar 4's loss of 70 points on one lot.
                    Assert.Equal(-70, Convert.ToDouble(sheet.Cells[6, 2].Value), 6);
                }
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// Finds "Count of trades" in the panel's parallel arrays and returns its total, long and
        /// short values. If the name is missing, IndexOf gives -1 and the array lookup throws.
        /// </summary>
        private static string[] CountOfTrades(AdditionalStatsPanelDto dto)
        {
            int index = Array.IndexOf(dto.AdditionalStatsParamName, "Count of trades");
            return new[]
            {
                dto.AdditionalStatsValueTotal[index], dto.AdditionalStatsValueLong[index],
                dto.AdditionalStatsValueShort[index]
            };
        }

        #region Scenario

        /// <summary>
        /// Builds the backtest manager around fakes for folders, compilation, dialogs, indicators,
        /// data holder and profiles, so only the given strategy, data and profile shape the result.
        /// The stats are calculated after the strategy because the tests read both.
        /// </summary>
        private static BacktestObject Run(IStrategy strategy, IDataSet data, IIntrabarDataSet intrabar = null, IProfile profile = null)
        {
            var logger = new ListLogger();
            var translationManager = new TranslationManager(Fake<IDirStructure>.Create(), new IoHelper(), logger);
            var factory = new BacktestFactory(Fake<IDirStructure>.Create(), Fake<ICompilationManager>.Create(),
                Fake<IDialogService>.Create(), new Settings(), logger, translationManager);
            var manager = new BacktestManager(factory, Fake<IIndicatorManager>.Create(), Fake<IDataHolder>.Create(),
                Fake<IProfileManager>.Create());
            // A missing profile becomes a new Profile. The expected money balances rely on its
            // 10000 starting account, and with it Autoscan is off.
            BacktestObject result = manager.CalculateStrategy(strategy, profile ?? new Profile(), data, intrabar, null);
            manager.CalculateStats(result);
            return result;
        }

        private static IDataSet NewData(double[][] bars)
        {
            var data = new DataSet("EURUSD", DataPeriod.D1, bars.Length);
            // Spread 0 makes each trade's profit exactly its price move.
            var properties = new InstrumentProperties("EURUSD", InstrumentType.Forex) {Spread = 0};
            data.Properties = properties;
            for (int bar = 0; bar < bars.Length; bar++)
                data.UpdateBar(bar, new Bar
                {
                    Time = new DateTime(2020, 1, 6).AddDays(bar),
                    Open = Price(bars[bar][0]), High = Price(bars[bar][1]),
                    Low = Price(bars[bar][2]), Close = Price(bars[bar][3])
                });
            return data;
        }

        private static double Price(double points)
        {
            // Rounding to five decimals removes the floating error of 1.1 + points × 0.00001, so
            // Price(-50) is exactly 1.0995 and Price(44) is 1.10044.
            return Math.Round(1.1 + points * Point, 5);
        }

        /// <summary> Bar Opening entry, a long-only filter and Bar Closing exit, calculated by hand. </summary>
        private static IStrategy NewStrategy()
        {
            // One open filter and no close filter lay out the slots as opening (0), filter (1) and
            // closing (2). MaxOpenLots of 20 leaves room for the ten-lot entries of the margin
            // test.
            var strategy = new Strategy {StrategyName = "Test strategy", OpenFilters = 1, CloseFilters = 0};
            strategy.EntryLots = 1;
            strategy.MaxOpenLots = 20;
            SetSlot(strategy.Slot[0], "Bar Opening", ExecutionTime.AtBarOpening,
                Component(IndComponentType.OpenPrice, Bars.Select(b => Price(b[0]))));
            SetSlot(strategy.Slot[1], "Long Only", ExecutionTime.AtBarClosing, null);
            strategy.Slot[1].Component = Filter(Bars.Select(b => 1.0), Bars.Select(b => 0.0));
            SetSlot(strategy.Slot[2], "Bar Closing", ExecutionTime.AtBarClosing,
                Component(IndComponentType.ClosePrice, Bars.Select(b => Price(b[3]))));
            return strategy;
        }

        /// <summary>
        /// Gives the slot an indicator name, parameters with the slot's own type and timing, and a
        /// single component. It also marks the slot as already calculated.
        /// </summary>
        private static void SetSlot(IIndicatorSlot slot, string name, ExecutionTime executionTime, IndicatorComp component)
        {
            slot.IndicatorName = name;
            slot.IndParam = new IndicatorParam {IndicatorName = name, SlotType = slot.SlotType, ExecutionTime = executionTime};
            slot.Component = new[] {component};
            slot.IsCalculated = true;
        }

        /// <summary>
        /// Per-bar permissions for an open filter: 1 allows an entry in that direction on that bar
        /// and 0 forbids it.
        /// </summary>
        private static IndicatorComp[] Filter(System.Collections.Generic.IEnumerable<double> allowLong,
            System.Collections.Generic.IEnumerable<double> allowShort)
        {
            return new[]
            {
                Component(IndComponentType.AllowOpenLong, allowLong),
                Component(IndComponentType.AllowOpenShort, allowShort)
            };
        }

        private static IndicatorComp Component(IndComponentType type, System.Collections.Generic.IEnumerable<double> values)
        {
            // FirstBar = 1 leaves bar 0 out of trading, so five bars give four trades.
            return new IndicatorComp {DataType = type, FirstBar = 1, Value = values.ToArray()};
        }

        private class IntrabarStub : IIntrabarDataSet
        {
            /// <summary>
            /// Makes one empty intrabar entry for each bar. A test fills only the bars it wants
            /// scanned and sets their counts in IntraBarBars.
            /// </summary>
            public IntrabarStub(int bars)
            {
                IsIntraBarData = true;
                IntraBarData = new Bar[bars][];
                IntraBarBars = new int[bars];
            }

            public DataId DataId { get; set; }
            public bool IsIntraBarData { get; set; }
            public int LoadedIntraBarPeriods { get; set; }
            public DataPeriod[] IntraBarsPeriods { get; set; }
            public Bar[][] IntraBarData { get; set; }
            public int[] IntraBarBars { get; set; }
            public int[] IntraBars { get; set; }
            public System.Collections.Generic.List<IntrabarDataStats> Stats { get; set; }
            public System.Collections.Generic.List<string> ErrorMessages { get; set; }
            public double ModellingQuality { get; set; }
        }

        #endregion
    }
}
