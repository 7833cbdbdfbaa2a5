namespace ForexStrategyBuilder.Infrastructure.Enums
{
    /// <summary>
    /// What the values of an indicator component mean to the backtester and the trader: entry or
    /// exit prices, permissions to open, or forced closing.
    /// </summary>
    public enum IndComponentType
    {
        OpenLongPrice,
        OpenShortPrice,
        OpenPrice,
        OpenClosePrice,
        CloseLongPrice,
        CloseShortPrice,
        ClosePrice,
        AllowOpenLong,
        AllowOpenShort,
        ForceClose,
        ForceCloseLong,
        ForceCloseShort,
        IndicatorValue
    }
}
