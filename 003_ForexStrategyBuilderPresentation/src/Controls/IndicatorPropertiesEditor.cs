/*
 * A Windows Forms user control that shows and edits the indicator parameters of one strategy slot.
 * InitParams builds a fixed pool of option strips once: four list strips, six numeric strips, two
 * check strips, and the advanced strips for logical group, signal shift, signal repeat, symbol,
 * period and previous bar value. Assigning SlotDto runs ArrangeParameters, which fills the strips
 * the indicator enables and hides the rest. Every strip change goes through one handler that
 * copies the enabled controls back into the slot and raises IndicatorParametersChanged. The init
 * flag mutes that handler while the code fills the controls, and InitParams must run before
 * SlotDto is assigned.
 */
namespace ForexStrategyBuilder.Presentation.Controls
{
    #region Using

    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    using ForexStrategyBuilder.Infrastructure.Entities;
    using ForexStrategyBuilder.Infrastructure.Enums;
    using ForexStrategyBuilder.Infrastructure.Events;
    using ForexStrategyBuilder.Infrastructure.Interfaces;
    using ForexStrategyBuilder.Presentation.Entities;
    using ForexStrategyBuilder.Presentation.Utilis;

    #endregion

    public class IndicatorPropertiesEditor : UserControl
    {
        #region Variables

        /// <summary>
        /// Holds the warning icon's tooltip; it is created in the constructor, cleared on each
        /// rearrangement and disposed in Dispose.
        /// </summary>
        private readonly ToolTip toolTip;

        /// <summary>
        /// The array sizes match the fixed loop bounds used in InitParams, SetListParams,
        /// SetNumericParams, SetCheckParams and the change handler; index 0 of listParams stays
        /// null because list parameter 0 is shown by cbxLogic.
        /// </summary>
        private OptionStripCheckBox[] checkParams;
        private OptionStripComboBox comboBoxGroup;
        private OptionStripComboBox comboBoxPeriod;
        private OptionStripComboBox comboBoxSymbol;
        private OptionStripComboBox[] listParams;
        private OptionStripValue[] numParams;
        private OptionStripSeparator separator;
        private OptionStripValue signalRepeatOption;
        private OptionStripValue signalShiftOption;
        private StrategySlotDto slotDto; // Currently shown strategy slot
        private OptionStripCheckBox upbvBoxStrip;
        /// <summary>
        /// False while InitParams or ArrangeParameters fills controls, so OptionChanged events
        /// raised by those assignments do not write half-set values back into the slot.
        /// </summary>
        private bool init;

        /// <summary>
        /// Caps how many letters the logical group combo offers for opening filters; with the
        /// default of 8, the items are A to H plus "All".
        /// </summary>
        private int maxOpeningLogicSlots;

        /// <summary>
        /// Same cap for closing filters, which use lowercase letters plus "all".
        /// </summary>
        private int maxClosingLogicSlots;

        /// <summary>
        /// Not initialised here, so it holds the default Color until a caller sets
        /// SeparatorForeColor; it is applied when the separator is created and again when it is
        /// shown.
        /// </summary>
        private Color separatorForeColor;

        private ITranslationManager tm;

        /// <summary>
        /// Enumerated in SetAdvancedProperties whenever the indicator allows a longer time frame,
        /// so it must be set before such a slot is shown, since foreach over null throws.
        /// </summary>
        private IEnumerable<string> indicatorSymbols;

        /// <summary>
        /// Multiplies strip heights in InitParams; it must be set before that call, because the
        /// field's default of zero would give zero heights.
        /// </summary>
        private double verticalDpiScale;

        #endregion

        #region Constructor

        public IndicatorPropertiesEditor()
        {
            // Set before InitializeComponent so that the group combo limits exist before any slot
            // is shown.
            MaxOpeningLogicSlots = 8;
            MaxClosingLogicSlots = 8;

            InitializeComponent();

            toolTip = new ToolTip();
        }

        #endregion

        #region Properties

