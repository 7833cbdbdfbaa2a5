using System;

namespace ForexStrategyBuilder.Infrastructure.Events
{
    /// <summary> Carries the name of a calculated strategy. </summary>
    public class StrategyCalculatedEventArgs : EventArgs
    {
        /// <summary> Initializes a new instance of the StrategyCalculatedEventArgs class. </summary>
        public StrategyCalculatedEventArgs(string strategyName)
        {
            StrategyName = strategyName;
        }

        /// <summary> Strategy name </summary>
        public string StrategyName { get; private set; }
    }
}
