namespace ForexStrategyBuilder.Infrastructure.Enums
{
    /// <summary>
    /// When a commission is charged: at opening only, or at both opening and closing.
    /// </summary>
    public enum CommissionTime
    {
        open,
        openclose
    }
}
