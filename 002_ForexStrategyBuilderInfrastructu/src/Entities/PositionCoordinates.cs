namespace ForexStrategyBuilder.Infrastructure.Entities
{
    /// <summary> Where a position is: its bar and its index in that bar's session </summary>
    public struct PositionCoordinates
    {
        /// <summary> Bar </summary>
        public int Bar { get; set; }

        /// <summary> Index in the bar's positions </summary>
        public int Pos { get; set; }
    }
}
