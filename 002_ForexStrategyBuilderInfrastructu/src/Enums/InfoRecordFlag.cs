namespace ForexStrategyBuilder.Infrastructure.Enums
{
    /// <summary>
    /// Colouring of an info panel row. Normal must stay zero: the panel paints no background for
    /// it.
    /// </summary>
    public enum InfoRecordFlag
    {
        Normal,
        Warning,
        Bad,
        VeryBad,
        Good,
        VeryGood,
        Info
    }
}
