/*
 * Implements the optimizer page as a passive view: the presenter calls its public methods to build
 * the parameter list, show progress and toggle controls, and the page forwards user actions back
 * to the presenter. The load handler places the shared editor, output and settings panels into the
 * designer's left and right panels and subscribes to their events, and OnClosing removes the same
 * subscriptions. Parameter strips get sequential tags from optionTag, and those tags index the
 * arrays used when new values are pushed back. Methods that may be called from worker threads
 * re-post themselves to the UI thread with BeginInvoke. The isNavigationEnabled and
 * IsReportChanges flags decide whether chart clicks navigate away and whether edits are reported.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Events;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Presentation.Entities;
using ForexStrategyBuilder.Presentation.Controls;
using ForexStrategyBuilder.Presentation.Enums;
using ForexStrategyBuilder.Presentation.Events;
using ForexStrategyBuilder.Presentation.Interfaces;
using ForexStrategyBuilder.Presentation.Utilis;

namespace ForexStrategyBuilder.Presentation.Pages
{
    public sealed partial class OptimizerPage : BasePage, IOptimizerPage
    {
        /// <summary>
        /// Injected collaborators; the constructor rejects null for each of them, so they are never
        /// null after construction through it.
        /// </summary>
        private readonly IEditorLeftPanel editorLeftPanel;
        private readonly IPresentationUtils presentationUtils;
        private readonly IOptimizerPagePresenter presenter;
        private readonly IOptimizerSettingsDialog settingsDialog;
        private readonly IStrategyOutputPanel strategyOutputPanel;
        private int oosPercent; // Accodring to the selected value in the menu.
        /// <summary>
        /// Next tag to give a parameter strip; reset to zero by ClearOptimizerParameters so tags
        /// start at 0 for each new parameter list.
        /// </summary>
        private int optionTag;
        /// <summary>
        /// Gates navigation to the chart pages; set true on load and by EnableSideBar, set false by
        /// DisableOptionsAndButtons.
        /// </summary>
        private bool isNavigationEnabled;
        /// <summary>
        /// Stays zero until the first ActivatePage, which then stores the designer height of the
        /// control strip here.
        /// </summary>
        private int controlStripBaseHeight;

        /// <summary>
        /// Set by the presenter; while false, option, out-of-sample and settings changes update the
        /// view but are not forwarded to the presenter.
        /// </summary>
        public bool IsReportChanges { private get; set; }
        public string StrategyName { get; set; }

        /// <summary>
        /// Designer ctor
        /// </summary>
        public OptimizerPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Real ctor used by Unity
        /// </summary>
        public OptimizerPage(IEditorLeftPanel editorLeftPanel, IOptimizerPagePresenter presenter, IOptimizerSettingsDialog settingsDialog,
            IPresentationUtils presentationUtils, IStrategyOutputPanel strategyOutputPanel)
            : this()
        {
            // Each dependency is checked before any is stored, so a bad call fails before the page
            // is partly set up.
            if (editorLeftPanel == null) throw new ArgumentNullException("editorLeftPanel");
            if (presenter == null) throw new ArgumentNullException("presenter");
            if (presentationUtils == null) throw new ArgumentNullException("presentationUtils");
            if (settingsDialog == null) throw new ArgumentNullException("settingsDialog");
            if (strategyOutputPanel == null) throw new ArgumentNullException("strategyOutputPanel");

            this.editorLeftPanel = editorLeftPanel;
            this.presenter = presenter;
            this.presentationUtils = presentationUtils;
            this.strategyOutputPanel = strategyOutputPanel;
            this.settingsDialog = settingsDialog;

            // Page and region names identify this page to the hosting strategy page.
            PageName = "Optimizer";
            RegionName = "Strategy Page";
        }

        /// <summary>
        /// Rebuilds the out-of-sample menu: one all-data item tagged 0, then items for 20, 25, 30,
        /// 35 and 40 percent, each tagged with its number as a boxed int.
        /// </summary>
        public void SetOOSPercents()
        {
            ddbOutOfSample.DropDownItems.Clear();
            ddbOutOfSample.DropDownItems.Add(new ToolStripMenuItem(Tm.T("Interface", "All data")) { Tag = 0 });
            // The loop runs while i < 45, so 40 is the last value added.
            for (int i = 20; i < 45; i += 5)
                ddbOutOfSample.DropDownItems.Add(new ToolStripMenuItem(i + "% OOS") { Tag = i });
        }

        public void SetStartStopButtonEnable(bool enabled)
        {
            // When called from a worker thread, re-posts itself asynchronously to the UI thread
            // and returns at once.
            if (InvokeRequired)
            {
                BeginInvoke(new Action<bool>(SetStartStopButtonEnable), new object[] { enabled });
                return;
            }
            controlStrip.StartStopEnabled(enabled);
        }

        /// <summary>
        /// The getter reads the dropdown's Tag, which only the setter assigns as an int.
        /// </summary>
        public int OOSPercent
        {
            get { return (int) ddbOutOfSample.Tag; }
            set
            {
                // Kept in the field so the dropdown click handler can skip clicks on the item
                // already selected.
                oosPercent = value;
                string previousText = ddbOutOfSample.Text;
                string text = value == 0 ? Tm.T("Interface", "All data") : value + "% OOS";
                // For a nonzero value the tooltip states the in-sample share; for 30 it reads
                // "first 70% bars".
                string message = value == 0 ? Tm.T("Interface", "Optimizer uses full history data set.")
                                    : string.Format(Tm.T("Interface", "Optimizer uses first {0}% bars to optimize a strategy."), 100 - value) +
                                      Environment.NewLine + Tm.T("Interface", "It calculates full data stats when optimization finishes.");

                ddbOutOfSample.ToolTipText = message;
                ddbOutOfSample.Text = text;
                // For a nonzero value, Remove(2) keeps the first two characters of the caption, so
                // "30% OOS" gives "30" and then 30.
                ddbOutOfSample.Tag = (int) (text == Tm.T("Interface", "All data") ? 0 : int.Parse(text.Remove(2)));

                // The helper receives both the new and the previous caption, so the selection mark
                // can move from the old item to the new one.
                presentationUtils.DecorateDropDownButtonSelectedItem(text, previousText, ddbOutOfSample);
            }
        }

        public string CollectionId
        {
            get { return tbxCollectionId.Text; }
            set { tbxCollectionId.Text = value; }
        }

        /// <summary>
        /// Write-only switches the presenter uses to lock the reset button and the collection box.
        /// </summary>
        public bool ResetEnabled { set { btnReset.Enabled = value; } }

        public bool CollectionNameEnabled { set { tbxCollectionId.Enabled = value; } }
        /// <summary>
        /// Assumes the container page implements IStrategyPage; the cast throws otherwise.
        /// </summary>
        public void DisableSideBar(BusyStatus busyStatus)
        {
            var p = (IStrategyPage)ContainerPage;
            p.SetSideBarBusyFlag(busyStatus);
            p.SetBuilderTraderSwitchEnabled(false);
            p.SetSideBarEnabled(false);
        }

        /// <summary>
        /// Re-enables navigation here, while EnableOptionsAndButtons does not, so chart clicks keep
        /// doing nothing until this is called.
        /// </summary>
        public void EnableSideBar()
        {
            var p = (IStrategyPage)ContainerPage;
            p.SetBuilderTraderSwitchEnabled(true);
            p.SetSideBarEnabled(true);
            isNavigationEnabled = true;
        }

        public void DisableOptionsAndButtons()
        {
            // Turning navigation off first stops chart clicks from leaving the page while the
            // options are locked.
            isNavigationEnabled = false;
            btnSelectAll.Enabled = false;
            btnSelectNone.Enabled = false;
            btnSelectRandom.Enabled = false;
            btnSetStep5.Enabled = false;
            btnSetStep10.Enabled = false;
            btnSetStep15.Enabled = false;
            btnSetStep20.Enabled = false;
            btnSetStep25.Enabled = false;
            ddbOutOfSample.Enabled = false;
            // OfType skips the group labels added by SetOptionsGroup and touches only the
            // parameter strips.
            foreach (var control in sfpParameters.FlowPanelControls.OfType<IOptimizerOption>())
                control.OptionEnable = false;
        }

        public void EnableOptionsAndButtons()
        {
            btnSelectAll.Enabled = true;
            btnSelectNone.Enabled = true;
            btnSelectRandom.Enabled = true;
            btnSetStep5.Enabled = true;
            btnSetStep10.Enabled = true;
            btnSetStep15.Enabled = true;
            btnSetStep20.Enabled = true;
            btnSetStep25.Enabled = true;
            ddbOutOfSample.Enabled = true;
            foreach (var control in sfpParameters.FlowPanelControls.OfType<IOptimizerOption>())
                control.OptionEnable = true;
        }

        public string StartStopError
        {
            set { controlStrip.StartStopError = value; }
        }

        /// <summary>
        /// These two only toggle the options inside the settings dialog, not its visibility.
        /// </summary>
        public void DisableOptionPanels()
        {
            settingsDialog.OptionsEnabled = false;
        }

        public void EnableOptionPanels()
        {
            settingsDialog.OptionsEnabled = true;
        }

        /// <summary>
        /// Adds a non-interactive heading label between parameter strips; it is not an
        /// IOptimizerOption, so it is skipped when parameters are read or selected.
        /// </summary>
        public void SetOptionsGroup(string text)
        {
            var label = new Label
            {
                Text = text,
                Font = new Font(Font.FontFamily, 11),
                ForeColor = Theme.SlotIndicatorForeColor,
                AutoSize = false,
                Height = 20,
                Margin = new Padding(0, 10, 0, 3)
            };

            PlaceControlOnPanel(label);
        }

        /// <summary>
        /// Builds one parameter strip from the DTO and appends it to the panel; the post-increment
        /// gives the first strip tag 0, the next 1, and so on.
        /// </summary>
        public void SetOptionParam(OptimizerParameterDto dto)
        {
            var option = new OptionStripOptimizerParameter
            {
                ParameterType = dto.ParameterType,
                SlotNumber = dto.SlotNumber,
                NumParam = dto.NumParam,
                OptionTag = optionTag++,
                CurrentValue = dto.CurrentValue,
                InitialValue = dto.InitialValue,
                Point = dto.Point,
                Minimum = dto.Minimum,
                Maximum = dto.Maximum,
                OptionText = dto.ParameterName,
                InitialValueText = dto.InitialValueText,
                CurrentValueText = dto.CurrentValueText,
                NudMinimum = dto.NudMinimum,
                NudMaximum = dto.NudMaximum,
                NudStep = dto.NudStep
            };
            // The handler is removed again in ClearOptimizerParameters before the strips are
            // cleared.
            option.OptionChanged += OptimizerOption_OptionChanged;

            PlaceControlOnPanel(option);
        }

        /// <summary>
        /// The settings dialog and the editor panel both fill pnlLeftBase, so showing one hides the
        /// other; CloseOptionsDialogs reverses this.
        /// </summary>
        public void ShowSettingsDialog()
        {
            settingsDialog.Visible = true;
            editorLeftPanel.Visible = false;
        }

        /// <summary>
        /// Reads the strips in panel order; the numeric box values are converted from decimal to
        /// double.
        /// </summary>
        public OptimizerParam[] GetOptimizerParams()
        {
            var result = new List<OptimizerParam>();
            foreach (IOptimizerOption control in sfpParameters.FlowPanelControls.OfType<IOptimizerOption>())
                result.Add(new OptimizerParam
                {
                    SlotNumber = control.SlotNumber,
                    ParameterType = control.ParameterType,
                    NumParam = control.NumParam,
                    OptionChecked = control.OptionChecked,
                    Value = control.CurrentValue,
                    Minimum = (double) control.NudMinimum.Value,
                    Maximum = (double) control.NudMaximum.Value,
                    Step = (double) control.NudStep.Value
                });
            return result.ToArray();
        }

        /// <summary>
        /// Looks up each strip's new value by its tag, so the array must be laid out in the same
        /// order the strips were added, e.g. the strip tagged 2 takes optimizerParams[2].
        /// </summary>
        public void UpdateOptimizerParamsValues(OptimizerParam[] optimizerParams)
        {
            foreach (IOptimizerOption control in sfpParameters.FlowPanelControls.OfType<IOptimizerOption>())
            {
                int tag = (int)control.OptionTag;
                double val = optimizerParams[tag].Value;

                // Only values that differ by more than 0.00001 are pushed, which skips redundant
                // updates to the strip.
                if (Math.Abs(control.CurrentValue - val) > 0.00001)
                    ((IOptimizerParameterStrip) control).SetNewValue(val);
            }
        }

        /// <summary>
        /// Resetting the counter keeps the next set of strips numbered from 0, matching the indexes
        /// UpdateOptimizerParamsValues expects.
        /// </summary>
        public void ClearOptimizerParameters()
        {
            optionTag = 0;
            foreach (var control in sfpParameters.FlowPanelControls.OfType<IOptimizerParameterStrip>())
                control.OptionChanged -= OptimizerOption_OptionChanged;

            sfpParameters.ClearControls();
        }

        public void CloseOptionsDialogs()
        {
            settingsDialog.Visible = false;
            editorLeftPanel.Visible = true;
        }

        #region public void SetOptimizerSettings(OptimizerSettings optimizerSettings)

        /// <summary>
        /// Passes the settings straight to the settings dialog, which shows them.
        /// </summary>
        public void SetOptimizerSettings(OptimizerSettings optimizerSettings)
        {
            settingsDialog.SetSettings(optimizerSettings);
        }

        #endregion public void SetOptimizerSettings(OptimizerSettings optimizerSettings)

        /// <summary>
        /// Unlike the update methods below, these two do not check InvokeRequired, so they must be
        /// called on the UI thread.
        /// </summary>
        public void UpdateProgress(int progressPercent)
        {
            controlStrip.UpdateProgress(progressPercent);
        }

        public void SetStartStopButton(StartStopStatus status)
        {
            controlStrip.StartStopStatus = status;
        }


        /// <summary>
        /// The next three methods forward counters to the control strip, each re-posting itself to
        /// the UI thread first when needed.
        /// </summary>
        public void UpdateCalculations(int count)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<int>(UpdateCalculations), new object[] { count });
                return;
            }

            controlStrip.UpdateCalculations(count);
        }

        public void UpdateCollected(int count)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<int>(UpdateCollected), new object[] { count });
                return;
            }
            controlStrip.UpdateCollected(count);
        }

        public void UpdateStrategies(int count)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<int>(UpdateStrategies), new object[] { count });
                return;
            }
            controlStrip.UpdateStrategies(count);
        }

        /// <summary>
        /// Records are translated through Tm before being shown in the output panel.
        /// </summary>
        public void UpdateAccountStatistics(InfoRecord[] infoRecords)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<InfoRecord[]>(UpdateAccountStatistics), new object[] { infoRecords });
                return;
            }

            strategyOutputPanel.UpdateAccountStatistics(Tm.TranslateInfoRecords(infoRecords));
        }

        /// <summary>
        /// The three arguments are packed into an object array that matches the Action's parameter
        /// order.
        /// </summary>
        public void UpdateBalanceChart(BalanceChartDto dto, IDataSet dataSet, IProfile profile)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<BalanceChartDto, IDataSet, IProfile>(UpdateBalanceChart),
                    new object[] { dto, dataSet, profile });
                return;
            }

            strategyOutputPanel.UpdateBalanceChart(dto, dataSet, profile);
        }

        /// <summary>
        /// Indicator chart and input parameter updates go to the editor panel on the left, not to
        /// the output panel.
        /// </summary>
        public void UpdateIndicatorChart(IDataSet dataSet, IStatsBuffer statsBuffer)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<IDataSet, IStatsBuffer>(UpdateIndicatorChart), new object[] { dataSet, statsBuffer });
                return;
            }

            editorLeftPanel.UpdateIndicatorChart(dataSet, statsBuffer);
        }

        public void UpdateInputParameters(InfoRecord[] infoRecords)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<InfoRecord[]>(UpdateInputParameters), new object[] { infoRecords });
                return;
            }

            editorLeftPanel.UpdateInputParameters(infoRecords);
        }

        public void SelectAllOptions()
        {
            foreach (var option in sfpParameters.FlowPanelControls.OfType<IOptimizerOption>())
                option.OptionChecked = true;
        }

        public void SelectNoneOptions()
        {
            foreach (var option in sfpParameters.FlowPanelControls.OfType<IOptimizerOption>())
                option.OptionChecked = false;
        }

        /// <summary>
        /// Next(100) returns 0 to 99, and 50 of those values are below 50, so each strip is checked
        /// with even odds, independently of the others.
        /// </summary>
        public void SelectRandomOptions()
        {
            var rand = new Random();
            foreach (var option in sfpParameters.FlowPanelControls.OfType<IOptimizerOption>())
                option.OptionChecked = rand.Next(100) < 50;
        }

        #region protected override void SetTheme()

        /// <summary>
        /// Calls the base first, then colours this page's own panels, splitters, header, control
        /// strip and collection box.
        /// </summary>
        protected override void SetTheme()
        {
            base.SetTheme();

            // Backcolors
            pnlLeftBase.BackColor = Theme.PageBack;
            verticalSplitter1.BackColor = Theme.PageBack;
            verticalSplitter1.PageColor = Theme.PageBack;
            verticalSplitter2.BackColor = Theme.PageBack;
            verticalSplitter2.PageColor = Theme.PageBack;
            optimizerHeader.BackColor = Theme.TableHeaderBack;
            optimizerHeader.ForeColor = Theme.TableHeaderFore;
            controlStrip.BackColor = Theme.ControlStripBack;
            controlStrip.ForeColor = Theme.ControlStripFore;

            tbxCollectionId.BackColor = Theme.PageBack;
            tbxCollectionId.ForeColor = Theme.PageFore;
        }

        #endregion protected override void SetTheme()

        public override void ActivatePage(object pageDto)
        {
            SetTheme();
            // Rescales the strip height for the current DPI from its original height each time the page is activated.
            if (controlStripBaseHeight == 0)
                controlStripBaseHeight = controlStrip.Height;
            controlStrip.Height = DpiHelper.FixHeight(controlStripBaseHeight);
            // The presenter gets the view only after the theme and strip height are set, then the
            // header sizes its columns.
            presenter.SetView(this, pageDto);
            optimizerHeader.SetSizes();
        }

        private void PlaceControlOnPanel(Control control)
        {
            // Layout is suspended while the control is added and sized, then resumed.
            sfpParameters.SuspendLayout();
            sfpParameters.AddControl(control);
            sfpParameters.SetControls();
            sfpParameters.SetControlsWidth();
            sfpParameters.ResumeLayout();
        }

        #region Event Handling

        /// <summary>
        /// Hosts the injected panels here rather than in the designer: the editor panel and the
        /// hidden settings dialog share the left panel, the output panel fills the right one.
        /// </summary>
        private void OptimizerPage_Load(object sender, EventArgs e)
        {
            editorLeftPanel.Parent = pnlLeftBase;
            editorLeftPanel.Dock = DockStyle.Fill;
            editorLeftPanel.Visible = true;
            // Clicks on the hosted panels and the control strip move focus to the page through
            // Control_Click.
            editorLeftPanel.Click += new EventHandler(Control_Click);
            editorLeftPanel.ChartShowDynamicInfo = true;
            editorLeftPanel.ChartDynamicInfoUpdate += EditorLeftPanel_ChartDynamicInfoUpdate;
            editorLeftPanel.IndicatorChartClick += EditorLeftPanel_IndicatorChartClick;

            strategyOutputPanel.Parent = pnlRightBase;
            strategyOutputPanel.Dock = DockStyle.Fill;
            strategyOutputPanel.Click += new EventHandler(Control_Click);
            strategyOutputPanel.BalanceChartShowDynamicInfo = true;
            strategyOutputPanel.BalanceChartDynamicInfoUpdate += OptimizerStatsPanel_BalanceChartDynamicInfoUpdate;
            strategyOutputPanel.BalanceChartClick += OptimizerStatsPanel_BalanceChartClick;

            controlStrip.Click += new EventHandler(Control_Click);
            controlStrip.StartStopClick += new EventHandler<StartStopClickedEventArgs>(ControlStrip_StartStopClick);

            settingsDialog.Visible = false;
            settingsDialog.Parent = pnlLeftBase;
            settingsDialog.Dock = DockStyle.Fill;
            settingsDialog.SortingMethodNames = presentationUtils.SortingMethodNames;
            settingsDialog.NavigateAcceptanceCriteriaClicked += AcceptanceCriteria_LinkClicked;
            settingsDialog.CloseClicked += SettingsDialog_CloseClicked;
            settingsDialog.AcceptClicked += SettingsDialog_AcceptClicked;
            settingsDialog.ResetClicked += SettingsDialog_ResetClicked;
            settingsDialog.CancelClicked += SettingsDialog_CancelClicked;
            settingsDialog.OptionChanged += SettingsDialog_OptionChanged;

            // Navigation is enabled before the presenter's load step runs, which may change it
            // again.
            isNavigationEnabled = true;
            presenter.View_Load();
        }

        private void OptimizerPage_Leave(object sender, EventArgs e)
        {
            presenter.View_Leave();
        }

        private void OptimizerPage_Enter(object sender, EventArgs e)
        {
            presenter.View_Enter();
        }

        /// <summary>
        /// Unsubscribes every handler added in the load handler; new EventHandler(Control_Click)
        /// compares equal to the earlier delegate, so -= removes it.
        /// </summary>
        public override void OnClosing()
        {
            editorLeftPanel.Click -= new EventHandler(Control_Click);
            editorLeftPanel.ChartDynamicInfoUpdate -= EditorLeftPanel_ChartDynamicInfoUpdate;
            editorLeftPanel.IndicatorChartClick -= EditorLeftPanel_IndicatorChartClick;
            controlStrip.Click -= new EventHandler(Control_Click);
            controlStrip.StartStopClick -= new EventHandler<StartStopClickedEventArgs>(ControlStrip_StartStopClick);
            strategyOutputPanel.Click -= new EventHandler(Control_Click);
            strategyOutputPanel.BalanceChartDynamicInfoUpdate -= OptimizerStatsPanel_BalanceChartDynamicInfoUpdate;
            strategyOutputPanel.BalanceChartClick -= OptimizerStatsPanel_BalanceChartClick;

            settingsDialog.NavigateAcceptanceCriteriaClicked -= AcceptanceCriteria_LinkClicked;
            settingsDialog.CloseClicked -= SettingsDialog_CloseClicked;
            settingsDialog.AcceptClicked -= SettingsDialog_AcceptClicked;
            settingsDialog.ResetClicked -= SettingsDialog_ResetClicked;
            settingsDialog.CancelClicked -= SettingsDialog_CancelClicked;
            settingsDialog.OptionChanged -= SettingsDialog_OptionChanged;

            // The presenter is told last, after the page no longer reacts to panel events.
            presenter.View_Closing();
        }

        /// <summary>
        /// Clears the dynamic info first, then asks the container to switch to the page named
        /// "Indicator Chart" for the current strategy.
        /// </summary>
        private void EditorLeftPanel_IndicatorChartClick(object sender, EventArgs e)
        {
            if (!isNavigationEnabled)
                return;

            presenter.UpdateDynamicInfo(string.Empty);
            ((IStrategyPage) ContainerPage).SetActivePage("Indicator Chart", StrategyName);
        }

        private void OptimizerStatsPanel_BalanceChartClick(object sender, EventArgs e)
        {
            if (!isNavigationEnabled)
                return;

            presenter.UpdateDynamicInfo(string.Empty);
            ((IStrategyPage) ContainerPage).SetActivePage("Balance Chart", StrategyName);
        }

        /// <summary>
        /// Fires for each parameter strip edit but reaches the presenter only while IsReportChanges
        /// is true.
        /// </summary>
        private void OptimizerOption_OptionChanged(object sender, EventArgs e)
        {
            if (IsReportChanges)
                presenter.OptimizerOption_OptionChanged();
        }

        /// <summary>
        /// Both chart panels feed their hover info to the same presenter method.
        /// </summary>
        private void OptimizerStatsPanel_BalanceChartDynamicInfoUpdate(object sender, DynamicInfoEventArgs e)
        {
            presenter.UpdateDynamicInfo(e.Info);
        }

        private void EditorLeftPanel_ChartDynamicInfoUpdate(object sender, DynamicInfoEventArgs e)
        {
            presenter.UpdateDynamicInfo(e.Info);
        }

        private void AcceptanceCriteria_LinkClicked(object sender, EventArgs e)
        {
            presenter.NavigateToAcceptanceCriteria();
        }

        /// <summary>
        /// Left panel takes 30% and centre 40% of the page width, and the docked right panel fills
        /// the rest; at 1154 pixels this gives 346 and 461.
        /// </summary>
        private void OptimizerPage_Resize(object sender, EventArgs e)
        {
            pnlLeftBase.Width = Width * 3 / 10;
            pnlCentralBase.Width = Width * 4 / 10;
        }

        /// <summary>
        /// The clicked item's Tag is unboxed as int, so it relies on the int tags added by
        /// SetOOSPercents.
        /// </summary>
        private void ddbOutOfSample_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            if (oosPercent == (int)e.ClickedItem.Tag)
                return;

            // The setter updates caption, tooltip, Tag and the field before the presenter is told.
            OOSPercent = (int)e.ClickedItem.Tag;
            if (!IsReportChanges)
                return;

            presenter.OOSPercent_Changed(oosPercent);
        }

        private void btnSelectAll_Click(object sender, EventArgs e)
        {
            presenter.SelectOptions_Click(OptimizerSelectParams.All);
        }

        private void btnSelectNone_Click(object sender, EventArgs e)
        {
            presenter.SelectOptions_Click(OptimizerSelectParams.None);
        }

        private void btnSelectRandom_Click(object sender, EventArgs e)
        {
            presenter.SelectOptions_Click(OptimizerSelectParams.Random);
        }

        /// <summary>
        /// Passes the dialog's current settings on each change, but only while changes are being
        /// reported.
        /// </summary>
        private void SettingsDialog_OptionChanged(object sender, EventArgs e)
        {
            if (!IsReportChanges)
                return;

            presenter.SettingsDialog_OptionChanged(settingsDialog.Settings);
        }

        private void SettingsDialog_AcceptClicked(object sender, EventArgs e)
        {
            presenter.SettingsDialog_AcceptClicked(settingsDialog.Settings);
        }

        private void SettingsDialog_CancelClicked(object sender, EventArgs e)
        {
            presenter.SettingsDialog_CancelClicked();
        }

        private void SettingsDialog_ResetClicked(object sender, EventArgs e)
        {
            presenter.SettingsDialog_ResetClicked();
        }

        private void SettingsDialog_CloseClicked(object sender, EventArgs e)
        {
            CloseOptionsDialogs();
        }

        /// <summary>
        /// Shared by all five step buttons; each button's Tag holds its multiplier as a string,
        /// e.g. "15" gives 15.
        /// </summary>
        private void btnSetStep25_Click(object sender, EventArgs e)
        {
            int mul = int.Parse(((ToolStripButton)sender).Tag.ToString());

            foreach (var option in sfpParameters.FlowPanelControls.OfType<IOptimizerOption>())
            {
                // The presenter works out the new bounds for each strip from the multiplier, and
                // the page then assigns them back to the strip.
                var minMax = presenter.SetOptionMinMaxValues(mul, option);
                option.NudMinimum = minMax.NudMinimum;
                option.NudMaximum = minMax.NudMaximum;
            }
        }

        private void ControlStrip_StartStopClick(object sender, StartStopClickedEventArgs e)
        {
            presenter.ControlStrip_StartStopClick(e.Status);
        }

        private void btnReset_Click(object sender, EventArgs e)
        {
            presenter.ResetStrategy_Clicked();
        }

        /// <summary>
        /// Moves focus to the page when a hosted panel or the control strip is clicked.
        /// </summary>
        private void Control_Click(object sender, EventArgs e)
        {
            Focus();
        }

        private void btnSettings_Click(object sender, EventArgs e)
        {
            presenter.BtnSettings_Clicked();
        }

        #endregion Event Handling
    }
}
