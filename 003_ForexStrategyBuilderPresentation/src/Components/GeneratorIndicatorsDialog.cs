/*
 * Shows one checkbox per indicator for a chosen slot category and records the unchecked ones as
 * banned. SetIndicators has to be called first: it stores the banned lists as Indicators and the
 * full per-category lists, builds the checkboxes and updates the count label. Toggling a checkbox,
 * Allow all and Ban all each change the banned list of the shown category in place, refresh the
 * count and raise OptionChanged. The current category is kept as its display text from utils, and
 * text that matches none of the other three categories is treated as Open.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Presentation.Controls;
using ForexStrategyBuilder.Presentation.Interfaces;
using ForexStrategyBuilder.Presentation.Utilis;

namespace ForexStrategyBuilder.Presentation.Components
{
    public sealed partial class GeneratorIndicatorsDialog : OptionsPanel, IGeneratorIndicatorsDialog
    {
        /// <summary>
        /// Full indicator lists per category. They are used to build the checkboxes and as the
        /// source for Ban all.
        /// </summary>
        private IndicatorNamesBySlots allIndicators;
        /// <summary>
        /// Selected category text that the handlers compare with utils.SlotTypeToString results to
        /// pick one of the four list pairs.
        /// </summary>
        private string slotType;

        private readonly IThemeManager themeManager;
        private readonly IPresentationUtils utils;

        public GeneratorIndicatorsDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// All three services are checked for null before use. utils and themeManager are kept for
        /// later theme and category lookups, while translationManager is used only once, for the
        /// header text.
        /// </summary>
        public GeneratorIndicatorsDialog(IPresentationUtils utils, IThemeManager themeManager,
            ITranslationManager translationManager)
            : this()
        {
            if (utils == null)
                throw new ArgumentNullException("utils");
            if (themeManager == null)
                throw new ArgumentNullException("themeManager");
            if (translationManager == null)
                throw new ArgumentNullException("translationManager");

            this.utils = utils;
            this.themeManager = themeManager;

            SetTheme();
            HeaderText = translationManager.T("Interface", "Generator Indicators");

            // The designer's four items are replaced with utils strings, because every handler
            // compares the clicked text with those exact strings.
            ddbSlotType.DropDownItems.Clear();
            ddbSlotType.DropDownItems.Add(utils.SlotTypeToString(SlotTypes.Open));
            ddbSlotType.DropDownItems.Add(utils.SlotTypeToString(SlotTypes.OpenFilter));
            ddbSlotType.DropDownItems.Add(utils.SlotTypeToString(SlotTypes.Close));
            ddbSlotType.DropDownItems.Add(utils.SlotTypeToString(SlotTypes.CloseFilter));
            SlotType = utils.SlotTypeToString(SlotTypes.Open);
        }

        /// <summary>
        /// The setter updates the slotType field and the button text together, then passes the old
        /// text so utils can change how the previous and new items are marked.
        /// </summary>
        string SlotType
        {
            get { return ddbSlotType.Text; }
            set
            {
                slotType = value;
                string oldValue = ddbSlotType.Text;
                ddbSlotType.Text = value;

                utils.DecorateDropDownButtonSelectedItem(value, oldValue, ddbSlotType);
            }
        }

        /// <summary>
        /// Both fields must be set before SetIndicatorCheckBoxes, which reads the banned and full
        /// lists of the current category.
        /// </summary>
        public void SetIndicators(IndicatorNamesBySlots banned, IndicatorNamesBySlots all)
        {
            Indicators = banned;
            allIndicators = all;
            SetIndicatorCheckBoxes();
            SetCount();
        }

        public void CloseControl()
        {
            // Detaches the handler from each OptionStripCheckBox found directly in Controls.
            foreach (OptionStripCheckBox checkBox in Controls.OfType<OptionStripCheckBox>())
                checkBox.OptionChanged -= OptionCheckBox_OptionChanged;
        }

        public IndicatorNamesBySlots Indicators { get; private set; }

        public event EventHandler<EventArgs> OptionChanged;

        /// <summary>
        /// Besides the base state, also turns the Allow all and Ban all buttons on or off.
        /// </summary>
        public override bool OptionsEnabled
        {
            get { return base.OptionsEnabled; }

            set
            {
                base.OptionsEnabled = value;
                btnAllowAll.Enabled = value;
                btnBanAll.Enabled = value;
            }
        }

        private void SetTheme()
        {
            ITheme theme = themeManager.Theme;

            BackColor = theme.DialogBack;
            ForeColor = theme.DialogFore;

            HeaderBackColor = theme.DialogHeaderBack;
            HeaderForeColor = theme.DialogHeaderFore;
            BorderColor = theme.DialogBorder;
            FooterBackColor = theme.DialogFooterBack;

            btnClose.BackColor = HeaderBackColor;
            btnReset.BackColor = FooterBackColor;

            ScrollFlowPanelBackColor = BackColor;
        }

        private void OnOptionChanged()
        {
            // The delegate is copied to a local first, so it cannot become null between the check
            // and the call.
            EventHandler<EventArgs> handler = OptionChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        private void View_Resize(object sender, EventArgs e)
        {
            // The tool strip sits just under the header, inside the side borders.
            toolStrip.Location = new Point(BorderWidth, HeaderHeight + BorderWidth);
            toolStrip.Width = ClientSize.Width - 2 * BorderWidth;

            // The content panel fills the space between the tool strip and the footer, minus
            // padding. With a width of 320, a BorderWidth of 2 and a HorizontalPadding of 4, it
            // would be 320 - 4 - 8 = 308 wide.
            contentPanel.Location = new Point(BorderWidth + HorizontalPadding, toolStrip.Bottom + VerticalPadding);
            contentPanel.Size = new Size(ClientSize.Width - 2 * BorderWidth - 2 * HorizontalPadding,
                                         ClientSize.Height - toolStrip.Bottom - BorderWidth - FooterHeight - 2 * VerticalPadding);
        }

        private void SlotType_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Choosing the category already shown does nothing, so the checkboxes are not rebuilt.
            if (slotType == e.ClickedItem.Text)
                return;

            SlotType = e.ClickedItem.Text;

            SetIndicatorCheckBoxes();
            // The current enabled state is passed to the base setter again after the checkboxes
            // have been rebuilt.
            base.OptionsEnabled = OptionsEnabled;
        }

        private void SetIndicatorCheckBoxes()
        {
            ITheme theme = themeManager.Theme;

            List<string> allControlIndicators;
            List<string> bannedControlIndicators;

            // The final else branch handles Open as well as any unrecognised text.
            if (slotType == utils.SlotTypeToString(SlotTypes.OpenFilter))
            {
                allControlIndicators = allIndicators.OpenFilterIndicators;
                bannedControlIndicators = Indicators.OpenFilterIndicators;
            }
            else if (slotType == utils.SlotTypeToString(SlotTypes.Close))
            {
                allControlIndicators = allIndicators.CloseSlotIndicators;
                bannedControlIndicators = Indicators.CloseSlotIndicators;
            }
            else if (slotType == utils.SlotTypeToString(SlotTypes.CloseFilter))
            {
                allControlIndicators = allIndicators.CloseFilterIndicators;
                bannedControlIndicators = Indicators.CloseFilterIndicators;
            }
            else
            {
                allControlIndicators = allIndicators.OpenSlotIndicators;
                bannedControlIndicators = Indicators.OpenSlotIndicators;
            }

            // Old checkboxes are removed before the new ones are added, so only the selected
            // category is listed.
            ClearControls();

            int tabIndex = 10;

            // A box is checked when its name is not in the banned list. For example, with all =
            // [A, B, C] and banned = [B], A and C are checked, B is unchecked, and the tab indexes
            // are 10, 11 and 12.
            foreach (string indicatorName in allControlIndicators)
            {
                var optionCheckBox = new OptionStripCheckBox
                {
                    OptionText = indicatorName,
                    OptionChecked = !bannedControlIndicators.Contains(indicatorName),
                    TabIndex = tabIndex++,
                    ForeColor = theme.DialogFore,
                    BackColor = theme.DialogBack,
                };

                optionCheckBox.OptionChanged += OptionCheckBox_OptionChanged;
                AddControl(optionCheckBox);
            }

            SetControls();
            SetControlsWidth();
        }

        /// <summary>
        /// An unchecked box adds its name to the banned list of the current category, and a checked
        /// box removes it. Removing a name that is not in the list does nothing. The count and the
        /// event follow every change.
        /// </summary>
        private void OptionCheckBox_OptionChanged(object sender, EventArgs e)
        {
            var optionCheckBox = (OptionStripCheckBox) sender;
            string indicatorName = optionCheckBox.OptionText;
            bool ban = !optionCheckBox.OptionChecked;

            if (slotType == utils.SlotTypeToString(SlotTypes.OpenFilter))
            {
                if (ban)
                    Indicators.OpenFilterIndicators.Add(indicatorName);
                else
                    Indicators.OpenFilterIndicators.Remove(indicatorName);
            }
            else if (slotType == utils.SlotTypeToString(SlotTypes.Close))
            {
                if (ban)
                    Indicators.CloseSlotIndicators.Add(indicatorName);
                else
                    Indicators.CloseSlotIndicators.Remove(indicatorName);
            }
            else if (slotType == utils.SlotTypeToString(SlotTypes.CloseFilter))
            {
                if (ban)
                    Indicators.CloseFilterIndicators.Add(indicatorName);
                else
                    Indicators.CloseFilterIndicators.Remove(indicatorName);
            }
            else
            {
                if (ban)
                    Indicators.OpenSlotIndicators.Add(indicatorName);
                else
                    Indicators.OpenSlotIndicators.Remove(indicatorName);
            }

            SetCount();
            OnOptionChanged();
        }

        /// <summary>
        /// Only the shown category's banned list is cleared. The rebuild that follows shows every
        /// box there as checked.
        /// </summary>
        private void AllowAll_Click(object sender, EventArgs e)
        {
            if (slotType == utils.SlotTypeToString(SlotTypes.OpenFilter))
                Indicators.OpenFilterIndicators.Clear();
            else if (slotType == utils.SlotTypeToString(SlotTypes.Close))
                Indicators.CloseSlotIndicators.Clear();
            else if (slotType == utils.SlotTypeToString(SlotTypes.CloseFilter))
                Indicators.CloseFilterIndicators.Clear();
            else
                Indicators.OpenSlotIndicators.Clear();

            SetCount();
            SetIndicatorCheckBoxes();
            OnOptionChanged();
        }

        private void BanAll_Click(object sender, EventArgs e)
        {
            // Each branch clears the banned list before copying the full list into it, so
            // afterwards the banned list holds exactly the full list's names.
            if (slotType == utils.SlotTypeToString(SlotTypes.OpenFilter))
            {
                Indicators.OpenFilterIndicators.Clear();
                Indicators.OpenFilterIndicators.AddRange(allIndicators.OpenFilterIndicators);
            }
            else if (slotType == utils.SlotTypeToString(SlotTypes.Close))
            {
                Indicators.CloseSlotIndicators.Clear();
                Indicators.CloseSlotIndicators.AddRange(allIndicators.CloseSlotIndicators);
            }
            else if (slotType == utils.SlotTypeToString(SlotTypes.CloseFilter))
            {
                Indicators.CloseFilterIndicators.Clear();
                Indicators.CloseFilterIndicators.AddRange(allIndicators.CloseFilterIndicators);
            }
            else
            {
                Indicators.OpenSlotIndicators.Clear();
                Indicators.OpenSlotIndicators.AddRange(allIndicators.OpenSlotIndicators);
            }

            SetCount();
            SetIndicatorCheckBoxes();

            OnOptionChanged();
        }

        /// <summary>
        /// The count is summed over all four categories, not just the shown one. For example,
        /// banned counts of 2, 0, 1 and 0 give "3 banned".
        /// </summary>
        private void SetCount()
        {
            int totalReplaced = Indicators.OpenSlotIndicators.Count + Indicators.OpenFilterIndicators.Count +
                                Indicators.CloseSlotIndicators.Count + Indicators.CloseFilterIndicators.Count;
            lblBanned.Text = string.Format("{0} banned", totalReplaced);
        }

        /// <summary>
        /// Left empty: contentPanel is sized in View_Resize.
        /// </summary>
        protected override void ContentResize()
        {
        }

        protected override void Dispose(bool disposing)
        {
            // The tool strip's overflow button and the tooltips are released before the designer
            // container and the base class are disposed.
            if (disposing)
            {
                DisposeHelper.DisposeToolStripOverflowButton(toolStrip);
                toolTip.RemoveAll();
            }
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        #region IGeneratorIndicatorsDialog

        /// <summary>
        /// The interface members pass straight through to the control's own Visible and Parent
        /// properties.
        /// </summary>
        bool IGeneratorIndicatorsDialog.Visible
        {
            get { return Visible; }
            set { Visible = value; }
        }

        Control IGeneratorIndicatorsDialog.Parent
        {
            get { return Parent; }
            set { Parent = value; }
        }

        #endregion IGeneratorIndicatorsDialog
    }
}
