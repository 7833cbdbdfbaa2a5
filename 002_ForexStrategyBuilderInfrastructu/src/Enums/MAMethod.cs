namespace ForexStrategyBuilder.Infrastructure.Enums
{
    /// <summary> Smoothing methods of a moving average </summary>
    public enum MAMethod
    {
        Simple,
        Weighted,
        Exponential,
        Smoothed
    }
}
