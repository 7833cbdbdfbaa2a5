/*
 * Shows a strategy's free-text description in a themed, localized dialog panel whose header,
 * buttons and content area come from DialogPanel. A presenter gets the view through SetView and is
 * given the strategy name and the close request. Every change to the text box, whether typed or
 * assigned through Description, raises DescriptionChanged. Visible and Parent are exposed through
 * the interface by forwarding to the control.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Presentation.Interfaces;

namespace ForexStrategyBuilder.Presentation.Components
{
    public class StrategyDescriptionDialog : Controls.DialogPanel, IStrategyDescriptionDialog
    {
        #region Private members

        private readonly IStrategyDescriptionDialogPresenter presenter;
        private readonly IThemeManager themeManager;
        private string strategyName; // StrategyName
        
        #endregion Private members

        #region Public Members

        public StrategyDescriptionDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// InitializeComponent runs first through this(); header and reset tooltip texts are then
        /// taken from the translation manager's "Interface" section, and the theme is applied
        /// before the presenter is attached.
        /// </summary>
        public StrategyDescriptionDialog(
            IStrategyDescriptionDialogPresenter presenter,
            IThemeManager themeManager,
            ITranslationManager translationManager)
            : this()
        {
            if (presenter == null)
                throw new ArgumentNullException("presenter");
            if (themeManager == null)
                throw new ArgumentNullException("themeManager");
            if (translationManager == null)
                throw new ArgumentNullException("translationManager");

            this.presenter = presenter;
            this.themeManager = themeManager;

            // Localization
            HeaderText = translationManager.T("Interface", "Strategy Description");
            ButtonResetToolTip = translationManager.T("Interface", "Delete description");

            ApplyTheme();
            presenter.SetView(this);
        }


        public string StrategyName
        {
            get { return strategyName; }
            set
            {
                // The presenter sees the new name before the field is updated.
                presenter.SetStrategyName(value);
                strategyName = value;
            }
        }


        public string Description
        {
            get { return tbxDescription.Text; }
            // Assigning here changes the text box, which raises TextChanged and therefore
            // DescriptionChanged as well.
            set { tbxDescription.Text = value; }
        }

        public event EventHandler<EventArgs> DescriptionChanged;

        #endregion Public Members

        #region Public methods

        public void CloseControl()
        {
            presenter.CloseControl();
        }

        #endregion Public methods

        #region Private methods

        private void ApplyTheme()
        {
            var theme = themeManager.Theme;

            BackColor = theme.DialogBack;
            ForeColor = theme.DialogFore;

            HeaderBackColor = theme.DialogHeaderBack;
            HeaderForeColor = theme.DialogHeaderFore;
            BorderColor = theme.DialogBorder;
            FooterBackColor = theme.DialogFooterBack;

            // These button colors copy the header and footer colors, so they must come after those
            // properties are set above.
            btnClose.BackColor = HeaderBackColor;
            btnReset.BackColor = FooterBackColor;

            tbxDescription.ForeColor = theme.PageFore;
            // The text box background stays white whatever the theme, while its text uses the page
            // fore color.
            tbxDescription.BackColor = Color.White;
        }

        private void OnDescriptionChanged()
        {
            // Copying the delegate to a local first means a subscriber leaving between the null
            // check and the call cannot cause a null call.
            EventHandler<EventArgs> eventHandler = DescriptionChanged;
            if (eventHandler != null)
                eventHandler(this, EventArgs.Empty);
        }

        private void tbxDescription_TextChanged(object sender, EventArgs e)
        {
            OnDescriptionChanged();
        }

        #endregion Private methods

        #region Disposing

        protected override void Dispose(bool disposing)
        {
            // Clears every tooltip association held by toolTip before the components are disposed.
            if (disposing)
                toolTip.RemoveAll();
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        #endregion Disposing

        #region Designer

        IContainer components;
        TextBox tbxDescription;

        private void InitializeComponent()
        {
            tbxDescription = new System.Windows.Forms.TextBox();
            contentPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // contentPanel
            // 
            contentPanel.Controls.Add(tbxDescription);
            contentPanel.Location = new System.Drawing.Point(4, 31);
            contentPanel.Size = new System.Drawing.Size(320, 437);
            // 
            // btnClose
            // 
            btnClose.FlatAppearance.BorderSize = 0;
            btnClose.Location = new System.Drawing.Point(306, 1);
            btnClose.Size = new System.Drawing.Size(25, 25);
            // 
            // btnReset
            // 
            btnReset.FlatAppearance.BorderSize = 0;
            btnReset.Location = new System.Drawing.Point(4, 474);
            btnReset.Size = new System.Drawing.Size(23, 23);
            toolTip.SetToolTip(this.btnReset, "Reset all parameters to their default values.");
            // 
            // btnAccept
            // 
            btnAccept.FlatAppearance.BorderSize = 0;
            btnAccept.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 24, 143);
            btnAccept.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(30, 117, 187);
            btnAccept.Location = new System.Drawing.Point(205, 474);
            btnAccept.Size = new System.Drawing.Size(60, 23);
            // 
            // btnCancel
            // 
            btnCancel.FlatAppearance.BorderSize = 0;
            btnCancel.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 24, 143);
            btnCancel.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(30, 117, 187);
            btnCancel.Location = new System.Drawing.Point(268, 474);
            btnCancel.Size = new System.Drawing.Size(60, 23);
            // 
            // tbxDescription
            // 
            tbxDescription.BorderStyle = System.Windows.Forms.BorderStyle.None;
            tbxDescription.Dock = System.Windows.Forms.DockStyle.Fill;
            tbxDescription.Location = new System.Drawing.Point(23, 18);
            tbxDescription.Multiline = true;
            tbxDescription.Name = "tbxDescription";
            tbxDescription.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            tbxDescription.Size = new System.Drawing.Size(281, 394);
            tbxDescription.TabIndex = 7;
            tbxDescription.TextChanged += new System.EventHandler(this.tbxDescription_TextChanged);
            // 
            // StrategyDescriptionDialog
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Name = "StrategyDescriptionDialog";
            this.Padding = new System.Windows.Forms.Padding(5, 0, 5, 3);
            this.Size = new System.Drawing.Size(332, 500);
            contentPanel.ResumeLayout(false);
            contentPanel.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion Designer
        #region IView implementation
        /// <summary>
        /// Explicit interface members that forward to the control's own Visible and Parent.
        /// </summary>
        bool IStrategyDescriptionDialog.Visible {
            get { return Visible; }
            set { Visible = value; }
        }
    
        System.Windows.Forms.Control IStrategyDescriptionDialog.Parent {
            get { return Parent; }
            set { Parent = value; }
        }
        #endregion
    }
}
