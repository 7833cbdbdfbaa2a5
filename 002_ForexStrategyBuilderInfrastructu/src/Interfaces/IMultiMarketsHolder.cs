/*
 * Loads and saves lists of market DataIds kept per base DataId, read through GetMarkets and
 * written through SetMarkets.
 */
using System.Collections.Generic;
using ForexStrategyBuilder.Infrastructure.Entities;

namespace ForexStrategyBuilder.Infrastructure.Interfaces
{
    public interface IMultiMarketsHolder
    {
        void LoadMarkets();
        void SaveMarkets();
        IEnumerable<DataId> GetMarkets(DataId baseDataId);
        void SetMarkets(DataId baseDataId, IEnumerable<DataId> markets);
    }
}
