using System;

namespace ForexStrategyBuilder.Infrastructure.Events
{
    /// <summary> Carries the id of a strategy collection and its record count. </summary>
    public class CollectionRecordEventArgs : EventArgs
    {
        /// <summary> Initializes a new instance of the CollectionRecordEventArgs class. </summary>
        public CollectionRecordEventArgs(string collectionId)
        {
            CollectionId = collectionId;
        }

        /// <summary> Collection id </summary>
        public string CollectionId { get; private set; }

        /// <summary> Count of records in the collection </summary>
        public int Count { get; set; }
    }
}
