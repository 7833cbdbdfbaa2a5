/*
 * Flat, borderless 60x22 button with white text on light blue that darkens on hover and further
 * while pressed; all styling is fixed in the constructor, so every instance starts identical.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ForexStrategyBuilder.Presentation.Controls
{
    public sealed class ControlButton : Button
    {
        // Constructor
        public ControlButton()
        {
            ForeColor = ColorTranslator.FromHtml("#FFFFFF");
            BackColor = ColorTranslator.FromHtml("#00BCF2");
            FlatStyle = FlatStyle.Flat;
            FlatAppearance.BorderSize = 0;
            FlatAppearance.MouseOverBackColor = ColorTranslator.FromHtml("#1E75BB");
            FlatAppearance.MouseDownBackColor = ColorTranslator.FromHtml("#00188F");
            Size = new Size(60, 22);
            Font = new Font("Segoe UI", 9F, FontStyle.Regular,
                            GraphicsUnit.Point, ((byte) (204)));
        }
    }
}
