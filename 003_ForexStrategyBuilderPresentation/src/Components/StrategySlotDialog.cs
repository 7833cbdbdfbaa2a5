/*
 * The dialog puts a searchable indicator list above a splitter and fills the rest of the content
 * panel with an indicator properties editor, and it re-raises their events to the owner. The
 * constructor checks its dependencies and applies theme colours. It then gives the editor its slot
 * limits, translator and vertical DPI scale before calling InitParams. The owner pushes values in
 * through IndicatorName and SlotDto, and both setters raise isUpdating so that the change events
 * the child controls fire back are swallowed. The list height is kept so that at least 25 pixels
 * of content stay below it, both on resize and through IndicatorsListHeight.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Presentation.Controls;
using ForexStrategyBuilder.Presentation.Entities;
using ForexStrategyBuilder.Presentation.Events;
using ForexStrategyBuilder.Presentation.Interfaces;
using ForexStrategyBuilder.Presentation.Utilis;

namespace ForexStrategyBuilder.Presentation.Components
{
    public class StrategySlotDialog : DialogPanel, IStrategySlotDialog
    {
        private readonly IPaintService paintService;
        private readonly ITranslationManager translationManager;
        private readonly IPresentationUtils presentationUtils;
        private readonly IThemeManager themeManager;
        /// <summary>
        /// True while IndicatorName or SlotDto push values into the child controls; both
        /// child-event handlers return early while it is set, so programmatic updates never raise
        /// SelectedIndicatorChanged or IndicatorParametersChanged.
        /// </summary>
        private bool isUpdating;
        /// <summary>
        /// Holds the last indicator name, whether the owner set it or the list reported it; it is
        /// compared with the list selection to drop repeated change events.
        /// </summary>
        private string selectedIndicatorName;
        private int slotNumber;
        private IContainer components;
        private HorizontalSplitter horizontalSplitter;
        private SearchableList searchableList;
        private IndicatorPropertiesEditor indicatorPropertiesEditor;

        /// <summary>
        /// Only builds the child controls; theme colours, slot limits and the translator are left
        /// unset, and those come from the dependency-taking overload.
        /// </summary>
        public StrategySlotDialog()
        {
            InitializeComponent();
        }

        public StrategySlotDialog(IThemeManager themeManager, IPresentationUtils presentationUtils, IPaintService paintService, ITranslationManager translationManager, ISettings settings) : this()
        {
            if (themeManager == null)
            {
                throw new ArgumentNullException("themeManager");
            }

            if (presentationUtils == null)
            {
                throw new ArgumentNullException("presentationUtils");
            }

            if (paintService == null)
            {
                throw new ArgumentNullException("paintService");
            }

            if (translationManager == null)
            {
                throw new ArgumentNullException("translationManager");
            }
            
            if (settings == null)
            {
                throw new ArgumentNullException("settings");
            }

            this.themeManager = themeManager;
            this.presentationUtils = presentationUtils;
            this.paintService = paintService;
            this.translationManager = translationManager;

            // ApplyTheme reads themeManager and paintService, so it has to run after those fields
            // are assigned.
            ApplyTheme();

            // These replace the designer defaults of 8 from InitializeComponent; InitParams is
            // called last so that it sees the limits, the translator and the scale.
            indicatorPropertiesEditor.MaxOpeningLogicSlots = settings.MaxOpeningLogicSlots;
            indicatorPropertiesEditor.MaxClosingLogicSlots = settings.MaxClosingLogicSlots;
            indicatorPropertiesEditor.Tm = translationManager;
            indicatorPropertiesEditor.VerticalDpiScale = DpiHelper.VDpiScale;
            indicatorPropertiesEditor.InitParams();
        }

        public event EventHandler IndicatorsListResized;

        public event EventHandler<SelectedItemChangedEventArgs> SelectedIndicatorChanged;

        public event EventHandler IndicatorParametersChanged;

        /// <summary>
        /// Forwards a list selection only when it comes from the user and names a different
        /// indicator than the stored one; the stored name is updated before the event, so handlers
        /// that read IndicatorName see the new value.
        /// </summary>
        private void IndicatorsList_SelectedItemChanged(object sender, SelectedItemChangedEventArgs e)
        {
            if (isUpdating)
            {
                return;
            }

            if (selectedIndicatorName == searchableList.SelectedItem)
            {
                return;
            }

            selectedIndicatorName = searchableList.SelectedItem;

            EventHandler<SelectedItemChangedEventArgs> handler = SelectedIndicatorChanged;
            handler?.Invoke(this, e);
        }

        /// <summary>
        /// Relays parameter edits from the editor, but not those caused by assigning SlotDto.
        /// </summary>
        private void IndicatorPropertiesEditor_IndicatorParametersChanged(object sender, EventArgs e)
        {
            if (isUpdating)
            {
                return;
            }

            EventHandler handler = IndicatorParametersChanged;
            handler?.Invoke(this, e);
        }

        private void ApplyTheme()
        {
            ITheme theme = themeManager.Theme;

            BackColor = theme.DialogBack;
            ForeColor = theme.DialogFore;

            HeaderBackColor = theme.DialogHeaderBack;
            HeaderForeColor = theme.DialogHeaderFore;
            BorderColor = theme.DialogBorder;

            FooterBackColor = theme.DialogFooterBack;
            // Close sits in the header band and Reset in the footer band, so each button takes the
            // background of its own band.
            btnClose.BackColor = HeaderBackColor;
            btnReset.BackColor = FooterBackColor;
            horizontalSplitter.PageColor = theme.DialogBack;
            // The splitter takes a blend of the dialog back and fore colours at ratio 0.2, so it
            // is visible against the page colour.
            horizontalSplitter.BackColor =
                paintService.GetIntermediateColor(theme.DialogBack, theme.DialogFore, 0.2);

            indicatorPropertiesEditor.SeparatorForeColor = theme.SeparatorForeColor;

            indicatorPropertiesEditor.BackColor = theme.DialogBack;
            indicatorPropertiesEditor.ForeColor = theme.DialogFore;

            searchableList.BackColor = theme.DialogBack;
            searchableList.ForeColor = theme.DialogFore;
        }

        /// <summary>
        /// Tells the owner about the new list height inside a layout suspension, so handlers can
        /// move controls without triggering in-between layouts.
        /// </summary>
        private void searchableList_Resize(object sender, EventArgs e)
        {
            SuspendLayout();
            OnIndicatorsListResized();
            ResumeLayout(performLayout: true);
        }

        /// <summary>
        /// Shrinks the list when the dialog gets smaller so that 25 pixels stay below it; for
        /// example, with content 200 and list 190 only 10 pixels remain, so the list becomes 175.
        /// When the content is under 50 pixels, the list is left unchanged.
        /// </summary>
        private void StrategySlotDialog_Resize(object sender, EventArgs e)
        {
            if (contentPanel.Height < 50)
            {
                return;
            }

            if (contentPanel.Height - searchableList.Height >= 25)
            {
                return;
            }

            searchableList.Height = Math.Max(contentPanel.Height - 25, 0);
        }

        public string[] IndicatorsList
        {
            get { return searchableList.Items; }
            set { searchableList.Items = value; }
        }

        /// <summary>
        /// Setting a name selects it in the list while isUpdating is raised, so the
        /// SelectedItemChanged that follows is ignored.
        /// </summary>
        public string IndicatorName
        {
            get { return selectedIndicatorName; }

            set
            {
                isUpdating = true;
                selectedIndicatorName = value;
                searchableList.SelectedItem = value;
                isUpdating = false;
            }
        }

        public int SlotNumber
        {
            get { return slotNumber; }
            set { slotNumber = value; }
        }

        /// <summary>
        /// The setter needs a non-null value with an IndicatorParam; the header shows the slot type
        /// name translated from the "Interface" section.
        /// </summary>
        public StrategySlotDto SlotDto
        {
            get { return indicatorPropertiesEditor.SlotDto; }

            set
            {
                isUpdating = true;
                string slotTypeName = presentationUtils.SlotTypeToString(value.IndicatorParam.SlotType);
                HeaderText = translationManager.T("Interface", slotTypeName);
                indicatorPropertiesEditor.SlotDto = value;
                isUpdating = false;
            }
        }

        /// <summary>
        /// The setter quietly ignores a value that would leave fewer than 25 pixels below the list,
        /// and any value while the content is under 50 pixels; for example, with content 300, a
        /// value of 280 is refused and 270 is applied.
        /// </summary>
        public int IndicatorsListHeight
        {
            get { return searchableList.Height; }

            set
            {
                if (contentPanel.Height < 50)
                {
                    return;
                }

                if (contentPanel.Height - value < 25)
                {
                    return;
                }

                searchableList.Height = value;
            }
        }

        public void SetSymbolsList(IEnumerable<string> symbols)
        {
            indicatorPropertiesEditor.IndicatorSymbols = symbols;
        }

        public void SetUsePreviousBarValue(bool value)
        {
            indicatorPropertiesEditor.SetUsePreviousBarValue(value);
        }

        private void OnIndicatorsListResized()
        {
            EventHandler handler = IndicatorsListResized;
            handler?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Tooltips are cleared before the designer container is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                toolTip.RemoveAll();
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            searchableList = new SearchableList();
            horizontalSplitter = new HorizontalSplitter();
            indicatorPropertiesEditor = new IndicatorPropertiesEditor();
            contentPanel.SuspendLayout();
            SuspendLayout();
            contentPanel.Controls.Add(indicatorPropertiesEditor);
            contentPanel.Controls.Add(horizontalSplitter);
            contentPanel.Controls.Add(searchableList);
            btnClose.FlatAppearance.BorderSize = 0;
            toolTip.SetToolTip(btnClose, "Accept changes.");
            btnReset.FlatAppearance.BorderSize = 0;
            toolTip.SetToolTip(btnReset, "Reset all parameters to their default values.");
            btnAccept.FlatAppearance.BorderSize = 0;
            btnAccept.FlatAppearance.MouseDownBackColor =
                System.Drawing.Color.FromArgb(0, 24, 143);
            btnAccept.FlatAppearance.MouseOverBackColor =
                System.Drawing.Color.FromArgb(30, 117, 187);
            btnCancel.FlatAppearance.BorderSize = 0;
            btnCancel.FlatAppearance.MouseDownBackColor =
                System.Drawing.Color.FromArgb(0, 24, 143);
            btnCancel.FlatAppearance.MouseOverBackColor =
                System.Drawing.Color.FromArgb(30, 117, 187);
            searchableList.Dock = DockStyle.Top;
            searchableList.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular,
                System.Drawing.GraphicsUnit.Point, 204);
            searchableList.Items = null;
            searchableList.Location = new System.Drawing.Point(0, 0);
            searchableList.Name = "searchableList";
            searchableList.Size = new System.Drawing.Size(314, 181);
            searchableList.TabIndex = 0;
            searchableList.SelectedItemChanged += IndicatorsList_SelectedItemChanged;
            searchableList.Resize += searchableList_Resize;
            horizontalSplitter.Dock = DockStyle.Top;
            horizontalSplitter.Location = new System.Drawing.Point(0, 181);
            horizontalSplitter.Name = "horizontalSplitter";
            horizontalSplitter.PageColor = System.Drawing.Color.FromArgb(246, 246, 246);
            horizontalSplitter.Size = new System.Drawing.Size(314, 5);
            horizontalSplitter.TabIndex = 1;
            horizontalSplitter.TabStop = false;
            indicatorPropertiesEditor.Dock = DockStyle.Fill;
            indicatorPropertiesEditor.Font = new System.Drawing.Font("Segoe UI", 9F,
                System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
            indicatorPropertiesEditor.Location = new System.Drawing.Point(0, 186);
            indicatorPropertiesEditor.MaxClosingLogicSlots = 8;
            indicatorPropertiesEditor.MaxOpeningLogicSlots = 8;
            indicatorPropertiesEditor.Name = "indicatorPropertiesEditor";
            indicatorPropertiesEditor.Size = new System.Drawing.Size(314, 265);
            indicatorPropertiesEditor.SlotDto = null;
            indicatorPropertiesEditor.TabIndex = 2;
            indicatorPropertiesEditor.Tm = null;
            indicatorPropertiesEditor.IndicatorParametersChanged += IndicatorPropertiesEditor_IndicatorParametersChanged;
            AutoScaleMode = AutoScaleMode.Inherit;
            Name = "StrategySlotDialog";
            Resize += StrategySlotDialog_Resize;
            contentPanel.ResumeLayout(false);
            ResumeLayout(false);
        }

        /// <summary>
        /// These explicit interface members pass straight through to the inherited Control members.
        /// </summary>
        Control IStrategySlotDialog.Parent
        {
            get { return this.Parent; }
            set { this.Parent = value; }
        }

        bool IStrategySlotDialog.Visible
        {
            get { return this.Visible; }
            set { this.Visible = value; }
        }

        bool IStrategySlotDialog.Focus()
        {
            return this.Focus();
        }
    }
}
