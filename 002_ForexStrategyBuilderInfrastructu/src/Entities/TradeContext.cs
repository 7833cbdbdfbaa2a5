using ForexStrategyBuilder.Infrastructure.Enums;

namespace ForexStrategyBuilder.Infrastructure.Entities
{
    /// <summary> The data, profile and mode a strategy works with </summary>
    public class TradeContext
    {
        /// <summary> A new context is in building mode; the trader pages switch it off and back on </summary>
        public TradeContext()
        {
            IsBuilderMode = true;
        }

        /// <summary> The strategy's main data </summary>
        public DataId DataId { get; set; }

        /// <summary> Profile name </summary>
        public string ProfileName { get; set; }

        /// <summary> Interpolation method of the backtest </summary>
        public InterpolationMethod InterpolationMethod { get; set; }

        /// <summary> True in building mode, false in trading mode </summary>
        public bool IsBuilderMode { get; set; }

        public string DataSourceName
        {
            get { return DataId.Source; }
        }

        public string Symbol
        {
            get { return DataId.Symbol; }
        }

        public DataPeriod Period
        {
            get { return DataId.Period; }
        }

        /// <summary> A copy of this context. DataId is shared, since it is never changed. </summary>
        public TradeContext Clone()
        {
            return new TradeContext
            {
                DataId = DataId,
                ProfileName = ProfileName,
                InterpolationMethod = InterpolationMethod,
                IsBuilderMode = IsBuilderMode
            };
        }
    }
}