        public int MaxOpeningLogicSlots
        {
            get { return maxOpeningLogicSlots; }
            set { maxOpeningLogicSlots = value; }
        }

        public int MaxClosingLogicSlots
        {
            get { return maxClosingLogicSlots; }
            set { maxClosingLogicSlots = value; }
        }

        [DefaultValue("#1E90FF"), Description("Fore color of separator."), Category("Appearance")]
        public Color SeparatorForeColor
        {
            private get { return separatorForeColor; }
            set { separatorForeColor = value; }
        }

        /// <summary>
        /// Shortcut to the current slot's parameters; it dereferences slotDto, so it is only used
        /// after ArrangeParameters has checked for null.
        /// </summary>
        private IIndicatorParam IndicatorParam
        {
            get { return slotDto.IndicatorParam; }
        }

        public ITranslationManager Tm
        {
            set { tm = value; }
            get { return tm; }
        }

        public IEnumerable<string> IndicatorSymbols
        {
            private get { return indicatorSymbols; }
            set { indicatorSymbols = value; }
        }

        public double VerticalDpiScale
        {
            private get { return verticalDpiScale; }
            set { verticalDpiScale = value; }
        }

        /// <summary>
        /// The setter rebuilds the view at once; assigning null stores it and leaves the previously
        /// shown strips as they were.
        /// </summary>
        public StrategySlotDto SlotDto
        {
            get { return slotDto; }
            set
            {
                slotDto = value;
                ArrangeParameters();
            }
        }

        #endregion

        #region Public functions

