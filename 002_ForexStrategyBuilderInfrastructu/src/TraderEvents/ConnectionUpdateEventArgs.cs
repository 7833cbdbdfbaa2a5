namespace ForexStrategyBuilder.Infrastructure.TraderEvents
{
    public class ConnectionUpdateEventArgs
    {
    }
}
