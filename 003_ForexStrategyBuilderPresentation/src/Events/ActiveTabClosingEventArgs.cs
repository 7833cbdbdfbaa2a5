using System;

namespace ForexStrategyBuilder.Presentation.Events
{
    /// <summary>
    /// Carries the name of the tab that is being closed.
    /// </summary>
    public class ActiveTabClosingEventArgs : EventArgs
    {
        public ActiveTabClosingEventArgs(string closingTabName)
        {
            ClosingTabName = closingTabName;
        }

        public string ClosingTabName { get; private set; }
    }
}
