namespace ForexStrategyBuilder.Presentation.Controls
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    ///   Represents a tool tip panel control
    /// </summary>
    public class ToolTipPanel : Control
    {
        /// <summary>
        ///   Initializes a new instance of the ToolTipPanel
        /// </summary>
        public ToolTipPanel()
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            // ToolTipPanel
            Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 204);
            BackColor = Color.DimGray;
            ForeColor = Color.White;
            Name = "ToolTipPanel";
            ResumeLayout(true);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Nothing is drawn for a zero-sized panel.
            if (Width == 0 || Height == 0) return;
            var paintGraph = e.Graphics;
            paintGraph.Clear(BackColor);
            using (var brush = new SolidBrush(ForeColor))
                paintGraph.DrawString(Text, Font, brush, 5, 7);
        }
    }
}
