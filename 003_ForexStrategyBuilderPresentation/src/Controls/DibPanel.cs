/*
 * Provides an empty control that paints its whole surface itself, with double buffering and no
 * background erase, leaving all drawing to paint handlers or derived classes.
 */
using System.Windows.Forms;
using ForexStrategyBuilder.Presentation.Interfaces;

namespace ForexStrategyBuilder.Presentation.Controls
{
    public class DibPanel : Control
    {
        public DibPanel()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.Opaque | ControlStyles.AllPaintingInWmPaint |
                     ControlStyles.OptimizedDoubleBuffer,
                     true);
        }
    }
}
