/*
 * Builds a themed, translated options panel for optimizer settings and moves an OptimizerSettings
 * value into and out of it. The constructor checks its two managers, applies the theme colors and
 * creates the acceptance-criteria link once. SetSettings then rebuilds the option strips from a
 * settings object, lays them into the flow panel and hooks each strip's change notification. A
 * change in any hooked strip is raised again as OptionChanged, and a click on the link raises
 * NavigateAcceptanceCriteriaClicked, so the owner can react without reaching into the controls.
 * Reading Settings copies the current control states into a new object, so SetSettings must have
 * run first.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Presentation.Controls;
using ForexStrategyBuilder.Presentation.Interfaces;

#endregion

namespace ForexStrategyBuilder.Presentation.Components
{
    public class OptimizerSettingsDialog : OptionsPanel, Interfaces.IOptimizerSettingsDialog
    {
        #region Fields

        /// <summary>
        /// The strip fields are replaced with new instances on every SetSettings call and are read
        /// back by Settings; they stay null until the first call.
        /// </summary>
        private OptionStripCheckBox strip_cb_FullOptimization;
        /// <summary>
        /// Created once in the constructor and added to the flow panel again on each SetSettings
        /// call.
        /// </summary>
        private LinkLabel llAcceptanceCriteria;
        private OptionStripCheckBox strip_cb_PushStrategyToCollection;
        private OptionStripComboBox strip_cb_SortingMethod;
        private OptionStripCheckBox strip_cb_UseAcceptanceCriteria;
        
        private readonly IThemeManager iThemeManager;
        private readonly ITranslationManager iTranslationManager;

        #endregion Fields


        /// <summary>
        /// Both managers are required, and the constructor throws ArgumentNullException for either
        /// one if it is null; the theme is read again in SetSettings.
        /// </summary>
        public OptimizerSettingsDialog(IThemeManager themeManager, ITranslationManager translationManager)
        {
            if (themeManager == null)
                throw new ArgumentNullException("themeManager");
            if (translationManager == null)
                throw new ArgumentNullException("translationManager");

            iThemeManager = themeManager;
            iTranslationManager = translationManager;

        	// The header text is looked up in the "Interface" section of the translations, the
        	// same section used for the strip labels.
        	HeaderText = translationManager.T("Interface", "Optimizer Settings");
            InitUI();
            // Must run before any SetSettings call, because SetSettings adds llAcceptanceCriteria
            // to the panel.
            CreateMyControls();
        }

        #region Public members

        /// <summary>
        /// Raised whenever a strip hooked in SetSettings reports a change.
        /// </summary>
        public event EventHandler<EventArgs> OptionChanged;

        /// <summary>
        /// Occurs when [navigate acceptance criteria clicked].
        /// </summary>
        public event EventHandler<EventArgs> NavigateAcceptanceCriteriaClicked;

        /// <summary>
        /// Sets the settings.
        /// </summary>
        /// <param name="settings">The settings.</param>
        public void SetSettings(OptimizerSettings settings)
        {
            var theme = iThemeManager.Theme;

            // Labels are set in English here and translated later in the IOptionStrip loop, so the
            // English text serves as the translation key.
            strip_cb_SortingMethod = new OptionStripComboBox
            {
                OptionText = "Search best",
                ComboBoxWidth = 190
            };
            strip_cb_SortingMethod.ItemsClear();
            // SortingMethodNames must be assigned before this call. The stored index then picks
            // from that list; for example, index 2 selects the third name.
            strip_cb_SortingMethod.ItemsAddRange(SortingMethodNames);
            strip_cb_SortingMethod.SelectedIndex = settings.SortingMethodIndex;

            strip_cb_FullOptimization = new OptionStripCheckBox
                {
                	OptionText = "Full optimization",
                	OptionChecked = settings.FullOptimization,
                	OptionToolTip = "When a parameter is changed, Optimizer passes all checked parameters one more time."
                }; 
            
            strip_cb_PushStrategyToCollection = new OptionStripCheckBox
                {
                    OptionText = "Save strategies to a collection",
                    OptionChecked = settings.PushStrategyToCollection
                };

            var strip_se = new OptionStripSeparator
            {
                OptionText = "Acceptance Criteria",
                Margin = new Padding(0, 3, 0, 6),
                SeparatorForeColor = theme.SeparatorForeColor
            };

            strip_cb_UseAcceptanceCriteria = new OptionStripCheckBox
            {
                OptionText = "Strategy fulfils Acceptance Criteria",
                OptionChecked = settings.UseAcceptanceCriteria
            };

            // Add to flow panel
            ClearControls();

            // The order of these calls fixes both the on-screen order and the tab order assigned
            // below.
            AddControl(strip_cb_SortingMethod);
            AddControl(strip_cb_FullOptimization);
            AddControl(strip_cb_PushStrategyToCollection);
            AddControl(strip_se);
            AddControl(strip_cb_UseAcceptanceCriteria);
            AddControl(llAcceptanceCriteria);

            SetControls();
            SetControlsWidth();

            // Tab indexes follow the order in which controls were added: the six controls here get
            // 10 through 15.
            var tabIndex = 10;
            foreach (Control control in FlowPanelControls.OfType<Control>())
            {
                control.TabIndex = tabIndex++;
                control.ForeColor = theme.DialogFore;
                control.BackColor = theme.DialogBack;
            }

            // Each control that implements IOptionStrip is hooked and has its label translated;
            // separators are translated in the following loop.
            foreach (var ioption in FlowPanelControls.OfType<IOptionStrip>())
            {
                ioption.OptionChanged += ioptionStrip_OptionChanged;
                ioption.OptionText = iTranslationManager.T("Interface", ioption.OptionText);
            }

            foreach (var iLabel in FlowPanelControls.OfType<OptionStripSeparator>())
            {
                iLabel.OptionText = iTranslationManager.T("Interface", iLabel.OptionText);
            }
        }

        /// <summary>
        /// Gets/Sets the sorting method names.
        /// </summary>
        public IEnumerable<string> SortingMethodNames { get; set; }

        /// <summary>
        /// Gets the settings.
        /// </summary>
        /// <value>The settings.</value>
        public OptimizerSettings Settings
        {
            get
            {
                // Each read builds a new object from the live controls, so later changes to the
                // returned object do not reach the dialog.
                return new OptimizerSettings
                {
                    SortingMethodIndex = strip_cb_SortingMethod.SelectedIndex,
                    FullOptimization = strip_cb_FullOptimization.OptionChecked,
                    PushStrategyToCollection = strip_cb_PushStrategyToCollection.OptionChecked,
                    UseAcceptanceCriteria = strip_cb_UseAcceptanceCriteria.OptionChecked
                };
            }
        }

        #endregion Public members

        private void CreateMyControls()
        {
            // Link label
            llAcceptanceCriteria = new LinkLabel
                {
                    Text = "Acceptance Criteria in Control Panel",
                    Margin = new Padding(0, 3, 0, 6)
                };

            llAcceptanceCriteria.LinkClicked += llAcceptanceCriteria_LinkClicked;
        }

        protected virtual void OnNavigateAcceptanceCriteriaClicked()
        {
            // Copying the delegate to a local variable before the null check keeps a handler
            // removed between the check and the call from causing a null invocation.
            var handler = NavigateAcceptanceCriteriaClicked;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        void llAcceptanceCriteria_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            OnNavigateAcceptanceCriteriaClicked();
        }

        protected virtual void OnOptionChanged()
        {
            EventHandler<EventArgs> handler = OptionChanged;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        #region UI

        /// <summary>
        /// Initializes the UI.
        /// </summary>
        private void InitUI()
        {
            // Sets the colors
            var theme = iThemeManager.Theme;
            // Dialog colors come from the current theme once, at construction, and SetSettings
            // reapplies the body colors to each strip.
            BackColor = theme.DialogBack;
            ForeColor = theme.DialogFore;
            HeaderBackColor = theme.DialogHeaderBack;
            HeaderForeColor = theme.DialogHeaderFore;
            BorderColor = theme.DialogBorder;
            FooterBackColor = theme.DialogFooterBack;
            
            // The close button sits in the header and the reset button in the footer, so each one
            // takes that area's background.
            btnClose.BackColor = HeaderBackColor;
            btnReset.BackColor = FooterBackColor;

            ScrollFlowPanelBackColor = BackColor;
        }

        #endregion UI

        #region Events

        /// <summary>
        /// Processes Dispose requests.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Option strip handlers are removed before the container is disposed, so the strips no
            // longer hold references back to this dialog.
            if (disposing && (components != null))
            {
                llAcceptanceCriteria.LinkClicked -= llAcceptanceCriteria_LinkClicked;
                foreach (var ioption in FlowPanelControls.OfType<IOptionStrip>())
                {
                    ioption.OptionChanged -= ioptionStrip_OptionChanged;
                }
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// OptionStrip OptionChanged Event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void ioptionStrip_OptionChanged(object sender, EventArgs e)
        {
            OnOptionChanged();
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Initializes the component.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();

            // OptimizerSettingsDialog
            AutoScaleMode = AutoScaleMode.Inherit;
            Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            Name = "OptimizerSettingsDialog";
            Size = new Size(306, 519);
            ResumeLayout(false);
        }

        #endregion Component Designer generated code


        #region Interface Implementations

        /// <summary>
        /// Explicit interface members that pass straight through to the control's own Visible and
        /// Parent properties.
        /// </summary>
        bool Interfaces.IOptimizerSettingsDialog.Visible
        {
            get { return Visible; }
            set { Visible = value; }
        }
        Control Interfaces.IOptimizerSettingsDialog.Parent 
        { 
            get { return Parent; }
            set { Parent = value; }
        }

        #endregion

        #region IDisposable

        private IContainer components;
        #endregion
    }
}
