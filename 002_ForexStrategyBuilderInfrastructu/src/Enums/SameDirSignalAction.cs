namespace ForexStrategyBuilder.Infrastructure.Enums
{
    public enum SameDirSignalAction
    {
    }
}
