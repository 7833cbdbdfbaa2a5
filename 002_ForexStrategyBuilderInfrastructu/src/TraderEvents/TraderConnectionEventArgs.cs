using System;

namespace ForexStrategyBuilder.Infrastructure.TraderEvents
{
    /// <summary> Carries a strategy name and the id of its trader connection. </summary>
    public class TraderConnectionEventArgs : EventArgs
    {
        /// <summary> Initializes a new instance of the TraderConnectionEventArgs class. </summary>
        public TraderConnectionEventArgs(string strategyName, int connectionId)
        {
            StrategyName = strategyName;
            ConnectionId = connectionId;
        }

        /// <summary> Strategy name </summary>
        public string StrategyName { get; private set; }

        /// <summary> Connection id </summary>
        public int ConnectionId { get; private set; }
    }
}
