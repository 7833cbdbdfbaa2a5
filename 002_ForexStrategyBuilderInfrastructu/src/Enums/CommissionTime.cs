namespace ForexStrategyBuilder.Infrastructure.Enums
{
    public enum CommissionTime
    {
    }
}
