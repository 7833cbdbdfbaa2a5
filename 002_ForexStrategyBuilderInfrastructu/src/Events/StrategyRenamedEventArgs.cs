using System;

namespace ForexStrategyBuilder.Infrastructure.Events
{
    /// <summary> Carries the old and the new name of a strategy. </summary>
    public class StrategyRenamedEventArgs : EventArgs
    {
        /// <summary> Initializes a new instance of the StrategyRenamedEventArgs class. </summary>
        public StrategyRenamedEventArgs(string oldName, string newName)
        {
            OldName = oldName;
            NewName = newName;
        }

        /// <summary> Old name </summary>
        public string OldName { get; private set; }

        /// <summary> New name </summary>
        public string NewName { get; private set; }
    }
}
