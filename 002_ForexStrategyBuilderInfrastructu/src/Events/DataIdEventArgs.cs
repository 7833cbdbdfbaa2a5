using System;
using ForexStrategyBuilder.Infrastructure.Entities;

namespace ForexStrategyBuilder.Infrastructure.Events
{
    /// <summary> Carries the id of a data set. </summary>
    public class DataIdEventArgs : EventArgs
    {
        /// <summary> Initializes a new instance of the DataIdEventArgs class. </summary>
        public DataIdEventArgs(DataId dataId)
        {
            DataId = dataId;
        }

        /// <summary> Data id </summary>
        public DataId DataId { get; private set; }
    }
}
