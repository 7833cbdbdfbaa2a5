namespace ForexStrategyBuilder.Infrastructure.Enums
{
    /// <summary>
    /// How the backtest orders the price moves inside a bar. The values index the comparator's
    /// method checks.
    /// </summary>
    public enum InterpolationMethod
    {
        Pessimistic,
        Shortest,
        Nearest,
        Optimistic,
        Random
    }
}
