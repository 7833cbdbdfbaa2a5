namespace ForexStrategyBuilder.Infrastructure.Entities
{
    public class StrategyProperties
    {
    }
}
