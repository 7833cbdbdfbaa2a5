namespace ForexStrategyBuilder.Infrastructure.Entities
{
    public class ChartSettings
    {
    }
}
