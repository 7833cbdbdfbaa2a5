/*
 * GetRecords reads the stored journal records, and ConnectionStatusChanged carries a
 * JournalRecordEventArgs when the status changes.
 */
using ForexStrategyBuilder.Infrastructure.TraderEntities;
using ForexStrategyBuilder.Infrastructure.TraderEvents;
using System;
using System.Collections.Generic;

namespace ForexStrategyBuilder.Infrastructure.TraderInterfaces
{
    public interface IConnectionStatusService
    {
        IEnumerable<JournalRecord> GetRecords();

        event EventHandler<JournalRecordEventArgs> ConnectionStatusChanged;
    }
}
