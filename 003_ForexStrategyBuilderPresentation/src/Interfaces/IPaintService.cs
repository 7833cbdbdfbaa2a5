/*
 * Provides drawing helpers for the main form's custom look: two colour calculations that return a
 * new Color, and three routines that paint onto a given Graphics at a position or inside a
 * rectangle.
 */
using System.Drawing;

namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// Interface, defining methods to Paint the MainForm custom Isnterface
    /// </summary>
    public interface IPaintService
    {
        Color GetIntermediateColor(Color start, Color end, double factor);

        Color ShiftColor(Color input, int shift);

        /// <summary>
        /// Takes the hover state so the caller can ask for a different drawing when the mouse is
        /// over the button.
        /// </summary>
        void DrawCloseButton(Graphics g, Color back, Color fore, bool isHover, int left, int top);

        void DrawHeaderOrnaments(Graphics g, Color back, Color fore, Rectangle rectangle);

        void DrawCheckerBoard(Graphics g, Color color, Rectangle rectangle);
    }
}
