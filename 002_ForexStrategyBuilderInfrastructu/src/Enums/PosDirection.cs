namespace ForexStrategyBuilder.Infrastructure.Enums
{
    /// <summary>
    /// Direction of a position; Closed for a position that an operation has closed.
    /// </summary>
    public enum PosDirection
    {
        None,
        Long,
        Short,
        Closed
    }
}
