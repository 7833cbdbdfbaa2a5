using System;

namespace ForexStrategyBuilder.Infrastructure.Events
{
    /// <summary> Carries the path of a json data file to load. </summary>
    public class LoadJsonDataEventArgs : EventArgs
    {
        /// <summary> Initializes a new instance of the LoadJsonDataEventArgs class. </summary>
        public LoadJsonDataEventArgs(string path)
        {
            Path = path;
        }

        /// <summary> Json data file path </summary>
        public string Path { get; private set; }
    }
}
