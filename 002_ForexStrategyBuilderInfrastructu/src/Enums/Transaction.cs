namespace ForexStrategyBuilder.Infrastructure.Enums
{
    /// <summary>
    /// What the backtest did to the position at a bar; NONE and HOLD (a position carried into
    /// the bar) mean no trade.
    /// </summary>
    public enum Transaction
    {
        NONE,
        HOLD,
        OPEN,
        ADD,
        REDUCE,
        CLOSE,
        REVERSE
    }
}
