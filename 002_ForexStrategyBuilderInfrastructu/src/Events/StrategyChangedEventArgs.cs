using System;

namespace ForexStrategyBuilder.Infrastructure.Events
{
    /// <summary> Carries the name of a changed strategy. </summary>
    public class StrategyChangedEventArgs : EventArgs
    {
        /// <summary> Initializes a new instance of the StrategyChangedEventArgs class. </summary>
        public StrategyChangedEventArgs(string strategyName)
        {
            StrategyName = strategyName;
        }

        /// <summary> Strategy name </summary>
        public string StrategyName { get; private set; }
    }
}
