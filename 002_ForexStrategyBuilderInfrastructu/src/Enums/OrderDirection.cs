namespace ForexStrategyBuilder.Infrastructure.Enums
{
    public enum OrderDirection
    {
    }
}
