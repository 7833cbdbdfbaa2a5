namespace ForexStrategyBuilder.Infrastructure.TraderEntities
{
    public class TraderAccountInfo
    {
    }
}
