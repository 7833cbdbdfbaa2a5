namespace ForexStrategyBuilder.Infrastructure.Enums
{
    /// <summary>
    /// Type of an order sent to the terminal.
    /// </summary>
    public enum TraderOrderType
    {
        Buy,
        Sell
    }
}
