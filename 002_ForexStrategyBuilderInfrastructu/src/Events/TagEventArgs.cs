using System;

namespace ForexStrategyBuilder.Infrastructure.Events
{
    /// <summary> Carries the tag of the control that raised the event, and an optional sub tag. </summary>
    public class TagEventArgs : EventArgs
    {
        /// <summary> Initializes a new instance of the TagEventArgs class. </summary>
        public TagEventArgs(object tag)
        {
            Tag = tag;
        }

        /// <summary> Tag </summary>
        public object Tag { get; private set; }

        /// <summary> Sub tag </summary>
        public object SubTag { get; set; }
    }
}
