using System;
using System.Globalization;
using System.Linq;
using System.Text;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Interfaces;

namespace ForexStrategyBuilder.Infrastructure.Entities
{
    /// <summary>
    /// Price data of one symbol and period in parallel arrays, one value per bar in time order.
    /// </summary>
    public class DataSet : IDataSet
    {
        private DateTime serverTime;

        /// <summary> An empty data set, to be filled by ResetData </summary>
        public DataSet()
        {
            ResetData(0);
        }

        /// <summary> A data set of the given number of zeroed bars </summary>
        public DataSet(string symbol, DataPeriod period, int bars)
        {
            Symbol = symbol;
            Period = period;
            ResetData(bars);
        }

        public DataId DataId { get; set; }
        public string Symbol { get; private set; }
        public DataPeriod Period { get; private set; }
        public IInstrumentProperties Properties { get; set; }
        public DataParams DataParams { get; set; }
        public string LoadingNote { get; set; }
        public bool IsLoadingErrors { get; set; }

        /// <summary> The server time of the last tick, else the time of the last bar </summary>
        public DateTime Updated
        {
            get { return serverTime > DateTime.MinValue || Bars == 0 ? serverTime : Time[Bars - 1]; }
        }

        public int Bars { get; private set; }
        public DateTime[] Time { get; private set; }
        public double[] Open { get; private set; }
        public double[] High { get; private set; }
        public double[] Low { get; private set; }
        public double[] Close { get; private set; }
        public int[] Volume { get; private set; }

        public void UpdateBar(int index, Bar bar)
        {
            Time[index] = bar.Time;
            Open[index] = bar.Open;
            High[index] = bar.High;
            Low[index] = bar.Low;
            Close[index] = bar.Close;
            Volume[index] = bar.Volume;
        }

        public void AddOrUpdate(Bar bar, int length)
        {
            if (Bars > 0 && Time[Bars - 1] == bar.Time)
            {
                UpdateBar(Bars - 1, bar);
                return;
            }

            // The oldest bars are dropped so that, with the new one, at most length bars stay.
            int skip = Math.Max(Bars + 1 - length, 0);
            Time = Time.Skip(skip).Concat(new[] {bar.Time}).ToArray();
            Open = Open.Skip(skip).Concat(new[] {bar.Open}).ToArray();
            High = High.Skip(skip).Concat(new[] {bar.High}).ToArray();
            Low = Low.Skip(skip).Concat(new[] {bar.Low}).ToArray();
            Close = Close.Skip(skip).Concat(new[] {bar.Close}).ToArray();
            Volume = Volume.Skip(skip).Concat(new[] {bar.Volume}).ToArray();
            Bars = Time.Length;
        }

        public void ResetData(int bars)
        {
            Bars = bars;
            Time = new DateTime[bars];
            Open = new double[bars];
            High = new double[bars];
            Low = new double[bars];
            Close = new double[bars];
            Volume = new int[bars];
        }

        /// <summary> The last bar follows the bid </summary>
        public void SetBidAsk(double bid, double ask)
        {
            if (Bars == 0)
                return;
            int last = Bars - 1;
            Close[last] = bid;
            High[last] = Math.Max(High[last], bid);
            Low[last] = Math.Min(Low[last], bid);
        }

        public void SetServerTime(DateTime time)
        {
            serverTime = time;
        }

        public DataStats CalculateStats()
        {
            return new DataStats(this);
        }

        /// <summary>
        /// One line a bar: date, time, open, high, low, close and volume, tab-separated, as the
        /// data files are written.
        /// </summary>
        public string ToCsvString()
        {
            var sb = new StringBuilder();
            CultureInfo culture = CultureInfo.InvariantCulture;
            for (int bar = 0; bar < Bars; bar++)
                sb.AppendLine(string.Format(culture, "{0:yyyy-MM-dd\tHH:mm}\t{1}\t{2}\t{3}\t{4}\t{5}",
                    Time[bar], Open[bar], High[bar], Low[bar], Close[bar], Volume[bar]));
            return sb.ToString();
        }

        public IDataSet GetClone()
        {
            var clone = (DataSet) MemberwiseClone();
            clone.Time = (DateTime[]) Time.Clone();
            clone.Open = (double[]) Open.Clone();
            clone.High = (double[]) High.Clone();
            clone.Low = (double[]) Low.Clone();
            clone.Close = (double[]) Close.Clone();
            clone.Volume = (int[]) Volume.Clone();
            clone.Properties = Properties == null ? null : Properties.GetClone();
            return clone;
        }
    }
}
