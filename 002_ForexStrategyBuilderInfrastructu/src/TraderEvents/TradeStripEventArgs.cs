using System;

namespace ForexStrategyBuilder.Infrastructure.TraderEvents
{
    /// <summary> Carries the connected and trading state of a connection. </summary>
    public class TradeStripEventArgs : EventArgs
    {
        /// <summary> Initializes a new instance of the TradeStripEventArgs class. </summary>
        public TradeStripEventArgs(int connectionId, bool isConnected, bool isTrading)
        {
            ConnectionId = connectionId;
            IsConnected = isConnected;
            IsTrading = isTrading;
        }

        /// <summary> Connection id </summary>
        public int ConnectionId { get; private set; }

        /// <summary> Is connected </summary>
        public bool IsConnected { get; private set; }

        /// <summary> Is trading </summary>
        public bool IsTrading { get; private set; }
    }
}
