using System;
using ForexStrategyBuilder.Infrastructure.Enums;

namespace ForexStrategyBuilder.Infrastructure.Entities
{
    /// <summary>
    /// Identifies a data set by data source, symbol and period. Two ids with the same three
    /// values are equal, so an id can key a dictionary.
    /// </summary>
    public class DataId : IEquatable<DataId>
    {
        /// <summary> Creates an id of the given data source, symbol and period </summary>
        public DataId(string source, string symbol, DataPeriod period)
        {
            Source = source;
            Symbol = symbol;
            Period = period;
        }

        /// <summary> Creates an id with no data source </summary>
        public DataId(string symbol, DataPeriod period)
            : this(string.Empty, symbol, period)
        {
        }

        /// <summary>
        /// Parses the form that ToString writes: "Source;Symbol;Period".
        /// </summary>
        public DataId(string dataId)
        {
            string[] fields = dataId.Split(';');
            Source = fields[0];
            Symbol = fields[1];
            Period = (DataPeriod) Enum.Parse(typeof (DataPeriod), fields[2]);
        }

        /// <summary> Data source name </summary>
        public string Source { get; private set; }

        /// <summary> Symbol </summary>
        public string Symbol { get; private set; }

        /// <summary> Period </summary>
        public DataPeriod Period { get; private set; }

        /// <summary> Whether the other id has the same source, symbol and period </summary>
        public bool Equal(DataId other)
        {
            return Equals(other);
        }

        public bool Equals(DataId other)
        {
            if (ReferenceEquals(other, null))
                return false;
            return Source == other.Source && Symbol == other.Symbol && Period == other.Period;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as DataId);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hash = Source != null ? Source.GetHashCode() : 0;
                hash = hash*397 ^ (Symbol != null ? Symbol.GetHashCode() : 0);
                return hash*397 ^ (int) Period;
            }
        }

        /// <summary> "Source;Symbol;Period", the form the string constructor reads back </summary>
        public override string ToString()
        {
            return string.Format("{0};{1};{2}", Source, Symbol, Period);
        }

        /// <summary> "Source_Symbol_Period", used for file names and cache keys </summary>
        public string ToNormalizedString()
        {
            return string.Format("{0}_{1}_{2}", Source, Symbol, Period);
        }

        /// <summary> "Symbol Period", the chart name </summary>
        public string ToShortString()
        {
            return string.Format("{0} {1}", Symbol, Period);
        }
    }
}
