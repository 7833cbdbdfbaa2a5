using System;
using System.Drawing;

namespace ForexStrategyBuilder.Presentation.Utilis
{
    /// <summary>
    /// Scales designer sizes, made at 96 dpi, to the screen's resolution.
    /// </summary>
    public static class DpiHelper
    {
        private const double DesignDpi = 96;
        private static double hDpiScale;
        private static double vDpiScale;

        /// <summary>
        /// Horizontal scale of the screen against the designer's 96 dpi.
        /// </summary>
        public static double HDpiScale
        {
            get
            {
                ReadScales();
                return hDpiScale;
            }
        }

        /// <summary>
        /// Vertical scale of the screen against the designer's 96 dpi.
        /// </summary>
        public static double VDpiScale
        {
            get
            {
                ReadScales();
                return vDpiScale;
            }
        }

        public static int FixWidth(int width)
        {
            return (int) (width * HDpiScale);
        }

        public static int FixHeight(int height)
        {
            return (int) (height * VDpiScale);
        }

        /// <summary>
        /// The screen's resolution is read once, on first use.
        /// </summary>
        private static void ReadScales()
        {
            if (hDpiScale > 0)
                return;

            using (Graphics graphics = Graphics.FromHwnd(IntPtr.Zero))
            {
                hDpiScale = graphics.DpiX / DesignDpi;
                vDpiScale = graphics.DpiY / DesignDpi;
            }
        }
    }
}
