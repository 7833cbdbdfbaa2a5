namespace ForexStrategyBuilder.Infrastructure.TraderEntities
{
    public class FeedInfo
    {
    }
}
