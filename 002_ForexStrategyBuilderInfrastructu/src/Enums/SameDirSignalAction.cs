namespace ForexStrategyBuilder.Infrastructure.Enums
{
    /// <summary>
    /// What a signal in the direction of the open position does. The order is the order of the
    /// strategy properties list; the generator picks from the first three.
    /// </summary>
    public enum SameDirSignalAction
    {
        DoNothing,
        AddLots,
        AddLotsIfProfitOnly,
        AddLotsIfLossOnly
    }
}
