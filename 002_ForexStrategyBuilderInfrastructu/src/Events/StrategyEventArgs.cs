using System;
using ForexStrategyBuilder.Infrastructure.Interfaces;

namespace ForexStrategyBuilder.Infrastructure.Events
{
    /// <summary> Carries a strategy and its name. </summary>
    public class StrategyEventArgs : EventArgs
    {
        /// <summary> Initializes a new instance of the StrategyEventArgs class. </summary>
        public StrategyEventArgs(IStrategy strategy, string strategyName)
        {
            Strategy = strategy;
            StrategyName = strategyName;
        }

        /// <summary> Strategy </summary>
        public IStrategy Strategy { get; private set; }

        /// <summary> Strategy name </summary>
        public string StrategyName { get; private set; }
    }
}