        /// <summary>
        /// Creates and lays out every strip once; the strips are then reused for each slot, with
        /// only their values and visibility changed.
        /// </summary>
        public void InitParams()
        {
            flpParameters.SuspendLayout();
            init = false;
            // One DPI-adjusted width is shared by every combo box and numeric box, so the columns
            // line up.
            var comboWidth = DpiHelper.FixWidth(100);

            cbxLogic.OptionText = string.Empty;
            cbxLogic.ComboboxFullWidth = true;
            // A second call would scale the current height again and attach
            // OptionStrip_OptionChanged a second time.
            cbxLogic.Height = (int)(cbxLogic.Height * VerticalDpiScale);
            cbxLogic.SetSize();
            cbxLogic.OptionChanged += OptionStrip_OptionChanged;

            // Creating list of parameters
            listParams = new OptionStripComboBox[5];
            numParams = new OptionStripValue[6];
            checkParams = new OptionStripCheckBox[2];

            // Adding parameters
            flpParameters.ClearControls();

            // List boxes
            for (int i = 1; i < 5; i++) // List param: first is not used
            {
                // List strips start disabled and hidden; SetListParams reveals the ones the
                // indicator enables.
                listParams[i] = new OptionStripComboBox { Enabled = false, Visible = false, HideOption = true };
                listParams[i].Height = (int)(listParams[i].Height * VerticalDpiScale);
                listParams[i].ComboBoxWidth = comboWidth;
                listParams[i].OptionChanged += OptionStrip_OptionChanged;
                flpParameters.AddControl(listParams[i]);
            }

            // Numeric boxes
            for (int i = 0; i < 6; i++)
            {
                // Numeric strips follow the list strips in the flow panel, so the on-screen order
                // is list, numeric, check, then the advanced section.
                numParams[i] = new OptionStripValue { Enabled = false, Visible = false, HideOption = true };
                numParams[i].Height = (int)(numParams[i].Height * VerticalDpiScale);
                numParams[i].NudWidth = comboWidth;
                numParams[i].OptionChanged += OptionStrip_OptionChanged;
                flpParameters.AddControl(numParams[i]);
            }

            // Check boxes
            for (int i = 0; i < 2; i++)
            {
                checkParams[i] = new OptionStripCheckBox { Enabled = false, Visible = false, HideOption = true };
                checkParams[i].OptionChanged += OptionStrip_OptionChanged;
                flpParameters.AddControl(checkParams[i]);
            }

            // Separator
            separator = new OptionStripSeparator
            {
                OptionText = "Advanced Indicator Properties",
                Margin = new Padding(0, 0, 0, 6),
                SeparatorForeColor = SeparatorForeColor
            };
            // The separator is added visible; ArrangeParameters hides it unless an advanced option
            // needs it.
            flpParameters.AddControl(separator);

            // Group box
            comboBoxGroup = new OptionStripComboBox { OptionText = "Logical group", Enabled = false, Visible = false };
            comboBoxGroup.Height = (int)(comboBoxGroup.Height * VerticalDpiScale);
            comboBoxGroup.ComboBoxWidth = comboWidth;
            comboBoxGroup.OptionChanged += OptionStrip_OptionChanged;
            flpParameters.AddControl(comboBoxGroup);

            // Signal shift
            signalShiftOption = new OptionStripValue { OptionText = "Signal shift", NudWidth = comboWidth };
            // Unlike the other advanced strips, signal shift and repeat are created without being
            // disabled or hidden; SetAdvancedProperties hides them on the first arrangement.
            signalShiftOption.OptionChanged += OptionStrip_OptionChanged;
            flpParameters.AddControl(signalShiftOption);

            // Signal repeat
            signalRepeatOption = new OptionStripValue { OptionText = "Signal repeat", NudWidth = comboWidth };
            signalRepeatOption.OptionChanged += OptionStrip_OptionChanged;
            flpParameters.AddControl(signalRepeatOption);

            // Symbol
            comboBoxSymbol = new OptionStripComboBox { OptionText = "Indicator symbol", Enabled = false, Visible = false };
            comboBoxSymbol.Height = (int)(comboBoxSymbol.Height * VerticalDpiScale);
            comboBoxSymbol.ComboBoxWidth = comboWidth;
            comboBoxSymbol.OptionChanged += OptionStrip_OptionChanged;
            flpParameters.AddControl(comboBoxSymbol);

            // Period
            comboBoxPeriod = new OptionStripComboBox
            {
                OptionText = "Longer time frame",
                Enabled = false,
                Visible = false
            };
            comboBoxPeriod.Height = (int)(comboBoxPeriod.Height * VerticalDpiScale);
            comboBoxPeriod.ComboBoxWidth = comboWidth;
            comboBoxPeriod.ItemsClear();
            // Index 0, "Default", stands for M1; every other item is passed to Enum.Parse in the
            // handler, so each must match a DataPeriod member name.
            comboBoxPeriod.ItemsAddRange(new[] { "Default", "M5", "M15", "M30", "H1", "H4", "D1", "W1" });
            comboBoxPeriod.OptionChanged += OptionStrip_OptionChanged;
            flpParameters.AddControl(comboBoxPeriod);

            // Use previous bar value
            upbvBoxStrip =
                new OptionStripCheckBox
                {
                    Enabled = false,
                    Visible = false,
                    OptionText = "Use previous bar value (automatically set)"
                };
            upbvBoxStrip.OptionChanged += OptionStrip_OptionChanged;
            flpParameters.AddControl(upbvBoxStrip);

            // Layout is applied once after every control is added, inside the Suspend/Resume pair,
            // to avoid a relayout per control.
            flpParameters.SetControls();
            flpParameters.SetControlsWidth();
            flpParameters.ResumeLayout();

            // Changes from the user are accepted only from here on.
            init = true;
        }

        /// <summary>
        /// Only ticks the strip; the slot's CheckParam takes the value when
        /// OptionStrip_OptionChanged next copies the controls back.
        /// </summary>
        public void SetUsePreviousBarValue(bool value)
        {
            upbvBoxStrip.OptionChecked = value;
        }

        #endregion

        #region Event Handling

        /// <summary>
        /// Raised after the handler has written every enabled control into the slot, so subscribers
        /// read complete state.
        /// </summary>
        public event EventHandler IndicatorParametersChanged;

