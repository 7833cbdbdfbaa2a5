namespace ForexStrategyBuilder.Infrastructure.Enums
{
    public enum CommissionScope
    {
    }
}
