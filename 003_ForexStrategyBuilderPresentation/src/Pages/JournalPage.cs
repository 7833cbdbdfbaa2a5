/*
 * Hosts a journal control that is supplied through the constructor, styles it from the current
 * theme, and passes page lifecycle events on to a presenter. ActivatePage translates the headers,
 * applies the theme, resets the view to the mode without transfers, docks the journal into the
 * panel, and only then hands the view to the presenter. The presenter then pushes data through
 * UpdateJournal. The two mode buttons work as a pair, and Export hands the journal's export object
 * to the presenter.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Presentation.Interfaces;

namespace ForexStrategyBuilder.Presentation.Pages
{
  public sealed class JournalPage : BasePage, IJournalPage
  {
    #region Fields

    /// <summary>
    /// Typed as an interface but cast to Control in ActivatePage, so the supplied object must
    /// derive from Control or activation throws InvalidCastException.
    /// </summary>
    private readonly IJournalByPositions journalByPositions;
    private readonly ITranslationManager tm;
    private readonly IJournalPagePresenter presenter;

    #endregion Fields

    /// <summary>
    /// Builds only the designer layout; the three dependency fields stay null unless the injecting
    /// constructor is used.
    /// </summary>
    public JournalPage()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Chains to the parameterless constructor so the controls exist before the dependencies are
    /// null-checked and stored.
    /// </summary>
    public JournalPage(IJournalPagePresenter presenter, IJournalByPositions journal, ITranslationManager tm)
      : this()
    {
      if (presenter == null)
        throw new ArgumentNullException("presenter");
      if (journal == null)
        throw new ArgumentNullException("journal");
      if (tm == null)
        throw new ArgumentNullException("tm");

      this.presenter = presenter;
      this.journalByPositions = journal;
      this.tm = tm;

      PageName = "Journal";
      RegionName = "Strategy Page";
    }

    #region IJournalPage Members

    public void UpdateJournal(IDataSet dataSet, IStatsBuffer statsBuffer, IProfile profile)
    {
      // When called off the UI thread, the same call is queued on the UI thread with its
      // arguments, and this call returns without waiting.
      if (InvokeRequired)
      {
        BeginInvoke(new Action<IDataSet, IStatsBuffer, IProfile>(UpdateJournal), dataSet, statsBuffer, profile);
        return;
      }

      journalByPositions.IsInfoInCurrency = profile.IsInfoInCurrency;
      // The unit is the account currency in currency mode; otherwise it is the literal "points".
      journalByPositions.Unit = profile.IsInfoInCurrency ? profile.AccountCurrency : "points";
      journalByPositions.SetUpJournal(dataSet, statsBuffer);
      // Requests a repaint once the journal has been set up with the new data.
      journalByPositions.Invalidate();
    }

    #endregion IJournalPage Members

    public override void ActivatePage(object pageDto)
    {
      journalByPositions.TranslateHeaders(tm);
      SetTheme();
      // Every activation restarts in the without-transfers mode, keeping the button state and
      // ShowTransfers in agreement.
      btnPosNoTrans.CheckState = CheckState.Checked;
      journalByPositions.ShowTransfers = false;
      var journal = (Control)journalByPositions;
      journal.Parent = pnlJournalBase;
      journal.Dock = DockStyle.Fill;
      // Called last, so the presenter receives a view whose journal is already themed and docked.
      presenter.SetView(this, pageDto);
    }

    protected override void SetTheme()
    {
      base.SetTheme();
      journalByPositions.Font = Font;
      journalByPositions.ForeColor = Theme.PageFore;
      journalByPositions.BackColor = Theme.PageBack;
      journalByPositions.GridColor = Theme.ChartGrid;
      journalByPositions.WarningRowBackColor = Theme.InfoPanelBadBack;
      journalByPositions.WarningRowForeColor = Theme.InfoPanelBadFore;
      journalByPositions.TableHeaderBack = Theme.TableHeaderBack;
      journalByPositions.TableHeaderFore = Theme.TableHeaderFore;
      // Runs after every colour and the font are assigned.
      journalByPositions.InitializeJournal();
    }

    #region Event Handling

    private void JournalPage_Load(object sender, EventArgs e)
    {
      presenter.View_Load();
    }

    private void JournalPage_Leave(object sender, EventArgs e)
    {
      presenter.View_Leave();
    }

    private void JournalPage_Enter(object sender, EventArgs e)
    {
      presenter.View_Enter();
    }

    public override void OnClosing()
    {
      presenter.View_Closing();
    }

    /// <summary>
    /// Both buttons set both check states, so exactly one stays checked whichever is clicked.
    /// </summary>
    private void btnPosNoTrans_Click(object sender, EventArgs e)
    {
      btnPosWithTrans.CheckState = CheckState.Unchecked;
      btnPosNoTrans.CheckState = CheckState.Checked;
      journalByPositions.ShowTransfers = false;
      journalByPositions.RedrawJournal();
    }

    private void btnPosWithTrans_Click(object sender, EventArgs e)
    {
      btnPosWithTrans.CheckState = CheckState.Checked;
      btnPosNoTrans.CheckState = CheckState.Unchecked;
      journalByPositions.ShowTransfers = true;
      journalByPositions.RedrawJournal();
    }

    private void btnExport_Click(object sender, EventArgs e)
    {
      // The journal builds the export object, and the presenter decides what to do with it.
      presenter.ExportData(journalByPositions.GetJournalExcelDto());
    }

    #endregion Event Handling

    #region Component Designer generated code

    private IContainer components = null;
    private ToolStrip toolStrip;
    private Panel pnlJournalBase;
    private ToolStripButton btnPosNoTrans;
    private ToolStripButton btnPosWithTrans;
    private ToolStripSeparator toolStripSeparator1;
    private ToolStripButton btnExport;

    /// <summary>
    /// Disposes the designer container only on an explicit dispose; the base class handles the
    /// rest.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
        components.Dispose();
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.pnlJournalBase = new Panel();
      this.toolStrip = new ToolStrip();
      this.toolStripSeparator1 = new ToolStripSeparator();
      this.btnPosNoTrans = new ToolStripButton();
      this.btnPosWithTrans = new ToolStripButton();
      this.btnExport = new ToolStripButton();
      this.toolStrip.SuspendLayout();
      this.SuspendLayout();
      //
      // pnlJournalBase
      //
      this.pnlJournalBase.Dock = DockStyle.Fill;
      this.pnlJournalBase.Location = new Point(0, 25);
      this.pnlJournalBase.Name = "pnlJournalBase";
      this.pnlJournalBase.Size = new Size(616, 383);
      this.pnlJournalBase.TabIndex = 1;
      //
      // toolStrip
      //
      this.toolStrip.GripStyle = ToolStripGripStyle.Hidden;
      this.toolStrip.Items.AddRange(new ToolStripItem[]
      {
        this.btnPosNoTrans,
        this.btnPosWithTrans,
        this.toolStripSeparator1,
        this.btnExport
      });
      this.toolStrip.Location = new Point(0, 0);
      this.toolStrip.Name = "toolStrip";
      this.toolStrip.Size = new Size(616, 25);
      this.toolStrip.TabIndex = 0;
      this.toolStrip.Text = "toolStrip1";
      //
      // toolStripSeparator1
      //
      this.toolStripSeparator1.Name = "toolStripSeparator1";
      this.toolStripSeparator1.Size = new Size(6, 25);
      //
      // btnPosNoTrans
      //
      this.btnPosNoTrans.Image = Properties.Resources.pos_buy;
      this.btnPosNoTrans.ImageTransparentColor = Color.Magenta;
      this.btnPosNoTrans.Margin = new Padding(10, 1, 0, 2);
      this.btnPosNoTrans.Name = "btnPosNoTrans";
      this.btnPosNoTrans.Size = new Size(160, 22);
      this.btnPosNoTrans.Text = "Journal without Transfers";
      this.btnPosNoTrans.Click += new EventHandler(this.btnPosNoTrans_Click);
      //
      // btnPosWithTrans
      //
      this.btnPosWithTrans.Image = Properties.Resources.pos_transfer_long;
      this.btnPosWithTrans.ImageTransparentColor = Color.Magenta;
      this.btnPosWithTrans.Name = "btnPosWithTrans";
      this.btnPosWithTrans.Size = new Size(142, 22);
      this.btnPosWithTrans.Text = "Journal with Transfers";
      this.btnPosWithTrans.Click += new EventHandler(this.btnPosWithTrans_Click);
      //
      // btnExport
      //
      this.btnExport.Image = Properties.Resources.excel;
      this.btnExport.ImageTransparentColor = Color.Magenta;
      this.btnExport.Name = "btnExport";
      this.btnExport.Size = new Size(60, 22);
      this.btnExport.Text = "Export";
      this.btnExport.ToolTipText = "Export the Journal to an Excel spreadsheet";
      this.btnExport.Click += new EventHandler(this.btnExport_Click);
      //
      // JournalPage
      //
      this.AutoScaleMode = AutoScaleMode.Inherit;
      this.Controls.Add(this.pnlJournalBase);
      this.Controls.Add(this.toolStrip);
      this.Name = "JournalPage";
      this.Size = new Size(616, 408);
      this.Load += new EventHandler(this.JournalPage_Load);
      this.Enter += new EventHandler(this.JournalPage_Enter);
      this.Leave += new EventHandler(this.JournalPage_Leave);
      this.toolStrip.ResumeLayout(false);
      this.toolStrip.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion Component Designer generated code
  }
}
