using System.Windows.Forms;

namespace ForexStrategyBuilder.Presentation.Utilis
{
    /// <summary>
    /// Releases what a control's Dispose leaves behind.
    /// </summary>
    public static class DisposeHelper
    {
        /// <summary>
        /// A tool strip does not dispose its overflow button together with itself.
        /// </summary>
        public static void DisposeToolStripOverflowButton(ToolStrip toolStrip)
        {
            toolStrip.OverflowButton.Dispose();
        }
    }
}
