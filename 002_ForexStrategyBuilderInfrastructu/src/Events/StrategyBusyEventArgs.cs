using System;
using ForexStrategyBuilder.Infrastructure.Enums;

namespace ForexStrategyBuilder.Infrastructure.Events
{
    /// <summary> Carries a strategy name and its busy status. </summary>
    public class StrategyBusyEventArgs : EventArgs
    {
        /// <summary> Initializes a new instance of the StrategyBusyEventArgs class. </summary>
        public StrategyBusyEventArgs(string strategyName, BusyStatus busyStatus)
        {
            StrategyName = strategyName;
            BusyStatus = busyStatus;
        }

        /// <summary> Strategy name </summary>
        public string StrategyName { get; private set; }

        /// <summary> Busy status </summary>
        public BusyStatus BusyStatus { get; private set; }
    }
}
