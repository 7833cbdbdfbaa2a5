/*
 * Turns trader connection events into a per-connection journal of state changes. When the event
 * aggregator reports a connection opened, the service also subscribes to that connection's
 * trade-strip and status events. Each event is reduced to a snapshot of three flags: opened,
 * connected and trading. AddRecord compares that snapshot with the last one stored for the
 * connection and, if they differ, appends one JournalRecord and raises ConnectionStatusChanged.
 * Work on the snapshot map happens under a lock on _journalRecords, and the record list has its
 * own lock.
 */
namespace ForexStrategyBuilder.Core.Trader
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using ForexStrategyBuilder.Infrastructure.Interfaces;
    using ForexStrategyBuilder.Infrastructure.TraderEntities;
    using ForexStrategyBuilder.Infrastructure.TraderEnums;
    using ForexStrategyBuilder.Infrastructure.TraderEvents;
    using ForexStrategyBuilder.Infrastructure.TraderInterfaces;

    public class ConnectionStatusService : IConnectionStatusService
    {
        /// <summary>
        /// Last known flag snapshot per connection id, used to tell whether a new event changes
        /// anything.
        /// </summary>
        private readonly ConcurrentDictionary<int, InternalJournalRecord> _journalRecords;
        /// <summary>
        /// Journal history in arrival order; GetRecords reads it and the second AddRecord overload
        /// writes it.
        /// </summary>
        private readonly List<JournalRecord> _records;

        private readonly ITimeService _timeService;
        private readonly ITraderManager _traderManager;

        /// <summary>
        /// Occurs when a connection status changed
        /// </summary>
        public event EventHandler<JournalRecordEventArgs> ConnectionStatusChanged;

        /// <summary>
        /// All three dependencies are required; the event aggregator is used only to subscribe here
        /// and is not stored.
        /// </summary>
        public ConnectionStatusService(ITimeService timeService, IEventAggregator eventAggregator, ITraderManager traderManager)
        {
            if (timeService == null)
                throw new ArgumentNullException("timeService");

            if (eventAggregator == null)
                throw new ArgumentNullException("eventAggregator");

            if (traderManager == null)
                throw new ArgumentNullException("traderManager");

            _timeService = timeService;
            _traderManager = traderManager;

            _journalRecords = new ConcurrentDictionary<int, InternalJournalRecord>();
            _records = new List<JournalRecord>();

            eventAggregator.TraderConnectionOpened += DataMarketConnectionOpened;
            eventAggregator.TraderConnectionClosing += DataMarketConnectionClosing;
            eventAggregator.TraderConnectionClosed += DataMarketConnectionClosed;
        }

        /// <summary>
        /// Returns a copy made under the list lock, so callers can enumerate it while new records
        /// keep arriving.
        /// </summary>
        public IEnumerable<JournalRecord> GetRecords()
        {
            lock (_records)
                return _records.ToArray();
        }

        private void DataMarketConnectionOpened(object sender, TraderConnectionEventArgs e)
        {
            var traderActions = _traderManager.GetTraderActions(e.ConnectionId);
            // These subscriptions start per-connection tracking and are removed again in
            // DataMarketConnectionClosing.
            traderActions.TradeStripUpdated += TraderUpdated;
            traderActions.ConnectionStatusUpdated += TraderConnectionStatusUpdated;

            // Opened but not yet connected or trading; later strip or status events fill in the
            // other flags.
            AddRecord(e.StrategyName, e.ConnectionId, new InternalJournalRecord(true, false, false));
        }

        private void DataMarketConnectionClosing(object sender, TraderConnectionEventArgs e)
        {
            var traderActions = _traderManager.GetTraderActions(e.ConnectionId);
            // Unsubscribing before the close record is written means late strip updates from this
            // connection cannot add records after it.
            traderActions.TradeStripUpdated -= TraderUpdated;
            traderActions.ConnectionStatusUpdated -= TraderConnectionStatusUpdated;
        }

        private void DataMarketConnectionClosed(object sender, TraderConnectionEventArgs e)
        {
            // The all-false snapshot differs from any opened snapshot, so this logs "Connection
            // closed".
            lock (_journalRecords)
                AddRecord(e.StrategyName, e.ConnectionId, new InternalJournalRecord(false, false, false));
        }

        private void TraderUpdated(object sender, TradeStripEventArgs e)
        {
            lock (_journalRecords)
            {
                string strategyName = _traderManager.GetStrategyName(e.ConnectionId);
                AddRecord(strategyName, e.ConnectionId, new InternalJournalRecord(true, e.IsConnected, e.IsTrading));
            }
        }

        private void TraderConnectionStatusUpdated(object sender, ConnectionStatusUpdateEventArgs e)
        {
            lock (_journalRecords)
            {
                string strategyName = _traderManager.GetStrategyName(e.ConnectionId);
                var traderActions = _traderManager.GetTraderActions(e.ConnectionId);
                // Reads the current state from the trader rather than from the event arguments,
                // unlike TraderUpdated.
                bool isConnected = traderActions.Data.IsConnected;
                bool isTrading = traderActions.IsTrading;

                AddRecord(strategyName, e.ConnectionId, new InternalJournalRecord(true, isConnected, isTrading));
            }
        }

        /// <summary>
        /// Logs at most one transition per call, checked in a fixed priority: opened, connected,
        /// trading. For example, old (false,false,false) and new (true,true,false) log only
        /// "Connection opened", yet store the new snapshot, so the connect is never logged
        /// separately.
        /// </summary>
        private void AddRecord(string strategyName, int connectionId, InternalJournalRecord newRecord)
        {
            lock (_journalRecords)
            {
                InternalJournalRecord oldRecord;
                // An unknown connection is compared against an all-false snapshot. The new
                // snapshot is stored first, so an all-false first event is stored silently with no
                // record.
                if (_journalRecords.ContainsKey(connectionId))
                {
                    oldRecord = _journalRecords[connectionId];
                }
                else
                {
                    _journalRecords.TryAdd(connectionId, newRecord);
                    oldRecord = new InternalJournalRecord(false, false, false);
                }

                // Compares only the three flags. If they are not equal, at least one flag differs,
                // so exactly one of the branches below runs and stores newRecord.
                if (oldRecord.Equals(newRecord))
                    return;

                if (!oldRecord.IsOpened && newRecord.IsOpened)
                {
                    var journalRecord = new JournalRecord(JournalIcons.Symbol, _timeService.TimeNow(), connectionId, strategyName, "Connection opened");
                    AddRecord(journalRecord, newRecord);
                }
                else if (oldRecord.IsOpened && !newRecord.IsOpened)
                {
                    var journalRecord = new JournalRecord(JournalIcons.Symbol, _timeService.TimeNow(), connectionId, strategyName, "Connection closed");
                    AddRecord(journalRecord, newRecord);
                }
                else if (!oldRecord.IsConnected && newRecord.IsConnected)
                {
                    // The symbol and period are read live from the trader's data market when the
                    // record is built.
                    IDataMarket tradeInfo = _traderManager.GetTraderActions(connectionId).Data;
                    string tradeString = tradeInfo.Symbol + " " + tradeInfo.Period;
                    var journalRecord = new JournalRecord(JournalIcons.Connected, _timeService.TimeNow(), connectionId, strategyName, "Connected to " + tradeString);
                    AddRecord(journalRecord, newRecord);
                }
                else if (oldRecord.IsConnected && !newRecord.IsConnected)
                {
                    IDataMarket tradeInfo = _traderManager.GetTraderActions(connectionId).Data;
                    string tradeString = tradeInfo.Symbol + " " + tradeInfo.Period;
                    var journalRecord = new JournalRecord(JournalIcons.Disconnected, _timeService.TimeNow(), connectionId, strategyName, "Disconnected from " + tradeString);
                    AddRecord(journalRecord, newRecord);
                }
                else if (!oldRecord.IsTrading && newRecord.IsTrading)
                {
                    var journalRecord = new JournalRecord(JournalIcons.StartTrading, _timeService.TimeNow(), connectionId, strategyName, "Automatic trade started");
                    AddRecord(journalRecord, newRecord);
                }
                else if (oldRecord.IsTrading && !newRecord.IsTrading)
                {
                    var journalRecord = new JournalRecord(JournalIcons.StopTrading, _timeService.TimeNow(), connectionId, strategyName, "Automatic trade stopped");
                    AddRecord(journalRecord, newRecord);
                }
            }
        }

        /// <summary>
        /// The local copy of the delegate avoids a race with unsubscribing between the null check
        /// and the call.
        /// </summary>
        protected virtual void OnConnectionStatusChanged(JournalRecordEventArgs e)
        {
            var handler = ConnectionStatusChanged;
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// The Monitor lock is re-entrant, so calling this from the other AddRecord while it holds
        /// the same lock does not block.
        /// </summary>
        private void AddRecord(JournalRecord journalRecord, InternalJournalRecord newRecord)
        {
            lock (_journalRecords)
            {
                // Stores the snapshot, which later calls for the same connection compare against.
                _journalRecords[journalRecord.ConnectionId] = newRecord;
                lock (_records)
                    _records.Add(journalRecord);
                // Subscribers run synchronously while _journalRecords is locked.
                OnConnectionStatusChanged(new JournalRecordEventArgs(journalRecord));
            }
        }

        /// <summary>
        /// Flag snapshot for one connection, immutable after construction.
        /// </summary>
        private sealed class InternalJournalRecord
        {
            public InternalJournalRecord(bool isOpened, bool isConnected, bool isTrading)
            {
                IsTrading = isTrading;
                IsConnected = isConnected;
                IsOpened = isOpened;
            }

            public bool IsOpened { get; private set; }
            public bool IsConnected { get; private set; }
            public bool IsTrading { get; private set; }

            /// <summary>
            /// A plain overload, not an override of object.Equals; a null argument throws.
            /// </summary>
            public bool Equals(InternalJournalRecord other)
            {
                return IsOpened == other.IsOpened && IsConnected == other.IsConnected && IsTrading == other.IsTrading;
            }
        }
    }
}
