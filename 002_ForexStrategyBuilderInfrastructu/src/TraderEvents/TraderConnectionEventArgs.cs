namespace ForexStrategyBuilder.Infrastructure.TraderEvents
{
    public class TraderConnectionEventArgs
    {
    }
}
