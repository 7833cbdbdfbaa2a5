using System;

namespace ForexStrategyBuilder.Infrastructure.TraderEvents
{
    /// <summary> Carries the name of the strategy whose trader connections close. </summary>
    public class TraderConnectionsClosingEventArgs : EventArgs
    {
        /// <summary> Initializes a new instance of the TraderConnectionsClosingEventArgs class. </summary>
        public TraderConnectionsClosingEventArgs(string strategyName)
        {
            StrategyName = strategyName;
        }

        /// <summary> Strategy name </summary>
        public string StrategyName { get; private set; }
    }
}
