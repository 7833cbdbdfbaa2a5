/*
 * Hosts the generator screen as a passive view made of three side-by-side panels, a top tool strip
 * and a bottom control strip, with every decision delegated to the injected presenter. The left
 * panel shows the editor panel or one of three option dialogs, the central panel shows the
 * strategy slots, and the right panel shows the output panel. Events from the hosted controls are
 * wired in the Load handler and forwarded to the presenter, usually with the dialog's current
 * values, and the presenter pushes state back through the public Set, Update and Show methods.
 * When called off the UI thread, each of those methods re-posts itself with BeginInvoke, so it
 * returns before the change is applied and queued changes run in posting order. The lifecycle is:
 * construct; Load, which wires handlers and then calls presenter.View_Load; ActivatePage, which
 * builds the out-of-sample menu and then calls presenter.SetView; and OnClosing, which detaches
 * the same handlers and clears the hosted panels.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Events;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Presentation.Controls;
using ForexStrategyBuilder.Presentation.Enums;
using ForexStrategyBuilder.Presentation.Events;
using ForexStrategyBuilder.Presentation.Interfaces;
using ForexStrategyBuilder.Presentation.Properties;
using ForexStrategyBuilder.Presentation.Utilis;

namespace ForexStrategyBuilder.Presentation.Pages
{
    public sealed partial class GeneratorPage : BasePage, IGeneratorPage
    {
        /// <summary>
        /// Designer component container, disposed in Dispose only when it is non-null.
        /// </summary>
        private IContainer components;
        private ToolStrip toolStrip;
        private Panel pnlRightBase;
        private VerticalSplitter splitter2;
        private Panel pnlCentralBase;
        private VerticalSplitter splitter1;
        private Panel pnlLeftBase;
        private ToolStripButton btnCommon;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripButton btnSettings;
        private ToolStripButton btnIndicators;
        private ToolStripTextBox tbxCollectionId;
        private ControlStrip controlStrip;
        private Panel pnlStrategyBase;
        private ToolStrip toolStripStrategySlots;
        private ToolStripButton btnResetStrategy;
        private ToolStripButton btnZoomIn;
        private ToolStripButton btnZoomOut;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton btnLockAll;
        private ToolStripButton btnUnlockAll;
        private ToolStripButton btnLinkAll;
        private GroupSeparator sepStrategy;
        private ToolStripLabel toolStripLabel1;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripLabel lblOoutOfSample;
        private ToolStripDropDownButton ddbOutOfSample;
        private ToolStripMenuItem itmInSample;
        private ToolStripMenuItem itm25OOS;
        private ToolStripMenuItem itm20OOS;
        private ToolStripMenuItem itm30OOS;
        private ToolStripMenuItem itm40OOS;
        private ToolStripMenuItem itm35OOS;
        /// <summary>
        /// Injected collaborators, all null-checked in the constructor and never reassigned. The
        /// four left-side views (editor panel and three dialogs) share pnlLeftBase and are shown
        /// one at a time.
        /// </summary>
        private readonly IDialogService dialogService;
        private readonly IEditorLeftPanel editorLeftPanel;
        private readonly IGeneratorIndicatorsDialog indicatorsDialog;
        private readonly IGeneratorOptionsDialog optionsDialog;
        private readonly IPresentationUtils presentationUtils;
        private readonly IGeneratorPagePresenter presenter;
        private readonly IGeneratorSettingsDialog settingsDialog;
        private readonly IStrategyLayout strategyLayout;
        private readonly IStrategyOutputPanel strategyOutputPanel;
        /// <summary>
        /// Gates the chart-click navigation handlers. Set true at the end of Load and
        /// EnableSideBar, and cleared at the start of DisableSideBar.
        /// </summary>
        private bool isSideBarEnabled;
        /// <summary>
        /// Last out-of-sample percentage applied through SetOOSPercent, where 0 means all data. The
        /// dropdown handler compares against it to ignore re-selecting the current item.
        /// </summary>
        private int oosPercent;
        /// <summary>
        /// Stored by SetStrategyName and passed as the second argument to SetActivePage when a
        /// chart is clicked; it stays null until the presenter sets it.
        /// </summary>
        private string strategyName;
        /// <summary>
        /// When false, edits in the three option dialogs and the OOS dropdown still change the view
        /// but are not forwarded to the presenter.
        /// </summary>
        private bool isReportChanges;

        /// <summary>
        /// Parameterless constructor that only builds the designer controls. The injecting
        /// constructor chains to it, so every control field exists before the hosted panels are
        /// parented.
        /// </summary>
        public GeneratorPage() => InitializeComponent();

        public GeneratorPage(
            IDialogService dialogService,
            IEditorLeftPanel editorLeftPanel,
            IGeneratorIndicatorsDialog indicatorsDialog,
            IGeneratorOptionsDialog optionsDialog,
            IGeneratorPagePresenter presenter,
            IGeneratorSettingsDialog settingsDialog,
            IPresentationUtils presentationUtils,
            IStrategyLayout strategyLayout,
            IStrategyOutputPanel strategyOutputPanel)
            : this()
        {
            // Each dependency is checked before any is stored, so a null argument throws before
            // the page is half-wired.
            if (dialogService == null)
                throw new ArgumentNullException("dialogService");
            if (editorLeftPanel == null)
                throw new ArgumentNullException("editorLeftPanel");
            if (indicatorsDialog == null)
                throw new ArgumentNullException("indicatorsDialog");
            if (optionsDialog == null)
                throw new ArgumentNullException("optionsDialog");
            if (presentationUtils == null)
                throw new ArgumentNullException("presentationUtils");
            if (presenter == null)
                throw new ArgumentNullException("presenter");
            if (settingsDialog == null)
                throw new ArgumentNullException("settingsDialog");
            if (strategyLayout == null)
                throw new ArgumentNullException("strategyLayout");
            if (strategyOutputPanel == null)
                throw new ArgumentNullException("strategyOutputPanel");

            this.dialogService = dialogService;
            this.editorLeftPanel = editorLeftPanel;
            this.indicatorsDialog = indicatorsDialog;
            this.optionsDialog = optionsDialog;
            this.presentationUtils = presentationUtils;
            this.presenter = presenter;
            this.settingsDialog = settingsDialog;
            this.strategyLayout = strategyLayout;
            this.strategyOutputPanel = strategyOutputPanel;
            PageName = "Generator";
            RegionName = "Strategy Page";
            // Hosted views are parented here but docked and wired only in the Load handler. The
            // three dialogs start hidden so the editor panel is the visible occupant of
            // pnlLeftBase.
            editorLeftPanel.Parent = pnlLeftBase;
            strategyLayout.Parent = pnlStrategyBase;
            strategyOutputPanel.Parent = pnlRightBase;
            optionsDialog.Visible = false;
            optionsDialog.Parent = pnlLeftBase;
            settingsDialog.Visible = false;
            settingsDialog.Parent = pnlLeftBase;
            indicatorsDialog.Visible = false;
            indicatorsDialog.Parent = pnlLeftBase;
        }

        /// <summary>
        /// Write-only from outside because the getter is private; only the OptionChanged handlers
        /// and the dropdown handler read it.
        /// </summary>
        public bool IsReportChanges
        {
            private get => isReportChanges;
            set => isReportChanges = value;
        }

        /// <summary>
        /// Reads and writes the tool-strip text box directly with no thread marshaling, unlike the
        /// setters below, so it must be used from the UI thread.
        /// </summary>
        public string CollectionId
        {
            get => tbxCollectionId.Text;
            set => tbxCollectionId.Text = value;
        }

        /// <summary>
        /// No marshaling is needed because this only stores a field; the value is read later on the
        /// UI thread by the chart-click handlers.
        /// </summary>
        public void SetStrategyName(string name) => strategyName = name;

        /// <summary>
        /// Marshaling pattern shared by the setters below: off the UI thread the method posts
        /// itself with the same argument and returns at once, and on the UI thread it applies the
        /// value directly.
        /// </summary>
        public void SetStartStopError(string value)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<string>(SetStartStopError), value);
            }
            else
            {
                controlStrip.StartStopError = value;
            }
        }

        /// <summary>
        /// Updates the stored percentage, the dropdown text, its tooltip and its Tag in one
        /// UI-thread pass.
        /// </summary>
        public void SetOOSPercent(int value)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<int>(SetOOSPercent), value);
            }
            else
            {
                oosPercent = value;
                var oldText = ddbOutOfSample.Text;
                // Zero shows the "All data" label; any other value is formatted as, for example,
                // 30 -> "30% OOS".
                var newText = value == 0 ? Tm.T("Interface", "All data") : string.Format("{0}% OOS", value);
                // The tooltip states the in-sample share as 100 minus the OOS value, so 30 yields
                // "first 70% bars"; zero gets the full-history text instead.
                var toolTip = value == 0 ? Tm.T("Interface", "Generator uses full history data set.") : string.Format(Tm.T("Interface", "Generator uses first {0}% bars to generate a strategy."), 100 - value) + Environment.NewLine + Tm.T("Interface", "It calculates full data stats when generating finishes.");
                ddbOutOfSample.ToolTipText = toolTip;
                ddbOutOfSample.Text = newText;
                // Tag is recovered from the label text: "30% OOS".Remove(2) leaves "30", which
                // parses to 30. It is compared against the same "All data" text produced for zero,
                // so a zero value yields Tag 0.
                ddbOutOfSample.Tag = newText == Tm.T("Interface", "All data") ? 0 : int.Parse(newText.Remove(2));
                // Receives both the new and the previous text so the selected-item decoration can
                // move from the old menu item to the new one.
                presentationUtils.DecorateDropDownButtonSelectedItem(newText, oldText, ddbOutOfSample);
            }
        }

        public void SetResetEnabled(bool value)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<bool>(SetResetEnabled), value);
            }
            else
            {
                btnResetStrategy.Enabled = value;
            }
        }

        public void SetCollectionNameEnabled(bool value)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<bool>(SetCollectionNameEnabled), value);
            }
            else
            {
                tbxCollectionId.Enabled = value;
            }
        }

        /// <summary>
        /// Clears the flag first so chart clicks are ignored from this point. The container
        /// receives the busy status before the switch and side bar are disabled.
        /// </summary>
        public void DisableSideBar(BusyStatus busyStatus)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<BusyStatus>(DisableSideBar), busyStatus);
            }
            else
            {
                isSideBarEnabled = false;
                // ContainerPage must be an IStrategyPage here, or the cast throws
                // InvalidCastException. The same cast is repeated in EnableSideBar and the
                // chart-click handlers.
                var containerPage = (IStrategyPage)ContainerPage;
                containerPage.SetSideBarBusyFlag(busyStatus);
                containerPage.SetBuilderTraderSwitchEnabled(false);
                containerPage.SetSideBarEnabled(false);
            }
        }

        /// <summary>
        /// Mirror of DisableSideBar in reverse order: the container's controls are re-enabled first
        /// and the local flag last. No busy status is passed back.
        /// </summary>
        public void EnableSideBar()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action(EnableSideBar));
            }
            else
            {
                var containerPage = (IStrategyPage)ContainerPage;
                containerPage.SetBuilderTraderSwitchEnabled(true);
                containerPage.SetSideBarEnabled(true);
                isSideBarEnabled = true;
            }
        }

        /// <summary>
        /// Disables editing in all three dialogs and the slot-wide lock, unlock and link buttons
        /// plus the OOS dropdown. Zoom and reset are left alone; reset is driven separately by
        /// SetResetEnabled.
        /// </summary>
        public void DisableOptionPanels()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action(DisableOptionPanels));
            }
            else
            {
                optionsDialog.OptionsEnabled = false;
                settingsDialog.OptionsEnabled = false;
                indicatorsDialog.OptionsEnabled = false;
                btnLinkAll.Enabled = false;
                btnLockAll.Enabled = false;
                btnUnlockAll.Enabled = false;
                ddbOutOfSample.Enabled = false;
            }
        }

        /// <summary>
        /// Exact counterpart of DisableOptionPanels, re-enabling the same seven controls.
        /// </summary>
        public void EnableOptionPanels()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action(EnableOptionPanels));
            }
            else
            {
                optionsDialog.OptionsEnabled = true;
                settingsDialog.OptionsEnabled = true;
                indicatorsDialog.OptionsEnabled = true;
                btnLinkAll.Enabled = true;
                btnLockAll.Enabled = true;
                btnUnlockAll.Enabled = true;
                ddbOutOfSample.Enabled = true;
            }
        }

        public void UpdateProgress(int progressPercent)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<int>(UpdateProgress), progressPercent);
            }
            else
            {
                controlStrip.UpdateProgress(progressPercent);
            }
        }

        public void SetStartStopButton(StartStopStatus status)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<StartStopStatus>(SetStartStopButton), status);
            }
            else
            {
                controlStrip.StartStopStatus = status;
            }
        }

        public void UpdateCalculations(int count)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<int>(UpdateCalculations), count);
            }
            else
            {
                controlStrip.UpdateCalculations(count);
            }
        }

        public void UpdateCollected(int count)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<int>(UpdateCollected), count);
            }
            else
            {
                controlStrip.UpdateCollected(count);
            }
        }

        /// <summary>
        /// Shows the message through the dialog service on the UI thread; from a worker thread the
        /// call returns before the box appears.
        /// </summary>
        public void SendErrorMessage(string message, string caption)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<string, string>(SendErrorMessage), message, caption);
            }
            else
            {
                dialogService.ShowFancyMessageBox(message, caption);
            }
        }

        public void SetSlotToolTipText(string text)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<string>(SetSlotToolTipText), text);
            }
            else
            {
                strategyLayout.IndicatorSlotToolTipText = text;
            }
        }

        public void UpdateStrategies(int count)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<int>(UpdateStrategies), count);
            }
            else
            {
                controlStrip.UpdateStrategies(count);
            }
        }

        /// <summary>
        /// Display flags are assigned before RebuildStrategyControls, so they are in place when the
        /// rebuild runs. The generator view shows padlocks and hides both add-slot and remove-slot
        /// buttons.
        /// </summary>
        public void SetStrategyLayout(
            IStrategy strategy,
            string[] closingIndWithFilters,
            bool showToolTipPanel)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<IStrategy, string[], bool>(SetStrategyLayout), strategy, closingIndWithFilters, showToolTipPanel);
            }
            else
            {
                strategyLayout.ClosingIndWithFilters = closingIndWithFilters;
                strategyLayout.ShowToolTipPanel = showToolTipPanel;
                strategyLayout.ShowPadlockImg = true;
                strategyLayout.ShowRemoveSlotButtons = false;
                strategyLayout.ShowAddSlotButtons = false;
                strategyLayout.RebuildStrategyControls(strategy);
            }
        }

        /// <summary>
        /// Rebuilds without touching the display flags, so the ones last set by SetStrategyLayout
        /// stay in force.
        /// </summary>
        public void RebuildStrategyControls(IStrategy strategy)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<IStrategy>(RebuildStrategyControls), strategy);
            }
            else
            {
                strategyLayout.RebuildStrategyControls(strategy);
            }
        }

        public void InvalidateStrategySlot(IStrategy strategy, int slotNumber)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<IStrategy, int>(InvalidateStrategySlot), strategy, slotNumber);
            }
            else
            {
                strategyLayout.InvalidateStrategySlot(strategy, slotNumber);
            }
        }

        /// <summary>
        /// The four Show and Close methods keep exactly one of the four pnlLeftBase occupants
        /// visible; each Show method hides the editor panel along with the other two dialogs.
        /// </summary>
        public void ShowCommonOptions()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action(ShowCommonOptions));
            }
            else
            {
                optionsDialog.Visible = true;
                settingsDialog.Visible = false;
                indicatorsDialog.Visible = false;
                editorLeftPanel.Visible = false;
            }
        }

        public void ShowSettingsDialog()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action(ShowSettingsDialog));
            }
            else
            {
                optionsDialog.Visible = false;
                settingsDialog.Visible = true;
                indicatorsDialog.Visible = false;
                editorLeftPanel.Visible = false;
            }
        }

        public void ShowIndicatorsDialog()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action(ShowIndicatorsDialog));
            }
            else
            {
                optionsDialog.Visible = false;
                settingsDialog.Visible = false;
                indicatorsDialog.Visible = true;
                editorLeftPanel.Visible = false;
            }
        }

        /// <summary>
        /// Restores the editor panel and hides every dialog. The dialogs' Close handlers call this
        /// directly without notifying the presenter.
        /// </summary>
        public void CloseOptionsDialogs()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action(CloseOptionsDialogs));
            }
            else
            {
                optionsDialog.Visible = false;
                settingsDialog.Visible = false;
                indicatorsDialog.Visible = false;
                editorLeftPanel.Visible = true;
            }
        }

        public void SetCommonOptions(GeneratorOptions options)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<GeneratorOptions>(SetCommonOptions), options);
            }
            else
            {
                optionsDialog.SetOptions(options);
            }
        }

        public void SetGeneratorSettings(GeneratorSettings generatorSettings)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<GeneratorSettings>(SetGeneratorSettings), generatorSettings);
            }
            else
            {
                settingsDialog.SetSettings(generatorSettings);
            }
        }

        public void SetGeneratorIndicators(
            IndicatorNamesBySlots banned,
            IndicatorNamesBySlots all)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<IndicatorNamesBySlots, IndicatorNamesBySlots>(SetGeneratorIndicators), banned, all);
            }
            else
            {
                indicatorsDialog.SetIndicators(banned, all);
            }
        }

        /// <summary>
        /// Account statistics go through Tm.TranslateInfoRecords before reaching the output panel,
        /// whereas UpdateInputParameters passes its records through untouched.
        /// </summary>
        public void UpdateAccountStatistics(InfoRecord[] infoRecords)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<InfoRecord[]>(UpdateAccountStatistics), infoRecords);
            }
            else
            {
                strategyOutputPanel.UpdateAccountStatistics(Tm.TranslateInfoRecords(infoRecords));
            }
        }

        public void UpdateBalanceChart(BalanceChartDto dto, IDataSet dataSet, IProfile profile)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<BalanceChartDto, IDataSet, IProfile>(UpdateBalanceChart), dto, dataSet, profile);
            }
            else
            {
                strategyOutputPanel.UpdateBalanceChart(dto, dataSet, profile);
            }
        }

        public void UpdateIndicatorChart(IDataSet dataSet, IStatsBuffer statsBuffer)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<IDataSet, IStatsBuffer>(UpdateIndicatorChart), dataSet, statsBuffer);
            }
            else
            {
                editorLeftPanel.UpdateIndicatorChart(dataSet, statsBuffer);
            }
        }

        public void UpdateInputParameters(InfoRecord[] infoRecords)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<InfoRecord[]>(UpdateInputParameters), infoRecords);
            }
            else
            {
                editorLeftPanel.UpdateInputParameters(infoRecords);
            }
        }

        /// <summary>
        /// Event adapters from here to the end forward UI events to the presenter, dropping sender
        /// and passing only the payload the presenter needs.
        /// </summary>
        private void StrategyLayout_PropertiesSlotClicked(object sender, EventArgs e) => presenter.StrategyLayout_PropertiesSlotClicked();

        private void StrategyLayout_StrategySlotClicked(object sender, StrategySlotClickedEventArgs e) => presenter.StrategyLayout_StrategySlotClicked(e.SlotNumber);

        /// <summary>
        /// Steps the slot size up one level: Small -&gt; Medium -&gt; Large, and Large stays Large.
        /// Starting from Medium, one click gives Large, which disables zoom-in and enables
        /// zoom-out.
        /// </summary>
        private void btnZoomIn_Click(object sender, EventArgs e)
        {
            var slotSize = strategyLayout.SlotSize;
            if (slotSize == SlotSize.Small)
                slotSize = SlotSize.Medium;
            else if (slotSize == SlotSize.Medium)
                slotSize = SlotSize.Large;
            // Button states are derived from the resulting size rather than toggled, so both
            // buttons are correct whatever the starting size.
            btnZoomIn.Enabled = slotSize != SlotSize.Large;
            btnZoomOut.Enabled = slotSize != SlotSize.Small;
            // The new size is stored before RearrangeStrategyControls so the rearrangement uses
            // it.
            strategyLayout.SlotSize = slotSize;
            strategyLayout.RearrangeStrategyControls();
        }

        /// <summary>
        /// Mirror of zoom-in: Large -&gt; Medium -&gt; Small, and Small stays Small. Reaching Small
        /// disables zoom-out, and anything below Large re-enables zoom-in.
        /// </summary>
        private void btnZoomOut_Click(object sender, EventArgs e)
        {
            var slotSize = strategyLayout.SlotSize;
            if (slotSize == SlotSize.Large)
                slotSize = SlotSize.Medium;
            else if (slotSize == SlotSize.Medium)
                slotSize = SlotSize.Small;
            btnZoomIn.Enabled = slotSize != SlotSize.Large;
            btnZoomOut.Enabled = slotSize != SlotSize.Small;
            strategyLayout.SlotSize = slotSize;
            strategyLayout.RearrangeStrategyControls();
        }

        /// <summary>
        /// Base theming runs first, then the splitters, control strip and collection box are
        /// recolored. Both splitter colors use the page background so the splitters blend into the
        /// page.
        /// </summary>
        protected override void SetTheme()
        {
            base.SetTheme();
            splitter1.BackColor = Theme.PageBack;
            splitter1.PageColor = Theme.PageBack;
            splitter2.BackColor = Theme.PageBack;
            splitter2.PageColor = Theme.PageBack;
            controlStrip.BackColor = Theme.ControlStripBack;
            controlStrip.ForeColor = Theme.ControlStripFore;
            tbxCollectionId.BackColor = Theme.PageBack;
            tbxCollectionId.ForeColor = Theme.PageFore;
        }

        /// <summary>
        /// Wires every hosted control once per load; OnClosing detaches the same set. Each hosted
        /// panel's Click is routed to pnlStrategyBase_Click so clicking empty space focuses the
        /// page.
        /// </summary>
        private void GeneratorPage_Load(object sender, EventArgs e)
        {
            editorLeftPanel.Dock = DockStyle.Fill;
            editorLeftPanel.Visible = true;
            editorLeftPanel.ChartShowDynamicInfo = true;
            editorLeftPanel.Click += pnlStrategyBase_Click;
            editorLeftPanel.ChartDynamicInfoUpdate += EditorLeftPanel_ChartDynamicInfoUpdate;
            editorLeftPanel.IndicatorChartClick += EditorLeftPanel_IndicatorChartClick;
            strategyLayout.Dock = DockStyle.Fill;
            strategyLayout.InitializeToolTipPanel();
            // The tooltip panel is reparented to the page itself and brought to the front, so it
            // can draw over all three panels instead of being clipped inside pnlStrategyBase.
            strategyLayout.PnlToolTip.Parent = this;
            strategyLayout.PnlToolTip.Font = Font;
            strategyLayout.PnlToolTip.BringToFront();
            strategyLayout.Click += pnlStrategyBase_Click;
            strategyLayout.StrategySlotClicked += StrategyLayout_StrategySlotClicked;
            strategyLayout.PropertiesSlotClicked += StrategyLayout_PropertiesSlotClicked;
            strategyOutputPanel.Dock = DockStyle.Fill;
            strategyOutputPanel.BalanceChartShowDynamicInfo = true;
            strategyOutputPanel.Click += pnlStrategyBase_Click;
            strategyOutputPanel.BalanceChartDynamicInfoUpdate += OutputPanel_BalanceChartDynamicInfoUpdate;
            strategyOutputPanel.BalanceChartClick += OutputPanel_BalanceChartClick;
            controlStrip.Click += pnlStrategyBase_Click;
            controlStrip.StartStopClick += ControlStrip_StartStopClick;
            optionsDialog.Dock = DockStyle.Fill;
            optionsDialog.CloseClicked += CommonDialog_CloseClicked;
            optionsDialog.AcceptClicked += CommonDialog_AcceptClicked;
            optionsDialog.ResetClicked += CommonDialog_ResetClicked;
            optionsDialog.CancelClicked += CommonDialog_CancelClicked;
            optionsDialog.OptionChanged += CommonDialog_OptionChanged;
            settingsDialog.Dock = DockStyle.Fill;
            // The settings dialog receives its sorting-method names before it is shown, since its
            // values come later from SetGeneratorSettings.
            settingsDialog.SortingMethodNames = presentationUtils.SortingMethodNames;
            settingsDialog.NavigateAcceptanceCriteriaClicked += SettingsDialog_NavigateAcceptanceCriteriaClicked;
            settingsDialog.CloseClicked += SettingsDialog_CloseClicked;
            settingsDialog.AcceptClicked += SettingsDialog_AcceptClicked;
            settingsDialog.ResetClicked += SettingsDialog_ResetClicked;
            settingsDialog.CancelClicked += SettingsDialog_CancelClicked;
            settingsDialog.OptionChanged += SettingsDialog_OptionChanged;
            indicatorsDialog.Dock = DockStyle.Fill;
            indicatorsDialog.CloseClicked += IndicatorsDialog_CloseClicked;
            indicatorsDialog.AcceptClicked += IndicatorsDialog_AcceptClicked;
            indicatorsDialog.ResetClicked += IndicatorsDialog_ResetClicked;
            indicatorsDialog.CancelClicked += IndicatorsDialog_CancelClicked;
            indicatorsDialog.OptionChanged += IndicatorsDialog_OptionChanged;
            // The flag is enabled and presenter.View_Load is called only after every handler is
            // attached, so anything the presenter triggers during load reaches them.
            isSideBarEnabled = true;
            presenter.View_Load();
        }

        /// <summary>
        /// Ignored while the side bar is disabled. Otherwise the presenter clears the dynamic info
        /// text and the container switches to the indicator chart page for the current strategy
        /// name.
        /// </summary>
        private void EditorLeftPanel_IndicatorChartClick(object sender, EventArgs e)
        {
            if (!isSideBarEnabled)
                return;
            presenter.UpdateDynamicInfo(string.Empty);
            ((IStrategyPage)ContainerPage).SetActivePage("Indicator Chart", strategyName);
        }

        /// <summary>
        /// Same gate and sequence as the indicator chart click, but it switches to the balance
        /// chart page.
        /// </summary>
        private void OutputPanel_BalanceChartClick(object sender, EventArgs e)
        {
            if (!isSideBarEnabled)
                return;
            presenter.UpdateDynamicInfo(string.Empty);
            ((IStrategyPage)ContainerPage).SetActivePage("Balance Chart", strategyName);
        }

        private void OutputPanel_BalanceChartDynamicInfoUpdate(object sender, DynamicInfoEventArgs e) => presenter.UpdateDynamicInfo(e.Info);

        private void SettingsDialog_NavigateAcceptanceCriteriaClicked(object sender, EventArgs e) => presenter.NavigateToAcceptanceCriteria();

        private void ControlStrip_StartStopClick(object sender, StartStopClickedEventArgs e) => presenter.ControlStrip_StartStopClick(e.Status);

        /// <summary>
        /// The three OptionChanged handlers forward the dialog's current values only when
        /// IsReportChanges is true; Accept always forwards regardless of the flag.
        /// </summary>
        private void CommonDialog_OptionChanged(object sender, EventArgs e)
        {
            if (!IsReportChanges)
                return;
            presenter.CommonDialog_OptionChanged(optionsDialog.Options);
        }

        private void CommonDialog_AcceptClicked(object sender, EventArgs e) => presenter.CommonDialog_AcceptClicked(optionsDialog.Options);

        private void CommonDialog_CancelClicked(object sender, EventArgs e) => presenter.CommonDialog_CancelClicked();

        private void CommonDialog_ResetClicked(object sender, EventArgs e) => presenter.CommonDialog_ResetClicked();

        private void CommonDialog_CloseClicked(object sender, EventArgs e) => CloseOptionsDialogs();

        private void SettingsDialog_OptionChanged(object sender, EventArgs e)
        {
            if (!IsReportChanges)
                return;
            presenter.SettingsDialog_OptionChanged(settingsDialog.Settings);
        }

        private void SettingsDialog_AcceptClicked(object sender, EventArgs e) => presenter.SettingsDialog_AcceptClicked(settingsDialog.Settings);

        private void SettingsDialog_CancelClicked(object sender, EventArgs e) => presenter.SettingsDialog_CancelClicked();

        private void SettingsDialog_ResetClicked(object sender, EventArgs e) => presenter.SettingsDialog_ResetClicked();

        private void SettingsDialog_CloseClicked(object sender, EventArgs e) => CloseOptionsDialogs();

        private void IndicatorsDialog_OptionChanged(object sender, EventArgs e)
        {
            if (!IsReportChanges)
                return;
            presenter.IndicatorsDialog_OptionChanged(indicatorsDialog.Indicators);
        }

        private void IndicatorsDialog_AcceptClicked(object sender, EventArgs e) => presenter.IndicatorsDialog_AcceptClicked(indicatorsDialog.Indicators);

        private void IndicatorsDialog_CancelClicked(object sender, EventArgs e) => presenter.IndicatorsDialog_CancelClicked();

        private void IndicatorsDialog_ResetClicked(object sender, EventArgs e) => presenter.IndicatorsDialog_ResetClicked();

        private void IndicatorsDialog_CloseClicked(object sender, EventArgs e) => CloseOptionsDialogs();

        /// <summary>
        /// Shared by the panels and control strip so that a click on any empty area moves focus to
        /// the page.
        /// </summary>
        private void pnlStrategyBase_Click(object sender, EventArgs e) => Focus();

        /// <summary>
        /// Runs on every activation: it reapplies the theme, adjusts the control strip height
        /// through DpiHelper.FixHeight, and rebuilds the OOS menu before handing the page to the
        /// presenter.
        /// </summary>
        public override void ActivatePage(object pageDto)
        {
            SetTheme();
            controlStrip.Height = DpiHelper.FixHeight(controlStrip.Height);
            // The designer's menu items are discarded and replaced with items whose Tag is an int,
            // which the dropdown click handler unboxes with an (int) cast.
            ddbOutOfSample.DropDownItems.Clear();
            ddbOutOfSample.DropDownItems.Add(new ToolStripMenuItem(Tm.T("Interface", "All data"))
            {
                Tag = 0
            });
            // Adds 20, 25, 30, 35 and 40 percent items, stopping when the counter reaches 45, so
            // the menu ends with six entries including "All data".
            int num = 20;
            while (num < 45)
            {
                ddbOutOfSample.DropDownItems.Add(new ToolStripMenuItem(string.Format("{0}% OOS", num))
                {
                    Tag = num
                });
                num += 5;
            }
            // Called last, so the presenter sees a themed page with a complete OOS menu. The page
            // is passed twice, once in each of two parameter roles.
            presenter.SetView(this, pageDto, this);
        }

        /// <summary>
        /// Tear-down: the hosted panels are cleared with null data, and the tooltip panel is
        /// detached from the page.
        /// </summary>
        public override void OnClosing()
        {
            editorLeftPanel.UpdateIndicatorChart(null, null);
            editorLeftPanel.UpdateInputParameters(null);
            strategyOutputPanel.UpdateBalanceChart(null, null, null);
            strategyOutputPanel.UpdateAccountStatistics(null);
            strategyLayout.PnlToolTip.Parent = null;
            strategyLayout.PnlToolTip.Parent = null;
            // The indicators dialog is closed and the strategy layout is cleared of its own events
            // and rebuilt with null, before the page-level handlers wired in Load are removed.
            indicatorsDialog.CloseControl();
            strategyLayout.ClearEvents();
            strategyLayout.RebuildStrategyControls(null);
            editorLeftPanel.Click -= pnlStrategyBase_Click;
            editorLeftPanel.ChartDynamicInfoUpdate -= EditorLeftPanel_ChartDynamicInfoUpdate;
            editorLeftPanel.IndicatorChartClick -= EditorLeftPanel_IndicatorChartClick;
            strategyLayout.Click -= pnlStrategyBase_Click;
            strategyLayout.StrategySlotClicked -= StrategyLayout_StrategySlotClicked;
            strategyLayout.PropertiesSlotClicked -= StrategyLayout_PropertiesSlotClicked;
            strategyOutputPanel.Click -= pnlStrategyBase_Click;
            strategyOutputPanel.BalanceChartDynamicInfoUpdate -= OutputPanel_BalanceChartDynamicInfoUpdate;
            strategyOutputPanel.BalanceChartClick -= OutputPanel_BalanceChartClick;
            controlStrip.Click -= pnlStrategyBase_Click;
            controlStrip.StartStopClick -= ControlStrip_StartStopClick;
            optionsDialog.CloseClicked -= CommonDialog_CloseClicked;
            optionsDialog.AcceptClicked -= CommonDialog_AcceptClicked;
            optionsDialog.ResetClicked -= CommonDialog_ResetClicked;
            optionsDialog.CancelClicked -= CommonDialog_CancelClicked;
            optionsDialog.OptionChanged -= CommonDialog_OptionChanged;
            settingsDialog.NavigateAcceptanceCriteriaClicked -= SettingsDialog_NavigateAcceptanceCriteriaClicked;
            settingsDialog.CloseClicked -= SettingsDialog_CloseClicked;
            settingsDialog.AcceptClicked -= SettingsDialog_AcceptClicked;
            settingsDialog.ResetClicked -= SettingsDialog_ResetClicked;
            settingsDialog.CancelClicked -= SettingsDialog_CancelClicked;
            settingsDialog.OptionChanged -= SettingsDialog_OptionChanged;
            indicatorsDialog.CloseClicked -= IndicatorsDialog_CloseClicked;
            indicatorsDialog.AcceptClicked -= IndicatorsDialog_AcceptClicked;
            indicatorsDialog.ResetClicked -= IndicatorsDialog_ResetClicked;
            indicatorsDialog.CancelClicked -= IndicatorsDialog_CancelClicked;
            indicatorsDialog.OptionChanged -= IndicatorsDialog_OptionChanged;
            // The presenter is told the view is closing only after every handler is detached, so
            // no further UI events reach it. Both tool strips are then disposed.
            presenter.View_Closing();
            toolStrip.Dispose();
            toolStripStrategySlots.Dispose();
        }

        private void EditorLeftPanel_ChartDynamicInfoUpdate(object sender, DynamicInfoEventArgs e) => presenter.UpdateDynamicInfo(e.Info);

        /// <summary>
        /// Splits the width evenly between the left and central panels, and the right panel fills
        /// what remains. At 829 px wide, left and central get 276 each and the right panel gets 829
        /// - 552 - 12 (two 6 px splitters) = 265.
        /// </summary>
        private void GeneratorPage_Resize(object sender, EventArgs e)
        {
            pnlLeftBase.Width = Width / 3;
            pnlCentralBase.Width = Width / 3;
        }

        /// <summary>
        /// Re-selecting the current percentage does nothing. Otherwise SetOOSPercent runs
        /// synchronously here because this is the UI thread, so oosPercent already holds the new
        /// value when it is reported to the presenter.
        /// </summary>
        private void ddbOutOfSample_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            if (oosPercent == (int)e.ClickedItem.Tag)
                return;
            SetOOSPercent((int)e.ClickedItem.Tag);
            // The view is updated even when reporting is off; only the presenter notification is
            // suppressed.
            if (!IsReportChanges)
                return;
            presenter.OOSPercent_Changed(oosPercent);
        }

        private void GeneratorPage_Leave(object sender, EventArgs e) => presenter.View_Leave();

        private void GeneratorPage_Enter(object sender, EventArgs e) => presenter.View_Enter();

        private void btnCommon_Click(object sender, EventArgs e) => presenter.BtnCommon_Clicked();

        private void btnSettings_Click(object sender, EventArgs e) => presenter.BtnSettings_Clicked();

        private void BtnIndicators_Click(object sender, EventArgs e) => presenter.BtnIndicators_Clicked();

        private void btnLockAll_Click(object sender, EventArgs e) => presenter.BtnLockAll_Click();

        private void btnUnlockAll_Click(object sender, EventArgs e) => presenter.BtnUnlockAll_Click();

        private void btnLinkAll_Click(object sender, EventArgs e) => presenter.BtnLinkAll_Click();

        private void btnResetStrategy_Click(object sender, EventArgs e) => presenter.ResetStrategy_Clicked();

        /// <summary>
        /// Each tool strip's overflow dropdown is disposed only when it is a ToolStripOverflow; the
        /// pattern match also skips a null dropdown. Designer components follow, then the base
        /// class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && toolStrip.OverflowButton.DropDown is ToolStripOverflow dropDown)
                dropDown.Dispose();
            if (disposing && toolStripStrategySlots.OverflowButton.DropDown is ToolStripOverflow overflowButtonDropDown)
                overflowButtonDropDown.Dispose();
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Docking is applied in reverse order of Controls.Add, so the last-added control strip and
        /// tool strip claim the bottom and top edges first. The left panel, splitter1, central
        /// panel and splitter2 then stack from the left, and pnlRightBase fills the rest. The
        /// designer's OOS menu items and "In Sample" text are placeholders that ActivatePage and
        /// SetOOSPercent replace.
        /// </summary>
        private void InitializeComponent()
        {
            var componentResourceManager = new ComponentResourceManager(typeof(GeneratorPage));
            this.pnlRightBase = new System.Windows.Forms.Panel();
            this.pnlCentralBase = new System.Windows.Forms.Panel();
            this.pnlStrategyBase = new System.Windows.Forms.Panel();
            this.toolStripStrategySlots = new System.Windows.Forms.ToolStrip();
            this.btnLockAll = new System.Windows.Forms.ToolStripButton();
            this.btnUnlockAll = new System.Windows.Forms.ToolStripButton();
            this.btnLinkAll = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.btnResetStrategy = new System.Windows.Forms.ToolStripButton();
            this.btnZoomOut = new System.Windows.Forms.ToolStripButton();
            this.btnZoomIn = new System.Windows.Forms.ToolStripButton();
            this.sepStrategy = new ForexStrategyBuilder.Presentation.Controls.GroupSeparator();
            this.pnlLeftBase = new System.Windows.Forms.Panel();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.btnCommon = new System.Windows.Forms.ToolStripButton();
            this.btnSettings = new System.Windows.Forms.ToolStripButton();
            this.btnIndicators = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.lblOoutOfSample = new System.Windows.Forms.ToolStripLabel();
            this.ddbOutOfSample = new System.Windows.Forms.ToolStripDropDownButton();
            this.itmInSample = new System.Windows.Forms.ToolStripMenuItem();
            this.itm20OOS = new System.Windows.Forms.ToolStripMenuItem();
            this.itm25OOS = new System.Windows.Forms.ToolStripMenuItem();
            this.itm30OOS = new System.Windows.Forms.ToolStripMenuItem();
            this.itm35OOS = new System.Windows.Forms.ToolStripMenuItem();
            this.itm40OOS = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.tbxCollectionId = new System.Windows.Forms.ToolStripTextBox();
            this.splitter2 = new ForexStrategyBuilder.Presentation.Controls.VerticalSplitter();
            this.splitter1 = new ForexStrategyBuilder.Presentation.Controls.VerticalSplitter();
            this.controlStrip = new ForexStrategyBuilder.Presentation.Controls.ControlStrip();
            this.pnlCentralBase.SuspendLayout();
            this.toolStripStrategySlots.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlRightBase
            // 
            this.pnlRightBase.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlRightBase.Location = new System.Drawing.Point(549, 25);
            this.pnlRightBase.MinimumSize = new System.Drawing.Size(100, 100);
            this.pnlRightBase.Name = "pnlRightBase";
            this.pnlRightBase.Padding = new System.Windows.Forms.Padding(2, 7, 3, 2);
            this.pnlRightBase.Size = new System.Drawing.Size(280, 451);
            this.pnlRightBase.TabIndex = 16;
            // 
            // pnlCentralBase
            // 
            this.pnlCentralBase.Controls.Add(this.pnlStrategyBase);
            this.pnlCentralBase.Controls.Add(this.toolStripStrategySlots);
            this.pnlCentralBase.Controls.Add(this.sepStrategy);
            this.pnlCentralBase.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnlCentralBase.Location = new System.Drawing.Point(262, 25);
            this.pnlCentralBase.MinimumSize = new System.Drawing.Size(100, 100);
            this.pnlCentralBase.Name = "pnlCentralBase";
            this.pnlCentralBase.Padding = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.pnlCentralBase.Size = new System.Drawing.Size(281, 451);
            this.pnlCentralBase.TabIndex = 14;
            // 
            // pnlStrategyBase
            // 
            this.pnlStrategyBase.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlStrategyBase.Location = new System.Drawing.Point(3, 55);
            this.pnlStrategyBase.Name = "pnlStrategyBase";
            this.pnlStrategyBase.Padding = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.pnlStrategyBase.Size = new System.Drawing.Size(275, 393);
            this.pnlStrategyBase.TabIndex = 2;
            this.pnlStrategyBase.Click += new System.EventHandler(this.pnlStrategyBase_Click);
            // 
            // toolStripStrategySlots
            // 
            this.toolStripStrategySlots.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripStrategySlots.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnLockAll,
            this.btnUnlockAll,
            this.btnLinkAll,
            this.toolStripSeparator1,
            this.btnResetStrategy,
            this.btnZoomOut,
            this.btnZoomIn});
            this.toolStripStrategySlots.Location = new System.Drawing.Point(3, 30);
            this.toolStripStrategySlots.Name = "toolStripStrategySlots";
            this.toolStripStrategySlots.Size = new System.Drawing.Size(275, 25);
            this.toolStripStrategySlots.TabIndex = 1;
            this.toolStripStrategySlots.Text = "Strategy Slots";
            // 
            // btnLockAll
            // 
            this.btnLockAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnLockAll.Image = Resources.lock_closed;
            this.btnLockAll.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnLockAll.Name = "btnLockAll";
            this.btnLockAll.Size = new System.Drawing.Size(23, 22);
            this.btnLockAll.Text = "Lock all slots";
            this.btnLockAll.ToolTipText = "Lock all slots";
            this.btnLockAll.Click += new System.EventHandler(this.btnLockAll_Click);
            // 
            // btnUnlockAll
            // 
            this.btnUnlockAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnUnlockAll.Image = Resources.lock_open;
            this.btnUnlockAll.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnUnlockAll.Name = "btnUnlockAll";
            this.btnUnlockAll.Size = new System.Drawing.Size(23, 22);
            this.btnUnlockAll.Text = "Unlock all slots";
            this.btnUnlockAll.ToolTipText = "Unlock all slots";
            this.btnUnlockAll.Click += new System.EventHandler(this.btnUnlockAll_Click);
            // 
            // btnLinkAll
            // 
            this.btnLinkAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnLinkAll.Image = Resources.link;
            this.btnLinkAll.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnLinkAll.Name = "btnLinkAll";
            this.btnLinkAll.Size = new System.Drawing.Size(23, 22);
            this.btnLinkAll.Text = "Link all slots";
            this.btnLinkAll.Click += new System.EventHandler(this.btnLinkAll_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // btnResetStrategy
            // 
            this.btnResetStrategy.AutoToolTip = false;
            this.btnResetStrategy.Image = Resources.refresh;
            this.btnResetStrategy.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnResetStrategy.Name = "btnResetStrategy";
            this.btnResetStrategy.Size = new System.Drawing.Size(100, 22);
            this.btnResetStrategy.Text = "Reset strategy";
            this.btnResetStrategy.ToolTipText = "Reset generated strategy to the initial one";
            this.btnResetStrategy.Click += new System.EventHandler(this.btnResetStrategy_Click);
            // 
            // btnZoomOut
            // 
            this.btnZoomOut.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.btnZoomOut.AutoToolTip = false;
            this.btnZoomOut.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnZoomOut.Image = Resources.strategy_zoom_out;
            this.btnZoomOut.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnZoomOut.Name = "btnZoomOut";
            this.btnZoomOut.Size = new System.Drawing.Size(23, 22);
            this.btnZoomOut.Text = "Zoom Out";
            this.btnZoomOut.ToolTipText = "Zoom out strategy slots";
            this.btnZoomOut.Click += new System.EventHandler(this.btnZoomOut_Click);
            // 
            // btnZoomIn
            // 
            this.btnZoomIn.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.btnZoomIn.AutoToolTip = false;
            this.btnZoomIn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnZoomIn.Image = Resources.strategy_zoom_in;
            this.btnZoomIn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnZoomIn.Name = "btnZoomIn";
            this.btnZoomIn.Size = new System.Drawing.Size(23, 22);
            this.btnZoomIn.Text = "Zoom In";
            this.btnZoomIn.ToolTipText = "Zoom in strategy slots";
            this.btnZoomIn.Click += new System.EventHandler(this.btnZoomIn_Click);
            // 
            // sepStrategy
            // 
            this.sepStrategy.Dock = System.Windows.Forms.DockStyle.Top;
            this.sepStrategy.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.sepStrategy.ForeColor = System.Drawing.Color.DodgerBlue;
            this.sepStrategy.Location = new System.Drawing.Point(3, 5);
            this.sepStrategy.Name = "sepStrategy";
            this.sepStrategy.Size = new System.Drawing.Size(275, 25);
            this.sepStrategy.TabIndex = 0;
            this.sepStrategy.TabStop = false;
            this.sepStrategy.Text = "Strategy";
            // 
            // pnlLeftBase
            // 
            this.pnlLeftBase.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnlLeftBase.Location = new System.Drawing.Point(0, 25);
            this.pnlLeftBase.MinimumSize = new System.Drawing.Size(100, 100);
            this.pnlLeftBase.Name = "pnlLeftBase";
            this.pnlLeftBase.Padding = new System.Windows.Forms.Padding(6, 7, 0, 2);
            this.pnlLeftBase.Size = new System.Drawing.Size(256, 451);
            this.pnlLeftBase.TabIndex = 12;
            // 
            // toolStrip
            // 
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnCommon,
            this.btnSettings,
            this.btnIndicators,
            this.toolStripSeparator2,
            this.lblOoutOfSample,
            this.ddbOutOfSample,
            this.toolStripSeparator3,
            this.toolStripLabel1,
            this.tbxCollectionId});
            this.toolStrip.Location = new System.Drawing.Point(0, 0);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new System.Drawing.Size(829, 25);
            this.toolStrip.TabIndex = 0;
            this.toolStrip.Text = "toolStrip";
            // 
            // btnCommon
            // 
            this.btnCommon.AutoToolTip = false;
            this.btnCommon.Image = Resources.properties;
            this.btnCommon.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnCommon.Margin = new System.Windows.Forms.Padding(10, 1, 0, 2);
            this.btnCommon.Name = "btnCommon";
            this.btnCommon.Size = new System.Drawing.Size(78, 22);
            this.btnCommon.Text = "Common";
            this.btnCommon.ToolTipText = "Common Settings";
            this.btnCommon.Click += new System.EventHandler(this.btnCommon_Click);
            // 
            // btnSettings
            // 
            this.btnSettings.AutoToolTip = false;
            this.btnSettings.Image = Resources.gear;
            this.btnSettings.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnSettings.Name = "btnSettings";
            this.btnSettings.Size = new System.Drawing.Size(69, 22);
            this.btnSettings.Text = "Settings";
            this.btnSettings.ToolTipText = "Generator Settings";
            this.btnSettings.Click += new System.EventHandler(this.btnSettings_Click);
            // 
            // btnIndicators
            // 
            this.btnIndicators.AutoToolTip = false;
            this.btnIndicators.Image = Resources.indicator;
            this.btnIndicators.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnIndicators.Name = "btnIndicators";
            this.btnIndicators.Size = new System.Drawing.Size(79, 22);
            this.btnIndicators.Text = "Indicators";
            this.btnIndicators.ToolTipText = "Indicators used by Generator.";
            this.btnIndicators.Click += new System.EventHandler(this.BtnIndicators_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // lblOoutOfSample
            // 
            this.lblOoutOfSample.Name = "lblOoutOfSample";
            this.lblOoutOfSample.Size = new System.Drawing.Size(86, 22);
            this.lblOoutOfSample.Text = "Out of Sample:";
            // 
            // ddbOutOfSample
            // 
            this.ddbOutOfSample.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.ddbOutOfSample.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.itmInSample,
            this.itm20OOS,
            this.itm25OOS,
            this.itm30OOS,
            this.itm35OOS,
            this.itm40OOS});
            this.ddbOutOfSample.Image = ((System.Drawing.Image)(componentResourceManager.GetObject("ddbOutOfSample.Image")));
            this.ddbOutOfSample.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ddbOutOfSample.Name = "ddbOutOfSample";
            this.ddbOutOfSample.Size = new System.Drawing.Size(72, 22);
            this.ddbOutOfSample.Text = "In Sample";
            this.ddbOutOfSample.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.ddbOutOfSample_DropDownItemClicked);
            // 
            // itmInSample
            // 
            this.itmInSample.Name = "itmInSample";
            this.itmInSample.Size = new System.Drawing.Size(126, 22);
            this.itmInSample.Tag = "0";
            this.itmInSample.Text = "In Sample";
            // 
            // itm20OOS
            // 
            this.itm20OOS.Name = "itm20OOS";
            this.itm20OOS.Size = new System.Drawing.Size(126, 22);
            this.itm20OOS.Tag = "20";
            this.itm20OOS.Text = "20% OOS";
            // 
            // itm25OOS
            // 
            this.itm25OOS.Name = "itm25OOS";
            this.itm25OOS.Size = new System.Drawing.Size(126, 22);
            this.itm25OOS.Tag = "25";
            this.itm25OOS.Text = "25% OOS";
            // 
            // itm30OOS
            // 
            this.itm30OOS.Name = "itm30OOS";
            this.itm30OOS.Size = new System.Drawing.Size(126, 22);
            this.itm30OOS.Tag = "30";
            this.itm30OOS.Text = "30% OOS";
            // 
            // itm35OOS
            // 
            this.itm35OOS.Name = "itm35OOS";
            this.itm35OOS.Size = new System.Drawing.Size(126, 22);
            this.itm35OOS.Tag = "35";
            this.itm35OOS.Text = "35% OOS";
            // 
            // itm40OOS
            // 
            this.itm40OOS.Name = "itm40OOS";
            this.itm40OOS.Size = new System.Drawing.Size(126, 22);
            this.itm40OOS.Tag = "40";
            this.itm40OOS.Text = "40% OOS";
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(64, 22);
            this.toolStripLabel1.Text = "Collection:";
            // 
            // tbxCollectionId
            // 
            this.tbxCollectionId.Name = "tbxCollectionId";
            this.tbxCollectionId.Size = new System.Drawing.Size(125, 25);
            this.tbxCollectionId.TextBox.MinimumSize = this.tbxCollectionId.TextBox.MaximumSize = new System.Drawing.Size(125, 0);
            this.tbxCollectionId.ToolTipText = "Generator will save the strategies in that collection.";
            // 
            // splitter2
            // 
            this.splitter2.Location = new System.Drawing.Point(543, 25);
            this.splitter2.Name = "splitter2";
            this.splitter2.PageColor = System.Drawing.Color.FromArgb(((int)(((byte)(246)))), ((int)(((byte)(246)))), ((int)(((byte)(246)))));
            this.splitter2.Size = new System.Drawing.Size(6, 451);
            this.splitter2.TabIndex = 15;
            this.splitter2.TabStop = false;
            // 
            // splitter1
            // 
            this.splitter1.Location = new System.Drawing.Point(256, 25);
            this.splitter1.Name = "splitter1";
            this.splitter1.PageColor = System.Drawing.Color.FromArgb(((int)(((byte)(246)))), ((int)(((byte)(246)))), ((int)(((byte)(246)))));
            this.splitter1.Size = new System.Drawing.Size(6, 451);
            this.splitter1.TabIndex = 13;
            this.splitter1.TabStop = false;
            // 
            // controlStrip
            // 
            this.controlStrip.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.controlStrip.CollectedVisible = true;
            this.controlStrip.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.controlStrip.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.controlStrip.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.controlStrip.Location = new System.Drawing.Point(0, 476);
            this.controlStrip.Name = "controlStrip";
            this.controlStrip.ShownVisible = true;
            this.controlStrip.Size = new System.Drawing.Size(829, 30);
            this.controlStrip.StartBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(144)))), ((int)(((byte)(238)))), ((int)(((byte)(144)))));
            this.controlStrip.StartForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.controlStrip.StartStopStatus = ForexStrategyBuilder.Presentation.Enums.StartStopStatus.Stop;
            this.controlStrip.StopBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(69)))), ((int)(((byte)(0)))));
            this.controlStrip.StopForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.controlStrip.TabIndex = 17;
            // 
            // GeneratorPage
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.pnlRightBase);
            this.Controls.Add(this.splitter2);
            this.Controls.Add(this.pnlCentralBase);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.pnlLeftBase);
            this.Controls.Add(this.toolStrip);
            this.Controls.Add(this.controlStrip);
            this.Name = "GeneratorPage";
            this.Size = new System.Drawing.Size(829, 506);
            this.Load += new System.EventHandler(this.GeneratorPage_Load);
            this.Enter += new System.EventHandler(this.GeneratorPage_Enter);
            this.Leave += new System.EventHandler(this.GeneratorPage_Leave);
            this.Resize += new System.EventHandler(this.GeneratorPage_Resize);
            this.pnlCentralBase.ResumeLayout(false);
            this.pnlCentralBase.PerformLayout();
            this.toolStripStrategySlots.ResumeLayout(false);
            this.toolStripStrategySlots.PerformLayout();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
