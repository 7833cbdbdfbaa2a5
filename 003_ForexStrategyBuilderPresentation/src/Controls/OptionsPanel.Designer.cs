using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ForexStrategyBuilder.Presentation.Controls
{
	/// <summary>
	/// The components needed for OptionsPanel
	/// </summary>
	public partial class OptionsPanel
	{
        #region Custom Components

        private IContainer components;

        protected ScrollFlowPanel scrollFlowPanel;

        #endregion Custom Components

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.scrollFlowPanel = new ScrollFlowPanel();

            this.contentPanel.SuspendLayout();
            this.SuspendLayout();
            
            // VisibleChanged
            this.VisibleChanged += OptionsPanel_VisibleChanged;

            // contentPanel
            contentPanel.Controls.Add(this.scrollFlowPanel);
            contentPanel.Location = new Point(4, 31);
            contentPanel.Size = new Size(272, 435);

            // btnClose
            btnClose.FlatAppearance.BorderSize = 0;
            btnClose.Location = new Point(254, 1);
            btnClose.Size = new Size(25, 25);
            toolTip.SetToolTip(btnClose, "Accept changes");

            // btnReset
            btnReset.FlatAppearance.BorderSize = 0;
            btnReset.Location = new Point(4, 474);
            btnReset.Size = new Size(23, 23);
            toolTip.SetToolTip(btnReset, "Reset all parameters to their default values.");

            // btnAccept
            btnAccept.FlatAppearance.BorderSize = 0;
            btnAccept.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 24, 143);
            btnAccept.FlatAppearance.MouseOverBackColor = Color.FromArgb(30, 117, 187);
            btnAccept.Location = new Point(93, 474);
            btnAccept.Size = new Size(90, 23);

            // btnCancel
            btnCancel.FlatAppearance.BorderSize = 0;
            btnCancel.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 24, 143);
            btnCancel.FlatAppearance.MouseOverBackColor = Color.FromArgb(30, 117, 187);
            btnCancel.Location = new Point(186, 474);
            btnCancel.Size = new Size(90, 23);

            // scrollFlowPanel
            this.scrollFlowPanel.Dock = DockStyle.Fill;
            this.scrollFlowPanel.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(204)));
            this.scrollFlowPanel.Location = new Point(0, 0);
            this.scrollFlowPanel.Name = "scrollFlowPanel";
            this.scrollFlowPanel.Size = new Size(272, 435);
            this.scrollFlowPanel.TabIndex = 0;
            this.scrollFlowPanel.BackColor = System.Drawing.SystemColors.Control;

            // OptionsPanel
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.Name = "OptionsPanel";
            this.Size = new Size(280, 500);
            contentPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion Windows Form Designer generated code
    }
}
