/*
 * A Windows Forms page for setting where Expert Advisors are exported and whether an existing file
 * is replaced or the new file gets a suffix. The page holds no logic of its own and passes its
 * work to the injected presenter. ActivatePage applies the theme and then gives the presenter this
 * view and the page data. The presenter reads and writes ExportPath and IsOverrideExpert. It sets
 * IsReportChanges to decide whether control events are passed back to it.
 */
using System;
using System.Windows.Forms;
using ForexStrategyBuilder.Presentation.Controls;
using ForexStrategyBuilder.Presentation.Interfaces;

namespace ForexStrategyBuilder.Presentation.Pages
{
    public partial class ExpertAdvisorPage : BasePage, IExpertAdvisorPage
    {
        private readonly IExpertAdvisorPresenter presenter;

        #region Constructors

        /// <summary>
        ///   Default page constructor
        /// </summary>
        public ExpertAdvisorPage()
        {
            InitializeComponent();
        }

        /// <summary>
        ///   The standard constructor
        /// </summary>
        public ExpertAdvisorPage(IExpertAdvisorPresenter presenter)
            : this()
        {
            // The page calls the presenter from ActivatePage, OnClosing and its event handlers, so
            // a null presenter is refused here.
            if (presenter == null)
            {
                throw new ArgumentNullException("presenter");
            }

            this.presenter = presenter;
            PageName = "Auto Start";
            RegionName = "Control Panel";
        }

        #endregion Constructors

        #region IExpertAdvisorPage Members

        #region PageAutoStart events sources members

        // The report back mode. True for reporting changes.
        public bool IsReportChanges { private get; set; }

        public string ExportPath
        {
            get { return tbxExportPath.Text; }
            set { tbxExportPath.Text = value; }
        }

        public bool IsOverrideExpert
        {
            get { return rbtnOverride.Checked; }
            set
            {
                // Both buttons are set so they always stay opposite: false checks the suffix
                // option rather than leaving neither checked. The override button's CheckedChanged
                // reaches the presenter only while IsReportChanges is true.
                rbtnOverride.Checked = value;
                rbtnSuffix.Checked = !value;
            }
        }

        #endregion PageAutoStart events sources members

        #endregion

        #region Set Theme

        protected sealed override void SetTheme()
        {
            base.SetTheme();

            groupSeparator1.ForeColor = Theme.SeparatorForeColor;
            groupSeparator1.BackColor = Theme.PageBack;
        }

        #endregion Set Theme

        #region Methods

        public override void ActivatePage(object pageDto)
        {
            // The theme is refreshed on every activation, before the presenter fills the view.
            SetTheme();
            presenter.SetView(this, pageDto);
        }

        public override void OnClosing()
        {
            presenter.View_Closing();
        }

        #endregion Methods
    }
}
