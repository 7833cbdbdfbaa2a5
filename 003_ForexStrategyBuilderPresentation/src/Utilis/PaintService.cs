using System;
using System.Drawing;
using ForexStrategyBuilder.Presentation.Interfaces;

namespace ForexStrategyBuilder.Presentation.Utilis
{
    /// <summary>
    /// Colour arithmetic and the small pictures the custom controls draw: close buttons, header
    /// ornaments and checker boards.
    /// </summary>
    public class PaintService : IPaintService
    {
        public Color GetIntermediateColor(Color start, Color end, double factor)
        {
            return Color.FromArgb(Mix(start.A, end.A, factor), Mix(start.R, end.R, factor),
                                  Mix(start.G, end.G, factor), Mix(start.B, end.B, factor));
        }

        public Color ShiftColor(Color input, int shift)
        {
            return Color.FromArgb(input.A, Clamp(input.R + shift), Clamp(input.G + shift), Clamp(input.B + shift));
        }

        /// <summary>
        /// A 12 px cross; when hovered it stands on a square of the fore colour in the back colour.
        /// </summary>
        public void DrawCloseButton(Graphics g, Color back, Color fore, bool isHover, int left, int top)
        {
            if (isHover)
            {
                using (var brush = new SolidBrush(fore))
                    g.FillRectangle(brush, left - 2, top - 2, 12, 12);
            }

            using (var pen = new Pen(isHover ? back : fore, 2))
            {
                g.DrawLine(pen, left, top, left + 7, top + 7);
                g.DrawLine(pen, left, top + 7, left + 7, top);
            }
        }

        /// <summary>
        /// Fills the rectangle with a grid of dots, one every 4 px.
        /// </summary>
        public void DrawHeaderOrnaments(Graphics g, Color back, Color fore, Rectangle rectangle)
        {
            using (var brush = new SolidBrush(GetIntermediateColor(back, fore, 0.5)))
            {
                for (int y = rectangle.Top; y + 1 <= rectangle.Bottom; y += 4)
                    for (int x = rectangle.Left + (y - rectangle.Top) % 8 / 2; x + 1 <= rectangle.Right; x += 4)
                        g.FillRectangle(brush, x, y, 1, 1);
            }
        }

        /// <summary>
        /// Fills every other 2 px cell of the rectangle with the colour.
        /// </summary>
        public void DrawCheckerBoard(Graphics g, Color color, Rectangle rectangle)
        {
            using (var brush = new SolidBrush(color))
            {
                for (int y = rectangle.Top; y < rectangle.Bottom; y += 2)
                    for (int x = rectangle.Left + (y - rectangle.Top) % 4; x < rectangle.Right; x += 4)
                        g.FillRectangle(brush, x, y, Math.Min(2, rectangle.Right - x), Math.Min(2, rectangle.Bottom - y));
            }
        }

        private static int Mix(int start, int end, double factor)
        {
            return Clamp((int) Math.Round(start + (end - start) * factor));
        }

        private static int Clamp(int value)
        {
            return Math.Max(0, Math.Min(255, value));
        }
    }
}
