namespace ForexStrategyBuilder.Infrastructure.Entities
{
    public class TradeContext
    {
    }
}
