namespace ForexStrategyBuilder.Infrastructure.Entities
{
    public class BacktestObject
    {
    }
}
