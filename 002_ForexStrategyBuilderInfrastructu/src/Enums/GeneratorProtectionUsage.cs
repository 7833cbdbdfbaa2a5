namespace ForexStrategyBuilder.Infrastructure.Enums
{
    /// <summary>
    /// How the generator uses a protection (Stop Loss, Take Profit, Break Even). The order is the
    /// order of the options dialog: keep the strategy's own, always, may use, do not use.
    /// </summary>
    public enum GeneratorProtectionUsage
    {
        KeepOriginal,
        AlwaysUse,
        Optimize,
        WithoutUse
    }
}
