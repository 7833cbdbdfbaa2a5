namespace ForexStrategyBuilder.Infrastructure.Enums
{
    /// <summary>
    /// When the logic of an opening or closing indicator executes.
    /// </summary>
    public enum ExecutionTime
    {
        AtBarOpening,
        AtBarClosing,
        CloseAndReverse,
        DuringTheBar
    }
}
