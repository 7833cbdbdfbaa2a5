/*
 * A flow layout panel that paints through an optimized double buffer and repaints itself fully on
 * every scroll, reporting any scroll failure before rethrowing it.
 */
using ForexStrategyBuilder.Infrastructure;
using System;
using System.Windows.Forms;

namespace ForexStrategyBuilder.Presentation.Controls
{
    public class FancyFlowLayoutPanel : FlowLayoutPanel
    {
        public FancyFlowLayoutPanel()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
        }

        protected override void OnScroll(ScrollEventArgs se)
        {
            try
            {
                // The whole client area is marked for repaint before the base class handles the
                // scroll.
                Invalidate();
                base.OnScroll(se);
            }
            catch (Exception e)
            {
                ExceptionManager.Publish(e, this, se);
                throw;
            }
        }
    }
}
