namespace ForexStrategyBuilder.Infrastructure.Enums
{
    /// <summary>
    /// Kind of a warning message: shown in the warning bar with an info or an error icon, or as a
    /// message box.
    /// </summary>
    public enum WarningType
    {
        Information,
        Warning,
        Error,
        MessageBox
    }
}
