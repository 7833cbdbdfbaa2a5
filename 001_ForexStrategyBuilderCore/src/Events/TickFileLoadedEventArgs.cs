namespace ForexStrategyBuilder.Core.Events
{
    using System;
    using Infrastructure.Interfaces;

    /// <summary>
    /// Event data carrying the tick data set that was loaded; the set is stored as given, null
    /// included.
    /// </summary>
    public class TickFileLoadedEventArgs : EventArgs
    {
        private ITickDataSet tickDataSet;

        /// <summary>
        /// Initializes a new instance of the <see cref="TickFileLoadedEventArgs"/> class.
        /// </summary>
        /// <param name="tickDataSet">The TickDataSet</param>
        public TickFileLoadedEventArgs(ITickDataSet tickDataSet)
        {
            this.TickDataSet = tickDataSet;
        }

        /// <summary>
        /// Gets or sets the TickDataSet.
        /// </summary>
        public ITickDataSet TickDataSet
        {
            get
            {
                return this.tickDataSet;
            }

            set
            {
                this.tickDataSet = value;
            }
        }
    }
}
