/*
 * A modal Windows Forms dialog where the user enters, activates and transfers a license through an
 * injected licensing manager. On load it sets the icon, translates captions, shows the program
 * slogan, version and machine code, then shows the current license status. Activating or
 * deactivating calls the licensing manager and refreshes the status or closes the dialog. The
 * services are stored only by the four-argument constructor, and every handler after Load depends
 * on them.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Presentation.Interfaces;
using ForexStrategyBuilder.Presentation.Properties;
using ForexStrategyBuilder.RedLine;

namespace ForexStrategyBuilder.Presentation.Composition
{
    public sealed class LicenseBox : Form, ILicenseBox
    {
        private readonly ILicensingManager licensingManager;
        private readonly IWebService webService;
        private readonly ITranslationManager translationManager;
        private readonly IAppInfo appInfo;

        private Button btnOk;
        private Label lblInfo;
        private TextBox tbxLicCode;
        private Label label1;
        private Button btnActivate;
        private Button btnDeactivate;
        private ToolTip toolTip;

        private Button btnPasteCode;
        private Label lblVersion;
        private Label label2;
        private TextBox tbxMachineCode;
        private Label label3;
        private LinkLabel linkSupport;
        private Label label4;
        private IContainer components;

        #region Public methods

        /// <summary>
        /// Builds the controls only. The service fields stay null, so showing a form made this way
        /// fails once Load reaches the translation manager.
        /// </summary>
        public LicenseBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chains to this() so the controls exist before the services are checked. Any null
        /// argument throws ArgumentNullException.
        /// </summary>
        public LicenseBox(ILicensingManager licensingManager, IWebService webService,
            ITranslationManager translationManager, IAppInfo appInfo) : this()
        {
            if (licensingManager == null)
                throw new ArgumentNullException("licensingManager");
            if (webService == null)
                throw new ArgumentNullException("webService");
            if (translationManager == null)
                throw new ArgumentNullException("translationManager");
            if (appInfo == null)
                throw new ArgumentNullException("appInfo");

            this.licensingManager = licensingManager;
            this.webService = webService;
            this.translationManager = translationManager;
            this.appInfo = appInfo;
        }

        #endregion Public methods

        #region Private methods

        /// <summary>
        /// Wired to Load in InitializeComponent, so it runs once before the dialog first appears.
        /// Activate starts disabled because the code box is empty; tbxLicCode_TextChanged enables
        /// it later.
        /// </summary>
        private void LicenseBox_Load(object sender, EventArgs e)
        {
            // Icon
            Icon = Configuration.ProgramIcon == "Icon_TCE" ? Resources.Icon_TCE : Resources.Icon;

            // Language
            Translation();

            lblVersion.Text = string.Format("{0} {1}", Configuration.ProgramSlogan, appInfo.ProgramVersionText);

            btnActivate.Enabled = false;
            tbxMachineCode.Text = licensingManager.GetMachineCode();

            DisplayLicenseStatus();
        }

        private void Translation()
        {
            // The form title is not among Controls, so it is translated here. Each current caption
            // serves as its own lookup key in the "Interface" section.
            Text = translationManager.T("Interface", Text);
            linkSupport.Text = translationManager.T("Interface", linkSupport.Text);

            // Only the form's direct children are visited, and only labels and buttons. The text
            // boxes keep their machine and license codes untranslated.
            foreach (Control control in Controls)
                if (control is Label)
                    control.Text = translationManager.T("Interface", control.Text);
                else if (control is Button)
                    control.Text = translationManager.T("Interface", control.Text);
        }

        /// <summary>
        /// Valid licenses are split into evaluation and pro, and only pro enables Transfer. Every
        /// branch shows the same LicenseInfo text.
        /// </summary>
        private void DisplayLicenseStatus()
        {
            if (licensingManager.IsLicenseValid())
            {
                if (licensingManager.IsEvaluationLicense())
                    DisplayEvaluationLicenseStatus();
                else
                    DisplayProLicenseStatus();
            }
            else
            {
                DisplayIncompleteStatus();
            }
        }

        private void DisplayEvaluationLicenseStatus()
        {
            lblInfo.Text = licensingManager.LicenseInfo;
            btnDeactivate.Enabled = false;
        }

        private void DisplayProLicenseStatus()
        {
            lblInfo.Text = licensingManager.LicenseInfo;
            btnDeactivate.Enabled = true;
        }

        private void DisplayIncompleteStatus()
        {
            lblInfo.Text = licensingManager.LicenseInfo;
            btnDeactivate.Enabled = false;
        }

        #endregion Private methods

        #region Event handling

        private void btnActivate_Click(object sender, EventArgs e)
        {
            // Only spaces and tabs are trimmed, so line breaks pasted into the multiline box stay
            // in the code. If nothing remains, the click does nothing.
            string licCode = tbxLicCode.Text.Trim(' ', '\t');
            if (String.IsNullOrEmpty(licCode)) return;

            if (licensingManager.SetLicenseCode(licCode))
                MessageBox.Show(translationManager.T("Interface", "Congratulations! Your license is successfully validated."),
                    "Licensing", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            else
                MessageBox.Show("The entered license code is not valid." + Environment.NewLine + Environment.NewLine
                    + licensingManager.GetAllStatusExceptionsAsString(),
                    "Licensing", MessageBoxButtons.OK, MessageBoxIcon.Error);

            // Runs after either message, so the label and Transfer button reflect whatever state
            // SetLicenseCode left.
            DisplayLicenseStatus();
        }

        private void btnDeactivate_Click(object sender, EventArgs e)
        {
            // The second button, No, is the default, so pressing Enter keeps the license. Any
            // answer other than Yes leaves without deactivating.
            if (MessageBox.Show(
                translationManager.T("Interface", "This option allows you to transfer your license for use on a different computer that you own.") + Environment.NewLine +
                translationManager.T("Interface", "Once removed, the license cannot be activated on this machine again.") + Environment.NewLine + Environment.NewLine +
                translationManager.T("Interface", "Press Yes if you want to remove the license from this computer.") + Environment.NewLine +
                translationManager.T("Interface", "Press No if you want to keep the license on this computer."),
                 translationManager.T("Interface", "Transfer License"),
                 MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2)
                 != DialogResult.Yes)
                return;

            licensingManager.DeactivateLicense();
            // The dialog closes right after deactivation, so the status is not redrawn here.
            Close();
        }

        private void tbxLicCode_TextChanged(object sender, EventArgs e)
        {
            // Whitespace-only text keeps Activate disabled, which matches the empty check after
            // trimming in btnActivate_Click.
            btnActivate.Enabled = !String.IsNullOrWhiteSpace(tbxLicCode.Text);
        }

        private void btnPasteCode_Click(object sender, EventArgs e)
        {
            // Paste recent license key from clipboard
            string text = Clipboard.GetText();
            // A blank clipboard leaves the existing code alone. Otherwise the whole box is
            // replaced, which raises TextChanged and enables Activate.
            if (!String.IsNullOrWhiteSpace(text))
                tbxLicCode.Text = text;
        }

        private void linkSupport_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Opens the help page selected by the "license_management" tag through the web
            // service.
            webService.GoToWebTag("license_management");
        }

        #endregion Event handling

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The tooltip texts are cleared before the tooltip is disposed. After this the
                // base Form cleanup still runs.
                toolTip.RemoveAll();
                toolTip.Dispose();
            }
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof (LicenseBox));
            btnOk = new Button();
            lblInfo = new Label();
            tbxLicCode = new TextBox();
            label1 = new Label();
            btnActivate = new Button();
            btnDeactivate = new Button();
            btnPasteCode = new Button();
            toolTip = new ToolTip(components);
            lblVersion = new Label();
            label2 = new Label();
            tbxMachineCode = new TextBox();
            label3 = new Label();
            linkSupport = new LinkLabel();
            label4 = new Label();
            SuspendLayout();
            // 
            // btnOk
            // 
            btnOk.Anchor = ((AnchorStyles) ((AnchorStyles.Bottom | AnchorStyles.Right)));
            btnOk.DialogResult = DialogResult.OK;
            btnOk.Location = new Point(426, 368);
            btnOk.Name = "btnOk";
            btnOk.Size = new Size(125, 37);
            btnOk.TabIndex = 0;
            btnOk.Text = "&OK";
            btnOk.UseVisualStyleBackColor = true;
            // 
            // lblInfo
            // 
            lblInfo.Anchor = ((AnchorStyles) (((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            lblInfo.AutoEllipsis = true;
            lblInfo.Location = new Point(12, 40);
            lblInfo.Name = "lblInfo";
            lblInfo.Size = new Size(539, 31);
            lblInfo.TabIndex = 1;
            lblInfo.Text = "FSB Pro";
            // 
            // tbxLicCode
            // 
            tbxLicCode.Anchor = ((AnchorStyles) (((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            tbxLicCode.Location = new Point(12, 112);
            tbxLicCode.Multiline = true;
            tbxLicCode.Name = "tbxLicCode";
            tbxLicCode.Size = new Size(539, 84);
            tbxLicCode.TabIndex = 2;
            tbxLicCode.TextChanged += new EventHandler(tbxLicCode_TextChanged);
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(203, 84);
            label1.Name = "label1";
            label1.Size = new Size(136, 15);
            label1.TabIndex = 3;
            label1.Text = "Enter a new license code";
            // 
            // btnActivate
            // 
            btnActivate.Image = Resources.trading;
            btnActivate.ImageAlign = ContentAlignment.MiddleLeft;
            btnActivate.Location = new Point(15, 205);
            btnActivate.Name = "btnActivate";
            btnActivate.Padding = new Padding(5, 0, 0, 0);
            btnActivate.Size = new Size(182, 31);
            btnActivate.TabIndex = 4;
            btnActivate.Text = "Activate License";
            btnActivate.UseVisualStyleBackColor = true;
            btnActivate.Click += new EventHandler(btnActivate_Click);
            // 
            // btnDeactivate
            // 
            btnDeactivate.ImageAlign = ContentAlignment.MiddleLeft;
            btnDeactivate.Location = new Point(12, 283);
            btnDeactivate.Name = "btnDeactivate";
            btnDeactivate.Padding = new Padding(5, 0, 0, 0);
            btnDeactivate.Size = new Size(185, 31);
            btnDeactivate.TabIndex = 4;
            btnDeactivate.Text = "Transfer License";
            toolTip.SetToolTip(btnDeactivate, "Remove license from this computer");
            btnDeactivate.UseVisualStyleBackColor = true;
            btnDeactivate.Click += new EventHandler(btnDeactivate_Click);
            // 
            // btnPasteCode
            // 
            btnPasteCode.Image = Resources.paste;
            btnPasteCode.ImageAlign = ContentAlignment.MiddleLeft;
            btnPasteCode.Location = new Point(15, 76);
            btnPasteCode.Name = "btnPasteCode";
            btnPasteCode.Size = new Size(182, 30);
            btnPasteCode.TabIndex = 5;
            btnPasteCode.Text = "Paste";
            toolTip.SetToolTip(btnPasteCode, "Paste a license code from the clipboard");
            btnPasteCode.UseVisualStyleBackColor = true;
            btnPasteCode.Click += new EventHandler(btnPasteCode_Click);
            // 
            // lblVersion
            // 
            lblVersion.Location = new Point(12, 19);
            lblVersion.Name = "lblVersion";
            lblVersion.Size = new Size(336, 21);
            lblVersion.TabIndex = 6;
            lblVersion.Text = "FSB";
            // 
            // label2
            // 
            label2.Anchor = ((AnchorStyles) (((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            label2.Location = new Point(203, 206);
            label2.Name = "label2";
            label2.Size = new Size(348, 30);
            label2.TabIndex = 7;
            label2.Text = "Activation requires Internet connection. If it's necessary, request activation via email.";
            // 
            // tbxMachineCode
            // 
            tbxMachineCode.Location = new Point(12, 365);
            tbxMachineCode.Name = "tbxMachineCode";
            tbxMachineCode.ReadOnly = true;
            tbxMachineCode.Size = new Size(239, 23);
            tbxMachineCode.TabIndex = 8;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new Point(12, 342);
            label3.Name = "label3";
            label3.Size = new Size(82, 15);
            label3.TabIndex = 9;
            label3.Text = "Machine code";
            // 
            // linkSupport
            // 
            linkSupport.AutoSize = true;
            linkSupport.Location = new Point(409, 19);
            linkSupport.Name = "linkSupport";
            linkSupport.Size = new Size(100, 15);
            linkSupport.TabIndex = 10;
            linkSupport.TabStop = true;
            linkSupport.Text = "Help and Support";
            linkSupport.LinkClicked += new LinkLabelLinkClickedEventHandler(linkSupport_LinkClicked);
            // 
            // label4
            // 
            label4.Anchor = ((AnchorStyles) (((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            label4.Location = new Point(203, 283);
            label4.Name = "label4";
            label4.Size = new Size(348, 31);
            label4.TabIndex = 7;
            label4.Text = "You can transfer this license to other computer you own.";
            // 
            // LicenseBox
            // 
            AcceptButton = btnOk;
            AutoScaleMode = AutoScaleMode.Inherit;
            ClientSize = new Size(563, 417);
            Controls.Add(linkSupport);
            Controls.Add(label3);
            Controls.Add(tbxMachineCode);
            Controls.Add(label4);
            Controls.Add(label2);
            Controls.Add(lblVersion);
            Controls.Add(btnPasteCode);
            Controls.Add(btnDeactivate);
            Controls.Add(btnActivate);
            Controls.Add(label1);
            Controls.Add(tbxLicCode);
            Controls.Add(lblInfo);
            Controls.Add(btnOk);
            Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte) (204)));
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Icon = ((Icon) (resources.GetObject("$this.Icon")));
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "LicenseBox";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "License Management";
            Load += new EventHandler(LicenseBox_Load);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion Windows Form Designer generated code

        #region ILicenseBox

        // Adapter for ILicenseBox interface
        DialogResult ILicenseBox.ShowDialog()
        {
            // Explicit implementation that forwards to Form.ShowDialog. The OK button's
            // DialogResult.OK closes the dialog with that result.
            return ShowDialog();
        }

        #endregion ILicenseBox
    }
}
