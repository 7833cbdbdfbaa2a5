using System.Drawing;

namespace ForexStrategyBuilder.Presentation.Utilis
{
    /// <summary>
    /// Puts a control's off-screen picture on the screen in one call from its Paint handler.
    /// </summary>
    public static class DibSection
    {
        public static void DrawOnPaint(Graphics graphics, Image image, int width, int height)
        {
            graphics.DrawImage(image, new Rectangle(0, 0, width, height), new Rectangle(0, 0, width, height),
                               GraphicsUnit.Pixel);
        }
    }
}
