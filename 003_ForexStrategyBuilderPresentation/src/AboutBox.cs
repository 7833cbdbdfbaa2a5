using ForexStrategyBuilder.Infrastructure;
using System;
using System.Drawing;
using System.Windows.Forms;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Presentation.Interfaces;
using ForexStrategyBuilder.Presentation.Properties;
using ForexStrategyBuilder.RedLine;

namespace ForexStrategyBuilder.Presentation
{
    internal sealed class AboutBox : Form, IAboutBox
    {
        private readonly IWebService webService;
        private readonly ILicensingManager licensingManager;
        private readonly IAppInfo appInfo;
        private System.ComponentModel.IContainer components;
        private PictureBox logoPictureBox;
        private Label labelProductName;
        private Label labelVersion;
        private Label labelCopyright;
        private Label labelCompanyName;
        private Button btnOk;
        private Label lblAllRights;
        private Label lblContacts;
        private Label lblLicensee;
        private LinkLabel linkContacts;

        /// <summary>
        /// Builds the controls only, so the three service fields stay null; the Shown and
        /// link-click handlers dereference them.
        /// </summary>
        public AboutBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chains to this() so the controls exist before the dependencies are stored, and rejects
        /// each null dependency by parameter name.
        /// </summary>
        public AboutBox(IWebService webService, ILicensingManager licensingManager, IAppInfo appInfo) : this()
        {
            if (webService == null)
            {
                throw new ArgumentNullException("webService");
            }
            if (licensingManager == null)
            {
                throw new ArgumentNullException("licensingManager");
            }
            if (appInfo == null)
            {
                throw new ArgumentNullException("appInfo");
            }
            this.webService = webService;
            this.licensingManager = licensingManager;
            this.appInfo = appInfo;
        }

