namespace ForexStrategyBuilder.Infrastructure.Enums
{
    /// <summary>
    /// How the generator treats a slot: free, locked with its parameters, or linked (the
    /// indicator kept, its parameters free).
    /// </summary>
    public enum SlotLockStatus
    {
        NotLocked,
        Locked,
        Linked
    }
}
