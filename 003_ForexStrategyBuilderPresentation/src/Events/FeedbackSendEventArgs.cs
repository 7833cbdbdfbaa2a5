using System;

namespace ForexStrategyBuilder.Presentation.Events
{
    /// <summary>
    /// Carries the sender's e-mail address and the text of a feedback message.
    /// </summary>
    public class FeedbackSendEventArgs : EventArgs
    {
        public FeedbackSendEventArgs(string email, string content)
        {
            Email = email;
            Content = content;
        }

        public string Email { get; private set; }

        public string Content { get; private set; }
    }
}
