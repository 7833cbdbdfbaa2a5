namespace ForexStrategyBuilder.Infrastructure.Entities
{
    public class DataFeedSettings
    {
    }
}
