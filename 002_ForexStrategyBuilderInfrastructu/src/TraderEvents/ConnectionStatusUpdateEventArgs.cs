using System;
using ForexStrategyBuilder.Infrastructure.TraderEnums;

namespace ForexStrategyBuilder.Infrastructure.TraderEvents
{
    /// <summary> Carries the connection status of a connection. </summary>
    public class ConnectionStatusUpdateEventArgs : EventArgs
    {
        /// <summary> Initializes a new instance of the ConnectionStatusUpdateEventArgs class. </summary>
        public ConnectionStatusUpdateEventArgs(int connectionId, ConnectionStatus status)
        {
            ConnectionId = connectionId;
            Status = status;
        }

        /// <summary> Connection id </summary>
        public int ConnectionId { get; private set; }

        /// <summary> Connection status </summary>
        public ConnectionStatus Status { get; private set; }
    }
}
