/*
 * Hosts a web browser that shows an HTML overview of a strategy, with a toolbar button that asks
 * the presenter for a BBCode version. The presenter drives the page. ActivatePage hands it the
 * view and the page data, and the presenter sends HTML text or a file path back through
 * UpdateOverview or NavigateToFile, which can be called from any thread.
 */
using System;
using System.Windows.Forms;
using ForexStrategyBuilder.Presentation.Interfaces;

namespace ForexStrategyBuilder.Presentation.Pages
{
    /// <summary>
    /// Shows the HTML overview of the strategy and its back-test.
    /// </summary>
    public sealed class OverviewPage : BasePage, IOverviewPage
    {
        private readonly IOverviewPagePresenter presenter;
        private ToolStrip toolStrip;
        private ToolStripButton btnBbCode;
        private WebBrowser browser;

        public OverviewPage()
        {
            InitializeComponent();
        }

        public OverviewPage(IOverviewPagePresenter presenter)
            : this()
        {
            if (presenter == null)
                throw new ArgumentNullException("presenter");

            this.presenter = presenter;
            PageName = "Overview";
            RegionName = "Strategy Page";
        }

        #region IOverviewPage Members

        public void UpdateOverview(string htmlOverview)
        {
            if (InvokeRequired)
            {
                // A call made off the UI thread is posted with BeginInvoke and returns at once.
                // The repeat call then runs on the UI thread and sets the text.
                BeginInvoke(new Action<string>(UpdateOverview), htmlOverview);
                return;
            }

            browser.DocumentText = htmlOverview;
        }

        public void NavigateToFile(string filePath)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<string>(NavigateToFile), filePath);
                return;
            }

            // new Uri needs an absolute path; a relative one throws UriFormatException.
            browser.Navigate(new Uri(filePath));
        }

        #endregion IOverviewPage Members

        public override void ActivatePage(object pageDto)
        {
            SetTheme();
            presenter.SetView(this, pageDto);
        }

        public override void OnClosing()
        {
            presenter.View_Closing();
        }

        private void InitializeComponent()
        {
            toolStrip = new ToolStrip {GripStyle = ToolStripGripStyle.Hidden, Dock = DockStyle.Top};
            btnBbCode = new ToolStripButton {Text = "BBCode", ToolTipText = "Show the strategy overview as BBCode"};
            btnBbCode.Click += (sender, e) => presenter.BbCodeClicked();
            toolStrip.Items.Add(btnBbCode);
            browser = new WebBrowser {Dock = DockStyle.Fill, IsWebBrowserContextMenuEnabled = false, AllowWebBrowserDrop = false};

            Controls.Add(browser);
            Controls.Add(toolStrip);
            Name = "OverviewPage";
            Load += (sender, e) => presenter.View_Load();
            Enter += (sender, e) => presenter.View_Enter();
            Leave += (sender, e) => presenter.View_Leave();
        }
    }
}
