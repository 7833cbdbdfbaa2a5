/*
 * A WinForms page that serves as the passive view of a JForex data import. User actions go to an
 * IJForexPagePresenter, and the page exposes the directories, bar limit and weekend hours as
 * properties that the presenter reads and writes. The presenter is attached in ActivatePage
 * through SetView. From then on it drives the page: ImportStarted and ImportStopped lock and
 * unlock the inputs, and the progress and log methods move calls from other threads onto the UI
 * thread. The _isWorking flag links these, because btnStart_Click uses it to choose between
 * starting and stopping.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ForexStrategyBuilder.Presentation.Controls;
using ForexStrategyBuilder.Presentation.Interfaces;
using ForexStrategyBuilder.Presentation.Utilis;

namespace ForexStrategyBuilder.Presentation.Pages
{
    public sealed class JForexPage : BasePage, IJForexPage
    {
        /// <summary>
        /// Null when the page is built with the parameterless constructor; the other constructor
        /// rejects null.
        /// </summary>
        private readonly IJForexPagePresenter _presenter;
        /// <summary>
        /// Set by ImportStarted and cleared by ImportStopped; btnStart_Click reads it to decide
        /// whether the button means Import or Stop.
        /// </summary>
        private bool _isWorking;
        /// <summary>
        /// Starts false, so option edits reach the presenter only after it is switched on; turning
        /// it off before assigning through the setters keeps those assignments from being reported.
        /// </summary>
        private bool _isReportChanges;
        private bool _isDpiFixed;

        /// <summary>
        /// Only builds the controls; _presenter stays null, so ActivatePage and the event handlers
        /// need the presenter constructor.
        /// </summary>
        public JForexPage()
        {
            InitializeComponent();
        }

        public JForexPage(IJForexPagePresenter presenter)
            : this()
        {
            if (presenter == null)
                throw new ArgumentNullException("presenter");

            _presenter = presenter;
            PageName = "JForex Import";
            RegionName = "History Center";
        }

        /// <summary>
        /// The getter is private: only the page's own change handler reads the flag.
        /// </summary>
        public bool IsReportChanges
        {
            private get
            {
                return _isReportChanges;
            }
            set
            {
                _isReportChanges = value;
            }
        }

        public string InputDir
        {
            get
            {
                return tbxInputDir.Text;
            }
            set
            {
                tbxInputDir.Text = value;
            }
        }

        public string OutputDir
        {
            get
            {
                return tbxOutputDir.Text;
            }
            set
            {
                tbxOutputDir.Text = value;
            }
        }

        /// <summary>
        /// The setter goes through NumericUpDown, so values outside 100 to 1,000,000 throw
        /// ArgumentOutOfRangeException instead of being clamped.
        /// </summary>
        public int MaxNumberOfBars
        {
            get
            {
                return (int)nudMaxBars.Value;
            }
            set
            {
                nudMaxBars.Value = value;
            }
        }

        /// <summary>
        /// Accepts 0 to 24 (default minimum 0, maximum 24); the default is 21.
        /// </summary>
        public int FridayCloseHour
        {
            get
            {
                return (int)nudFridayClose.Value;
            }
            set
            {
                nudFridayClose.Value = value;
            }
        }

        public int SundayOpenHour
        {
            get
            {
                return (int)nudSundayOpen.Value;
            }
            set
            {
                nudSundayOpen.Value = value;
            }
        }

        /// <summary>
        /// BeginInvoke queues the call and returns at once, so a worker thread does not wait;
        /// ProgressBar throws on values outside its default 0 to 100 range.
        /// </summary>
        public void SetCurrentProgress(int progress)
        {
            if (progressBarCurrent.InvokeRequired)
            {
                progressBarCurrent.BeginInvoke(new Action<int>(SetCurrentProgress), progress);
                return;
            }

            progressBarCurrent.Value = progress;
        }

        public void SetTotalProgress(int progress)
        {
            if (progressBarTotal.InvokeRequired)
            {
                progressBarTotal.BeginInvoke(new Action<int>(SetTotalProgress), progress);
                return;
            }

            progressBarTotal.Value = progress;
        }

        /// <summary>
        /// Uses the synchronous Invoke, so a calling worker thread waits until the line has been
        /// appended.
        /// </summary>
        public void AppendLogMessage(string text)
        {
            if (tbxOutput.InvokeRequired)
            {
                tbxOutput.Invoke(new Action<string>(AppendLogMessage), new object[] { text });
                return;
            }

            tbxOutput.AppendText(text + Environment.NewLine);
        }

        /// <summary>
        /// Touches controls directly with no InvokeRequired check, so it must be called on the UI
        /// thread; it also disables the container's side bar.
        /// </summary>
        public void ImportStarted()
        {
            _isWorking = true;
            tbxInputDir.Enabled = false;
            tbxOutputDir.Enabled = false;
            nudFridayClose.Enabled = false;
            nudSundayOpen.Enabled = false;
            nudMaxBars.Enabled = false;
            btnBrowseInput.Enabled = false;
            btnBrowseOutput.Enabled = false;
            btnStart.Text = "Stop";
            ((IContainerPage)ContainerPage).SetSideBarEnabled(false);
        }

        public void ImportStopped()
        {
            tbxInputDir.Enabled = true;
            tbxOutputDir.Enabled = true;
            btnBrowseInput.Enabled = true;
            btnBrowseOutput.Enabled = true;
            nudMaxBars.Enabled = true;
            nudFridayClose.Enabled = true;
            nudSundayOpen.Enabled = true;
            btnStart.Text = "Import";
            ((IContainerPage)ContainerPage).SetSideBarEnabled(true);
            // The flag is cleared only after every control is enabled again.
            _isWorking = false;
        }

        public void ClearOutput()
        {
            tbxOutput.Text = string.Empty;
        }

        protected override void SetTheme()
        {
            base.SetTheme();
            groupSeparator1.ForeColor = Theme.SeparatorForeColor;
            groupSeparator1.BackColor = Theme.PageBack;

            groupSeparator2.ForeColor = Theme.SeparatorForeColor;
            groupSeparator2.BackColor = Theme.PageBack;

            tbxOutput.BackColor = Theme.PageBack;
            tbxOutput.ForeColor = Theme.PageFore;
        }

        public override void ActivatePage(object pageDto)
        {
            // Runs on every activation, so a theme change takes effect the next time the page is
            // shown.
            SetTheme();

            // The fixed pixel heights of the browse buttons are corrected for the screen DPI. This
            // runs only on the first activation.
            if (!_isDpiFixed)
            {
                btnBrowseInput.Height = DpiHelper.FixHeight(btnBrowseInput.Height);
                btnBrowseOutput.Height = DpiHelper.FixHeight(btnBrowseOutput.Height);
                _isDpiFixed = true;
            }

            // The presenter is attached last, after theming and DPI sizing.
            _presenter.SetView(this, pageDto);
        }

        #region View events

        private void JForexPage_Load(object sender, EventArgs e)
        {
            // The scroll bars appear when the page is smaller than the size GetWantedSize returns.
            AutoScrollMinSize = GetWantedSize(this);
            _presenter.View_Load();
        }

        /// <summary>
        /// The AutoScrollPosition getter returns negated offsets while its setter takes positive
        /// ones, so the other axis is negated back. Example: at offset (30,50) the getter gives
        /// (-30,-50), and a vertical scroll to 80 sets (30,80).
        /// </summary>
        private void JForexPage_Scroll(object sender, ScrollEventArgs e)
        {
            Point point;
            if (e.ScrollOrientation == ScrollOrientation.VerticalScroll)
            {
                point = AutoScrollPosition;
                AutoScrollPosition = new Point(-point.X, e.NewValue);
            }
            if (e.ScrollOrientation == ScrollOrientation.HorizontalScroll)
            {
                point = AutoScrollPosition;
                AutoScrollPosition = new Point(e.NewValue, -point.Y);
            }
        }

        private void JForexPage_Leave(object sender, EventArgs e)
        {
            _presenter.View_Leave();
        }

        private void JForexPage_Enter(object sender, EventArgs e)
        {
            _presenter.View_Enter();
        }

        public override void OnClosing()
        {
            _presenter.View_Closing();
        }

        private void JForexPage_Resize(object sender, EventArgs e)
        {
        }

        private void btnBrowseInput_Click(object sender, EventArgs e)
        {
            _presenter.BrowseInput(tbxInputDir.Text);
        }

        private void btnBrowseOutput_Click(object sender, EventArgs e)
        {
            _presenter.BrowseOutput(tbxOutputDir.Text);
        }

        private void btnStart_Click(object sender, EventArgs e)
        {
            if (_isWorking)
            {
                _presenter.StopImport();
                return;
            }

            _presenter.StartImport();
        }

        /// <summary>
        /// Both text boxes and all three numeric boxes share this handler, so any option edit
        /// raises View_OptionChanged.
        /// </summary>
        private void nudMaxBars_ValueChanged(object sender, EventArgs e)
        {
            if (IsReportChanges)
                _presenter.View_OptionChanged();
        }

        private void linkJForexHelp_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            _presenter.GoToJForexImportHelp();
        }

        #endregion View events

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The BeginInit/EndInit pairs let the Value defaults be applied after Maximum and Minimum.
        /// Any change event during construction finds IsReportChanges false and never reaches the
        /// still-null presenter.
        /// </summary>
        private void InitializeComponent()
        {
            label2 = new Label();
            tbxInputDir = new TextBox();
            btnBrowseInput = new Button();
            label3 = new Label();
            tbxOutputDir = new TextBox();
            btnBrowseOutput = new Button();
            label4 = new Label();
            nudFridayClose = new NumericUpDown();
            label5 = new Label();
            nudSundayOpen = new NumericUpDown();
            tbxOutput = new TextBox();
            groupSeparator1 = new GroupSeparator();
            groupSeparator2 = new GroupSeparator();
            btnStart = new Button();
            progressBarTotal = new ProgressBar();
            nudMaxBars = new NumericUpDown();
            label1 = new Label();
            progressBarCurrent = new ProgressBar();
            linkJForexHelp = new LinkLabel();
            ((ISupportInitialize)nudFridayClose).BeginInit();
            ((ISupportInitialize)nudSundayOpen).BeginInit();
            ((ISupportInitialize)nudMaxBars).BeginInit();
            SuspendLayout();
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new Point(17, 55);
            label2.Name = "label2";
            label2.Size = new Size(207, 15);
            label2.TabIndex = 1;
            label2.Text = "Input directory containing JForex files:";
            // 
            // tbxInputDir
            // 
            tbxInputDir.Location = new Point(20, 73);
            tbxInputDir.Name = "tbxInputDir";
            tbxInputDir.Size = new Size(260, 23);
            tbxInputDir.TabIndex = 101;
            tbxInputDir.TextChanged += nudMaxBars_ValueChanged;
            // 
            // btnBrowseInput
            // 
            btnBrowseInput.Location = new Point(286, 73);
            btnBrowseInput.Name = "btnBrowseInput";
            btnBrowseInput.Size = new Size(108, 24);
            btnBrowseInput.TabIndex = 102;
            btnBrowseInput.Text = "Browse...";
            btnBrowseInput.UseVisualStyleBackColor = true;
            btnBrowseInput.Click += btnBrowseInput_Click;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new Point(17, 113);
            label3.Name = "label3";
            label3.Size = new Size(258, 15);
            label3.TabIndex = 1;
            label3.Text = "Output directory where to place converted files:";
            // 
            // tbxOutputDir
            // 
            tbxOutputDir.Location = new Point(20, 131);
            tbxOutputDir.Name = "tbxOutputDir";
            tbxOutputDir.Size = new Size(260, 23);
            tbxOutputDir.TabIndex = 103;
            tbxOutputDir.TextChanged += nudMaxBars_ValueChanged;
            // 
            // btnBrowseOutput
            // 
            btnBrowseOutput.Location = new Point(286, 131);
            btnBrowseOutput.Name = "btnBrowseOutput";
            btnBrowseOutput.Size = new Size(108, 24);
            btnBrowseOutput.TabIndex = 104;
            btnBrowseOutput.Text = "Browse...";
            btnBrowseOutput.UseVisualStyleBackColor = true;
            btnBrowseOutput.Click += btnBrowseOutput_Click;
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new Point(17, 179);
            label4.Name = "label4";
            label4.Size = new Size(165, 15);
            label4.TabIndex = 4;
            label4.Text = "Market closing hour on Friday";
            // 
            // nudFridayClose
            // 
            nudFridayClose.Location = new Point(287, 177);
            nudFridayClose.Maximum = new decimal(new int[] { 24, 0, 0, 0 });
            nudFridayClose.Name = "nudFridayClose";
            nudFridayClose.Size = new Size(107, 23);
            nudFridayClose.TabIndex = 105;
            nudFridayClose.Value = new decimal(new int[] { 21, 0, 0, 0 });
            nudFridayClose.ValueChanged += nudMaxBars_ValueChanged;
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Location = new Point(17, 216);
            label5.Name = "label5";
            label5.Size = new Size(178, 15);
            label5.TabIndex = 4;
            label5.Text = "Market opening hour on Sunday";
            // 
            // nudSundayOpen
            // 
            nudSundayOpen.Location = new Point(287, 214);
            nudSundayOpen.Maximum = new decimal(new int[] { 24, 0, 0, 0 });
            nudSundayOpen.Name = "nudSundayOpen";
            nudSundayOpen.Size = new Size(107, 23);
            nudSundayOpen.TabIndex = 106;
            nudSundayOpen.Value = new decimal(new int[] { 21, 0, 0, 0 });
            nudSundayOpen.ValueChanged += nudMaxBars_ValueChanged;
            // 
            // tbxOutput
            // 
            tbxOutput.Location = new Point(414, 55);
            tbxOutput.Multiline = true;
            tbxOutput.Name = "tbxOutput";
            tbxOutput.ScrollBars = ScrollBars.Vertical;
            tbxOutput.Size = new Size(364, 312);
            tbxOutput.TabIndex = 201;
            tbxOutput.TabStop = false;
            // 
            // groupSeparator1
            // 
            groupSeparator1.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            groupSeparator1.ForeColor = Color.DodgerBlue;
            groupSeparator1.Location = new Point(20, 20);
            groupSeparator1.Name = "groupSeparator1";
            groupSeparator1.Size = new Size(375, 18);
            groupSeparator1.TabIndex = 7;
            groupSeparator1.TabStop = false;
            groupSeparator1.Text = "JForex Data Import";
            // 
            // groupSeparator2
            // 
            groupSeparator2.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            groupSeparator2.ForeColor = Color.DodgerBlue;
            groupSeparator2.Location = new Point(414, 20);
            groupSeparator2.Name = "groupSeparator2";
            groupSeparator2.Size = new Size(364, 18);
            groupSeparator2.TabIndex = 8;
            groupSeparator2.TabStop = false;
            groupSeparator2.Text = "Output Log";
            // 
            // btnStart
            // 
            btnStart.Location = new Point(20, 331);
            btnStart.Name = "btnStart";
            btnStart.Size = new Size(106, 36);
            btnStart.TabIndex = 108;
            btnStart.Text = "Import";
            btnStart.UseVisualStyleBackColor = true;
            btnStart.Click += btnStart_Click;
            // 
            // progressBarTotal
            // 
            progressBarTotal.Location = new Point(143, 350);
            progressBarTotal.Name = "progressBarTotal";
            progressBarTotal.Size = new Size(251, 17);
            progressBarTotal.TabIndex = 10;
            // 
            // nudMaxBars
            // 
            nudMaxBars.Location = new Point(287, 254);
            nudMaxBars.Maximum = new decimal(new int[] { 1000000, 0, 0, 0 });
            nudMaxBars.Minimum = new decimal(new int[] { 100, 0, 0, 0 });
            nudMaxBars.Name = "nudMaxBars";
            nudMaxBars.Size = new Size(107, 23);
            nudMaxBars.TabIndex = 107;
            nudMaxBars.Value = new decimal(new int[] { 50000, 0, 0, 0 });
            nudMaxBars.ValueChanged += nudMaxBars_ValueChanged;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(17, 256);
            label1.Name = "label1";
            label1.Size = new Size(198, 15);
            label1.TabIndex = 112;
            label1.Text = "Maximum number of bars to import";
            // 
            // progressBarCurrent
            // 
            progressBarCurrent.Location = new Point(143, 331);
            progressBarCurrent.Name = "progressBarCurrent";
            progressBarCurrent.Size = new Size(251, 17);
            progressBarCurrent.TabIndex = 115;
            // 
            // linkJForexHelp
            // 
            linkJForexHelp.AutoSize = true;
            linkJForexHelp.Location = new Point(17, 294);
            linkJForexHelp.Name = "linkJForexHelp";
            linkJForexHelp.Size = new Size(106, 15);
            linkJForexHelp.TabIndex = 202;
            linkJForexHelp.TabStop = true;
            linkJForexHelp.Text = "JForex Import Help";
            linkJForexHelp.LinkClicked += linkJForexHelp_LinkClicked;
            // 
            // JForexPage
            // 
            AutoScaleMode = AutoScaleMode.Inherit;
            AutoScroll = true;
            Controls.Add(linkJForexHelp);
            Controls.Add(progressBarCurrent);
            Controls.Add(nudMaxBars);
            Controls.Add(label1);
            Controls.Add(btnStart);
            Controls.Add(tbxInputDir);
            Controls.Add(tbxOutputDir);
            Controls.Add(progressBarTotal);
            Controls.Add(groupSeparator2);
            Controls.Add(groupSeparator1);
            Controls.Add(tbxOutput);
            Controls.Add(nudSundayOpen);
            Controls.Add(label5);
            Controls.Add(nudFridayClose);
            Controls.Add(label4);
            Controls.Add(btnBrowseOutput);
            Controls.Add(btnBrowseInput);
            Controls.Add(label3);
            Controls.Add(label2);
            Name = "JForexPage";
            Size = new Size(802, 399);
            Load += JForexPage_Load;
            Scroll += JForexPage_Scroll;
            Enter += JForexPage_Enter;
            Leave += JForexPage_Leave;
            Resize += JForexPage_Resize;
            ((ISupportInitialize)nudFridayClose).EndInit();
            ((ISupportInitialize)nudSundayOpen).EndInit();
            ((ISupportInitialize)nudMaxBars).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        private IContainer components;
        private Label label2;
        private TextBox tbxInputDir;
        private Button btnBrowseInput;
        private Label label3;
        private TextBox tbxOutputDir;
        private Button btnBrowseOutput;
        private Label label4;
        /// <summary>
        /// Its default of 21 matches nudSundayOpen's default.
        /// </summary>
        private NumericUpDown nudFridayClose;
        private Label label5;
        private NumericUpDown nudSundayOpen;
        private TextBox tbxOutput;
        private GroupSeparator groupSeparator1;
        private GroupSeparator groupSeparator2;
        private Button btnStart;
        private ProgressBar progressBarTotal;
        /// <summary>
        /// Its default of 50000 sits inside its 100 to 1,000,000 range.
        /// </summary>
        private NumericUpDown nudMaxBars;
        private Label label1;
        private ProgressBar progressBarCurrent;
        private LinkLabel linkJForexHelp;
    }
}
