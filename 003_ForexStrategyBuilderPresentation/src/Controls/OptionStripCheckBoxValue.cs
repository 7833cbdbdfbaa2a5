/*
 * Pairs a check box with a numeric box as one option strip. Checking enables the numeric box, and
 * both a check change and a value change raise OptionChanged. Value moves the numeric box's range,
 * value, decimals and step in and out as a NudDto. The resize handler fits the strip's height to
 * the numeric box and gives the check box the width to its left.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ForexStrategyBuilder.Presentation.Entities;
using ForexStrategyBuilder.Presentation.Interfaces;

namespace ForexStrategyBuilder.Presentation.Controls
{
    /// <summary>
    /// A check box on the left and a numeric box on the right whose width is NudWidth. The numeric
    /// box is enabled only while the check box is checked.
    /// </summary>
    public class OptionStripCheckBoxValue : UserControl, IOptionStrip
    {
        private IContainer components;
        private CheckBox checkBox;
        private FancyNud nudValue;

        public OptionStripCheckBoxValue()
        {
            InitializeComponent();

            NudWidth = 80;
            // Starts disabled to match the unchecked check box; CheckBox_CheckedChanged keeps the
            // two in step afterwards.
            nudValue.Enabled = false;
        }

        public int NudWidth { get; set; }

        public bool OptionChecked
        {
            get { return checkBox.Checked; }
            set { checkBox.Checked = value; }
        }

        public string OptionText
        {
            get { return checkBox.Text; }
            set { checkBox.Text = value; }
        }

        /// <summary>
        /// The getter returns a new snapshot each time.
        /// </summary>
        public NudDto Value
        {
            get
            {
                return new NudDto
                    {
                        Minimum = nudValue.Minimum,
                        Maximum = nudValue.Maximum,
                        Value = nudValue.Value,
                        DecimalPlaces = nudValue.DecimalPlaces,
                        Increment = nudValue.Increment
                    };
            }
            set
            {
                // The range, value, decimals and step are applied together inside the numeric
                // box's initialisation phase.
                nudValue.BeginInit();
                nudValue.Minimum = value.Minimum;
                nudValue.Maximum = value.Maximum;
                nudValue.Value = value.Value;
                nudValue.DecimalPlaces = value.DecimalPlaces;
                nudValue.Increment = value.Increment;
                nudValue.EndInit();
            }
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
            nudValue.Enabled = checkBox.Checked;
            // OptionChanged is raised after the numeric box is enabled or disabled, so listeners
            // see the new state.
            OnOptionChanged();
        }

        private void NudValue_ValueChanged(object sender, EventArgs e)
        {
            // Raised whether or not the check box is checked.
            OnOptionChanged();
        }

        private void OnOptionChanged()
        {
            EventHandler handler = OptionChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        private void OptionStripCheckBoxValue_Resize(object sender, EventArgs e)
        {
            SuspendLayout();
            // The strip takes the numeric box's preferred height. Setting Height can raise Resize
            // again, and that second pass finds the same height and changes nothing. With a
            // preferred height of 23, the check box is 19 high at y 2.
            int height = nudValue.PreferredHeight;
            Height = height;
            nudValue.Location = new Point(ClientSize.Width - NudWidth, 0);
            nudValue.Size = new Size(NudWidth, height);
            checkBox.Location = new Point(0, 2);
            // Leaves 3 pixels before the numeric box and clamps at zero. With a 250-wide strip and
            // NudWidth 80, the numeric box starts at 170 and the check box is 167 wide.
            checkBox.Size = new Size(Math.Max(nudValue.Left - 3, 0), height - 4);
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
            nudValue = new FancyNud();
            ((ISupportInitialize) nudValue).BeginInit();
            SuspendLayout();
            //
            // checkBox
            //
            checkBox.Location = new Point(0, 2);
            checkBox.Name = "checkBox";
            checkBox.Size = new Size(165, 19);
            checkBox.TabIndex = 0;
            checkBox.Text = "Option";
            checkBox.UseVisualStyleBackColor = true;
            checkBox.CheckedChanged += CheckBox_CheckedChanged;
            //
            // nudValue
            //
            nudValue.Location = new Point(170, 0);
            nudValue.Name = "nudValue";
            nudValue.Size = new Size(80, 23);
            nudValue.TabIndex = 1;
            nudValue.ValueChanged += NudValue_ValueChanged;
            //
            // OptionStripCheckBoxValue
            //
            AutoScaleMode = AutoScaleMode.Inherit;
            Controls.Add(nudValue);
            Controls.Add(checkBox);
            Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 204);
            Name = "OptionStripCheckBoxValue";
            Size = new Size(250, 23);
            Resize += OptionStripCheckBoxValue_Resize;
            ((ISupportInitialize) nudValue).EndInit();
            ResumeLayout(false);
        }
    }
}
