using System;

namespace ForexStrategyBuilder.Infrastructure.Events
{
    /// <summary> Carries a posted message. </summary>
    public class MessagePostedEventArgs : EventArgs
    {
        /// <summary> Initializes a new instance of the MessagePostedEventArgs class. </summary>
        public MessagePostedEventArgs(string message)
        {
            Message = message;
        }

        /// <summary> Message </summary>
        public string Message { get; private set; }
    }
}
