/*
 * Gives a ToolStripProfessionalRenderer four fixed colours in place of gradients: each gradient's
 * begin, middle and end return the same colour, so strips, menus, image margins and buttons paint
 * flat. The Blue and Light renderers each build one from their own back, selected, pressed and
 * border colours, and none of them changes after construction. Hovered and checked buttons and
 * hovered menu items share the selected colour, while pressed buttons and menu items take the
 * pressed colour. Separators and grips draw in the border colour on the back colour.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ForexStrategyBuilder.Presentation
{
    /// <summary>
    /// Flat colours for tool strips and menus: one back colour, one for a hovered or checked item,
    /// one for a pressed item and one for borders.
    /// </summary>
    public class Vs2012ColorTable : ProfessionalColorTable
    {
        /// <summary>
        /// Fills strips, drop-downs, status strips and the image margin. It is also the light half
        /// of separators and grips, so those halves blend into the background.
        /// </summary>
        private readonly Color back;
        private readonly Color selected;
        /// <summary>
        /// Fill and border of a pressed button, and fill of a pressed menu item.
        /// </summary>
        private readonly Color pressed;
        private readonly Color border;

        public Vs2012ColorTable(Color back, Color selected, Color pressed, Color border)
        {
            this.back = back;
            this.selected = selected;
            this.pressed = pressed;
            this.border = border;
            // With false, the colours this table does not override follow the current visual style
            // instead of SystemColors.
            UseSystemColors = false;
        }

        public override Color ToolStripGradientBegin { get { return back; } }
        public override Color ToolStripGradientMiddle { get { return back; } }
        public override Color ToolStripGradientEnd { get { return back; } }
        public override Color ToolStripContentPanelGradientBegin { get { return back; } }
        public override Color ToolStripContentPanelGradientEnd { get { return back; } }
        public override Color ToolStripPanelGradientBegin { get { return back; } }
        public override Color ToolStripPanelGradientEnd { get { return back; } }
        public override Color ToolStripDropDownBackground { get { return back; } }
        /// <summary>
        /// A tool strip's own border takes the back colour, so strips show no outline.
        /// </summary>
        public override Color ToolStripBorder { get { return back; } }
        public override Color MenuStripGradientBegin { get { return back; } }
        public override Color MenuStripGradientEnd { get { return back; } }
        public override Color StatusStripGradientBegin { get { return back; } }
        public override Color StatusStripGradientEnd { get { return back; } }
        public override Color ImageMarginGradientBegin { get { return back; } }
        public override Color ImageMarginGradientMiddle { get { return back; } }
        public override Color ImageMarginGradientEnd { get { return back; } }
        /// <summary>
        /// Drop-down menus are outlined in the border colour, while a hovered item's outline
        /// matches its own fill and so does not show.
        /// </summary>
        public override Color MenuBorder { get { return border; } }
        public override Color MenuItemBorder { get { return selected; } }
        public override Color MenuItemSelected { get { return selected; } }
        public override Color MenuItemSelectedGradientBegin { get { return selected; } }
        public override Color MenuItemSelectedGradientEnd { get { return selected; } }
        public override Color MenuItemPressedGradientBegin { get { return pressed; } }
        public override Color MenuItemPressedGradientMiddle { get { return pressed; } }
        public override Color MenuItemPressedGradientEnd { get { return pressed; } }
        public override Color ButtonSelectedBorder { get { return selected; } }
        public override Color ButtonSelectedHighlight { get { return selected; } }
        public override Color ButtonSelectedGradientBegin { get { return selected; } }
        public override Color ButtonSelectedGradientMiddle { get { return selected; } }
        public override Color ButtonSelectedGradientEnd { get { return selected; } }
        public override Color ButtonCheckedGradientBegin { get { return selected; } }
        public override Color ButtonCheckedGradientMiddle { get { return selected; } }
        public override Color ButtonCheckedGradientEnd { get { return selected; } }
        public override Color ButtonPressedBorder { get { return pressed; } }
        public override Color ButtonPressedGradientBegin { get { return pressed; } }
        public override Color ButtonPressedGradientMiddle { get { return pressed; } }
        public override Color ButtonPressedGradientEnd { get { return pressed; } }
        /// <summary>
        /// Only the dark line of a separator or grip stands out against the background.
        /// </summary>
        public override Color SeparatorDark { get { return border; } }
        public override Color SeparatorLight { get { return back; } }
        public override Color GripDark { get { return border; } }
        public override Color GripLight { get { return back; } }
    }
}
