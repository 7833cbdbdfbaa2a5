namespace ForexStrategyBuilder.Core.Interfaces
{
    /// <summary>
    /// Removes older program versions and starts the program, expert advisor and language updaters.
    /// </summary>
    public interface IUpdateHelper
    {
        void DeleteOlderVersions();
        void StartUpdater();
        void StartMTFilesUpdater();
        void StartLanguageUpdater();
    }
}
