namespace ForexStrategyBuilder.Infrastructure.Enums
{
    /// <summary>
    /// What the backtest did to the position at a bar; NONE and HOLD mean no trade.
    /// </summary>
    public enum Transaction
    {
        NONE,
        HOLD
    }
}
