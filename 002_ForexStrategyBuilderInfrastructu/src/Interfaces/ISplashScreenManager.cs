/*
 * Sends status text to a splash screen and closes it.
 */
namespace ForexStrategyBuilder.Infrastructure.Interfaces
{
    public interface ISplashScreenManager
    {
        void SendStatusRecord(string record);
        void CloseSplashScreen();
    }
}
