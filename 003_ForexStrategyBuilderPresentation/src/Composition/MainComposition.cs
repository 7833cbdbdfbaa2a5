/*
 * A user control that lays out the main window: a menu bar, a toolbar, a status bar and a fill
 * panel that hosts an injected workspace control. Menu, toolbar and status-bar clicks are
 * forwarded to a presenter. The public constructor stores the presenter, theme and translation
 * services, moves the workspace into the fill panel, and then passes itself to the presenter
 * through SetView. After that the presenter drives the view through the enable, language and
 * status methods, most of which first marshal to the UI thread. Layout work is gated by the
 * isLoaded flag and shares a floating tooltip panel that OnLoad attaches and UpdateBusyStatus
 * sizes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Presentation.Controls;
using ForexStrategyBuilder.Presentation.Interfaces;
using ForexStrategyBuilder.Presentation.Properties;
using ForexStrategyBuilder.RedLine;

// ReSharper disable InconsistentNaming

namespace ForexStrategyBuilder.Presentation.Composition
{
    public sealed class MainComposition : UserControl, IMainComposition
    {
        /// <summary>
        /// Stays false until the public constructor finishes. OnResize checks it because
        /// InitializeComponent sets Size, which can raise a resize before userControl and
        /// ithemeManager are assigned, and PositionWorkspace would then dereference null.
        /// </summary>
        private readonly bool isLoaded;
        /// <summary>
        /// Receives every command raised by the click handlers below. It is assigned once in the
        /// public constructor, which throws before this point if the presenter is null.
        /// </summary>
        private readonly IMainCompositionPresenter imainCompositionPresenter;
        /// <summary>
        /// Read for the colors applied at load and for the gap used each time the workspace is laid
        /// out.
        /// </summary>
        private readonly IThemeManager ithemeManager;
        /// <summary>
        /// Supplies replacement texts under the "Navigation" category in Translate.
        /// </summary>
        private readonly ITranslationManager itranslationManager;
        /// <summary>
        /// The injected workspace, held as a UserControl so it can be parented into mainWorkspace
        /// and sized by PositionWorkspace.
        /// </summary>
        private readonly UserControl userControl;
        /// <summary>
        /// Floating panel that lists busy activities. It is created with the field, but it only
        /// joins this control in OnLoad, gets its size in UpdateBusyStatus and appears only while
        /// the mouse is over lblBusyStatus.
        /// </summary>
        private readonly ToolTipPanel toolTipPanel = new ToolTipPanel();

        private IContainer components;
        private StatusStrip mainStatusStrip;
        private MenuStrip mainMenuStrip;
        private ToolStrip mainToolStrip;
        /// <summary>
        /// Docked fill panel between the strips; the workspace control sits inside it, inset on
        /// every side by the theme gap.
        /// </summary>
        private Panel mainWorkspace;

        private ToolStripMenuItem itmFile;
        private ToolStripMenuItem itmNewStrategy;
        private ToolStripMenuItem itmOpenStrategyDef;
        private ToolStripMenuItem itmSaveStrategy;
        private ToolStripMenuItem itmSaveAsStrategy;
        private ToolStripMenuItem itmClosePage;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem itmSaveAllStrategies;
        private ToolStripMenuItem itmCloseAllPages;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem itmExitProgram;
        private ToolStripMenuItem itmEdit;
        private ToolStripMenuItem itmView;
        private ToolStripMenuItem itmStartPage;
        private ToolStripButton btnNewStrategy;
        private ToolStripButton btnOpenStrategy;
        private ToolStripButton btnSaveAllStrategies;
        private ToolStripButton btnCloseAllPages;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripButton btnStartPage;
        private ToolStripMenuItem itmOutputLog;
        private ToolStripButton btnOutputLog;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripMenuItem itmMainToolbar;
        private ToolStripMenuItem itmStatusBar;
        private ToolStripStatusLabel lblWarningStatus;
        private ToolStripMenuItem itmStrategy;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripMenuItem itmControlPanel;
        private ToolStripButton btnControlPanel;
        private ToolStripButton btnAdditionalStats;
        private ToolStripSeparator toolStripSeparator7;
        private ToolStripMenuItem itmAdditionalStats;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripButton btnHistoryCenter;
        private ToolStripMenuItem itmHistoryCenter;
        private ToolStripButton btnSaveStrategy;
        private ToolStripButton btnSaveAsStrategy;
        private ToolStripMenuItem itmCommandConsole;
        private ToolStripMenuItem itmRecalculateStrategy;
        private ToolStripMenuItem itmHelp;
        private ToolStripSeparator toolStripSeparator8;
        private ToolStripButton btnUndo;
        private ToolStripButton btnRedo;
        private ToolStripMenuItem itmUndo;
        private ToolStripMenuItem itmRedo;
        private ToolStripMenuItem itmForexRepo;
        private ToolStripButton btnRepository;
        private ToolStripButton btnTradeStatus;
        private ToolStripMenuItem itmTradeJournal;
        private ToolStripButton btnTradeJournal;
        private ToolStripStatusLabel lblAccountStatus;
        private ToolStripMenuItem itmTradeStatus;
        private ToolStripButton toolStripButton1;
        private ToolStripButton btnStartTradeAll;
        private ToolStripButton btnStopTradeAll;
        private ToolStripSeparator toolStripSeparator11;
        private ToolStripStatusLabel lblDyamicInfo;
        private ToolStripSeparator toolStripSeparator12;
        private ToolStripMenuItem itmCopyStrategy;
        private ToolStripMenuItem itmPasteStrategy;
        private ToolStripMenuItem itmAccount;
        private ToolStripMenuItem itmAccountSettings;
        private ToolStripMenuItem itmMarket;
        private ToolStripStatusLabel lblBusyStatus;
        private ToolStripMenuItem itmSymbols;
        private ToolStripMenuItem itmDataHorizon;
        private ToolStripSeparator toolStripSeparator14;
        private ToolStripMenuItem itmDataSources;
        private ToolStripSeparator toolStripSeparator13;
        private ToolStripMenuItem itmImportJForex;
        private ToolStripMenuItem itmAbout;
        private ToolStripMenuItem itmGoHelp;
        private ToolStripSeparator toolStripSeparator15;
        private ToolStripMenuItem itmGoForum;
        private ToolStripSeparator toolStripSeparator16;
        private ToolStripMenuItem itmGoPurchase;
        private ToolStripMenuItem itmLicense;
        private ToolStripSeparator toolStripSeparator17;
        private ToolStripMenuItem itmGoUserFiles;
        private ToolStripMenuItem itmOpenStrategy;
        private ToolStripMenuItem itmTrade;
        private ToolStripMenuItem itmInstallMT4Expert;
        private ToolStripMenuItem itmBrowseMT4Files;
        private ToolStripMenuItem itmStartTradeAll;
        private ToolStripMenuItem itmStopTradeAll;
        private ToolStripSeparator toolStripSeparator9;
        private ToolStripMenuItem itemAutoStart;
        private ToolStripSeparator toolStripSeparator18;
        private ToolStripMenuItem itmImportMT4Hist;
        private ToolStripMenuItem itmDataFeed;
        private ToolStripButton btnStrategyExplorer;
        private ToolStripSeparator toolStripSeparator10;
        private ToolStripSeparator toolStripSeparator19;
        private ToolStripMenuItem itmStrategyExplorer;
        private ToolStripSeparator toolStripSeparator20;
        private ToolStripButton btnPortfolio;
        private ToolStripSeparator toolStripSeparator21;
        private ToolStripMenuItem itmStrategyPortfolio;
        private ToolStripButton btnContextHelp;
        private ToolStripButton btnFeedback;
        private ToolStripMenuItem itmQuickStart;
        private ToolStripSeparator toolStripSeparator23;
        private ToolStripSeparator toolStripSeparator24;
        private ToolStripSplitButton sbExportEA;
        private ToolStripMenuItem sbItmExportEA;
        private ToolStripMenuItem sbItmSaveAsEA;
        private ToolStripSeparator toolStripSeparator25;
        private ToolStripMenuItem sbItmEASettings;
        private ToolStripMenuItem itmOpenTemplate;
        private ToolStripMenuItem itmSaveTemplate;
        private ToolStripSeparator toolStripSeparator26;
        private ToolStripButton btnOpenTemplate;
        private ToolStripButton btnSaveTemplate;
        private ToolStripSeparator toolStripSeparator22;
        private ToolStripMenuItem itmLanguage;
        private ToolStripMenuItem sbItemExportAllEAs;
        private ToolStripMenuItem itmExportEA;
        private ToolStripMenuItem itmExpartAllEa;
        private ToolStripMenuItem itmSaveAsExpertAdvisor;
        private ToolStripSeparator toolStripSeparator28;
        private ToolStripMenuItem itmImportExpertAdvisor;
        private ToolStripSeparator toolStripSeparator27;
        private ToolStripMenuItem sbItemImportExpertAdvisor;
        private ToolStripSeparator toolStripSeparator29;

        /// <summary>
        /// Builds only the designer layout; the public constructor chains here so every strip item
        /// exists before it wires the workspace and edits menu text.
        /// </summary>
        private MainComposition()
        {
            isLoaded = false;
            InitializeComponent();
        }

        public MainComposition(
            IMainCompositionPresenter presenter,
            IWorkspace workspace,
            IThemeManager themeManager,
            ITranslationManager translationManager)
            : this()
        {
            // All four dependencies are checked before the workspace is reparented or the
            // presenter sees the view, so a null argument never leaves a half-wired composition.
            if (presenter == null)
            {
                throw new ArgumentNullException(nameof(presenter));
            }

            if (workspace == null)
            {
                throw new ArgumentNullException(nameof(workspace));
            }

            if (themeManager == null)
            {
                throw new ArgumentNullException(nameof(themeManager));
            }

            if (translationManager == null)
            {
                throw new ArgumentNullException(nameof(translationManager));
            }

            imainCompositionPresenter = presenter;
            ithemeManager = themeManager;
            itranslationManager = translationManager;

            // The cast throws InvalidCastException when the workspace is not a UserControl.
            // Setting Parent moves it into the fill panel, where PositionWorkspace later sizes it.
            userControl = (UserControl) workspace;
            userControl.Parent = mainWorkspace;
            // Replaces the designer's plain "About..." text; this can only run after
            // InitializeComponent has created the item.
            itmAbout.Text = "About " + Configuration.ProgramName + "...";

            // The presenter receives the view only after every field is set, so any call it makes
            // back into this control can already use them.
            presenter.SetView(this);

            // Undo and redo start disabled; the presenter can enable them later through these same
            // methods.
            UndoAvailable(false);
            RedoAvailable(false);

            // From here on, OnResize re-lays out the workspace and repositions the tooltip panel.
            isLoaded = true;
        }

        /// <summary>
        /// The setter keeps the View menu check mark in step with the toolbar and reapplies the
        /// workspace inset. The getter is private and is read only in itmMainToolbar_Click to
        /// report the state back.
        /// </summary>
        public bool IsMainToolbarVisible
        {
            private get { return mainToolStrip.Visible; }
            set
            {
                mainToolStrip.Visible = value;
                itmMainToolbar.Checked = value;
                PositionWorkspace();
            }
        }

        /// <summary>
        /// Same pattern as IsMainToolbarVisible, for the status strip and its View menu check mark.
        /// </summary>
        public bool IsStatusbarVisible
        {
            private get { return mainStatusStrip.Visible; }
            set
            {
                mainStatusStrip.Visible = value;
                itmStatusBar.Checked = value;
                PositionWorkspace();
            }
        }

        /// <summary>
        /// Like the other enable methods, a call from a non-UI thread is queued with BeginInvoke
        /// and returns at once, so the change lands later on the UI thread. The menu item and the
        /// toolbar button always change together.
        /// </summary>
        public void SaveEnabled(bool value)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<bool>(SaveEnabled), value);
                return;
            }

            itmSaveStrategy.Enabled = value;
            btnSaveStrategy.Enabled = value;
        }

        /// <summary>
        /// One flag governs Save As, template saving, and every expert advisor export and save item
        /// in both the STRATEGY menu and the toolbar split button, so these entries can never
        /// disagree.
        /// </summary>
        public void SaveAsEnabled(bool value)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<bool>(SaveAsEnabled), value);
                return;
            }

            sbExportEA.Enabled = value;
            sbItmExportEA.Enabled = value;
            sbItmSaveAsEA.Enabled = value;
            sbItemExportAllEAs.Enabled = value;
            btnSaveTemplate.Enabled = value;
            itmSaveTemplate.Enabled = value;
            itmExportEA.Enabled = value;
            itmExpartAllEa.Enabled = value;
            itmSaveAsExpertAdvisor.Enabled = value;

            itmSaveAsStrategy.Enabled = value;
            btnSaveAsStrategy.Enabled = value;
        }

        public void SaveAllEnabled(bool value)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<bool>(SaveAllEnabled), value);
                return;
            }

            itmSaveAllStrategies.Enabled = value;
            btnSaveAllStrategies.Enabled = value;
        }

        /// <summary>
        /// Closing a single page exists only as a menu item, so only that item is toggled.
        /// </summary>
        public void CloseEnabled(bool value)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<bool>(CloseEnabled), value);
                return;
            }

            itmClosePage.Enabled = value;
        }

        public void CloseAllEnabled(bool value)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<bool>(CloseAllEnabled), value);
                return;
            }

            itmCloseAllPages.Enabled = value;
            btnCloseAllPages.Enabled = value;
        }

        /// <summary>
        /// The constructor also calls this with false before any window handle exists.
        /// InvokeRequired is false then, so the items are set directly.
        /// </summary>
        public void UndoAvailable(bool value)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<bool>(UndoAvailable), value);
                return;
            }
            itmUndo.Enabled = value;
            btnUndo.Enabled = value;
        }

        public void RedoAvailable(bool value)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<bool>(RedoAvailable), value);
                return;
            }
            itmRedo.Enabled = value;
            btnRedo.Enabled = value;
        }

        public void CopyStrategyEnable(bool value)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<bool>(CopyStrategyEnable), value);
                return;
            }
            itmCopyStrategy.Enabled = value;
        }

        /// <summary>
        /// Start and stop have separate flags, so the presenter alone decides whether both, one or
        /// neither is available.
        /// </summary>
        public void StartTradeAllEnabled(bool value)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<bool>(StartTradeAllEnabled), value);
                return;
            }

            itmStartTradeAll.Enabled = value;
            btnStartTradeAll.Enabled = value;
        }

        public void StopTradeAllEnabled(bool value)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<bool>(StopTradeAllEnabled), value);
                return;
            }

            itmStopTradeAll.Enabled = value;
            btnStopTradeAll.Enabled = value;
        }

        /// <summary>
        /// Only the menu item exists; disabling it also stops its F5 shortcut from firing.
        /// </summary>
        public void RecalculateEnabled(bool value)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<bool>(RecalculateEnabled), value);
                return;
            }

            itmRecalculateStrategy.Enabled = value;
        }

        /// <summary>
        /// Uses Invoke rather than BeginInvoke, so a caller on another thread blocks until the
        /// language list is rebuilt.
        /// </summary>
        public void SetLanguages(IEnumerable<string> languages)
        {
            if (InvokeRequired)
            {
                Invoke(new Action<IEnumerable<string>>(SetLanguages), languages);
                return;
            }

            // Handlers are detached before the list is cleared so discarded items no longer route
            // to LanguageItem_Click. The cast holds because only ToolStripMenuItem entries are
            // ever added here.
            if (itmLanguage.DropDownItems.Count > 0)
            {
                // Remove current language list
                foreach (ToolStripMenuItem item in itmLanguage.DropDownItems)
                {
                    item.Click -= LanguageItem_Click;
                }

                itmLanguage.DropDownItems.Clear();
            }

            // Create language list
            foreach (string language in languages)
            {
                // Name and Text both hold the language string. Selection matches on Text, so a
                // duplicate entry would be checked together with its twin.
                var item = new ToolStripMenuItem
                {
                    Text = language,
                    Name = language
                };
                item.Click += LanguageItem_Click;

                itmLanguage.DropDownItems.Add(item);
            }
        }

        public void SetSelectedLanguage(string language)
        {
            if (InvokeRequired)
            {
                Invoke(new Action<string>(SetSelectedLanguage), language);
                return;
            }

            // Checks the item whose Text equals the argument and unchecks all others. A language
            // missing from the list leaves every item unchecked, and GetSelectedLanguage then
            // falls back to "English".
            for (int i = 0; i < itmLanguage.DropDown.Items.Count; i++)
            {
                ToolStripMenuItem item = (ToolStripMenuItem) itmLanguage.DropDown.Items[i];
                item.Checked = item.Text == language;
            }
        }

        /// <summary>
        /// Returns the first checked item's text, or "English" when nothing is checked, for example
        /// before SetLanguages or SetSelectedLanguage has run.
        /// </summary>
        public string GetSelectedLanguage()
        {
            for (int i = 0; i < itmLanguage.DropDown.Items.Count; i++)
            {
                ToolStripMenuItem item = (ToolStripMenuItem) itmLanguage.DropDown.Items[i];
                if (item.Checked)
                {
                    return item.Text;
                }
            }

            return "English";
        }

        /// <summary>
        /// Write-only. Unlike the update methods, it does not marshal, so it has to be set from the
        /// UI thread.
        /// </summary>
        public bool WarningStatusVisible
        {
            set { lblWarningStatus.Visible = value; }
        }

        /// <summary>
        /// Queued to the UI thread like the enable methods; the label text is replaced as a whole.
        /// </summary>
        public void UpdateAccountStatus(string status)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<string>(UpdateAccountStatus), status);
                return;
            }

            lblAccountStatus.Text = status;
        }

        public void UpdateDynamicInfo(string info)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<string>(UpdateDynamicInfo), info);
                return;
            }

            lblDyamicInfo.Text = info;
        }

        /// <summary>
        /// Only Warning and Error change the label, each with its own icon; any other tag is
        /// ignored and the previous image and text remain. Whether the label shows at all is
        /// controlled separately through WarningStatusVisible.
        /// </summary>
        public void UpdateWarningStatus(LoggerTags tag, string text)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<LoggerTags, string>(UpdateWarningStatus), tag, text);
                return;
            }

            switch (tag)
            {
                case LoggerTags.Warning:
                    lblWarningStatus.Image = Resources.status_warning;
                    lblWarningStatus.Text = text;
                    break;
                case LoggerTags.Error:
                    lblWarningStatus.Image = Resources.status_error;
                    lblWarningStatus.Text = text;
                    break;
            }
        }

        /// <summary>
        /// The status text always updates. A null or empty activities string clears and hides the
        /// panel, which also disarms the hover check in lblBusyStatus_MouseEnter because that check
        /// tests for text.
        /// </summary>
        public void UpdateBusyStatus(string status, string activities)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<string, string>(UpdateBusyStatus), status, activities);
                return;
            }

            lblBusyStatus.Text = status;
            if (string.IsNullOrEmpty(activities))
            {
                toolTipPanel.Text = string.Empty;
                toolTipPanel.Visible = false;
            }
            else
            {
                // Measures with the control's Font, the same font OnLoad gives the panel, then
                // pads the result. For example, a measured 120.4 x 15.2 gives a panel of 128 x 25,
                // because the int casts truncate 128.4 and 25.2.
                Graphics g = CreateGraphics();
                SizeF size = g.MeasureString(activities, Font);
                g.Dispose();
                // Layout is deferred until ResumeLayout while text and size change. The panel is
                // only positioned here, not shown; it appears on the next hover over the busy
                // label.
                toolTipPanel.SuspendLayout();
                toolTipPanel.Text = activities;
                toolTipPanel.Width = (int)(size.Width + 8);
                toolTipPanel.Height = (int)(size.Height + 10);
                toolTipPanel.ResumeLayout();
                PositionToolTipPanel();
            }
        }

        /// <summary>
        /// Translates the control and its children.
        /// </summary>
        public void Translate()
        {
            // Menu
            foreach (ToolStripMenuItem itemMenu in mainMenuStrip.Items)
            {
                // Each current text is sent as its own key under "Navigation" and replaced by the
                // returned value; the menu headers such as "FILE" are handled like their items.
                itemMenu.ToolTipText = itranslationManager.T("Navigation", itemMenu.ToolTipText);
                itemMenu.Text = itranslationManager.T("Navigation", itemMenu.Text);
                // Only the first dropdown level is walked, so the language entries nested under
                // Language are never translated. The Language item itself gets its tooltip
                // translated but keeps its text.
                for (int i = 0; i < itemMenu.DropDown.Items.Count; i++)
                {
                    ToolStripItem item = itemMenu.DropDown.Items[i];
                    item.ToolTipText = itranslationManager.T("Navigation", item.ToolTipText);
                    if (item.Text != @"Language")
                    {
                        item.Text = itranslationManager.T("Navigation", item.Text);
                    }
                }
            }

            // Toolbar
            foreach (ToolStripItem item in mainToolStrip.Items)
            {
                // Separators are skipped. For the split button, only its tooltip and its dropdown
                // items are translated, so its own Text keeps the designer value.
                if (item is ToolStripButton)
                {
                    item.ToolTipText = itranslationManager.T("Navigation", item.ToolTipText);
                    item.Text = itranslationManager.T("Navigation", item.Text);
                }
                else if (item is ToolStripSplitButton)
                {
                    item.ToolTipText = itranslationManager.T("Navigation", item.ToolTipText);
                    foreach (ToolStripItem subitem in ((ToolStripSplitButton) item).DropDownItems)
                    {
                        subitem.ToolTipText = itranslationManager.T("Navigation", subitem.ToolTipText);
                        subitem.Text = itranslationManager.T("Navigation", subitem.Text);
                    }
                }
            }
        }

        /// <summary>
        /// The tooltip panel joins this control only now. It starts hidden and is brought to the
        /// front so it draws over the workspace and strips, and it takes the same Font that
        /// UpdateBusyStatus measures with, so the computed size fits the text.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            SetColors();

            toolTipPanel.Visible = false;
            toolTipPanel.Parent = this;
            toolTipPanel.BringToFront();
            toolTipPanel.Font = Font;
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            // Resizes during construction are ignored (see isLoaded). Afterwards, the workspace
            // inset and the tooltip position above the status strip are recomputed, because both
            // depend on sizes that just changed.
            if (!isLoaded)
            {
                return;
            }

            PositionWorkspace();
            PositionToolTipPanel();
        }

        /// <summary>
        /// Insets the hosted workspace by the theme gap on every side: with a gap of 5 and a 767 x
        /// 333 panel, it is placed at (5, 5) with size 757 x 323. It reads the panel size at call
        /// time, which is why the visibility setters call it too.
        /// </summary>
        private void PositionWorkspace()
        {
            int gap = ithemeManager.Theme.WorkspaceGap;
            int workWidth = mainWorkspace.Width - 2*gap;
            int workHeigth = mainWorkspace.Height - 2*gap;

            userControl.Location = new Point(gap, gap);
            userControl.Size = new Size(workWidth, workHeigth);
        }

        /// <summary>
        /// Sets the colors for the controls.
        /// </summary>
        private void SetColors()
        {
            // Called from OnLoad. Only the workspace background and the status strip colors come
            // from the theme; the menu and toolbar keep their designer colors.
            ITheme theme = ithemeManager.Theme;

            mainWorkspace.BackColor = theme.ApplicationBack;
            mainStatusStrip.BackColor = theme.StatusBarBack;
            mainStatusStrip.ForeColor = theme.StatusBarFore;
        }

        /// <summary>
        /// Clicking the already selected language does nothing; otherwise the check mark moves
        /// first and the presenter is told afterwards. Because of the "English" fallback, clicking
        /// English while no item is checked also returns early without notifying the presenter.
        /// </summary>
        private void LanguageItem_Click(object sender, EventArgs e)
        {
            var menu = (ToolStripMenuItem)sender;

            if (menu.Text == GetSelectedLanguage())
            {
                return;
            }

            SetSelectedLanguage(menu.Text);

            imainCompositionPresenter.SetSelectedLanguage(menu.Text);
        }

        #region Status bar

        private void lblWarningStatus_Click(object sender, EventArgs e)
        {
            imainCompositionPresenter.WarningStatus_Click();
        }

        /// <summary>
        /// Shows the panel only when UpdateBusyStatus has left it with a positive size and some
        /// text; MouseLeave hides it again unconditionally.
        /// </summary>
        private void lblBusyStatus_MouseEnter(object sender, EventArgs e)
        {
            if (toolTipPanel.Width > 0 && toolTipPanel.Height > 0 && !string.IsNullOrEmpty(toolTipPanel.Text))
            {
                toolTipPanel.Visible = true;
            }
        }

        private void lblBusyStatus_MouseLeave(object sender, EventArgs e)
        {
            toolTipPanel.Visible = false;
        }

        /// <summary>
        /// Places the panel at the left edge with its bottom 4 pixels above the status strip: a
        /// strip top of 382 and a panel height of 25 give y = 353.
        /// </summary>
        private void PositionToolTipPanel()
        {
            toolTipPanel.Location = new Point(0, mainStatusStrip.Top - toolTipPanel.Height - 4);
        }

        #endregion Status bar

        #region Toolbar and Menu

        /// <summary>
        /// Each handler below forwards one click to one presenter method. Several are shared:
        /// btnNewStrategy_Click serves both the File menu item and the toolbar button, and
        /// sbItmExportEA_Click also handles the split button's main part, so the menu and toolbar
        /// routes always run the same command.
        /// </summary>
        private void btnFeedback_Click(object sender, EventArgs e) { imainCompositionPresenter.FeedbackClicked(); }

        private void btnContextHelp_Click(object sender, EventArgs e) { imainCompositionPresenter.ContextHelpClicked(); }

        private void itmAccountSettings_Click(object sender, EventArgs e)
        {
            imainCompositionPresenter.AccountSettingsClick();
        }

        private void itmRecalculateStrategy_Click(object sender, EventArgs e)
        {
            imainCompositionPresenter.RecalculateStrategyClicked();
        }

        private void sbItemImportExpertAdvisor_Click(object sender, EventArgs e)
        {
            imainCompositionPresenter.ImportExpertAdvisor_Click();
        }

        private void btnNewStrategy_Click(object sender, EventArgs e) { imainCompositionPresenter.NewStrategyClicked(); }

        private void btnOpenStrategy_Click(object sender, EventArgs e) { imainCompositionPresenter.OpenStrategyClicked(); }

        private void itmOpenStrategyDef_Click(object sender, EventArgs e)
        {
            imainCompositionPresenter.OpenStrategyDeafultClicked();
        }

        private void btnSaveStrategy_Click(object sender, EventArgs e) { imainCompositionPresenter.SaveStrategyClicked(); }

        private void btnSaveAsStrategy_Click(object sender, EventArgs e) { imainCompositionPresenter.SaveAsStrategyClicked(); }

        private void btnOpenTemplate_Click(object sender, EventArgs e) { imainCompositionPresenter.OpenFromTemplateClicked(); }

        private void btnSaveTemplate_Click(object sender, EventArgs e) { imainCompositionPresenter.SaveAsTemplateClicked(); }

        private void sbItmExportEA_Click(object sender, EventArgs e) { imainCompositionPresenter.ExportEaClicked(); }

        private void sbItmSaveAsEA_Click(object sender, EventArgs e) { imainCompositionPresenter.SaveAsExpert_Click(); }

        private void sbItemExportAllEAs_Click(object sender, EventArgs e) { imainCompositionPresenter.ExportAllEa_Clicked(); }

        private void sbItmEASettings_Click(object sender, EventArgs e) { imainCompositionPresenter.GoToEASettings_Click(); }

        private void itmClosePage_Click(object sender, EventArgs e) { imainCompositionPresenter.ClosePageClicked(); }

        private void btnSaveAllStrategies_Click(object sender, EventArgs e)
        {
            imainCompositionPresenter.SaveAllStrategiesClicked();
        }

        private void btnCloseAllPages_Click(object sender, EventArgs e) { imainCompositionPresenter.CloseAllPagesClicked(); }

        private void itmGoUserFiles_Click(object sender, EventArgs e) { imainCompositionPresenter.GoUserFilesClick(); }

        private void itmExitProgram_Click(object sender, EventArgs e) { imainCompositionPresenter.ExitProgramClicked(); }

        private void btnUndo_Click(object sender, EventArgs e) { imainCompositionPresenter.UndoClicked(); }

        private void btnRedo_Click(object sender, EventArgs e) { imainCompositionPresenter.RedoClicked(); }

        private void itmCopyStrategy_Click(object sender, EventArgs e) { imainCompositionPresenter.CopyStrategyClick(); }

        private void itmPasteStrategy_Click(object sender, EventArgs e) { imainCompositionPresenter.PasteStrategyClick(); }

        private void btnStartPage_Click(object sender, EventArgs e) { imainCompositionPresenter.StartPageClicked(); }

        private void btnOutputLog_Click(object sender, EventArgs e) { imainCompositionPresenter.OutputLogClicked(); }

        private void btnTradeStatus_Click(object sender, EventArgs e) { imainCompositionPresenter.TradeStatusClicked(); }

        private void btnTradeJournal_Click(object sender, EventArgs e) { imainCompositionPresenter.TradeJournalClicked(); }

        private void btnAdditionalStats_Click(object sender, EventArgs e)
        {
            imainCompositionPresenter.AdditionalStatsClicked();
        }

        private void btnStrategyExplorer_Click(object sender, EventArgs e)
        {
            imainCompositionPresenter.StrategyExplorerClicked();
        }

        private void btnHistoryCenter_Click(object sender, EventArgs e) { imainCompositionPresenter.HistoryCenterClicked(); }

        private void btnRepository_Click(object sender, EventArgs e) { imainCompositionPresenter.ForexRepoClicked(); }

        private void btnControlPanel_Click(object sender, EventArgs e) { imainCompositionPresenter.ControlPanelClicked(); }

        private void itmCommandConsole_Click(object sender, EventArgs e)
        {
            imainCompositionPresenter.CommandConsoleClicked();
        }

        private void btnPortfolio_Click(object sender, EventArgs e) { imainCompositionPresenter.PortfolioClicked(); }

        /// <summary>
        /// CheckOnClick has already flipped Checked by the time Click fires. The new state is
        /// applied through the property and then read back from the toolbar to report to the
        /// presenter.
        /// </summary>
        private void itmMainToolbar_Click(object sender, EventArgs e)
        {
            IsMainToolbarVisible = itmMainToolbar.Checked;
            imainCompositionPresenter.MainToolbarVisibleClicked(IsMainToolbarVisible);
        }

        /// <summary>
        /// Same sequence as itmMainToolbar_Click, applied to the status strip.
        /// </summary>
        private void itmStatusBar_Click(object sender, EventArgs e)
        {
            IsStatusbarVisible = itmStatusBar.Checked;
            imainCompositionPresenter.StatusbarVisibleClicked(IsStatusbarVisible);
        }

        private void itmSymbols_Click(object sender, EventArgs e) { imainCompositionPresenter.SymbolsClicked(); }

        private void itmDataHorizon_Click(object sender, EventArgs e) { imainCompositionPresenter.DataHorizonClicked(); }

        private void itmDataSources_Click(object sender, EventArgs e) { imainCompositionPresenter.DataSourcesClicked(); }

        private void itmDataFeed_Click(object sender, EventArgs e) { imainCompositionPresenter.DataFeedClicked(); }

        private void itmImportJForex_Click(object sender, EventArgs e) { imainCompositionPresenter.ImportJForexClicked(); }

        private void itmImportMT4Hist_Click(object sender, EventArgs e) { imainCompositionPresenter.ImportMT4HistClicked(); }

        private void btnStartTradeAll_Click(object sender, EventArgs e) { imainCompositionPresenter.StartTradeAllClicked(); }

        private void btnStopTradeAll_Click(object sender, EventArgs e) { imainCompositionPresenter.StopTradeAllClicked(); }

        private void itemAutoStart_Click(object sender, EventArgs e) { imainCompositionPresenter.AutoStartClicked(); }

        private void itmInstallMT4Expert_Click(object sender, EventArgs e) { imainCompositionPresenter.InstallMT4BridgeClick(); }

        private void itmBrowseMT4Files_Click(object sender, EventArgs e) { imainCompositionPresenter.BrowseMT4FilesClick(); }

        private void itmGoHelp_Click(object sender, EventArgs e) { imainCompositionPresenter.GoHelpClicked(); }

        private void itmQuickStart_Click(object sender, EventArgs e) { imainCompositionPresenter.GoQuickStartClicked(); }
        
        private void itmGoForum_Click(object sender, EventArgs e) { imainCompositionPresenter.GoForumClicked(); }

        private void itmGoPurchase_Click(object sender, EventArgs e) { imainCompositionPresenter.GoPurchaseClicked(); }

        private void itmLicense_Click(object sender, EventArgs e) { imainCompositionPresenter.ShowLicenseClicked(); }
        
        private void itmAbout_Click(object sender, EventArgs e) { imainCompositionPresenter.ShowAboutBox(); }
        #endregion Toolbar and menu

        /// <summary>
        /// Disposes the component container only on an explicit dispose; base.Dispose then handles
        /// the child controls, including the docked strips and the workspace panel.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Creates every strip item, fills the menus and the toolbar while layout is suspended, and
        /// then resumes layout once for each strip and for this control. The fill panel is added to
        /// Controls first and the status strip last. Because docking is processed from the back of
        /// the z-order, the menu, toolbar and status strip claim their edges before the panel fills
        /// what remains. Many menu items subscribe the same handler as their toolbar button.
        /// </summary>
        private void InitializeComponent()
        {
            mainStatusStrip = new StatusStrip();
            lblBusyStatus = new ToolStripStatusLabel();
            lblWarningStatus = new ToolStripStatusLabel();
            lblAccountStatus = new ToolStripStatusLabel();
            lblDyamicInfo = new ToolStripStatusLabel();
            mainMenuStrip = new MenuStrip();
            itmFile = new ToolStripMenuItem();
            itmNewStrategy = new ToolStripMenuItem();
            itmOpenStrategy = new ToolStripMenuItem();
            itmOpenStrategyDef = new ToolStripMenuItem();
            itmSaveStrategy = new ToolStripMenuItem();
            itmSaveAsStrategy = new ToolStripMenuItem();
            itmClosePage = new ToolStripMenuItem();
            toolStripSeparator23 = new ToolStripSeparator();
            itmSaveAllStrategies = new ToolStripMenuItem();
            itmCloseAllPages = new ToolStripMenuItem();
            toolStripSeparator1 = new ToolStripSeparator();
            itmOpenTemplate = new ToolStripMenuItem();
            itmSaveTemplate = new ToolStripMenuItem();
            toolStripSeparator17 = new ToolStripSeparator();
            itmGoUserFiles = new ToolStripMenuItem();
            toolStripSeparator2 = new ToolStripSeparator();
            itmExitProgram = new ToolStripMenuItem();
            itmEdit = new ToolStripMenuItem();
            itmUndo = new ToolStripMenuItem();
            itmRedo = new ToolStripMenuItem();
            toolStripSeparator12 = new ToolStripSeparator();
            itmCopyStrategy = new ToolStripMenuItem();
            itmPasteStrategy = new ToolStripMenuItem();
            itmView = new ToolStripMenuItem();
            itmLanguage = new ToolStripMenuItem();
            itmStartPage = new ToolStripMenuItem();
            itmHistoryCenter = new ToolStripMenuItem();
            itmForexRepo = new ToolStripMenuItem();
            itmControlPanel = new ToolStripMenuItem();
            toolStripSeparator7 = new ToolStripSeparator();
            itmOutputLog = new ToolStripMenuItem();
            itmTradeStatus = new ToolStripMenuItem();
            itmTradeJournal = new ToolStripMenuItem();
            toolStripSeparator21 = new ToolStripSeparator();
            itmAdditionalStats = new ToolStripMenuItem();
            itmStrategyExplorer = new ToolStripMenuItem();
            itmStrategyPortfolio = new ToolStripMenuItem();
            itmCommandConsole = new ToolStripMenuItem();
            toolStripSeparator4 = new ToolStripSeparator();
            itmMainToolbar = new ToolStripMenuItem();
            itmStatusBar = new ToolStripMenuItem();
            itmAccount = new ToolStripMenuItem();
            itmAccountSettings = new ToolStripMenuItem();
            itmMarket = new ToolStripMenuItem();
            itmSymbols = new ToolStripMenuItem();
            itmDataHorizon = new ToolStripMenuItem();
            toolStripSeparator14 = new ToolStripSeparator();
            itmDataSources = new ToolStripMenuItem();
            toolStripSeparator13 = new ToolStripSeparator();
            itmDataFeed = new ToolStripMenuItem();
            itmImportJForex = new ToolStripMenuItem();
            itmImportMT4Hist = new ToolStripMenuItem();
            itmStrategy = new ToolStripMenuItem();
            itmExportEA = new ToolStripMenuItem();
            itmExpartAllEa = new ToolStripMenuItem();
            itmSaveAsExpertAdvisor = new ToolStripMenuItem();
            itmImportExpertAdvisor = new ToolStripMenuItem();
            toolStripSeparator28 = new ToolStripSeparator();
            itmRecalculateStrategy = new ToolStripMenuItem();
            itmTrade = new ToolStripMenuItem();
            itmStartTradeAll = new ToolStripMenuItem();
            itmStopTradeAll = new ToolStripMenuItem();
            toolStripSeparator9 = new ToolStripSeparator();
            itemAutoStart = new ToolStripMenuItem();
            toolStripSeparator18 = new ToolStripSeparator();
            itmInstallMT4Expert = new ToolStripMenuItem();
            itmBrowseMT4Files = new ToolStripMenuItem();
            itmHelp = new ToolStripMenuItem();
            itmGoHelp = new ToolStripMenuItem();
            itmQuickStart = new ToolStripMenuItem();
            itmGoForum = new ToolStripMenuItem();
            toolStripSeparator15 = new ToolStripSeparator();
            itmGoPurchase = new ToolStripMenuItem();
            itmLicense = new ToolStripMenuItem();
            toolStripSeparator16 = new ToolStripSeparator();
            itmAbout = new ToolStripMenuItem();
            toolStripSeparator19 = new ToolStripSeparator();
            mainToolStrip = new ToolStrip();
            btnNewStrategy = new ToolStripButton();
            btnOpenStrategy = new ToolStripButton();
            btnSaveStrategy = new ToolStripButton();
            btnSaveAsStrategy = new ToolStripButton();
            toolStripSeparator26 = new ToolStripSeparator();
            btnSaveAllStrategies = new ToolStripButton();
            btnCloseAllPages = new ToolStripButton();
            toolStripSeparator24 = new ToolStripSeparator();
            btnOpenTemplate = new ToolStripButton();
            btnSaveTemplate = new ToolStripButton();
            toolStripSeparator22 = new ToolStripSeparator();
            sbExportEA = new ToolStripSplitButton();
            sbItmExportEA = new ToolStripMenuItem();
            sbItemExportAllEAs = new ToolStripMenuItem();
            sbItmSaveAsEA = new ToolStripMenuItem();
            toolStripSeparator27 = new ToolStripSeparator();
            sbItemImportExpertAdvisor = new ToolStripMenuItem();
            toolStripSeparator25 = new ToolStripSeparator();
            sbItmEASettings = new ToolStripMenuItem();
            toolStripSeparator3 = new ToolStripSeparator();
            btnUndo = new ToolStripButton();
            btnRedo = new ToolStripButton();
            toolStripSeparator8 = new ToolStripSeparator();
            btnStartTradeAll = new ToolStripButton();
            btnStopTradeAll = new ToolStripButton();
            toolStripSeparator11 = new ToolStripSeparator();
            btnStartPage = new ToolStripButton();
            btnHistoryCenter = new ToolStripButton();
            btnRepository = new ToolStripButton();
            btnControlPanel = new ToolStripButton();
            toolStripSeparator6 = new ToolStripSeparator();
            btnOutputLog = new ToolStripButton();
            btnTradeStatus = new ToolStripButton();
            btnTradeJournal = new ToolStripButton();
            toolStripSeparator20 = new ToolStripSeparator();
            btnAdditionalStats = new ToolStripButton();
            btnStrategyExplorer = new ToolStripButton();
            btnPortfolio = new ToolStripButton();
            toolStripSeparator5 = new ToolStripSeparator();
            btnContextHelp = new ToolStripButton();
            btnFeedback = new ToolStripButton();
            toolStripSeparator10 = new ToolStripSeparator();
            mainWorkspace = new Panel();
            toolStripButton1 = new ToolStripButton();
            toolStripSeparator29 = new ToolStripSeparator();
            mainStatusStrip.SuspendLayout();
            mainMenuStrip.SuspendLayout();
            mainToolStrip.SuspendLayout();
            SuspendLayout();
            // 
            // mainStatusStrip
            // 
            mainStatusStrip.Items.AddRange(new ToolStripItem[]
            {
                lblBusyStatus, lblWarningStatus, lblAccountStatus, lblDyamicInfo
            });
            mainStatusStrip.Location = new Point(0, 382);
            mainStatusStrip.Name = "mainStatusStrip";
            mainStatusStrip.Padding = new Padding(1, 0, 16, 0);
            mainStatusStrip.Size = new Size(767, 22);
            mainStatusStrip.SizingGrip = false;
            mainStatusStrip.TabIndex = 1;
            // 
            // lblBusyStatus
            // 
            lblBusyStatus.BackColor = SystemColors.Control;
            lblBusyStatus.ForeColor = SystemColors.ControlText;
            lblBusyStatus.Name = "lblBusyStatus";
            lblBusyStatus.Size = new Size(130, 17);
            lblBusyStatus.Text = "Generating... (+3 more)";
            lblBusyStatus.MouseEnter += lblBusyStatus_MouseEnter;
            lblBusyStatus.MouseLeave += lblBusyStatus_MouseLeave;
            // 
            // lblWarningStatus
            // 
            lblWarningStatus.Margin = new Padding(10, 3, 0, 2);
            lblWarningStatus.Name = "lblWarningStatus";
            lblWarningStatus.Overflow = ToolStripItemOverflow.Never;
            lblWarningStatus.Size = new Size(107, 17);
            lblWarningStatus.Text = "Warnings occurred";
            lblWarningStatus.TextAlign = ContentAlignment.MiddleLeft;
            lblWarningStatus.Click += lblWarningStatus_Click;
            // 
            // lblAccountStatus
            // 
            lblAccountStatus.Margin = new Padding(10, 3, 0, 2);
            lblAccountStatus.Name = "lblAccountStatus";
            lblAccountStatus.Size = new Size(86, 17);
            lblAccountStatus.Text = "Account status";
            // 
            // lblDyamicInfo
            // 
            lblDyamicInfo.Margin = new Padding(10, 3, 0, 2);
            lblDyamicInfo.Name = "lblDyamicInfo";
            lblDyamicInfo.Size = new Size(78, 17);
            lblDyamicInfo.Text = "Dynamic Info";
            // 
            // mainMenuStrip
            // 
            mainMenuStrip.Items.AddRange(new ToolStripItem[]
            {
                itmFile, itmEdit, itmView, itmAccount, itmMarket, itmStrategy, itmTrade, itmHelp
            });
            mainMenuStrip.Location = new Point(0, 0);
            mainMenuStrip.Name = "mainMenuStrip";
            mainMenuStrip.Padding = new Padding(0, 2, 0, 2);
            mainMenuStrip.Size = new Size(767, 24);
            mainMenuStrip.TabIndex = 2;
            // 
            // itmFile
            // 
            itmFile.DropDownItems.AddRange(new ToolStripItem[]
            {
                itmNewStrategy, itmOpenStrategy, itmOpenStrategyDef, itmSaveStrategy, itmSaveAsStrategy,
                itmClosePage, toolStripSeparator23, itmSaveAllStrategies, itmCloseAllPages, toolStripSeparator1,
                itmOpenTemplate, itmSaveTemplate, toolStripSeparator17, itmGoUserFiles, toolStripSeparator2,
                itmExitProgram
            });
            itmFile.Name = "itmFile";
            itmFile.Size = new Size(40, 20);
            itmFile.Text = "FILE";
            // 
            // itmNewStrategy
            // 
            itmNewStrategy.Image = Resources.add_document;
            itmNewStrategy.Name = "itmNewStrategy";
            itmNewStrategy.ShortcutKeys = Keys.Control | Keys.N;
            itmNewStrategy.Size = new Size(228, 22);
            itmNewStrategy.Text = "New";
            itmNewStrategy.Click += btnNewStrategy_Click;
            // 
            // itmOpenStrategy
            // 
            itmOpenStrategy.Image = Resources.open;
            itmOpenStrategy.Name = "itmOpenStrategy";
            itmOpenStrategy.ShortcutKeys = Keys.Control | Keys.O;
            itmOpenStrategy.Size = new Size(228, 22);
            itmOpenStrategy.Text = "Open...";
            itmOpenStrategy.ToolTipText = "Open a strategy from last location";
            itmOpenStrategy.Click += btnOpenStrategy_Click;
            // 
            // itmOpenStrategyDef
            // 
            itmOpenStrategyDef.Image = Resources.open;
            itmOpenStrategyDef.Name = "itmOpenStrategyDef";
            itmOpenStrategyDef.ShortcutKeys = Keys.Control | Keys.Shift | Keys.O;
            itmOpenStrategyDef.Size = new Size(228, 22);
            itmOpenStrategyDef.Text = "Open Default...";
            itmOpenStrategyDef.ToolTipText = "Open a strategy from default location";
            itmOpenStrategyDef.Click += itmOpenStrategyDef_Click;
            // 
            // itmSaveStrategy
            // 
            itmSaveStrategy.Image = Resources.save;
            itmSaveStrategy.Name = "itmSaveStrategy";
            itmSaveStrategy.ShortcutKeys = Keys.Control | Keys.S;
            itmSaveStrategy.Size = new Size(228, 22);
            itmSaveStrategy.Text = "Save";
            itmSaveStrategy.Click += btnSaveStrategy_Click;
            // 
            // itmSaveAsStrategy
            // 
            itmSaveAsStrategy.Image = Resources.save_as;
            itmSaveAsStrategy.Name = "itmSaveAsStrategy";
            itmSaveAsStrategy.ShortcutKeys = Keys.Control | Keys.Shift | Keys.S;
            itmSaveAsStrategy.Size = new Size(228, 22);
            itmSaveAsStrategy.Text = "Save As...";
            itmSaveAsStrategy.Click += btnSaveAsStrategy_Click;
            // 
            // itmClosePage
            // 
            itmClosePage.Image = Resources.action_cancel;
            itmClosePage.Name = "itmClosePage";
            itmClosePage.ShortcutKeys = Keys.Control | Keys.F4;
            itmClosePage.Size = new Size(228, 22);
            itmClosePage.Text = "Close";
            itmClosePage.Click += itmClosePage_Click;
            // 
            // toolStripSeparator23
            // 
            toolStripSeparator23.Name = "toolStripSeparator23";
            toolStripSeparator23.Size = new Size(225, 6);
            // 
            // itmSaveAllStrategies
            // 
            itmSaveAllStrategies.Image = Resources.save_all;
            itmSaveAllStrategies.Name = "itmSaveAllStrategies";
            itmSaveAllStrategies.Size = new Size(228, 22);
            itmSaveAllStrategies.Text = "Save All";
            itmSaveAllStrategies.Click += btnSaveAllStrategies_Click;
            // 
            // itmCloseAllPages
            // 
            itmCloseAllPages.Image = Resources.close_all;
            itmCloseAllPages.Name = "itmCloseAllPages";
            itmCloseAllPages.Size = new Size(228, 22);
            itmCloseAllPages.Text = "Close All";
            itmCloseAllPages.Click += btnCloseAllPages_Click;
            // 
            // toolStripSeparator1
            // 
            toolStripSeparator1.Name = "toolStripSeparator1";
            toolStripSeparator1.Size = new Size(225, 6);
            // 
            // itmOpenTemplate
            // 
            itmOpenTemplate.Image = Resources.open_from_template;
            itmOpenTemplate.Name = "itmOpenTemplate";
            itmOpenTemplate.ShortcutKeys = Keys.Control | Keys.T;
            itmOpenTemplate.Size = new Size(228, 22);
            itmOpenTemplate.Text = "Open Template";
            itmOpenTemplate.ToolTipText = "Open a new strategy from a template.";
            itmOpenTemplate.Click += btnOpenTemplate_Click;
            // 
            // itmSaveTemplate
            // 
            itmSaveTemplate.Image = Resources.save_as_template;
            itmSaveTemplate.Name = "itmSaveTemplate";
            itmSaveTemplate.ShortcutKeys = Keys.Control | Keys.Shift | Keys.T;
            itmSaveTemplate.Size = new Size(228, 22);
            itmSaveTemplate.Text = "Save Template";
            itmSaveTemplate.ToolTipText = "Save the current strategy as a template.";
            itmSaveTemplate.Click += btnSaveTemplate_Click;
            // 
            // toolStripSeparator17
            // 
            toolStripSeparator17.Name = "toolStripSeparator17";
            toolStripSeparator17.Size = new Size(225, 6);
            // 
            // itmGoUserFiles
            // 
            itmGoUserFiles.Image = Resources.arrow_open;
            itmGoUserFiles.Name = "itmGoUserFiles";
            itmGoUserFiles.Size = new Size(228, 22);
            itmGoUserFiles.Text = "User Files Folder...";
            itmGoUserFiles.ToolTipText = "Open folder in File Explorer";
            itmGoUserFiles.Click += itmGoUserFiles_Click;
            // 
            // toolStripSeparator2
            // 
            toolStripSeparator2.Name = "toolStripSeparator2";
            toolStripSeparator2.Size = new Size(225, 6);
            // 
            // itmExitProgram
            // 
            itmExitProgram.Image = Resources.exit;
            itmExitProgram.Name = "itmExitProgram";
            itmExitProgram.Size = new Size(228, 22);
            itmExitProgram.Text = "Exit Program";
            itmExitProgram.Click += itmExitProgram_Click;
            // 
            // itmEdit
            // 
            itmEdit.DropDownItems.AddRange(new ToolStripItem[]
            {
                itmUndo, itmRedo, toolStripSeparator12, itmCopyStrategy, itmPasteStrategy
            });
            itmEdit.Name = "itmEdit";
            itmEdit.Size = new Size(43, 20);
            itmEdit.Text = "EDIT";
            // 
            // itmUndo
            // 
            itmUndo.Image = Resources.undo;
            itmUndo.Name = "itmUndo";
            itmUndo.ShortcutKeys = Keys.Control | Keys.Z;
            itmUndo.Size = new Size(148, 22);
            itmUndo.Text = "Undo";
            itmUndo.Click += btnUndo_Click;
            // 
            // itmRedo
            // 
            itmRedo.Image = Resources.redo;
            itmRedo.Name = "itmRedo";
            itmRedo.ShortcutKeys = Keys.Control | Keys.Y;
            itmRedo.Size = new Size(148, 22);
            itmRedo.Text = "Redo";
            itmRedo.Click += btnRedo_Click;
            // 
            // toolStripSeparator12
            // 
            toolStripSeparator12.Name = "toolStripSeparator12";
            toolStripSeparator12.Size = new Size(145, 6);
            // 
            // itmCopyStrategy
            // 
            itmCopyStrategy.Image = Resources.copy;
            itmCopyStrategy.Name = "itmCopyStrategy";
            itmCopyStrategy.Size = new Size(148, 22);
            itmCopyStrategy.Text = "Copy Strategy";
            itmCopyStrategy.ToolTipText = "Copy the entire strategy to the clipboard";
            itmCopyStrategy.Click += itmCopyStrategy_Click;
            // 
            // itmPasteStrategy
            // 
            itmPasteStrategy.Image = Resources.paste;
            itmPasteStrategy.Name = "itmPasteStrategy";
            itmPasteStrategy.Size = new Size(148, 22);
            itmPasteStrategy.Text = "Paste Strategy";
            itmPasteStrategy.ToolTipText = "Load a strategy from the clipboard";
            itmPasteStrategy.Click += itmPasteStrategy_Click;
            // 
            // itmView
            // 
            itmView.DropDownItems.AddRange(new ToolStripItem[]
            {
                itmLanguage, itmStartPage, itmHistoryCenter, itmForexRepo, itmControlPanel, toolStripSeparator7,
                itmOutputLog, itmTradeStatus, itmTradeJournal, toolStripSeparator21, itmAdditionalStats,
                itmStrategyExplorer, itmStrategyPortfolio, itmCommandConsole, toolStripSeparator4,
                itmMainToolbar, itmStatusBar
            });
            itmView.Name = "itmView";
            itmView.Size = new Size(46, 20);
            itmView.Text = "VIEW";
            // 
            // itmLanguage
            // 
            itmLanguage.Name = "itmLanguage";
            itmLanguage.Size = new Size(218, 22);
            itmLanguage.Text = "Language";
            // 
            // itmStartPage
            // 
            itmStartPage.Image = Resources.home_black;
            itmStartPage.Name = "itmStartPage";
            itmStartPage.Size = new Size(218, 22);
            itmStartPage.Text = "Start Page";
            itmStartPage.Click += btnStartPage_Click;
            // 
            // itmHistoryCenter
            // 
            itmHistoryCenter.Image = Resources.data_table;
            itmHistoryCenter.Name = "itmHistoryCenter";
            itmHistoryCenter.Size = new Size(218, 22);
            itmHistoryCenter.Text = "History Center";
            itmHistoryCenter.Click += btnHistoryCenter_Click;
            // 
            // itmForexRepo
            // 
            itmForexRepo.Image = Resources.library;
            itmForexRepo.Name = "itmForexRepo";
            itmForexRepo.Size = new Size(218, 22);
            itmForexRepo.Text = "Repository";
            itmForexRepo.Click += btnRepository_Click;
            // 
            // itmControlPanel
            // 
            itmControlPanel.Image = Resources.gear;
            itmControlPanel.Name = "itmControlPanel";
            itmControlPanel.Size = new Size(218, 22);
            itmControlPanel.Text = "Control Panel";
            itmControlPanel.Click += btnControlPanel_Click;
            // 
            // toolStripSeparator7
            // 
            toolStripSeparator7.Name = "toolStripSeparator7";
            toolStripSeparator7.Size = new Size(215, 6);
            // 
            // itmOutputLog
            // 
            itmOutputLog.Image = Resources.list;
            itmOutputLog.Name = "itmOutputLog";
            itmOutputLog.Size = new Size(218, 22);
            itmOutputLog.Text = "Output Log";
            itmOutputLog.Click += btnOutputLog_Click;
            // 
            // itmTradeStatus
            // 
            itmTradeStatus.Image = Resources.manifest;
            itmTradeStatus.Name = "itmTradeStatus";
            itmTradeStatus.Size = new Size(218, 22);
            itmTradeStatus.Text = "Trade Status";
            itmTradeStatus.Click += btnTradeStatus_Click;
            // 
            // itmTradeJournal
            // 
            itmTradeJournal.Image = Resources.notebook;
            itmTradeJournal.Name = "itmTradeJournal";
            itmTradeJournal.Size = new Size(218, 22);
            itmTradeJournal.Text = "Trade Journal";
            itmTradeJournal.Click += btnTradeJournal_Click;
            // 
            // toolStripSeparator21
            // 
            toolStripSeparator21.Name = "toolStripSeparator21";
            toolStripSeparator21.Size = new Size(215, 6);
            // 
            // itmAdditionalStats
            // 
            itmAdditionalStats.Image = Resources.kpi;
            itmAdditionalStats.Name = "itmAdditionalStats";
            itmAdditionalStats.Size = new Size(218, 22);
            itmAdditionalStats.Text = "Additional Statistics";
            itmAdditionalStats.Click += btnAdditionalStats_Click;
            // 
            // itmStrategyExplorer
            // 
            itmStrategyExplorer.Image = Resources.source;
            itmStrategyExplorer.Name = "itmStrategyExplorer";
            itmStrategyExplorer.Size = new Size(218, 22);
            itmStrategyExplorer.Text = "Strategy Explorer";
            itmStrategyExplorer.Click += btnStrategyExplorer_Click;
            // 
            // itmStrategyPortfolio
            // 
            itmStrategyPortfolio.Image = Resources.brief_case;
            itmStrategyPortfolio.Name = "itmStrategyPortfolio";
            itmStrategyPortfolio.Size = new Size(218, 22);
            itmStrategyPortfolio.Text = "Strategy Portfolio";
            itmStrategyPortfolio.Click += btnPortfolio_Click;
            // 
            // itmCommandConsole
            // 
            itmCommandConsole.Image = Resources.prompt;
            itmCommandConsole.Name = "itmCommandConsole";
            itmCommandConsole.Size = new Size(218, 22);
            itmCommandConsole.Text = "Command Console";
            itmCommandConsole.Click += itmCommandConsole_Click;
            // 
            // toolStripSeparator4
            // 
            toolStripSeparator4.Name = "toolStripSeparator4";
            toolStripSeparator4.Size = new Size(215, 6);
            // 
            // itmMainToolbar
            // 
            itmMainToolbar.CheckOnClick = true;
            itmMainToolbar.Name = "itmMainToolbar";
            itmMainToolbar.ShortcutKeys = Keys.Control | Keys.Shift | Keys.B;
            itmMainToolbar.Size = new Size(218, 22);
            itmMainToolbar.Text = "Main Toolbar";
            itmMainToolbar.Click += itmMainToolbar_Click;
            // 
            // itmStatusBar
            // 
            itmStatusBar.CheckOnClick = true;
            itmStatusBar.Name = "itmStatusBar";
            itmStatusBar.ShortcutKeys = Keys.Control | Keys.Shift | Keys.R;
            itmStatusBar.Size = new Size(218, 22);
            itmStatusBar.Text = "Status Bar";
            itmStatusBar.Click += itmStatusBar_Click;
            // 
            // itmAccount
            // 
            itmAccount.DropDownItems.AddRange(new ToolStripItem[] { itmAccountSettings });
            itmAccount.Name = "itmAccount";
            itmAccount.Size = new Size(76, 20);
            itmAccount.Text = "ACCOUNT";
            // 
            // itmAccountSettings
            // 
            itmAccountSettings.Image = Resources.script;
            itmAccountSettings.Name = "itmAccountSettings";
            itmAccountSettings.Size = new Size(164, 22);
            itmAccountSettings.Text = "Account Settings";
            itmAccountSettings.ToolTipText = "Account Settings page in Control Panel";
            itmAccountSettings.Click += itmAccountSettings_Click;
            // 
            // itmMarket
            // 
            itmMarket.DropDownItems.AddRange(new ToolStripItem[]
            {
                itmSymbols, itmDataHorizon, toolStripSeparator14, itmDataSources, toolStripSeparator13,
                itmDataFeed, itmImportJForex, itmImportMT4Hist
            });
            itmMarket.Name = "itmMarket";
            itmMarket.Size = new Size(65, 20);
            itmMarket.Text = "MARKET";
            // 
            // itmSymbols
            // 
            itmSymbols.Image = Resources.money;
            itmSymbols.Name = "itmSymbols";
            itmSymbols.Size = new Size(240, 22);
            itmSymbols.Text = "Symbol Settings...";
            itmSymbols.ToolTipText = "Symbols page on Control Panel.";
            itmSymbols.Click += itmSymbols_Click;
            // 
            // itmDataHorizon
            // 
            itmDataHorizon.Image = Resources.calendar;
            itmDataHorizon.Name = "itmDataHorizon";
            itmDataHorizon.Size = new Size(240, 22);
            itmDataHorizon.Text = "Data Horizon...";
            itmDataHorizon.ToolTipText = "Data Horizon page on Control Panel.";
            itmDataHorizon.Click += itmDataHorizon_Click;
            // 
            // toolStripSeparator14
            // 
            toolStripSeparator14.Name = "toolStripSeparator14";
            toolStripSeparator14.Size = new Size(237, 6);
            // 
            // itmDataSources
            // 
            itmDataSources.Image = Resources.data_directory;
            itmDataSources.Name = "itmDataSources";
            itmDataSources.Size = new Size(240, 22);
            itmDataSources.Text = "Data Sources...";
            itmDataSources.ToolTipText = "Data Source page on Control Panel.";
            itmDataSources.Click += itmDataSources_Click;
            // 
            // toolStripSeparator13
            // 
            toolStripSeparator13.Name = "toolStripSeparator13";
            toolStripSeparator13.Size = new Size(237, 6);
            // 
            // itmDataFeed
            // 
            itmDataFeed.Image = Resources.download_data;
            itmDataFeed.Name = "itmDataFeed";
            itmDataFeed.Size = new Size(240, 22);
            itmDataFeed.Text = "Download History Data...";
            itmDataFeed.Click += itmDataFeed_Click;
            // 
            // itmImportJForex
            // 
            itmImportJForex.Image = Resources.jforex;
            itmImportJForex.Name = "itmImportJForex";
            itmImportJForex.Size = new Size(240, 22);
            itmImportJForex.Text = "Import JForex Data Files...";
            itmImportJForex.ToolTipText = "JForex data import page on History Center.";
            itmImportJForex.Click += itmImportJForex_Click;
            // 
            // itmImportMT4Hist
            // 
            itmImportMT4Hist.Image = Resources.metatrader4;
            itmImportMT4Hist.Name = "itmImportMT4Hist";
            itmImportMT4Hist.Size = new Size(240, 22);
            itmImportMT4Hist.Text = "Import MT4 History Data Files...";
            itmImportMT4Hist.Click += itmImportMT4Hist_Click;
            // 
            // itmStrategy
            // 
            itmStrategy.DropDownItems.AddRange(new ToolStripItem[]
            {
                itmExportEA, itmExpartAllEa, itmSaveAsExpertAdvisor, toolStripSeparator29, itmImportExpertAdvisor,
                toolStripSeparator28, itmRecalculateStrategy
            });
            itmStrategy.Name = "itmStrategy";
            itmStrategy.Size = new Size(75, 20);
            itmStrategy.Text = "STRATEGY";
            // 
            // itmExportEA
            // 
            itmExportEA.Image = Resources.expert4;
            itmExportEA.Name = "itmExportEA";
            itmExportEA.Size = new Size(237, 22);
            itmExportEA.Text = "Export Expert Advisor to MT4/5";
            itmExportEA.Click += sbItmExportEA_Click;
            // 
            // itmExpartAllEa
            // 
            itmExpartAllEa.Image = Resources.expert4;
            itmExpartAllEa.Name = "itmExpartAllEa";
            itmExpartAllEa.Size = new Size(237, 22);
            itmExpartAllEa.Text = "Export All Strategies to MT4/5";
            itmExpartAllEa.Click += sbItemExportAllEAs_Click;
            // 
            // itmSaveAsExpertAdvisor
            // 
            itmSaveAsExpertAdvisor.Image = Resources.save_as;
            itmSaveAsExpertAdvisor.Name = "itmSaveAsExpertAdvisor";
            itmSaveAsExpertAdvisor.Size = new Size(237, 22);
            itmSaveAsExpertAdvisor.Text = "Save As Expert Advisor...";
            itmSaveAsExpertAdvisor.Click += sbItmSaveAsEA_Click;
            // 
            // itmImportExpertAdvisor
            // 
            itmImportExpertAdvisor.Image = Resources.open;
            itmImportExpertAdvisor.Name = "itmImportExpertAdvisor";
            itmImportExpertAdvisor.Size = new Size(237, 22);
            itmImportExpertAdvisor.Text = "Import Expert Advisor Back...";
            itmImportExpertAdvisor.Click += sbItemImportExpertAdvisor_Click;
            // 
            // toolStripSeparator28
            // 
            toolStripSeparator28.Name = "toolStripSeparator28";
            toolStripSeparator28.Size = new Size(234, 6);
            // 
            // itmRecalculateStrategy
            // 
            itmRecalculateStrategy.Image = Resources.recalculate;
            itmRecalculateStrategy.Name = "itmRecalculateStrategy";
            itmRecalculateStrategy.ShortcutKeys = Keys.F5;
            itmRecalculateStrategy.Size = new Size(237, 22);
            itmRecalculateStrategy.Text = "Recalculate Strategy";
            itmRecalculateStrategy.Click += itmRecalculateStrategy_Click;
            // 
            // itmTrade
            // 
            itmTrade.DropDownItems.AddRange(new ToolStripItem[]
            {
                itmStartTradeAll, itmStopTradeAll, toolStripSeparator9, itemAutoStart, toolStripSeparator18,
                itmInstallMT4Expert, itmBrowseMT4Files
            });
            itmTrade.Name = "itmTrade";
            itmTrade.Size = new Size(69, 20);
            itmTrade.Text = "TRADING";
            // 
            // itmStartTradeAll
            // 
            itmStartTradeAll.Image = Resources.arrow_run;
            itmStartTradeAll.Name = "itmStartTradeAll";
            itmStartTradeAll.Size = new Size(238, 22);
            itmStartTradeAll.Text = "Start Trade All";
            itmStartTradeAll.Click += btnStartTradeAll_Click;
            // 
            // itmStopTradeAll
            // 
            itmStopTradeAll.Image = Resources.stop;
            itmStopTradeAll.Name = "itmStopTradeAll";
            itmStopTradeAll.Size = new Size(238, 22);
            itmStopTradeAll.Text = "Stop Trade All";
            itmStopTradeAll.Click += btnStopTradeAll_Click;
            // 
            // toolStripSeparator9
            // 
            toolStripSeparator9.Name = "toolStripSeparator9";
            toolStripSeparator9.Size = new Size(235, 6);
            // 
            // itemAutoStart
            // 
            itemAutoStart.Image = Resources.arrow_run;
            itemAutoStart.Name = "itemAutoStart";
            itemAutoStart.ShortcutKeys = Keys.Control | Keys.Shift | Keys.A;
            itemAutoStart.Size = new Size(238, 22);
            itemAutoStart.Text = "Trader Auto Start";
            itemAutoStart.Click += itemAutoStart_Click;
            // 
            // toolStripSeparator18
            // 
            toolStripSeparator18.Name = "toolStripSeparator18";
            toolStripSeparator18.Size = new Size(235, 6);
            // 
            // itmInstallMT4Expert
            // 
            itmInstallMT4Expert.Image = Resources.metatrader4;
            itmInstallMT4Expert.Name = "itmInstallMT4Expert";
            itmInstallMT4Expert.Size = new Size(238, 22);
            itmInstallMT4Expert.Text = "Run Bridge Installer...";
            itmInstallMT4Expert.Click += itmInstallMT4Expert_Click;
            // 
            // itmBrowseMT4Files
            // 
            itmBrowseMT4Files.Image = Resources.arrow_open;
            itmBrowseMT4Files.Name = "itmBrowseMT4Files";
            itmBrowseMT4Files.Size = new Size(238, 22);
            itmBrowseMT4Files.Text = "FSB-MT4 Bridge files...";
            itmBrowseMT4Files.ToolTipText = "Open folder in File Explorer.";
            itmBrowseMT4Files.Click += itmBrowseMT4Files_Click;
            // 
            // itmHelp
            // 
            itmHelp.DropDownItems.AddRange(new ToolStripItem[]
            {
                itmGoHelp, itmQuickStart, itmGoForum, toolStripSeparator15, itmGoPurchase, itmLicense,
                toolStripSeparator16, itmAbout
            });
            itmHelp.Name = "itmHelp";
            itmHelp.Size = new Size(47, 20);
            itmHelp.Text = "HELP";
            // 
            // itmGoHelp
            // 
            itmGoHelp.Image = Resources.annotations_help;
            itmGoHelp.Name = "itmGoHelp";
            itmGoHelp.Size = new Size(183, 22);
            itmGoHelp.Text = "View Online Help...";
            itmGoHelp.Click += itmGoHelp_Click;
            // 
            // itmQuickStart
            // 
            itmQuickStart.Image = Resources.information;
            itmQuickStart.Name = "itmQuickStart";
            itmQuickStart.Size = new Size(183, 22);
            itmQuickStart.Text = "Quick Start Guide...";
            itmQuickStart.Click += itmQuickStart_Click;
            // 
            // itmGoForum
            // 
            itmGoForum.Image = Resources.forum_icon;
            itmGoForum.Name = "itmGoForum";
            itmGoForum.Size = new Size(183, 22);
            itmGoForum.Text = "Support Forum...";
            itmGoForum.Click += itmGoForum_Click;
            // 
            // toolStripSeparator15
            // 
            toolStripSeparator15.Name = "toolStripSeparator15";
            toolStripSeparator15.Size = new Size(180, 6);
            // 
            // itmGoPurchase
            // 
            itmGoPurchase.Image = Resources.shield_green;
            itmGoPurchase.Name = "itmGoPurchase";
            itmGoPurchase.Size = new Size(183, 22);
            itmGoPurchase.Text = "Purchase License...";
            itmGoPurchase.ToolTipText = "Visit Products webpage";
            itmGoPurchase.Click += itmGoPurchase_Click;
            // 
            // itmLicense
            // 
            itmLicense.Image = Resources.shield_yelow;
            itmLicense.Name = "itmLicense";
            itmLicense.Size = new Size(183, 22);
            itmLicense.Text = "Enter License Code...";
            itmLicense.ToolTipText = "Enter or manage your license code";
            itmLicense.Click += itmLicense_Click;
            // 
            // toolStripSeparator16
            // 
            toolStripSeparator16.Name = "toolStripSeparator16";
            toolStripSeparator16.Size = new Size(180, 6);
            // 
            // itmAbout
            // 
            itmAbout.Image = Resources.information;
            itmAbout.Name = "itmAbout";
            itmAbout.Size = new Size(183, 22);
            itmAbout.Text = "About...";
            itmAbout.Click += itmAbout_Click;
            // 
            // toolStripSeparator19
            // 
            toolStripSeparator19.Name = "toolStripSeparator19";
            toolStripSeparator19.Size = new Size(215, 6);
            // 
            // mainToolStrip
            // 
            mainToolStrip.Items.AddRange(new ToolStripItem[]
            {
                btnNewStrategy, btnOpenStrategy, btnSaveStrategy, btnSaveAsStrategy, toolStripSeparator26,
                btnSaveAllStrategies, btnCloseAllPages, toolStripSeparator24, btnOpenTemplate, btnSaveTemplate,
                toolStripSeparator22, sbExportEA, toolStripSeparator3, btnUndo, btnRedo, toolStripSeparator8,
                btnStartTradeAll, btnStopTradeAll, toolStripSeparator11, btnStartPage, btnHistoryCenter,
                btnRepository, btnControlPanel, toolStripSeparator6, btnOutputLog, btnTradeStatus,
                btnTradeJournal, toolStripSeparator20, btnAdditionalStats, btnStrategyExplorer, btnPortfolio,
                toolStripSeparator5, btnContextHelp, btnFeedback
            });
            mainToolStrip.Location = new Point(0, 24);
            mainToolStrip.Name = "mainToolStrip";
            mainToolStrip.Size = new Size(767, 25);
            mainToolStrip.TabIndex = 3;
            mainToolStrip.Tag = "mainToolStrip";
            mainToolStrip.Text = "mainToolStrip";
            // 
            // btnNewStrategy
            // 
            btnNewStrategy.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnNewStrategy.Image = Resources.add_document;
            btnNewStrategy.ImageTransparentColor = Color.Magenta;
            btnNewStrategy.Name = "btnNewStrategy";
            btnNewStrategy.Size = new Size(23, 22);
            btnNewStrategy.Text = "New Strategy";
            btnNewStrategy.Click += btnNewStrategy_Click;
            // 
            // btnOpenStrategy
            // 
            btnOpenStrategy.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnOpenStrategy.Image = Resources.open;
            btnOpenStrategy.ImageTransparentColor = Color.Magenta;
            btnOpenStrategy.Name = "btnOpenStrategy";
            btnOpenStrategy.Size = new Size(23, 22);
            btnOpenStrategy.Text = "Open Strategy";
            btnOpenStrategy.Click += btnOpenStrategy_Click;
            // 
            // btnSaveStrategy
            // 
            btnSaveStrategy.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnSaveStrategy.Image = Resources.save;
            btnSaveStrategy.ImageTransparentColor = Color.Magenta;
            btnSaveStrategy.Name = "btnSaveStrategy";
            btnSaveStrategy.Size = new Size(23, 22);
            btnSaveStrategy.Text = "Save Strategy";
            btnSaveStrategy.ToolTipText = "Save Strategy";
            btnSaveStrategy.Click += btnSaveStrategy_Click;
            // 
            // btnSaveAsStrategy
            // 
            btnSaveAsStrategy.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnSaveAsStrategy.Image = Resources.save_as;
            btnSaveAsStrategy.ImageTransparentColor = Color.Magenta;
            btnSaveAsStrategy.Name = "btnSaveAsStrategy";
            btnSaveAsStrategy.Size = new Size(23, 22);
            btnSaveAsStrategy.Text = "Save Strategy As...";
            btnSaveAsStrategy.Click += btnSaveAsStrategy_Click;
            // 
            // toolStripSeparator26
            // 
            toolStripSeparator26.Name = "toolStripSeparator26";
            toolStripSeparator26.Size = new Size(6, 25);
            // 
            // btnSaveAllStrategies
            // 
            btnSaveAllStrategies.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnSaveAllStrategies.Image = Resources.save_all;
            btnSaveAllStrategies.ImageTransparentColor = Color.Magenta;
            btnSaveAllStrategies.Name = "btnSaveAllStrategies";
            btnSaveAllStrategies.Size = new Size(23, 22);
            btnSaveAllStrategies.Text = "Save All Strategies";
            btnSaveAllStrategies.Click += btnSaveAllStrategies_Click;
            // 
            // btnCloseAllPages
            // 
            btnCloseAllPages.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnCloseAllPages.Image = Resources.close_all;
            btnCloseAllPages.ImageTransparentColor = Color.Magenta;
            btnCloseAllPages.Name = "btnCloseAllPages";
            btnCloseAllPages.Size = new Size(23, 22);
            btnCloseAllPages.Text = "Close All Documents";
            btnCloseAllPages.Click += btnCloseAllPages_Click;
            // 
            // toolStripSeparator24
            // 
            toolStripSeparator24.Name = "toolStripSeparator24";
            toolStripSeparator24.Size = new Size(6, 25);
            // 
            // btnOpenTemplate
            // 
            btnOpenTemplate.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnOpenTemplate.Image = Resources.open_from_template;
            btnOpenTemplate.ImageTransparentColor = Color.Magenta;
            btnOpenTemplate.Name = "btnOpenTemplate";
            btnOpenTemplate.Size = new Size(23, 22);
            btnOpenTemplate.Text = "Open Template";
            btnOpenTemplate.ToolTipText = "Open a new strategy from a template.";
            btnOpenTemplate.Click += btnOpenTemplate_Click;
            // 
            // btnSaveTemplate
            // 
            btnSaveTemplate.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnSaveTemplate.Image = Resources.save_as_template;
            btnSaveTemplate.ImageTransparentColor = Color.Magenta;
            btnSaveTemplate.Name = "btnSaveTemplate";
            btnSaveTemplate.Size = new Size(23, 22);
            btnSaveTemplate.Text = "Save Template";
            btnSaveTemplate.ToolTipText = "Save the current strategy as a template.";
            btnSaveTemplate.Click += btnSaveTemplate_Click;
            // 
            // toolStripSeparator22
            // 
            toolStripSeparator22.Name = "toolStripSeparator22";
            toolStripSeparator22.Size = new Size(6, 25);
            // 
            // sbExportEA
            // 
            sbExportEA.DisplayStyle = ToolStripItemDisplayStyle.Image;
            sbExportEA.DropDownItems.AddRange(new ToolStripItem[]
            {
                sbItmExportEA, sbItemExportAllEAs, sbItmSaveAsEA, toolStripSeparator27, sbItemImportExpertAdvisor,
                toolStripSeparator25, sbItmEASettings
            });
            sbExportEA.Image = Resources.expert4;
            sbExportEA.ImageTransparentColor = Color.Magenta;
            sbExportEA.Name = "sbExportEA";
            sbExportEA.Size = new Size(32, 22);
            sbExportEA.Text = "Export Expert Advisor to MT4/5";
            sbExportEA.ButtonClick += sbItmExportEA_Click;
            // 
            // sbItmExportEA
            // 
            sbItmExportEA.Image = Resources.expert4;
            sbItmExportEA.Name = "sbItmExportEA";
            sbItmExportEA.Size = new Size(237, 22);
            sbItmExportEA.Text = "Export Expert Advisor to MT4/5";
            sbItmExportEA.Click += sbItmExportEA_Click;
            // 
            // sbItemExportAllEAs
            // 
            sbItemExportAllEAs.Image = Resources.expert4;
            sbItemExportAllEAs.Name = "sbItemExportAllEAs";
            sbItemExportAllEAs.Size = new Size(237, 22);
            sbItemExportAllEAs.Text = "Export All Strategies to MT4/5";
            sbItemExportAllEAs.Click += sbItemExportAllEAs_Click;
            // 
            // sbItmSaveAsEA
            // 
            sbItmSaveAsEA.Image = Resources.save_as;
            sbItmSaveAsEA.Name = "sbItmSaveAsEA";
            sbItmSaveAsEA.Size = new Size(237, 22);
            sbItmSaveAsEA.Text = "Save As Expert Advisor...";
            sbItmSaveAsEA.Click += sbItmSaveAsEA_Click;
            // 
            // toolStripSeparator27
            // 
            toolStripSeparator27.Name = "toolStripSeparator27";
            toolStripSeparator27.Size = new Size(234, 6);
            // 
            // sbItemImportExpertAdvisor
            // 
            sbItemImportExpertAdvisor.Image = Resources.open;
            sbItemImportExpertAdvisor.Name = "sbItemImportExpertAdvisor";
            sbItemImportExpertAdvisor.Size = new Size(237, 22);
            sbItemImportExpertAdvisor.Text = "Import Expert Advisor Back...";
            sbItemImportExpertAdvisor.Click += sbItemImportExpertAdvisor_Click;
            // 
            // toolStripSeparator25
            // 
            toolStripSeparator25.Name = "toolStripSeparator25";
            toolStripSeparator25.Size = new Size(234, 6);
            // 
            // sbItmEASettings
            // 
            sbItmEASettings.Image = Resources.gear;
            sbItmEASettings.Name = "sbItmEASettings";
            sbItmEASettings.Size = new Size(237, 22);
            sbItmEASettings.Text = "Expert Advisor settings";
            sbItmEASettings.Click += sbItmEASettings_Click;
            // 
            // toolStripSeparator3
            // 
            toolStripSeparator3.Name = "toolStripSeparator3";
            toolStripSeparator3.Size = new Size(6, 25);
            // 
            // btnUndo
            // 
            btnUndo.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnUndo.Image = Resources.undo;
            btnUndo.ImageTransparentColor = Color.Magenta;
            btnUndo.Name = "btnUndo";
            btnUndo.Size = new Size(23, 22);
            btnUndo.Text = "Undo";
            btnUndo.Click += btnUndo_Click;
            // 
            // btnRedo
            // 
            btnRedo.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnRedo.Image = Resources.redo;
            btnRedo.ImageTransparentColor = Color.Magenta;
            btnRedo.Name = "btnRedo";
            btnRedo.Size = new Size(23, 22);
            btnRedo.Text = "Redo";
            btnRedo.Click += btnRedo_Click;
            // 
            // toolStripSeparator8
            // 
            toolStripSeparator8.Name = "toolStripSeparator8";
            toolStripSeparator8.Size = new Size(6, 25);
            // 
            // btnStartTradeAll
            // 
            btnStartTradeAll.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnStartTradeAll.Image = Resources.arrow_run;
            btnStartTradeAll.ImageTransparentColor = Color.Magenta;
            btnStartTradeAll.Name = "btnStartTradeAll";
            btnStartTradeAll.Size = new Size(23, 22);
            btnStartTradeAll.Text = "Start Trade All";
            btnStartTradeAll.Click += btnStartTradeAll_Click;
            // 
            // btnStopTradeAll
            // 
            btnStopTradeAll.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnStopTradeAll.Image = Resources.stop;
            btnStopTradeAll.ImageTransparentColor = Color.Magenta;
            btnStopTradeAll.Name = "btnStopTradeAll";
            btnStopTradeAll.Size = new Size(23, 22);
            btnStopTradeAll.Text = "Stop Trade All";
            btnStopTradeAll.Click += btnStopTradeAll_Click;
            // 
            // toolStripSeparator11
            // 
            toolStripSeparator11.Name = "toolStripSeparator11";
            toolStripSeparator11.Size = new Size(6, 25);
            // 
            // btnStartPage
            // 
            btnStartPage.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnStartPage.Image = Resources.home_black;
            btnStartPage.ImageTransparentColor = Color.Magenta;
            btnStartPage.Name = "btnStartPage";
            btnStartPage.Size = new Size(23, 22);
            btnStartPage.Text = "Start Page";
            btnStartPage.ToolTipText = "Start Page";
            btnStartPage.Click += btnStartPage_Click;
            // 
            // btnHistoryCenter
            // 
            btnHistoryCenter.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnHistoryCenter.Image = Resources.data_table;
            btnHistoryCenter.ImageTransparentColor = Color.Magenta;
            btnHistoryCenter.Name = "btnHistoryCenter";
            btnHistoryCenter.Size = new Size(23, 22);
            btnHistoryCenter.Text = "History Center";
            btnHistoryCenter.ToolTipText = "History Center";
            btnHistoryCenter.Click += btnHistoryCenter_Click;
            // 
            // btnRepository
            // 
            btnRepository.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnRepository.Image = Resources.library;
            btnRepository.ImageTransparentColor = Color.Magenta;
            btnRepository.Name = "btnRepository";
            btnRepository.Size = new Size(23, 22);
            btnRepository.Text = "Repository";
            btnRepository.ToolTipText = "Repository";
            btnRepository.Click += btnRepository_Click;
            // 
            // btnControlPanel
            // 
            btnControlPanel.AutoToolTip = false;
            btnControlPanel.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnControlPanel.Image = Resources.gear;
            btnControlPanel.ImageTransparentColor = Color.Magenta;
            btnControlPanel.Name = "btnControlPanel";
            btnControlPanel.Size = new Size(23, 22);
            btnControlPanel.Text = "Control Panel";
            btnControlPanel.ToolTipText = "Control Panel";
            btnControlPanel.Click += btnControlPanel_Click;
            // 
            // toolStripSeparator6
            // 
            toolStripSeparator6.Name = "toolStripSeparator6";
            toolStripSeparator6.Size = new Size(6, 25);
            // 
            // btnOutputLog
            // 
            btnOutputLog.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnOutputLog.Image = Resources.list;
            btnOutputLog.ImageTransparentColor = Color.Magenta;
            btnOutputLog.Name = "btnOutputLog";
            btnOutputLog.Size = new Size(23, 22);
            btnOutputLog.Text = "Output Log";
            btnOutputLog.Click += btnOutputLog_Click;
            // 
            // btnTradeStatus
            // 
            btnTradeStatus.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnTradeStatus.Image = Resources.manifest;
            btnTradeStatus.ImageTransparentColor = Color.Magenta;
            btnTradeStatus.Name = "btnTradeStatus";
            btnTradeStatus.Size = new Size(23, 22);
            btnTradeStatus.Text = "Trade Status";
            btnTradeStatus.Click += btnTradeStatus_Click;
            // 
            // btnTradeJournal
            // 
            btnTradeJournal.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnTradeJournal.Image = Resources.notebook;
            btnTradeJournal.ImageTransparentColor = Color.Magenta;
            btnTradeJournal.Name = "btnTradeJournal";
            btnTradeJournal.Size = new Size(23, 22);
            btnTradeJournal.Text = "Trade Journal";
            btnTradeJournal.Click += btnTradeJournal_Click;
            // 
            // toolStripSeparator20
            // 
            toolStripSeparator20.Name = "toolStripSeparator20";
            toolStripSeparator20.Size = new Size(6, 25);
            // 
            // btnAdditionalStats
            // 
            btnAdditionalStats.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnAdditionalStats.Image = Resources.kpi;
            btnAdditionalStats.ImageTransparentColor = Color.Magenta;
            btnAdditionalStats.Name = "btnAdditionalStats";
            btnAdditionalStats.Size = new Size(23, 22);
            btnAdditionalStats.Text = "Additional Statistics";
            btnAdditionalStats.Click += btnAdditionalStats_Click;
            // 
            // btnStrategyExplorer
            // 
            btnStrategyExplorer.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnStrategyExplorer.Image = Resources.source;
            btnStrategyExplorer.ImageTransparentColor = Color.Magenta;
            btnStrategyExplorer.Name = "btnStrategyExplorer";
            btnStrategyExplorer.Size = new Size(23, 22);
            btnStrategyExplorer.Text = "Strategy Explorer";
            btnStrategyExplorer.Click += btnStrategyExplorer_Click;
            // 
            // btnPortfolio
            // 
            btnPortfolio.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnPortfolio.Image = Resources.brief_case;
            btnPortfolio.ImageTransparentColor = Color.Magenta;
            btnPortfolio.Name = "btnPortfolio";
            btnPortfolio.Size = new Size(23, 22);
            btnPortfolio.Text = "Strategy Portfolio";
            btnPortfolio.Click += btnPortfolio_Click;
            // 
            // toolStripSeparator5
            // 
            toolStripSeparator5.Name = "toolStripSeparator5";
            toolStripSeparator5.Size = new Size(6, 25);
            // 
            // btnContextHelp
            // 
            btnContextHelp.Alignment = ToolStripItemAlignment.Right;
            btnContextHelp.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnContextHelp.Image = Resources.annotations_help;
            btnContextHelp.ImageTransparentColor = Color.Magenta;
            btnContextHelp.Name = "btnContextHelp";
            btnContextHelp.Size = new Size(23, 22);
            btnContextHelp.Text = "Context Help";
            btnContextHelp.ToolTipText = "View Online Help for the active item.";
            btnContextHelp.Click += btnContextHelp_Click;
            // 
            // btnFeedback
            // 
            btnFeedback.Alignment = ToolStripItemAlignment.Right;
            btnFeedback.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnFeedback.Image = Resources.chat_icon;
            btnFeedback.ImageTransparentColor = Color.Magenta;
            btnFeedback.Name = "btnFeedback";
            btnFeedback.Size = new Size(23, 22);
            btnFeedback.Text = "Send Feedback";
            btnFeedback.Click += btnFeedback_Click;
            // 
            // toolStripSeparator10
            // 
            toolStripSeparator10.Name = "toolStripSeparator10";
            toolStripSeparator10.Size = new Size(6, 25);
            // 
            // mainWorkspace
            // 
            mainWorkspace.BackColor = SystemColors.Control;
            mainWorkspace.Dock = DockStyle.Fill;
            mainWorkspace.Location = new Point(0, 49);
            mainWorkspace.Name = "mainWorkspace";
            mainWorkspace.Size = new Size(767, 333);
            mainWorkspace.TabIndex = 4;
            // 
            // toolStripButton1
            // 
            toolStripButton1.DisplayStyle = ToolStripItemDisplayStyle.Image;
            toolStripButton1.ImageTransparentColor = Color.Magenta;
            toolStripButton1.Name = "toolStripButton1";
            toolStripButton1.Size = new Size(23, 22);
            toolStripButton1.Text = "toolStripButton1";
            // 
            // toolStripSeparator29
            // 
            toolStripSeparator29.Name = "toolStripSeparator29";
            toolStripSeparator29.Size = new Size(234, 6);
            // 
            // MainComposition
            // 
            AutoScaleMode = AutoScaleMode.Inherit;
            BackColor = SystemColors.Control;
            Controls.Add(mainWorkspace);
            Controls.Add(mainToolStrip);
            Controls.Add(mainMenuStrip);
            Controls.Add(mainStatusStrip);
            Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            Name = "MainComposition";
            Size = new Size(767, 404);
            mainStatusStrip.ResumeLayout(false);
            mainStatusStrip.PerformLayout();
            mainMenuStrip.ResumeLayout(false);
            mainMenuStrip.PerformLayout();
            mainToolStrip.ResumeLayout(false);
            mainToolStrip.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
