namespace ForexStrategyBuilder.Infrastructure.Enums
{
    public enum PositionIcons
    {
    }
}
