/*
 * Hosts a scrollable flow of option controls inside a dialog panel with reset, accept and cancel
 * buttons, and switches them on or off together. Calls that manage the controls pass straight to
 * the inner scrollFlowPanel. OptionsEnabled is the shared state: its setter updates the three
 * buttons and each IOptionStrip control in the flow. The VisibleChanged handler applies that state
 * to the strips again whenever visibility changes.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ForexStrategyBuilder.Presentation.Interfaces;

namespace ForexStrategyBuilder.Presentation.Controls
{
    /// <summary>
    /// The components needed for OptionsPanel
    /// </summary>
    public partial class OptionsPanel : DialogPanel
    {
        #region Properties

        /// <summary>
        /// Write-only; passes the color on to the inner scroll panel.
        /// </summary>
        public Color ScrollFlowPanelBackColor
        {
            set { scrollFlowPanel.BackColor = value; }
        }

        public int FlowPanelWidth
        {
            get { return scrollFlowPanel.FlowPanelWidth; }
        }

        public Control.ControlCollection FlowPanelControls
        {
            get { return scrollFlowPanel.FlowPanelControls; }
        }

        private bool optionsEnabled;
        /// <summary>
        /// Enables or disables the reset, accept and cancel buttons and the option strips; the
        /// close button is not touched.
        /// </summary>
        public virtual bool OptionsEnabled
        {
            get { return optionsEnabled; }
            set
            {
                optionsEnabled = value;
                btnReset.Enabled = value;
                btnAccept.Enabled = value;
                btnCancel.Enabled = value;

                SetControlsEnability();
            }
        }
        
        #endregion Properties

        #region Constructors

        public OptionsPanel()
        {
            InitializeComponent();

            HeaderText = "Options Panel";
            // Assigns the backing field rather than the property, so no buttons or strips change
            // here.
            optionsEnabled = true;
        }

        #endregion Constructors

        #region Private functions

        private void SetControlsEnability()
        {
            // Only children that implement IOptionStrip are switched; other controls in the flow
            // keep their own state.
            var controls = scrollFlowPanel.FlowPanelControls.OfType<IOptionStrip>();
            foreach (var stripControl in controls)
                stripControl.Enabled = optionsEnabled;
        }

        #endregion Private functions

        #region Public functions

        public void AddControl(Control control)
        {
            scrollFlowPanel.AddControl(control);
        }

        public void RemoveControl(Control control)
        {
            scrollFlowPanel.RemoveControl(control);
        }

        public void ClearControls()
        {
            scrollFlowPanel.ClearControls();
        }

        public void SetControls()
        {
            scrollFlowPanel.SetControls();
        }

        public void SetControlsWidth()
        {
            scrollFlowPanel.SetControlsWidth();
        }

        #endregion Public functions

        #region Eventhandlers

        /// <summary>
        /// Occurs when the control is visible.
        /// </summary>
        private void OptionsPanel_VisibleChanged(object sender, EventArgs e)
        {
            // Applies OptionsEnabled again, so strips added while the panel was hidden match it.
            SetControlsEnability();
        }

        #endregion Eventhandlers
    }
}
