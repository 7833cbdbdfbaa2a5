namespace ForexStrategyBuilder.Infrastructure.Enums
{
    public enum DataPeriod
    {
    }
}
