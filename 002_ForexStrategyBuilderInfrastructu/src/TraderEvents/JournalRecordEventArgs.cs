using System;
using ForexStrategyBuilder.Infrastructure.TraderEntities;

namespace ForexStrategyBuilder.Infrastructure.TraderEvents
{
    /// <summary> Carries a journal record. </summary>
    public class JournalRecordEventArgs : EventArgs
    {
        /// <summary> Initializes a new instance of the JournalRecordEventArgs class. </summary>
        public JournalRecordEventArgs(JournalRecord record)
        {
            Record = record;
        }

        /// <summary> Journal record </summary>
        public JournalRecord Record { get; private set; }
    }
}
