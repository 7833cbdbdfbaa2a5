namespace ForexStrategyBuilder.Infrastructure.Entities
{
    /// <summary>
    /// Holds only company, category, symbol and text; the lot, swap, spread and scaling details
    /// stay in ExchangeInfo.
    /// </summary>
    public class SymbolDescription
    {
        /// <summary> Company </summary>
        public string Company { get; set; }

        /// <summary> Category </summary>
        public string Category { get; set; }

        /// <summary> Symbol </summary>
        public string Symbol { get; set; }

        /// <summary> Description </summary>
        public string Description { get; set; }
    }
}
