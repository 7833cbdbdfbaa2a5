// Part of the stand-in for the MetaTrader terminal (see Terminal.cs): the bars that it hands out.
namespace MetaTraderTerminal
{
    using System;
    using ForexStrategyBuilder.Infrastructure.Entities;
    using ForexStrategyBuilder.Infrastructure.Enums;
    using ForexStrategyBuilder.Infrastructure.TraderInterfaces;

    /// <summary> A copy of the chart's bars, oldest first. </summary>
    public class SeriesSet : ISeriesSet
    {
        public SeriesSet(string symbol, DataPeriod period, Bar[] bars)
        {
            Symbol = symbol;
            Period = period;
            Count = bars.Length;
            Time = new Series<DateTime>(Array.ConvertAll(bars, bar => bar.Time));
            Open = new Series<double>(Array.ConvertAll(bars, bar => bar.Open));
            High = new Series<double>(Array.ConvertAll(bars, bar => bar.High));
            Low = new Series<double>(Array.ConvertAll(bars, bar => bar.Low));
            Close = new Series<double>(Array.ConvertAll(bars, bar => bar.Close));
            Volume = new Series<int>(Array.ConvertAll(bars, bar => bar.Volume));
        }

        public string Symbol { get; private set; }
        public DataPeriod Period { get; private set; }
        public int Count { get; private set; }
        public Series<DateTime> Time { get; private set; }
        public Series<double> Open { get; private set; }
        public Series<double> High { get; private set; }
        public Series<double> Low { get; private set; }
        public Series<double> Close { get; private set; }
        public Series<int> Volume { get; private set; }
    }
}
