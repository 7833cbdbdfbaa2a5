namespace ForexStrategyBuilder.Infrastructure.Enums
{
    public enum PosDirection
    {
    }
}
