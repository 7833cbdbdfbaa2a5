using System;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;

namespace ForexStrategyBuilder.Infrastructure.Interfaces
{
    /// <summary>
    /// Price data of one symbol and period: parallel arrays with one value per bar, in time
    /// order, together with the instrument properties and the parameters it was loaded with.
    /// </summary>
    public interface IDataSet
    {
        DataId DataId { get; set; }
        string Symbol { get; }
        DataPeriod Period { get; }
        IInstrumentProperties Properties { get; set; }
        DataParams DataParams { get; set; }

        /// <summary>
        /// Notes gathered while loading and filtering; IsLoadingErrors tells that the data check
        /// failed.
        /// </summary>
        string LoadingNote { get; set; }
        bool IsLoadingErrors { get; set; }

        /// <summary>
        /// Time of the last update of the data.
        /// </summary>
        DateTime Updated { get; }

        /// <summary>
        /// Number of bars; each price array has this length.
        /// </summary>
        int Bars { get; }
        DateTime[] Time { get; }
        double[] Open { get; }
        double[] High { get; }
        double[] Low { get; }
        double[] Close { get; }
        int[] Volume { get; }

        /// <summary>
        /// Writes the bar at the given index.
        /// </summary>
        void UpdateBar(int index, Bar bar);

        /// <summary>
        /// Updates the last bar when the bar has its time, otherwise appends it, keeping at most
        /// length bars.
        /// </summary>
        void AddOrUpdate(Bar bar, int length);

        /// <summary>
        /// Replaces the arrays with new empty ones of the given number of bars.
        /// </summary>
        void ResetData(int bars);

        void SetBidAsk(double bid, double ask);
        void SetServerTime(DateTime time);

        DataStats CalculateStats();
        string ToCsvString();

        /// <summary>
        /// A copy with its own arrays.
        /// </summary>
        IDataSet GetClone();
    }
}
