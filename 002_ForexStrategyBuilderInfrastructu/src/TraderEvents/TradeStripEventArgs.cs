namespace ForexStrategyBuilder.Infrastructure.TraderEvents
{
    public class TradeStripEventArgs
    {
    }
}
