namespace ForexStrategyBuilder.Infrastructure.Enums
{
    /// <summary>
    /// What a signal against the open position does. The order is the order of the strategy
    /// properties list.
    /// </summary>
    public enum OppositeDirSignalAction
    {
        DoNothing,
        Close,
        Reduce,
        Reverse
    }
}
