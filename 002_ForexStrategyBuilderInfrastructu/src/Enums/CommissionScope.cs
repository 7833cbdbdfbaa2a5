namespace ForexStrategyBuilder.Infrastructure.Enums
{
    /// <summary>
    /// What a commission is charged for: each lot or each deal. The names are the ones the
    /// instrument files hold.
    /// </summary>
    public enum CommissionScope
    {
        lot,
        deal
    }
}
