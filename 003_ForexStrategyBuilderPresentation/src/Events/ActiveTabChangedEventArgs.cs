using System;

namespace ForexStrategyBuilder.Presentation.Events
{
    /// <summary>
    /// Carries the name of the tab that has become active.
    /// </summary>
    public class ActiveTabChangedEventArgs : EventArgs
    {
        public ActiveTabChangedEventArgs(string newTabName)
        {
            NewTabName = newTabName;
        }

        public string NewTabName { get; private set; }
    }
}
