namespace ForexStrategyBuilder.Infrastructure.Entities
{
    public class StrategyMeta
    {
    }
}
