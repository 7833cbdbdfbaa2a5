namespace ForexStrategyBuilder.Infrastructure.Enums
{
    public enum PermanentProtectionType
    {
    }
}
