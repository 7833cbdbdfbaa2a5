namespace ForexStrategyBuilder.Infrastructure.TraderEntities
{
    public class BarStats
    {
    }
}
