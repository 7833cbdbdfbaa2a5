using System;

namespace ForexStrategyBuilder.Infrastructure.Events
{
    /// <summary> Carries the subject and content of an email. </summary>
    public class SendEmailEventArgs : EventArgs
    {
        /// <summary> Initializes a new instance of the SendEmailEventArgs class. </summary>
        public SendEmailEventArgs(string subject, string content)
        {
            Subject = subject;
            Content = content;
        }

        /// <summary> Subject </summary>
        public string Subject { get; private set; }

        /// <summary> Content </summary>
        public string Content { get; private set; }
    }
}
