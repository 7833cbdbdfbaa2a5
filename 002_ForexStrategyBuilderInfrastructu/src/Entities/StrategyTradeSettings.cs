namespace ForexStrategyBuilder.Infrastructure.Entities
{
    /// <summary> Strategy specific trade settings </summary>
    public class StrategyTradeSettings
    {
        /// <summary> Recommended chart bars </summary>
        public int RecommendedBars { get; set; }

        /// <summary> True when the other settings have the same values; false for null </summary>
        public bool IsEqual(StrategyTradeSettings other)
        {
            return other != null && RecommendedBars == other.RecommendedBars;
        }
    }
}