        #endregion

        #region Auxiliary functions

        /// <summary>
        ///     Arranges the input controls positions and visibility.
        /// </summary>
        private void ArrangeParameters()
        {
            // Nothing to show for a null slot; the existing controls stay as they are.
            if (slotDto == null)
            {
                return;
            }

            // Mutes the change handler while the strips are filled from the slot.
            init = false;

            lblIndicatorName.Text = IndicatorParam.IndicatorName;
            // The logic rule combo sits outside the flow panel, so it is filled before the panel's
            // layout is suspended.
            SetLogicRule();

            flpParameters.SuspendLayout();

            SetListParams(); // List Parameters
            SetNumericParams(); // Numeric Parameters
            SetCheckParams(); // Check Parameters
            // Runs after SetCheckParams because both treat the "Use previous bar value" check
            // parameter specially: one hides its regular strip and the other shows upbvBoxStrip
            // instead.
            SetAdvancedProperties();

            flpParameters.SetControls();
            flpParameters.SetControlsWidth();
            flpParameters.ResumeLayout();

            // The warning is refreshed for every slot, so a warning from the previous slot never
            // lingers.
            SetWarningIcon();
            init = true;
        }

        private void SetWarningIcon()
        {
            // Cleared first, so that a slot without a warning drops the tooltip left by the
            // previous slot.
            toolTip.RemoveAll();
            if (string.IsNullOrEmpty(slotDto.WarningMessage))
            {
                picWarning.Visible = false;
            }
            else
            {
                picWarning.Visible = true;
                toolTip.SetToolTip(picWarning, slotDto.WarningMessage);
            }
        }

        private void SetLogicRule()
        {
            cbxLogic.ItemsClear();
            // List parameter 0 holds the logic rules; its items are translated per indicator, and
            // the untranslated ItemList is still used when writing Text back.
            var translatedItems = IndicatorParam.ListParam[0].ItemList.Select(t => Tm.TranslateIndicatorParam(t, IndicatorParam.IndicatorName));
            cbxLogic.ItemsAddRange(translatedItems);
            // Set after the items are added, because the index refers to the newly added list.
            cbxLogic.SelectedIndex = IndicatorParam.ListParam[0].Index;
            cbxLogic.OptionToolTip = IndicatorParam.ListParam[0].ToolTip;
        }

        /// <summary>
        ///     Sets the list parameters views.
        /// </summary>
        private void SetListParams()
        {
            // Param[0] - logic rule is assigned to another control
            for (int i = 1; i < 5; i++) // List param: first is not used
            {
                // One Enabled flag drives Enabled, Visible and HideOption together, so a disabled
                // parameter takes no space in the flow panel.
                var enabled = IndicatorParam.ListParam[i].Enabled;
                listParams[i].Enabled = enabled;
                listParams[i].Visible = enabled;
                listParams[i].HideOption = !enabled;

                if (enabled)
                {
                    listParams[i].OptionText = Tm.TranslateIndicatorParam(IndicatorParam.ListParam[i].Caption, IndicatorParam.IndicatorName);
                    // Tag keeps the untranslated caption, while OptionText shows the translated
                    // one.
                    listParams[i].Tag = IndicatorParam.ListParam[i].Caption;
                    listParams[i].ItemsClear();
                    // Unlike the logic rule items, these items are added untranslated.
                    listParams[i].ItemsAddRange(IndicatorParam.ListParam[i].ItemList);
                    listParams[i].SelectedIndex = IndicatorParam.ListParam[i].Index;
                    listParams[i].OptionToolTip = IndicatorParam.ListParam[i].ToolTip;
                }
            }
        }

