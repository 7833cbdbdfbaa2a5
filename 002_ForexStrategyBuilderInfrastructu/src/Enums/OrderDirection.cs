namespace ForexStrategyBuilder.Infrastructure.Enums
{
    /// <summary>
    /// Direction of an order.
    /// </summary>
    public enum OrderDirection
    {
        Buy,
        Sell
    }
}
