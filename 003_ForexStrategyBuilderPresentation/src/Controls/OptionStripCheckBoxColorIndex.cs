/*
 * Shows a check box beside a thin colored strip, used as one option row with a chart line color.
 * Toggling the check box raises OptionChanged for listeners. ChartColor is simply the strip
 * label's background color. The designer sets the initial layout, and the Resize handler then
 * repositions both controls.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ForexStrategyBuilder.Presentation.Interfaces;

namespace ForexStrategyBuilder.Presentation.Controls
{
    public class OptionStripCheckBoxColorIndex : UserControl, IOptionStrip
    {
        private bool _hideOption;
        private IContainer components;
        private CheckBox checkBox;
        private Label lblColor;

        public OptionStripCheckBoxColorIndex()
        {
            // This call is required by the Win Form Designer.
            InitializeComponent();
        }

        // Main option is checked or not
        public bool OptionChecked
        {
            get { return checkBox.Checked; }
            set { checkBox.Checked = value; }
        }

        // Color of the chart line
        public Color ChartColor
        {
            get { return lblColor.BackColor; }
            set { lblColor.BackColor = value; }
        }

        // The text of the main option
        public string OptionText
        {
            get { return checkBox.Text; }
            set { checkBox.Text = value; }
        }

        // Hides an option
        public bool HideOption
        {
            get { return _hideOption; }
            set { _hideOption = value; }
        }

        /// <summary>
        /// Forwards to the control's own Enabled, so disabling it through IOptionStrip also
        /// disables the check box and color strip.
        /// </summary>
        bool IOptionStrip.Enabled
        {
            get { return Enabled; }
            set { Enabled = value; }
        }

        public event EventHandler OptionChanged;

        /// <summary>
        /// CheckedChanged fires only on an actual change, including changes made through
        /// OptionChecked.
        /// </summary>
        private void checkBox_CheckedChanged(object sender, EventArgs e)
        {
            // Raise an event
            OnOptionChanged();
        }

        private void OnOptionChanged()
        {
            // The local copy keeps the null check and the call on the same delegate even if a
            // handler unsubscribes in between.
            EventHandler handler = OptionChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Any resize moves the check box to the top-left corner and the strip to x 180, y 10,
        /// whatever the new size.
        /// </summary>
        private void OptionStripCheckBoxColorIndex_Resize(object sender, EventArgs e)
        {
            SuspendLayout();

            checkBox.Location = Point.Empty;
            lblColor.Location = new Point(180, 10);

            ResumeLayout();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            checkBox = new CheckBox();
            lblColor = new Label();
            SuspendLayout();
            //
            // checkBox
            //
            checkBox.AutoSize = true;
            checkBox.Location = new Point(3, 3);
            checkBox.Name = "checkBox";
            checkBox.Size = new Size(68, 19);
            checkBox.TabIndex = 0;
            checkBox.Text = "Method";
            checkBox.UseVisualStyleBackColor = true;
            checkBox.CheckedChanged += checkBox_CheckedChanged;
            //
            // lblColor
            //
            lblColor.BackColor = Color.Coral;
            lblColor.Location = new Point(124, 10);
            lblColor.Name = "lblColor";
            lblColor.Size = new Size(118, 3);
            lblColor.TabIndex = 1;
            //
            // OptionStripCheckBoxColorIndex
            //
            AutoScaleMode = AutoScaleMode.Inherit;
            Controls.Add(lblColor);
            Controls.Add(checkBox);
            Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 204);
            Name = "OptionStripCheckBoxColorIndex";
            Size = new Size(251, 23);
            Resize += OptionStripCheckBoxColorIndex_Resize;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
