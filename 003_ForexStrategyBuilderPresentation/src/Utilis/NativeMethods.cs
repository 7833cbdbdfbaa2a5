using System;
using System.Runtime.InteropServices;

namespace ForexStrategyBuilder.Presentation.Utilis
{
    /// <summary>
    /// Native GDI calls for drawing a line that inverts the pixels under it. Drawing the same line
    /// a second time restores the screen, so no redraw is needed.
    /// </summary>
    internal static class NativeMethods
    {
        /*--------------- Line -----------------*/

        // Raster operation that inverts the existing screen.
        public const int R2Not = 6;

        // Sets the current foreground mix mode.
        [DllImport("gdi32.dll")]
        public static extern int SetROP2(IntPtr hdc, int drawMode);

        // Retrieves a handle to the device context for the client area of the window.
        [DllImport("user32.dll")]
        public static extern IntPtr GetDC(IntPtr hWnd);

        // This function releases the device context DC, freeing it for use by other applications.
        [DllImport("user32.dll")]
        public static extern IntPtr ReleaseDC(IntPtr hWnd, IntPtr hdc);

        // This function updates the current position to the specified point and optionally returns the previous position.
        [DllImport("gdi32.dll")]
        public static extern bool MoveToEx(IntPtr hdc, int x, int y, IntPtr previousPoint);

        // This function draws a line from the current position up to, but not including, the specified point.
        [DllImport("gdi32.dll")]
        public static extern bool LineTo(IntPtr hdc, int x, int y);
    }
}
