namespace ForexStrategyBuilder.Infrastructure.Enums
{
    public enum TraderOrderType
    {
    }
}
