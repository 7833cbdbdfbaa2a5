namespace ForexStrategyBuilder.Infrastructure.Enums
{
    /// <summary>
    /// Place of an indicator slot in a strategy.
    /// </summary>
    public enum SlotTypes
    {
        Open,
        OpenFilter,
        Close,
        CloseFilter
    }
}
