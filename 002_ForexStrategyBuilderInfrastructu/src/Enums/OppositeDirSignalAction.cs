namespace ForexStrategyBuilder.Infrastructure.Enums
{
    public enum OppositeDirSignalAction
    {
    }
}
