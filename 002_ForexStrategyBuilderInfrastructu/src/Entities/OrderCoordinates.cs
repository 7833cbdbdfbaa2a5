namespace ForexStrategyBuilder.Infrastructure.Entities
{
    /// <summary> Where an order is: its bar and its index in that bar's session </summary>
    public struct OrderCoordinates
    {
        /// <summary> Bar </summary>
        public int Bar { get; set; }

        /// <summary> Index in the bar's orders </summary>
        public int Ord { get; set; }
    }
}
