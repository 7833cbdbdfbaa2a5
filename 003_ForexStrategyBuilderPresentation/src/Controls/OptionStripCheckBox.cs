/*
 * Wraps one check box as an option strip. Its text, checked state and tool tip pass through
 * properties, and each change of the check box is raised again as OptionChanged, with the strip as
 * sender.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ForexStrategyBuilder.Presentation.Interfaces;

namespace ForexStrategyBuilder.Presentation.Controls
{
    /// <summary>
    /// A strip with one check box; checking or unchecking it raises OptionChanged.
    /// </summary>
    public class OptionStripCheckBox : UserControl, IOptionStrip
    {
        /// <summary>
        /// Holds the tool tip, so Dispose releases it together with the strip.
        /// </summary>
        private IContainer components;
        private CheckBox checkBox;
        private ToolTip toolTip;

        public OptionStripCheckBox()
        {
            InitializeComponent();
        }

        public bool OptionChecked
        {
            get { return checkBox.Checked; }
            // Setting a different value from code also raises OptionChanged, because the check box
            // then fires CheckedChanged.
            set { checkBox.Checked = value; }
        }

        public string OptionText
        {
            get { return checkBox.Text; }
            set { checkBox.Text = value; }
        }

        public string OptionToolTip
        {
            set { toolTip.SetToolTip(checkBox, value); }
        }

        public bool HideOption { get; set; }

        bool IOptionStrip.Enabled
        {
            get { return Enabled; }
            set { Enabled = value; }
        }

        public event EventHandler OptionChanged;

        private void CheckBox_CheckedChanged(object sender, EventArgs e)
        {
            EventHandler handler = OptionChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            checkBox = new CheckBox();
            toolTip = new ToolTip(components);
            SuspendLayout();
            //
            // checkBox
            //
            checkBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            checkBox.Location = new Point(0, 2);
            checkBox.Name = "checkBox";
            checkBox.Size = new Size(250, 19);
            checkBox.TabIndex = 0;
            checkBox.Text = "Option";
            checkBox.UseVisualStyleBackColor = true;
            checkBox.CheckedChanged += CheckBox_CheckedChanged;
            //
            // OptionStripCheckBox
            //
            AutoScaleMode = AutoScaleMode.Inherit;
            Controls.Add(checkBox);
            Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 204);
            Name = "OptionStripCheckBox";
            Size = new Size(250, 23);
            ResumeLayout(false);
        }
    }
}
