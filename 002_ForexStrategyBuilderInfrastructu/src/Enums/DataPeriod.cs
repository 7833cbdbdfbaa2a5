namespace ForexStrategyBuilder.Infrastructure.Enums
{
    /// <summary>
    /// Time frame of a bar. Each value is its length in minutes, as data file names ("EURUSD60")
    /// and bar arithmetic use it.
    /// </summary>
    public enum DataPeriod
    {
        M1 = 1,
        M5 = 5,
        M15 = 15,
        M30 = 30,
        H1 = 60,
        H4 = 240,
        D1 = 1440,
        W1 = 10080,
        MN1 = 43200
    }
}
