using System;

namespace ForexStrategyBuilder.Infrastructure.Events
{
    /// <summary> Carries a progress number and an optional second progress number. </summary>
    public class ProgressNumberEventArgs : EventArgs
    {
        /// <summary> Initializes a new instance of the ProgressNumberEventArgs class. </summary>
        public ProgressNumberEventArgs(int progress)
        {
            Progress = progress;
        }

        /// <summary> Progress: a percentage or a count, as the raising event states </summary>
        public int Progress { get; private set; }

        /// <summary> A second number beside Progress: the percentage where Progress is a count, or the reverse </summary>
        public int Progress1 { get; set; }
    }
}
