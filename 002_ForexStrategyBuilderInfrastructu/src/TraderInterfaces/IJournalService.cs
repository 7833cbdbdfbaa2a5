/*
 * Exposes the trading journal as JournalRecord items through GetRecords, with no change event.
 */
using ForexStrategyBuilder.Infrastructure.TraderEntities;
using System.Collections.Generic;

namespace ForexStrategyBuilder.Infrastructure.TraderInterfaces
{
    public interface IJournalService
    {
        IEnumerable<JournalRecord> GetRecords();
    }
}
