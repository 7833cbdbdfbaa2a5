namespace ForexStrategyBuilder.Infrastructure.Enums
{
    public enum CommissionType
    {
    }
}
