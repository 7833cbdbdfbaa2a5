/*
 * Shows one optimizer parameter as a row of controls. A check box turns the parameter on or off.
 * Two labels show its initial and current value. Three numeric up-down boxes hold the lower bound,
 * upper bound and step. Toggling the check box enables or disables the three boxes and raises
 * OptionChanged. SetNewValue colors the current-value label green or red by the direction of
 * change, rewrites it with bracket marks at the bounds, and starts a timer whose tick restores the
 * label's look. The Nud properties move box settings in and out through NudDto objects, and Clone
 * copies the whole state into an OptimizerParameterDto.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Presentation.Entities;
using ForexStrategyBuilder.Presentation.Interfaces;

namespace ForexStrategyBuilder.Presentation.Controls
{
    /// <summary>
    /// The option that contains all elements needed to control an optimizer parameter
    /// </summary>
    public sealed class OptionStripOptimizerParameter : UserControl, IOptimizerOption, IOptimizerParameterStrip
    {
        /// <summary>
        /// Event that is triggered when the option is changed
        /// </summary>
        public event EventHandler OptionChanged;

        /// <summary>
        /// Current value of the parameter
        /// </summary>
        public double CurrentValue { get; set; }

        /// <summary>
        /// Minimum of the parameter
        /// </summary>
        public double Minimum { get; set; }

        /// <summary>
        /// Maximum of the parameter
        /// </summary>
        public double Maximum { get; set; }

        /// <summary>
        /// Initial value of the parameter
        /// </summary>
        public double InitialValue { get; set; }

        /// <summary>
        /// Number of decimal places
        /// </summary>
        public int Point { get; set; }

        /// <summary>
        /// Started by SetNewValue and stopped by its own Tick handler, so the green or red bold
        /// highlight on the value label lasts about 2000 ms.
        /// </summary>
        private readonly Timer timer = new Timer {Interval = 2000};
        
        public OptionStripOptimizerParameter()
        {
            InitializeComponent();
            // Hooked here rather than in InitializeComponent, and unhooked again in Dispose.
            timer.Tick += timer_Tick;
        }
        
        /// <summary>
        /// Optimization Parameter Type
        /// </summary>
        public OptimizerParameterType ParameterType { get; set; }

        /// <summary>
        /// Slot Number in the Strategy
        /// </summary>
        public int SlotNumber { get; set; }

        /// <summary>
        /// Option Text
        /// </summary>
        public string OptionText
        {
            get { return chbxParameter.Text; }
            set { chbxParameter.Text = value; }
        }

        /// <summary>
        /// Option Tag
        /// </summary>
        public object OptionTag { get; set; }

        /// <summary>
        /// Gets and sets the status of the option
        /// </summary>
        public bool OptionEnable
        {
            get { return chbxParameter.Enabled; }
            set
            {
                chbxParameter.Enabled = value;
                // The boxes stay usable only when the option is both enabled and checked, so
                // disabling the option locks them even while it is checked.
                EnableNuds(value && chbxParameter.Checked);
            }
        }

        /// <summary>
        /// Number of the parameter in the strategy layer (when more than one option for the strategy layer exists)
        /// </summary>
        public int NumParam { get; set; }

        /// <summary>
        /// Option Check State
        /// </summary>
        public bool OptionChecked
        {
            get { return chbxParameter.Checked; }
            set
            {
                chbxParameter.Checked = value;
                // Unlike OptionEnable, this ignores chbxParameter.Enabled. A change of Checked
                // also fires CheckedChanged, which calls EnableNuds again and raises
                // OptionChanged.
                EnableNuds(value);
            }
        }

        /// <summary>
        /// The text for the initial value
        /// </summary>
        public string InitialValueText
        {
            get { return lblInitial.Text; }
            set { lblInitial.Text = value; }
        }

        /// <summary>
        /// The text for the current value
        /// </summary>
        public string CurrentValueText
        {
            get { return lblValue.Text; }
            set { lblValue.Text = value; }
        }

        /// <summary>
        /// Object with the minimum properties of the parameter
        /// </summary>
        public NudDto NudMinimum
        {
            // Each get builds a fresh snapshot, so editing the returned object does not touch the
            // box until it is assigned back.
            get { return new NudDto { Minimum = nudMin.Minimum, Maximum = nudMin.Maximum, Value = nudMin.Value, DecimalPlaces = nudMin.DecimalPlaces, Increment = nudMin.Increment }; }

            set
            {
                // Inside BeginInit/EndInit the NumericUpDown defers range checks on Value, so
                // Minimum, Maximum and Value can be set in this order without Value being clamped
                // against stale limits partway through.
                nudMin.BeginInit();
                nudMin.Minimum = value.Minimum;
                nudMin.Maximum = value.Maximum;
                nudMin.Value = value.Value;
                nudMin.DecimalPlaces = value.DecimalPlaces;
                nudMin.Increment = value.Increment;
                nudMin.EndInit();

                // The tooltip shows the allowed range of the box, not its current value.
                toolTip.SetToolTip(nudMin, string.Format("Minimum: {0}, Maximum: {1}", value.Minimum, value.Maximum));
            }
        }

        /// <summary>
        /// Object with the maximum properties of the parameter
        /// </summary>
        public NudDto NudMaximum
        {
            get { return new NudDto { Minimum = nudMax.Minimum, Maximum = nudMax.Maximum, Value = nudMax.Value, DecimalPlaces = nudMax.DecimalPlaces, Increment = nudMax.Increment }; }

            set
            {
                // Same deferred validation as NudMinimum, applied to the upper-bound box.
                nudMax.BeginInit();
                nudMax.Minimum = value.Minimum;
                nudMax.Maximum = value.Maximum;
                nudMax.Value = value.Value;
                nudMax.DecimalPlaces = value.DecimalPlaces;
                nudMax.Increment = value.Increment;
                nudMax.EndInit();

                toolTip.SetToolTip(nudMax, string.Format("Minimum: {0}, Maximum: {1}", value.Minimum, value.Maximum));
            }
        }

        /// <summary>
        /// Object with the step properties of the parameter
        /// </summary>
        public NudDto NudStep
        {
            get { return new NudDto { Minimum = nudStep.Minimum, Maximum = nudStep.Maximum, Value = nudStep.Value, DecimalPlaces = nudStep.DecimalPlaces, Increment = nudStep.Increment }; }

            set
            {
                // Same deferred validation as NudMinimum, applied to the step box.
                nudStep.BeginInit();
                nudStep.Minimum = value.Minimum;
                nudStep.Maximum = value.Maximum;
                nudStep.Value = value.Value;
                nudStep.DecimalPlaces = value.DecimalPlaces;
                nudStep.Increment = value.Increment;
                nudStep.EndInit();

                toolTip.SetToolTip(nudStep, string.Format("Minimum: {0}, Maximum: {1}", value.Minimum, value.Maximum));
            }
        }

        /// <summary>
        /// Clones the option
        /// </summary>
        public IOptimizerOption Clone()
        {
            // The check box text fills both ParameterName and OptionText, and its checked state
            // fills both ParameterCheck and OptionChecked. Label texts are copied as currently
            // displayed.
            return new OptimizerParameterDto
                       {
                           ParameterType = ParameterType,
                           SlotNumber = SlotNumber,
                           ParameterName = OptionText,
                           ParameterCheck = OptionChecked,

                           OptionChecked = OptionChecked,
                           OptionText = OptionText,
                           OptionTag = OptionTag,
                           Point = Point,
                           InitialValue = InitialValue,
                           InitialValueText = InitialValueText,
                           CurrentValue = CurrentValue,
                           CurrentValueText = CurrentValueText,
                           Minimum = Minimum,
                           Maximum = Maximum,
                           NudMaximum = NudMaximum.Clone(),
                           NudMinimum = NudMinimum.Clone(),
                           NudStep = NudStep.Clone(),
                           NumParam = NumParam
                       };
        }

        /// <summary>
        /// Set a new value
        /// </summary>
        public void SetNewValue(double value)
        {
            // An equal value changes neither color nor font, so a highlight from an earlier change
            // remains until the timer fires.
            if (value > CurrentValue)
            {
                lblValue.ForeColor = Color.Green;
                lblValue.Font = new Font(Font.FontFamily, Font.Size, FontStyle.Bold);
            }

            if (value < CurrentValue)
            {
                lblValue.ForeColor = Color.Red;
                lblValue.Font = new Font(Font.FontFamily, Font.Size, FontStyle.Bold);
            }

            CurrentValue = value;
            // The bounds passed are the current values of the min and max boxes plus the
            // parameter's own Minimum and Maximum. The previous label text lets GetNumberText skip
            // the bracket checks when the text is unchanged.
            CurrentValueText = GetNumberText(value, Point, CurrentValueText,
                                             Convert.ToDouble(NudMinimum.Value),
                                             Convert.ToDouble(NudMaximum.Value),
                                             Minimum, Maximum);
            // Lets timer_Tick reset the highlight after the interval.
            timer.Start();
        }

        /// <summary>
        /// Triggers the OptionChanged event
        /// </summary>
        private void OnOptionChanged()
        {
            // The handler is copied to a local first, so a handler removed between the null check
            // and the call cannot cause a null reference.
            var oc = OptionChanged;
            if (oc != null)
                oc(this, EventArgs.Empty);
        }

        /// <summary>
        /// Layout
        /// </summary>
        private void OptionStripOptimizerParameter_Resize(object sender, EventArgs e)
        {
            int width = Width;
            int height = Height;

            // The width minus 35 px is split into eight units. The check box takes three units,
            // each label one, and each up-down box one unit plus 5 px, with 10 px gaps between
            // boxes. At the default width of 535, the unit is (535-35)/8 = 62. The labels start at
            // 191 and 253, the boxes at 315, 387 and 459, and the step box ends at 526.
            int elementWidth = (width - 35)/8;
            int lblInitStart = 5 + 3*elementWidth - 5 + 5;
            int lblValueStart = lblInitStart + elementWidth - 5 + 5;

            int nudMinStart = lblValueStart + elementWidth - 5 + 5;
            int nudMaxStart = nudMinStart + elementWidth + 5 + 5;
            int nudStepStart = nudMaxStart + elementWidth + 5 + 5;

            chbxParameter.Size = new Size(3*elementWidth - 5, height);
            chbxParameter.Location = new Point(5, 0);

            lblInitial.Size = new Size(elementWidth - 5, height);
            lblInitial.Location = new Point(lblInitStart, 4);

            lblValue.Size = new Size(elementWidth - 5, height);
            lblValue.Location = new Point(lblValueStart, 4);

            nudMin.Width = elementWidth + 5;
            nudMin.Location = new Point(nudMinStart, 0);

            nudMax.Width = elementWidth + 5;
            nudMax.Location = new Point(nudMaxStart, 0);

            nudStep.Width = elementWidth + 5;
            nudStep.Location = new Point(nudStepStart, 0);
        }

        private void chbxParameter_CheckedChanged(object sender, EventArgs e)
        {
            EnableNuds(chbxParameter.Checked);
            OnOptionChanged();
        }

        /// <summary>
        /// Prevents the user to change the parameters when the checker is off
        /// </summary>
        private void EnableNuds(bool enable)
        {
            // Only the three boxes are switched; the check box itself stays as it is.
            nudMin.Enabled = enable;
            nudMax.Enabled = enable;
            nudStep.Enabled = enable;
        }

        /// <summary>
        /// Gets a text representation of a number
        /// </summary>
        private string GetNumberText(double val, int point, string prevValue,
                                     double nudMin, double nudMax, double minimum, double maximum)
        {
            // This is the tolerance for treating two doubles as equal when matching the value
            // against a bound.
            const double defErr = 0.000001d;

            // The number is formatted with Point decimals, e.g. point 2 and val 1.5 give "1.50".
            string newText = string.Format("{0:F" + point + "}", val);
            // This returns early only when the previous text equals the bare number, so a
            // bracketed earlier text never matches and the brackets are recomputed.
            if (prevValue == newText)
                return newText;

            // One "[" is added for each lower bound matched. A value equal to both the min box and
            // Minimum gives "[[1.50", and the closing side works the same way with "]".
            if (Math.Abs(val - nudMin) < defErr)
                newText = "[" + newText;

            if (Math.Abs(val - minimum) < defErr)
                newText = "[" + newText;

            if (Math.Abs(val - nudMax) < defErr)
                newText += "]";

            if (Math.Abs(val - maximum) < defErr)
                newText += "]";

            return newText;
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            // Restores the look by copying lblInitial's color and font rather than fixed values.
            lblValue.ForeColor = lblInitial.ForeColor;
            lblValue.Font = lblInitial.Font;
            timer.Stop();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The timer is not in components, so it is unhooked, stopped and disposed here by
                // hand.
                timer.Tick -= timer_Tick;
                timer.Stop();
                timer.Dispose();
            }

            // components owns the tooltip created in InitializeComponent.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        #region Components

        private CheckBox chbxParameter;
        private Label lblInitial;
        private Label lblValue;
        private NumericUpDown nudMin;
        private NumericUpDown nudMax;
        private NumericUpDown nudStep;
        private ToolTip toolTip;

        #endregion

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.chbxParameter = new CheckBox();
            this.lblInitial = new Label();
            this.lblValue = new Label();
            this.nudMin = new NumericUpDown();
            this.nudMax = new NumericUpDown();
            this.nudStep = new NumericUpDown();
            this.toolTip = new ToolTip(this.components);
            ((ISupportInitialize)(this.nudMin)).BeginInit();
            ((ISupportInitialize)(this.nudMax)).BeginInit();
            ((ISupportInitialize)(this.nudStep)).BeginInit();
            this.SuspendLayout();
            // 
            // chbxParameter
            // 
            this.chbxParameter.Location = new Point(6, 2);
            this.chbxParameter.Name = "chbxParameter";
            this.chbxParameter.Size = new Size(120, 20);
            this.chbxParameter.TabIndex = 0;
            this.chbxParameter.Text = "Parameter name";
            this.chbxParameter.UseVisualStyleBackColor = true;
            this.chbxParameter.CheckedChanged += new EventHandler(this.chbxParameter_CheckedChanged);
            // 
            // lblInitial
            // 
            this.lblInitial.Location = new Point(155, 3);
            this.lblInitial.Name = "lblInitial";
            this.lblInitial.Size = new Size(36, 15);
            this.lblInitial.TabIndex = 1;
            this.lblInitial.Text = "Initial";
            // 
            // lblValue
            // 
            this.lblValue.Location = new Point(227, 3);
            this.lblValue.Name = "lblValue";
            this.lblValue.Size = new Size(40, 15);
            this.lblValue.TabIndex = 2;
            this.lblValue.Text = "Value";
            // 
            // nudMin
            // 
            this.nudMin.Location = new Point(292, 1);
            this.nudMin.Name = "nudMin";
            this.nudMin.Size = new Size(73, 23);
            this.nudMin.TabIndex = 3;
            // 
            // nudMax
            // 
            this.nudMax.Location = new Point(372, 1);
            this.nudMax.Name = "nudMax";
            this.nudMax.Size = new Size(73, 23);
            this.nudMax.TabIndex = 3;
            // 
            // nudStep
            // 
            this.nudStep.Location = new Point(453, 1);
            this.nudStep.Name = "nudStep";
            this.nudStep.Size = new Size(73, 23);
            this.nudStep.TabIndex = 3;
            // 
            // OptionStripOptimizerParameter
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.Controls.Add(this.nudStep);
            this.Controls.Add(this.nudMax);
            this.Controls.Add(this.nudMin);
            this.Controls.Add(this.lblValue);
            this.Controls.Add(this.lblInitial);
            this.Controls.Add(this.chbxParameter);
            this.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(204)));
            this.Margin = new Padding(0);
            this.Name = "OptionStripOptimizerParameter";
            this.Size = new Size(535, 27);
            this.Resize += new EventHandler(this.OptionStripOptimizerParameter_Resize);
            ((ISupportInitialize)(this.nudMin)).EndInit();
            ((ISupportInitialize)(this.nudMax)).EndInit();
            ((ISupportInitialize)(this.nudStep)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
