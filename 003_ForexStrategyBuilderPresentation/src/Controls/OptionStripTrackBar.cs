/*
 * Combines a check box, a track bar and a value label into an option strip that maps the bar's
 * integer positions onto a double range. SetTrackBar sets the range and the label format, Value
 * moves the thumb to a given double, and user scrolling maps the thumb back to a double. The bar
 * and label stay disabled until the box is ticked. Scrolling and ticking raise OptionChanged, but
 * setting Value doesn't.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ForexStrategyBuilder.Presentation.Interfaces;
using ForexStrategyBuilder.Presentation.Utilis;

namespace ForexStrategyBuilder.Presentation.Controls
{
    public class OptionStripTrackBar : UserControl, IOptionStrip
    {
        /// <summary>
        /// Format string built by SetTrackBar: for example, 2 decimal points gives "F2", so 1.5
        /// shows as "1.50".
        /// </summary>
        private string decimalPoints = string.Empty;
        private double max;
        private double min;
        private double track;

        private IContainer components = null;
        private TrackBar trackBar;
        private Label lblOptionValue;
        private CheckBox cbxOption;

        public OptionStripTrackBar()
        {
            InitializeComponent();

            lblOptionValue.Enabled = false;
            trackBar.Enabled = false;
            lblOptionValue.Height = DpiHelper.FixHeight(15);
        }

        public double Value
        {
            get { return track; }
            set
            {
                track = value;
                TrackToTrackBar();
            }
        }

        public bool OptionChecked
        {
            get { return cbxOption.Checked; }
            set { cbxOption.Checked = value; }
        }

        public string OptionText
        {
            get { return cbxOption.Text; }
            set { cbxOption.Text = value; }
        }

        public object OptionTag { get; set; }

        public bool HideOption { get; set; }

        public event EventHandler OptionChanged;

        /// <summary>
        /// Recomputes the value from the thumb's current position under the new range, which
        /// overwrites any earlier Value, so set Value after this call.
        /// </summary>
        public void SetTrackBar(double min, double max, int decimalPoints)
        {
            this.min = min;
            this.max = max;
            this.decimalPoints = "F" + decimalPoints;

            TrackBarToTrack();
        }

        private void OnOptionChanged()
        {
            if (OptionChanged != null) OptionChanged(this, EventArgs.Empty);
        }

        private void trackBar_Scroll(object sender, EventArgs e)
        {
            TrackBarToTrack();
            OnOptionChanged();
        }

        private void TrackBarToTrack()
        {
            // Turns the position into a fraction of the span, with the bar's Minimum left at 0 and
            // Maximum at 50. Example: thumb 25 in range 1..3 gives 0.5, so the value is 2.
            var perCent = trackBar.Value/(double) (trackBar.Maximum - trackBar.Minimum);
            track = perCent*(max - min) + min;
            lblOptionValue.Text = track.ToString(decimalPoints);
        }

        private void TrackToTrackBar()
        {
            // Inverse mapping: value 2.5 in range 1..3 gives 0.75, and 50 × 0.75 = 37.5 rounds to
            // 38. A value outside the range lands past the bar's limits, so it is clamped below.
            var perCent = (track - min)/(max - min);
            var intTrack = (int) Math.Round((trackBar.Maximum - trackBar.Minimum)*perCent + trackBar.Minimum);

            if (intTrack > trackBar.Maximum)
                trackBar.Value = trackBar.Maximum;
            else if (intTrack < trackBar.Minimum)
                trackBar.Value = trackBar.Minimum;
            else
                trackBar.Value = intTrack;

            lblOptionValue.Text = track.ToString(decimalPoints);
        }

        /// <summary>
        /// Unticking disables the bar and label but keeps the last value.
        /// </summary>
        private void cbxOption_CheckedChanged(object sender, EventArgs e)
        {
            trackBar.Enabled = cbxOption.Checked;
            lblOptionValue.Enabled = cbxOption.Checked;
            OnOptionChanged();
        }

        bool IOptionStrip.Enabled
        {
            get { return Enabled; }
            set { Enabled = value; }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.trackBar = new System.Windows.Forms.TrackBar();
            this.lblOptionValue = new System.Windows.Forms.Label();
            this.cbxOption = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar)).BeginInit();
            this.SuspendLayout();
            // 
            // trackBar
            // 
            this.trackBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right)));
            this.trackBar.Location = new System.Drawing.Point(3, 25);
            this.trackBar.Maximum = 50;
            this.trackBar.Name = "trackBar";
            this.trackBar.Size = new System.Drawing.Size(316, 56);
            this.trackBar.TabIndex = 1;
            this.trackBar.Scroll += new System.EventHandler(this.trackBar_Scroll);
            // 
            // lblOptionValue
            // 
            this.lblOptionValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblOptionValue.Location = new System.Drawing.Point(248, 0);
            this.lblOptionValue.Name = "lblOptionValue";
            this.lblOptionValue.Size = new System.Drawing.Size(71, 15);
            this.lblOptionValue.TabIndex = 0;
            this.lblOptionValue.Text = "value";
            // 
            // cbxOption
            // 
            this.cbxOption.AutoSize = true;
            this.cbxOption.Location = new System.Drawing.Point(10, 0);
            this.cbxOption.Name = "cbxOption";
            this.cbxOption.Size = new System.Drawing.Size(100, 24);
            this.cbxOption.TabIndex = 2;
            this.cbxOption.Text = "cbxOption";
            this.cbxOption.UseVisualStyleBackColor = true;
            this.cbxOption.CheckedChanged += new System.EventHandler(this.cbxOption_CheckedChanged);
            // 
            // OptionStripTrackBar
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.cbxOption);
            this.Controls.Add(this.trackBar);
            this.Controls.Add(this.lblOptionValue);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Name = "OptionStripTrackBar";
            this.Size = new System.Drawing.Size(322, 74);
            ((System.ComponentModel.ISupportInitialize)(this.trackBar)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
