namespace ForexStrategyBuilder.Infrastructure.TraderEvents
{
    public class FeedInfoUpdateEventArgs
    {
    }
}
