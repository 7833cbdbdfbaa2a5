using System;

namespace ForexStrategyBuilder.Infrastructure.Events
{
    /// <summary> Carries the path of a strategy file, or the download url and name of a repository strategy. </summary>
    public class LoadStrategyEventArgs : EventArgs
    {
        /// <summary> Initializes a new instance of the LoadStrategyEventArgs class. </summary>
        public LoadStrategyEventArgs()
        {
        }

        /// <summary> Initializes a new instance of the LoadStrategyEventArgs class with a file path. </summary>
        public LoadStrategyEventArgs(string path)
        {
            Path = path;
        }

        /// <summary> Strategy file path </summary>
        public string Path { get; private set; }

        /// <summary> Strategy download url </summary>
        public string DownloadUrl { get; set; }

        /// <summary> Strategy name </summary>
        public string StrategyName { get; set; }
    }
}
