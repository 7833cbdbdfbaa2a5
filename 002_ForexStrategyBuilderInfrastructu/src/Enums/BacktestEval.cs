namespace ForexStrategyBuilder.Infrastructure.Enums
{
    /// <summary>
    /// How certain the backtest is about a bar: AMBIGUOUS_TRADE when the bar's price moves could
    /// have hit the orders in more than one order.
    /// </summary>
    public enum BacktestEval
    {
        NONE,
        AMBIGUOUS_TRADE
    }
}
