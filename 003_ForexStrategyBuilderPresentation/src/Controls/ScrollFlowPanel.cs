using System;
using System.Windows.Forms;

namespace ForexStrategyBuilder.Presentation.Controls
{
    /// <summary>
    /// A vertical list of controls, one under another, with a scroll bar when they do not fit.
    /// The controls are stretched to the width of the list.
    /// </summary>
    public class ScrollFlowPanel : UserControl
    {
        private readonly FancyFlowLayoutPanel flowPanel;

        public ScrollFlowPanel()
        {
            flowPanel = new FancyFlowLayoutPanel
                {
                    Parent = this,
                    Dock = DockStyle.Fill,
                    AutoScroll = true,
                    FlowDirection = FlowDirection.TopDown,
                    WrapContents = false
                };
            flowPanel.Resize += FlowPanel_Resize;
        }

        public Control.ControlCollection FlowPanelControls
        {
            get { return flowPanel.Controls; }
        }

        /// <summary>
        /// The width left for the controls beside the scroll bar.
        /// </summary>
        public int FlowPanelWidth
        {
            get { return flowPanel.ClientSize.Width - SystemInformation.VerticalScrollBarWidth; }
        }

        public void AddControl(Control control)
        {
            flowPanel.Controls.Add(control);
        }

        public void RemoveControl(Control control)
        {
            flowPanel.Controls.Remove(control);
        }

        /// <summary>
        /// The removed controls are kept, so that a caller may add them again.
        /// </summary>
        public void ClearControls()
        {
            flowPanel.Controls.Clear();
        }

        /// <summary>
        /// Lays the added controls out and stretches them.
        /// </summary>
        public void SetControls()
        {
            flowPanel.PerformLayout();
            SetControlsWidth();
        }

        public void SetControlsWidth()
        {
            flowPanel.SuspendLayout();
            foreach (Control control in flowPanel.Controls)
                control.Width = Math.Max(FlowPanelWidth - control.Margin.Horizontal, 0);
            flowPanel.ResumeLayout();
        }

        /// <summary>
        /// Gives the focus to the list, so the mouse wheel scrolls it.
        /// </summary>
        public void FocusVScrollBar()
        {
            flowPanel.Focus();
        }

        private void FlowPanel_Resize(object sender, EventArgs e)
        {
            SetControlsWidth();
        }
    }
}