        /// <summary>
        ///     Sets the numeric parameters views.
        /// </summary>
        private void SetNumericParams()
        {
            for (int i = 0; i < 6; i++)
            {
                var enabled = IndicatorParam.NumParam[i].Enabled;
                numParams[i].Enabled = enabled;
                numParams[i].Visible = enabled;
                numParams[i].HideOption = !enabled;

                if (enabled)
                {
                    numParams[i].OptionText = Tm.TranslateIndicatorParam(IndicatorParam.NumParam[i].Caption, IndicatorParam.IndicatorName);
                    numParams[i].Tag = IndicatorParam.NumParam[i].Caption;
                    // Increment is 10 to the power of minus Point; for example, Point 2 gives an
                    // increment of 0.01 with two decimal places, and Point 0 gives 1.
                    numParams[i].Value = new NudDto
                    {
                        Minimum = (decimal)IndicatorParam.NumParam[i].Min,
                        Maximum = (decimal)IndicatorParam.NumParam[i].Max,
                        Value = (decimal)IndicatorParam.NumParam[i].Value,
                        DecimalPlaces = IndicatorParam.NumParam[i].Point,
                        Increment = (decimal)Math.Pow(10, -IndicatorParam.NumParam[i].Point)
                    };
                    numParams[i].OptionToolTip = IndicatorParam.NumParam[i].ToolTip;
                }
            }
        }

        /// <summary>
        ///     Sets the check parameters views.
        /// </summary>
        private void SetCheckParams()
        {
            // Only the two check parameters the strips were built for are handled here.
            for (int i = 0; i < 2; i++)
            {
                // This parameter is edited through upbvBoxStrip in the advanced section, so its
                // regular check strip is hidden.
                if (IndicatorParam.CheckParam[i].Caption == "Use previous bar value")
                {
                    checkParams[i].Enabled = false;
                    checkParams[i].Visible = false;
                    checkParams[i].HideOption = true;
                    continue;
                }

                var enabled = IndicatorParam.CheckParam[i].Enabled;
                checkParams[i].Enabled = enabled;
                checkParams[i].Visible = enabled;
                checkParams[i].HideOption = !enabled;

                if (enabled)
                {
                    // Check captions are translated through the "Indicator" context with Tm.T, not
                    // TranslateIndicatorParam.
                    checkParams[i].OptionText = Tm.T("Indicator", IndicatorParam.CheckParam[i].Caption);
                    checkParams[i].Tag = IndicatorParam.CheckParam[i].Caption;
                    checkParams[i].OptionChecked = IndicatorParam.CheckParam[i].Checked;
                    checkParams[i].OptionToolTip = IndicatorParam.CheckParam[i].ToolTip;
                }
            }
        }

