using System;
using ForexStrategyBuilder.Presentation.Enums;

namespace ForexStrategyBuilder.Presentation.Events
{
    /// <summary>
    /// Carries the status the StartStop button shows after a click.
    /// </summary>
    public class StartStopClickedEventArgs : EventArgs
    {
        public StartStopClickedEventArgs(StartStopStatus status)
        {
            Status = status;
        }

        public StartStopStatus Status { get; private set; }
    }
}
