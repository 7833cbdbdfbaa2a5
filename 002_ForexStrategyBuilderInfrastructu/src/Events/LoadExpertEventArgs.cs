using System;

namespace ForexStrategyBuilder.Infrastructure.Events
{
    /// <summary> Carries the path of an expert advisor to import. </summary>
    public class LoadExpertEventArgs : EventArgs
    {
        /// <summary> Initializes a new instance of the LoadExpertEventArgs class. </summary>
        public LoadExpertEventArgs(string path)
        {
            Path = path;
        }

        /// <summary> Expert advisor path </summary>
        public string Path { get; private set; }
    }
}
