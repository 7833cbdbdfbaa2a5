namespace ForexStrategyBuilder.Infrastructure.Enums
{
    public enum Transaction
    {
    }
}
