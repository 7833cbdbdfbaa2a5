namespace ForexStrategyBuilder.Infrastructure.Entities
{
    public class StrategyTradeSettings
    {
    }
}
