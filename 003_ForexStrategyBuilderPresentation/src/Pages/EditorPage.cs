/*
 * Connects an editing page to an IEditorPagePresenter: choices made in the toolbar drop-downs, the
 * zoom and collection buttons and the hosted sub-controls are sent to the presenter, and the
 * presenter drives the page back through the IEditorPage members. Eight collaborators arrive
 * through the constructor. Four of them (the left panel and the properties, slot and description
 * dialogs) share pnlLeftBase and are swapped by toggling Visible; the strategy layout fills the
 * central panel and the output panel fills the right one. EditorPage_Load subscribes every
 * sub-control event and then calls View_Load, and OnClosing removes the same subscriptions before
 * calling View_Closing. The reportChanges flag decides whether a user edit reaches the presenter,
 * and the presenter-facing methods that check InvokeRequired re-run themselves on the UI thread.
 */
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Events;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Presentation.Events;
using ForexStrategyBuilder.Presentation.Properties;
using ForexStrategyBuilder.Presentation.Utilis;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ForexStrategyBuilder.Presentation.Entities;
using ForexStrategyBuilder.Presentation.Interfaces;

namespace ForexStrategyBuilder.Presentation.Pages
{
    public sealed partial class EditorPage : BasePage, IEditorPage
    {
        #region Const
        /// <summary>
        /// Tags that mark the action items appended after the real entries in the profile, symbol
        /// and data-source drop-downs. The click handlers compare Tag.ToString() with these values
        /// to tell an action from a selection, so ordinary entries must be left without a Tag.
        /// </summary>
        private const string EditProfileTag = "EditProfile";
        private const string EditSymbolsTag = "EditSymbols";
        private const string EditDataSourceTag = "EditDataSource";
        private const string OpenDataFolderTag = "OpenDataFolder";
        #endregion

        #region Fields
        /// <summary>
        /// Last value set through the matching property setter. The click handlers compare a
        /// clicked item with these fields to ignore a repeated choice, while the public getters
        /// read the button text instead.
        /// </summary>
        private string profile;
        private string dataSource;
        private string symbol;
        private DataPeriod period;
        private InterpolationMethod interpolationMethod;
        /// <summary>
        /// Holds whatever was passed to StrategyName; the chart-click handlers pass it to
        /// SetActivePage.
        /// </summary>
        private string description;
        /// <summary>
        /// When false, user edits are still shown on screen but are not forwarded to the presenter.
        /// It is switched off around programmatic dialog updates.
        /// </summary>
        private bool reportChanges;

        /// <summary>
        /// Injected collaborators; they stay null when the parameterless constructor is used on its
        /// own.
        /// </summary>
        private readonly IStrategyDescriptionDialog strategyDescriptionDialog;
        private readonly IEditorLeftPanel editorLeftPanel;
        private readonly IPresentationUtils presentationUtils;
        private readonly IEditorPagePresenter presenter;
        private readonly IStrategyPropertiesDialog strategyPropertiesDialog;
        private readonly IStrategySlotDialog strategySlotDialog;
        private readonly IStrategyLayout strategyLayout;
        private readonly IStrategyOutputPanel strategyOutputPanel;
        #endregion

        #region Empty constructor
        /// <summary>
        /// Builds only the designer controls. Without the injecting constructor every readonly
        /// collaborator stays null, so Load and the IEditorPage members would fail.
        /// </summary>
        public EditorPage()
        {
            InitializeComponent();
        }
        #endregion

        #region Constructor for the Unity Framework
        /// <summary>
        /// Chains to this() first, so InitializeComponent has created pnlLeftBase, pnlStrategyBase
        /// and pnlRightBase before the collaborators are parented to them below.
        /// </summary>
        public EditorPage(IEditorPagePresenter presenter,
            IStrategyPropertiesDialog propertiesDialog,
            IStrategySlotDialog slotDialog,
            IStrategyLayout strategyLayout,
            IEditorLeftPanel editorLeftPanel,
            IStrategyOutputPanel strategyOutputPanel,
            IStrategyDescriptionDialog descriptionDialog,
            IPresentationUtils presentationUtils)
            : this()
        {
            // Each collaborator is checked before anything is stored, so a null argument throws an
            // exception and no field is assigned.
            if (presenter == null)
                throw new ArgumentException("presenter");
            if (propertiesDialog == null)
                throw new ArgumentNullException("propertiesDialog");
            if (slotDialog == null)
                throw new ArgumentNullException("slotDialog");
            if (strategyLayout == null)
                throw new ArgumentNullException("strategyLayout");
            if (editorLeftPanel == null)
                throw new ArgumentNullException("editorLeftPanel");
            if (strategyOutputPanel == null)
                throw new ArgumentNullException("strategyOutputPanel");
            if (descriptionDialog == null)
                throw new ArgumentNullException("descriptionDialog");
            if (presentationUtils == null)
                throw new ArgumentNullException("presentationUtils");

            this.presenter = presenter;
            this.strategyPropertiesDialog = propertiesDialog;
            this.strategySlotDialog = slotDialog;
            this.strategyLayout = strategyLayout;
            this.editorLeftPanel = editorLeftPanel;
            this.strategyOutputPanel = strategyOutputPanel;
            this.strategyDescriptionDialog = descriptionDialog;
            this.presentationUtils = presentationUtils;

            PageName = "Editor";
            RegionName = "Strategy Page";

            // The left panel and the three dialogs all share pnlLeftBase. The dialogs start
            // hidden, so only the left panel shows at first; Load then sets Dock to Fill on each
            // of them.
            editorLeftPanel.Parent = pnlLeftBase;

            propertiesDialog.Visible = false;
            propertiesDialog.Parent = pnlLeftBase;

            slotDialog.Visible = false;
            slotDialog.Parent = pnlLeftBase;

            descriptionDialog.Visible = false;
            descriptionDialog.Parent = pnlLeftBase;

            // The layout goes into the central panel beneath the strategy toolbar, and the output
            // panel goes into the right panel.
            strategyLayout.Parent = pnlStrategyBase;
            strategyOutputPanel.Parent = pnlRightBase;
        }
        #endregion

