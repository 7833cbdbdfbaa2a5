/*
 * A horizontal strip holding a Start/Stop toggle button, a progress bar and three count labels for
 * calculated, collected and shown items. Callers push figures in through the Update methods and
 * listen to StartStopClick; a click flips StartStopStatus, restyles the button, and only then
 * raises the event with the new status. Colors and captions live in plain fields that are read
 * when the button is restyled or a label is updated, so changing them takes effect on the next
 * status change or update call. StartStopError ties the error icon to the button's enabled state.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ForexStrategyBuilder.Presentation.Enums;
using ForexStrategyBuilder.Presentation.Events;
using ForexStrategyBuilder.Presentation.Properties;

namespace ForexStrategyBuilder.Presentation.Controls
{
    public sealed class ControlStrip : UserControl
    {
        #region Properties

        /// <summary>
        /// Back color.
        /// </summary>
        [DefaultValue("#696969")]
        [Description("Back color of control.")]
        [Category("Appearance")]
        public override Color BackColor
        {
            // The value lives only in backColor; the base control's BackColor is not read or
            // written here, and InitializeComponent's assignment of ControlDarkDark replaces the
            // #696969 stored by SetDefaultValues.
            get { return backColor; }
            set { backColor = value; }
        }
        private Color backColor;

        /// <summary>
        /// Fore color.
        /// </summary>
        [DefaultValue("#FFFFFF")]
        [Description("Fore color of control.")]
        [Category("Appearance")]
        public override Color ForeColor
        {
            get { return foreColor; }
            set { foreColor = value; }
        }
        private Color foreColor;

        /// <summary>
        /// Start back color.
        /// </summary>
        [DefaultValue("#90EE90")]
        [Description("StartStop button Start back color.")]
        [Category("Appearance")]
        public Color StartBackColor
        {
            get { return startBackColor; }
            set { startBackColor = value; }
        }
        private Color startBackColor;

        /// <summary>
        /// Stop back color.
        /// </summary>
        [DefaultValue("#FF4500")]
        [Description("StartStop button Stop back color.")]
        [Category("Appearance")]
        public Color StopBackColor
        {
            get { return stopBackColor; }
            set { stopBackColor = value; }
        }
        private Color stopBackColor;

        /// <summary>
        /// Start fore color.
        /// </summary>
        [DefaultValue("#000000")]
        [Description("StartStop button Start fore color.")]
        [Category("Appearance")]
        public Color StartForeColor
        {
            get { return startForeColor; }
            set { startForeColor = value; }
        }
        private Color startForeColor;

        /// <summary>
        /// Stop fore color.
        /// </summary>
        [DefaultValue("#000000")]
        [Description("StartStop button Stop fore color.")]
        [Category("Appearance")]
        public Color StopForeColor
        {
            get { return stopForeColor; }
            set { stopForeColor = value; }
        }
        private Color stopForeColor;

        /// <summary>
        /// Start text.
        /// </summary>
        [DefaultValue("Start")]
        [Description("StartStop burron Start text.")]
        [Category("Design")]
        public string StartText
        {
            get { return startText; }
            set { startText = value; }
        }
        private string startText;

        /// <summary>
        /// Stop text.
        /// </summary>
        [DefaultValue("Stop")]
        [Description("StartStop burron Stop text.")]
        [Category("Design")]
        public string StopText
        {
            get { return stopText; }
            set { stopText = value; }
        }
        private string stopText;

        /// <summary>
        /// Calculations text.
        /// </summary>
        [DefaultValue("Calculated")]
        [Description("Label Calculations text.")]
        [Category("Design")]
        public string CalculationsText
        {
            get { return calculationsText; }
            set { calculationsText = value; }
        }
        private string calculationsText;

        /// <summary>
        /// Collected text.
        /// </summary>
        [DefaultValue("Collected")]
        [Description("Label Collected text.")]
        [Category("Design")]
        public string CollectedText
        {
            get { return collectedText; }
            set { collectedText = value; }
        }
        private string collectedText;

        /// <summary>
        /// Shown text.
        /// </summary>
        [DefaultValue("Shown")]
        [Description("Label Shown text.")]
        [Category("Design")]
        public string ShownText
        {
            get { return shownText; }
            set { shownText = value; }
        }
        private string shownText;

        /// <summary>
        /// Is Collected visible.
        /// </summary>
        [DefaultValue("true")]
        [Description("Is Collected visible.")]
        [Category("Design")]
        public bool CollectedVisible
        {
            // Goes straight to the label, so unlike the caption properties it can only be used
            // once InitializeComponent has created lblCollected; ShownVisible works the same way.
            get { return lblCollected.Visible; }
            set { lblCollected.Visible = value; }
        }

        /// <summary>
        /// Is Shown visible.
        /// </summary>
        [DefaultValue("true")]
        [Description("Is Shown visible.")]
        [Category("Design")]
        public bool ShownVisible
        {
            get { return lblShown.Visible; }
            set { lblShown.Visible = value; }
        }

        /// <summary>
        /// The error message shown on StartStop button.
        /// </summary>
        public string StartStopError
        {
            set
            {
                // A non-empty message shows the error icon beside the button and disables it; null
                // or empty enables it again, so an empty string clears the error.
                errorProvider.SetError(btnStartStop, value);
                btnStartStop.Enabled = string.IsNullOrEmpty(value);
            }
        }

        /// <summary>
        /// Gets and sets the StartStop button Status.
        /// </summary>
        public StartStopStatus StartStopStatus
        {
            get { return startStopStatus; }
            set
            {
                startStopStatus = value;
                // The button shows the action a click would start: while stopped it reads
                // StartText with the run arrow, and any other status shows StopText with the stop
                // image. Colors and texts are read at this moment, so later changes to them apply
                // only on the next assignment.
                if (startStopStatus == StartStopStatus.Stop)
                {
                    btnStartStop.Text = StartText;
                    btnStartStop.BackColor = StartBackColor;
                    btnStartStop.ForeColor = StartForeColor;
                    btnStartStop.Image = Resources.arrow_run;

                }
                else
                {
                    btnStartStop.Text = StopText;
                    btnStartStop.BackColor = StopBackColor;
                    btnStartStop.ForeColor = StopForeColor;
                    btnStartStop.Image = Resources.stop;
                }
            }
        }
        private StartStopStatus startStopStatus;

        /// <summary>
        /// Sets the enabled property of the StartStop button.
        /// </summary>
        public void StartStopEnabled(bool enabled)
        {
            // Sets Enabled directly; a later StartStopError assignment overrides it.
            btnStartStop.Enabled = enabled;
        }
        #endregion // Properties


        #region Constructors

        /// <summary>
        /// Default contructor.
        /// </summary>
        public ControlStrip()
        {
            // Defaults go into plain fields first so the status and Update calls below can read
            // captions and colors; those calls and the Visible setters touch child controls and so
            // must follow InitializeComponent.
            SetDefaultValues();
            InitializeComponent();

            // Forces the stopped appearance and replaces the designer's sample label texts, e.g.
            // lblCalculations becomes "Calculated: 0".
            StartStopStatus = StartStopStatus.Stop;
            UpdateProgress(0);
            UpdateCalculations(0);
            UpdateStrategies(0);
            UpdateCollected(0);

            // Leaves a 10-pixel gap between the button and either provider's error icon.
            errorProvider.SetIconPadding(btnStartStop, 10);
            errorProviderPro.SetIconPadding(btnStartStop, 10);

            ShownVisible = true;
            CollectedVisible = true;
        }

        /// <summary>
        /// Sets the default color values of the control.
        /// </summary>
        private void SetDefaultValues()
        {
            BackColor = ColorTranslator.FromHtml("#696969");
            ForeColor = ColorTranslator.FromHtml("#FFFFFF");
            StartBackColor = ColorTranslator.FromHtml("#90EE90");
            StopBackColor = ColorTranslator.FromHtml("#FF4500");
            StartForeColor = ColorTranslator.FromHtml("#000000");
            StopForeColor = ColorTranslator.FromHtml("#000000");

            StartText = "Start";
            StopText = "Stop";

            CalculationsText = "Calculated";
            CollectedText = "Collected";
            ShownText = "Shown";
        }
        #endregion // Constructors


        #region Methods

        public void UpdateProgress(int progress)
        {
            // ProgressBar.Value throws ArgumentOutOfRangeException outside Minimum..Maximum, which
            // stay at the default 0 to 100 here, so progress must lie in that range.
            progressBar.Value = progress;
        }

        public void UpdateCalculations(int count)
        {
            // Caption, colon and count, e.g. UpdateCalculations(1024) shows "Calculated: 1024";
            // the caption is read on every call.
            lblCalculations.Text = CalculationsText + ": " + count;
        }

        public void UpdateCollected(int count)
        {
            lblCollected.Text = CollectedText + ": " + count;
        }

        public void UpdateStrategies(int count)
        {
            lblShown.Text = ShownText + ": " + count;
        }
        #endregion // Methods
        

        #region Events

        /// <summary>
        /// Raised when the StartStop button has to be supplied with a new status.
        /// </summary>
        public event EventHandler<StartStopClickedEventArgs> StartStopClick;

        /// <summary>
        /// Toggles the status and raises StartStopClick.
        /// </summary>
        private void btnStartStop_Click(object sender, EventArgs e)
        {
            // Toggles before raising, so the event carries the status just entered: a click while
            // stopped switches to Start and reports Start.
            StartStopStatus = startStopStatus == StartStopStatus.Stop ? StartStopStatus.Start : StartStopStatus.Stop;

            OnStartStopClick(new StartStopClickedEventArgs(StartStopStatus));
        }

        /// <summary>
        /// An event request for new Status.
        /// </summary>
        private void OnStartStopClick(StartStopClickedEventArgs startStopClickedEventArgs)
        {
            // Copying the delegate to a local keeps a subscriber removed between the null check
            // and the call from causing a NullReferenceException.
            var handler = StartStopClick;
            if (handler != null)
                handler(this, startStopClickedEventArgs);
        }

        /// <summary>
        /// Adjusts the surrounding controls size.
        /// </summary>
        private void ControlStrip_Resize(object sender, EventArgs e)
        {
            // Mirrors the top margin at the bottom: with a client height of 30 and Top of 3, the
            // height becomes 30 - 6 = 24.
            btnStartStop.Height = ClientSize.Height - 2*btnStartStop.Top;
            progressBar.Height = ClientSize.Height - 2*progressBar.Top;
        }
        #endregion // Events


        #region Component Designer generated code

        private IContainer components;
        private Button btnStartStop;
        private Label lblCalculations;
        private ProgressBar progressBar;
        private ErrorProvider errorProvider;
        private Label lblShown;
        private Label lblCollected;
        private ErrorProvider errorProviderPro;

        protected override void Dispose(bool disposing)
        {
            // components owns both ErrorProviders, created with it; the child controls are
            // disposed by the base call.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: creates the children, places them left to right and wires the Click and
        /// Resize handlers; the label texts and button colors set here are replaced by the
        /// constructor calls that follow.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            var resources = new ComponentResourceManager(typeof(ControlStrip));
            btnStartStop = new Button();
            lblCalculations = new Label();
            progressBar = new ProgressBar();
            errorProvider = new ErrorProvider(components);
            lblShown = new Label();
            lblCollected = new Label();
            errorProviderPro = new ErrorProvider(components);
            ((ISupportInitialize)(errorProvider)).BeginInit();
            ((ISupportInitialize)(errorProviderPro)).BeginInit();
            SuspendLayout();
            // 
            // btnStartStop
            // 
            btnStartStop.BackColor = Color.LightGreen;
            btnStartStop.FlatAppearance.BorderSize = 0;
            btnStartStop.FlatStyle = FlatStyle.Flat;
            btnStartStop.ForeColor = SystemColors.ControlText;
            btnStartStop.ImageAlign = ContentAlignment.MiddleLeft;
            btnStartStop.Location = new Point(12, 3);
            btnStartStop.Name = "btnStartStop";
            btnStartStop.Size = new Size(90, 23);
            btnStartStop.TabIndex = 0;
            btnStartStop.Text = "Start";
            btnStartStop.UseVisualStyleBackColor = false;
            btnStartStop.Click += btnStartStop_Click;
            // 
            // lblCalculations
            // 
            lblCalculations.AutoSize = true;
            lblCalculations.ForeColor = SystemColors.ControlLight;
            lblCalculations.Location = new Point(435, 7);
            lblCalculations.Name = "lblCalculations";
            lblCalculations.Size = new Size(102, 15);
            lblCalculations.TabIndex = 3;
            lblCalculations.Text = "Calculations: 1024";
            // 
            // progressBar
            // 
            progressBar.Location = new Point(179, 3);
            progressBar.Name = "progressBar";
            progressBar.Size = new Size(237, 23);
            progressBar.TabIndex = 4;
            // 
            // errorProvider
            // 
            errorProvider.ContainerControl = this;
            errorProvider.Icon = ((Icon)(resources.GetObject("errorProvider.Icon")));
            // 
            // lblShown
            // 
            lblShown.AutoSize = true;
            lblShown.ForeColor = SystemColors.ControlLight;
            lblShown.Location = new Point(696, 7);
            lblShown.Name = "lblShown";
            lblShown.Size = new Size(61, 15);
            lblShown.TabIndex = 3;
            lblShown.Text = "Shown: 56";
            // 
            // lblCollected
            // 
            lblCollected.AutoSize = true;
            lblCollected.ForeColor = SystemColors.ControlLight;
            lblCollected.Location = new Point(570, 7);
            lblCollected.Name = "lblCollected";
            lblCollected.Size = new Size(81, 15);
            lblCollected.TabIndex = 5;
            lblCollected.Text = "Collected: 156";
            // 
            // errorProviderPro
            // 
            errorProviderPro.BlinkStyle = ErrorBlinkStyle.NeverBlink;
            errorProviderPro.ContainerControl = this;
            errorProviderPro.Icon = ((Icon)(resources.GetObject("errorProviderPro.Icon")));
            // 
            // ControlStrip
            // 
            AutoScaleMode = AutoScaleMode.Inherit;
            BackColor = SystemColors.ControlDarkDark;
            Controls.Add(lblCollected);
            Controls.Add(progressBar);
            Controls.Add(lblShown);
            Controls.Add(lblCalculations);
            Controls.Add(btnStartStop);
            Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            Name = "ControlStrip";
            Size = new Size(794, 30);
            Resize += ControlStrip_Resize;
            ((ISupportInitialize)(errorProvider)).EndInit();
            ((ISupportInitialize)(errorProviderPro)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
