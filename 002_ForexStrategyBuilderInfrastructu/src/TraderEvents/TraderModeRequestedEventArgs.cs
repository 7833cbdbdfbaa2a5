using System;

namespace ForexStrategyBuilder.Infrastructure.TraderEvents
{
    /// <summary> Carries the name of the strategy asked to switch to trader mode. </summary>
    public class TraderModeRequestedEventArgs : EventArgs
    {
        /// <summary> Initializes a new instance of the TraderModeRequestedEventArgs class. </summary>
        public TraderModeRequestedEventArgs(string strategyName)
        {
            StrategyName = strategyName;
        }

        /// <summary> Strategy name </summary>
        public string StrategyName { get; private set; }
    }
}
