/*
 * Declares the program's folder and settings-file paths as read-only strings, plus one
 * parameterless DeployDirectories call; callers can read the paths but cannot change them through
 * this interface.
 */
namespace ForexStrategyBuilder.Infrastructure.Interfaces
{
    public interface IDirStructure
    {
        string PathSettingsFile { get; }
        string PathCode { get; }
        string PathData { get; }
        string PathDataCache { get; }
        string PathLibraries { get; }
        string PathLogFiles { get; }
        string PathIndicators { get; }
        string PathSystem { get; }
        string PathStrategies { get; }
        string PathUserFiles { get; }
        string PathLangFiles { get; }
        void DeployDirectories();
    }
}
