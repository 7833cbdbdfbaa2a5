namespace ForexStrategyBuilder.Infrastructure.Enums
{
    public enum InfoRecordFlag
    {
    }
}
