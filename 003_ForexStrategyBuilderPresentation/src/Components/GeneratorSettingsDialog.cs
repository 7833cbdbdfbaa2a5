/*
 * Builds and reads back a themed, translated settings panel for the strategy generator. The
 * constructor sets the colours and creates the acceptance-criteria link once; SetSettings then
 * recreates every other strip from a GeneratorSettings value and adds them, with the link, to the
 * base panel in display order. It also assigns tab order and colours, translates labels and wires
 * change events. SortingMethodNames must be set before SetSettings because it fills the sorting
 * combo, and the Settings property reads the strips that SetSettings created.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Forms;
using ForexStrategyBuilder.Presentation.Controls;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Presentation.Interfaces;
using ForexStrategyBuilder.Presentation.Utilis;

namespace ForexStrategyBuilder.Presentation.Components
{
    /// <summary>
    ///     A panel with the Generator settings.
    /// </summary>
    public class GeneratorSettingsDialog : OptionsPanel, IGeneratorSettingsDialog
    {
        private readonly IThemeManager themeManager;
        private readonly ITranslationManager translationManager;
        /// <summary>
        /// These strip fields stay null until SetSettings runs, and each call replaces them with
        /// new instances.
        /// </summary>
        private OptionStripValue parallelThreads;
        private OptionStripCheckBox defaultNumericValues;
        private OptionStripCheckBox normalization;
        private OptionStripCheckBox optimization;
        private OptionStripComboBox sortingMethod;
        private OptionStripCheckBox acceptanceCriteria;
        private OptionStripCheckBox generatorDataBase;
        private OptionStripValue workingTime;
        /// <summary>
        /// Created once in the constructor and added again on every SetSettings call, so its click
        /// handler is attached only once.
        /// </summary>
        private LinkLabel acceptanceCriteriaLink;
        /// <summary>
        /// Supplies the sorting combo's items; the stored SortingMethodIndex selects among them by
        /// position.
        /// </summary>
        private IEnumerable<string> sortingMethodNames;

        /// <summary>
        /// Rejects null dependencies, then sets the translated header, the theme colours and the
        /// reusable acceptance-criteria link.
        /// </summary>
        public GeneratorSettingsDialog(IThemeManager themeManager, ITranslationManager translationManager)
        {
            if (themeManager == null)
            {
                throw new ArgumentNullException("themeManager");
            }

            if (translationManager == null)
            {
                throw new ArgumentNullException("translationManager");
            }

            this.themeManager = themeManager;
            this.translationManager = translationManager;

            HeaderText = translationManager.T("Interface", "Generator Settings");
            SetColors();
            // The link is built here rather than in SetSettings, so the same instance and its
            // single click subscription last through every rebuild.
            CreateAcceptanceCriteriaLink();
        }

        /// <summary>
        ///     Occurs when an option is changed.
        /// </summary>
        public event EventHandler<EventArgs> OptionChanged;

        /// <summary>
        ///     Occurs when the Navigate to Acceptance Criteria requested.
        /// </summary>
        public event EventHandler<EventArgs> NavigateAcceptanceCriteriaClicked;

        /// <summary>
        ///     Sets the Generator settings.
        /// </summary>
        /// <param name="settings">Generator settings.</param>
        public void SetSettings(GeneratorSettings settings)
        {
            var theme = themeManager.Theme;
            sortingMethod = new OptionStripComboBox()
            {
                OptionText = "Search best",
                ComboBoxWidth = 190
            };
            sortingMethod.ItemsClear();
            // The items come from SortingMethodNames and the stored index selects one, so index 2
            // picks the third name. The index keeps its meaning only if the names stay in the
            // order they had when it was saved.
            sortingMethod.ItemsAddRange(SortingMethodNames);
            sortingMethod.SelectedIndex = settings.SortingMethodIndex;
            // Working time accepts 1 to 10000 minutes.
            workingTime = new OptionStripValue()
            {
                OptionText = "Working time in minutes",
                Value = new Entities.NudDto()
                {
                    Minimum = decimal.One,
                    Maximum = 10000,
                    Value = settings.WorkingTime
                }
            };
            var optionStripSeparator1 = new OptionStripSeparator()
            {
                OptionText = "Acceptance Criteria",
                Margin = new System.Windows.Forms.Padding(0, 3, 0, 6),
                SeparatorForeColor = theme.SeparatorForeColor
            };
            acceptanceCriteria = new OptionStripCheckBox()
            {
                OptionText = "Strategy fulfils Acceptance Criteria",
                OptionChecked = settings.UseAcceptanceCriteria
            };
            var optionStripSeparator2 = new OptionStripSeparator()
            {
                OptionText = "Additional Settings",
                Margin = new System.Windows.Forms.Padding(0, 3, 0, 6),
                SeparatorForeColor = theme.SeparatorForeColor
            };
            defaultNumericValues = new OptionStripCheckBox()
            {
                OptionText = "Use default numeric values",
                OptionChecked = settings.IsDefaultNumericValues
            };
            // The thread count is limited to 1 through 64.
            parallelThreads = new OptionStripValue()
            {
                OptionText = "Number of parallel threads",
                Value = new Entities.NudDto()
                {
                    Minimum = decimal.One,
                    Maximum = 64,
                    Value = settings.ParallelThreads
                }
            };
            generatorDataBase = new OptionStripCheckBox()
            {
                OptionText = "Use AI history learning",
                OptionChecked = settings.UseGeneratorDataBase
            };
            optimization = new OptionStripCheckBox()
            {
                OptionText = "Optimize strategy",
                OptionChecked = settings.IsOptimization
            };
            normalization = new OptionStripCheckBox()
            {
                OptionText = "Normalize strategy",
                OptionChecked = settings.IsNormalization
            };
            // Existing controls are cleared first. The add order here is both the on-screen order
            // and the tab order assigned below, with the link placed right after the
            // acceptance-criteria check box.
            ClearControls();
            AddControl(sortingMethod);
            AddControl(workingTime);
            AddControl(optionStripSeparator1);
            AddControl(acceptanceCriteria);
            AddControl(acceptanceCriteriaLink);
            AddControl(optionStripSeparator2);
            AddControl(defaultNumericValues);
            AddControl(generatorDataBase);
            AddControl(optimization);
            AddControl(normalization);
            AddControl(parallelThreads);
            SetControls();
            SetControlsWidth();
            // No control is skipped here, so separators and the link also get tab indices and
            // dialog colours. Indices start at 10 and rise by one in flow order: the sorting combo
            // gets 10, working time 11 and the first separator 12.
            var tabIndex = 10;
            foreach (var control in FlowPanelControls.OfType<System.Windows.Forms.Control>())
            {
                control.TabIndex = tabIndex++;
                control.ForeColor = theme.DialogFore;
                control.BackColor = theme.DialogBack;
            }

            // Each option strip gets the change relay and has its English label replaced by its
            // translation, looked up with that label as the key under the Interface group.
            foreach (var optionStrip in FlowPanelControls.OfType<IOptionStrip>())
            {
                optionStrip.OptionChanged += OptionStrip_OptionChanged;
                optionStrip.OptionText = translationManager.T("Interface", optionStrip.OptionText);
            }

            foreach (var optionStripSeparator in FlowPanelControls.OfType<OptionStripSeparator>())
            {
                // Separator captions are translated in a separate pass, keyed the same way.
                optionStripSeparator.OptionText =
                    translationManager.T("Interface", optionStripSeparator.OptionText);
            }
        }

        /// <summary>
        ///     Gets or sets sorting method names.
        /// </summary>
        public IEnumerable<string> SortingMethodNames
        {
            get
            {
                return sortingMethodNames;
            }
            set
            {
                sortingMethodNames = value;
            }
        }

        /// <summary>
        ///     Gets the Generator settings.
        /// </summary>
        public GeneratorSettings Settings
        {
            // Builds a new GeneratorSettings on every read from the live strips; the numeric
            // values are truncated from decimal to int.
            get
            {
                return new GeneratorSettings()
                {
                    SortingMethodIndex = sortingMethod.SelectedIndex,
                    WorkingTime = (int)workingTime.Value.Value,
                    ParallelThreads = (int)parallelThreads.Value.Value,
                    IsOptimization = optimization.OptionChecked,
                    IsNormalization = normalization.OptionChecked,
                    IsDefaultNumericValues = defaultNumericValues.OptionChecked,
                    UseAcceptanceCriteria = acceptanceCriteria.OptionChecked,
                    UseGeneratorDataBase = generatorDataBase.OptionChecked
                };
            }
        }

        /// <summary>
        /// Sets the link's caption and margin and subscribes its click handler, all once, since the
        /// constructor is the only caller.
        /// </summary>
        private void CreateAcceptanceCriteriaLink()
        {
            acceptanceCriteriaLink = new LinkLabel()
            {
                Text = "Acceptance Criteria in Control Panel",
                Margin = new System.Windows.Forms.Padding(0, 3, 0, 6)
            };
            acceptanceCriteriaLink.LinkClicked += AcceptanceCriteriaLink_LinkClicked;
        }

        /// <summary>
        ///     Raises the NavigateAcceptanceCriteriaClicked event.
        /// </summary>
        protected virtual void OnNavigateAcceptanceCriteriaClicked()
        {
            // The handler list is copied to a local before the null check, so a concurrent
            // unsubscribe cannot turn the call into a null reference.
            var generatorNavigateAcceptanceCriteriaClicked = NavigateAcceptanceCriteriaClicked;
            if (generatorNavigateAcceptanceCriteriaClicked != null)
            {
                generatorNavigateAcceptanceCriteriaClicked(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// A click on the link raises the navigation request; the link-click arguments are not
        /// forwarded.
        /// </summary>
        private void AcceptanceCriteriaLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            OnNavigateAcceptanceCriteriaClicked();
        }

        /// <summary>
        ///     Raises the OptionChanged event.
        /// </summary>
        protected virtual void OnOptionChanged()
        {
            // Uses the same local copy of the handler list as the navigation event before raising
            // it.
            var generatorOptionChanged = OptionChanged;
            if (generatorOptionChanged != null)
            {
                generatorOptionChanged(this, EventArgs.Empty);
            }
        }

        private void OptionStrip_OptionChanged(object sender, EventArgs e)
        {
            OnOptionChanged();
        }

        /// <summary>
        /// Applies theme colours to the panel frame, with the close button matching the header
        /// colour and the reset button matching the footer colour.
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
        /// These explicit interface members forward to the control's own Visible and Parent, so
        /// code that holds only the interface can show, hide and re-parent the panel.
        /// </summary>
        bool IGeneratorSettingsDialog.Visible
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

        System.Windows.Forms.Control IGeneratorSettingsDialog.Parent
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
