/*
 * Shows a strategy's entry-amount, signal-handling, protection and martingale settings as a column
 * of option strips, and reads them back as a new StrategyProperties object. SetStrategyProperties
 * builds every strip from the given values, replaces whatever the panel held before, applies theme
 * colours and translated labels, and forwards each strip's change notification through
 * OptionChanged. The StrategyProperties getter reads the strip fields created by that call, so
 * SetStrategyProperties must run before the getter is used. The theme and translation managers are
 * required at construction, where the header text and panel colours are set once. The explicit
 * interface members expose the base Visible and Parent, publishing any exception before rethrowing
 * it.
 */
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
    public class StrategyPropertiesDialog : OptionsPanel, IStrategyPropertiesDialog
    {
        #region Control elements
        /// <summary>
        /// Each strip field stays null until SetStrategyProperties runs, and every call replaces it
        /// with a new instance. The StrategyProperties getter reads these fields directly.
        /// </summary>
        private OptionStripValue         entryLotsStrip;
        private OptionStripCheckBoxValue martingaleStrip;
        private OptionStripValue         maxOpenLotsStrip;
        private OptionStripComboBox      oppositeSignalActionStrip;
        private OptionStripCheckBoxValue breakEvenStrip;
        private OptionStripCheckBoxValue permanentStopLossStrip;
        private OptionStripCheckBoxValue permanentTakeProfitStrip;
        private OptionStripComboBox      sameSignalActionStrip;
        private OptionStripComboBox      entryAmountUnitStrip;
        private OptionStripValue         addingLotsStrip;
        private OptionStripValue         reducingLotsStrip;
        #endregion
        
        /// <summary>
        /// The theme is read here by UpdateTheme and again on each SetStrategyProperties call, so
        /// the separators and strips pick up the theme current at build time.
        /// </summary>
        private readonly ForexStrategyBuilder.Infrastructure.Interfaces.IThemeManager         themeManager;
        private readonly ForexStrategyBuilder.Infrastructure.Interfaces.ITranslationManager   translationManager;

        /// <summary>
        /// Constructor
        /// </summary>
        public StrategyPropertiesDialog(
            ForexStrategyBuilder.Infrastructure.Interfaces.IThemeManager themeManager,
            ForexStrategyBuilder.Infrastructure.Interfaces.ITranslationManager translationManager)
        {
            // Both managers are dereferenced later without checks, so a null is rejected here
            // instead of failing later during theming or translation.
            if (themeManager == null)
                throw new ArgumentNullException("themeManager");

            if (translationManager == null)
                throw new ArgumentNullException("translationManager");

            this.themeManager = themeManager;
            this.translationManager = translationManager;

            // The header is translated once here. Strip labels are translated later, each time the
            // strips are rebuilt.
            HeaderText = translationManager.T("Interface", "Strategy Properties");
            // UpdateTheme reads the themeManager field, so it has to come after the assignments
            // above.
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
                    // Builds a fresh object on every read. Numeric boxes hold decimals, so point
                    // values are cast to int, which truncates toward zero, and lot values are cast
                    // to double. The two combo boxes are mapped back by parsing their item text as
                    // enum names, which works because the items were filled with those names.
                    // UseAccountPercentEntry is true only for index 1, the "Percent" item. Values
                    // of unchecked strips are still copied; only the Use flags carry the checkbox
                    // state. Both protection types are always set to Absolute, whatever the input
                    // held.
                    return new ForexStrategyBuilder.Infrastructure.Entities.StrategyProperties
                                           {
                                               AddingLots             = (double)  addingLotsStrip.Value.Value,
                                               BreakEven              = (int)     breakEvenStrip.Value.Value,
                                               MartingaleMultiplier   = (double)  martingaleStrip.Value.Value,
                                               EntryLots              = (double)  entryLotsStrip.Value.Value,
                                               MaxOpenLots            = (double)  maxOpenLotsStrip.Value.Value,
                                               OppSignalAction        = (ForexStrategyBuilder.Infrastructure.Enums.OppositeDirSignalAction)     Enum.Parse(typeof (ForexStrategyBuilder.Infrastructure.Enums.OppositeDirSignalAction), oppositeSignalActionStrip.SelectedItem.ToString()),
                                               PermanentSL            = (int)     permanentStopLossStrip.Value.Value,
                                               PermanentSLType        = ForexStrategyBuilder.Infrastructure.Enums.PermanentProtectionType.Absolute,
                                               PermanentTP            = (int)     permanentTakeProfitStrip.Value.Value,
                                               PermanentTPType        = ForexStrategyBuilder.Infrastructure.Enums.PermanentProtectionType.Absolute,
                                               ReducingLots           = (double)  reducingLotsStrip.Value.Value,
                                               SameSignalAction       = (ForexStrategyBuilder.Infrastructure.Enums.SameDirSignalAction)         Enum.Parse(typeof (ForexStrategyBuilder.Infrastructure.Enums.SameDirSignalAction), sameSignalActionStrip.SelectedItem.ToString()),
                                               UseAccountPercentEntry = (entryAmountUnitStrip.SelectedIndex == 1),
                                               UseBreakEven           = breakEvenStrip.OptionChecked,
                                               UseMartingale          = martingaleStrip.OptionChecked,
                                               UsePermanentSL         = permanentStopLossStrip.OptionChecked,
                                               UsePermanentTP         = permanentTakeProfitStrip.OptionChecked
                                           };
                }
                catch (Exception ex)
                {
                    // The dialog is passed along as context for the published error. The bare
                    // throw rethrows the same exception with its original stack trace.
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
            try
            {
                // The theme is read once and reused for all separators and strip colours built in
                // this call.
                var theme = themeManager.Theme;
                // This single width is used for every combo box and numeric box, so the value
                // columns line up.
                var nudWidth = DpiHelper.FixWidth(90);
                
                #region entryFroup
                // Labels here are in English and serve as translation keys; they are replaced with
                // translated text at the end of this method.
                var entryFroup = new OptionStripSeparator()
                                          {
                                              OptionText = "Entry Amount and Maximum Lots",
                                              Margin = new Padding(0, 3, 0, 6),
                                              SeparatorForeColor = theme.SeparatorForeColor
                                          };
                // Unit for trading amount
                entryAmountUnitStrip = new OptionStripComboBox
                                            {
                                                OptionText     = "Unit for trading amount",
                                                ComboBoxWidth  = nudWidth
                                            };
                // Clearing before filling keeps the list at exactly two items.
                entryAmountUnitStrip.ItemsClear();
                // Item order matters: index 0 means lots and index 1 means percent, and the getter
                // relies on that.
                entryAmountUnitStrip.ItemsAddRange(new[] { "Lot", "Percent" });
                // Maps the flag to the list position, for example true selects index 1, "Percent".
                entryAmountUnitStrip.SelectedIndex = properties.UseAccountPercentEntry ? 1 : 0;

                // Position Size
                entryLotsStrip = new OptionStripValue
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
                maxOpenLotsStrip = new OptionStripValue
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
                // Starts the group for what happens when a further signal arrives while a position
                // is open.
                var additionalSignalsEntry = new OptionStripSeparator()
                                          {
                                              OptionText = "Additional Entry Signals",
                                              Margin = new Padding(0, 3, 0, 6),
                                              SeparatorForeColor = theme.SeparatorForeColor
                                          };
                
                // Next same direction signal
                sameSignalActionStrip = new OptionStripComboBox
                                            {
                                                OptionText = "Next same direction signal",
                                                ComboBoxWidth = nudWidth
                                            };
                // The list is filled from enum names so that the getter can Enum.Parse the
                // selected text back.
                sameSignalActionStrip.ItemsClear();
                sameSignalActionStrip.ItemsAddRange(new[]
                                                               {
                                                                   ForexStrategyBuilder.Infrastructure.Enums.SameDirSignalAction.DoNothing.ToString(),
                                                                   ForexStrategyBuilder.Infrastructure.Enums.SameDirSignalAction.AddLots.ToString(),
                                                                   ForexStrategyBuilder.Infrastructure.Enums.SameDirSignalAction.AddLotsIfProfitOnly.ToString(),
                                                                   ForexStrategyBuilder.Infrastructure.Enums.SameDirSignalAction.AddLotsIfLossOnly.ToString()
                                                               });
                // Selection is by the enum's numeric value used as a list position, while the
                // getter reads back by name. The two agree only while the items above are listed
                // in the enum's numeric order.
                sameSignalActionStrip.SelectedIndex = (int) properties.SameSignalAction;

                // Lots on adding
                addingLotsStrip = new OptionStripValue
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
                oppositeSignalActionStrip = new OptionStripComboBox
                                            {
                                                OptionText     = "Next opposite direction signal",
                                                ComboBoxWidth  = nudWidth
                                            };
                oppositeSignalActionStrip.ItemsClear();
                // Filled from enum names in the same way, so the getter can parse the selected
                // text back.
                oppositeSignalActionStrip.ItemsAddRange(new[]
                                                       {
                                                           ForexStrategyBuilder.Infrastructure.Enums.OppositeDirSignalAction.DoNothing.ToString(),
                                                           ForexStrategyBuilder.Infrastructure.Enums.OppositeDirSignalAction.Close.ToString(),
                                                           ForexStrategyBuilder.Infrastructure.Enums.OppositeDirSignalAction.Reduce.ToString(),
                                                           ForexStrategyBuilder.Infrastructure.Enums.OppositeDirSignalAction.Reverse.ToString()
                                                       });
                // This uses the same position-by-numeric-value mapping as the same-direction combo
                // above.
                oppositeSignalActionStrip.SelectedIndex = (int) properties.OppSignalAction;
                // When reversing is locked, the user cannot change this choice. The getter still
                // reads its selected item, so the value passed in is returned unchanged.
                oppositeSignalActionStrip.Enabled = !isReversingLocked;

                // Lots on closing / Reducing
                reducingLotsStrip = new OptionStripValue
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
                // Starts the group of permanent protection levels, which are measured in points.
                var protectionGroup = new OptionStripSeparator()
                {
                    OptionText = "Position Protection",
                    Margin = new Padding(0, 3, 0, 6),
                    SeparatorForeColor = theme.SeparatorForeColor
                };
                
                // Stop Loss
                permanentStopLossStrip = new OptionStripCheckBoxValue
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
                permanentTakeProfitStrip = new OptionStripCheckBoxValue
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
                breakEvenStrip = new OptionStripCheckBoxValue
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
                // Starts the group for the martingale multiplier.
                var martingaleGroup = new OptionStripSeparator()
                                          {
                                              OptionText = "Martingale",
                                              Margin = new Padding(0, 3, 0, 6),
                                              SeparatorForeColor = theme.SeparatorForeColor
                                          };
                
                // Martingale
                martingaleStrip = new OptionStripCheckBoxValue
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

                // Removes the strips from any earlier call, so that rebuilding does not stack
                // duplicates. The AddControl order below sets the on-screen order, with each
                // separator placed before its group.
                ClearControls();
                AddControl(entryFroup);
                AddControl(entryAmountUnitStrip);
                AddControl(entryLotsStrip);
                AddControl(maxOpenLotsStrip);
                AddControl(additionalSignalsEntry);
                AddControl(sameSignalActionStrip);
                AddControl(addingLotsStrip);
                AddControl(oppositeSignalActionStrip);
                AddControl(reducingLotsStrip);
                AddControl(protectionGroup);
                AddControl(permanentStopLossStrip);
                AddControl(permanentTakeProfitStrip);
                AddControl(breakEvenStrip);
                AddControl(martingaleGroup);
                AddControl(martingaleStrip);

                // Runs only after every control is added, so that all of them are included.
                SetControls();
                SetControlsWidth();

                // Set colors and event handlers
                var tabIndex = 10;
                // Tab order follows the flow order and starts at 10. Controls that are
                // GroupSeparator instances get no tab index or recolouring here; the others take
                // the dialog's fore and back colours.
                foreach (var control in FlowPanelControls.OfType<Control>().Where(control => !(control is GroupSeparator)))
                {
                    control.TabIndex  = tabIndex++;
                    control.ForeColor = theme.DialogFore;
                    control.BackColor = theme.DialogBack;
                }

                foreach (var option in FlowPanelControls.OfType<IOptionStrip>())
                {
                    // The anonymous handler drops the strip's own arguments and raises
                    // OptionChanged with the dialog as sender. Subscriptions made on earlier calls
                    // stay attached to the discarded strips.
                    option.OptionChanged += delegate { OnOptionChanged(); };
                    // The English label set above is used as the lookup key in the "Interface"
                    // section and is overwritten with the result.
                    option.OptionText = translationManager.T("Interface", option.OptionText);
                }

                // Separator headings are translated with the same section and English keys as the
                // strips.
                foreach (var group in FlowPanelControls.OfType<OptionStripSeparator>())
                    group.OptionText = translationManager.T("Interface", group.OptionText);
            }
            catch (Exception ex)
            {
                // The input properties and lock flag are published along with the exception, to
                // give the failing build its context, before it is rethrown.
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
            // Copying the delegate to a local keeps the null check and the call on the same
            // instance, even if the last subscriber detaches between them.
            EventHandler<EventArgs> handler = OptionChanged;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Sets the color theme.
        /// </summary>
        private void UpdateTheme()
        {
            // Called from the constructor. It colours the panel frame, while the strips are
            // coloured when SetStrategyProperties builds them.
            var theme = themeManager.Theme;

            // Form
            BackColor            = theme.DialogBack;
            // The panel's foreground matches the strips' DialogFore, which they receive on each
            // rebuild.
            ForeColor            = theme.DialogFore;
            HeaderBackColor      = theme.DialogHeaderBack;
            HeaderForeColor      = theme.DialogHeaderFore;
            BorderColor          = theme.DialogBorder;
            FooterBackColor      = theme.DialogFooterBack;

            // These lines read the header and footer colours set just above, so they must come
            // after those assignments. The close button blends with the header and the reset
            // button with the footer.
            btnClose.BackColor   = HeaderBackColor;
            btnReset.BackColor   = FooterBackColor;
            // Keeps the scroll area from showing a different colour behind the strips.
            ScrollFlowPanelBackColor = BackColor;
        }

        #region IStrategyPropertiesDialog Members

        /// <summary>
        /// The explicit implementation forwards to the inherited Control property, so it is
        /// reachable only through the interface. Exceptions are published with the dialog as
        /// context and then rethrown.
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
                    // The new visibility is included when a failure is published.
                    Visible = value;
                }
                catch (Exception ex)
                {
                    ExceptionManager.Publish(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Like Visible, this forwards to the inherited Control.Parent and publishes then rethrows
        /// any failure.
        /// </summary>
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
                    // The parent being assigned is included in the published context if the
                    // assignment throws.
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
