using System;

namespace ForexStrategyBuilder.Infrastructure.Events
{
    /// <summary> Carries a text message. </summary>
    public class TextMessageEventArgs : EventArgs
    {
        /// <summary> Initializes a new instance of the TextMessageEventArgs class. </summary>
        public TextMessageEventArgs(string message)
        {
            Message = message;
        }

        /// <summary> Message </summary>
        public string Message { get; private set; }
    }
}
