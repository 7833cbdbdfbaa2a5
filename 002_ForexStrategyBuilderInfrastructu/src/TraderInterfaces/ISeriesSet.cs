using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.TraderEntities;
using System;

namespace ForexStrategyBuilder.Infrastructure.TraderInterfaces
{
    /// <summary>
    /// Price Chart data
    /// </summary>
    public interface ISeriesSet
    {
        /// <summary>
        /// Gets the Symbol. (Ex. EURUSD)
        /// </summary>
        string Symbol { get; }

        /// <summary>
        /// Gets the Time Frame. (Ex. FiveMin)
        /// </summary>
        DataPeriod Period { get; }

        /// <summary>
        /// Gets the number of bars in the history.
        /// </summary>
        int Count { get; }

        // Price data
        Series<DateTime> Time { get; }
        /// <summary>
        /// One series per price field; all have Count values, in the same bar order as Time.
        /// </summary>
        Series<double> Open { get; }
        Series<double> High { get; }
        Series<double> Low { get; }
        Series<double> Close { get; }
        Series<int> Volume { get; }
    }
}
