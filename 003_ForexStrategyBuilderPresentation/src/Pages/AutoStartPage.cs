/*
 * Edits the auto start script. The page shows the script text and an auto-run check box, and it
 * forwards load, enter, leave and button clicks to its presenter. The presenter fills Script and
 * IsTraderAutoRun, and it switches IsReportChanges on when edits should flow back. After that,
 * leaving the script box asks the presenter to save, and toggling the check box reports the new
 * state.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ForexStrategyBuilder.Presentation.Controls;
using ForexStrategyBuilder.Presentation.Interfaces;

namespace ForexStrategyBuilder.Presentation.Pages
{
    /// <summary>
    /// Auto start page of the control panel: the script of strategies and connection ids that
    /// the trader opens and starts, one line each, such as "My Strategy" 3.
    /// </summary>
    public sealed class AutoStartPage : BasePage, IAutoStartPage
    {
        #region Constructors

        public AutoStartPage()
        {
            InitializeComponent();
        }

        public AutoStartPage(IAutoStartPresenter presenter) : this()
        {
            if (presenter == null)
            {
                throw new ArgumentNullException("presenter");
            }

            this.presenter = presenter;
            PageName = "Auto Start";
            RegionName = "Control Panel";
        }

        #endregion

        #region IAutoStartPage

        /// <summary>
        /// Only the presenter sets this value. It starts false, so edits made before it is switched
        /// on are not reported back. That includes the CheckedChanged event that assigning
        /// IsTraderAutoRun can raise.
        /// </summary>
        public bool IsReportChanges { private get; set; }

        public bool IsTraderAutoRun
        {
            get { return chbAutoRun.Checked; }
            set { chbAutoRun.Checked = value; }
        }

        public string Script
        {
            get { return tbxScript.Text; }
            set { tbxScript.Text = value; }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// The theme colors are applied first, then the page DTO is passed straight to the
        /// presenter together with this view.
        /// </summary>
        public override void ActivatePage(object pageDto)
        {
            SetTheme();
            presenter.SetView(this, pageDto);
        }

        public override void OnClosing()
        {
            presenter.View_Closing();
        }

        protected override void SetTheme()
        {
            base.SetTheme();

            groupSeparator.ForeColor = Theme.SeparatorForeColor;
            groupSeparator.BackColor = Theme.PageBack;
        }

        #endregion

        #region Event handling

        private void AutoStartPage_Load(object sender, EventArgs e)
        {
            presenter.View_Load();
        }

        private void AutoStartPage_Enter(object sender, EventArgs e)
        {
            presenter.View_Enter();
        }

        private void AutoStartPage_Leave(object sender, EventArgs e)
        {
            presenter.View_Leave();
        }

        private void btnPopulate_Click(object sender, EventArgs e)
        {
            presenter.View_PopulateClicked();
        }

        private void btnStart_Click(object sender, EventArgs e)
        {
            presenter.View_StartClicked();
        }

        /// <summary>
        /// The script is saved when the box loses focus, not on each keystroke, and only while
        /// changes are being reported.
        /// </summary>
        private void tbxScript_Leave(object sender, EventArgs e)
        {
            if (!IsReportChanges) return;

            presenter.SaveScript();
        }

        /// <summary>
        /// The new state is passed along, so the presenter does not have to read it back from the
        /// view.
        /// </summary>
        private void chbAutoRun_CheckedChanged(object sender, EventArgs e)
        {
            if (!IsReportChanges) return;

            presenter.AutoRunCheckedChanged(chbAutoRun.Checked);
        }

        #endregion

        #region Component Designer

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
            groupSeparator = new GroupSeparator();
            tbxScript = new TextBox();
            btnPopulate = new Button();
            btnStart = new Button();
            chbAutoRun = new CheckBox();
            SuspendLayout();
            // 
            // groupSeparator
            // 
            groupSeparator.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte) (204)));
            groupSeparator.Location = new Point(23, 23);
            groupSeparator.Name = "groupSeparator";
            groupSeparator.Size = new Size(700, 20);
            groupSeparator.TabStop = false;
            groupSeparator.Text = "Auto Start Script: \"Strategy name\" Connection ID";
            // 
            // btnPopulate
            // 
            btnPopulate.Location = new Point(23, 58);
            btnPopulate.Name = "btnPopulate";
            btnPopulate.Size = new Size(161, 34);
            btnPopulate.TabIndex = 0;
            btnPopulate.Text = "Populate Script";
            btnPopulate.UseVisualStyleBackColor = true;
            btnPopulate.Click += btnPopulate_Click;
            // 
            // btnStart
            // 
            btnStart.Location = new Point(206, 58);
            btnStart.Name = "btnStart";
            btnStart.Size = new Size(161, 34);
            btnStart.TabIndex = 1;
            btnStart.Text = "Run Script";
            btnStart.UseVisualStyleBackColor = true;
            btnStart.Click += btnStart_Click;
            // 
            // tbxScript
            // 
            tbxScript.Location = new Point(23, 98);
            tbxScript.Multiline = true;
            tbxScript.Name = "tbxScript";
            tbxScript.ScrollBars = ScrollBars.Both;
            tbxScript.Size = new Size(700, 200);
            tbxScript.TabIndex = 2;
            tbxScript.WordWrap = false;
            tbxScript.Leave += tbxScript_Leave;
            // 
            // chbAutoRun
            // 
            chbAutoRun.AutoSize = true;
            chbAutoRun.Location = new Point(23, 310);
            chbAutoRun.Name = "chbAutoRun";
            chbAutoRun.TabIndex = 3;
            chbAutoRun.Text = "Run the script when the program starts";
            chbAutoRun.UseVisualStyleBackColor = true;
            chbAutoRun.CheckedChanged += chbAutoRun_CheckedChanged;
            // 
            // AutoStartPage
            // 
            AutoScaleMode = AutoScaleMode.Inherit;
            AutoScroll = true;
            Controls.Add(groupSeparator);
            Controls.Add(btnPopulate);
            Controls.Add(btnStart);
            Controls.Add(tbxScript);
            Controls.Add(chbAutoRun);
            Name = "AutoStartPage";
            Size = new Size(746, 350);
            Load += AutoStartPage_Load;
            Enter += AutoStartPage_Enter;
            Leave += AutoStartPage_Leave;
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        #region Fields

        private readonly IAutoStartPresenter presenter;
        private IContainer components;
        private GroupSeparator groupSeparator;
        private TextBox tbxScript;
        private Button btnPopulate;
        private Button btnStart;
        private CheckBox chbAutoRun;

        #endregion
    }
}
