using System;

namespace ForexStrategyBuilder.Infrastructure.Events
{
    /// <summary> Carries a strategy name and whether its page is in builder mode. </summary>
    public class StrategyBuilderModeEventArgs : EventArgs
    {
        /// <summary> Initializes a new instance of the StrategyBuilderModeEventArgs class. </summary>
        public StrategyBuilderModeEventArgs(string strategyName, bool isBuilderMode)
        {
            StrategyName = strategyName;
            IsBuilderMode = isBuilderMode;
        }

        /// <summary> Strategy name </summary>
        public string StrategyName { get; private set; }

        /// <summary> Builder mode </summary>
        public bool IsBuilderMode { get; private set; }
    }
}
