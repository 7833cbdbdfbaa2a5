/*
 * Saves, loads and resets settings through three parameterless calls.
 */
namespace ForexStrategyBuilder.Infrastructure.Interfaces
{
    public interface ISettingsManager
    {
        void SaveSettings();
        void LoadSettings();
        void ResetSettings();
    }
}
