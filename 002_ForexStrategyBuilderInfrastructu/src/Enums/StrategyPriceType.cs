namespace ForexStrategyBuilder.Infrastructure.Enums
{
    /// <summary>
    /// Price at which the trader executes the opening or closing logic.
    /// </summary>
    public enum StrategyPriceType
    {
        Unknown,
        Open,
        Close,
        Indicator,
        CloseAndReverse
    }
}
