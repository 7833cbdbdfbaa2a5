namespace ForexStrategyBuilder.Infrastructure.Enums
{
    /// <summary>
    /// What a strategy (or the repository) is busy with. Ready means nothing; the status bar shows
    /// every other value by its name.
    /// </summary>
    public enum BusyStatus
    {
        Ready,
        Building,
        Calculating,
        Optimizing,
        Generating,
        Analyzing,
        MultipleBacktest,
        ComparatorRunning,
        Busy,
        Trading,
        DataFeeder,
        Downloading,
        Reconstructing,
        PreLoading,
        Loading,
        Loaded,
        SystemBusy
    }
}
