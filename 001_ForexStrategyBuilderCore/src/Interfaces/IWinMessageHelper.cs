namespace ForexStrategyBuilder.Core.Interfaces
{
    /// <summary>
    /// Finds another program's window and sends it messages.
    /// </summary>
    public interface IWinMessageHelper
    {
        int GetWindowId(string className, string windowName);
        void SendWindowsStringMessage(int windowId, int code, string message);
        void CloseWindow(int windowId);
    }
}
