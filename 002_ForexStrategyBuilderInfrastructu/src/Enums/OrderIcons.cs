namespace ForexStrategyBuilder.Infrastructure.Enums
{
    public enum OrderIcons
    {
    }
}
