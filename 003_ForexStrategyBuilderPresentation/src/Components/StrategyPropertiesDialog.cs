using ForexStrategyBuilder.Infrastructure;
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Presentation.Controls;
using ForexStrategyBuilder.Presentation.Entities;
using ForexStrategyBuilder.Presentation.Interfaces;
using ForexStrategyBuilder.Presentation.Utilis;

namespace ForexStrategyBuilder.Presentation.Components
{
    /// <summary>
    /// Settings panel that builds its option rows from a StrategyProperties object and reads them
    /// back as a new one, raising OptionChanged on every edit.
    /// </summary>
    public class StrategyPropertiesDialog : OptionsPanel, IStrategyPropertiesDialog
    {
        #region Control elements
        private OptionStripValue         optionStripValue_0;
        private OptionStripCheckBoxValue optionStripCheckBoxValue_0;
        private OptionStripValue         optionStripValue_1;
        private OptionStripComboBox      optionStripComboBox_0;
        private OptionStripCheckBoxValue optionStripCheckBoxValue_1;
        private OptionStripCheckBoxValue optionStripCheckBoxValue_2;
        private OptionStripCheckBoxValue optionStripCheckBoxValue_3;
        private OptionStripComboBox      optionStripComboBox_1;
        private OptionStripComboBox      optionStripComboBox_2;
        private OptionStripValue         optionStripValue_2;
        private OptionStripValue         optionStripValue_3;
        #endregion
        
        private readonly ForexStrategyBuilder.Infrastructure.Interfaces.IThemeManager         ithemeManager_0;
        private readonly ForexStrategyBuilder.Infrastructure.Interfaces.ITranslationManager   itranslationManager_0;

        /// <summary>
        /// Constructor
        /// </summary>
        public StrategyPropertiesDialog(
            ForexStrategyBuilder.Infrastructure.Interfaces.IThemeManager themeManager,
            ForexStrategyBuilder.Infrastructure.Interfaces.ITranslationManager translationManager)
        {
            // Both managers are needed: the theme at construction and when rows are built, and the
            // translator for the header and every option label.
            if (themeManager == null)
                throw new ArgumentNullException("themeManager");

            if (translationManager == null)
                throw new ArgumentNullException("translationManager");

            ithemeManager_0 = themeManager;
            itranslationManager_0 = translationManager;

            HeaderText = translationManager.T("Interface", "Strategy Properties");
            // Theme colours are applied once here; rows built later take their colours in
            // SetStrategyProperties.
            UpdateTheme();
        }

