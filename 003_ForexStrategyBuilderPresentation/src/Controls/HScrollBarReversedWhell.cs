/*
 * Horizontal scroll bar that negates every mouse wheel delta before base handling, reversing the
 * wheel's scroll direction.
 */
using System.Windows.Forms;

namespace ForexStrategyBuilder.Presentation.Controls
{
    public class HScrollBarReversedWhell : HScrollBar
    {
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            MouseEventArgs args = new MouseEventArgs(e.Button, e.Clicks, e.X, e.Y, -e.Delta);
            base.OnMouseWheel(args);
        }
    }
}