        /// <summary>
        ///     Sets the advanced strategy properties views.
        /// </summary>
        private void SetAdvancedProperties()
        {
            // Stays -1 when no check parameter has this caption; if several match, the last one
            // found is used.
            int usePreviousBarValueIndex = -1;
            for (int i = 0; i < IndicatorParam.CheckParam.Length; i++)
            {
                if (IndicatorParam.CheckParam[i].Caption == "Use previous bar value")
                {
                    usePreviousBarValueIndex = i;
                }
            }

            // Every advanced strip is hidden first, so options shown for the previous slot do not
            // carry over to this one.
            separator.Visible = false;
            separator.HideOption = true;

            upbvBoxStrip.Visible = false;
            upbvBoxStrip.Enabled = false;
            upbvBoxStrip.HideOption = false;

            comboBoxGroup.Enabled = false;
            comboBoxGroup.Visible = false;
            comboBoxGroup.HideOption = true;

            signalShiftOption.Enabled = false;
            signalShiftOption.Visible = false;
            signalShiftOption.HideOption = true;

            signalRepeatOption.Enabled = false;
            signalRepeatOption.Visible = false;
            signalRepeatOption.HideOption = true;

            comboBoxSymbol.Enabled = false;
            comboBoxSymbol.Visible = false;
            comboBoxSymbol.HideOption = true;

            comboBoxPeriod.Enabled = false;
            comboBoxPeriod.Visible = false;
            comboBoxPeriod.HideOption = true;

            // Check whether separator is used
            if (IndicatorParam.IsAllowLTF || usePreviousBarValueIndex > -1)
            {
                separator.ForeColor = SeparatorForeColor;
                separator.Visible = true;
                separator.HideOption = false;
            }

            // Logical group
            if (IndicatorParam.SlotType == SlotTypes.OpenFilter || IndicatorParam.SlotType == SlotTypes.CloseFilter)
            {
                comboBoxGroup.Enabled = true;
                comboBoxGroup.Visible = true;
                comboBoxGroup.HideOption = false;
                comboBoxGroup.ItemsClear();
                if (IndicatorParam.SlotType == SlotTypes.CloseFilter)
                {
                    // Take limits the list to the configured maximum; for example,
                    // MaxClosingLogicSlots 3 gives a, b, c, then all.
                    var items = "abcdefghijklmnopqrstuzwxyz".Select(c => c.ToString()).Take(MaxClosingLogicSlots);
                    comboBoxGroup.ItemsAddRange(items);
                    comboBoxGroup.ItemsAdd("all");
                }

                if (IndicatorParam.SlotType == SlotTypes.OpenFilter)
                {
                    var items = "ABCDEFGHIJKLMNOPQRSTUVWXYZ".Select(c => c.ToString()).Take(MaxOpeningLogicSlots);
                    comboBoxGroup.ItemsAddRange(items);
                    comboBoxGroup.ItemsAdd("All");
                }

                // The stored group is selected by its text, so it must match one of the letters or
                // the "All"/"all" entry.
                comboBoxGroup.SelectedItem = slotDto.LogicalGroup;
            }

            // Indicator LTF
            if (IndicatorParam.IsAllowLTF)
            {
                // Show signal shift
                signalShiftOption.Enabled = true;
                signalShiftOption.Visible = true;
                signalShiftOption.HideOption = false;
                // Signal shift is limited to 0 to 200 bars.
                signalShiftOption.Value = new NudDto { Minimum = 0, Maximum = 200, Value = slotDto.SignalShift };

                // Signal repeat is shown only for filter slots, and only when the longer time
                // frame is allowed.
                if (IndicatorParam.SlotType == SlotTypes.OpenFilter || IndicatorParam.SlotType == SlotTypes.CloseFilter)
                {
                    // Show signal repeat option
                    signalRepeatOption.Enabled = true;
                    signalRepeatOption.Visible = true;
                    signalRepeatOption.HideOption = false;
                    signalRepeatOption.Value = new NudDto { Minimum = 0, Maximum = 200, Value = slotDto.SignalRepeat };
                }

                // Show symbol
                comboBoxSymbol.Enabled = true;
                comboBoxSymbol.Visible = true;
                comboBoxSymbol.HideOption = false;
                comboBoxSymbol.ItemsClear();
                // "Default" is always item 0; the handler turns it back into an empty symbol.
                comboBoxSymbol.ItemsAdd("Default");
                foreach (string symbol in IndicatorSymbols)
                {
                    comboBoxSymbol.ItemsAdd(symbol);
                }

                // A stored symbol that is not in the list, such as an empty one, falls back to
                // "Default" at index 0.
                if (comboBoxSymbol.ItemsContains(slotDto.IndicatorSymbol))
                {
                    comboBoxSymbol.SelectedItem = slotDto.IndicatorSymbol;
                }
                else
                {
                    comboBoxSymbol.SelectedIndex = 0;
                }

                // Show period
                comboBoxPeriod.Enabled = true;
                comboBoxPeriod.Visible = true;
                comboBoxPeriod.HideOption = false;

                // M1 is shown as "Default", meaning the chart's own period. The handler maps
                // "Default" back to M1.
                if (slotDto.IndicatorPeriod == DataPeriod.M1)
                {
                    comboBoxPeriod.SelectedIndex = 0;
                }
                else
                {
                    // The enum name is used as the item text; for example, DataPeriod.H4 selects
                    // "H4".
                    comboBoxPeriod.SelectedItem = slotDto.IndicatorPeriod.ToString();
                }
            }

            // Previous bar value
            if (usePreviousBarValueIndex > -1)
            {
                // The check state is read from the matching CheckParam entry found above.
                upbvBoxStrip.Visible = true;
                upbvBoxStrip.Enabled = true;
                upbvBoxStrip.HideOption = false;
                upbvBoxStrip.OptionChecked = IndicatorParam.CheckParam[usePreviousBarValueIndex].Checked;
            }
        }

