namespace ForexStrategyBuilder.Infrastructure.Entities
{
    public class StrategyFileStats
    {
    }
}