        #region IEditorPage properties
        /// <summary>
        /// The getter is private, so only this class reads the flag, while the presenter sets it.
        /// </summary>
        public bool IsReportChanges
        {
            private get { return this.reportChanges; }
            set { this.reportChanges = value; }
        }

        /// <summary>
        /// Write-only. The name is stored in the description field and passed on to the description
        /// dialog.
        /// </summary>
        public string StrategyName
        {
            set
            {
                this.description = value;
                this.strategyDescriptionDialog.StrategyName = value;
            }
        }

        /// <summary>
        /// Goes through to the layout. The zoom handlers read it back after the presenter has
        /// zoomed to decide which zoom button to enable.
        /// </summary>
        public SlotSize SlotSize
        {
            get { return this.strategyLayout.SlotSize; }
            set { this.strategyLayout.SlotSize = value; }
        }

        /// <summary>
        /// The private getter reads the slot dialog, so SlotDialogIndicatorsListResized can report
        /// the dialog's current list height to the presenter.
        /// </summary>
        public int IndicatorListHeight
        {
            private get { return this.strategySlotDialog.IndicatorsListHeight; }
            set { this.strategySlotDialog.IndicatorsListHeight = value; }
        }
        #endregion

        #region IEditorPage Members

        /// <summary>
        /// Rebuilds the drop-down from scratch: one item for each name, then a separator, then the
        /// tagged Edit Profiles item. An empty sequence leaves only the separator and the edit
        /// item.
        /// </summary>
        public void SetProfileList(IEnumerable<string> profilesNames)
        {
            this.ddbProfile.DropDownItems.Clear();
            foreach (var profileName in profilesNames)
                this.ddbProfile.DropDownItems.Add(new ToolStripMenuItem(profileName));

            this.ddbProfile.DropDownItems.Add(new ToolStripSeparator());

            var editProfile = new ToolStripMenuItem(Tm.T("Interface", "Edit Profiles"))
            {
                Tag = EditProfileTag,
                Image = Resources.gear
            };
            this.ddbProfile.DropDownItems.Add(editProfile);
        }

        /// <summary>
        /// Reading returns the button text, which can differ from the cached profile field if the
        /// text is changed elsewhere.
        /// </summary>
        public string Profile
        {
            get { return this.ddbProfile.Text; }
            set
            {
                this.profile = value;
                // The previous text is captured before Text is overwritten, because the decorator
                // receives both the old and the new value.
                var prev = this.ddbProfile.Text;
                var current = value;
                this.ddbProfile.Text = current;
                this.presentationUtils.DecorateDropDownButtonSelectedItem(current, prev, this.ddbProfile);
            }
        }

        /// <summary>
        /// Same layout as the profile list, but with two tagged action items after the separator:
        /// Edit Data Sources and Open data folder.
        /// </summary>
        public void SetDataSourcesList(IEnumerable<string> dataSourcesNames)
        {
            this.ddbDataSource.DropDownItems.Clear();
            foreach (var dataSourceName in dataSourcesNames)
                this.ddbDataSource.DropDownItems.Add(new ToolStripMenuItem(dataSourceName));

            this.ddbDataSource.DropDownItems.Add(new ToolStripSeparator());

            var editDataSources = new ToolStripMenuItem(Tm.T("Interface", "Edit Data Sources"))
            {
                Tag = EditDataSourceTag,
                Image = Resources.gear
            };
            this.ddbDataSource.DropDownItems.Add(editDataSources);
            var openDataFolder = new ToolStripMenuItem(Tm.T("Interface", "Open data folder"))
            {
                Tag = OpenDataFolderTag,
                Image = Resources.arrow_open
            };
            this.ddbDataSource.DropDownItems.Add(openDataFolder);
        }

        /// <summary>
        /// Like Profile: the setter updates the cached field and the button text, and passes old
        /// and new text to the decorator.
        /// </summary>
        public string DataSource
        {
            get { return this.ddbDataSource.Text; }
            set
            {
                this.dataSource = value;
                var prev = this.ddbDataSource.Text;
                var current = value;
                this.ddbDataSource.Text = current;
                this.presentationUtils.DecorateDropDownButtonSelectedItem(current, prev, this.ddbDataSource);
            }
        }

        /// <summary>
        /// One item per symbol, a separator, then the tagged Edit Symbols item. The loop variable
        /// shadows the symbol field but does not change it.
        /// </summary>
        public void SetSymbolsList(IEnumerable<string> symbols)
        {
            this.ddbSymbol.DropDownItems.Clear();
            foreach (var symbol in symbols)
                this.ddbSymbol.DropDownItems.Add(new ToolStripMenuItem(symbol));

            this.ddbSymbol.DropDownItems.Add(new ToolStripSeparator());

            var editSymbols = new ToolStripMenuItem(Tm.T("Interface", "Edit Symbols"))
            {
                Tag = EditSymbolsTag,
                Image = Resources.gear
            };
            this.ddbSymbol.DropDownItems.Add(editSymbols);
        }

