using System;

namespace ForexStrategyBuilder.Infrastructure.Events
{
    /// <summary> Carries a strategy name. </summary>
    public class StrategyNameEventArgs : EventArgs
    {
        /// <summary> Initializes a new instance of the StrategyNameEventArgs class. </summary>
        public StrategyNameEventArgs(string strategyName)
        {
            StrategyName = strategyName;
        }

        /// <summary> Strategy name </summary>
        public string StrategyName { get; private set; }
    }
}
