namespace ForexStrategyBuilder.Infrastructure.TraderEnums
{
    /// <summary>
    /// Which price a long trade uses as its entry: bid, ask or the chart price. Medium, the
    /// settings' default, has no price of its own and trades at the bid.
    /// </summary>
    public enum LongTradeEntryPrice
    {
        Bid,
        Ask,
        Chart,
        Medium
    }
}
