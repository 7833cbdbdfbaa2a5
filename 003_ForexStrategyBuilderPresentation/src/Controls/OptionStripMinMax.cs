/*
 * User control that edits a numeric range with two boxes, nudMin and nudMax, right-aligned beside
 * a text label. MinValue and MaxValue load or read each box as a NudDto, and flags silence the
 * change handlers while a setter loads. On user edits the handlers clamp the edited box so min
 * stays at or below max, then raise OptionChanged.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ForexStrategyBuilder.Presentation.Entities;
using ForexStrategyBuilder.Presentation.Interfaces;

namespace ForexStrategyBuilder.Presentation.Controls
{
    public sealed class OptionStripMinMax : UserControl, IOptionStrip
    {
        /// <summary>
        /// Set by the MinValue and MaxValue setters while they load a box; either one makes both
        /// change handlers return without clamping or raising OptionChanged.
        /// </summary>
        private bool suspend;
        private bool suspendMax;

        /// <summary>
        /// Combined width of both boxes and the 3-pixel gap between them; only the resize handler
        /// reads it, so a new value takes effect on the next resize.
        /// </summary>
        private int nudWidth;

        private IContainer components;
        private FancyNud nudMin;
        private FancyNud nudMax;
        private Label label;
        private ToolTip toolTip;

        public event EventHandler OptionChanged;

        public OptionStripMinMax()
        {
            InitializeComponent();
            suspend = false;
            suspendMax = false;
            NudWidth = 100;
        }

        #region Public properties

        public int NudWidth
        {
            get { return nudWidth; }
            set { nudWidth = value; }
        }

        public NudDto MinValue
        {
            // Builds a new NudDto from nudMin on each call, so editing the returned object does
            // not change the box.
            get
            {
                return new NudDto
                       {
                           Minimum = nudMin.Minimum,
                           Maximum = nudMin.Maximum,
                           Value = nudMin.Value,
                           DecimalPlaces = nudMin.DecimalPlaces,
                           Increment = nudMin.Increment
                       };
            }
            // Loads the whole range between BeginInit and EndInit with suspend set, so no
            // OptionChanged fires; nudMax is not consulted here, so only later edits restore min
            // at or below max.
            set
            {
                suspend = true;
                nudMin.BeginInit();
                nudMin.Minimum = value.Minimum;
                nudMin.Maximum = value.Maximum;
                nudMin.Value = value.Value;
                nudMin.DecimalPlaces = value.DecimalPlaces;
                nudMin.Increment = value.Increment;
                nudMin.EndInit();
                suspend = false;
                toolTip.SetToolTip(nudMin, string.Format("Minimum: {0}, Maximum: {1}", value.Minimum, value.Maximum));
            }
        }

        public NudDto MaxValue
        {
            get
            {
                return new NudDto
                       {
                           Minimum = nudMax.Minimum,
                           Maximum = nudMax.Maximum,
                           Value = nudMax.Value,
                           DecimalPlaces = nudMax.DecimalPlaces,
                           Increment = nudMax.Increment
                       };
            }
            set
            {
                suspendMax = true;
                nudMax.BeginInit();
                nudMax.Minimum = value.Minimum;
                nudMax.Maximum = value.Maximum;
                nudMax.Value = value.Value;
                nudMax.DecimalPlaces = value.DecimalPlaces;
                nudMax.Increment = value.Increment;
                nudMax.EndInit();
                suspendMax = false;
                toolTip.SetToolTip(nudMax, string.Format("Minimum: {0}, Maximum: {1}", value.Minimum, value.Maximum));
            }
        }

        public string OptionText
        {
            get { return label.Text; }
            set { label.Text = value; }
        }

        bool IOptionStrip.Enabled
        {
            get { return Enabled; }
            set { Enabled = value; }
        }

        public bool HideOption { get; set; }

        /// <summary>
        /// True when either box has focus; the strip's own focus is not consulted.
        /// </summary>
        public override bool Focused
        {
            get { return (nudMin.Focused || nudMax.Focused); }
        }

        #endregion

        #region Event handling

        private void nudMin_ValueChanged(object sender, EventArgs e)
        {
            if (suspend || suspendMax)
                return;
            // Clamps to the other box: with max at 10, entering 12 here sets min back to 10 before
            // OptionChanged is raised.
            if (nudMin.Value > nudMax.Value)
                nudMin.Value = nudMax.Value;
            OnOptionChanged();
        }

        private void nudMax_ValueChanged(object sender, EventArgs e)
        {
            if (suspend || suspendMax)
                return;
            // Same clamp from the other side: with min at 5, entering 3 here raises max back to 5.
            if (nudMax.Value < nudMin.Value)
                nudMax.Value = nudMin.Value;
            OnOptionChanged();
        }

        private void OptionStripMinMax_Resize(object sender, EventArgs e)
        {
            SuspendLayout();
            // The value named labelWidth sizes each box: with NudWidth 100 it is (100 - 3) / 2 =
            // 48, so on a 250-wide strip nudMax starts at 202, nudMin at 151 and the label gets
            // 148.
            int labelWidth = (nudWidth - 3) / 2;

            Size size = ClientSize;
            int width = size.Width;
            int height = nudMax.PreferredHeight;

            // The strip's height follows the preferred height of nudMax, so boxes and label share
            // one row height.
            Height = height;

            nudMax.Location = new System.Drawing.Point(width - labelWidth, 0);
            nudMax.Height = height;
            nudMax.Width = labelWidth;

            nudMin.Location = new System.Drawing.Point(width - 2 * labelWidth - 3, 0);
            nudMin.Height = height;
            nudMin.Width = labelWidth;

            label.Location = System.Drawing.Point.Empty;
            label.Height = height;
            label.Width = nudMin.Left - 3;
            ResumeLayout();
        }

        private void OnOptionChanged()
        {
            // Copying the delegate first keeps a handler removed between the null check and the
            // call from causing a null invocation.
            EventHandler handler = OptionChanged;
            if (handler != null) handler(this, EventArgs.Empty);
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                toolTip.RemoveAll();
                nudMin.CleanControl();
                nudMax.CleanControl();
            }
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            label = new Label();
            nudMin = new FancyNud();
            nudMax = new FancyNud();
            toolTip = new ToolTip(components);
            ((ISupportInitialize) nudMin).BeginInit();
            ((ISupportInitialize) nudMax).BeginInit();
            SuspendLayout();
            // 
            // label
            // 
            label.AutoSize = true;
            label.Location = new System.Drawing.Point(0, 3);
            label.Name = "label";
            label.Size = new Size(111, 15);
            label.TabIndex = 5;
            label.Text = "OptionStripMinMax";
            // 
            // nudMin
            // 
            nudMin.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 204);
            nudMin.Location = new System.Drawing.Point(136, 0);
            nudMin.Name = "nudMin";
            nudMin.Size = new Size(55, 23);
            nudMin.TabIndex = 3;
            nudMin.ValueChanged += nudMin_ValueChanged;
            // 
            // nudMax
            // 
            nudMax.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 204);
            nudMax.Location = new System.Drawing.Point(194, 0);
            nudMax.Name = "nudMax";
            nudMax.Size = new Size(55, 23);
            nudMax.TabIndex = 4;
            nudMax.ValueChanged += nudMax_ValueChanged;
            // 
            // OptionStripMinMax
            // 
            AutoScaleMode = AutoScaleMode.Inherit;
            Controls.Add(label);
            Controls.Add(nudMin);
            Controls.Add(nudMax);
            Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 204);
            Name = "OptionStripMinMax";
            Size = new Size(250, 23);
            Resize += OptionStripMinMax_Resize;
            ((ISupportInitialize) nudMin).EndInit();
            ((ISupportInitialize) nudMax).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
