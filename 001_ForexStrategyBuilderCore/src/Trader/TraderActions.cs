/*
 * Runs one live trading connection. It pings a trading terminal through a bridge, turns each tick
 * or ping reply into market, account, position and bar data, recalculates the strategy's
 * indicators, and sends entry, exit and modify orders. Control arrives on two paths, the
 * one-second ping timer and the bridge's tick event. Both run under feedLocker and both end in
 * UpdateTickData, which updates bars under barsLocker, classifies the tick and, while trading,
 * calls CalculateTrade. Trading state starts in StartTrade, which saves the symbol, period and
 * account and caches the strategy's execution settings, and ends in StopTrade on a user request, a
 * disconnect or a chart change. InitDataFeed must run before any feed work, and DeinitDataFeed
 * detaches both feed paths.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Timers;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Events;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Infrastructure.TraderEntities;
using ForexStrategyBuilder.Infrastructure.TraderEnums;
using ForexStrategyBuilder.Infrastructure.TraderEvents;
using ForexStrategyBuilder.Infrastructure.TraderInterfaces;

namespace ForexStrategyBuilder.Core.Trader
{
    /// <summary>
    /// Implements ITraderActions for a single connection identified by Data.ConnectionId; every
    /// journal record and event it raises carries that id and StrategyName.
    /// </summary>
    public sealed class TraderActions : ITraderActions
    {
        #region Variables

        /// <summary>
        /// Link to the terminal: it supplies ticks, ping replies, terminal, account and market
        /// info, and bars, and it executes order send, close and modify requests.
        /// </summary>
        private readonly IBridge bridge;
        /// <summary>
        /// Receives journal records, account updates, chart-updating notices, connection notices
        /// and warning messages produced by this class.
        /// </summary>
        private readonly IEventAggregator eventAggregator;
        /// <summary>
        /// Creates a fresh indicator instance by name every time CalculateIndicator runs, so no
        /// indicator object is reused between recalculations.
        /// </summary>
        private readonly IIndicatorManager indicatorManager;
        /// <summary>
        /// Read at the moment of use, so changes to journal verbosity, slippage, bar close advance
        /// or the long entry price source take effect on the next tick.
        /// </summary>
        private readonly ISettings settings;

        /// <summary>
        /// Guards UpdateBars. Both feed paths take it while already holding feedLocker, so the lock
        /// order is always feedLocker first, then barsLocker.
        /// </summary>
        private readonly object barsLocker = new object();
        /// <summary>
        /// Serialises tick handling and ping results, which otherwise arrive on the bridge's thread
        /// and on thread-pool threads and share all of the state below.
        /// </summary>
        private readonly object feedLocker = new object();

        /// <summary>
        /// Open time of the last bar for which a Close or OpenClose tick was passed to
        /// CalculateTrade; UpdateBars compares it with the bar two places back to detect a
        /// secondary close.
        /// </summary>
        private DateTime barOpenTimeForLastCloseEvent = DateTime.MinValue;
        /// <summary>
        /// Open time of the bar that already produced a close event in GetTickType, so later ticks
        /// in the same closing window become AfterClose; cleared when a new bar opens.
        /// </summary>
        private DateTime lastBarCloseEventTime = DateTime.MinValue;
        /// <summary>
        /// Open time of the last bar seen by IsBarChanged. GetTickType reads it before IsBarChanged
        /// replaces it, so both compare against the previous pass.
        /// </summary>
        private DateTime lastBarTime = DateTime.MinValue;
        /// <summary>
        /// Tolerance for price comparisons and for treating a price or level as zero.
        /// </summary>
        private const double Epsilon = 0.000001;
        /// <summary>
        /// Price of the last Stop Loss or Take Profit activation logged by CheckActivatedStops, so
        /// one activation repeated on later ticks is recorded once.
        /// </summary>
        private double lastActivatedPrice;
        /// <summary>
        /// Together with savedSymbol and savedPeriod, identifies the trading session;
        /// IsSameTradeSession restarts trading after reconnection only when all three match.
        /// </summary>
        private int savedAccountNumber;
        /// <summary>
        /// Count of consecutive failed pings. Any tick resets it, and it drives the journal cadence
        /// and the status values in OnPingFailed and the disconnect in PingCompleted.
        /// </summary>
        private int pingAttempt;
        /// <summary>
        /// Last status published; SetConnectionStatus raises ConnectionStatusUpdated only when a
        /// new value differs from this one.
        /// </summary>
        private ConnectionStatus connectionStatus;
        /// <summary>
        /// Set when a missing-bars error is journaled, so the "Enough bars received" message is
        /// written once when bars suffice again.
        /// </summary>
        private bool isNotEnoughBars;
        /// <summary>
        /// True until the first successful ping and again after Disconnect; while it is true,
        /// failed pings are neither counted nor journaled.
        /// </summary>
        private bool isWaitingForConnection = true;
        private DataPeriod savedPeriod;
        /// <summary>
        /// Local clock time of the last tick. The ping timer stays quiet for one second after it,
        /// UpdateBars trades only once it is set, and PingCompleted uses it to extrapolate server
        /// time.
        /// </summary>
        private DateTime tickLocalTime = DateTime.MinValue;
        /// <summary>
        /// Server time of the last tick, the base that PingCompleted adds elapsed local time to.
        /// </summary>
        private DateTime tickServerTime = DateTime.MinValue;
        /// <summary>
        /// Bar count taken from the first "N Bars Exit" slot found in PrepareBarCloseOrderType, or
        /// 0 when the strategy has none.
        /// </summary>
        private int nBarsExit;
        private string savedSymbol;
        /// <summary>
        /// Created by InitDataFeed and detached by DeinitDataFeed.
        /// </summary>
        private System.Timers.Timer pingTimer;

        /// <summary>
        /// Derived from the closing slot's execution time in PrepareBarCloseOrderType; selects
        /// bar-event, price-crossing or no exit logic in CalculateTrade.
        /// </summary>
        private StrategyPriceType closeStrPriceType;
        private ExecutionTime closeExecutionTime;
        /// <summary>
        /// Group names of the closing filters, read by AnalyzeExitDirection when logical groups are
        /// on.
        /// </summary>
        private List<string> closingLogicGroups;
        /// <summary>
        /// Per-group permission for long entries; keys are built once in PrepareBarCloseOrderType
        /// and the values are rewritten on each AnalyzeEntryDirection call.
        /// </summary>
        private Dictionary<string, bool> groupsAllowLong;
        private Dictionary<string, bool> groupsAllowShort;
        /// <summary>
        /// Set after a successful automatic long entry; DoEntryTrade clears both entry flags when
        /// the last bar differs from timeLastEntryBar, allowing one entry per direction per bar.
        /// </summary>
        private bool isEnteredLong;
        private bool isEnteredShort;
        /// <summary>
        /// Names of the opening logical groups, taken from the keys of groupsAllowLong.
        /// </summary>
        private List<string> openingLogicGroups;
        /// <summary>
        /// Derived from the opening slot's execution time; selects bar-event or price-crossing
        /// entry logic in CalculateTrade.
        /// </summary>
        private StrategyPriceType openStrPriceType;
        private ExecutionTime openExecutionTime;
        /// <summary>
        /// Open time of the bar of the last successful automatic entry; used by the per-bar entry
        /// flags and by the "Enter Once" limits.
        /// </summary>
        private DateTime timeLastEntryBar;
        /// <summary>
        /// Copied from the strategy in PrepareBarCloseOrderType; ClearBarCloseOrderType reads it to
        /// undo the "All" group assignment on the opening and closing slots.
        /// </summary>
        private bool isGroupsAllowed;
        private IStrategy strategy;

        #endregion Variables

        #region Infrastructure fields

        private IDataMarket dataMarket;

        private string strategyName;
        private bool isConnectionActive;
        private bool isTrading;

        #endregion Infrastructure fields

        #region Construction/Destruction

        /// <summary>
        /// Rejects any null dependency with ArgumentNullException naming the parameter. Strategy
        /// and StrategyName are assigned later through properties, and the feed paths read
        /// Strategy, so it needs to be set before InitDataFeed.
        /// </summary>
        public TraderActions(IBridge bridgeMT4, IDataMarket dataMarket,
            IEventAggregator eventAggregator, IIndicatorManager indicatorManager, ISettings settings)
        {
            if (bridgeMT4 == null) throw new ArgumentNullException("bridgeMT4");
            if (dataMarket == null) throw new ArgumentNullException("dataMarket");
            if (eventAggregator == null) throw new ArgumentNullException("eventAggregator");
            if (indicatorManager == null) throw new ArgumentNullException("indicatorManager");
            if (settings == null) throw new ArgumentNullException("settings");

            bridge = bridgeMT4;
            this.eventAggregator = eventAggregator;
            this.indicatorManager = indicatorManager;
            this.settings = settings;
            // Assigned through the Data property, which every other member uses instead of the
            // field.
            Data = dataMarket;
        }

        #endregion Construction/Destruction

        #region ITradeActions Members

        #region Public

        /// <summary>
        /// Gets the data market connector.
        /// </summary>
        public IDataMarket Data
        {
            get { return dataMarket; }
            set { dataMarket = value; }
        }

        /// <summary> Deinitializes the data feed. </summary>
        public void DeinitDataFeed()
        {
            // pingTimer is null when InitDataFeed was never called. Detaching the handler before
            // stopping keeps new pings from starting while trading is being stopped.
            if (pingTimer != null)
            {
                pingTimer.Elapsed -= PingTimerElapsed;
                pingTimer.Stop();
            }
            StopTrade();
            if (bridge != null)
            {
                bridge.TickReceived -= BridgeTickReceived;
                // The tick handler is removed before the bridge is stopped, so no further tick
                // reaches BridgeTickReceived.
                bridge.Stop();
            }
        }

        /// <summary> Requests to start trading. </summary>
        public void RequestStartTrade()
        {
            // StartTrade returns without action unless connected and not already trading, and it
            // journals an error when too few bars are loaded.
            StartTrade();
        }

        /// <summary> Requests to stop trading. </summary>
        public void RequestStopTrade()
        {
            // The saved session is cleared below only when a running trade is stopped. A user stop
            // therefore is not undone by IsSameTradeSession on a later reconnection, while a stop
            // caused by Disconnect keeps the saved values and resumes.
            if (!IsTrading) 
                return;

            StopTrade();

            // These values are what IsSameTradeSession compares; a chart would have to report an
            // empty symbol, W1 and account 0 to match them.
            savedSymbol = "";
            savedPeriod = DataPeriod.W1;
            savedAccountNumber = 0;
        }

        /// <summary> Requests the market info. </summary>
        public void RequestMarketInfo()
        {
            // Queries market info for the current symbol on a pool thread; the continuation raises
            // MarketInfoUpdated only when the info IsSet, and it runs outside feedLocker.
            Task<TraderMarketInfo>.Factory.StartNew(GetMarketInfo).ContinueWith(MarketInfoReceived);
        }

        /// <summary> Requests the account info. </summary>
        public void RequestAccountInfo()
        {
            // Same pattern as RequestMarketInfo for account info; AccountInfoUpdated is raised
            // only when the reply IsSet.
            Task<TraderAccountInfo>.Factory.StartNew(GetAccountInfo).ContinueWith(AccountInfoReceived);
        }

        /// <summary>
        /// These events are raised synchronously on the calling thread, which may be the bridge's
        /// tick thread or a pool thread; when raised from feed processing the handlers run inside
        /// feedLocker.
        /// </summary>
        public event EventHandler<ConnectionUpdateEventArgs> ConnectionUpdated;

        public event EventHandler<ConnectionStatusUpdateEventArgs> ConnectionStatusUpdated;

        public event EventHandler<FeedInfoUpdateEventArgs> FeedInfoUpdated;

        public event EventHandler<MarketInfoUpdateEventArgs> MarketInfoUpdated;

        public event EventHandler<AccountInfoUpdateEventArgs> AccountInfoUpdated;

        public event EventHandler<TradeStripEventArgs> TradeStripUpdated;

        /// <summary> Initializes the data feed. </summary>
        public void InitDataFeed()
        {
            // Resetting the tick time makes the first timer tick ping at once and keeps UpdateBars
            // from trading until a real tick has arrived.
            tickLocalTime = DateTime.MinValue;
            // The bridge is started before the tick subscription and the timer, so the first ping
            // is sent about one second after Start.
            bridge.Start(Data.ConnectionId);
            bridge.TickReceived += BridgeTickReceived;
            // Interval is in milliseconds; PingTimerElapsed decides on each tick whether a ping is
            // really needed.
            pingTimer = new System.Timers.Timer{Interval = 1000.0};
            pingTimer.Elapsed += PingTimerElapsed;
            pingTimer.Start();
        }

        #endregion Public

        #region Private

        #region Data feed

        /// <summary> Pings the terminal when no tick has arrived for a second. </summary>
        private void PingTimerElapsed(object sender, ElapsedEventArgs e)
        {
            // A tick within the last second already proves the link. Example: a tick at
            // 10:00:00.400 skips the timer tick at 10:00:01.000, but the timer tick at
            // 10:00:01.500 sends a ping.
            if (DateTime.Now < tickLocalTime.AddSeconds(1.0))
                return;

            // Nothing waits for an earlier ping to finish, so with a terminal slower than one
            // second several replies may be processed in turn under the lock.
            lock (feedLocker)
            {
                // The ping runs on a pool thread. PingCompleted runs under the same lock as tick
                // handling.
                Task<FeedInfo>.Factory.StartNew(PingTerminal).ContinueWith(task =>
                {
                    lock (feedLocker)
                        PingCompleted(task);
                });
            }
        }

        /// <summary> Processes a tick received from the bridge. </summary>
        private void BridgeTickReceived(object sender, FeedInfoUpdateEventArgs e)
        {
            // Shares feedLocker with PingCompleted, so a tick and a ping result never update Data
            // at the same time.
            lock (feedLocker)
            {
                FeedInfo feedInfo = e.FeedInfo;
                // Any tick proves the link is back, so the failure counter is cleared even when
                // Data is not yet connected.
                if (pingAttempt > 0 && settings.IsTradeJournalShowSystemMessages)
                    WriteToJournal(JournalIcons.System, "{0} {1} Tick received after an unsuccessful ping.",
                        feedInfo.Symbol, feedInfo.Period);
                pingAttempt = 0;

                // Ticks that arrive before PingCompleted has loaded market data are dropped; a
                // connection is only established through the ping path.
                if (!Data.IsConnected)
                    return;

                // Recorded before the chart check, so the ping timer stays quiet even after a tick
                // from a different chart.
                tickLocalTime = DateTime.Now;
                tickServerTime = feedInfo.Time;

                // IsConnected is true at this point, so the check reduces to a different symbol or
                // period. Clearing IsConnected makes the next successful ping see a changed chart
                // and reload everything in PingCompleted.
                if (IsChartChanged(feedInfo.Symbol, feedInfo.Period))
                {
                    StopTrade();
                    Data.IsConnected = false;
                    WriteToJournal(JournalIcons.Warning, "{0} {1} Tick received from a different chart!",
                        feedInfo.Symbol, feedInfo.Period);
                    return;
                }

                // Ticks always request a chart update; pings request one only on a new connection.
                UpdateTickData(feedInfo, true);
                SetConnectionStatus(ConnectionStatus.Connected);
                PublishAccountUpdate(feedInfo);
            }
        }

        /// <summary> Reads the terminal information. </summary>
        private bool UpdateTerminalInfo()
        {
            // Returns false without touching Data when the terminal has not supplied its info;
            // PingCompleted then stops and the next ping retries.
            TerminalInfo terminalInfo = bridge.GetTerminalInfo();
            if (!terminalInfo.IsSet)
                return false;

            Data.TerminalName = terminalInfo.TerminalName;
            Data.TerminalCompany = terminalInfo.TerminalCompany;
            Data.TerminalPath = terminalInfo.TerminalPath;
            Data.ExpertVersion = terminalInfo.ExpertVersion;
            Data.LibraryVersion = terminalInfo.LibraryVersion;
            return true;
        }

        /// <summary> Handles an unsuccessful ping. </summary>
        private void OnPingFailed()
        {
            // The first failure and every tenth one (10, 20, 30 and so on) are journaled, so a
            // long outage does not flood the journal.
            pingAttempt++;
            if (pingAttempt == 1 || pingAttempt % 10 == 0)
            {
                if (settings.IsTradeJournalShowSystemMessages)
                    WriteToJournal(JournalIcons.System, "Unsuccessful ping # {0}.", pingAttempt);
            }

            // Written exactly once per outage, at the thirtieth failure, whatever the
            // system-message setting.
            if (pingAttempt == 30)
                WriteToJournal(JournalIcons.Warning, "There is no connection with MetaTrader.");

            // Status is WrongPing for attempts 1 to 29 and WrongPings for 30 to 59. At 60, PingCompleted
            // disconnects and sets NotConnected.
            if (pingAttempt < 60)
            {
                ConnectionStatus status = pingAttempt < 30 ? ConnectionStatus.WrongPing : ConnectionStatus.WrongPings;
                SetConnectionStatus(status);
            }
        }

        /// <summary> Sets the connection data after a successful connection. </summary>
        private void OnConnected(FeedInfo feedInfo)
        {
            // Called by PingCompleted after InitMarketData succeeded, so Data.Set already holds
            // the new chart; the tick's spread, tick value and symbol then overwrite the values
            // loaded from market info.
            Data.Bid = feedInfo.Bid;
            Data.Ask = feedInfo.Ask;
            Data.Set.Properties.Spread = feedInfo.Spread;
            Data.Set.Properties.TickValue = feedInfo.TickValue;
            Data.Set.Properties.BaseFileName = feedInfo.Symbol;
            // From this point BridgeTickReceived accepts ticks instead of dropping them.
            Data.IsConnected = true;

            PublishTradeStatusUpdate();
            PublishConnectionUpdate(feedInfo);
            OnFeedInfoUpdated(new FeedInfoUpdateEventArgs(Data.ConnectionId, feedInfo));

            string message = string.Format("Connected to {0} by {1}", Data.TerminalName, Data.TerminalCompany);
            WriteToJournal(JournalIcons.Connected, "{0} {1} {2}", feedInfo.Symbol, feedInfo.Period, message);

            PublishAccountUpdate(feedInfo);
            eventAggregator.OnTraderConnectionConnected(new TraderConnectionEventArgs(StrategyName, Data.ConnectionId));

            // Automatic trading resumes only when symbol, period and account match those saved
            // when trading last started; RequestStopTrade clears them so a user stop is not undone
            // here.
            if (IsSameTradeSession())
                StartTrade();
        }

        /// <summary> Updates the market, position and account data from a tick. </summary>
        private void UpdateTickData(FeedInfo feedInfo, bool updateChart)
        {
            // Compared against the previous Bid before it is overwritten; UpdateBars uses this
            // flag as one of the triggers for running trade logic.
            bool isPriceChanged = Math.Abs(Data.Bid - feedInfo.Bid) > Epsilon;

            Data.Bid = feedInfo.Bid;
            Data.Ask = feedInfo.Ask;
            Data.Set.SetBidAsk(feedInfo.Bid, feedInfo.Ask);
            Data.Set.SetServerTime(feedInfo.Time);
            Data.Set.Properties.Spread = feedInfo.Spread;
            Data.Set.Properties.TickValue = feedInfo.TickValue;
            Data.ServerTime = feedInfo.Time;

            // Parsing comes first so that CheckActivatedStops sees the activated stop prices
            // carried by this same tick.
            ParseTickParameters(feedInfo.Parameters);
            CheckActivatedStops();
            PublishConnectionUpdate(feedInfo);
            OnFeedInfoUpdated(new FeedInfoUpdateEventArgs(Data.ConnectionId, feedInfo));
            // Bars are updated and trade logic may run before the position and account lines
            // below, so CalculateTrade works with the position state stored from the previous
            // tick.
            UpdateBars(feedInfo.Symbol, feedInfo.Period, feedInfo.Time, isPriceChanged, updateChart);

            // The position is journaled only when SetCurrentPosition returns true.
            if (Data.SetCurrentPosition(feedInfo.PositionTicket, feedInfo.PositionDirection, feedInfo.PositionLots,
                feedInfo.PositionOpenPrice, feedInfo.PositionOpenTime, feedInfo.PositionStopLoss,
                feedInfo.PositionTakeProfit, feedInfo.PositionProfit, feedInfo.PositionComment))
                WritePositionToJournal();

            if (Data.SetCurrentAccount(feedInfo.AccountBalance, feedInfo.AccountEquity, feedInfo.AccountProfit, feedInfo.AccountFreeMargin))
                WriteToJournal(JournalIcons.Currency, "Account Balance {0:F2}, Equity {1:F2}, Profit {2:F2}, Free Margin {3:F2}",
                    feedInfo.AccountBalance, feedInfo.AccountEquity, feedInfo.AccountProfit, feedInfo.AccountFreeMargin);

            // A position left without the stops a failed order asked for gets a modify request on
            // each tick, until IsWrongStopsExecution reaches its retry limit.
            if (IsWrongStopsExecution())
                ResendWrongStops();

            // Runs last, after the position lots of this tick are known, to track whether a sent
            // close order took effect.
            CheckFailedCloseOrder(feedInfo.PositionLots);
        }

        /// <summary> Resets the connection. </summary>
        private void Disconnect()
        {
            // Reached from PingCompleted after sixty failed pings. Setting isWaitingForConnection
            // stops further failures from being counted until a ping succeeds again.
            isWaitingForConnection = true;
            pingAttempt = 0;
            Data.IsConnected = false;
            StopTrade();

            WriteToJournal(JournalIcons.Disconnected, "Not Connected");

            // Prices, account and position are zeroed so the next connection starts from empty
            // values; its first tick then always counts as a price change.
            Data.Bid = 0;
            Data.Ask = 0;
            Data.SetCurrentAccount(0, 0, 0, 0);
            if (Data.SetCurrentPosition(0, PosDirection.None, 0, 0, DateTime.MinValue, 0, 0, 0, ""))
                WritePositionToJournal();

            PublishTradeStatusUpdate();
            SetConnectionStatus(ConnectionStatus.NotConnected);
        }

        /// <summary> Checks whether the feed comes from another chart. </summary>
        private bool IsChartChanged(string symbol, DataPeriod period)
        {
            // A disconnected state counts as a changed chart, which is how PingCompleted decides
            // to run the full connection sequence.
            if (!Data.IsConnected)
                return true;

            if (Data.Symbol != symbol)
                return true;

            return Data.Period != period;
        }

        /// <summary> Loads the account and market data for a new chart. </summary>
        private bool InitMarketData(string symbol, DataPeriod period)
        {
            // Data is reset before any bridge call, so a failed load leaves it cleared rather than
            // holding the previous chart's values.
            Data.ResetBidAskClose();
            Data.ResetAccountStats();
            Data.ResetPositionStats();
            Data.ResetBarStats();

            // The bridge is told which extra series to send with ticks before any bars are loaded.
            SetLtfMetaData(symbol, period);

            if (!UpdateAccountInfo(symbol, period))
                return false;

            if (!LoadMarketData(symbol, period))
                return false;

            // Builds a .NET numeric format from the instrument's digits, for example "F5" for five
            // digits, used whenever a price is written to the journal.
            Data.Ff = string.Format("F{0}", Data.Set.Properties.Digits);
            Data.Period = period;
            PublishTradeStatusUpdate();

            return true;
        }

        /// <summary> Sends the list of additional data series to the bridge. </summary>
        private void SetLtfMetaData(string symbol, DataPeriod period)
        {
            // Each series adds its symbol and the integer value of its period. Example: series
            // EURUSD 15 and GBPUSD 60 give "EURUSD;15;GBPUSD;60" once the trailing ';' is trimmed;
            // no series gives an empty string.
            var metaData = new StringBuilder();
            foreach (DataId dataId in Strategy.GetIndicatorsDataId(symbol, period))
                metaData.Append(dataId.Symbol + ";" + (int)dataId.Period + ";");

            string text = metaData.ToString().TrimEnd(';');
            bridge.SetLtfMetaData(text);
        }

        /// <summary> Reads the account information. </summary>
        private bool UpdateAccountInfo(string symbol, DataPeriod period)
        {
            // Returns false, journaling only when system messages are shown, if the terminal has
            // not supplied account info; InitMarketData then aborts.
            TraderAccountInfo accountInfo = bridge.GetAccountInfo();
            if (!accountInfo.IsSet)
            {
                if (settings.IsTradeJournalShowSystemMessages)
                    WriteToJournal(JournalIcons.Error, "{0} {1} Cannot receive account information!", symbol, period);
                return false;
            }

            if (settings.IsTradeJournalShowSystemMessages)
                WriteToJournal(JournalIcons.System, "{0} {1} Account information received.", symbol, period);

            // Account name, demo flag and currency are stored on Data before the balances, and
            // AccountInfoUpdated is raised with the raw reply.
            Data.AccountName = accountInfo.Name;
            Data.IsDemoAccount = accountInfo.IsDemo;
            Data.AccountCurrency = accountInfo.Currency;
            Data.SetCurrentAccount(accountInfo.Balance, accountInfo.Equity, accountInfo.Profit, accountInfo.FreeMargin);
            OnAccountInfoUpdated(new AccountInfoUpdateEventArgs(Data.ConnectionId, accountInfo));

            return true;
        }

        /// <summary> Loads the market info and bars for the chart and the indicators' data series. </summary>
        private bool LoadMarketData(string symbol, DataPeriod period)
        {
            // Indicator series are keyed with the terminal name; Contains relies on DataId
            // equality to keep each series once.
            var dataIds = new List<DataId>();
            foreach (DataId indicatorDataId in Strategy.GetIndicatorsDataId(symbol, period))
            {
                var dataId = new DataId(Data.TerminalName, indicatorDataId.Symbol, indicatorDataId.Period);
                if (!dataIds.Contains(dataId))
                    dataIds.Add(dataId);
            }

            // The chart's own series is built with the two-argument DataId constructor and added
            // last.
            var chartDataId = new DataId(symbol, period);
            if (!dataIds.Contains(chartDataId))
                dataIds.Add(chartDataId);

            // Any failure for any series aborts the whole load with false; series stored before
            // the failure stay in Data.
            foreach (DataId dataId in dataIds)
            {
                TraderMarketInfo marketInfo = bridge.GetMarketInfoAll(dataId.Symbol);
                if (!marketInfo.IsSet)
                {
                    if (settings.IsTradeJournalShowSystemMessages)
                        WriteToJournal(JournalIcons.System, "{0} Cannot update market info.", dataId.Symbol);
                    return false;
                }

                // Market info is published for every series sharing the chart's period or symbol,
                // not only for the chart itself.
                if (dataId.Period == period || dataId.Symbol == symbol)
                    OnMarketInfoUpdated(new MarketInfoUpdateEventArgs(Data.ConnectionId, marketInfo));

                // Each series is requested with RequiredBars, the same depth UpdateBars asks for
                // on every tick.
                ISeriesSet bars = bridge.GetBars(dataId.Symbol, dataId.Period, RequiredBars);
                if (bars == null)
                {
                    if (settings.IsTradeJournalShowSystemMessages)
                        WriteToJournal(JournalIcons.System, "{0} {1} Cannot receive bars!", dataId.Symbol, dataId.Period);
                    return false;
                }

                // A series with fewer bars than Strategy.FirstBar cannot feed the indicators, so
                // the load fails.
                if (bars.Count < Strategy.FirstBar)
                {
                    if (settings.IsTradeJournalShowSystemMessages)
                        WriteToJournal(JournalIcons.Error, "{0} {1} Cannot receive enough bars!", dataId.Symbol, dataId.Period);
                    return false;
                }

                if (settings.IsTradeJournalShowSystemMessages)
                    WriteToJournal(JournalIcons.System, "{0} {1} Market data updated, {2} bars downloaded.",
                        dataId.Symbol, dataId.Period, bars.Count);

                // The bar arrays are copied element by element into a new DataSet sized to
                // bars.Count, with instrument properties built from this series' own market info.
                var dataSet = new DataSet(dataId.Symbol, dataId.Period, bars.Count)
                {
                    Properties = GetInstrumentProperties(marketInfo, dataId.Symbol)
                };
                dataSet.DataParams = new DataParams {Period = dataId.Period, Symbol = dataId.Symbol};

                bars.Time.CopyTo(dataSet.Time, 0);
                bars.Open.CopyTo(dataSet.Open, 0);
                bars.High.CopyTo(dataSet.High, 0);
                bars.Low.CopyTo(dataSet.Low, 0);
                bars.Close.CopyTo(dataSet.Close, 0);
                bars.Volume.CopyTo(dataSet.Volume, 0);

                // The chart series becomes Data.Set; every other series is stored by DataId for
                // indicators that use another symbol or period.
                if (dataId.Period == period && dataId.Symbol == symbol)
                {
                    Data.Set = dataSet;
                }
                else
                {
                    dataSet.DataId = dataId;
                    Data.InitializeLtfData(dataId, dataSet);
                }
            }

            return true;
        }

        /// <summary> Creates the instrument properties from the market info. </summary>
        private IInstrumentProperties GetInstrumentProperties(TraderMarketInfo marketInfo, string symbol)
        {
            // Market info is mapped field by field; LotSize and Digits are truncated to int, and
            // SetPrecision runs only after every field is filled.
            var properties = new InstrumentProperties
            {
                Symbol = symbol,
                LotSize = (int)marketInfo.ModeLotSize,
                MinLot = marketInfo.ModeMinLot,
                MaxLot = marketInfo.ModeMaxLot,
                LotStep = marketInfo.ModeLotStep,
                Digits = (int)marketInfo.ModeDigits,
                Spread = marketInfo.ModeSpread,
                SwapLong = marketInfo.ModeSwapLong,
                SwapShort = marketInfo.ModeSwapShort,
                TickValue = marketInfo.ModeTickValue,
                StopLevel = marketInfo.ModeStopLevel,
                MarginRequired = marketInfo.ModeMarginRequired
            };
            properties.SetPrecision();
            return properties;
        }

        /// <summary> Updates the bars, recalculates the strategy and executes the trade logic. </summary>
        private void UpdateBars(string symbol, DataPeriod period, DateTime time, bool isPriceChanged, bool updateChart)
        {
            // Runs inside feedLocker from both feed paths; barsLocker adds a second guard around
            // the shared Data.Set arrays.
            lock (barsLocker)
            {
                bool isUpdateChart = updateChart;
                // The bridge returns the latest RequiredBars bars of the chart on each call.
                ISeriesSet bars = bridge.GetBars(symbol, period, RequiredBars);

                // With system messages on, a missing or short series is journaled and flagged;
                // with them off, the method returns quietly without setting isNotEnoughBars.
                if (bars == null && settings.IsTradeJournalShowSystemMessages)
                {
                    isNotEnoughBars = true;
                    WriteToJournal(JournalIcons.Error, "{0} {1} Cannot receive bars!", symbol, period);
                    return;
                }
                if (bars == null)
                    return;

                if (bars.Count < Strategy.FirstBar && settings.IsTradeJournalShowSystemMessages)
                {
                    isNotEnoughBars = true;
                    WriteToJournal(JournalIcons.Error, "{0} {1} Cannot receive enough bars!", symbol, period);
                    return;
                }

                int count = bars.Count;
                if (count < Strategy.FirstBar)
                    return;

                if (isNotEnoughBars && settings.IsTradeJournalShowSystemMessages)
                {
                    isNotEnoughBars = false;
                    WriteToJournal(JournalIcons.Information, "{0} {1} Enough bars received!", symbol, period);
                }

                // Index of the forming bar. Example: 300 bars give last = 299.
                int last = count - 1;
                // Called before IsBarChanged, so GetTickType still sees the previous pass's last
                // bar in lastBarTime.
                TickType tickType = GetTickType(period, bars.Time[last], time, bars.Volume[last]);

                // Data is refreshed only when the count, or the time, volume or close of the last
                // bar, differs; an identical reply skips indicator recalculation.
                if (Data.Set.Bars != count || Data.Set.Time[last] != bars.Time[last] ||
                    Data.Set.Volume[last] != bars.Volume[last] ||
                    Math.Abs(Data.Set.Close[last] - bars.Close[last]) > Epsilon)
                {
                    // Same count and identical times at the last bar and ten bars back mean only
                    // the forming bar moved, so just its values are copied. Example: with 300
                    // bars, indexes 299 and 290 are compared.
                    if (Data.Set.Bars == count && Data.Set.Time[last] == bars.Time[last] &&
                        Data.Set.Time[count - 10] == bars.Time[count - 10])
                    {
                        Data.Set.Open[last] = bars.Open[last];
                        Data.Set.High[last] = bars.High[last];
                        Data.Set.Low[last] = bars.Low[last];
                        Data.Set.Close[last] = bars.Close[last];
                        Data.Set.Volume[last] = bars.Volume[last];
                    }
                    else
                    {
                        // Otherwise the whole series is replaced, which covers a new bar or a
                        // shifted history.
                        Data.Set.ResetData(count);
                        bars.Time.CopyTo(Data.Set.Time, 0);
                        bars.Open.CopyTo(Data.Set.Open, 0);
                        bars.High.CopyTo(Data.Set.High, 0);
                        bars.Low.CopyTo(Data.Set.Low, 0);
                        bars.Close.CopyTo(Data.Set.Close, 0);
                        bars.Volume.CopyTo(Data.Set.Volume, 0);
                    }

                    // LastClose feeds the "Chart" option of the long entry price in
                    // AnalyzeEntryPrice.
                    Data.LastClose = Data.Set.Close[last];
                    // On a new-bar tick, extra series whose next bar starts at the chart's new bar
                    // receive an opening bar before the indicators are recalculated.
                    if (tickType == TickType.Open)
                        AppendLtfOpeningBars();

                    // Indicators are recalculated on every data change, even when not trading, and
                    // the chart is then flagged for update.
                    CalculateStrategy();
                    isUpdateChart = true;
                }

                // Called on every pass, so lastBarTime always follows the chart's last bar.
                bool isBarChanged = IsBarChanged(Data.Set.Time[Data.Set.Bars - 1]);

                // Trade logic needs trading on and at least one real tick received; it then runs
                // on a close tick, a Bid change or a new last bar, so replies that change nothing
                // else are skipped.
                if (IsTrading && tickLocalTime > DateTime.MinValue &&
                    (tickType == TickType.Close || isPriceChanged || isBarChanged))
                {
                    if (settings.IsTradeJournalShowSystemMessages && tickType != TickType.Regular)
                    {
                        JournalIcons icon = JournalIcons.Warning;
                        string text = string.Empty;
                        if (tickType == TickType.Open)
                        {
                            icon = JournalIcons.BarOpen;
                            text = "A Bar Open event!";
                        }
                        else if (tickType == TickType.Close)
                        {
                            icon = JournalIcons.BarClose;
                            text = "A Bar Close event!";
                        }
                        else if (tickType == TickType.AfterClose)
                        {
                            icon = JournalIcons.Warning;
                            text = "A new tick arrived after a Bar Close event!";
                        }
                        WriteToJournal(icon, "{0} {1} {2} {3}", symbol, period, time.ToString("HH:mm:ss"), text);
                    }

                    // A new last bar without a volume-1 opening tick, such as a bar first seen
                    // with volume above 1, is treated as an Open so bar-opening logic still runs.
                    if (isBarChanged && tickType == TickType.Regular)
                    {
                        if (settings.IsTradeJournalShowSystemMessages)
                            WriteToJournal(JournalIcons.Warning, "{0} {1} {2}  A Bar Changed event!",
                                symbol, period, time.ToString("HH:mm:ss"));
                        tickType = TickType.Open;
                    }

                    // Bars - 3 is two bars before the new one. If the last recorded close belongs
                    // to that bar, the bar just finished had no close event, so this opening tick
                    // also serves as its close. Example: bars 10:00, 10:15, 10:30 with a close
                    // recorded for 10:00 make the 10:30 open an OpenClose.
                    if (tickType == TickType.Open && barOpenTimeForLastCloseEvent == Data.Set.Time[Data.Set.Bars - 3])
                    {
                        if (settings.IsTradeJournalShowSystemMessages)
                            WriteToJournal(JournalIcons.Warning, "{0} {1} {2}  A secondary Bar Close event!",
                                symbol, period, time.ToString("HH:mm:ss"));
                        tickType = TickType.OpenClose;
                    }

                    CalculateTrade(tickType);
                    isUpdateChart = true;

                    // Remembers the bar whose close has now been handled, for the secondary-close
                    // check above.
                    if (tickType == TickType.Close || tickType == TickType.OpenClose)
                        barOpenTimeForLastCloseEvent = Data.Set.Time[Data.Set.Bars - 1];
                }

                // One chart notice per pass, whether data changed or trade logic ran.
                if (isUpdateChart)
                    PublishChartUpdating();
            }
        }

        /// <summary> Checks whether the last bar has changed since the previous call. </summary>
        private bool IsBarChanged(DateTime barTime)
        {
            // The first call returns true because lastBarTime starts at DateTime.MinValue.
            bool isChanged = lastBarTime != barTime;
            lastBarTime = barTime;
            return isChanged;
        }

        /// <summary> Determines the tick type. </summary>
        private TickType GetTickType(DataPeriod period, DateTime barOpenTime, DateTime serverTime, int volume)
        {
            TickType tickType = TickType.Regular;
            // A new bar is a volume-1 reply whose open time differs from lastBarTime, which still
            // holds the previous pass's last bar.
            bool isNewBar = volume == 1 && lastBarTime != barOpenTime;
            // The bar closes when its end (open time plus period minutes) minus server time is
            // under BarCloseAdvance seconds. Example: a 15-minute bar opened 10:00, advance 30 s,
            // tick at 10:14:35 leaves 25 s, so it is closing.
            bool isBarClosing = barOpenTime.AddMinutes((int)period) - serverTime <
                                TimeSpan.FromSeconds(settings.BarCloseAdvance);

            if (isNewBar)
            {
                lastBarCloseEventTime = DateTime.MinValue;
                tickType = TickType.Open;
            }

            if (isBarClosing)
            {
                // Only the first tick inside the window is a Close; later ticks for the same bar
                // become AfterClose.
                if (lastBarCloseEventTime == barOpenTime)
                {
                    tickType = TickType.AfterClose;
                }
                else
                {
                    lastBarCloseEventTime = barOpenTime;
                    // A bar whose first tick already falls in the closing window is both opening
                    // and closing.
                    tickType = isNewBar ? TickType.OpenClose : TickType.Close;
                }
            }

            return tickType;
        }

        /// <summary> Parses the additional tick parameters. </summary>
        private void ParseTickParameters(string parameters)
        {
            // Parameters are ';'-separated key=value pairs, split on the first '=' only; unknown
            // keys are ignored. Example: "cl=2;aSL=1.2345" sets ConsecutiveLosses to 2 and
            // ActivatedStopLoss to 1.2345.
            if (string.IsNullOrEmpty(parameters))
                return;

            foreach (string parameter in parameters.Split(';'))
            {
                string[] pair = parameter.Split(new[] {'='}, 2);
                string key = pair[0];
                string value = pair[1];

                switch (key)
                {
                    case "cl":
                        Data.ConsecutiveLosses = int.Parse(value);
                        break;
                    case "aSL":
                        Data.ActivatedStopLoss = ParseDouble(value);
                        break;
                    case "aTP":
                        Data.ActivatedTakeProfit = ParseDouble(value);
                        break;
                    case "al":
                        Data.Closed_SL_TP_Lots = ParseDouble(value);
                        break;
                    case "LTF":
                        ParseLtfBars(value);
                        break;
                }
            }
        }

        /// <summary> Parses the last bars of the additional data series and merges them. </summary>
        private void ParseLtfBars(string ltfData)
        {
            // Records are separated by '#' and fields by '|': symbol, integer period, then two
            // bars of date, time, open, high, low, close and volume, so each record has 16 fields.
            CultureInfo culture = CultureInfo.InvariantCulture;
            foreach (string record in ltfData.Split('#'))
            {
                string[] fields = record.Split('|');
                int index = 0;
                string symbol = fields[index++];
                var period = (DataPeriod)int.Parse(fields[index++]);
                var dataId = new DataId(Data.TerminalName, symbol, period);

                for (int i = 0; i < 2; i++)
                {
                    // Date and time arrive as separate fields and are joined with a space before
                    // parsing in the invariant culture with pattern "yyyy.MM.dd HH:mm:ss".
                    var bar = new Bar
                    {
                        Time = DateTime.ParseExact(fields[index++] + " " + fields[index++], "yyyy.MM.dd HH:mm:ss", culture),
                        Open = ParseDouble(fields[index++]),
                        High = ParseDouble(fields[index++]),
                        Low = ParseDouble(fields[index++]),
                        Close = ParseDouble(fields[index++]),
                        Volume = int.Parse(fields[index++])
                    };
                    // Both bars of the record are passed to MergeLtfBar with RequiredBars as the
                    // depth.
                    Data.MergeLtfBar(dataId, bar, RequiredBars);
                }
            }
        }

        /// <summary> Adds an opening bar to the additional data series when the chart opens a matching bar. </summary>
        private void AppendLtfOpeningBars()
        {
            // Example: a 60-minute series whose last bar opened 09:00 expects its next bar at
            // 10:00; when the chart's new bar opens at 10:00, a flat volume-1 bar at the 09:00
            // close is added so indicators see the new bar before the feed sends it.
            foreach (DataId dataId in Data.LoadedLtfDataIdList)
            {
                IDataSet ltfDataSet = Data.GetLtfData(dataId);
                DateTime ltfLastTime = ltfDataSet.Time[ltfDataSet.Bars - 1];
                DateTime ltfNextTime = ltfLastTime.AddMinutes((int)ltfDataSet.Period);
                DateTime chartLastTime = Data.Set.Time[Data.Set.Bars - 1];
                if (ltfNextTime != chartLastTime)
                    continue;

                double price = ltfDataSet.Close[ltfDataSet.Bars - 1];
                var bar = new Bar
                {
                    Time = ltfNextTime,
                    Open = price,
                    High = price,
                    Low = price,
                    Close = price,
                    Volume = 1
                };
                Data.MergeLtfBar(dataId, bar, RequiredBars);
            }
        }

        /// <summary> Registers an activated Stop Loss or Take Profit. </summary>
        private void CheckActivatedStops()
        {
            // No activation on this tick clears the memory, so the next activation at any price is
            // logged.
            if (Data.ActivatedStopLoss < Epsilon && Data.ActivatedTakeProfit < Epsilon)
            {
                lastActivatedPrice = 0;
                return;
            }

            // An activation at the same price as the one last logged has already been recorded.
            if (Data.ActivatedStopLoss > Epsilon && Math.Abs(Data.ActivatedStopLoss - lastActivatedPrice) < Epsilon ||
                Data.ActivatedTakeProfit > Epsilon && Math.Abs(Data.ActivatedTakeProfit - lastActivatedPrice) < Epsilon)
                return;

            // Both prices set is journaled as a plain close and recorded at the Stop Loss price.
            if (Data.ActivatedStopLoss > Epsilon && Data.ActivatedTakeProfit > Epsilon)
            {
                Data.AddBarStats(OperationType.Close, Data.Closed_SL_TP_Lots, Data.ActivatedStopLoss);
                WriteToJournal(JournalIcons.Information, "{0} {1} Position closed at {2}, Closed lots {3:F2}",
                    Data.Symbol, Data.Period, Data.ActivatedStopLoss.ToString(Data.Ff), Data.Closed_SL_TP_Lots);
                lastActivatedPrice = Data.ActivatedStopLoss;
                return;
            }

            if (Data.ActivatedStopLoss > Epsilon)
            {
                Data.AddBarStats(OperationType.Close, Data.Closed_SL_TP_Lots, Data.ActivatedStopLoss);
                WriteToJournal(JournalIcons.Information, "{0} {1} Activated Stop Loss at {2}, Closed lots {3:F2}",
                    Data.Symbol, Data.Period, Data.ActivatedStopLoss.ToString(Data.Ff), Data.Closed_SL_TP_Lots);
                lastActivatedPrice = Data.ActivatedStopLoss;
                return;
            }

            if (Data.ActivatedTakeProfit > Epsilon)
            {
                Data.AddBarStats(OperationType.Close, Data.Closed_SL_TP_Lots, Data.ActivatedTakeProfit);
                WriteToJournal(JournalIcons.Information, "{0} {1} Activated Take Profit at {2}, Closed lots {3:F2}",
                    Data.Symbol, Data.Period, Data.ActivatedTakeProfit.ToString(Data.Ff), Data.Closed_SL_TP_Lots);
                lastActivatedPrice = Data.ActivatedTakeProfit;
            }
        }

        /// <summary> Tracks the close orders that are not executed. </summary>
        private void CheckFailedCloseOrder(double positionLots)
        {
            // After a close order was sent, a position still open on the sixth tick (the counter
            // is reset to 0 in DoExitTrade and must exceed 5) marks the close as failed.
            if (Data.IsSentCloseOrder && positionLots > Epsilon)
            {
                Data.CloseOrderTickCounter++;
                if (Data.CloseOrderTickCounter > 5)
                {
                    Data.IsFailedCloseOrder = true;
                    Data.IsSentCloseOrder = false;
                    Data.CloseOrderTickCounter = 0;
                    JournalResendingActivated();
                }
            }
            else if (Data.IsSentCloseOrder && positionLots < Epsilon)
            {
                // The position is gone, so the sent close order took effect and tracking ends.
                Data.IsSentCloseOrder = false;
            }
            else if (Data.IsFailedCloseOrder && positionLots < Epsilon)
            {
                // The failed flag stays until the position is flat; then all close tracking is
                // reset and the end of resending is journaled.
                Data.IsFailedCloseOrder = false;
                Data.IsSentCloseOrder = false;
                Data.CloseOrderTickCounter = 0;
                JournalResendingDeactivated();
            }
        }

        private void JournalResendingActivated()
        {
            WriteToJournal(JournalIcons.Error, "{0} {1} Activated resending of failed close orders.", Data.Symbol, Data.Period);
        }

        private void JournalResendingDeactivated()
        {
            WriteToJournal(JournalIcons.Information, "{0} {1} Deactivated resending of failed close orders.", Data.Symbol, Data.Period);
        }

        #endregion Data feed

        /// <summary> Starts trading. </summary>
        private void StartTrade()
        {
            // Requires a connection and no running trade; returns silently otherwise.
            if (!Data.IsConnected || IsTrading) 
                return;

            if (Data.Set.Bars < Strategy.FirstBar)
            {
                WriteToJournal(JournalIcons.Error, "{0} {1} Not enough bars! The strategy requires {2} bars. Loaded {3} bars.",
                    Data.Symbol, Data.Period, Strategy.FirstBar, Data.Set.Bars);
                return;
            }

            // Set before the saved values below, which IsSameTradeSession later compares.
            IsTrading = true;

            savedSymbol = Data.Symbol;
            savedPeriod = Data.Period;
            savedAccountNumber = Data.AccountNumber;

            // Starts the secondary-close tracking in UpdateBars from the current last bar.
            barOpenTimeForLastCloseEvent = Data.Set.Time[Data.Set.Bars - 1];

            // Execution times, logical groups and the N Bars Exit length are cached here, so
            // strategy edits made while trading take effect only after trading restarts.
            PrepareBarCloseOrderType();
            PublishTradeStatusUpdate();

            WriteToJournal(JournalIcons.StartTrading, "{0} {1} Automatic trade started.", Data.Symbol, Data.Period);
        }

        /// <summary> Stops trading. </summary>
        private void StopTrade()
        {
            // Returns without journaling when not trading, so callers may call it freely.
            if (!IsTrading) 
                return;

            IsTrading = false;

            // Restores the opening and closing slots' logical groups that PrepareBarCloseOrderType
            // changed.
            ClearBarCloseOrderType();
            WriteToJournal(JournalIcons.StopTrading, "{0} {1} Automatic trade stopped.", Data.Symbol, Data.Period);
            PublishTradeStatusUpdate();
        }

        /// <summary> Event about updating in the trade strip. </summary>
        private void PublishTradeStatusUpdate()
        {
            // Carries the current connected and trading flags for this connection id.
            OnTradeStatusUpdated(new TradeStripEventArgs(Data.ConnectionId, Data.IsConnected, IsTrading));
        }

        /// <summary> Checks whether the chart and account are the ones the trade was started on. </summary>
        private bool IsSameTradeSession()
        {
            // All three of symbol, period and account number must match the values saved in
            // StartTrade.
            return savedSymbol == Data.Symbol && savedPeriod == Data.Period && savedAccountNumber == Data.AccountNumber;
        }

        #region Journal and events

        /// <summary> Posts a record to the journal. </summary>
        private void WriteToJournal(JournalIcons icon, string format = "", params object[] args)
        {
            // Every message goes through string.Format, so literal braces in the format text would
            // need escaping.
            string message = string.Format(format, args);
            // Records are stamped with the local clock, not the server time.
            var record = new JournalRecord(icon, DateTime.Now, Data.ConnectionId, StrategyName, message);
            eventAggregator.OnJournalRecordPosted(new JournalRecordEventArgs(record));
        }

        /// <summary> Writes the current position to the journal. </summary>
        private void WritePositionToJournal()
        {
            // Nothing is written while disconnected.
            if (!Data.IsConnected)
                return;

            // A ticket of 0 or below is journaled as a flat "Square" position.
            string text = "Square";
            JournalIcons icon = JournalIcons.PosSquare;
            if (Data.PositionTicket > 0)
            {
                icon = Data.PositionDirection == PosDirection.Long ? JournalIcons.PosBuy : JournalIcons.PosSell;
                text = string.Format("{0} {1} {2}  at {3},  Stop Loss {4}, Take Profit {5}, Profit {6}  {7}",
                    Data.PositionDirection, Data.PositionLots, LotOrLots(Data.PositionLots),
                    Data.PositionOpenPrice.ToString(Data.Ff), Data.PositionStopLoss.ToString(Data.Ff),
                    Data.PositionTakeProfit.ToString(Data.Ff), Data.PositionProfit.ToString("F2"),
                    Data.AccountCurrency);
            }

            string message = Data.Symbol + " " + Data.Period + " " + text;
            WriteToJournal(icon, message);
        }

        private void PublishConnectionUpdate(FeedInfo feedInfo)
        {
            // Built from the raw tick rather than Data, except for Ff and IsTrading; IsConnected
            // is always reported true.
            var record = new ConnectionRecordDto
            {
                ConnectionId = feedInfo.ConnectionId,
                StrategyName = StrategyName,
                IsConnected = true,
                IsTrading = IsTrading,
                Symbol = feedInfo.Symbol,
                Period = feedInfo.Period,
                Equity = feedInfo.AccountEquity,
                UpdatedAt = feedInfo.Time,
                Bid = feedInfo.Bid,
                Ask = feedInfo.Ask,
                PositionDir = feedInfo.PositionDirection,
                PositionOpenTime = feedInfo.PositionOpenTime,
                PositionLots = feedInfo.PositionLots,
                PositionPrice = feedInfo.PositionOpenPrice,
                PositionSL = feedInfo.PositionStopLoss,
                PositionTP = feedInfo.PositionTakeProfit,
                PositionProfit = feedInfo.PositionProfit,
                Ff = Data.Ff
            };
            OnConnectionUpdated(new ConnectionUpdateEventArgs(feedInfo.ConnectionId, record));
        }

        private void SetConnectionStatus(ConnectionStatus status)
        {
            // Repeated statuses are suppressed, so a run of failed pings raises one WrongPing
            // event, not one per ping.
            if (status == connectionStatus)
                return;

            connectionStatus = status;
            OnConnectionStatusUpdated(new ConnectionStatusUpdateEventArgs(Data.ConnectionId, status));
        }

        private void PublishAccountUpdate(FeedInfo feedInfo)
        {
            // Built from the tick's account fields, not from Data.
            var args = new AccountUpdateEventArgs(feedInfo.AccountEquity, feedInfo.AccountProfit)
            {
                ConnectionId = feedInfo.ConnectionId,
                StrategyName = StrategyName,
                Balance = feedInfo.AccountBalance,
                FreeMargin = feedInfo.AccountFreeMargin,
                Profit = feedInfo.AccountProfit
            };
            eventAggregator.OnAccountUpdated(args);
        }

        private void PublishChartUpdating()
        {
            eventAggregator.OnTraderChartUpdating(new TraderConnectionEventArgs(StrategyName, Data.ConnectionId));
        }

        private void OnTradeStatusUpdated(TradeStripEventArgs e)
        {
            // The delegate is copied first so an unsubscribe between the null check and the call
            // cannot cause a null invocation.
            EventHandler<TradeStripEventArgs> handler = TradeStripUpdated;
            if (handler != null)
                handler(this, e);
        }

        private void OnConnectionUpdated(ConnectionUpdateEventArgs e)
        {
            EventHandler<ConnectionUpdateEventArgs> handler = ConnectionUpdated;
            if (handler != null)
                handler(this, e);
        }

        private void OnConnectionStatusUpdated(ConnectionStatusUpdateEventArgs e)
        {
            EventHandler<ConnectionStatusUpdateEventArgs> handler = ConnectionStatusUpdated;
            if (handler != null)
                handler(this, e);
        }

        private void OnFeedInfoUpdated(FeedInfoUpdateEventArgs e)
        {
            EventHandler<FeedInfoUpdateEventArgs> handler = FeedInfoUpdated;
            if (handler != null)
                handler(this, e);
        }

        private void OnMarketInfoUpdated(MarketInfoUpdateEventArgs e)
        {
            EventHandler<MarketInfoUpdateEventArgs> handler = MarketInfoUpdated;
            if (handler != null)
                handler(this, e);
        }

        private void OnAccountInfoUpdated(AccountInfoUpdateEventArgs e)
        {
            EventHandler<AccountInfoUpdateEventArgs> handler = AccountInfoUpdated;
            if (handler != null)
                handler(this, e);
        }

        /// <summary> Parses a number written with a dot or a comma as decimal separator. </summary>
        private double ParseDouble(string input)
        {
            // Dots and commas become the current culture's decimal separator only when the text
            // does not contain it already. Example: with ',' as separator, "1.2345" becomes
            // "1,2345" and parses as 1.2345; with '.', "1.2345" is left unchanged.
            string separator = NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;
            if (!input.Contains(separator))
            {
                input = input.Replace(".", separator);
                input = input.Replace(",", separator);
            }
            return double.Parse(input);
        }

        private string LotOrLots(double lots)
        {
            // Singular only for exactly 1 within Epsilon: 1.0 gives "lot", while 0.5 or 2 give
            // "lots".
            return Math.Abs(lots - 1) < Epsilon ? "lot" : "lots";
        }

        #endregion Journal and events

        #region BackTest Calculation

        /// <summary> Entry logic initialization. </summary>
        private void PrepareBarCloseOrderType()
        {
            // Logic execution time initialization.
            openExecutionTime = Strategy.OpenSlot.IndParam.ExecutionTime;
            openStrPriceType = StrategyPriceType.Unknown;
            // Any execution time other than bar opening or closing counts as Indicator, where the
            // entry waits for price to cross the opening slot's level.
            if (openExecutionTime == ExecutionTime.AtBarOpening)
                openStrPriceType = StrategyPriceType.Open;
            else if (openExecutionTime == ExecutionTime.AtBarClosing)
                openStrPriceType = StrategyPriceType.Close;
            else
                openStrPriceType = StrategyPriceType.Indicator;

            // Logic execution time initialization.
            closeExecutionTime = Strategy.CloseSlot.IndParam.ExecutionTime;
            closeStrPriceType = StrategyPriceType.Unknown;
            // CloseAndReverse makes CalculateTrade skip its exit branch entirely; only entries,
            // through the opposite-signal action, then change the position.
            if (closeExecutionTime == ExecutionTime.AtBarOpening)
                closeStrPriceType = StrategyPriceType.Open;
            else if (closeExecutionTime == ExecutionTime.AtBarClosing)
                closeStrPriceType = StrategyPriceType.Close;
            else if (closeExecutionTime == ExecutionTime.CloseAndReverse)
                closeStrPriceType = StrategyPriceType.CloseAndReverse;
            else
                closeStrPriceType = StrategyPriceType.Indicator;

            // Logical initialization
            isGroupsAllowed = Strategy.IsUsingLogicalGroups;
            // Opening and closing slots are placed in group "All" so they apply to every group in
            // PreLogicalGroupTreatment; ClearBarCloseOrderType undoes this.
            if (isGroupsAllowed)
            {
                Strategy.OpenSlot.LogicalGroup = "All";
                Strategy.CloseSlot.LogicalGroup = "All";

                groupsAllowLong = new Dictionary<string, bool>();
                groupsAllowShort = new Dictionary<string, bool>();
                // Groups come from the slots before CloseSlotNumber, each key added once with
                // false; the opening slot contributes "All".
                for (int i = 0; i < Strategy.CloseSlotNumber; i++)
                {
                    if (!groupsAllowLong.ContainsKey(Strategy.Slot[i].LogicalGroup))
                        groupsAllowLong.Add(Strategy.Slot[i].LogicalGroup, false);
                    if (!groupsAllowShort.ContainsKey(Strategy.Slot[i].LogicalGroup))
                        groupsAllowShort.Add(Strategy.Slot[i].LogicalGroup, false);
                }

                // Opening logical groups
                openingLogicGroups = new List<string>();
                // The opening group list follows the key order of groupsAllowLong.
                foreach (KeyValuePair<string, bool> pair in groupsAllowLong)
                    openingLogicGroups.Add(pair.Key);

                // Closing filter groups
                closingLogicGroups = new List<string>();
                // Closing filter groups come from the slots after CloseSlotNumber; if none are
                // found the list holds only "all".
                for (int i = Strategy.CloseSlotNumber + 1; i < Strategy.Slots; i++)
                {
                    string group = Strategy.Slot[i].LogicalGroup;
                    if (!closingLogicGroups.Contains(group) && group != "all")
                        closingLogicGroups.Add(group);
                }
                if (closingLogicGroups.Count == 0) 
                    closingLogicGroups.Add("all");
            }

            // Maximum period of open position for N Bars Exit
            nBarsExit = 0;
            // The search includes the closing slot; the first "N Bars Exit" found sets nBarsExit
            // from its first numeric parameter and ends the method.
            for (int i = Strategy.CloseSlotNumber; i < Strategy.Slots; i++)
            {
                if (Strategy.Slot[i].IndicatorName != "N Bars Exit") 
                    continue;

                nBarsExit = (int)Strategy.Slot[i].IndParam.NumParam[0].Value;
                return;
            }
        }

        /// <summary>
        /// Clears the trading conditions.
        /// </summary>
        private void ClearBarCloseOrderType()
        {
            if (isGroupsAllowed)
            {
                Strategy.OpenSlot.LogicalGroup = "";
                Strategy.CloseSlot.LogicalGroup = "";
            }
            nBarsExit = 0;
        }

        /// <summary>
        /// Checks if the price crossed the entry price.
        /// </summary>
        private TradeDirection AnalyzeEntryPrice()
        {
            // Uses the last bar; OpenPrice and OpenClosePrice set both the long and short entry
            // levels.
            int i = Data.Set.Bars - 1;

            double valueLong    = 0;
            double valueShort   = 0;
            foreach (IndicatorComp component in Strategy.OpenSlot.Component)
            {
                var compType = component.DataType;
                if (compType == IndComponentType.OpenLongPrice)
                    valueLong = component.Value[i];
                else if (compType == IndComponentType.OpenShortPrice)
                    valueShort = component.Value[i];
                else if (compType == IndComponentType.OpenPrice || compType == IndComponentType.OpenClosePrice)
                    valueLong = valueShort = component.Value[i];
            }

            // The long crossing uses the price chosen in settings (Bid, Ask or chart close, Bid by
            // default) together with its previous value; the short crossing below always uses Bid.
            LongTradeEntryPrice longTradeLogicPrice = settings.LongTradeLogicPrice;
            double priceTick;
            double priceTickOld;

            switch (longTradeLogicPrice)
            {
                case LongTradeEntryPrice.Bid:
                    priceTick = Data.Bid;
                    priceTickOld = Data.OldBid;
                    break;

                case LongTradeEntryPrice.Ask:
                    priceTick = Data.Ask;
                    priceTickOld = Data.OldAsk;
                    break;

                case LongTradeEntryPrice.Chart:
                    priceTick = Data.LastClose;
                    priceTickOld = Data.OldClose;
                    break;

                default:
                    priceTick = Data.Bid;
                    priceTickOld = Data.OldBid;
                    break;
            }

            // A level counts as crossed when it lies between the previous and current price, in
            // either direction. Example: old Bid 1.1000, Bid 1.1010 and level 1.1005 is crossed;
            // level 1.1020 is not.
            bool bLong = (valueLong > priceTickOld + Epsilon && valueLong < priceTick + Epsilon) ||
                         (valueLong > priceTick - Epsilon && valueLong < priceTickOld - Epsilon);

            bool bShort = (valueShort > Data.OldBid + Epsilon && valueShort < Data.Bid + Epsilon) ||
                          (valueShort > Data.Bid - Epsilon && valueShort < Data.OldBid - Epsilon);

            TradeDirection traderOrderType = TradeDirection.None;
            if (bLong && bShort)
                traderOrderType = TradeDirection.Both;
            else if (bLong)
                traderOrderType = TradeDirection.Long;
            else if (bShort)
                traderOrderType = TradeDirection.Short;    

            return traderOrderType;
        }

        /// <summary>
        /// Getting the open order type.
        /// </summary>
        private TradeDirection AnalyzeEntryDirection()
        {
            int i = Data.Set.Bars - 1;

            // At bar opening, a zero opening price on the last bar means no entry signal.
            if (openExecutionTime == ExecutionTime.AtBarOpening)
            {
                foreach (IndicatorComp component in Strategy.OpenSlot.Component)
                {
                    if ((component.DataType == IndComponentType.OpenLongPrice 
                      || component.DataType == IndComponentType.OpenShortPrice 
                      || component.DataType == IndComponentType.OpenPrice) 
                      && component.Value[i] < Epsilon)
                        return TradeDirection.None;
                }
            }

            // Limits the number of entries
            foreach (IIndicatorSlot indicatorSlot in Strategy.Slot)
            {
                // Any "Enter Once" slot can veto the entry using timeLastEntryBar. The weekly rule
                // blocks when the weekday is not earlier than the last entry's and fewer than 7
                // days have passed: after a Wednesday entry, Friday is blocked, the next Monday is
                // not.
                if (indicatorSlot.IndicatorName != "Enter Once") 
                    continue;

                string entryLimit = indicatorSlot.IndParam.ListParam[0].Text;
                if (entryLimit == "Enter no more than once a bar")
                {
                    if (Data.Set.Time[i] == timeLastEntryBar) 
                        return TradeDirection.None;
                }
                else if (entryLimit == "Enter no more than once a day")
                {
                    if (Data.Set.Time[i].DayOfYear == timeLastEntryBar.DayOfYear) 
                        return TradeDirection.None;
                }
                else if (entryLimit == "Enter no more than once a week")
                {
                    if ((int) Data.Set.Time[i].DayOfWeek >= (int) timeLastEntryBar.DayOfWeek 
                        && Data.Set.Time[i] < timeLastEntryBar.AddDays(7.0))
                        return TradeDirection.None;
                }
                else if (entryLimit == "Enter no more than once a month" && Data.Set.Time[i].Month == timeLastEntryBar.Month)
                    return TradeDirection.None;
            }

            double valueLong = 0;
            double valueShort = 0;
            foreach (IndicatorComp component in Strategy.OpenSlot.Component)
            {
                var dataType = component.DataType;
                if (dataType == IndComponentType.OpenLongPrice)
                    valueLong = component.Value[i];
                else if (dataType == IndComponentType.OpenShortPrice)
                    valueShort = component.Value[i];
                else if (dataType == IndComponentType.OpenPrice || dataType == IndComponentType.OpenClosePrice)
                    valueLong = valueShort = component.Value[i];
            }

            // A level above one Point counts as present.
            bool bOpenLong = valueLong > Data.Set.Properties.Point;
            bool bOpenShort = valueShort > Data.Set.Properties.Point;
            
            // Long logical group indicator treatment
            if (isGroupsAllowed)
            {
                // Each opening group starts from the raw signals and is narrowed by its own slots
                // plus those in "All".
                foreach (string logicalGroup in openingLogicGroups)
                {
                    bool bOpenLongGroup = bOpenLong;
                    bool bOpenShortGroup = bOpenShort;
                    PreLogicalGroupTreatment(i, logicalGroup, valueLong, valueShort, ref bOpenLongGroup, ref bOpenShortGroup);

                    groupsAllowLong[logicalGroup] = bOpenLongGroup;
                    groupsAllowShort[logicalGroup] = bOpenShortGroup;
                }

                // With several groups "All" is left out of the OR and any other group allowing a
                // side is enough; with only "All" its own value counts. The result also requires
                // "All". Example: All true, a false, b true allows long.
                bool bLongCondition = false;
                foreach (KeyValuePair<string, bool> kvp in groupsAllowLong)
                    if (groupsAllowLong.Count > 1 && kvp.Key != "All" || groupsAllowLong.Count == 1)
                        bLongCondition = bLongCondition || kvp.Value;

                bool bShortCondition = false;
                foreach (KeyValuePair<string, bool> kvp in groupsAllowShort)
                    if (groupsAllowShort.Count > 1 && kvp.Key != "All" || groupsAllowShort.Count == 1)
                        bShortCondition = bShortCondition || kvp.Value;

                bOpenLong  = bOpenLong  && bLongCondition  && groupsAllowLong["All"];
                bOpenShort = bOpenShort && bShortCondition && groupsAllowShort["All"];
            }
            else
            {
                // Without groups every slot is checked under the name "A", which is never compared
                // because isGroupsAllowed is false.
                PreLogicalGroupTreatment(i, "A", valueLong, valueShort, ref bOpenLong, ref bOpenShort);
            }

            TradeDirection traderOrderType = TradeDirection.None;
            if (bOpenLong && bOpenShort) 
                traderOrderType = TradeDirection.Both;
            else if (bOpenLong) 
                traderOrderType = TradeDirection.Long;
            else if (bOpenShort) 
                traderOrderType = TradeDirection.Short;

            return traderOrderType;
        }

        /// <summary> Logical group pre-treatment. </summary>
        private void PreLogicalGroupTreatment(int bar, string group, double valueLong, double valueShort, ref bool allowLong, ref bool allowShort)
        {
            // Slots 0 to CloseSlotNumber inclusive are checked, so the closing slot's allow
            // components also count.
            for (int i = 0; i <= Strategy.CloseSlotNumber; i++) // Check all opening/closing indicators
            {
                IIndicatorSlot indicatorSlot = Strategy.Slot[i];
                if (isGroupsAllowed && indicatorSlot.LogicalGroup != group && indicatorSlot.LogicalGroup != "All") 
                    continue;

                IndicatorComp[] components = indicatorSlot.Component;

                for (int j = 0; j < components.Length; j++)
                {
                    IndicatorComp indicatorComp = components[j];
                    if (indicatorComp.PosPriceDependence == PositionPriceDependence.None)
                    {
                        // Allow components hold 0 or 1 as doubles; a value below 0.5 forbids that
                        // side on this bar.
                        if (indicatorComp.DataType == IndComponentType.AllowOpenLong && indicatorComp.Value[bar] < 0.5)
                            allowLong = false;
                        if (indicatorComp.DataType == IndComponentType.AllowOpenShort && indicatorComp.Value[bar] < 0.5)
                            allowShort = false;
                        continue;
                    }

                    // Filters allow only indicators with an equal or smaller period for PosPriceDependence != 0
                    var nShift = indicatorSlot.UsePreviousBarValue ? 1 : 0;
                    // A slot using the previous bar is read one bar back, except when its period
                    // is longer than the strategy's or its symbol differs, which are read at the
                    // current bar.
                    if (indicatorSlot.IndicatorPeriod > Strategy.Period || (!string.IsNullOrEmpty(indicatorSlot.IndicatorSymbol) && indicatorSlot.IndicatorSymbol != Strategy.Symbol))
                        nShift = 0;

                    var compValue = indicatorComp.Value[bar - nShift];
                    var posPriceDependence = indicatorComp.PosPriceDependence;
                    // Each dependence compares the entry level with the component value using an
                    // Epsilon margin. Example: PriceBuyHigher with entry 1.2050 and component
                    // 1.2000 keeps long allowed; entry 1.1990 forbids it.
                    switch (posPriceDependence)
                    {
                        case PositionPriceDependence.PriceBuyHigher:
                            allowLong = allowLong && valueLong > compValue + Epsilon;
                            break;
                        case PositionPriceDependence.PriceBuyLower:
                            allowLong = allowLong && valueLong < compValue - Epsilon;
                            break;
                        case PositionPriceDependence.PriceSellHigher:
                            allowShort = allowShort && valueShort > compValue + Epsilon;
                            break;
                        case PositionPriceDependence.PriceSellLower:
                            allowShort = allowShort && valueShort < compValue - Epsilon;
                            break;
                        case PositionPriceDependence.BuyHigherSellLower:
                            allowLong = allowLong && valueLong > compValue + Epsilon;
                            allowShort = allowShort && valueShort < compValue - Epsilon;
                            break;
                        case PositionPriceDependence.BuyLowerSellHigher:
                            allowLong = allowLong && valueLong < compValue - Epsilon;
                            allowShort = allowShort && valueShort > compValue + Epsilon;
                            break;
                    }

                }
            }
        }

        /// <summary>
        /// Gets the order lot size. If the return value = 0, no trade entry should be taken.
        /// </summary>
        private double GetEntryLots(OrderDirection orderDirection, ref PosDirection newPosDirection)
        {
            // Flat position: the base size comes from TradingSize, is grown by
            // MartingaleMultiplier to the power of ConsecutiveLosses when martingale is on, then
            // capped at MaxOpenLots. Example: 0.1 lots, multiplier 2, 3 losses gives 0.8 before
            // normalising and capping.
            double result = 0.0;
            PosDirection posDir = Data.PositionDirection;
            if (posDir != PosDirection.Long)
            {
                if (posDir != PosDirection.Short)
                {
                    result = TradingSize(Strategy.EntryLots);
                    if (Strategy.UseMartingale && Data.ConsecutiveLosses > 0)
                    {
                        result *= Math.Pow(Strategy.MartingaleMultiplier, Data.ConsecutiveLosses);
                        result = NormalizeEntryLots(result);
                    }
                    result = Math.Min(result, Strategy.MaxOpenLots);
                    newPosDirection = (orderDirection == OrderDirection.Buy) ? PosDirection.Long : PosDirection.Short;
                }
            }

            // Equal position direction
            if (orderDirection == OrderDirection.Buy && posDir == PosDirection.Long 
                || orderDirection == OrderDirection.Sell && posDir == PosDirection.Short)
            {
                // Same direction: adding happens only if the position lots plus the add size stay
                // within MaxOpenLots, and then as SameSignalAction allows; empty holds the add
                // size.
                result = 0.0;
                newPosDirection = posDir;
                var empty = TradingSize(Strategy.AddingLots);
                if (Data.PositionLots + empty < Strategy.MaxOpenLots + 0.000001)
                {
                    switch (Strategy.SameSignalAction)
                    {
                        case SameDirSignalAction.DoNothing: break;
                        case SameDirSignalAction.AddLots: result = empty; break;
                        case SameDirSignalAction.AddLotsIfProfitOnly: 
                            if (Data.PositionProfit > 0.000001) result = empty;
                            break;
                        case SameDirSignalAction.AddLotsIfLossOnly:
                            if (Data.PositionProfit < -0.000001) result = empty;
                            break;
                    }
                }
            }
            // Opposite position direction
            else if ((orderDirection == OrderDirection.Buy && posDir == PosDirection.Short) || (orderDirection == OrderDirection.Sell && posDir == PosDirection.Long))
            {
                // Opposite direction: Reduce trades ReducingLots when the position is bigger,
                // otherwise the whole position; Reverse trades the position plus a fresh entry.
                // Example: long 0.3 with EntryLots 0.1 sells 0.4 and turns Short.
                OppositeDirSignalAction oppSignalAction;
                oppSignalAction = Strategy.OppSignalAction;
                switch (oppSignalAction)
                {
                    case OppositeDirSignalAction.DoNothing:
                        result = 0.0;
                        newPosDirection = posDir;
                        break;
                    case OppositeDirSignalAction.Reduce:
                        if (Data.PositionLots > TradingSize(Strategy.ReducingLots))
                        {
                            result = TradingSize(Strategy.ReducingLots);
                            newPosDirection = posDir;
                            break;
                        }
                        result = Data.PositionLots;
                        newPosDirection = PosDirection.Closed;
                        break;
                    case OppositeDirSignalAction.Close:
                        result = Data.PositionLots;
                        newPosDirection = PosDirection.Closed;
                        break;
                    case OppositeDirSignalAction.Reverse:
                        result = Data.PositionLots + TradingSize(Strategy.EntryLots);
                        newPosDirection = (posDir == PosDirection.Long) ? PosDirection.Short : PosDirection.Long;
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Checks if the price crossed the closing price.
        /// </summary>
        private TradeDirection AnalyzeExitPrice()
        {
            // Crossings are checked against Bid and its old value only. A crossed long-close level
            // returns Short and a crossed short-close level returns Long; CalculateTrade closes a
            // Short position on Long and a Long position on Short.
            int i = Data.Set.Bars - 1; // Current bar
            double valueCloseLong = 0;
            double valueCloseShort = 0;

            IIndicatorSlot indicatorSlot = Strategy.CloseSlot;
            foreach (IndicatorComp component in indicatorSlot.Component)
            {
                var componentType = component.DataType;
                switch (componentType)
                {
                    case IndComponentType.CloseLongPrice:
                        valueCloseLong = component.Value[i];
                        break;
                    case IndComponentType.CloseShortPrice:
                        valueCloseShort = component.Value[i];
                        break;
                    case IndComponentType.ClosePrice:
                    case IndComponentType.OpenClosePrice:
                        valueCloseLong = valueCloseShort = component.Value[i];
                        break;
                }
            }

            bool bCloseLong = valueCloseLong > Data.Set.Properties.Point;
            bool bCloseShort = valueCloseShort > Data.Set.Properties.Point;

            if (bCloseLong)
                bCloseLong = (valueCloseLong > Data.OldBid + Epsilon && valueCloseLong < Data.Bid + Epsilon) || (valueCloseLong > Data.Bid - Epsilon && valueCloseLong < Data.OldBid - Epsilon);
            if (bCloseShort)
                bCloseShort = (valueCloseShort > Data.OldBid + Epsilon && valueCloseShort < Data.Bid + Epsilon) || (valueCloseShort > Data.Bid - Epsilon && valueCloseShort < Data.OldBid - Epsilon);

            TradeDirection traderOrderType = TradeDirection.None;
            if (bCloseLong && bCloseShort) 
                traderOrderType = TradeDirection.Both;
            else if (bCloseLong)
                traderOrderType = TradeDirection.Short;
            else if (bCloseShort)
                traderOrderType = TradeDirection.Long;

            return traderOrderType;
        }

        /// <summary> Gets the closing direction allowed by the exit logic and the exit filters. </summary>
        private TradeDirection AnalyzeExitDirection()
        {
            var i = Data.Set.Bars - 1; // Current bar

            // At bar closing, a zero closing price on the last bar blocks the exit.
            if (closeExecutionTime == ExecutionTime.AtBarClosing)
            {
                foreach (var component in Strategy.CloseSlot.Component)
                    if ((component.DataType == IndComponentType.CloseLongPrice || component.DataType == IndComponentType.CloseShortPrice || component.DataType == IndComponentType.ClosePrice) && component.Value[i] < Epsilon)
                        return TradeDirection.None;
            }

            // With no closing filters the exit logic alone decides, so both sides may close.
            if (Strategy.CloseFilters == 0) return TradeDirection.Both; // No Filters

            // Maximum position opening time for N Bars Exit
            if (nBarsExit > 0)
            {
                // Once open time plus nBarsExit chart bars has passed Data.Set.Updated, both sides
                // may close. Example: 5 bars on a 60-minute chart, opened 08:00, qualifies after
                // 13:00.
                var date = Data.PositionOpenTime;
                if (date.AddMinutes((nBarsExit * (int)Data.Period)) < Data.Set.Updated) return TradeDirection.Both;
            }

            var valueResult = TradeDirection.None;
            // Filters within a group (plus "all") are intersected with ReduceDirectionStatus and
            // groups are united with IncreaseDirectionStatus, so one agreeing group suffices; a
            // group filter with no active component reduces its group to None.
            if (isGroupsAllowed)
            {
                foreach (var item in closingLogicGroups)
                {
                    var filterLogic = TradeDirection.Both;
                    for (var m = Strategy.CloseSlotNumber + 1; m < Strategy.Slots; m++)
                    {
                        var onlyGroupCheck = TradeDirection.None;                       
                        if (Strategy.Slot[m].LogicalGroup == item || Strategy.Slot[m].LogicalGroup == "all")
                        {
                            foreach (var indicatorComp in Strategy.Slot[m].Component)
                                if (indicatorComp.Value[i] > 0) 
                                    onlyGroupCheck = GetClosingDirection(onlyGroupCheck, indicatorComp.DataType);
                            filterLogic = ReduceDirectionStatus(filterLogic, onlyGroupCheck);
                        }
                    }

                    valueResult = IncreaseDirectionStatus(valueResult, filterLogic);
                }
            }
            else
            {
                // Without groups every active component adds its direction, so any single filter
                // firing can allow an exit.
                for (var m = Strategy.CloseSlotNumber + 1; m < Strategy.Slots; m++)
                    foreach (var indicatorComp in Strategy.Slot[m].Component)
                        if (indicatorComp.Value[i] > 0.000001)
                            valueResult = GetClosingDirection(valueResult, indicatorComp.DataType);
            }

            return valueResult;
        }

        /// <summary> Combination between two logic filters. </summary>
        private TradeDirection ReduceDirectionStatus(TradeDirection baseDirection, TradeDirection direction)
        {
            // Intersection where Both is neutral: (Long, Both) gives Long, (Long, Long) gives
            // Long, and (Long, Short) gives None.
            if (baseDirection == direction || direction == TradeDirection.Both)
                return baseDirection;
            if (baseDirection == TradeDirection.Both)
                return direction;
            return TradeDirection.None;
        }

        /// <summary> Combination between two closing or opening logic filters. </summary>
        private TradeDirection IncreaseDirectionStatus(TradeDirection baseDirection, TradeDirection direction)
        {
            // Union where None is neutral: (None, Short) gives Short and (Long, Short) gives Both.
            if (baseDirection == direction || direction == TradeDirection.None)
                return baseDirection;
            if (baseDirection == TradeDirection.None)
                return direction;
            return TradeDirection.Both;
        }

        /// <summary> Translation of the conditions from the filters, into trading permissions for long or short positions. </summary>
        private TradeDirection GetClosingDirection(TradeDirection baseDirection, IndComponentType compDataType)
        {
            // ForceClose gives Both; ForceCloseShort adds Long and ForceCloseLong adds Short,
            // matching the side naming of AnalyzeExitPrice. Other component types leave
            // baseDirection.
            var tradeDirectionResult = baseDirection;

            if (compDataType == IndComponentType.ForceClose)
            {
                tradeDirectionResult = TradeDirection.Both;
            }
            else if (compDataType == IndComponentType.ForceCloseShort)
            {
                if (baseDirection == TradeDirection.None)
                {
                    tradeDirectionResult = TradeDirection.Long;
                }
                else if (baseDirection == TradeDirection.Short)
                {
                    tradeDirectionResult = TradeDirection.Both;
                }
            }
            else if (compDataType == IndComponentType.ForceCloseLong)
            {
                if (baseDirection == TradeDirection.None)
                {
                    tradeDirectionResult = TradeDirection.Short;
                }
                else if (baseDirection == TradeDirection.Long)
                {
                    tradeDirectionResult = TradeDirection.Both;
                }
            }

            return tradeDirectionResult;
        }

        /// <summary>
        /// Returns the stop loss value.
        /// </summary>
        private double GetStopLossPips(double lots)
        {
            // slValue stays MaxValue when the closing slot sets no stop; the smaller of it and
            // PermanentSL is raised to StopLevel and rounded, and 0 means no stop. Example: Stop
            // Loss 25, permanent 40, StopLevel 30 gives 30.
            double slValue = double.MaxValue;
            var bEnabled = true;
            switch (Strategy.CloseSlot.IndicatorName)
            {
                case "Account Percent Stop":
                    slValue = AccountPercentStopPips(Strategy.CloseSlot.IndParam.NumParam[0].Value, lots);
                    break;

                case "ATR Stop":
                    // The ATR value in price units divided by Point gives points.
                    slValue = Strategy.CloseSlot.Component[0].Value[Data.Set.Bars - 1] / Data.Set.Properties.Point;
                    break;

                case "Stop Loss":
                case "Stop Limit":
                case "Trailing Stop":
                case "Trailing Stop Limit":
                    slValue = Strategy.CloseSlot.IndParam.NumParam[0].Value;
                    break;

                default:
                    bEnabled = false;
                    break;
            }
            var permanentSl = Strategy.UsePermanentSL ? Strategy.PermanentSL : double.MaxValue;
            double result = 0;
            if (bEnabled || Strategy.UsePermanentSL)
            {
                result = Math.Min(slValue, permanentSl);
                if (result < Data.Set.Properties.StopLevel) result = Data.Set.Properties.StopLevel;
                result = Math.Round(result);
            }

            return result;
        }

        /// <summary> Returns the take profit value. </summary>
        private double GetTakeProfitPips()
        {
            double tpValue;
            double permanentTp = Strategy.UsePermanentTP ? Strategy.PermanentTP : double.MaxValue;
            tpValue = double.MaxValue;

            var bEnabled = true;
            var closeSlot = Strategy.CloseSlot;
            switch (closeSlot.IndicatorName)
            {
                case "Take Profit":
                    tpValue = closeSlot.IndParam.NumParam[0].Value;
                    break;

                case "Stop Limit":
                case "Trailing Stop Limit":
                    // Limit variants carry their target as the second numeric parameter; as for
                    // the stop, the result is capped by PermanentTP, raised to StopLevel and
                    // rounded.
                    tpValue = closeSlot.IndParam.NumParam[1].Value;
                    break;

                default:
                    bEnabled = false;
                    break;
            }

            double result = 0;
            if (bEnabled || Strategy.UsePermanentTP)
            {
                result = Math.Min(tpValue, permanentTp);
                if (result < Data.Set.Properties.StopLevel) result = Data.Set.Properties.StopLevel;
                result = Math.Round(result);
            }

            return result;
        }

        /// <summary> Sends an entry order to the terminal. </summary>
        private void DoEntryTrade(TradeDirection tradeDirection)
        {
            double price;
            OrderDirection orderDirection;
            OperationType accountStatsOp;
            TraderOrderType traderOrderType;
            JournalIcons journalIcon;

            // A new bar since the last entry clears both flags, so each direction may be entered
            // once per bar.
            if (timeLastEntryBar != Data.Set.Time.Last())
            {
                isEnteredShort = false;
                isEnteredLong = false;
            }

            switch (tradeDirection)
            {
                case TradeDirection.Long:
                    if (isEnteredLong) return;

                    price = Data.Ask;
                    orderDirection = OrderDirection.Buy;
                    accountStatsOp = OperationType.Buy;
                    traderOrderType = TraderOrderType.Buy;
                    journalIcon = JournalIcons.OrderBuy;
                    break;

                case TradeDirection.Short:
                    if (isEnteredShort) return;

                    price = Data.Bid;
                    orderDirection = OrderDirection.Sell;
                    accountStatsOp = OperationType.Sell;
                    traderOrderType = TraderOrderType.Sell;
                    journalIcon = JournalIcons.OrderSell;
                    break;

                default:
                    return;
            }

            var posDir = PosDirection.None;
            // posDir receives the direction expected after the order; sizes below MinLot,
            // including 0 from GetEntryLots, end the method without journaling.
            double lots = GetEntryLots(orderDirection, ref posDir);
            if (lots < Data.Set.Properties.MinLot - 0.000001)
            {
                return;
            }

            string symbol = Data.Symbol;
            double lotSize = lots;
            // Auto slippage is the truncated spread times three. Example: spread 2.5 gives
            // (int)2.5 = 2, so 6.
            int slippage = settings.IsAutoSlippage ? (int)Data.Set.Properties.Spread * 3 : settings.SlippageEntryOrders;
            double sl = GetStopLossPips(lots);
            double tp = GetTakeProfitPips();
            double point = Data.Set.Properties.Point;

            // The price strings are for the journal only; the order itself carries sl and tp in
            // points. Example: a long with Bid 1.1000, sl 30 and Point 0.0001 shows 1.0970.
            string slString = "0";
            if (sl > 0.0)
            {
                var stopVal = 0.0;
                if (posDir == PosDirection.Long)
                    stopVal = Data.Bid - sl * point;
                else if (posDir == PosDirection.Short)
                    stopVal = Data.Ask + sl * point;
                slString = stopVal.ToString(Data.Ff);
            }

            string tpString = "0";
            if (tp > 0.0)
            {
                var tpVal = 0.0;
                if (posDir == PosDirection.Long)
                    tpVal = Data.Bid + tp * point;
                else if (posDir == PosDirection.Short)
                    tpVal = Data.Ask - tp * point;
                tpString = tpVal.ToString(Data.Ff);
            }

            WriteToJournal(journalIcon, "{0} {1} An entry order sent: {2} {3} {4} at {5}, Stop Loss {6}, Take Profit {7}",
                symbol, Data.Period, orderDirection, lotSize, LotOrLots(lotSize), price.ToString(Data.Ff), slString, tpString);

            // Trailing stop and break even settings travel in the modifier string built by
            // OrderParameters.
            string stringModifier = OrderParameters();
            // A non-negative result counts as accepted; statistics, timeLastEntryBar and the entry
            // flag update only then.
            if (bridge.OrderSend(symbol, traderOrderType, lotSize, price, slippage, sl, tp, stringModifier) >= 0)
            {
                Data.AddBarStats(accountStatsOp, lotSize, price);
                timeLastEntryBar = Data.Set.Time[Data.Set.Bars - 1];
                if (traderOrderType == TraderOrderType.Buy)
                    isEnteredLong = true;
                else
                    isEnteredShort = true;

                // Reset Stop Loss and Take Profit retry counters.
                Data.WrongStopLoss = 0;
                Data.WrongTakeProf = 0;
                Data.WrongStopsRetry = 0;
                return;
            }

            // On failure the intended stops are kept, so the per-tick check in UpdateTickData can
            // resend them to an open position that lacks them.
            WrongOperationAnswer();
            Data.WrongStopLoss = (int)sl;
            Data.WrongTakeProf = (int)tp;
        }

        #region Trade close

        /// <summary> Sends the closing order to the terminal. </summary>
        private bool DoExitTrade()
        {
            // Closes the full position at Bid for a long and Ask for a short.
            var closeLots = Data.PositionLots;
            var price = Data.PositionDirection == PosDirection.Long ? Data.Bid : Data.Ask;
            // Auto slippage for exits is the truncated spread times six.
            var slippage = settings.IsAutoSlippage ? (int)Data.Set.Properties.Spread * 6 : settings.SlippageExitOrders; 
            var ticket = Data.PositionTicket;
            WriteToJournal(JournalIcons.OrderClose, "{0} {1} An exit order sent: Close {2} {3} at {4}",
                    Data.Symbol, Data.Period, closeLots, LotOrLots(closeLots), price.ToString(Data.Ff));

            // While a close is flagged as failed, IsSentCloseOrder is left unset so
            // CheckFailedCloseOrder keeps handling it through its failed branch.
            if (!Data.IsFailedCloseOrder)
                Data.IsSentCloseOrder = true;

            Data.CloseOrderTickCounter = 0;
            bool bOrderClose = bridge.OrderClose(ticket, closeLots, price, slippage);
            if (bOrderClose)
                Data.AddBarStats(OperationType.Close, closeLots, price);
            else
                WrongOperationAnswer();

            // Pending stop resends are dropped whatever the outcome of the close.
            Data.WrongStopLoss = 0;
            Data.WrongTakeProf = 0;
            Data.WrongStopsRetry = 0;
            return bOrderClose;
        }

        /// <summary> Checks if the position should be closed or a new entry taken. </summary>
        private void CalculateTrade(TickType tickType)
        {
            // Exits are checked first; a successful exit ends the pass, so no entry follows on the
            // same tick.
            bool bClosed = false;
            TradeDirection bCloseOrder;
            // Exit logic needs an open position and a close type other than CloseAndReverse.
            if (closeStrPriceType != StrategyPriceType.CloseAndReverse && Data.PositionTicket != 0)
            {
                // Bar-event exits run only on matching ticks: Open or OpenClose for opening, Close
                // or OpenClose for closing.
                if (closeStrPriceType == StrategyPriceType.Open && (tickType == TickType.Open || tickType == TickType.OpenClose)
                    || closeStrPriceType == StrategyPriceType.Close && (tickType == TickType.Close || tickType == TickType.OpenClose))
                {
                    bCloseOrder = AnalyzeExitDirection();
                    if (bCloseOrder == TradeDirection.Both 
                        || (bCloseOrder == TradeDirection.Long && Data.PositionDirection == PosDirection.Short) 
                        || (bCloseOrder == TradeDirection.Short && Data.PositionDirection == PosDirection.Long))
                    {
                        bClosed = DoExitTrade();
                    }
                }
                else if (closeStrPriceType == StrategyPriceType.Indicator)
                {
                    // Indicator exits need both a price crossing and agreement from the exit
                    // filters for the same side.
                    TradeDirection bCloseOrderTick = AnalyzeExitPrice();
                    if (bCloseOrderTick == TradeDirection.Long)
                    {
                        bCloseOrder = AnalyzeExitDirection();
                        if ((bCloseOrder == TradeDirection.Long || bCloseOrder == TradeDirection.Both) && Data.PositionDirection == PosDirection.Short)
                            bClosed = DoExitTrade();
                    }
                    else if (bCloseOrderTick == TradeDirection.Short)
                    {
                        bCloseOrder = AnalyzeExitDirection();
                        if ((bCloseOrder == TradeDirection.Short || bCloseOrder == TradeDirection.Both) && Data.PositionDirection == PosDirection.Long)
                            bClosed = DoExitTrade();
                    }
                    else if (bCloseOrderTick == TradeDirection.Both)
                    {
                        bCloseOrder = AnalyzeExitDirection();
                        if (bCloseOrder == TradeDirection.Long || bCloseOrder == TradeDirection.Short || bCloseOrder == TradeDirection.Both)
                            bClosed = DoExitTrade();
                    }
                }
            }

            if (bClosed) return;

            // For a closing-exit strategy, ticks after the bar's close event never lead to an
            // entry.
            if (closeStrPriceType == StrategyPriceType.Close && tickType == TickType.AfterClose) return;

            // Bar-event entries run on the matching tick types; Both or None from
            // AnalyzeEntryDirection means no trade.
            if (openStrPriceType == StrategyPriceType.Open && (tickType == TickType.Open || tickType == TickType.OpenClose) || openStrPriceType == StrategyPriceType.Close && (tickType == TickType.Close || tickType == TickType.OpenClose))
            {
                var bOpenOrder = AnalyzeEntryDirection();
                if (bOpenOrder == TradeDirection.Long || bOpenOrder == TradeDirection.Short)
                {
                    DoEntryTrade(bOpenOrder);
                    return;
                }
            }
            else if (openStrPriceType == StrategyPriceType.Indicator)
            {
                // Indicator entries need a price crossing and agreement from the entry logic for
                // that side.
                var bOpenOrderTick = AnalyzeEntryPrice();
                if (bOpenOrderTick == TradeDirection.Long)
                {
                    var oldOpenOrderValue = AnalyzeEntryDirection();
                    if (oldOpenOrderValue == TradeDirection.Long || oldOpenOrderValue == TradeDirection.Both)
                        DoEntryTrade(TradeDirection.Long);
                    return;
                }
                if (bOpenOrderTick == TradeDirection.Short)
                {
                    var orderDirection = AnalyzeEntryDirection();
                    if (orderDirection == TradeDirection.Short || orderDirection == TradeDirection.Both)
                        DoEntryTrade(TradeDirection.Short);
                    return;
                }
                if (bOpenOrderTick == TradeDirection.Both)
                {
                    TradeDirection bCloseOrder2 = AnalyzeEntryDirection();
                    if (bCloseOrder2 == TradeDirection.Long || bCloseOrder2 == TradeDirection.Short)
                        DoEntryTrade(bCloseOrder2);
                }
            }
        }

        #endregion

        #region Indicator Engine

        /// <summary>
        /// Calculates all indicators.
        /// </summary>
        private void CalculateStrategy()
        {
            // An exception from any indicator posts a warning, stops trading and leaves the later
            // slots uncalculated.
            Strategy.SetUsePreviousBarValue();
            IIndicatorSlot[] slots = Strategy.Slot;
            for (int i = 0; i < slots.Length; i++)
            {
                IIndicatorSlot indicatorSlot = slots[i];
                try
                {
                    CalculateIndicator(indicatorSlot);
                }
                catch (Exception exception)
                {
                    eventAggregator.OnWarningMessageSend(new WarningMessageEventArgs(string.Format("Error in {0} indicator", indicatorSlot.IndicatorName), exception.Message + " ", WarningType.Error));
                    StopTrade();
                    return;
                }
            }
            // FirstBar and the required bars are derived from the fresh components, so
            // RequiredBars can change after each recalculation.
            Strategy.SetFirstBar();
            Strategy.SetBarsRequired();
            // Warns when fewer than 100 bars beyond FirstBar are loaded. Example: FirstBar 150
            // with 200 bars loaded suggests more than 250.
            if (Strategy.FirstBar + 100 > Data.Set.Bars)
                eventAggregator.OnWarningMessageSend(new WarningMessageEventArgs("Low Count of Chart Bars", string.Format("Set \"Recommended chart bars\" in \"Trade Settings\" dialog to more than {0}.", Strategy.FirstBar + 100), WarningType.Information));
        }

        /// <summary>
        ///  Calculates an indicator.
        /// </summary>
        /// <param name="indicatorSlot">Indicator slot</param>
        private void CalculateIndicator(IIndicatorSlot indicatorSlot)
        {
            // A new instance takes the slot's type and parameters and runs in live mode.
            IIndicator indicator = indicatorManager.CreateIndicator(indicatorSlot.IndicatorName);
            indicator.IsBacktester = false;
            indicator.Initialize(indicatorSlot.SlotType);
            indicator.IndParam = indicatorSlot.IndParam;
            string text = string.IsNullOrEmpty(indicatorSlot.IndicatorSymbol) ? Data.Symbol : indicatorSlot.IndicatorSymbol;
            // Periods shorter than the chart's are raised to it; only a longer period or another
            // symbol uses a stored extra series.
            DataPeriod dataPeriod = indicatorSlot.IndicatorPeriod <= Data.Period ? Data.Period : indicatorSlot.IndicatorPeriod;
            DataId dataId = new DataId(Data.TerminalName, text, dataPeriod);
            bool bLtfData = dataPeriod != Data.Period;
            IDataSet iDataSet;
            bool bLtfSymbol;
            if (text == Data.Symbol && !bLtfData)
            {
                iDataSet     = Data.Set;
                bLtfSymbol   = false;
            }
            else
            {
                iDataSet     = Data.GetLtfData(dataId);
                bLtfSymbol   = true;
            }

            // A missing extra series skips the slot without error, leaving its previous components
            // in place.
            if (iDataSet == null)
                return;

            indicator.Calculate(iDataSet);
            // The slot needs the largest component FirstBar plus one, or 5 without components.
            // Example: FirstBar values 14 and 20 give 21.
            int num = (indicator.Component.Length == 0) ? 5 : (indicator.Component.Max(comp => comp.FirstBar) + 1);
            if (bLtfSymbol)
            {
                bool bShortName = false;
                IDataSet dataSet = Data.Set;
                int nShift;
                // Extra series are mapped onto the chart's bars; a "Base price" of "Open" needs no
                // shift, otherwise a longer period shifts by one bar unless the indicator already
                // uses the previous bar.
                if (indicatorSlot.IndParam.ListParam.Any(listParam => listParam.Caption == "Base price" && listParam.Text == "Open"))
                {
                    nShift = 0;
                }
                else
                {
                    nShift = (!bLtfData || indicator.UsePreviousBarValue ? 0 : 1);
                    bShortName = (indicatorSlot.SlotType == SlotTypes.CloseFilter);
                }
                indicator.NormalizeComponents(dataSet, nShift, bShortName);
            }
            // Shift and repeat are applied after normalisation, on the chart-aligned components.
            if (indicatorSlot.SignalShift > 0)
                indicator.ShiftSignal(indicatorSlot.SignalShift);

            if (indicatorSlot.SignalRepeat > 0)
                indicator.RepeatSignal(indicatorSlot.SignalRepeat);

            // Sets the common for the slot parameters.
            indicatorSlot.MinBarsRequired    = num;
            // Results are written back to the slot, where the trade logic reads the components.
            indicatorSlot.MaxValue           = indicator.SeparatedChartMaxValue;
            indicatorSlot.MinValue           = indicator.SeparatedChartMinValue;
            indicatorSlot.SpecValue          = indicator.SpecialValues;
            indicatorSlot.Component          = indicator.Component;
            indicatorSlot.IndicatorNote      = indicator.ToString();
            indicatorSlot.IsCalculated       = true;
        }

        #endregion

        #region Position Saving Sub

        /// <summary>
        /// Check if the position is without saved Stop Loss and Take Profit.
        /// </summary>
        private bool IsWrongStopsExecution()
        {
            // No position, or four failed resends, clears the pending stops. Otherwise a resend is
            // due when a wanted stop loss is missing, or else when a wanted take profit is
            // missing.
            if (Data.PositionDirection == PosDirection.Closed || Data.PositionLots < 0.000001 || Data.WrongStopsRetry >= 4)
            {
                Data.WrongStopLoss = 0;
                Data.WrongTakeProf = 0;
                Data.WrongStopsRetry = 0;
                return false;
            }

            if (Data.WrongStopLoss > 0 && Data.PositionStopLoss < 0.000001)
                return true;
            if (Data.WrongTakeProf > 0)
                return Data.PositionTakeProfit < 0.000001;

            return false;
        }

        /// <summary>
        /// It tries to save the position of the Stop Loss and Take Profit.
        /// </summary>
        private void ResendWrongStops()
        {
            // The price strings are for the journal; the modify request carries the points and a
            // modifier with both values 0.
            var closeLots   = NormalizeEntryLots(Data.PositionLots);
            var orderPrice  = Data.PositionDirection == PosDirection.Long ? Data.Bid : Data.Ask;
            var ticket      = Data.PositionTicket;
            double wrongStopLoss = Data.WrongStopLoss;
            double wrongTakeProf = Data.WrongTakeProf;
            string ask = "0";
            if (wrongStopLoss > 0.0)
            {
                var stopVal = 0.0;
                if (Data.PositionDirection == PosDirection.Long)
                    stopVal = Data.Bid - wrongStopLoss * Data.Set.Properties.Point;
                else if (Data.PositionDirection == PosDirection.Short)
                    stopVal = Data.Ask + wrongStopLoss * Data.Set.Properties.Point;
                ask = stopVal.ToString(Data.Ff);
            }
            string bid = "0";
            if (wrongTakeProf > 0.0)
            {
                var tpVal = 0.0;
                if (Data.PositionDirection == PosDirection.Long)
                    tpVal = Data.Bid + wrongTakeProf * Data.Set.Properties.Point;
                else if (Data.PositionDirection == PosDirection.Short)
                    tpVal = Data.Ask - wrongTakeProf * Data.Set.Properties.Point;
                bid = tpVal.ToString(Data.Ff);
            }

            WriteToJournal(JournalIcons.Warning, "{0} {1} A modify order sent: Stop Loss {2}, Take Profit {3}", Data.Symbol, Data.Period, ask, bid);
            string stringModifier = "TS1=" + 0 + ";BRE=" + 0;

            // Success clears the pending stops; failure counts one retry, and at four
            // IsWrongStopsExecution gives up.
            if (bridge.OrderModify(ticket, orderPrice, wrongStopLoss, wrongTakeProf, stringModifier))
            {
                Data.AddBarStats(OperationType.Modify, closeLots, orderPrice);

                // Reset Stop Loss and Take Profit retry counters.
                Data.WrongStopLoss = 0;
                Data.WrongTakeProf = 0;
                Data.WrongStopsRetry = 0;

                return;
            }

            WrongOperationAnswer();
            Data.WrongStopsRetry++;
        }
        #endregion

        #region Not responding

        // The writing of error message if the Bridge is not responding.
        private void WrongOperationAnswer()
        {
            // Error code 0 is reported as no answer from the terminal; other codes are translated
            // by the bridge.
            if (bridge.LastErrorCode == 0)
                WriteToJournal(JournalIcons.Warning, "{0} {1} Operation execution: {2} is not responding!",
                    Data.Symbol, Data.Period, Data.TerminalName);
            else
                WriteToJournal(JournalIcons.Error, "{0} {1} {2} failed to execute order! Returned: {3}",
                    Data.Symbol, Data.Period, Data.TerminalName, bridge.GetErrorMessageText(bridge.LastErrorCode));
        }
        #endregion

        #region Lots size
        /// <summary>
        /// Calculates entry lots.
        /// </summary>
        private double TradingSize(double size)
        {
            // With percent entry the size is a percentage of equity divided by the margin
            // required. Example: 2%, equity 10000 and margin 1000 give 0.2 lots before
            // normalising.
            if (Strategy.UseAccountPercentEntry)
                size = size / 100.0 * Data.AccountEquity / Data.Set.Properties.MarginRequired;
            return NormalizeEntryLots(size);
        }

        /// <summary>
        /// Checks minimum, maximum and lot step.
        /// </summary>
        private double NormalizeEntryLots(double lots)
        {
            // Rounds to the nearest lot step counted from MinLot, then caps at MaxLot. Example:
            // MinLot 0.01 and step 0.01 turn 0.237 into 0.24 and 0.006 into 0.01, while 0.004
            // rounds below MinLot and gives 0.
            if (lots <= 0.0) return 0.0;

            double minLot = Data.Set.Properties.MinLot;
            double maxLot = Data.Set.Properties.MaxLot;
            double lotStep = Data.Set.Properties.LotStep;
            double steps = (lots - minLot) / lotStep;
            int stepsCount = (int)Math.Round(steps);
            lots = minLot + stepsCount * lotStep;
            if (lots < minLot)
                return 0.0;

            return (lots <= maxLot) ? lots : maxLot;
        }

        /// <summary> Setting the stop loss as a percentage of the account balance. </summary>
        private double AccountPercentStopPips(double percent, double lots)
        {
            // Points that lose the given percent of balance at the given lots, less the spread.
            // Example: balance 10000 at 2% is 200; 0.1 lots with tick value 1 gives 2000 points,
            // minus spread 2 gives 1998.
            double amount = Data.AccountBalance * percent / 100.0;
            double spread = Data.Set.Properties.Spread;

            double tickValue = Data.Set.Properties.TickValue;
            return amount / (lots * tickValue) - spread;
        }
        #endregion

        #region Misc

        /// <summary>
        /// Compiles the string, used in the custom modifier parameter of the OrderSend method from the broker interaction module.
        /// </summary>
        private string OrderParameters()
        {
            // The result has the form "TSx=n;BRE=m": TS1 when the trailing stop's second list
            // parameter contains "New tick", otherwise TS0. Example: trailing 30 on new tick with
            // break even 20 gives "TS1=30;BRE=20".
            int trailValue = 0;
            string trailValueString = "TS0";
            string breakEvenString;
            switch (Strategy.CloseSlot.IndicatorName)
            {
                case "Trailing Stop":
                case "Trailing Stop Limit":
                    trailValue = (int)Strategy.CloseSlot.IndParam.NumParam[0].Value;
                    if (Strategy.CloseSlot.IndParam.ListParam[1].Text.Contains("New tick"))
                        trailValueString = "TS1";
                    break;
            }

            string trailingWithType = trailValueString + "=" + trailValue;

            int breakEven = 0;
            if (Strategy.UseBreakEven)
                breakEven = Strategy.BreakEven;

            breakEvenString = "BRE=" + breakEven;

            return trailingWithType + ";" + breakEvenString;
        }

        private TraderMarketInfo GetMarketInfo()
        {
            return bridge.GetMarketInfoAll(Data.Symbol);
        }

        private void MarketInfoReceived(Task<TraderMarketInfo> task)
        {
            // Reading Result rethrows any exception from the bridge call, wrapped in
            // AggregateException, inside the continuation.
            TraderMarketInfo marketInfo = task.Result;
            if (marketInfo.IsSet)
                OnMarketInfoUpdated(new MarketInfoUpdateEventArgs(Data.ConnectionId, marketInfo));
        }

        private TraderAccountInfo GetAccountInfo()
        {
            return bridge.GetAccountInfo();
        }

        private void AccountInfoReceived(Task<TraderAccountInfo> task)
        {
            TraderAccountInfo accountInfo = task.Result;
            if (accountInfo.IsSet)
                OnAccountInfoUpdated(new AccountInfoUpdateEventArgs(Data.ConnectionId, accountInfo));
        }

        private FeedInfo PingTerminal()
        {
            return bridge.PingTerminal();
        }

        /// <summary> Processes the result of a ping. </summary>
        private void PingCompleted(Task<FeedInfo> task)
        {
            // An unanswered ping counts as a failure only once connected; while waiting for a
            // connection it is ignored.
            FeedInfo feedInfo = task.Result;
            if (!feedInfo.IsSet && !isWaitingForConnection)
            {
                OnPingFailed();
                // Failures below sixty only update the status; the sixtieth disconnects.
                if (pingAttempt < 60)
                    return;
                Disconnect();
                return;
            }

            if (!feedInfo.IsSet)
                return;

            isWaitingForConnection = false;
            bool isNewConnection = false;
            // A first connection or a changed chart runs the full sequence: stop trading, read
            // terminal info, load account and bars, then OnConnected; any failed step returns and
            // the next ping retries.
            if (IsChartChanged(feedInfo.Symbol, feedInfo.Period))
            {
                pingAttempt = 0;
                isNewConnection = true;
                if (settings.IsTradeJournalShowSystemMessages)
                    WriteToJournal(JournalIcons.System, "{0} {1} Successful ping.", feedInfo.Symbol, feedInfo.Period);

                StopTrade();
                if (!UpdateTerminalInfo())
                    return;
                if (!InitMarketData(feedInfo.Symbol, feedInfo.Period))
                    return;
                OnConnected(feedInfo);
            }
            else if (pingAttempt > 0 && settings.IsTradeJournalShowSystemMessages)
            {
                // On the same chart the counter is reset here only when system messages are shown;
                // otherwise the next tick resets it.
                pingAttempt = 0;
                WriteToJournal(JournalIcons.System, "{0} {1} Successful ping.", feedInfo.Symbol, feedInfo.Period);
            }

            // The reply's time becomes the last tick's server time plus local time elapsed since.
            // Example: a tick at server 12:00:00 received 3 s ago gives 12:00:03; before any tick
            // both are MinValue and the sum equals DateTime.Now.
            feedInfo.Time = tickServerTime.Add(DateTime.Now - tickLocalTime);
            // A chart update is forced only for a new connection.
            UpdateTickData(feedInfo, isNewConnection);
            SetConnectionStatus(ConnectionStatus.Connected);
        }
        #endregion
        #endregion

        #endregion

        #endregion ITradeActions Members

        #region IData Members

        /// <summary>
        /// Gets or sets the strategy.
        /// </summary>
        /// <value>The strategy.</value>
        public IStrategy Strategy
        {
            get { return strategy; }
            set { strategy = value; }
        }

        #region Private
        /// <summary>
        /// Gets the maximum value of the minimum number bars required for an indicator.
        /// </summary>
        private int RequiredBars
        {
            get
            {
                // At least 100 bars beyond FirstBar, or RecommendedBars when larger. Example:
                // FirstBar 50 and RecommendedBars 1000 give 1000.
                return Math.Max(Strategy.FirstBar + 100, Strategy.RecommendedBars);
            }
        }

        #endregion Private

        #region Infrastructure members

        /// <summary> Gets or sets the strategy name. </summary>
        public string StrategyName
        {
            get { return strategyName; }
            set { strategyName = value; }
        }

        /// <summary> Gets a value indicating whether the connection is active. </summary>
        public bool IsConnectionActive
        {
            get { return isConnectionActive; }
            set { isConnectionActive = value; }
        }

        /// <summary> Gets a value indicating whether the trade is active. </summary>
        public bool IsTrading
        {
            get { return isTrading; }
            // Only StartTrade and StopTrade change the trading flag.
            private set { isTrading = value; }
        }

        #endregion Infrastructure members

    #endregion IData Members

        #region Trade

        /// <summary>
        /// Places a new order.
        /// </summary>
        public void PlaceOrder(string symbol, OrderDirection direction, double lots, int stopLoss, int takeProfit, int breakEven, int trailingStop)
        {
            // Manual order: lots are normalised and stops are given in points, bypassing
            // GetEntryLots, the entry flags and timeLastEntryBar.
            double price;
            OrderDirection orderDirection;
            OperationType accountStatsOp;
            TraderOrderType traderOrderType;
            JournalIcons journalIcon;

            switch (direction)
            {
                case OrderDirection.Sell:
                    price = Data.Bid;
                    orderDirection = OrderDirection.Sell;
                    accountStatsOp = OperationType.Sell;
                    traderOrderType = TraderOrderType.Sell;
                    journalIcon = JournalIcons.OrderSell;
                    break;

                case OrderDirection.Buy:
                    price = Data.Ask;
                    orderDirection = OrderDirection.Buy;
                    accountStatsOp = OperationType.Buy;
                    traderOrderType = TraderOrderType.Buy;
                    journalIcon = JournalIcons.OrderBuy;
                    break;

                default:
                    return;
            }

            int slippage = settings.IsAutoSlippage ? (int)Data.Set.Properties.Spread * 3 : settings.SlippageEntryOrders;

            double point = Data.Set.Properties.Point;
            double lotSize = NormalizeEntryLots(lots);
            // An opposite order equal to the position's lots within 0.000001 leaves a flat
            // position, so the whole position is closed with DoExitTrade instead.
            PosDirection posDir = GetNewPositionDirection(direction, lotSize);
            if (posDir == PosDirection.None)
            {
                DoExitTrade();
                return;
            }

            string slString = "0";
            if (stopLoss > 0.0)
            {
                var stopVal = 0.0;
                if (posDir == PosDirection.Long)
                    stopVal = Data.Bid - stopLoss * point;
                else if (posDir == PosDirection.Short)
                    stopVal = Data.Ask + stopLoss * point;
                slString = stopVal.ToString(Data.Ff);
            }

            string tpString = "0";
            if (takeProfit > 0.0)
            {
                var tpVal = 0.0;
                if (posDir == PosDirection.Long)
                    tpVal = Data.Bid + takeProfit * point;
                else if (posDir == PosDirection.Short)
                    tpVal = Data.Ask - takeProfit * point;
                tpString = tpVal.ToString(Data.Ff);
            }
            
            WriteToJournal(journalIcon, "{0} {1} An entry order sent: {2} {3} {4} at {5}, Stop Loss {6}, Take Profit {7}", 
                symbol, Data.Period, orderDirection, lotSize, LotOrLots(lotSize), price.ToString(Data.Ff), slString, tpString);

            // Manual orders always send TS1 with the given trailing stop and break even values.
            string stringModifier = string.Format("TS1={0};BRE={1}", trailingStop, breakEven);
            if (bridge.OrderSend(symbol, traderOrderType, lotSize, price, slippage, stopLoss, takeProfit, stringModifier) >= 0)
            {
                Data.AddBarStats(accountStatsOp, lotSize, price);

                // Reset Stop Loss and Take Profit retry counters.
                Data.WrongStopLoss = 0;
                Data.WrongTakeProf = 0;
                Data.WrongStopsRetry = 0;
                return;
            }

            WrongOperationAnswer();
            // Failed orders keep their stops for the per-tick resend check, as in DoEntryTrade.
            Data.WrongStopLoss = stopLoss;
            Data.WrongTakeProf = takeProfit;
        }

        /// <summary>
        /// Closes the position if the symbol is the same as the current one.
        /// </summary>
        /// <param name="symbol">The symbol.</param>
        public void ClosePosition(string symbol)
        {
            // If the symbols are not equal we do nothing.
            if (Data.Symbol != symbol) 
                return;

            DoExitTrade();
        }

        /// <summary>
        /// Modifies the current position.
        /// </summary>
        public void ModifyPosition(string symbol, int stopLoss, int takeProfit, int breakEven, int trailingStop)
        {
            // Only an open long or short is modified; the price passed is Bid for a short and Ask
            // for a long.
            var posDirection    = Data.PositionDirection;
            var point           = Data.Set.Properties.Point;
            double price;

            switch (posDirection)
            {
                case PosDirection.Short:
                    price = Data.Bid;
                    break;

                case PosDirection.Long:
                    price = Data.Ask;
                    break;

                default:
                    return;
            }

            string slString = "0";
            if (stopLoss > 0.0)
            {
                var stopVal = 0.0;
                if (posDirection == PosDirection.Long)
                    stopVal = Data.Bid - stopLoss * point;
                else if (posDirection == PosDirection.Short)
                    stopVal = Data.Ask + stopLoss * point;
                slString = stopVal.ToString(Data.Ff);
            }

            string tpString = "0";
            if (takeProfit > 0.0)
            {
                var tpVal = 0.0;
                if (posDirection == PosDirection.Long)
                    tpVal = Data.Bid + takeProfit * point;
                else if (posDirection == PosDirection.Short)
                    tpVal = Data.Ask - takeProfit * point;
                tpString = tpVal.ToString(Data.Ff);
            }

            WriteToJournal(JournalIcons.Information, "{0} {1} Position modified: Stop Loss {2}, Take Profit {3}", 
                symbol, Data.Period, slString, tpString);

            var ticket = Data.PositionTicket;
            string stringModifier = string.Format("TS1={0};BRE={1}", trailingStop, breakEven);

            // Success clears pending resends; failure journals the reason and stores the stops for
            // the per-tick resend check.
            if (bridge.OrderModify(ticket, price, stopLoss, takeProfit, stringModifier))
            {
                // Reset Stop Loss and Take Profit retry counters.
                Data.WrongStopLoss = 0;
                Data.WrongTakeProf = 0;
                Data.WrongStopsRetry = 0;
                return;
            }

            WrongOperationAnswer();
            Data.WrongStopLoss = stopLoss;
            Data.WrongTakeProf = takeProfit;
        }

        /// <summary>
        /// Gets the position direction after the order is executed.
        /// </summary>
        /// <param name="orderDirection"></param>
        /// <param name="lots"></param>
        /// <returns></returns>
        private PosDirection GetNewPositionDirection(OrderDirection orderDirection, double lots)
        {
            // Example: long 0.5 with sell 0.3 stays Long, sell 0.5 gives None, and sell 0.8 gives
            // Short; any other position state yields the order's own direction.
            if (orderDirection != OrderDirection.Buy && orderDirection != OrderDirection.Sell)
                return PosDirection.None;

            var result      = PosDirection.None;
            var posDir      = Data.PositionDirection;
            var posLots     = Data.PositionLots;
            switch (posDir)
            {
                case PosDirection.Short:
                    if (orderDirection == OrderDirection.Sell) result = posDir;
                    else
                    {
                        if (posLots > lots + 0.000001) result = PosDirection.Short;
                        else if (posLots < lots - 0.000001) result = PosDirection.Long;
                        else result = PosDirection.None;
                    }
                    break;

                case PosDirection.Long:
                    if (orderDirection == OrderDirection.Buy) result = posDir;
                    else
                    {
                        if (posLots > lots + 0.000001) result = PosDirection.Long;
                        else if (posLots < lots - 0.000001) result = PosDirection.Short;
                        else result = PosDirection.None;
                    }
                    break;

                default: 
                    result = orderDirection == OrderDirection.Buy ? PosDirection.Long : PosDirection.Short;
                    break;
            }

            return result;
        }
        #endregion
    }
}