        /// <summary>
        /// Gets the strategy properties.
        /// </summary>
        /// <value>The strategy properties.</value>
        public ForexStrategyBuilder.Infrastructure.Entities.StrategyProperties StrategyProperties
        {
            get
            {
                try
                {
                    // Reads every control built by SetStrategyProperties, so this getter only
                    // works after that method has run; before then the fields are null and the
                    // read throws, which is logged and rethrown.
                    return new ForexStrategyBuilder.Infrastructure.Entities.StrategyProperties
                                           {
                                               AddingLots             = (double)  optionStripValue_2.Value.Value,
                                               BreakEven              = (int)     optionStripCheckBoxValue_1.Value.Value,
                                               MartingaleMultiplier   = (double)  optionStripCheckBoxValue_0.Value.Value,
                                               EntryLots              = (double)  optionStripValue_0.Value.Value,
                                               MaxOpenLots            = (double)  optionStripValue_1.Value.Value,
                                               OppSignalAction        = (ForexStrategyBuilder.Infrastructure.Enums.OppositeDirSignalAction)     Enum.Parse(typeof (ForexStrategyBuilder.Infrastructure.Enums.OppositeDirSignalAction), optionStripComboBox_0.SelectedItem.ToString()),
                                               PermanentSL            = (int)     optionStripCheckBoxValue_2.Value.Value,
                                               PermanentSLType        = ForexStrategyBuilder.Infrastructure.Enums.PermanentProtectionType.Absolute,
                                               PermanentTP            = (int)     optionStripCheckBoxValue_3.Value.Value,
                                               PermanentTPType        = ForexStrategyBuilder.Infrastructure.Enums.PermanentProtectionType.Absolute,
                                               ReducingLots           = (double)  optionStripValue_3.Value.Value,
                                               SameSignalAction       = (ForexStrategyBuilder.Infrastructure.Enums.SameDirSignalAction)         Enum.Parse(typeof (ForexStrategyBuilder.Infrastructure.Enums.SameDirSignalAction), optionStripComboBox_1.SelectedItem.ToString()),
                                               UseAccountPercentEntry = (optionStripComboBox_2.SelectedIndex == 1),
                                               UseBreakEven           = optionStripCheckBoxValue_1.OptionChecked,
                                               UseMartingale          = optionStripCheckBoxValue_0.OptionChecked,
                                               UsePermanentSL         = optionStripCheckBoxValue_2.OptionChecked,
                                               UsePermanentTP         = optionStripCheckBoxValue_3.OptionChecked
                                           };
                }
                catch (Exception ex)
                {
                    ExceptionManager.Publish(ex, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Sets the strategy properties.
        /// </summary>
        public void SetStrategyProperties(ForexStrategyBuilder.Infrastructure.Entities.StrategyProperties properties, bool isReversingLocked)
        {
            // Rebuilds every row from scratch on each call, so the fields always point to the
            // latest controls and old ones are dropped by ClearControls.
            try
            {
                var theme = ithemeManager_0.Theme;
                // One width, scaled for the screen DPI, is shared by every numeric box and combo
                // box so the rows line up.
                var nudWidth = DpiHelper.FixWidth(90);
                
                #region entryFroup
                var entryFroup = new OptionStripSeparator()
                                          {
                                              OptionText = "Entry Amount and Maximum Lots",
                                              Margin = new Padding(0, 3, 0, 6),
                                              SeparatorForeColor = theme.SeparatorForeColor
                                          };
                // Unit for trading amount
                optionStripComboBox_2 = new OptionStripComboBox
                                            {
                                                OptionText     = "Unit for trading amount",
                                                ComboBoxWidth  = nudWidth
                                            };
                // The row is new, so clearing is only there to make sure it holds just these two
                // items.
                optionStripComboBox_2.ItemsClear();
                optionStripComboBox_2.ItemsAddRange(new[] { "Lot", "Percent" });
                // Index 0 means lots and index 1 means percent of the account; the getter reads
                // the same indices back.
                optionStripComboBox_2.SelectedIndex = properties.UseAccountPercentEntry ? 1 : 0;

                // Position Size
                optionStripValue_0 = new OptionStripValue
                                         {
                                             NudWidth    = nudWidth,
                                             OptionText  = "Entry amount for a new position",
                                             Value       = new NudDto()
                                                               {
                                                                   Minimum       = 0.01M,
                                                                   Maximum       = 100,
                                                                   Value         = (decimal) properties.EntryLots,
                                                                   DecimalPlaces = 2,
                                                                   Increment     = 0.01M
                                                               }
                                         };
                
                // Maximum Position Size
                optionStripValue_1 = new OptionStripValue
                                         {
                                             NudWidth = nudWidth,
                                             OptionText = "Maximum position amount [lot]",
                                             Value = new NudDto()
                                                         {
                                                             Minimum = 0.01M,
                                                             Maximum = 100,
                                                             Value = (decimal)properties.MaxOpenLots,
                                                             DecimalPlaces = 2,
                                                             Increment = 0.01M
                                                         }
                                         };
                #endregion
                
                #region additionalSignalsEntry
                var additionalSignalsEntry = new OptionStripSeparator()
                                          {
                                              OptionText = "Additional Entry Signals",
                                              Margin = new Padding(0, 3, 0, 6),
                                              SeparatorForeColor = theme.SeparatorForeColor
                                          };
                
                // Next same direction signal
                optionStripComboBox_1 = new OptionStripComboBox
                                            {
                                                OptionText = "Next same direction signal",
                                                ComboBoxWidth = nudWidth
                                            };
                optionStripComboBox_1.ItemsClear();
                optionStripComboBox_1.ItemsAddRange(new[]
                                                               {
                                                                   ForexStrategyBuilder.Infrastructure.Enums.SameDirSignalAction.DoNothing.ToString(),
                                                                   ForexStrategyBuilder.Infrastructure.Enums.SameDirSignalAction.AddLots.ToString(),
                                                                   ForexStrategyBuilder.Infrastructure.Enums.SameDirSignalAction.AddLotsIfProfitOnly.ToString(),
                                                                   ForexStrategyBuilder.Infrastructure.Enums.SameDirSignalAction.AddLotsIfLossOnly.ToString()
                                                               });
                // The selected index is the enum's integer value, so the items above must stay in
                // the same order as the SameDirSignalAction members; a value outside 0 to 3 would
                // fail when set.
                optionStripComboBox_1.SelectedIndex = (int) properties.SameSignalAction;

                // Lots on adding
                optionStripValue_2 = new OptionStripValue
                                         {
                                             NudWidth    = nudWidth,
                                             OptionText  = "Amount to add on addition",
                                             Value           = new NudDto()
                                                                   {
                                                                       Minimum       = 0.01M,
                                                                       Maximum       = 100,
                                                                       Value         = (decimal) properties.AddingLots,
                                                                       DecimalPlaces = 2,
                                                                       Increment     = 0.01M
                                                                   }
                                         };

                // Opposite direction signal action
                optionStripComboBox_0 = new OptionStripComboBox
                                            {
                                                OptionText     = "Next opposite direction signal",
                                                ComboBoxWidth  = nudWidth
                                            };
                optionStripComboBox_0.ItemsClear();
                optionStripComboBox_0.ItemsAddRange(new[]
                                                       {
                                                           ForexStrategyBuilder.Infrastructure.Enums.OppositeDirSignalAction.DoNothing.ToString(),
                                                           ForexStrategyBuilder.Infrastructure.Enums.OppositeDirSignalAction.Close.ToString(),
                                                           ForexStrategyBuilder.Infrastructure.Enums.OppositeDirSignalAction.Reduce.ToString(),
                                                           ForexStrategyBuilder.Infrastructure.Enums.OppositeDirSignalAction.Reverse.ToString()
                                                       });
                // Same index-to-enum rule as the same-direction list: items must follow the
                // OppositeDirSignalAction member order.
                optionStripComboBox_0.SelectedIndex = (int) properties.OppSignalAction;
                // When reversing is locked the opposite-signal choice is still shown and still
                // read back, but the user cannot change it.
                optionStripComboBox_0.Enabled = !isReversingLocked;

                // Lots on closing / Reducing
                optionStripValue_3 = new OptionStripValue
                                         {
                                             NudWidth    = nudWidth,
                                             OptionText  = "Amount to close on reduction",
                                             Value           = new NudDto()
                                                                   {
                                                                       Minimum       = 0.01M,
                                                                       Maximum       = 100,
                                                                       Value         = (decimal) properties.ReducingLots,
                                                                       DecimalPlaces = 2,
                                                                       Increment     = 0.01M
                                                                   }
                                         };
                #endregion
                
                #region protectionGroup
                var protectionGroup = new OptionStripSeparator()
                {
                    OptionText = "Position Protection",
                    Margin = new Padding(0, 3, 0, 6),
                    SeparatorForeColor = theme.SeparatorForeColor
                };
                
                // Stop Loss
                optionStripCheckBoxValue_2 = new OptionStripCheckBoxValue
                                                 {
                                                     NudWidth        = nudWidth,
                                                     OptionText      = "Stop Loss [point]",
                                                     Value           = new NudDto()
                                                                           {
                                                                               Minimum  = 5,
                                                                               Maximum  = 100000,
                                                                               Value    = (decimal) properties.PermanentSL
                                                                           },
                                                     OptionChecked   = properties.UsePermanentSL
                                                 };

                // Take Profit
                optionStripCheckBoxValue_3 = new OptionStripCheckBoxValue
                                                 {
                                                     NudWidth        = nudWidth,
                                                     OptionText      = "Take Profit [point]",
                                                     Value           = new NudDto()
                                                                           {
                                                                               Minimum  = 5,
                                                                               Maximum  = 100000,
                                                                               Value    = (decimal) properties.PermanentTP
                                                                           },
                                                     OptionChecked   = properties.UsePermanentTP
                                                 };

                // Break Even
                optionStripCheckBoxValue_1 = new OptionStripCheckBoxValue
                                                 {
                                                     NudWidth        = nudWidth,
                                                     OptionText      = "Break Even [point]",
                                                     Value           = new NudDto()
                                                                           {
                                                                               Minimum  = 5,
                                                                               Maximum  = 100000,
                                                                               Value    = (decimal) properties.BreakEven
                                                                           },
                                                     OptionChecked   = properties.UseBreakEven
                                                 };
                #endregion

                #region martingaleGroup
                var martingaleGroup = new OptionStripSeparator()
                                          {
                                              OptionText = "Martingale",
                                              Margin = new Padding(0, 3, 0, 6),
                                              SeparatorForeColor = theme.SeparatorForeColor
                                          };
                
                // Martingale
                optionStripCheckBoxValue_0 = new OptionStripCheckBoxValue
                                                 {
                                                     NudWidth = nudWidth,
                                                     OptionText = "Martingale multiplier",
                                                     Value = new NudDto()
                                                                 {
                                                                     Minimum = 0.01M,
                                                                     Maximum = 10,
                                                                     Value = (decimal) properties.MartingaleMultiplier,
                                                                     DecimalPlaces = 2,
                                                                     Increment = 0.01M
                                                                 },
                                                     OptionChecked = properties.UseMartingale
                                                 };
                #endregion

                // Rows appear in the order they are added, which groups each set of options under
                // its heading.
                ClearControls();
                AddControl(entryFroup);
                AddControl(optionStripComboBox_2);
                AddControl(optionStripValue_0);
                AddControl(optionStripValue_1);
                AddControl(additionalSignalsEntry);
                AddControl(optionStripComboBox_1);
                AddControl(optionStripValue_2);
                AddControl(optionStripComboBox_0);
                AddControl(optionStripValue_3);
                AddControl(protectionGroup);
                AddControl(optionStripCheckBoxValue_2);
                AddControl(optionStripCheckBoxValue_3);
                AddControl(optionStripCheckBoxValue_1);
                AddControl(martingaleGroup);
                AddControl(optionStripCheckBoxValue_0);

                // Layout and width are set only after every row is in the panel, so all rows share
                // the same sizing.
                SetControls();
                SetControlsWidth();

                // Set colors and event handlers
                var tabIndex = 10;
                foreach (var control in FlowPanelControls.OfType<Control>().Where(control => !(control is GroupSeparator)))
                {
                    control.TabIndex  = tabIndex++;
                    control.ForeColor = theme.DialogFore;
                    control.BackColor = theme.DialogBack;
                }

                foreach (var option in FlowPanelControls.OfType<IOptionStrip>())
                {
                    // Handlers are attached to new controls each time, since the rows are rebuilt
                    // on every call; any change in any row raises the single OptionChanged event.
                    option.OptionChanged += delegate { OnOptionChanged(); };
                    // Labels are translated here, after the getter's combo texts have been fixed,
                    // so only the labels change and not the enum names in the lists.
                    option.OptionText = itranslationManager_0.T("Interface", option.OptionText);
                }

                // Group headings are translated separately because they are not option rows.
                foreach (var group in FlowPanelControls.OfType<OptionStripSeparator>())
                    group.OptionText = itranslationManager_0.T("Interface", group.OptionText);
            }
            catch (Exception ex)
            {
                // The inputs are logged with the error, then the exception is passed on to the
                // caller.
                ExceptionManager.Publish(ex, this, properties, isReversingLocked);
                throw;
            }
        }

        /// <summary>
        /// Occurs when an option value is changed.
        /// </summary>
        public event EventHandler<EventArgs> OptionChanged;

        /// <summary>
        /// Raises the <see cref="OptionChanged"/> event.
        /// </summary>
        protected virtual void OnOptionChanged()
        {
            // Taking a local copy first means a listener removed from another thread between the
            // check and the call cannot cause a null call.
            EventHandler<EventArgs> handler = OptionChanged;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Sets the color theme.
        /// </summary>
        private void UpdateTheme()
        {
            // Header and footer buttons take the header and footer colours so they blend into
            // those bars.
            var theme = ithemeManager_0.Theme;

            // Form
            BackColor            = theme.DialogBack;
            ForeColor            = theme.DialogFore;
            HeaderBackColor      = theme.DialogHeaderBack;
            HeaderForeColor      = theme.DialogHeaderFore;
            BorderColor          = theme.DialogBorder;
            FooterBackColor      = theme.DialogFooterBack;

            btnClose.BackColor   = HeaderBackColor;
            btnReset.BackColor   = FooterBackColor;
            // The scrolling area takes the dialog background so empty space below the rows matches
            // the form.
            ScrollFlowPanelBackColor = BackColor;
        }

        #region IStrategyPropertiesDialog Members

        /// <summary>
        /// Explicit interface members forward to the control's own Visible and Parent, logging any
        /// error before rethrowing it.
        /// </summary>
        bool IStrategyPropertiesDialog.Visible
        {
            get
            {
                try
                {
                    return Visible;
                }
                catch (Exception ex)
                {
                    ExceptionManager.Publish(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    Visible = value;
                }
                catch (Exception ex)
                {
                    ExceptionManager.Publish(ex, this, value);
                    throw;
                }
            }
        }

        Control IStrategyPropertiesDialog.Parent
        {
            get
            {
                try
                {
                    return Parent;
                }
                catch (Exception ex)
                {
                    ExceptionManager.Publish(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    Parent = value;
                }
                catch (Exception ex)
                {
                    ExceptionManager.Publish(ex, this, value);
                    throw;
                }
            }
        }
        #endregion
    }
}
