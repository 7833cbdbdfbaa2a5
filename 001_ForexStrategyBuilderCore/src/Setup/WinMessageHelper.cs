using System;
using System.Runtime.InteropServices;
using ForexStrategyBuilder.Core.Interfaces;
using ForexStrategyBuilder.Infrastructure.Entities;

namespace ForexStrategyBuilder.Core.Setup
{
    /// <summary>
    /// Finds another program's window and sends it text or a close request through Windows
    /// messages. Where Windows' user32 is not there (Mono on Linux), no window is found: the id is
    /// 0 and nothing is sent.
    /// </summary>
    public class WinMessageHelper : IWinMessageHelper
    {
        private const int WmCopyData = 0x4A;
        private const int WmClose = 0x10;

        private static readonly bool IsWindows = Environment.OSVersion.Platform == PlatformID.Win32NT;

        public int GetWindowId(string className, string windowName)
        {
            return IsWindows ? FindWindow(className, windowName).ToInt32() : 0;
        }

        public void SendWindowsStringMessage(int windowId, int code, string message)
        {
            if (windowId == 0)
                return;

            var data = new CopyDataStruct {DwData = new IntPtr(code), CbData = message.Length + 1, LpData = message};
            SendMessage(new IntPtr(windowId), WmCopyData, IntPtr.Zero, ref data);
        }

        public void CloseWindow(int windowId)
        {
            if (windowId != 0)
                PostMessage(new IntPtr(windowId), WmClose, IntPtr.Zero, IntPtr.Zero);
        }

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr FindWindow(string className, string windowName);

        [DllImport("user32.dll")]
        private static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, ref CopyDataStruct lParam);

        [DllImport("user32.dll")]
        private static extern bool PostMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);
    }
}