        /// <summary>
        /// Like Profile: the setter caches the value, shows it, and decorates the button with old
        /// and new text.
        /// </summary>
        public string Symbol
        {
            get { return this.ddbSymbol.Text; }
            set
            {
                this.symbol = value;
                var prev = this.ddbSymbol.Text;
                var current = value;
                this.ddbSymbol.Text = current;
                this.presentationUtils.DecorateDropDownButtonSelectedItem(current, prev, this.ddbSymbol);
            }
        }

        /// <summary>
        /// Goes directly through to the toolbar text box, with no cached field and no presenter
        /// notification.
        /// </summary>
        public string CollectionId
        {
            get { return this.tbxCollectionId.Text; }
            set { this.tbxCollectionId.Text = value; }
        }

        /// <summary>
        /// The getter parses the button text back into DataPeriod, so the text must always be an
        /// enum member name. Enum.Parse throws on any other text.
        /// </summary>
        public DataPeriod Period
        {
            get { return (DataPeriod)Enum.Parse(typeof(DataPeriod), this.ddbPeriod.Text); }
            set
            {
                this.period = value;
                var prev = this.ddbPeriod.Text;
                // The enum's ToString result becomes the button text, which is what the getter
                // parses later.
                var current = value.ToString();
                this.ddbPeriod.Text = current;
                this.presentationUtils.DecorateDropDownButtonSelectedItem(current, prev, this.ddbPeriod);
            }
        }

        /// <summary>
        /// The private getter parses the button text, so only the click handler reads the value
        /// back.
        /// </summary>
        public InterpolationMethod InterpolationMethod
        {
            private get { return (InterpolationMethod)Enum.Parse(typeof(InterpolationMethod), this.ddbInterpMethod.Text); }
            set
            {
                this.interpolationMethod = value;
                var prev = this.ddbInterpMethod.Text;
                var current = value.ToString();
                this.ddbInterpMethod.Text = current;
                this.presentationUtils.DecorateDropDownButtonSelectedItem(current, prev, this.ddbInterpMethod);
            }
        }

        /// <summary>
        /// Runs on the UI thread: a call from another thread re-enters itself through the blocking
        /// Invoke and then returns.
        /// </summary>
        public void SetStrategyLayout(IStrategy strategy, string[] closingIndWithFilters, bool showToolTipPanel)
        {
            if (InvokeRequired)
            {
                Invoke(new Action<IStrategy, string[], bool>(SetStrategyLayout),
                    strategy, closingIndWithFilters, showToolTipPanel);
                return;
            }

            // Both layout options are assigned before RebuildStrategyControls is called, so they
            // are already set when the rebuild runs.
            this.strategyLayout.ClosingIndWithFilters = closingIndWithFilters;
            this.strategyLayout.ShowToolTipPanel = showToolTipPanel;
            this.strategyLayout.RebuildStrategyControls(strategy);
        }

        /// <summary>
        /// Sets ActiveSlot to -1, which differs from the -2 used by the close paths, and repaints.
        /// It then hides the other three left-side views before showing and filling the properties
        /// dialog.
        /// </summary>
        public void ShowStrategyPropertiesDialog(StrategyProperties properties, bool isReversingLocked)
        {
            if (InvokeRequired)
            {
                Invoke(new Action<StrategyProperties, bool>(ShowStrategyPropertiesDialog),
                    properties, isReversingLocked);
                return;
            }

            this.strategyLayout.ActiveSlot = -1;
            this.strategyLayout.RepaintStrategyControls();

            this.editorLeftPanel.Visible = false;
            this.strategySlotDialog.Visible = false;
            this.strategyDescriptionDialog.Visible = false;

            this.strategyPropertiesDialog.Visible = true;
            this.strategyPropertiesDialog.SetStrategyProperties(properties, isReversingLocked);
        }

        public void ShowSlotEditor(StrategySlotDto slotDto)
        {
            if (InvokeRequired)
            {
                Invoke(new Action<StrategySlotDto>(ShowSlotEditor), slotDto);
                return;
            }

            // Returns early when the requested slot is already active and the dialog holds the
            // same slot type. The short-circuit && means the dialog's SlotDto is read only when
            // the slot numbers match.
            var slotNumber = slotDto.SlotNumber;
            if (this.strategyLayout.ActiveSlot == slotNumber
                && this.strategySlotDialog.SlotDto.IndicatorParam.SlotType == slotDto.IndicatorParam.SlotType)
                return;

            this.strategyLayout.ActiveSlot = slotNumber;
            this.strategyLayout.RepaintStrategyControls();

            // The indicator list and name are set before SlotDto, and the dialog receives
            // slotDto.Clone() rather than the presenter's own object.
            this.strategySlotDialog.IndicatorsList = slotDto.IndicatorsList;
            this.strategySlotDialog.IndicatorName = slotDto.IndicatorParam.IndicatorName;

            this.strategySlotDialog.SlotNumber = slotDto.SlotNumber;
            this.strategySlotDialog.SlotDto = slotDto.Clone();

            this.editorLeftPanel.Visible = false;
            this.strategyPropertiesDialog.Visible = false;
            this.strategyDescriptionDialog.Visible = false;

            this.strategySlotDialog.Visible = true;
            // Focus is given to the slot dialog only after it has become visible.
            this.strategySlotDialog.Focus();
        }

