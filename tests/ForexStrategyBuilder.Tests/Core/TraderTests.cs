using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using ForexStrategyBuilder.Core;
using ForexStrategyBuilder.Core.Helpers;
using ForexStrategyBuilder.Core.Setup;
using ForexStrategyBuilder.Core.Trader;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Infrastructure.TraderEntities;
using ForexStrategyBuilder.Infrastructure.TraderEnums;
using ForexStrategyBuilder.Infrastructure.TraderEvents;
using ForexStrategyBuilder.Infrastructure.TraderInterfaces;
using Xunit;

namespace ForexStrategyBuilder.Tests.Core
{
    /// <summary>
    /// Trading through the bridge that BridgeFactory hands out, with the terminal stand-in playing
    /// a bar file of a rising market (see stubs/MetaTraderTerminal).
    /// </summary>
    public class TraderTests : IDisposable
    {
        private readonly string root;
        private readonly string previousDirectory;
        private readonly Settings settings = new Settings();
        private readonly EventAggregator eventAggregator = new EventAggregator();
        private readonly IndicatorManager indicatorManager;
        private readonly TraderManager traderManager;

        public TraderTests()
        {
            root = Path.Combine(Path.GetTempPath(), "fsb-tests-" + Guid.NewGuid().ToString("N"));
            string current = Path.Combine(root, "Program", "bin");
            Directory.CreateDirectory(current);
            previousDirectory = Environment.CurrentDirectory;
            Environment.CurrentDirectory = current;

            var barFile = new StringBuilder();
            DateTime time = new DateTime(2020, 1, 6);
            for (int bar = 0; bar < 300; bar++)
            {
                double open = 1.1 + bar * 0.0001;
                barFile.AppendLine(string.Format(CultureInfo.InvariantCulture, "{0:yyyy-MM-dd HH:mm},{1:F5},{2:F5},{3:F5},{4:F5},100",
                    time.AddHours(bar), open, open + 0.0002, open - 0.0001, open + 0.0001));
            }
            string path = Path.Combine(root, "EURUSD60.csv");
            File.WriteAllText(path, barFile.ToString());
            Environment.SetEnvironmentVariable("TERMINAL_BAR_FILE", path);

            var logger = new Logger();
            indicatorManager = new IndicatorManager(new CompilationManager(new CSharpCompiler(), new Libraries(new IoHelper(), logger)),
                new DirectoryStructure(), settings, logger);
            traderManager = new TraderManager(new BridgeFactory(), eventAggregator, indicatorManager, settings);
        }

        public void Dispose()
        {
            foreach (int connectionId in traderManager.Connections)
                traderManager.RemoveConnection(connectionId);
            Environment.SetEnvironmentVariable("TERMINAL_BAR_FILE", null);
            Environment.CurrentDirectory = previousDirectory;
            Directory.Delete(root, true);
        }

        /// <summary> A user's custom indicator: it allows long entries only. </summary>
        public class LongEntriesOnly : Indicator
        {
            public LongEntriesOnly()
            {
                IndicatorName = "Long Entries Only";
                PossibleSlots = new[] {SlotTypes.OpenFilter};
            }

            public override void Initialize(SlotTypes slotType)
            {
                IndParam = new IndicatorParam {IndicatorName = IndicatorName, SlotType = slotType, ExecutionTime = ExecutionTime.AtBarClosing};
            }

