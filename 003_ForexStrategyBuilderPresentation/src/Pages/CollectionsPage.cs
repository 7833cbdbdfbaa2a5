/*
 * Shows strategy collections in three columns under a toolbar. The collection list and the sorting
 * and filter options are on the left, the top strategies of the active collection are in the
 * middle, and the layout and back-test output of the selected strategy are on the right. The
 * presenter drives the page through the ICollectionsPage members, which rebuild record lists, mark
 * the active collection or strategy and enable toolbar buttons. User actions go the other way:
 * record and toolbar clicks call presenter methods, and any sorting option change sends a whole
 * CustomSortingSettings object. A one-second timer, started on activation and stopped on closing,
 * polls the presenter for queued updates.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Events;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Presentation.Controls;
using ForexStrategyBuilder.Presentation.Entities;
using ForexStrategyBuilder.Presentation.Interfaces;
using ForexStrategyBuilder.Presentation.Properties;

namespace ForexStrategyBuilder.Presentation.Pages
{
    /// <summary>
    /// The strategy collections: the list of collections, the sorting and filtering of their
    /// strategies, the top strategies of the active collection, and the layout and back-test of
    /// the selected one.
    /// </summary>
    public sealed class CollectionsPage : BasePage, ICollectionsPage
    {
        private readonly ICollectionsPresenter presenter;
        private readonly IDialogService dialogService;
        private readonly IStrategyLayout strategyLayout;
        private readonly IStrategyOutputPanel strategyOutputPanel;
        /// <summary>
        /// Gates SortingOption_OptionChanged. It starts false and only the presenter sets it, so
        /// option changes raised while it is false never reach the presenter; this may include
        /// changes caused by SetSettings.
        /// </summary>
        private bool isReportChanges;

        // Collection records are added to the presenter's queue by the collections manager's
        // events; the timer asks the presenter to show them.
        private readonly Timer updateTimer = new Timer { Interval = 1000 };

        /// <summary>
        /// These option controls are created by CreateSortingOptions, not by InitializeComponent.
        /// They are added to sfpSorting in the order declared here.
        /// </summary>
        private OptionStripComboBox sortingMethodOption;
        private OptionStripValue topStrategiesOption;
        private OptionStripCheckBox criteriaPassedOption;
        private OptionStripCheckBoxValue sharpeRatioOption;
        private OptionStripCheckBoxValue systemQualityOption;
        private OptionStripCheckBoxValue winLossRatioOption;
        private OptionStripCheckBoxValue maxDrawdownOption;
        private OptionStripCheckBoxValue profitFactorOption;
        private OptionStripCheckBoxValue profitPerDayOption;

        public CollectionsPage()
        {
            InitializeComponent();
        }

        public CollectionsPage(ICollectionsPresenter presenter, IDialogService dialogService,
                               IStrategyLayout strategyLayout, IStrategyOutputPanel strategyOutputPanel)
            : this()
        {
            if (presenter == null)
                throw new ArgumentNullException("presenter");
            if (dialogService == null)
                throw new ArgumentNullException("dialogService");
            if (strategyLayout == null)
                throw new ArgumentNullException("strategyLayout");
            if (strategyOutputPanel == null)
                throw new ArgumentNullException("strategyOutputPanel");

            this.presenter = presenter;
            this.dialogService = dialogService;
            this.strategyLayout = strategyLayout;
            this.strategyOutputPanel = strategyOutputPanel;
            PageName = "Collections";
            RegionName = "Repository";

            // The shared layout and output panel are re-parented into this page's panels. The
            // layout stays hidden until SetStrategyLayout shows a strategy.
            strategyLayout.Parent = pnlStrategyBase;
            strategyLayout.Dock = DockStyle.Fill;
            strategyLayout.Visible = false;
            strategyOutputPanel.Parent = pnlOutputBase;
            strategyOutputPanel.Dock = DockStyle.Fill;
            // Dynamic info from the balance chart is passed to the presenter unchanged.
            strategyOutputPanel.BalanceChartDynamicInfoUpdate += (sender, e) => presenter.UpdateDynamicInfo(e.Info);

            // This runs after the chained constructor has built sfpSorting, which the options are
            // added to.
            CreateSortingOptions();
            // This is a Windows Forms timer, so each tick calls CheckForUpdate on the UI thread,
            // where these controls may be updated.
            updateTimer.Tick += (sender, e) => presenter.CheckForUpdate();
        }

        #region ICollectionsPage Members

        /// <summary>
        /// The value is write-only; the page reads it only in SortingOption_OptionChanged.
        /// </summary>
        public bool IsReportChanges
        {
            set { isReportChanges = value; }
        }

        /// <summary>
        /// Each of these setters switches one toolbar button. NewButton creates every button
        /// disabled and only Load collection is enabled when the toolbar is built, so the presenter
        /// decides when the rest become usable.
        /// </summary>
        public bool SaveCollectionEnabled
        {
            set { btnSaveCollection.Enabled = value; }
        }

        public bool SaveAsCollectionEnabled
        {
            set { btnSaveAsCollection.Enabled = value; }
        }

        public bool DeleteCollectionEnabled
        {
            set { btnDeleteCollection.Enabled = value; }
        }

        public bool MergeCollectionUpEnabled
        {
            set { btnMergeUp.Enabled = value; }
        }

        public bool MergeCollectionDownEnabled
        {
            set { btnMergeDown.Enabled = value; }
        }

        public bool OpenStrategyEnabled
        {
            set { btnOpenStrategy.Enabled = value; }
        }

        public bool SaveAsStrategyEnabled
        {
            set { btnSaveAsStrategy.Enabled = value; }
        }

        public bool PruneCollectionEnabled
        {
            set { btnPruneCollection.Enabled = value; }
        }

        public bool DeleteStrategyEnabled
        {
            set { btnDeleteStrategy.Enabled = value; }
        }

        /// <summary>
        /// Replaces the whole list: old records are cleared, one record is built per DTO, and
        /// SetControls is called once at the end. Every new record starts inactive, and
        /// SetActiveCollection highlights one afterwards. An empty sequence leaves the list empty.
        /// </summary>
        public void SetCollections(IEnumerable<StrategyCollectionRecordDto> collections)
        {
            sfpCollections.ClearControls();
            foreach (StrategyCollectionRecordDto collection in collections)
            {
                var record = new StrategyCollectionRecord
                {
                    CollectionId = collection.CollectionId,
                    Strategies = collection.StrategiesInCollection
                };
                record.BackColorInactive = Theme.PanelBack;
                record.ForeColorInactive = Theme.PanelFore;
                record.BackColorActive = Theme.PanelActiveBack;
                record.ForeColorActive = Theme.PanelActiveFore;
                record.IsActive = false;
                // Clicking a record only reports its id; the presenter decides what becomes
                // active.
                record.CollectionRecordClicked += (sender, e) => presenter.CollectionRecord_Clicked(e.CollectionId);
                sfpCollections.AddControl(record);
            }
            sfpCollections.SetControls();
        }

        /// <summary>
        /// Rebuilds the top strategies list the same way as SetCollections, with one record per DTO
        /// in the given order.
        /// </summary>
        public void SetStrategies(CollectionDto[] recordsList)
        {
            sfpStrategies.ClearControls();
            foreach (CollectionDto collectionDto in recordsList)
            {
                // The footer shows the symbol and period, the data start date as yyyy-MM-dd and
                // the snapshot time as yyyy-MM-dd HH:mm. Both use the invariant culture, so the
                // text does not depend on the user's locale.
                var record = new TopStrategyRecord
                {
                    Strategy = collectionDto.Strategy,
                    FooterNote = string.Format("{0} {1}, data from {2}, snapshot {3}", collectionDto.Strategy.Symbol,
                                               collectionDto.Strategy.Period,
                                               collectionDto.DataFrom.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
                                               collectionDto.Snapshot.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture))
                };
                record.PanelBackColor = Theme.PanelBack;
                record.PanelForeColor = Theme.PanelFore;
                record.PanelBorderColor = Theme.PanelBorder;
                record.PanelHoverColor = Theme.PanelHover;
                record.PanelActiveBackColor = Theme.PanelActiveBack;
                record.PanelActiveForeColor = Theme.PanelActiveFore;
                record.PanelActiveBorderColor = Theme.PanelActiveBorder;
                record.SetInfoRecord(GetInfoRecords(collectionDto));
                // A record whose balance points are null or empty gets no micro chart, and its
                // equity points and balance are then not read.
                if (collectionDto.BalancePoints != null && collectionDto.BalancePoints.Length > 0)
                    record.SetMicroChart(collectionDto.BalancePoints, collectionDto.EquityPoints, collectionDto.Balance);
                // Single and double clicks both pass the record's strategy object to the
                // presenter.
                record.TopStrategyRecordClick += (sender, e) => presenter.TopStrategyRecord_Click(e.Strategy);
                record.TopStrategyRecordDoubleClick += (sender, e) => presenter.TopStrategyRecord_DoubleClick(e.Strategy);
                sfpStrategies.AddControl(record);
            }
            sfpStrategies.SetControls();
        }

        /// <summary>
        /// The output panel owns the statistics and the chart; this method and the next only
        /// forward to it.
        /// </summary>
        public void UpdateAccountStatistics(InfoRecord[] infoRecords)
        {
            strategyOutputPanel.UpdateAccountStatistics(infoRecords);
        }

        public void UpdateBalanceChart(BalanceChartDto dto, IDataSet dataSet, IProfile profile)
        {
            strategyOutputPanel.UpdateBalanceChart(dto, dataSet, profile);
        }

        /// <summary>
        /// The padlock and the add and remove slot buttons are hidden before the rebuild, so the
        /// layout shows no editing controls. The layout is then made visible, which undoes
        /// ClearStrategyOutput.
        /// </summary>
        public void SetStrategyLayout(IStrategy strategy)
        {
            strategyLayout.ShowPadlockImg = false;
            strategyLayout.ShowRemoveSlotButtons = false;
            strategyLayout.ShowAddSlotButtons = false;
            strategyLayout.RebuildStrategyControls(strategy);
            strategyLayout.Visible = true;
        }

        /// <summary>
        /// Only records whose id equals collectionId, compared ordinally, become active, and all
        /// others become inactive. An id that matches nothing leaves every record inactive.
        /// </summary>
        public void SetActiveCollection(string collectionId)
        {
            foreach (StrategyCollectionRecord record in sfpCollections.FlowPanelControls.OfType<StrategyCollectionRecord>())
                record.IsActive = record.CollectionId == collectionId;
        }

        /// <summary>
        /// Only the count of matching records changes; an unknown id is ignored.
        /// </summary>
        public void UpdateCollectionRecord(string collectionId, int strategiesCount)
        {
            foreach (StrategyCollectionRecord record in sfpCollections.FlowPanelControls.OfType<StrategyCollectionRecord>())
                if (record.CollectionId == collectionId)
                    record.Strategies = strategiesCount;
        }

        /// <summary>
        /// Fills the option controls from saved settings. Top strategies is limited to 1 to 100.
        /// Every filter gets a range of 0 to 1,000,000 with two decimals and a 0.01 step, except
        /// max drawdown, which uses whole numbers.
        /// </summary>
        public void SetSettings(CustomSortingSettings settings)
        {
            sortingMethodOption.SelectedIndex = settings.SortingMethodIndex;
            topStrategiesOption.Value = new NudDto { Minimum = 1, Maximum = 100, Increment = 1, Value = settings.TopStrategiesCount };
            criteriaPassedOption.OptionChecked = settings.IsCriteriaPassed;
            SetValueOption(sharpeRatioOption, settings.UseSharpeRatio, settings.SharpeRatio, 2);
            SetValueOption(systemQualityOption, settings.UseSystemQualityNumber, settings.SystemQualityNumber, 2);
            SetValueOption(winLossRatioOption, settings.UseWinLossRatio, settings.WinLossRatio, 2);
            SetValueOption(maxDrawdownOption, settings.UseMaxDrawdown, settings.MaxDrawdown, 0);
            SetValueOption(profitFactorOption, settings.UseProfitFactor, settings.ProfitFactor, 2);
            SetValueOption(profitPerDayOption, settings.UseProfitPerDay, settings.ProfitPerDay, 2);
        }

        /// <summary>
        /// Records are matched by StrategyHash, so every record with the given hash is highlighted.
        /// </summary>
        public void SetActiveStrategy(string strategyHash)
        {
            foreach (TopStrategyRecord record in sfpStrategies.FlowPanelControls.OfType<TopStrategyRecord>())
                record.IsActive = record.Strategy.StrategyHash == strategyHash;
        }

        /// <summary>
        /// Hides the layout and shows an empty statistics list; the balance chart is not touched
        /// here.
        /// </summary>
        public void ClearStrategyOutput()
        {
            strategyLayout.Visible = false;
            strategyOutputPanel.UpdateAccountStatistics(new InfoRecord[0]);
        }

        /// <summary>
        /// ToArray copies the records before the loop. Disposing a record takes it out of its
        /// parent, and the copy keeps that from altering the sequence being walked.
        /// </summary>
        public void RemoveCollection(string collectionId)
        {
            foreach (StrategyCollectionRecord record in sfpCollections.FlowPanelControls.OfType<StrategyCollectionRecord>().ToArray())
                if (record.CollectionId == collectionId)
                    record.Dispose();
        }

        public void ClearStrategies()
        {
            sfpStrategies.ClearControls();
        }

        /// <summary>
        /// Returns the path the dialog service gives back for a .coll file, starting from the given
        /// path.
        /// </summary>
        public string SaveAsCollection(string path)
        {
            return dialogService.SaveAsDialog(path, "Collection file (*.coll) | *.coll", "Save the Collection As");
        }

        #endregion

        /// <summary> The account statistics of a collection record shown beside its micro chart. </summary>
        private static InfoRecord[] GetInfoRecords(CollectionDto dto)
        {
            // Balance uses the invariant default number format and the other values use two
            // decimals, so 1.5 shows as 1.50 and a drawdown of 12.3 shows as 12.30 %. Only the
            // acceptance criteria row carries a Good or Bad flag; the rest are Normal.
            return new[]
            {
                NewInfoRecord("Balance", dto.Balance.ToString(CultureInfo.InvariantCulture)),
                NewInfoRecord("Profit per day", dto.MoneyProfitPerDay.ToString("F2", CultureInfo.InvariantCulture)),
                NewInfoRecord("Annualized profit", dto.AnnualizedProfit.ToString("F2", CultureInfo.InvariantCulture) + " %"),
                NewInfoRecord("Max drawdown", dto.MaxDrawdownPercent.ToString("F2", CultureInfo.InvariantCulture) + " %"),
                NewInfoRecord("Profit factor", dto.ProfitFactor.ToString("F2", CultureInfo.InvariantCulture)),
                NewInfoRecord("Sharpe ratio", dto.SharpeRatio.ToString("F2", CultureInfo.InvariantCulture)),
                NewInfoRecord("System quality number", dto.SystemQualityNumber.ToString("F2", CultureInfo.InvariantCulture)),
                NewInfoRecord("Win / loss ratio", dto.WinLossRatio.ToString("F2", CultureInfo.InvariantCulture)),
                new InfoRecord
                {
                    Name = "Acceptance criteria", Value = dto.IsCriteriaPassed ? "Passed" : "Not passed",
                    Flag = dto.IsCriteriaPassed ? InfoRecordFlag.Good : InfoRecordFlag.Bad
                }
            };
        }

        private static InfoRecord NewInfoRecord(string name, string value)
        {
            return new InfoRecord { Name = name, Value = value, Flag = InfoRecordFlag.Normal };
        }

        /// <summary>
        /// A decimalPlaces of 0 gives a step of 1, and any other value gives a step of 0.01. The
        /// cast from double to decimal throws OverflowException for NaN, infinity or values beyond
        /// the decimal range.
        /// </summary>
        private static void SetValueOption(OptionStripCheckBoxValue option, bool isChecked, double value, int decimalPlaces)
        {
            option.OptionChecked = isChecked;
            option.Value = new NudDto
            {
                Minimum = 0, Maximum = 1000000, DecimalPlaces = decimalPlaces,
                Increment = decimalPlaces == 0 ? 1m : 0.01m, Value = (decimal) value
            };
        }

        private void CreateSortingOptions()
        {
            sortingMethodOption = new OptionStripComboBox { OptionText = "Sort by" };
            // The combo lists the SortingMethod names in the order Enum.GetNames returns them, by
            // underlying value, so SortingMethodIndex is a position in that list.
            sortingMethodOption.ItemsAddRange(Enum.GetNames(typeof(SortingMethod)));
            topStrategiesOption = new OptionStripValue { OptionText = "Top strategies" };
            criteriaPassedOption = new OptionStripCheckBox { OptionText = "Acceptance criteria passed" };
            sharpeRatioOption = new OptionStripCheckBoxValue { OptionText = "Min Sharpe ratio" };
            systemQualityOption = new OptionStripCheckBoxValue { OptionText = "Min system quality number" };
            winLossRatioOption = new OptionStripCheckBoxValue { OptionText = "Min win / loss ratio" };
            maxDrawdownOption = new OptionStripCheckBoxValue { OptionText = "Max drawdown %" };
            profitFactorOption = new OptionStripCheckBoxValue { OptionText = "Min profit factor" };
            profitPerDayOption = new OptionStripCheckBoxValue { OptionText = "Min profit per day" };

            // Each option is added to sfpSorting and wired to the same handler, so a change to any
            // one of them sends the full settings.
            foreach (Control option in new Control[]
            {
                sortingMethodOption, topStrategiesOption, criteriaPassedOption, sharpeRatioOption, systemQualityOption,
                winLossRatioOption, maxDrawdownOption, profitFactorOption, profitPerDayOption
            })
            {
                sfpSorting.AddControl(option);
                ((IOptionStrip) option).OptionChanged += SortingOption_OptionChanged;
            }
            sfpSorting.SetControls();
        }

        /// <summary>
        /// Builds the settings from the current controls. A combo with no selection gives -1, which
        /// Math.Max turns into 0. The top strategies count is cast from decimal, which drops any
        /// fraction, so 12.7 becomes 12.
        /// </summary>
        private CustomSortingSettings GetSettings()
        {
            return new CustomSortingSettings
            {
                SortingMethodIndex = Math.Max(sortingMethodOption.SelectedIndex, 0),
                TopStrategiesCount = (int) topStrategiesOption.Value.Value,
                IsCriteriaPassed = criteriaPassedOption.OptionChecked,
                UseSharpeRatio = sharpeRatioOption.OptionChecked,
                SharpeRatio = (double) sharpeRatioOption.Value.Value,
                UseSystemQualityNumber = systemQualityOption.OptionChecked,
                SystemQualityNumber = (double) systemQualityOption.Value.Value,
                UseWinLossRatio = winLossRatioOption.OptionChecked,
                WinLossRatio = (double) winLossRatioOption.Value.Value,
                UseMaxDrawdown = maxDrawdownOption.OptionChecked,
                MaxDrawdown = (double) maxDrawdownOption.Value.Value,
                UseProfitFactor = profitFactorOption.OptionChecked,
                ProfitFactor = (double) profitFactorOption.Value.Value,
                UseProfitPerDay = profitPerDayOption.OptionChecked,
                ProfitPerDay = (double) profitPerDayOption.Value.Value
            };
        }

        private void SortingOption_OptionChanged(object sender, EventArgs e)
        {
            if (!isReportChanges)
                return;

            presenter.CustomSortingSettingsChanged(GetSettings());
        }

        protected override void SetTheme()
        {
            // ActivatePage calls this method, so the theme colors are reapplied to the column
            // panels, scroll panels and separators each time the page is activated.
            base.SetTheme();

            foreach (Control control in new Control[] { pnlLeftBase, pnlCentralBase, pnlRightBase, sfpCollections, sfpSorting, sfpStrategies })
            {
                control.BackColor = Theme.PageBack;
                control.ForeColor = Theme.PageFore;
            }
            foreach (GroupSeparator separator in new[] { sepCollections, sepSorting, sepStrategies })
            {
                separator.BackColor = Theme.PageBack;
                separator.ForeColor = Theme.SeparatorForeColor;
            }
        }

        public override void ActivatePage(object pageDto)
        {
            SetTheme();
            presenter.SetView(this, pageDto);
            // The timer starts only after the presenter has the view, so the first CheckForUpdate
            // tick comes after SetView.
            updateTimer.Start();
        }

        public override void OnClosing()
        {
            // The timer is stopped first, so no CheckForUpdate tick arrives after the presenter
            // has handled View_Closing.
            updateTimer.Stop();
            presenter.View_Closing();
        }

        private void CollectionsPage_Resize(object sender, EventArgs e)
        {
            // The collections and sorting take a quarter of the width and the top strategies a
            // third; the selected strategy fills the rest.
            pnlLeftBase.Width = Width / 4;
            // For example, with a width of 1000 the left column is 250 and the central column is
            // 333 by integer division, leaving 417 for the right column.
            pnlCentralBase.Width = Width / 3;
            // The strategy layout takes the upper half of the right column, and the output panel
            // fills the lower half.
            pnlStrategyBase.Height = pnlRightBase.Height / 2;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The timer is not held in components, so it is disposed here on its own.
                updateTimer.Dispose();
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer

        private IContainer components = null;
        private ToolStrip toolStrip;
        private ToolStripButton btnLoadCollection;
        private ToolStripButton btnSaveCollection;
        private ToolStripButton btnSaveAsCollection;
        private ToolStripButton btnMergeUp;
        private ToolStripButton btnMergeDown;
        private ToolStripButton btnPruneCollection;
        private ToolStripButton btnDeleteCollection;
        private ToolStripButton btnOpenStrategy;
        private ToolStripButton btnSaveAsStrategy;
        private ToolStripButton btnDeleteStrategy;
        private Panel pnlLeftBase;
        private Panel pnlCentralBase;
        private Panel pnlRightBase;
        private Panel pnlStrategyBase;
        private Panel pnlOutputBase;
        private GroupSeparator sepCollections;
        private GroupSeparator sepSorting;
        private GroupSeparator sepStrategies;
        private ScrollFlowPanel sfpCollections;
        private ScrollFlowPanel sfpSorting;
        private ScrollFlowPanel sfpStrategies;

        /// <summary>
        /// Each toolbar button shows only its image, uses the text as its tooltip, and starts
        /// disabled.
        /// </summary>
        private static ToolStripButton NewButton(string text, System.Drawing.Image image, EventHandler click)
        {
            var button = new ToolStripButton(text, image, click)
            {
                DisplayStyle = ToolStripItemDisplayStyle.Image,
                ToolTipText = text,
                Enabled = false
            };
            return button;
        }

        /// <summary>
        /// Docked controls are laid out from the last added to the first. The toolbar takes the top
        /// edge, the left column comes next, the central column sits to its right, and pnlRightBase
        /// fills the rest; the same order puts each separator above its panel. The button lambdas
        /// read the presenter field when clicked, so they can be built before the constructor
        /// assigns it.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnLoadCollection = NewButton("Load collection", Resources.open, (sender, e) => presenter.LoadCollection_Click());
            this.btnLoadCollection.Enabled = true;
            this.btnSaveCollection = NewButton("Save collection", Resources.save, (sender, e) => presenter.SaveCollection_Click());
            this.btnSaveAsCollection = NewButton("Save collection as", Resources.save_as, (sender, e) => presenter.SaveAsCollection_Click());
            this.btnMergeUp = NewButton("Merge collection up", Resources.merge_up, (sender, e) => presenter.MergeUpCollection_Click());
            this.btnMergeDown = NewButton("Merge collection down", Resources.merge_dn, (sender, e) => presenter.MergeDownCollection_Click());
            this.btnPruneCollection = NewButton("Keep only the shown strategies", Resources.cut, (sender, e) => presenter.PruneCollection_Click());
            this.btnDeleteCollection = NewButton("Delete collection", Resources.close_red, (sender, e) => presenter.DeleteCollection_Click());
            this.btnOpenStrategy = NewButton("Open strategy", Resources.arrow_open, (sender, e) => presenter.OpenStrategy_Click());
            this.btnSaveAsStrategy = NewButton("Save strategy as", Resources.save_all, (sender, e) => presenter.SaveAsStrategy_Click());
            this.btnDeleteStrategy = NewButton("Delete strategy", Resources.action_cancel, (sender, e) => presenter.DeleteStrategy_Click());
            this.toolStrip = new ToolStrip { GripStyle = ToolStripGripStyle.Hidden, Dock = DockStyle.Top, Name = "toolStrip" };
            this.toolStrip.Items.AddRange(new ToolStripItem[]
            {
                btnLoadCollection, btnSaveCollection, btnSaveAsCollection, new ToolStripSeparator(), btnMergeUp, btnMergeDown,
                btnPruneCollection, btnDeleteCollection, new ToolStripSeparator(), btnOpenStrategy, btnSaveAsStrategy, btnDeleteStrategy
            });

            this.sepCollections = new GroupSeparator { Text = "Collections", Dock = DockStyle.Top, Height = 20 };
            this.sfpCollections = new ScrollFlowPanel { Dock = DockStyle.Top, Height = 120, Name = "sfpCollections" };
            this.sepSorting = new GroupSeparator { Text = "Sorting and Filters", Dock = DockStyle.Top, Height = 20 };
            this.sfpSorting = new ScrollFlowPanel { Dock = DockStyle.Fill, Name = "sfpSorting" };
            this.pnlLeftBase = new Panel { Dock = DockStyle.Left, Width = 250, Padding = new Padding(3, 5, 3, 2), Name = "pnlLeftBase" };
            this.pnlLeftBase.Controls.Add(this.sfpSorting);
            this.pnlLeftBase.Controls.Add(this.sepSorting);
            this.pnlLeftBase.Controls.Add(this.sfpCollections);
            this.pnlLeftBase.Controls.Add(this.sepCollections);

            this.sepStrategies = new GroupSeparator { Text = "Top Strategies", Dock = DockStyle.Top, Height = 20 };
            this.sfpStrategies = new ScrollFlowPanel { Dock = DockStyle.Fill, Name = "sfpStrategies" };
            this.pnlCentralBase = new Panel { Dock = DockStyle.Left, Width = 330, Padding = new Padding(3, 5, 3, 2), Name = "pnlCentralBase" };
            this.pnlCentralBase.Controls.Add(this.sfpStrategies);
            this.pnlCentralBase.Controls.Add(this.sepStrategies);

            this.pnlStrategyBase = new Panel { Dock = DockStyle.Top, Height = 200, Name = "pnlStrategyBase" };
            this.pnlOutputBase = new Panel { Dock = DockStyle.Fill, Name = "pnlOutputBase" };
            this.pnlRightBase = new Panel { Dock = DockStyle.Fill, Padding = new Padding(3, 5, 3, 2), Name = "pnlRightBase" };
            this.pnlRightBase.Controls.Add(this.pnlOutputBase);
            this.pnlRightBase.Controls.Add(this.pnlStrategyBase);

            this.SuspendLayout();
            this.Controls.Add(this.pnlRightBase);
            this.Controls.Add(this.pnlCentralBase);
            this.Controls.Add(this.pnlLeftBase);
            this.Controls.Add(this.toolStrip);
            this.Name = "CollectionsPage";
            this.Size = new System.Drawing.Size(1000, 500);
            this.Resize += new EventHandler(this.CollectionsPage_Resize);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