        /// <summary>
        /// Refreshes the dialog's data while reporting is off, so change events raised by the
        /// refresh are not sent back to the presenter. The flag is left true afterwards whatever it
        /// was before.
        /// </summary>
        public void UpdateSlotEditor(StrategySlotDto slotDto)
        {
            if (InvokeRequired)
            {
                Invoke(new Action<StrategySlotDto>(UpdateSlotEditor), slotDto);
                return;
            }

            this.IsReportChanges = false;
            this.strategySlotDialog.SlotDto = slotDto.Clone();
            this.IsReportChanges = true;
        }

        /// <summary>
        /// These three methods marshal to the UI thread with Invoke and then hand the call to the
        /// layout unchanged.
        /// </summary>
        public void RebuildStrategyControls(IStrategy strategy)
        {
            if (InvokeRequired)
            {
                Invoke(new Action<IStrategy>(RebuildStrategyControls), strategy);
                return;
            }

            this.strategyLayout.RebuildStrategyControls(strategy);
        }

        public void InvalidateStrategyProperties(IStrategy strategy)
        {
            if (InvokeRequired)
            {
                Invoke(new Action<IStrategy>(InvalidateStrategyProperties), strategy);
                return;
            }

            this.strategyLayout.InvalidateStrategyProperties(strategy);
        }

        public void InvalidateStrategySlot(IStrategy strategy, int slotNumber)
        {
            if (InvokeRequired)
            {
                Invoke(new Action<IStrategy, int>(InvalidateStrategySlot), strategy, slotNumber);
                return;
            }

            this.strategyLayout.InvalidateStrategySlot(strategy, slotNumber);
        }

        public void SetSlotEditorSymbolsList(IEnumerable<string> symbols)
        {
            if (InvokeRequired)
            {
                Invoke(new Action<IEnumerable<string>>(SetSlotEditorSymbolsList), symbols);
                return;
            }

            this.strategySlotDialog.SetSymbolsList(symbols);
        }

        /// <summary>
        /// Like UpdateSlotEditor: reporting is switched off around the dialog update, then set to
        /// true.
        /// </summary>
        public void EditorSetUsePreviousBarValue(bool value)
        {
            if (InvokeRequired)
            {
                Invoke(new Action<bool>(EditorSetUsePreviousBarValue), value);
                return;
            }

            this.IsReportChanges = false;
            this.strategySlotDialog.SetUsePreviousBarValue(value);
            this.IsReportChanges = true;
        }

