using System;

namespace ForexStrategyBuilder.Infrastructure.Events
{
    /// <summary> Carries the dynamic info text of a chart. </summary>
    public class DynamicInfoEventArgs : EventArgs
    {
        /// <summary> Initializes a new instance of the DynamicInfoEventArgs class. </summary>
        public DynamicInfoEventArgs(string info)
        {
            Info = info;
        }

        /// <summary> Dynamic info </summary>
        public string Info { get; private set; }
    }
}
