namespace ForexStrategyBuilder.Infrastructure.Enums
{
    public enum LoggerTags
    {
    }
}
