using System;
using ForexStrategyBuilder.Infrastructure.TraderEntities;

namespace ForexStrategyBuilder.Infrastructure.TraderEvents
{
    /// <summary> Carries the account info of a connection. </summary>
    public class AccountInfoUpdateEventArgs : EventArgs
    {
        /// <summary> Initializes a new instance of the AccountInfoUpdateEventArgs class. </summary>
        public AccountInfoUpdateEventArgs(int connectionId, TraderAccountInfo accountInfo)
        {
            ConnectionId = connectionId;
            AccountInfo = accountInfo;
        }

        /// <summary> Connection id </summary>
        public int ConnectionId { get; private set; }

        /// <summary> Account info </summary>
        public TraderAccountInfo AccountInfo { get; private set; }
    }
}
