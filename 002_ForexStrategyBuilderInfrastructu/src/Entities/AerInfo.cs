namespace ForexStrategyBuilder.Infrastructure.Entities
{
    /// <summary>
    /// Account exchange rate of a symbol: the rate, a text telling what it converts, and whether
    /// the stored rate is used at all.
    /// </summary>
    public class AerInfo
    {
        public AerInfo(double rate, string rateInfo, bool rateEnabled)
        {
            Rate = rate;
            RateInfo = rateInfo;
            RateEnabled = rateEnabled;
        }

        public double Rate { get; private set; }
        public string RateInfo { get; private set; }
        public bool RateEnabled { get; private set; }
    }
}