        // Event on parameter change
        private void OptionStrip_OptionChanged(object sender, EventArgs e)
        {
            // Ignores events raised while the code itself fills the controls.
            if (!init)
            {
                return;
            }

            // Every change writes back every enabled value, not just the strip that changed, so
            // the slot always matches the whole view.
            IndicatorParam.ListParam[0].Index = cbxLogic.SelectedIndex;
            // Text is taken from the untranslated ItemList at the selected index, not from the
            // translated combo text.
            IndicatorParam.ListParam[0].Text = IndicatorParam.ListParam[0].ItemList[cbxLogic.SelectedIndex];

            for (int i = 1; i < 5; i++)
            {
                if (IndicatorParam.ListParam[i].Enabled)
                {
                    var index = listParams[i].SelectedIndex;
                    IndicatorParam.ListParam[i].Index = index;
                    IndicatorParam.ListParam[i].Text = IndicatorParam.ListParam[i].ItemList[index];
                }
            }

            for (int i = 0; i < 6; i++)
            {
                if (IndicatorParam.NumParam[i].Enabled)
                {
                    // The numeric box keeps decimal values; they are converted back to the double
                    // the parameter stores.
                    IndicatorParam.NumParam[i].Value = (double)numParams[i].Value.Value;
                }
            }

            for (int i = 0; i < 2; i++)
            {
                if (IndicatorParam.CheckParam[i].Enabled)
                {
                    // The previous bar value comes from upbvBoxStrip in the advanced section,
                    // because its regular check strip is kept hidden.
                    IndicatorParam.CheckParam[i].Checked = IndicatorParam.CheckParam[i].Caption == "Use previous bar value" ? upbvBoxStrip.OptionChecked : checkParams[i].OptionChecked;
                }
            }

            // An advanced strip's Enabled flag, set by SetAdvancedProperties, marks whether that
            // property applies to this slot; disabled ones leave the slot's value unchanged.
            if (comboBoxGroup.Enabled)
            {
                slotDto.LogicalGroup = comboBoxGroup.SelectedItem.ToString();
            }

            if (signalShiftOption.Enabled)
            {
                slotDto.SignalShift = (int)signalShiftOption.Value.Value;
            }

            if (signalRepeatOption.Enabled)
            {
                slotDto.SignalRepeat = (int)signalRepeatOption.Value.Value;
            }

            if (comboBoxSymbol.Enabled)
            {
                // "Default" is stored as an empty string, the inverse of the fallback used when
                // the symbol is shown.
                slotDto.IndicatorSymbol = comboBoxSymbol.SelectedItem.ToString() == "Default" ? string.Empty : comboBoxSymbol.SelectedItem.ToString();
            }

            if (comboBoxPeriod.Enabled)
            {
                // "Default" maps to M1; any other item is parsed by name, for example "D1" to
                // DataPeriod.D1.
                if (comboBoxPeriod.SelectedItem.ToString() == "Default")
                {
                    slotDto.IndicatorPeriod = DataPeriod.M1;
                }
                else
                {
                    slotDto.IndicatorPeriod =
                        (DataPeriod)Enum.Parse(typeof(DataPeriod), comboBoxPeriod.SelectedItem.ToString());
                }
            }

            // Raised once, after all values are written.
            OnIndicatorParametersChanged(new EventArgs());
        }

        private void OnIndicatorParametersChanged(EventArgs e)
        {
            // Does nothing when there are no subscribers.
            IndicatorParametersChanged?.Invoke(this, e);
        }

