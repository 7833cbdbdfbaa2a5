namespace ForexStrategyBuilder.Infrastructure.Enums
{
    /// <summary>
    /// Kind of a log record; None asks the logger for every record.
    /// </summary>
    public enum LoggerTags
    {
        None,
        Information,
        Warning,
        Error,
        Trading
    }
}
