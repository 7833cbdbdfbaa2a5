using System;
using ForexStrategyBuilder.Infrastructure.TraderEntities;

namespace ForexStrategyBuilder.Infrastructure.TraderEvents
{
    /// <summary> Carries the feed info of a connection. </summary>
    public class FeedInfoUpdateEventArgs : EventArgs
    {
        /// <summary> Initializes a new instance of the FeedInfoUpdateEventArgs class. </summary>
        public FeedInfoUpdateEventArgs(int connectionId, FeedInfo feedInfo)
        {
            ConnectionId = connectionId;
            FeedInfo = feedInfo;
        }

        /// <summary> Connection id </summary>
        public int ConnectionId { get; private set; }

        /// <summary> Feed info </summary>
        public FeedInfo FeedInfo { get; private set; }
    }
}
