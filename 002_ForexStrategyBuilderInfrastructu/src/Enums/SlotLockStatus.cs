namespace ForexStrategyBuilder.Infrastructure.Enums
{
    public enum SlotLockStatus
    {
    }
}
