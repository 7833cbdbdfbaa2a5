namespace ForexStrategyBuilder.Infrastructure.Enums
{
    /// <summary>
    /// Unit of a commission or a swap. The lower-case names are the ones the instrument files hold
    /// and the statistics translate.
    /// </summary>
    public enum CommissionType
    {
        pips,
        percents,
        money
    }
}
