namespace ForexStrategyBuilder.Infrastructure.Enums
{
    public enum InterpolationMethod
    {
    }
}
