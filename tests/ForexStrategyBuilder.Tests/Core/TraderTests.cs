/*
 * Trades end to end through the trader manager against a terminal that plays a generated bar file.
 * The constructor writes that file and sets TERMINAL_BAR_FILE before it resolves the event
 * aggregator and trader manager. Dispose removes every connection and clears the variable before
 * the host goes. Each test builds a strategy with NewStrategy, then Connect adds connection 7,
 * hands it the strategy and raises the opened event, pumping messages until the connected event
 * fires. Results are read back from the trader's data, the journal and the connection status
 * records, mostly polled with WaitFor.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using ForexStrategyBuilder.Core;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Infrastructure.TraderEntities;
using ForexStrategyBuilder.Infrastructure.TraderEnums;
using ForexStrategyBuilder.Infrastructure.TraderEvents;
using ForexStrategyBuilder.Infrastructure.TraderInterfaces;
using ForexStrategyBuilder.Tests.Presentation;
using Xunit;

namespace ForexStrategyBuilder.Tests.Core
{
    /// <summary>
    /// Trading through the program's trader manager and the bridge that BridgeFactory hands out,
    /// with the terminal stand-in playing a bar file of a rising market (see stubs/MetaTraderTerminal).
    /// </summary>
    public class TraderTests : IDisposable
    {
        private readonly PageHost host = new PageHost();
        private readonly IEventAggregator eventAggregator;
        private readonly ITraderManager traderManager;

        public TraderTests()
        {
            // The bar file and the variable are in place before any test adds a connection.
            PlayRisingMarket(host.Folders.Root);
            eventAggregator = host.Resolve<IEventAggregator>();
            traderManager = host.Resolve<ITraderManager>();
        }

        public void Dispose()
        {
            // Connections are removed before the host and its container are disposed.
            CloseConnections(traderManager);
            host.Dispose();
        }

        /// <summary> Has the terminal stand-in play a bar file of a rising market, 300 hourly bars. </summary>
        internal static void PlayRisingMarket(string folder)
        {
            var barFile = new StringBuilder();
            for (int bar = 0; bar < 300; bar++)
            {
                // Each bar opens 0.0001 above the one before, and its close equals the next bar's
                // open, so prices only rise. For example, bar 10 opens at 1.1010 with high 1.1012,
                // low 1.1009 and close 1.1011, and bar 299 opens at 1.1299.
                double open = 1.1 + bar * 0.0001;
                // One comma-separated line per bar holds the time to the minute, then open, high,
                // low and close to five decimals, and a fixed volume of 100. The invariant culture
                // keeps the decimal point a dot on any machine.
                barFile.AppendLine(string.Format(CultureInfo.InvariantCulture, "{0:yyyy-MM-dd HH:mm},{1:F5},{2:F5},{3:F5},{4:F5},100",
                    new DateTime(2020, 1, 6).AddHours(bar), open, open + 0.0002, open - 0.0001, open + 0.0001));
            }
            // The name carries symbol EURUSD and the 60-minute period, which the first test reads
            // back as EURUSD H1.
            string path = Path.Combine(folder, "EURUSD60.csv");
            File.WriteAllText(path, barFile.ToString());
            // The variable is set for the whole process, so each connection made afterwards sees
            // this path until CloseConnections clears it.
            Environment.SetEnvironmentVariable("TERMINAL_BAR_FILE", path);
        }

        /// <summary> Closes the connections and lets the terminal stand-in go. </summary>
        internal static void CloseConnections(ITraderManager traderManager)
        {
            foreach (int connectionId in traderManager.Connections)
                traderManager.RemoveConnection(connectionId);
            // Setting the value to null deletes the variable from the process environment.
            Environment.SetEnvironmentVariable("TERMINAL_BAR_FILE", null);
        }

        /// <summary> A user's custom indicator: it allows long entries only. </summary>
        public class LongEntriesOnly : Indicator
        {
            /// <summary>
            /// The indicator can be placed only in an open filter slot.
            /// </summary>
            public LongEntriesOnly()
            {
                IndicatorName = "Long Entries Only";
                PossibleSlots = new[] {SlotTypes.OpenFilter};
            }

            public override void Initialize(SlotTypes slotType)
            {
                // The parameters hold only the name, the slot type and execution at bar closing;
                // there are no numeric or list parameters to set.
                IndParam = new IndicatorParam {IndicatorName = IndicatorName, SlotType = slotType, ExecutionTime = ExecutionTime.AtBarClosing};
            }

            public override void Calculate(IDataSet dataSet)
            {
                DataSet = dataSet;
                // There is one value per bar. Every element of allowLong is set to 1, while the
                // short array keeps its default zeros, so every bar allows a long entry and none
                // allows a short one.
                var allowLong = new double[dataSet.Bars];
                for (int bar = 0; bar < allowLong.Length; bar++)
                    allowLong[bar] = 1;
                Component = new[]
                {
                    new IndicatorComp {CompName = "Is long entry allowed", DataType = IndComponentType.AllowOpenLong, Value = allowLong},
                    new IndicatorComp {CompName = "Is short entry allowed", DataType = IndComponentType.AllowOpenShort, Value = new double[dataSet.Bars]}
                };
            }
        }

        /// <summary> A strategy of the named indicators, one a slot, with their default parameters. </summary>
        internal static IStrategy NewStrategy(IIndicatorManager indicatorManager, string strategyName, params string[] indicators)
        {
            // The names list the opening slot first and the closing slot last, so Length - 2
            // counts the names between them, passed with zero as the second count. "Bar Opening",
            // "Long Entries Only", "Bar Closing" gives 1 and 0, and two names give 0 and 0.
            var strategy = new Strategy(indicators.Length - 2, 0) {StrategyName = strategyName};
            for (int slot = 0; slot < indicators.Length; slot++)
            {
                // Each slot gets a fresh indicator from the manager, initialised for the slot type
                // the strategy reports, and the slot keeps the indicator's name and default
                // parameters.
                IIndicator indicator = indicatorManager.CreateIndicator(indicators[slot]);
                indicator.Initialize(strategy.GetSlotType(slot));
                strategy.Slot[slot].IndicatorName = indicator.IndicatorName;
                strategy.Slot[slot].IndParam = indicator.IndParam;
            }
            return strategy;
        }

        /// <summary> Adds a connection as the auto trader page does and waits until it connects. </summary>
        private ITraderActions Connect(IStrategy strategy)
        {
            bool connected = false;
            // This is subscribed before the connection is added, so an early connected event still
            // sets the flag. The handler stays subscribed, so each call to Connect adds one more.
            eventAggregator.TraderConnectionConnected += (sender, e) => connected = true;
            // The tests later expect id 7 on journal records and pass it to RemoveConnection.
            ITraderActions trader = traderManager.AddConnection(7);
            trader.StrategyName = strategy.StrategyName;
            trader.Strategy = strategy;
            // The opened event is raised with the strategy's name and the id, as the auto trader
            // page does, after the connection has its strategy.
            eventAggregator.OnTraderConnectionOpened(new TraderConnectionEventArgs(strategy.StrategyName, 7));
            // WaitFor pumps messages for up to its default 20 seconds, and the test fails if the
            // connected event hasn't fired by then.
            Assert.True(host.WaitFor(() => connected));
            return trader;
        }

        private static JournalRecord Find(IJournalService journal, JournalIcons icon)
        {
            // Returns the first record with the icon in the journal's order, or null when there is
            // none.
            return journal.GetRecords().FirstOrDefault(record => record.Icon == icon);
        }

        [Fact]
        public void TheTraderConnectsAndAStrategySignalOpensAPositionThatTheJournalHolds()
        {
            var journal = host.Resolve<IJournalService>();
            var connectionStatus = host.Resolve<IConnectionStatusService>();
            var indicatorManager = host.Resolve<IIndicatorManager>();
            indicatorManager.AddUpdateCustomIndicator(new LongEntriesOnly());
            TraderAccountInfo account = null;
            TraderMarketInfo market = null;
            // This is subscribed before Connect raises the opened event, so the account and market
            // handlers are attached to the new connection's actions inside that event; the locals
            // then hold the latest info.
            eventAggregator.TraderConnectionOpened += (sender, e) =>
            {
                traderManager.GetTraderActions(e.ConnectionId).AccountInfoUpdated += (s, a) => account = a.AccountInfo;
                traderManager.GetTraderActions(e.ConnectionId).MarketInfoUpdated += (s, m) => market = m.MarketInfo;
            };

            ITraderActions trader = Connect(NewStrategy(indicatorManager, "Trader", "Bar Opening", "Long Entries Only", "Bar Closing"));

            Assert.Equal("EURUSD", trader.Data.Symbol);
            Assert.Equal(DataPeriod.H1, trader.Data.Period);
            // These values come from the latest account and market updates captured above.
            Assert.Equal("USD", account.Currency);
            Assert.Equal(10000, account.Balance);
            Assert.Equal(5, market.ModeDigits);

            // Since the filter allows long entries on every bar, starting trade is expected to
            // open a buy, which the journal records under the PosBuy icon.
            trader.RequestStartTrade();
            Assert.True(trader.IsTrading);
            Assert.True(host.WaitFor(() => Find(journal, JournalIcons.PosBuy) != null));

            JournalRecord position = Find(journal, JournalIcons.PosBuy);
            Assert.Equal(7, position.ConnectionId);
            Assert.StartsWith("EURUSD H1 Long 1 lot", position.Message);
            // The first three connection status messages, in order, trace opening, connecting and
            // starting trade.
            Assert.Equal(new[] {"Connection opened", "Connected to EURUSD H1", "Automatic trade started"},
                connectionStatus.GetRecords().Select(record => record.Message).Take(3));
        }

        [Fact]
        public void ManualOrdersOpenModifyAndCloseThePositionAndAnOrderPastTheMarginIsRefused()
        {
            var journal = host.Resolve<IJournalService>();
            // This strategy has no filter slot, only the opening and closing slots, so NewStrategy
            // passes 0 and 0.
            ITraderActions trader = Connect(NewStrategy(host.Resolve<IIndicatorManager>(), "Trader", "Bar Opening", "Bar Closing"));

            // 50 lots is more than the 10000 balance covers, so the order is refused and an error
            // record is posted. With no error record, Find would return null and reading Message
            // would throw.
            trader.PlaceOrder("EURUSD", OrderDirection.Buy, 50, 0, 0, 0, 0);
            Assert.EndsWith("failed to execute order! Returned: Not enough money", Find(journal, JournalIcons.Error).Message);

            trader.PlaceOrder("EURUSD", OrderDirection.Sell, 0.5, 0, 0, 0, 0);
            // Waits until the trader's data shows a short of 0.5 lots.
            Assert.True(host.WaitFor(() => trader.Data.PositionDirection == PosDirection.Short && trader.Data.PositionLots == 0.5));
            // Sets 50 and 100 points. For a short, the stop sits above and the take profit below,
            // so on five digits they lie 150 × 0.00001 = 0.0015 apart, whichever of the two is the
            // stop.
            trader.ModifyPosition("EURUSD", 50, 100, 0, 0);
            Assert.True(host.WaitFor(() => trader.Data.PositionStopLoss > 0));
            Assert.Equal(0.0015, trader.Data.PositionStopLoss - trader.Data.PositionTakeProfit, 5);

            trader.ClosePosition("EURUSD");
            // Closing clears the ticket to 0 and posts a PosSquare record.
            Assert.True(host.WaitFor(() => trader.Data.PositionTicket == 0 && Find(journal, JournalIcons.PosSquare) != null));
        }

        [Fact]
        public void TheTerminalClosesAPositionAtItsStopAndTheReconnectedTraderEntersOnEveryBarAlsoAfterAnExit()
        {
            var journal = host.Resolve<IJournalService>();
            var indicatorManager = host.Resolve<IIndicatorManager>();
            indicatorManager.AddUpdateCustomIndicator(new LongEntriesOnly());
            IStrategy strategy = NewStrategy(indicatorManager, "Trader", "Bar Opening", "Long Entries Only", "Bar Closing");
            ITraderActions trader = Connect(strategy);

            // A short position with a stop loss 5 points above the ask, in a rising market.
            trader.PlaceOrder("EURUSD", OrderDirection.Sell, 1, 5, 0, 0, 0);
            // The rising market reaches the stop, so the terminal closes the position; a PosSquare
            // record and a balance below 10000 mark it.
            Assert.True(host.WaitFor(() => Find(journal, JournalIcons.PosSquare) != null && trader.Data.AccountBalance < 10000));
            Assert.StartsWith("EURUSD H1 Activated Stop Loss at", Find(journal, JournalIcons.Information).Message);
            // Sold at the bid, bought back at the stop: the spread of 10 points and 5 more, 1 USD a point.
            Assert.Equal(10000 - 15, trader.Data.AccountBalance, 2);

            // Trade Settings > Ok reconnects: the terminal goes on with its balance.
            traderManager.RemoveConnection(7);
            // The same strategy is connected again under id 7.
            trader = Connect(strategy);
            Assert.Equal(10000 - 15, trader.Data.AccountBalance, 2);

            // Records the bar count at the start of trading, to count the bars added while
            // waiting.
            int firstBars = trader.Data.Set.Bars;
            trader.RequestStartTrade();
            // No buy was recorded earlier in this test, so the count covers only entries made
            // after trading starts.
            Assert.True(host.WaitFor(() => journal.GetRecords().Count(record => record.Icon == JournalIcons.PosBuy) == 3));
            // Three entries over exactly three new bars means one entry a bar, including bars that
            // follow a closed position.
            Assert.Equal(firstBars + 3, trader.Data.Set.Bars);
        }

        [Fact]
        public void AConnectionIdMustBeAFreeNonNegativeNumber()
        {
            // Takes id 3 so it counts as in use.
            traderManager.AddConnection(3);

            Assert.True(traderManager.ValidateId("4").IsValid);
            Assert.Equal("Number 3 is already in use. It must be a unique number.", traderManager.ValidateId("3").ErrorMessage);
            // "-1" is negative, "x" is not a number and "2147483648" is int.MaxValue + 1, which
            // doesn't fit an int; all three get the range message.
            foreach (string id in new[] {"-1", "x", "2147483648"})
                Assert.StartsWith("Connection ID must be a number between 0 and", traderManager.ValidateId(id).ErrorMessage);
        }

        [Fact]
        public void TheJournalKeepsNoMoreRecordsThanItsLengthAfterTheLengthIsLowered()
        {
            var journal = host.Resolve<IJournalService>();
            var settings = host.Resolve<ISettings>();
            // Length 5 while six records are posted, then lowered to 2 before one more is posted.
            settings.TradeJournalLength = 5;
            for (int record = 0; record < 6; record++)
                eventAggregator.OnJournalRecordPosted(new JournalRecordEventArgs(
                    new JournalRecord(JournalIcons.Information, DateTime.Now, 1, "Trader", "Record " + record)));
            settings.TradeJournalLength = 2;
            eventAggregator.OnJournalRecordPosted(new JournalRecordEventArgs(
                new JournalRecord(JournalIcons.Information, DateTime.Now, 1, "Trader", "Last")));

            // Only the newest two remain, oldest first, after the post that follows the lowering.
            Assert.Equal(new[] {"Record 5", "Last"}, journal.GetRecords().Select(record => record.Message));
        }
    }
}
