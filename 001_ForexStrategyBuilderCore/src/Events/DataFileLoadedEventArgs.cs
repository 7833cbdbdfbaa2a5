namespace ForexStrategyBuilder.Core.Events
{
    using System;
    using Infrastructure.Interfaces;

    /// <summary>
    /// Event data carrying the loaded data set; the setter is private, so the set is fixed once
    /// constructed.
    /// </summary>
    public class DataFileLoadedEventArgs : EventArgs
    {
        private IDataSet dataSet;

        /// <summary>
        /// Initializes a new instance of the <see cref="DataFileLoadedEventArgs"/> class.
        /// </summary>
        /// <param name="dataSet">The data set.</param>
        public DataFileLoadedEventArgs(IDataSet dataSet)
        {
            this.DataSet = dataSet;
        }

        /// <summary>
        /// Gets or sets the DataSet.
        /// </summary>
        public IDataSet DataSet
        {
            get
            {
                return this.dataSet;
            }

            private set
            {
                this.dataSet = value;
            }
        }
    }
}
