namespace ForexStrategyBuilder.Infrastructure.TraderEvents
{
    public class MarketInfoUpdateEventArgs
    {
    }
}
