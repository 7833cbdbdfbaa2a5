using System;

namespace ForexStrategyBuilder.Infrastructure.Events
{
    /// <summary> Carries the name of the data source that changed. </summary>
    public class DataSourceChangedEventArgs : EventArgs
    {
        /// <summary> Initializes a new instance of the DataSourceChangedEventArgs class. </summary>
        public DataSourceChangedEventArgs(string dataSourceName)
        {
            DataSourceName = dataSourceName;
        }

        /// <summary> Data source name </summary>
        public string DataSourceName { get; private set; }
    }
}
