using System;
using ForexStrategyBuilder.Infrastructure.TraderEntities;

namespace ForexStrategyBuilder.Infrastructure.TraderEvents
{
    /// <summary> Carries the market info of a connection. </summary>
    public class MarketInfoUpdateEventArgs : EventArgs
    {
        /// <summary> Initializes a new instance of the MarketInfoUpdateEventArgs class. </summary>
        public MarketInfoUpdateEventArgs(int connectionId, TraderMarketInfo marketInfo)
        {
            ConnectionId = connectionId;
            MarketInfo = marketInfo;
        }

        /// <summary> Connection id </summary>
        public int ConnectionId { get; private set; }

        /// <summary> Market info </summary>
        public TraderMarketInfo MarketInfo { get; private set; }
    }
}
