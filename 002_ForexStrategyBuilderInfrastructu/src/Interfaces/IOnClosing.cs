/*
 * Declares one parameterless OnAppClosing hook.
 */
namespace ForexStrategyBuilder.Infrastructure.Interfaces
{
    public interface IOnClosing
    {
        void OnAppClosing();
    }
}
