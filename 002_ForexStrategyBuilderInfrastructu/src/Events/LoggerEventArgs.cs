using System;
using ForexStrategyBuilder.Infrastructure.Entities;

namespace ForexStrategyBuilder.Infrastructure.Events
{
    /// <summary> Carries a logged record. </summary>
    public class LoggerEventArgs : EventArgs
    {
        /// <summary> Initializes a new instance of the LoggerEventArgs class. </summary>
        public LoggerEventArgs(LoggerRecord record)
        {
            Record = record;
        }

        /// <summary> Logged record </summary>
        public LoggerRecord Record { get; private set; }
    }
}
