/*
 * Builds and reads back a themed, translated options panel for the strategy generator. SetOptions
 * creates every option strip from a GeneratorOptions value, adds them to the base panel in display
 * order, assigns tab order and colours, translates labels and subscribes to each strip's change
 * event. The Options property then builds a fresh GeneratorOptions from the current strip values,
 * so SetOptions must run first or the strip fields are still null. A change in any strip is
 * relayed outward through the single OptionChanged event.
 */
using System;
using System.Linq;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Presentation.Controls;
using ForexStrategyBuilder.Presentation.Interfaces;
using ForexStrategyBuilder.Presentation.Utilis;

namespace ForexStrategyBuilder.Presentation.Components
{
    /// <summary>
    ///     A panel with the Generator options.
    /// </summary>
    public class GeneratorOptionsDialog : OptionsPanel, IGeneratorOptionsDialog
    {
        /// <summary>
        /// Supplies the theme, read once in the constructor for the panel frame and again on each
        /// SetOptions call for the strips and separators.
        /// </summary>
        private readonly IThemeManager themeManager;
        private readonly ITranslationManager translationManager;
        /// <summary>
        /// Provides the upper bounds of the two slot-count fields, so those limits follow the
        /// settings rather than a fixed number.
        /// </summary>
        private readonly ISettings settings;
        /// <summary>
        /// These strip fields stay null until SetOptions creates them; each SetOptions call
        /// replaces them with new instances, and the Options getter reads whichever instances are
        /// current.
        /// </summary>
        private OptionStripMinMax breakEvenRange;
        private OptionStripComboBox breakEvenUsage;
        private OptionStripValue maxClosingSlots;
        private OptionStripValue maxOpeningSlots;
        private OptionStripCheckBox oppositeDirSignal;
        private OptionStripCheckBox sameDirSignal;
        private OptionStripMinMax stopLossRange;
        private OptionStripComboBox stopLossUsage;
        private OptionStripMinMax takeProfitRange;
        private OptionStripComboBox takeProfitUsage;

