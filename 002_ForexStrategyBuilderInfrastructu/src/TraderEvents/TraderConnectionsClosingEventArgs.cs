namespace ForexStrategyBuilder.Infrastructure.TraderEvents
{
    public class TraderConnectionsClosingEventArgs
    {
    }
}
