namespace ForexStrategyBuilder.Infrastructure.TraderEntities
{
    public class TraderMarketInfo
    {
    }
}
