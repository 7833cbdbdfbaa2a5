namespace ForexStrategyBuilder.Infrastructure.Entities
{
    /// <summary>
    /// Additional statistics for the panel. The value arrays are indexed as the name array.
    /// </summary>
    public class AdditionalStatsPanelDto
    {
        /// <summary> Parameter names </summary>
        public string[] AdditionalStatsParamName { get; set; }

        /// <summary> Values of all positions </summary>
        public string[] AdditionalStatsValueTotal { get; set; }

        /// <summary> Values of the long positions </summary>
        public string[] AdditionalStatsValueLong { get; set; }

        /// <summary> Values of the short positions </summary>
        public string[] AdditionalStatsValueShort { get; set; }
    }
}
