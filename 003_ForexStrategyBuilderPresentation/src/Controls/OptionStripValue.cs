/*
 * Pairs a text label with a numeric up-down box and exchanges the box's bounds, value, decimal
 * places and increment as a NudDto. Setting Value also records the range as tooltip text, which is
 * merged with any OptionToolTip text. On resize the strip takes the box's preferred height, pins
 * the box to the right edge at NudWidth and gives the rest of the width to the label. Each change
 * of the box's value is passed on as OptionChanged.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ForexStrategyBuilder.Presentation.Entities;
using ForexStrategyBuilder.Presentation.Interfaces;

namespace ForexStrategyBuilder.Presentation.Controls
{
    public sealed class OptionStripValue : UserControl, IOptionStrip
    {
        /// <summary>
        /// Used only by the resize handler, so a new width shows after the next resize.
        /// </summary>
        private int nudWidth;
        private string toolTip1 = string.Empty;
        private string toolTip2 = string.Empty;

        private IContainer components = null;
        private Label label;
        private FancyNud nudValue;
        private ToolTip toolTip_;

        public OptionStripValue()
        {
            InitializeComponent();

            NudWidth = 80;
        }

        public int NudWidth
        {
            get { return nudWidth; }
            set { nudWidth = value; }
        }

        public NudDto Value
        {
            get
            {
                // Returns a new snapshot, so editing it changes nothing until it is assigned back.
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
                // All five settings go between BeginInit and EndInit, so they are applied as one
                // initialization rather than one at a time against the bounds already in place.
                nudValue.BeginInit();
                nudValue.Minimum = value.Minimum;
                nudValue.Maximum = value.Maximum;
                nudValue.Value = value.Value;
                nudValue.DecimalPlaces = value.DecimalPlaces;
                nudValue.Increment = value.Increment;
                nudValue.EndInit();

                toolTip2 = string.Format("Minimum: {0}, Maximum: {1}", value.Minimum, value.Maximum);
                UpdateToolTip();
            }
        }

        public string OptionToolTip
        {
            set
            {
                toolTip1 = value;
                UpdateToolTip();
            }
        }

        public string OptionText
        {
            get { return label.Text; }
            set { label.Text = value; }
        }

        public event EventHandler OptionChanged;
        public bool HideOption { get; set; }

        public override bool Focused
        {
            get { return nudValue.Focused; }
        }

        private void nudValue_ValueChanged(object sender, EventArgs e)
        {
            OnOptionChanged();
        }

        private void OnOptionChanged()
        {
            if (OptionChanged != null) OptionChanged(this, EventArgs.Empty);
        }

        private void OptionStripValue_Resize(object sender, EventArgs e)
        {
            SuspendLayout();
            Size size = ClientSize;
            int width = size.Width;
            int height = nudValue.PreferredHeight;
            Height = height;

            // Example: client width 250 with NudWidth 80 puts the box at x 170 and makes the label
            // 167 wide, which leaves a 3-pixel gap.
            nudValue.Location = new Point(width - NudWidth, 0);
            nudValue.Height = height;
            nudValue.Width = NudWidth;

            label.Location = new Point(0, 3);
            label.Height = height - 6;
            label.Width = nudValue.Left - 3;

            ResumeLayout();
        }

        private void UpdateToolTip()
        {
            // Joins the caller's text and the range text. With both set it gives, for example,
            // "Period", a newline, then "Minimum: 1, Maximum: 200". With one set it gives only
            // that one, and with neither the existing tooltip is left as it is.
            string toolTip = string.IsNullOrEmpty(toolTip1)
                                 ? string.IsNullOrEmpty(toolTip2) ? string.Empty : toolTip2
                                 : string.IsNullOrEmpty(toolTip2) ? toolTip1 : toolTip1 + Environment.NewLine + toolTip2;
            if (!string.IsNullOrEmpty(toolTip)) toolTip_.SetToolTip(nudValue, toolTip);
        }

        bool IOptionStrip.Enabled
        {
            get { return Enabled; }
            set { Enabled = value; }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The tooltip was created on components, so the dispose below releases it as well.
                toolTip_.RemoveAll();
                nudValue.CleanControl();
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.label = new System.Windows.Forms.Label();
            this.nudValue = new FancyNud();
            this.toolTip_ = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.nudValue)).BeginInit();
            this.SuspendLayout();
            // 
            // label
            // 
            this.label.Location = new System.Drawing.Point(3, 3);
            this.label.Name = "label";
            this.label.Size = new System.Drawing.Size(35, 13);
            this.label.TabIndex = 0;
            this.label.Text = "label1";
            // 
            // nudValue
            // 
            this.nudValue.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.nudValue.Location = new System.Drawing.Point(167, 0);
            this.nudValue.Name = "nudValue";
            this.nudValue.Size = new System.Drawing.Size(80, 23);
            this.nudValue.TabIndex = 2;
            this.nudValue.ValueChanged += new System.EventHandler(this.nudValue_ValueChanged);
            // 
            // OptionStripValue
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.nudValue);
            this.Controls.Add(this.label);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Name = "OptionStripValue";
            this.Size = new System.Drawing.Size(250, 23);
            this.Resize += new System.EventHandler(this.OptionStripValue_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.nudValue)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