        private void linkContacts_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                webService.GoToContactsEmail();
            }
            catch (Exception c)
            {
                ExceptionManager.Publish(c, this, sender, e);
                // A bare throw keeps the original stack trace, so Publish only records the error
                // and the caller still sees it.
                throw;
            }
        }

        /// <summary>
        /// Runs after construction, so the injected services are set, and it overwrites the
        /// designer placeholder texts.
        /// </summary>
        private void AboutBox_Shown(object sender, EventArgs e)
        {
            try
            {
                Text = string.Format("About {0}", Configuration.ProgramSlogan);
                // Exact, case-sensitive match; any other value falls back to the default icon.
                if (Configuration.ProgramIcon == "Icon_TCE")
                {
                    base.Icon = Resources.Icon_TCE;
                }
                else
                {
                    base.Icon = Resources.Icon;
                }
                if (Configuration.ProgramLogo == "Logo_TCE")
                {
                    logoPictureBox.Image = Resources.Logo_TCE;
                }
                else
                {
                    logoPictureBox.Image = Resources.Logo;
                }
                labelProductName.Text = string.Format("{0} {1}", Configuration.ProgramSlogan, appInfo.ProgramVersionText);
                labelVersion.Text = string.Format("Version {0}", appInfo.ProgramVersion);
                labelCopyright.Text = string.Format("Copyright © {0}", Configuration.ProgramCopyright);
                labelCompanyName.Text = string.Format("Distributed by {0}", Configuration.ProgramDistributor);
                linkContacts.Text = Configuration.SupportEmail;
                // The label has AutoEllipsis, so long license text is cut off within its 309x42
                // area.
                lblLicensee.Text = licensingManager.LicenseInfo;
            }
            catch (Exception c)
            {
                ExceptionManager.Publish(c, this, sender, e);
                throw;
            }
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                // InitializeComponent never assigns components, so it may still be null here.
                if (disposing && components != null)
                {
                    components.Dispose();
                }
                base.Dispose(disposing);
            }
            catch (Exception c)
            {
                ExceptionManager.Publish(c, this, disposing);
                throw;
            }
        }

        /// <summary>
        /// Labels stack at x=102 in 20-pixel rows from y=15 to y=95; btnOk is both AcceptButton and
        /// DialogResult.OK, so Enter or a click closes the dialog with OK.
        /// </summary>
        private void InitializeComponent()
        {
            try
            {
                this.logoPictureBox = new PictureBox();
                this.labelProductName = new Label();
                this.labelVersion = new Label();
                this.labelCopyright = new Label();
                this.labelCompanyName = new Label();
                this.btnOk = new Button();
                this.lblAllRights = new Label();
                this.lblContacts = new Label();
                this.lblLicensee = new Label();
                this.linkContacts = new LinkLabel();
                ((System.ComponentModel.ISupportInitialize)(this.logoPictureBox)).BeginInit();
                base.SuspendLayout();
                this.logoPictureBox.Image = Resources.Logo;
                this.logoPictureBox.Location = new Point(13, 15);
                this.logoPictureBox.Name = "logoPictureBox";
                this.logoPictureBox.Size = new Size(48, 48);
                this.logoPictureBox.TabIndex = 12;
                this.logoPictureBox.TabStop = false;
                this.labelProductName.Location = new Point(102, 15);
                this.labelProductName.Margin = new Padding(7, 0, 3, 0);
                this.labelProductName.Name = "labelProductName";
                this.labelProductName.Size = new Size(309, 20);
                this.labelProductName.TabIndex = 19;
                this.labelProductName.Text = "Product Name";
                this.labelProductName.TextAlign = ContentAlignment.MiddleLeft;
                this.labelVersion.Location = new Point(102, 35);
                this.labelVersion.Margin = new Padding(7, 0, 3, 0);
                this.labelVersion.Name = "labelVersion";
                this.labelVersion.Size = new Size(309, 20);
                this.labelVersion.TabIndex = 0;
                this.labelVersion.Text = "Version";
                this.labelVersion.TextAlign = ContentAlignment.MiddleLeft;
                this.labelCopyright.Location = new Point(102, 75);
                this.labelCopyright.Margin = new Padding(7, 0, 3, 0);
                this.labelCopyright.Name = "labelCopyright";
                this.labelCopyright.Size = new Size(309, 20);
                this.labelCopyright.TabIndex = 21;
                this.labelCopyright.Text = "Copyright";
                this.labelCopyright.TextAlign = ContentAlignment.MiddleLeft;
                this.labelCompanyName.BackColor = SystemColors.Control;
                this.labelCompanyName.Location = new Point(102, 55);
                this.labelCompanyName.Margin = new Padding(7, 0, 3, 0);
                this.labelCompanyName.Name = "labelCompanyName";
                this.labelCompanyName.Size = new Size(309, 20);
                this.labelCompanyName.TabIndex = 22;
                this.labelCompanyName.Text = "Company Name";
                this.labelCompanyName.TextAlign = ContentAlignment.MiddleLeft;
                this.btnOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
                this.btnOk.DialogResult = DialogResult.OK;
                this.btnOk.Location = new Point(304, 216);
                this.btnOk.Name = "btnOk";
                this.btnOk.Size = new Size(107, 32);
                this.btnOk.TabIndex = 24;
                this.btnOk.Text = "&OK";
                this.lblAllRights.Location = new Point(102, 95);
                this.lblAllRights.Margin = new Padding(7, 0, 3, 0);
                this.lblAllRights.Name = "lblAllRights";
                this.lblAllRights.Size = new Size(309, 20);
                this.lblAllRights.TabIndex = 21;
                this.lblAllRights.Text = "All rights reserved.";
                this.lblAllRights.TextAlign = ContentAlignment.MiddleLeft;
                this.lblContacts.Location = new Point(102, 129);
                this.lblContacts.Margin = new Padding(7, 0, 3, 0);
                this.lblContacts.Name = "lblContacts";
                this.lblContacts.Size = new Size(60, 20);
                this.lblContacts.TabIndex = 21;
                this.lblContacts.Text = "Contacts:";
                this.lblContacts.TextAlign = ContentAlignment.MiddleLeft;
                this.lblLicensee.AutoEllipsis = true;
                this.lblLicensee.Location = new Point(102, 158);
                this.lblLicensee.Margin = new Padding(7, 0, 3, 0);
                this.lblLicensee.Name = "lblLicensee";
                this.lblLicensee.Size = new Size(309, 42);
                this.lblLicensee.TabIndex = 21;
                this.lblLicensee.Text = "License info";
                this.lblLicensee.TextAlign = ContentAlignment.MiddleLeft;
                this.linkContacts.AutoSize = true;
                this.linkContacts.Location = new Point(157, 132);
                this.linkContacts.Name = "linkContacts";
                this.linkContacts.Size = new Size(104, 15);
                this.linkContacts.TabIndex = 25;
                this.linkContacts.TabStop = true;
                this.linkContacts.Text = "support@vendor.example";
                this.linkContacts.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkContacts_LinkClicked);
                base.AcceptButton = this.btnOk;
                base.AutoScaleMode = AutoScaleMode.Inherit;
                base.ClientSize = new Size(424, 261);
                base.Controls.Add(this.linkContacts);
                base.Controls.Add(this.logoPictureBox);
                base.Controls.Add(this.labelVersion);
                base.Controls.Add(this.btnOk);
                base.Controls.Add(this.lblLicensee);
                base.Controls.Add(this.lblContacts);
                base.Controls.Add(this.lblAllRights);
                base.Controls.Add(this.labelCopyright);
                base.Controls.Add(this.labelProductName);
                base.Controls.Add(this.labelCompanyName);
                base.Font = new Font("Segoe UI", 9f, FontStyle.Regular, GraphicsUnit.Point, 204);
                base.FormBorderStyle = FormBorderStyle.FixedDialog;
                base.MaximizeBox = false;
                base.MinimizeBox = false;
                base.Name = "AboutBox";
                base.Padding = new Padding(10);
                base.ShowInTaskbar = false;
                base.StartPosition = FormStartPosition.CenterParent;
                base.Text = "AboutBox";
                base.Shown += new EventHandler(this.AboutBox_Shown);
                ((System.ComponentModel.ISupportInitialize)(this.logoPictureBox)).EndInit();
                base.ResumeLayout(false);
                base.PerformLayout();
            }
            catch (Exception c)
            {
                ExceptionManager.Publish(c, this);
                throw;
            }
        }

        /// <summary>
        /// Explicit interface implementation, so callers holding IAboutBox get the modal dialog and
        /// its DialogResult.
        /// </summary>
        DialogResult IAboutBox.ShowDialog()
        {
            try
            {
                return base.ShowDialog();
            }
            catch (Exception e)
            {
                ExceptionManager.Publish(e, this);
                throw;
            }
        }
    }
}