        /// <summary>
        /// Unlike the calls above, the chart and statistics updates use BeginInvoke, so a caller on
        /// another thread does not wait for the UI thread. The records are run through
        /// Tm.TranslateInfoRecords before display.
        /// </summary>
        public void UpdateAccountStatistics(InfoRecord[] infoRecords)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<InfoRecord[]>(UpdateAccountStatistics), infoRecords);
                return;
            }

            this.strategyOutputPanel.UpdateAccountStatistics(Tm.TranslateInfoRecords(infoRecords));
        }

        public void UpdateBalanceChart(BalanceChartDto dto, IDataSet dataSet, IProfile profile)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<BalanceChartDto, IDataSet, IProfile>(UpdateBalanceChart), dto, dataSet, profile);
                return;
            }

            this.strategyOutputPanel.UpdateBalanceChart(dto, dataSet, profile);
        }

        public void UpdateIndicatorChart(IDataSet dataSet, IStatsBuffer statsBuffer)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<IDataSet, IStatsBuffer>(UpdateIndicatorChart), dataSet, statsBuffer);
                return;
            }

            this.editorLeftPanel.UpdateIndicatorChart(dataSet, statsBuffer);
        }

        /// <summary>
        /// The input-parameter records go to the left panel as they are, without the translation
        /// applied to account statistics.
        /// </summary>
        public void UpdateInputParameters(InfoRecord[] infoRecords)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<InfoRecord[]>(UpdateInputParameters), infoRecords);
                return;
            }

            this.editorLeftPanel.UpdateInputParameters(infoRecords);
        }

        /// <summary>
        /// Hides all three dialogs and shows the left panel again, but leaves ActiveSlot as it is,
        /// unlike the private Close methods.
        /// </summary>
        public void CloseDialogPanels()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action(CloseDialogPanels));
                return;
            }

            this.strategyPropertiesDialog.Visible = false;
            this.strategySlotDialog.Visible = false;
            this.strategyDescriptionDialog.Visible = false;
            this.editorLeftPanel.Visible = true;
        }

        public void ClearActiveSlot()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action(ClearActiveSlot));
                return;
            }

            // Does nothing when ActiveSlot is already -2, which avoids a needless repaint.
            if (this.strategyLayout.ActiveSlot == -2) return;

            this.strategyLayout.ActiveSlot = -2;
            this.strategyLayout.RepaintStrategyControls();
        }

        #endregion

        #region Events handling
        /// <summary>
        /// The tagged Edit Profiles item opens profile editing through the presenter, with the
        /// button hidden until that call returns. Any other item is treated as a profile name: a
        /// repeat of the cached value is ignored, a new one is shown, and the presenter is told
        /// only while reporting is on.
        /// </summary>
        private void ddbProfile_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            if (e.ClickedItem.Tag != null && e.ClickedItem.Tag.ToString() == EditProfileTag)
            {
                this.ddbProfile.Visible = false;
                this.presenter.GoToEditProfiles();
                this.ddbProfile.Visible = true;
                return;
            }

            if (this.profile == e.ClickedItem.Text) return;
            Profile = e.ClickedItem.Text;
            if (!IsReportChanges) return;
            this.presenter.ProfileChanged(Profile);
        }

        private void ddbDataSource_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            if (e.ClickedItem.Tag != null && e.ClickedItem.Tag.ToString() == EditDataSourceTag)
            {
                this.ddbDataSource.Visible = false;
                this.presenter.GoToEditDataSources();
                this.ddbDataSource.Visible = true;
                return;
            }

            // Open data folder passes the cached dataSource field, not the button text, to the
            // presenter.
            if (e.ClickedItem.Tag != null && e.ClickedItem.Tag.ToString() == OpenDataFolderTag)
            {
                this.ddbDataSource.Visible = false;
                this.presenter.OpenDataFolder(this.dataSource);
                this.ddbDataSource.Visible = true;
                return;
            }

            // A name equal to the cached field is ignored. A different one is shown at once, and
            // the presenter hears of it only while reporting is on.
            if (this.dataSource == e.ClickedItem.Text) return;
            DataSource = e.ClickedItem.Text;
            if (!IsReportChanges) return;
            this.presenter.DataSourceChanged(DataSource);
        }

        /// <summary>
        /// Same pattern as the profile handler: the tagged Edit Symbols item navigates, and any
        /// other item is a symbol selection.
        /// </summary>
        private void ddbSymbol_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            if (e.ClickedItem.Tag != null && e.ClickedItem.Tag.ToString() == EditSymbolsTag)
            {
                this.ddbSymbol.Visible = false;
                this.presenter.GoToEditSymbols();
                this.ddbSymbol.Visible = true;
                return;
            }

            if (this.symbol == e.ClickedItem.Text) return;
            Symbol = e.ClickedItem.Text;
            if (!IsReportChanges) return;
            this.presenter.SymbolChanged(Symbol);
        }

        /// <summary>
        /// No tag check here: every item's text is parsed as a DataPeriod, so the menu texts M1 to
        /// W1 must match enum member names exactly.
        /// </summary>
        private void ddbPeriod_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            var period = (DataPeriod)Enum.Parse(typeof(DataPeriod), e.ClickedItem.Text);
            if (this.period == period) return;
            Period = period;
            if (!IsReportChanges) return;
            this.presenter.PeriodChanged(Period);
        }

        /// <summary>
        /// Each menu text, such as Pessimistic or Random, is parsed as an InterpolationMethod name.
        /// The presenter is notified only when the parsed value differs from the cached field and
        /// reporting is on.
        /// </summary>
        private void ddbInterpMethod_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            var interpolationMethod = (InterpolationMethod)Enum.Parse(typeof(InterpolationMethod), e.ClickedItem.Text);
            if (this.interpolationMethod == interpolationMethod) return;
            InterpolationMethod = interpolationMethod;
            if (!IsReportChanges) return;
            this.presenter.InterpolationMethod(InterpolationMethod);
        }

        /// <summary>
        /// The presenter changes the size first, and then both buttons are set from the new
        /// SlotSize. For example, reaching Large disables Zoom In and enables Zoom Out.
        /// </summary>
        private void btnZoomIn_Click(object sender, EventArgs e)
        {
            this.presenter.ZoomIn_Clicked();
            btnZoomIn.Enabled = SlotSize != SlotSize.Large;
            btnZoomOut.Enabled = SlotSize != SlotSize.Small;
        }

        /// <summary>
        /// Same enabling rule after zooming out: at Small, Zoom Out is disabled and Zoom In stays
        /// enabled.
        /// </summary>
        private void btnZoomOut_Click(object sender, EventArgs e)
        {
            this.presenter.ZoomOut_Clicked();
            btnZoomIn.Enabled = SlotSize != SlotSize.Large;
            btnZoomOut.Enabled = SlotSize != SlotSize.Small;
        }

        private void btnAddToCollection_Click(object sender, EventArgs e)
        {
            this.presenter.AddStrategyToCollection();
        }

        private void StrategyLayout_StrategySlotClicked(object sender, StrategySlotClickedEventArgs e)
        {
            this.presenter.StrategyLayout_StrategySlotClicked(e.SlotNumber);
        }

        /// <summary>
        /// Sends the presenter SlotDto.Clone() together with the dialog's slot number, and nothing
        /// at all while reporting is off.
        /// </summary>
        private void SlotDialogIndicatorParametersChanged(object sender, EventArgs e)
        {
            if (!IsReportChanges) return;
            this.presenter.SlotDialog_IndicatorParametersChanged(this.strategySlotDialog.SlotDto.Clone(),
                this.strategySlotDialog.SlotNumber);
        }

        /// <summary>
        /// Sends only the new item name and the slot number; the presenter works out the rest.
        /// </summary>
        private void SlotDialogSelectedIndicatorChanged(object sender, SelectedItemChangedEventArgs e)
        {
            if (!IsReportChanges) return;
            this.presenter.SlotDialog_SelectedIndicatorChanged(e.ItemName,
                this.strategySlotDialog.SlotNumber);
        }
        #endregion

        /// <summary>
        /// Runs the base theme first, then paints both splitters and the collection text box in the
        /// page colours.
        /// </summary>
        protected override void SetTheme()
        {
            base.SetTheme();
            this.splitter1.BackColor = Theme.PageBack;
            this.splitter1.PageColor = Theme.PageBack;
            this.splitter2.BackColor = Theme.PageBack;
            this.splitter2.PageColor = Theme.PageBack;

            this.tbxCollectionId.BackColor = Theme.PageBack;
            this.tbxCollectionId.ForeColor = Theme.PageFore;
        }

        /// <summary>
        /// Wires the collaborators only once the page loads, and calls the presenter's View_Load
        /// last, so every handler is attached before the presenter starts pushing data. OnClosing
        /// removes each of these subscriptions.
        /// </summary>
        private void EditorPage_Load(object sender, EventArgs e)
        {
            this.editorLeftPanel.Dock = DockStyle.Fill;
            this.editorLeftPanel.Visible = true;
            this.editorLeftPanel.ChartShowDynamicInfo = true;
            this.editorLeftPanel.Click += pnlLeftBase_Click;
            this.editorLeftPanel.ChartDynamicInfoUpdate += EditorLeftPanel_ChartDynamicInfoUpdate;
            this.editorLeftPanel.IndicatorChartClick += EditorLeftPanel_IndicatorChartClick;

            this.strategyPropertiesDialog.Visible = false;
            this.strategyPropertiesDialog.Dock = DockStyle.Fill;
            this.strategyPropertiesDialog.OptionChanged += StrategyPropertiesOptionChanged;
            this.strategyPropertiesDialog.CloseClicked += StrategyPropertiesCloseClicked;
            this.strategyPropertiesDialog.AcceptClicked += StrategyPropertiesAccepClicked;
            this.strategyPropertiesDialog.CancelClicked += StrategyPropertiesCancelClicked;
            this.strategyPropertiesDialog.ResetClicked += StrategyPropertiesResetClicked;

            this.strategySlotDialog.Visible = false;
            this.strategySlotDialog.Dock = DockStyle.Fill;
            this.strategySlotDialog.SelectedIndicatorChanged += SlotDialogSelectedIndicatorChanged;
            this.strategySlotDialog.CloseClicked += SlotDialogCloseClicked;
            this.strategySlotDialog.IndicatorParametersChanged += SlotDialogIndicatorParametersChanged;
            this.strategySlotDialog.IndicatorsListResized += SlotDialogIndicatorsListResized;
            // Accept on the slot dialog uses the same handler as Close, so both close the dialog
            // and push an undo step.
            this.strategySlotDialog.AcceptClicked += SlotDialogCloseClicked;
            this.strategySlotDialog.CancelClicked += SlotDialogCancelClicked;
            this.strategySlotDialog.ResetClicked += SlotDialogResetClicked;

            this.strategyDescriptionDialog.Visible = false;
            this.strategyDescriptionDialog.Dock = DockStyle.Fill;
            // Close, Accept and Cancel on the description dialog all go to one handler that only
            // swaps the panels back.
            this.strategyDescriptionDialog.CloseClicked += StrategyDescriptionCloseClicked;
            this.strategyDescriptionDialog.AcceptClicked += StrategyDescriptionCloseClicked;
            this.strategyDescriptionDialog.CancelClicked += StrategyDescriptionCloseClicked;

            this.strategyLayout.Dock = DockStyle.Fill;
            // The tooltip panel is created here and parented to the page itself, not to
            // pnlStrategyBase, then given the page font and brought to the front.
            this.strategyLayout.InitializeToolTipPanel();
            this.strategyLayout.PnlToolTip.Parent = this;
            this.strategyLayout.PnlToolTip.Font = this.Font;
            this.strategyLayout.PnlToolTip.BringToFront();
            this.strategyLayout.Click += pnlLeftBase_Click;
            this.strategyLayout.AddOpenFilterClicked += strategyLayout_AddOpenFilterClicked;
            this.strategyLayout.AddCloseFilterClicked += strategyLayout_AddCloseFilterClicked;
            this.strategyLayout.PropertiesSlotClicked += strategyLayout_PropertiesSlotClicked;
            this.strategyLayout.StrategySlotClicked += StrategyLayout_StrategySlotClicked;
            this.strategyLayout.StrategySlotClosing += StrategyLayoutSlotClosing;

            this.strategyOutputPanel.Dock = DockStyle.Fill;
            this.strategyOutputPanel.BalanceChartShowDynamicInfo = true;
            this.strategyOutputPanel.Click += pnlLeftBase_Click;
            this.strategyOutputPanel.BalanceChartClick += strategyOutputPanel_BalanceChartClick;
            this.strategyOutputPanel.BalanceChartDynamicInfoUpdate +=
                strategyOutputPanel_BalanceChartDynamicInfoUpdate;

            // Called only after all the subscriptions above are in place.
            this.presenter.View_Load();
        }

        private void EditorLeftPanel_IndicatorChartClick(object sender, EventArgs e)
        {
            // Clears the dynamic info with an empty string, then switches pages. ContainerPage
            // must implement IStrategyPage, otherwise the cast throws.
            this.presenter.UpdateDynamicInfo(string.Empty);
            ((IStrategyPage)this.ContainerPage).SetActivePage("Indicator Chart", this.description);
        }

        private void strategyOutputPanel_BalanceChartClick(object sender, EventArgs e)
        {
            // Same as the indicator click, but switches to the Balance Chart page.
            this.presenter.UpdateDynamicInfo(string.Empty);
            ((IStrategyPage)this.ContainerPage).SetActivePage("Balance Chart", this.description);
        }

        private void EditorLeftPanel_ChartDynamicInfoUpdate(object sender, DynamicInfoEventArgs e)
        {
            this.presenter.UpdateDynamicInfo(e.Info);
        }

        /// <summary>
        /// Shared by several panels and controls so that a click on empty space moves focus to the
        /// page.
        /// </summary>
        private void pnlLeftBase_Click(object sender, EventArgs e)
        {
            Focus();
        }

        private void StrategyDescriptionCloseClicked(object sender, EventArgs e)
        {
            this.strategyDescriptionDialog.Visible = false;
            this.editorLeftPanel.Visible = true;
        }

        private void SlotDialogIndicatorsListResized(object sender, EventArgs e)
        {
            this.presenter.SlotDialog_IndicatorsListResized(IndicatorListHeight);
        }

        /// <summary>
        /// Also handles Accept. It closes the dialog before recording an undo step.
        /// </summary>
        private void SlotDialogCloseClicked(object sender, EventArgs e)
        {
            CloseSlotDialog();
            this.presenter.PushStrategyInUndoStack();
        }

        private void SlotDialogResetClicked(object sender, EventArgs e)
        {
            this.presenter.SlotDialog_ResetClicked(this.strategySlotDialog.SlotNumber);
        }

        /// <summary>
        /// CloseSlotDialog does not change SlotNumber, so the slot number read afterwards is still
        /// the one that was being edited.
        /// </summary>
        private void SlotDialogCancelClicked(object sender, EventArgs e)
        {
            CloseSlotDialog();
            this.presenter.SlotDialog_CancelClicked(this.strategySlotDialog.SlotNumber);
        }

        private void strategyLayout_PropertiesSlotClicked(object sender, EventArgs e)
        {
            // Asks the presenter to open the properties only while the properties dialog is
            // hidden, so a second click on the properties slot does nothing.
            if (!this.strategyPropertiesDialog.Visible)
                this.presenter.StrategyLayout_PropertiesSlotClicked();
        }

        private void StrategyLayoutSlotClosing(object sender, StrategySlotClosingEventArgs e)
        {
            // ActiveSlot is cleared without a repaint before the presenter removes the slot.
            this.strategyLayout.ActiveSlot = -2;
            this.presenter.StrategyLayout_RemoveLogicSlot(e.SlotNumber);
        }

        private void strategyLayout_AddOpenFilterClicked(object sender, EventArgs e)
        {
            this.presenter.StrategyLayout_AddOpeningLogicSlot();
        }

        private void strategyLayout_AddCloseFilterClicked(object sender, EventArgs e)
        {
            this.presenter.StrategyLayout_AddClosingLogicSlot();
        }

        /// <summary>
        /// The theme is applied before the presenter receives the view and the page data.
        /// </summary>
        public override void ActivatePage(object pageDto)
        {
            SetTheme();

            this.presenter.SetView(this, pageDto);
        }

        /// <summary>
        /// Empties the left and right panels with nulls, detaches the tooltip panel from the page
        /// and clears the layout. It then removes exactly the subscriptions made in
        /// EditorPage_Load; any handler added there needs a matching removal here.
        /// </summary>
        public override void OnClosing()
        {
            this.editorLeftPanel.UpdateIndicatorChart(null, null);
            this.editorLeftPanel.UpdateInputParameters(null);
            this.strategyOutputPanel.UpdateBalanceChart(null, null, null);
            this.strategyOutputPanel.UpdateAccountStatistics(null);
            this.strategyLayout.PnlToolTip.Parent = null;
            this.strategyDescriptionDialog.CloseControl();

            this.strategyLayout.ClearEvents();
            this.strategyLayout.RebuildStrategyControls(null);

            this.editorLeftPanel.Click -= pnlLeftBase_Click;
            this.editorLeftPanel.ChartDynamicInfoUpdate -= EditorLeftPanel_ChartDynamicInfoUpdate;
            this.editorLeftPanel.IndicatorChartClick -= EditorLeftPanel_IndicatorChartClick;

            this.strategyPropertiesDialog.OptionChanged -= StrategyPropertiesOptionChanged;
            this.strategyPropertiesDialog.CloseClicked -= StrategyPropertiesCloseClicked;
            this.strategyPropertiesDialog.AcceptClicked -= StrategyPropertiesAccepClicked;
            this.strategyPropertiesDialog.CancelClicked -= StrategyPropertiesCancelClicked;
            this.strategyPropertiesDialog.ResetClicked -= StrategyPropertiesResetClicked;

            this.strategySlotDialog.SelectedIndicatorChanged -= SlotDialogSelectedIndicatorChanged;
            this.strategySlotDialog.CloseClicked -= SlotDialogCloseClicked;
            this.strategySlotDialog.IndicatorParametersChanged -= SlotDialogIndicatorParametersChanged;
            this.strategySlotDialog.IndicatorsListResized -= SlotDialogIndicatorsListResized;
            this.strategySlotDialog.AcceptClicked -= SlotDialogCloseClicked;
            this.strategySlotDialog.CancelClicked -= SlotDialogCancelClicked;
            this.strategySlotDialog.ResetClicked -= SlotDialogResetClicked;

            this.strategyDescriptionDialog.CloseClicked -= StrategyDescriptionCloseClicked;
            this.strategyDescriptionDialog.AcceptClicked -= StrategyDescriptionCloseClicked;
            this.strategyDescriptionDialog.CancelClicked -= StrategyDescriptionCloseClicked;

            this.strategyLayout.Click -= pnlLeftBase_Click;
            this.strategyLayout.AddOpenFilterClicked -= strategyLayout_AddOpenFilterClicked;
            this.strategyLayout.AddCloseFilterClicked -= strategyLayout_AddCloseFilterClicked;
            this.strategyLayout.PropertiesSlotClicked -= strategyLayout_PropertiesSlotClicked;
            this.strategyLayout.StrategySlotClicked -= StrategyLayout_StrategySlotClicked;
            this.strategyLayout.StrategySlotClosing -= StrategyLayoutSlotClosing;

            this.strategyOutputPanel.Click -= pnlLeftBase_Click;
            this.strategyOutputPanel.BalanceChartClick -= strategyOutputPanel_BalanceChartClick;
            this.strategyOutputPanel.BalanceChartDynamicInfoUpdate -=
                strategyOutputPanel_BalanceChartDynamicInfoUpdate;

            // The presenter is told last, after the page has detached itself from every
            // sub-control.
            this.presenter.View_Closing();
        }

        /// <summary>
        /// Sends the dialog's current properties on each option change, as long as reporting is on.
        /// </summary>
        private void StrategyPropertiesOptionChanged(object sender, EventArgs e)
        {
            if (!IsReportChanges) return;
            this.presenter.StrategyProperties_Changed(this.strategyPropertiesDialog.StrategyProperties);
        }

        /// <summary>
        /// Close and Accept both close the dialog and push an undo step.
        /// </summary>
        private void StrategyPropertiesCloseClicked(object sender, EventArgs e)
        {
            ClosePropertiesDialog();
            this.presenter.PushStrategyInUndoStack();
        }

        private void StrategyPropertiesResetClicked(object sender, EventArgs e)
        {
            this.presenter.StrategyProperties_ResetClicked();
        }

        private void StrategyPropertiesAccepClicked(object sender, EventArgs e)
        {
            ClosePropertiesDialog();
            this.presenter.PushStrategyInUndoStack();
        }

        /// <summary>
        /// Cancel closes the dialog but, instead of pushing an undo step, lets the presenter handle
        /// the cancel.
        /// </summary>
        private void StrategyPropertiesCancelClicked(object sender, EventArgs e)
        {
            ClosePropertiesDialog();
            this.presenter.StrategyProperties_CancelClicked();
        }

        private void strategyOutputPanel_BalanceChartDynamicInfoUpdate(object sender, DynamicInfoEventArgs e)
        {
            this.presenter.UpdateDynamicInfo(e.Info);
        }

        #region Private methods
        /// <summary>
        /// Clears the active slot to -2 and repaints before giving the left side back to the main
        /// left panel. CloseSlotDialog below follows the same order.
        /// </summary>
        private void ClosePropertiesDialog()
        {
            this.strategyLayout.ActiveSlot = -2;
            this.strategyLayout.RepaintStrategyControls();

            this.strategyPropertiesDialog.Visible = false;
            this.editorLeftPanel.Visible = true;
        }

        private void CloseSlotDialog()
        {
            this.strategyLayout.ActiveSlot = -2;
            this.strategyLayout.RepaintStrategyControls();

            this.strategySlotDialog.Visible = false;
            this.editorLeftPanel.Visible = true;
        }
        #endregion Private methods

        /// <summary>
        /// Keeps the left and central panels at a third of the width each; the docked right panel
        /// takes the rest. For example, a width of 860 gives 286 and 286, leaving 276 after the two
        /// 6-pixel splitters.
        /// </summary>
        private void EditorPage_Resize(object sender, EventArgs e)
        {
            this.pnlLeftBase.Width = Width/3;
            this.pnlCentralBase.Width = Width/3;
        }

        /// <summary>
        /// Clears any active slot with a repaint only when one is set, shows the description dialog
        /// in place of the other three views, and pushes an undo step.
        /// </summary>
        private void btnDescription_Click(object sender, EventArgs e)
        {
            if (this.strategyLayout.ActiveSlot != -2)
            {
                this.strategyLayout.ActiveSlot = -2;
                this.strategyLayout.RepaintStrategyControls();
            }

            this.editorLeftPanel.Visible = false;
            this.strategyPropertiesDialog.Visible = false;
            this.strategySlotDialog.Visible = false;
            this.strategyDescriptionDialog.Visible = true;
            this.presenter.PushStrategyInUndoStack();
        }

        private void EditorPage_Leave(object sender, EventArgs e)
        {
            this.presenter.View_Leave();
        }

        private void EditorPage_Enter(object sender, EventArgs e)
        {
            this.presenter.View_Enter();
        }

        /// <summary>
        /// When disposing, the overflow buttons of both tool strips are released through
        /// DisposeHelper before the components container and the base class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisposeHelper.DisposeToolStripOverflowButton(this.toolStrip);
                DisposeHelper.DisposeToolStripOverflowButton(this.toolStripStrategy);
            }

            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
