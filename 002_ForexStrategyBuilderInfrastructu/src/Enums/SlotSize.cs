namespace ForexStrategyBuilder.Infrastructure.Enums
{
    /// <summary>
    /// Zoom of the slots in a strategy layout, from the smallest to the largest.
    /// </summary>
    public enum SlotSize
    {
        Small,
        Medium,
        Large
    }
}
