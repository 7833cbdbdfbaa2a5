namespace ForexStrategyBuilder.Infrastructure.Enums
{
    /// <summary>
    /// How a permanent Stop Loss or Take Profit is placed: for the whole position, or at an
    /// absolute distance.
    /// </summary>
    public enum PermanentProtectionType
    {
        All,
        Absolute
    }
}
