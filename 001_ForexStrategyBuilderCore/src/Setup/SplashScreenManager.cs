/*
 * Sends status text to a launcher window found by name, and closes that window, through
 * IWinMessageHelper.
 */
namespace ForexStrategyBuilder.Core.Setup
{
    using System;
    using ForexStrategyBuilder.Core.Interfaces;
    using ForexStrategyBuilder.Infrastructure.Interfaces;
    using ForexStrategyBuilder.RedLine;

    public class SplashScreenManager : ISplashScreenManager
    {
        private readonly int windowId;
        private readonly IWinMessageHelper winMessageHelper;

        public SplashScreenManager(IWinMessageHelper winMessageHelper)
        {
            if (winMessageHelper == null) throw new ArgumentNullException("winMessageHelper");
            this.winMessageHelper = winMessageHelper;
            // The window is looked up once, by name only with no class name, and later calls reuse
            // this id, so a launcher window that appears after construction is not picked up.
            this.windowId = winMessageHelper.GetWindowId(null, Configuration.LauncherName);
        }

        public void SendStatusRecord(string record)
        {
            try
            {
                // Every status record is sent with 0 as the second argument.
                this.winMessageHelper.SendWindowsStringMessage(this.windowId, 0, record);
            }
            catch
            {
                throw;
            }
        }

        public void CloseSplashScreen()
        {
            try
            {
                this.winMessageHelper.CloseWindow(this.windowId);
            }
            catch
            {
                throw;
            }
        }
    }
}
