using System;
using ForexStrategyBuilder.Infrastructure.TraderEntities;

namespace ForexStrategyBuilder.Infrastructure.TraderEvents
{
    /// <summary> Carries the connection record of a connection. </summary>
    public class ConnectionUpdateEventArgs : EventArgs
    {
        /// <summary> Initializes a new instance of the ConnectionUpdateEventArgs class. </summary>
        public ConnectionUpdateEventArgs(int connectionId, ConnectionRecordDto connectionRecordDto)
        {
            ConnectionId = connectionId;
            ConnectionRecordDto = connectionRecordDto;
        }

        /// <summary> Connection id </summary>
        public int ConnectionId { get; private set; }

        /// <summary> Connection record </summary>
        public ConnectionRecordDto ConnectionRecordDto { get; private set; }
    }
}
