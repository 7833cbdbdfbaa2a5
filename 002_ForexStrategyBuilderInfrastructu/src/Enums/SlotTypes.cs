namespace ForexStrategyBuilder.Infrastructure.Enums
{
    public enum SlotTypes
    {
    }
}
