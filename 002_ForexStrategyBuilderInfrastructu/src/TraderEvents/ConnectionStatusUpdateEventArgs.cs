namespace ForexStrategyBuilder.Infrastructure.TraderEvents
{
    public class ConnectionStatusUpdateEventArgs
    {
    }
}