        private void Warning_Click(object sender, EventArgs e)
        {
            // Shows the full warning text in a dialog for the slot currently shown.
            MessageBox.Show(slotDto.WarningMessage, @"Indicator Warning Mesage", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
        #endregion

        #region Wiondows Form Designer generated code

        /// <summary>
        ///     Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        ///     Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The tooltip is built in code rather than in components, so it is disposed here
                // explicitly.
                toolTip.RemoveAll();
                toolTip.Dispose();
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        ///     Required method for Designer support - do not modify
        ///     the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblIndicatorName = new System.Windows.Forms.Label();
            this.picWarning = new System.Windows.Forms.PictureBox();
            this.flpParameters = new ForexStrategyBuilder.Presentation.Controls.ScrollFlowPanel();
            this.cbxLogic = new ForexStrategyBuilder.Presentation.Controls.OptionStripComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.picWarning)).BeginInit();
            this.SuspendLayout();
            // 
            // lblIndicatorName
            // 
            this.lblIndicatorName.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblIndicatorName.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lblIndicatorName.ForeColor = System.Drawing.Color.DodgerBlue;
            this.lblIndicatorName.Location = new System.Drawing.Point(0, 0);
            this.lblIndicatorName.Name = "lblIndicatorName";
            this.lblIndicatorName.Size = new System.Drawing.Size(300, 30);
            this.lblIndicatorName.TabIndex = 4;
            this.lblIndicatorName.Text = "MACD";
            this.lblIndicatorName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // picWarning
            // 
            this.picWarning.Image = global::ForexStrategyBuilder.Presentation.Properties.Resources.status_warning;
            this.picWarning.InitialImage = global::ForexStrategyBuilder.Presentation.Properties.Resources.warning;
            this.picWarning.Location = new System.Drawing.Point(7, 8);
            this.picWarning.Name = "picWarning";
            this.picWarning.Size = new System.Drawing.Size(16, 16);
            this.picWarning.TabIndex = 7;
            this.picWarning.TabStop = false;
            this.picWarning.Click += new System.EventHandler(this.Warning_Click);
            // 
            // flpParameters
            // 
            this.flpParameters.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.flpParameters.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.flpParameters.Location = new System.Drawing.Point(4, 64);
            this.flpParameters.Name = "flpParameters";
            this.flpParameters.Size = new System.Drawing.Size(293, 183);
            this.flpParameters.TabIndex = 6;
            // 
            // cbxLogic
            // 
            this.cbxLogic.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbxLogic.ComboboxFullWidth = false;
            this.cbxLogic.ComboBoxWidth = 100;
            this.cbxLogic.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.cbxLogic.HideOption = false;
            this.cbxLogic.Location = new System.Drawing.Point(4, 35);
            this.cbxLogic.Name = "cbxLogic";
            this.cbxLogic.OptionText = "label1";
            this.cbxLogic.SelectedIndex = -1;
            this.cbxLogic.SelectedItem = null;
            this.cbxLogic.SelectedText = "";
            this.cbxLogic.Size = new System.Drawing.Size(293, 23);
            this.cbxLogic.TabIndex = 5;
            // 
            // IndicatorPropertiesEditor
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.picWarning);
            this.Controls.Add(this.flpParameters);
            this.Controls.Add(this.cbxLogic);
            this.Controls.Add(this.lblIndicatorName);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Name = "IndicatorPropertiesEditor";
            this.Size = new System.Drawing.Size(300, 250);
            ((System.ComponentModel.ISupportInitialize)(this.picWarning)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label lblIndicatorName;
        /// <summary>
        /// Shows list parameter 0, the logic rule, above the flow panel.
        /// </summary>
        private OptionStripComboBox cbxLogic;
        /// <summary>
        /// Hosts every parameter strip that InitParams creates, in the order they were added.
        /// </summary>
        private ScrollFlowPanel flpParameters;
        private System.Windows.Forms.PictureBox picWarning;

        #endregion
    }
}
