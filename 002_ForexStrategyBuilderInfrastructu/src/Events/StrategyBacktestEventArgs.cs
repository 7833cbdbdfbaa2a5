using System;
using ForexStrategyBuilder.Infrastructure.Entities;

namespace ForexStrategyBuilder.Infrastructure.Events
{
    /// <summary> Carries the backtest object of a strategy. </summary>
    public class StrategyBacktestEventArgs : EventArgs
    {
        /// <summary> Initializes a new instance of the StrategyBacktestEventArgs class. </summary>
        public StrategyBacktestEventArgs(BacktestObject backtestObject)
        {
            BacktestObject = backtestObject;
        }

        /// <summary> Backtest object </summary>
        public BacktestObject BacktestObject { get; private set; }
    }
}
