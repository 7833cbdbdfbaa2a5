namespace ForexStrategyBuilder.Infrastructure.TraderEnums
{
    /// <summary>
    /// Which price a long trade uses as its entry: bid, ask or the chart price.
    /// </summary>
    public enum LongTradeEntryPrice
    {
        Bid,
        Ask,
        Chart
    }
}