            public override void Calculate(IDataSet dataSet)
            {
                DataSet = dataSet;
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

        private IStrategy NewStrategy(params string[] indicators)
        {
            var strategy = new Strategy(indicators.Length - 2, 0) {StrategyName = "Trader"};
            for (int slot = 0; slot < indicators.Length; slot++)
            {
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
            eventAggregator.TraderConnectionConnected += (sender, e) => connected = true;
            ITraderActions trader = traderManager.AddConnection(7);
            trader.StrategyName = strategy.StrategyName;
            trader.Strategy = strategy;
            eventAggregator.OnTraderConnectionOpened(new TraderConnectionEventArgs(strategy.StrategyName, 7));
            WaitFor(() => connected);
            return trader;
        }

        private static void WaitFor(Func<bool> condition)
        {
            DateTime end = DateTime.Now.AddSeconds(20);
            while (!condition() && DateTime.Now < end)
                Thread.Sleep(100);
            Assert.True(condition());
        }

        private static JournalRecord Find(IJournalService journal, JournalIcons icon)
        {
            return journal.GetRecords().FirstOrDefault(record => record.Icon == icon);
        }

        [Fact]
        public void TheTraderConnectsAndAStrategySignalOpensAPositionThatTheJournalHolds()
        {
            var journal = new JournalService(eventAggregator, settings);
            var connectionStatus = new ConnectionStatusService(new TimeService(), eventAggregator, traderManager);
            indicatorManager.AddUpdateCustomIndicator(new LongEntriesOnly());
            TraderAccountInfo account = null;
            TraderMarketInfo market = null;
            eventAggregator.TraderConnectionOpened += (sender, e) =>
            {
                traderManager.GetTraderActions(e.ConnectionId).AccountInfoUpdated += (s, a) => account = a.AccountInfo;
                traderManager.GetTraderActions(e.ConnectionId).MarketInfoUpdated += (s, m) => market = m.MarketInfo;
            };

            ITraderActions trader = Connect(NewStrategy("Bar Opening", "Long Entries Only", "Bar Closing"));

            Assert.Equal("EURUSD", trader.Data.Symbol);
            Assert.Equal(DataPeriod.H1, trader.Data.Period);
            Assert.Equal("USD", account.Currency);
            Assert.Equal(10000, account.Balance);
            Assert.Equal(5, market.ModeDigits);

            trader.RequestStartTrade();
            Assert.True(trader.IsTrading);
            WaitFor(() => Find(journal, JournalIcons.PosBuy) != null);

            JournalRecord position = Find(journal, JournalIcons.PosBuy);
            Assert.Equal(7, position.ConnectionId);
            Assert.StartsWith("EURUSD H1 Long 1 lot", position.Message);
            Assert.Equal(new[] {"Connection opened", "Connected to EURUSD H1", "Automatic trade started"},
                connectionStatus.GetRecords().Select(record => record.Message).Take(3));
        }

        [Fact]
        public void ManualOrdersOpenModifyAndCloseThePositionAndAnOrderPastTheMarginIsRefused()
        {
            var journal = new JournalService(eventAggregator, settings);
            ITraderActions trader = Connect(NewStrategy("Bar Opening", "Bar Closing"));

            trader.PlaceOrder("EURUSD", OrderDirection.Buy, 50, 0, 0, 0, 0);
            Assert.EndsWith("failed to execute order! Returned: Not enough money", Find(journal, JournalIcons.Error).Message);

            trader.PlaceOrder("EURUSD", OrderDirection.Sell, 0.5, 0, 0, 0, 0);
            WaitFor(() => trader.Data.PositionDirection == PosDirection.Short && trader.Data.PositionLots == 0.5);
            trader.ModifyPosition("EURUSD", 50, 100, 0, 0);
            WaitFor(() => trader.Data.PositionStopLoss > 0);
            Assert.Equal(0.0015, trader.Data.PositionStopLoss - trader.Data.PositionTakeProfit, 5);

            trader.ClosePosition("EURUSD");
            WaitFor(() => trader.Data.PositionTicket == 0 && Find(journal, JournalIcons.PosSquare) != null);
        }

        [Fact]
        public void AConnectionIdMustBeAFreeNonNegativeNumber()
        {
            traderManager.AddConnection(3);

            Assert.True(traderManager.ValidateId("4").IsValid);
            Assert.Equal("Number 3 is already in use. It must be a unique number.", traderManager.ValidateId("3").ErrorMessage);
            foreach (string id in new[] {"-1", "x", "2147483648"})
                Assert.StartsWith("Connection ID must be a number between 0 and", traderManager.ValidateId(id).ErrorMessage);
        }

        [Fact]
        public void TheJournalKeepsNoMoreRecordsThanItsLengthAfterTheLengthIsLowered()
        {
            var journal = new JournalService(eventAggregator, settings);
            settings.TradeJournalLength = 5;
            for (int record = 0; record < 6; record++)
                eventAggregator.OnJournalRecordPosted(new JournalRecordEventArgs(
                    new JournalRecord(JournalIcons.Information, DateTime.Now, 1, "Trader", "Record " + record)));
            settings.TradeJournalLength = 2;
            eventAggregator.OnJournalRecordPosted(new JournalRecordEventArgs(
                new JournalRecord(JournalIcons.Information, DateTime.Now, 1, "Trader", "Last")));

            Assert.Equal(new[] {"Record 5", "Last"}, journal.GetRecords().Select(record => record.Message));
        }
    }
}
