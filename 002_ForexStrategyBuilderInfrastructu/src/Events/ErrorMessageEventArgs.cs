using System;

namespace ForexStrategyBuilder.Infrastructure.Events
{
    /// <summary> Carries an error message and its caption. </summary>
    public class ErrorMessageEventArgs : EventArgs
    {
        /// <summary> Initializes a new instance of the ErrorMessageEventArgs class. </summary>
        public ErrorMessageEventArgs(string caption, string message)
        {
            Caption = caption;
            Message = message;
        }

        /// <summary> Caption </summary>
        public string Caption { get; private set; }

        /// <summary> Message </summary>
        public string Message { get; private set; }
    }
}