        /// <summary>
        /// Rejects null dependencies up front, then sets the translated header and theme colours;
        /// the option strips are not created here but in SetOptions.
        /// </summary>
        public GeneratorOptionsDialog(IThemeManager themeManager, ITranslationManager translationManager, ISettings settings)
        {
            if (themeManager == null)
            {
                throw new ArgumentNullException("themeManager");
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
            this.translationManager = translationManager;
            this.settings = settings;

            HeaderText = translationManager.T("Interface", "Common Options");
            SetColors();
        }

        /// <summary>
        ///     Sets the Generator options.
        /// </summary>
        /// <param name="options">Generator options.</param>
        public void SetOptions(GeneratorOptions options)
        {
            var theme = themeManager.Theme;
            // One width is computed once and shared by the three usage combo boxes and the three
            // min/max ranges, so their input fields line up in one column.
            var nudWidth = DpiHelper.FixWidth(105);
            var optionStripSeparator1 = new OptionStripSeparator()
            {
                OptionText = "Generate Additional Entry Signals",
                Margin = new System.Windows.Forms.Padding(0, 3, 0, 6),
                SeparatorForeColor = theme.SeparatorForeColor
            };
            sameDirSignal = new OptionStripCheckBox()
            {
                OptionText = "Same direction signal",
                OptionChecked = options.GenerateSameDirSignal
            };
            oppositeDirSignal = new OptionStripCheckBox()
            {
                OptionText = "Opposite direction signal",
                OptionChecked = options.GenerateOppositeDirSignal
            };
            var optionStripSeparator2 = new OptionStripSeparator()
            {
                OptionText = "Generate Position Protection",
                Margin = new System.Windows.Forms.Padding(0, 3, 0, 6),
                SeparatorForeColor = theme.SeparatorForeColor
            };
            // The order of the usage items matters: SelectedIndex is set from the numeric value of
            // the usage enum and the Options getter casts the index back, so "Keep original" at
            // index 0 round-trips only if enum value 0 means the same thing. All three usage lists
            // must keep this same order.
            stopLossUsage = new OptionStripComboBox()
            {
                OptionText = "Stop Loss usage"
            };
            stopLossUsage.ItemsAddRange(new[]
            {
                "Keep original",
                "Always use",
                "May use",
                "Do not use"
            });
            stopLossUsage.SelectedIndex = (int)options.StopLossUsage;
            stopLossUsage.ComboBoxWidth = nudWidth;
            // Both ends of the range accept 5 to 100000; the option values are cast to decimal for
            // the numeric fields, and the Options getter casts them back to int.
            stopLossRange = new OptionStripMinMax()
            {
                NudWidth = nudWidth,
                OptionText = "Stop Loss range",
                MinValue = new Entities.NudDto()
                {
                    Minimum = new decimal(5),
                    Maximum = new decimal(100000),
                    Value = (decimal)options.MinimumStopLoss
                },
                MaxValue = new Entities.NudDto()
                {
                    Minimum = new decimal(5),
                    Maximum = new decimal(100000),
                    Value = (decimal)options.MaximumStopLoss
                }
            };
            takeProfitUsage = new OptionStripComboBox()
            {
                OptionText = "Take Profit usage"
            };
            takeProfitUsage.ItemsAddRange(new[]
            {
                "Keep original",
                "Always use",
                "May use",
                "Do not use"
            });
            takeProfitUsage.SelectedIndex = (int)options.TakeProfitUsage;
            takeProfitUsage.ComboBoxWidth = nudWidth;
            takeProfitRange = new OptionStripMinMax()
            {
                NudWidth = nudWidth,
                OptionText = "Take Profit range",
                MinValue = new Entities.NudDto()
                {
                    Minimum = new decimal(5),
                    Maximum = new decimal(100000),
                    Value = (decimal)options.MinimumTakeProfit
                },
                MaxValue = new Entities.NudDto()
                {
                    Minimum = new decimal(5),
                    Maximum = new decimal(100000),
                    Value = (decimal)options.MaximumTakeProfit
                }
            };
            breakEvenUsage = new OptionStripComboBox()
            {
                OptionText = "Break Even usage"
            };
            breakEvenUsage.ItemsAddRange(new[]
            {
                "Keep original",
                "Always use",
                "May use",
                "Do not use"
            });
            breakEvenUsage.SelectedIndex = (int)options.BreakEvenUsage;
            breakEvenUsage.ComboBoxWidth = nudWidth;
            breakEvenRange = new OptionStripMinMax()
            {
                NudWidth = nudWidth,
                OptionText = "Break Even range",
                MinValue = new Entities.NudDto()
                {
                    Minimum = new decimal(5),
                    Maximum = new decimal(100000),
                    Value = (decimal)options.MinimumBreakEven
                },
                MaxValue = new Entities.NudDto()
                {
                    Minimum = new decimal(5),
                    Maximum = new decimal(100000),
                    Value = (decimal)options.MaximumBreakEven
                }
            };
            var optionStripSeparator3 = new OptionStripSeparator()
            {
                OptionText = "Maximum Count of Slots",
                Margin = new System.Windows.Forms.Padding(0, 3, 0, 6),
                SeparatorForeColor = theme.SeparatorForeColor
            };
            // Slot counts run from zero up to the limits taken from settings, so the selectable
            // maximum changes with those settings.
            maxOpeningSlots = new OptionStripValue()
            {
                OptionText = "Maximum opening logic slots",
                Value = new Entities.NudDto()
                {
                    Minimum = decimal.Zero,
                    Maximum = settings.MaxOpeningLogicSlots,
                    Value = options.MaxOpenLogicSlots
                }
            };
            maxClosingSlots = new OptionStripValue()
            {
                OptionText = "Maximum closing logic slots",
                Value = new Entities.NudDto()
                {
                    Minimum = decimal.Zero,
                    Maximum = settings.MaxClosingLogicSlots,
                    Value = options.MaxCloseLogicSlots
                }
            };
            // Existing controls are cleared before the new strips are added. The add order that
            // follows is the on-screen order and, through the loop below, also the tab order.
            ClearControls();
            AddControl(optionStripSeparator1);
            AddControl(sameDirSignal);
            AddControl(oppositeDirSignal);
            AddControl(optionStripSeparator2);
            AddControl(stopLossUsage);
            AddControl(stopLossRange);
            AddControl(takeProfitUsage);
            AddControl(takeProfitRange);
            AddControl(breakEvenUsage);
            AddControl(breakEvenRange);
            AddControl(optionStripSeparator3);
            AddControl(maxOpeningSlots);
            AddControl(maxClosingSlots);
            SetControls();
            SetControlsWidth();
            // Tab indices start at 10 and rise by one for each control in flow order that is not a
            // GroupSeparator. Only those controls take the dialog fore and back colours; skipped
            // controls keep their own.
            var tabIndex = 10;
            foreach (var control in FlowPanelControls.OfType<System.Windows.Forms.Control>())
            {
                if (control is GroupSeparator)
                {
                    continue;
                }

                control.TabIndex = tabIndex++;
                control.ForeColor = theme.DialogFore;
                control.BackColor = theme.DialogBack;
            }

            // Each option strip gets the change relay and has its English label replaced by the
            // translation found under the Interface group. Because the label text itself is the
            // lookup key, translation must come after the strips are created.
            foreach (var optionStrip in FlowPanelControls.OfType<IOptionStrip>())
            {
                optionStrip.OptionChanged += OptionStrip_OptionChanged;
                optionStrip.OptionText = translationManager.T("Interface", optionStrip.OptionText);
            }

            // Separator captions are translated in their own pass, using the same key scheme.
            foreach (var optionStripSeparator in FlowPanelControls.OfType<OptionStripSeparator>())
            {
                optionStripSeparator.OptionText =
                    translationManager.T("Interface", optionStripSeparator.OptionText);
            }
        }

        /// <summary>
        ///     Gets the Generator options.
        /// </summary>
        public GeneratorOptions Options
        {
            // Builds a new GeneratorOptions on every read from the live strip values. Numeric
            // values are cast from decimal to int, which drops any fraction, and each usage index
            // is cast back to the protection usage enum.
            get
            {
                return new GeneratorOptions()
                {
                    GenerateSameDirSignal = sameDirSignal.OptionChecked,
                    GenerateOppositeDirSignal = oppositeDirSignal.OptionChecked,
                    StopLossUsage = (GeneratorProtectionUsage)stopLossUsage.SelectedIndex,
                    MinimumStopLoss = (int)stopLossRange.MinValue.Value,
                    MaximumStopLoss = (int)stopLossRange.MaxValue.Value,
                    TakeProfitUsage = (GeneratorProtectionUsage)takeProfitUsage.SelectedIndex,
                    MinimumTakeProfit = (int)takeProfitRange.MinValue.Value,
                    MaximumTakeProfit = (int)takeProfitRange.MaxValue.Value,
                    MinimumBreakEven = (int)breakEvenRange.MinValue.Value,
                    BreakEvenUsage = (GeneratorProtectionUsage)breakEvenUsage.SelectedIndex,
                    MaximumBreakEven = (int)breakEvenRange.MaxValue.Value,
                    MaxOpenLogicSlots = (int)maxOpeningSlots.Value.Value,
                    MaxCloseLogicSlots = (int)maxClosingSlots.Value.Value
                };
            }
        }

        /// <summary>
        ///     Occurs when an option is changed.
        /// </summary>
        public event EventHandler<EventArgs> OptionChanged;

        /// <summary>
        /// Relays a change in any strip as a change of the whole panel; which strip changed is not
        /// passed on.
        /// </summary>
        private void OptionStrip_OptionChanged(object sender, EventArgs e)
        {
            OnOptionChanged();
        }

        /// <summary>
        /// Applies theme colours to the panel frame. The close button takes the header colour and
        /// the reset button the footer colour, so each matches its own bar.
        /// </summary>
        private void SetColors()
        {
            var theme = themeManager.Theme;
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

        /// <summary>
        ///     Raises the OptionChanged event.
        /// </summary>
        protected virtual void OnOptionChanged()
        {
            // The handler list is copied to a local first, so a subscriber removed between the
            // null check and the call cannot cause a null reference.
            var generatorOptionChanged = OptionChanged;
            if (generatorOptionChanged != null)
            {
                generatorOptionChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// These explicit interface members forward to the control's own Visible and Parent, so
        /// callers that hold only the interface can show, hide and re-parent the panel.
        /// </summary>
        bool IGeneratorOptionsDialog.Visible
        {
            get
            {
                return Visible;
            }
            set
            {
                Visible = value;
            }
        }

        System.Windows.Forms.Control IGeneratorOptionsDialog.Parent
        {
            get
            {
                return Parent;
            }
            set
            {
                Parent = value;
            }
        }
    }
}
