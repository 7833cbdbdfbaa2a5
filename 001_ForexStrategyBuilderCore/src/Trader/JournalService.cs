using System;
using System.Collections.Generic;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Infrastructure.TraderEntities;
using ForexStrategyBuilder.Infrastructure.TraderEvents;
using ForexStrategyBuilder.Infrastructure.TraderInterfaces;

namespace ForexStrategyBuilder.Core.Trader
{
    /// <summary>
    /// Keeps the most recent trading events, trimmed so the journal does not grow past the
    /// configured TradeJournalLength.
    /// </summary>
    public class JournalService : IJournalService
    {
        private readonly ISettings _settings;
        private readonly List<JournalRecord> _records = new List<JournalRecord>();

        public JournalService(IEventAggregator eventAggregator, ISettings settings)
        {
            if (eventAggregator == null)
                throw new ArgumentNullException("eventAggregator");
            if (settings == null)
                throw new ArgumentNullException("settings");

            _settings = settings;

            // Subscribing the Event Aggregator for JournalRecordPosted events
            eventAggregator.JournalRecordPosted += OnJournalRecordPosted;
        }

        public IEnumerable<JournalRecord> GetRecords()
        {
            // Returns a copy taken under the lock, so callers can enumerate while new records keep
            // arriving.
            lock (_records)
            {
                return _records.ToArray();
            }
        }

        private void OnJournalRecordPosted(object sender, JournalRecordEventArgs e)
        {
            lock (_records)
            {
                // When the list is already at the limit, one record is dropped to make room. When
                // the limit was lowered, the surplus goes too. With a length of 100 and 103
                // records, four are removed and the new one brings the count to 100.
                int diff = _records.Count - _settings.TradeJournalLength;

                if (diff == 0)
                    _records.RemoveAt(0);
                else if (diff > 0)
                    _records.RemoveRange(0, diff + 1);

                _records.Add(e.Record);
            }
        }
    }
}
