namespace ForexStrategyBuilder.Infrastructure.Enums
{
    public enum BusyStatus
    {
    }
}
