/*
 * A WinForms page serves as the view for an HST import presenter: it exposes the input and output
 * directories, the bar limit and the date range as properties, and forwards its UI events to the
 * presenter. The presenter drives the import through ImportStarted, ImportStopped, the two
 * progress setters and AppendLogMessage. The progress and log methods marshal themselves onto the
 * UI thread, so they can be called from a worker thread. Every option control is wired to one
 * shared change handler, which reports to the presenter only while IsReportChanges is true.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ForexStrategyBuilder.Presentation.Interfaces;
using ForexStrategyBuilder.Presentation.Utilis;

namespace ForexStrategyBuilder.Presentation.Pages
{
  public sealed partial class MT4HistoryPage : BasePage, IMT4HistoryPage
  {
    /// <summary>
    /// Set by ImportStarted and cleared by ImportStopped; it decides whether the Start button
    /// starts or stops an import.
    /// </summary>
    private bool isExecuting;
    /// <summary>
    /// While false, option edits (including values written through the properties below) raise no
    /// View_OptionChanged call.
    /// </summary>
    private bool isChanged;

    private readonly IMT4HistoryPagePresenter presenter;

    public MT4HistoryPage()
    {
      InitializeComponent();
    }

    /// <summary>
    /// The parameterless constructor leaves presenter null, so the event handlers below work only
    /// on pages built through this constructor.
    /// </summary>
    public MT4HistoryPage(IMT4HistoryPagePresenter presenter)
      : this()
    {
      if (presenter == null)
        throw new ArgumentNullException("presenter");

      this.presenter = presenter;

      PageName = "MT4 HST Import";
      RegionName = "History Center";
    }

    #region Properties

    public bool IsReportChanges
    {
      private get { return isChanged; }
      set { isChanged = value; }
    }

    public string InputDir
    {
      get { return tbxInputDir.Text; }
      set { tbxInputDir.Text = value; }
    }

    public string OutputDir
    {
      get { return tbxOutputDir.Text; }
      set { tbxOutputDir.Text = value; }
    }

    public int MaxNumberOfBars
    {
      get { return (int)nudMaxBars.Value; }
      // The control's range is 100 to 1,000,000, so NumericUpDown throws
      // ArgumentOutOfRangeException for a value outside it, such as 50.
      set { nudMaxBars.Value = value; }
    }

    public DateTime FromDate
    {
      get { return dtpFromDate.Value; }
      set { dtpFromDate.Value = value; }
    }

    public DateTime ToDate
    {
      get { return dtpToDate.Value; }
      set { dtpToDate.Value = value; }
    }

    #endregion

    public void SetCurrentProgress(int progress)
    {
      if (progressBarCurrent.InvokeRequired)
      {
        // BeginInvoke queues the call and returns at once, so the worker thread does not wait for
        // the bar to repaint.
        progressBarCurrent.BeginInvoke(new Action<int>(SetCurrentProgress), progress);
        return;
      }

      // The value must lie within the bar's Minimum and Maximum, otherwise ProgressBar throws.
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

    public void AppendLogMessage(string text)
    {
      if (tbxOutput.InvokeRequired)
      {
        // Invoke is synchronous: the calling thread blocks until the line is appended, so log
        // lines keep their call order.
        tbxOutput.Invoke(new Action<string>(AppendLogMessage), text);
        return;
      }

      tbxOutput.AppendText(text + Environment.NewLine);
    }

    public void ImportStarted()
    {
      // Raised first, so a Start click from here on calls StopImport.
      isExecuting = true;

      tbxInputDir.Enabled = false;
      tbxOutputDir.Enabled = false;
      btnBrowseInput.Enabled = false;
      btnBrowseOutput.Enabled = false;
      nudMaxBars.Enabled = false;
      dtpFromDate.Enabled = false;
      dtpToDate.Enabled = false;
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
      dtpFromDate.Enabled = true;
      dtpToDate.Enabled = true;
      btnStart.Text = "Import";
      ((IContainerPage)ContainerPage).SetSideBarEnabled(true);
      // Cleared last, after every control is re-enabled.
      isExecuting = false;
    }

    public void ClearOutput()
    {
      tbxOutput.Text = string.Empty;
    }

    #region Theming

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

    #endregion

    public override void ActivatePage(object pageDto)
    {
      SetTheme();
      // Button heights are adjusted through DpiHelper before the presenter receives the view.
      btnBrowseInput.Height = DpiHelper.FixHeight(btnBrowseInput.Height);
      btnBrowseOutput.Height = DpiHelper.FixHeight(btnBrowseOutput.Height);
      presenter.SetView(this, pageDto);
    }

    private void MT4HistoryPage_Load(object sender, EventArgs e)
    {
      AutoScrollMinSize = GetWantedSize(this);
      presenter.View_Load();
    }

    private void MT4HistoryPage_Scroll(object sender, ScrollEventArgs e)
    {
      Point location;

      if (e.ScrollOrientation == ScrollOrientation.VerticalScroll)
      {
        location = AutoScrollPosition;
        // The AutoScrollPosition getter returns negative offsets while the setter expects positive
        // ones, so the kept coordinate is negated; e.g. a getter X of -40 is written back as 40.
        AutoScrollPosition = new Point(-location.X, e.NewValue);
      }
      if (e.ScrollOrientation == ScrollOrientation.HorizontalScroll)
      {
        location = AutoScrollPosition;
        AutoScrollPosition = new Point(e.NewValue, -location.Y);
      }
    }

    private void MT4HistoryPage_Leave(object sender, EventArgs e)
    {
      presenter.View_Leave();
    }

    private void MT4HistoryPage_Enter(object sender, EventArgs e)
    {
      presenter.View_Enter();
    }

    public override void OnClosing()
    {
      presenter.View_Closing();
    }

    private void MT4HistoryPage_Resize(object sender, EventArgs e)
    {
    }

    private void btnBrowseInput_Click(object sender, EventArgs e)
    {
      presenter.BrowseInput(tbxInputDir.Text);
    }

    private void btnBrowseOutput_Click(object sender, EventArgs e)
    {
      presenter.BrowseOutput(tbxOutputDir.Text);
    }

    private void btnStart_Click(object sender, EventArgs e)
    {
      // One button serves both actions; its text is switched in ImportStarted and ImportStopped.
      if (isExecuting)
        presenter.StopImport();
      else
        presenter.StartImport();
    }

    /// <summary>
    /// Despite its name, this handler also receives changes from both directory boxes, the bar
    /// limit and the from date.
    /// </summary>
    private void dtpToDate_ValueChanged(object sender, EventArgs e)
    {
      if (IsReportChanges)
        presenter.View_OptionChanged();
    }

    private void linkMt4Import_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      presenter.GoToMt4HstImportHelpHel();
    }
  }
}
