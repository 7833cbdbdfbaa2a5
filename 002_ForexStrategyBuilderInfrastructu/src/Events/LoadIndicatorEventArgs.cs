using System;
using ForexStrategyBuilder.Infrastructure.Entities;

namespace ForexStrategyBuilder.Infrastructure.Events
{
    /// <summary> Carries the repository record of an indicator to load. </summary>
    public class LoadIndicatorEventArgs : EventArgs
    {
        /// <summary> Initializes a new instance of the LoadIndicatorEventArgs class. </summary>
        public LoadIndicatorEventArgs(IndicatorRepoRecord repoRecord)
        {
            RepoRecord = repoRecord;
        }

        /// <summary> Indicator repository record </summary>
        public IndicatorRepoRecord RepoRecord { get; private set; }
    }
}
