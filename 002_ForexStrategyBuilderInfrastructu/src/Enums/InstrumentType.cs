namespace ForexStrategyBuilder.Infrastructure.Enums
{
    /// <summary>
    /// Kind of an instrument; Unknown until its properties are known. The names are the ones the
    /// instrument files hold.
    /// </summary>
    public enum InstrumentType
    {
        Forex,
        CFD,
        Custom,
        Unknown
    }
}
