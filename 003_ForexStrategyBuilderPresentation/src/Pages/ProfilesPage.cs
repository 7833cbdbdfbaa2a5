/*
 * Lets the user browse, reorder, describe, add and delete profiles, leaving every decision to a
 * profiles presenter. Activation resets the add-profile controls and then calls SetView, after
 * which the presenter fills the page through ProfilesNames, SelectedProfileName and
 * ProfileDescription. User actions flow back as presenter calls: selection changes, drag-drop
 * reorders, name checks while typing, add and delete requests, and description edits. Description
 * edits reach the presenter only while IsReportChanges is true, so text set while it is false is
 * not sent back as a change.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ForexStrategyBuilder.Presentation.Controls.DragDropList;
using ForexStrategyBuilder.Presentation.Interfaces;
using ForexStrategyBuilder.Presentation.Utilis;

namespace ForexStrategyBuilder.Presentation.Pages
{
    public sealed class ProfilesPage : BasePage, IProfilesPage
    {
        private readonly IProfilesPagePresenter presenter;

        /// <summary>
        /// Trimmed text of the name box, kept current by its TextChanged handler and passed to the
        /// presenter when a profile is added.
        /// </summary>
        private string newProfileName;
        private bool isReportChanges;

        // This constructor is needed by the WinForms designer.
        public ProfilesPage()
        {
            InitializeComponent();
        }

        public ProfilesPage(IProfilesPagePresenter presenter) : this()
        {
            if (presenter == null)
                throw new ArgumentNullException("presenter");

            this.presenter = presenter;

            PageName = "Profiles";
            RegionName = "Control Panel";
        }

        #region IProfilesPage Members

        public bool IsReportChanges
        {
            private get { return isReportChanges; }
            set { isReportChanges = value; }
        }

        public string ProfileDescription
        {
            get { return tbxDescription.Text; }
            set { tbxDescription.Text = value; }
        }

        /// <summary>
        /// The getter rebuilds the names in the list's current order, which after a drag-drop is
        /// the new order. The setter fills both the list and the copy-from combo with the same
        /// names and selects the first combo entry, so it needs at least one name.
        /// </summary>
        public string[] ProfilesNames
        {
            private get
            {
                int count = lbxProfiles.Items.Count;
                var profilesNames = new string[count];
                for (int i = 0; i < count; i++)
                {
                    profilesNames[i] = lbxProfiles.Items[i].ToString();
                }
                return profilesNames;
            }
            set
            {
                lbxProfiles.Items.Clear();
                int count = value.Length;
                for (int i = 0; i < count; i++)
                {
                    lbxProfiles.Items.Add(value[i]);
                }
                cbxProfiles.Items.Clear();
                for (int i = 0; i < count; i++)
                {
                    cbxProfiles.Items.Add(value[i]);
                }
                cbxProfiles.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// The setter selects the item whose text equals value; if several match the last one wins,
        /// and if none match the first item is chosen, so the list must not be empty.
        /// </summary>
        public string SelectedProfileName
        {
            get { return lbxProfiles.SelectedItem.ToString(); }
            set
            {
                object profileName = lbxProfiles.Items[0];
                foreach (object item in lbxProfiles.Items)
                {
                    if (item.ToString() == value)
                        profileName = item;
                }
                lbxProfiles.SelectedItem = profileName;
            }
        }

        public void SetCanDeleteSelectedProfile(bool status)
        {
            btnDelete.Enabled = status;
        }

        public bool ConfirmDelete(string name)
        {
            // Returns true only when the user presses OK; Cancel or closing the box gives false.
            return MessageBox.Show(string.Format("Are you sure you want to delete \"{0}\"?", name), "Delete Profile",
                MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation) == DialogResult.OK;
        }

        #endregion

        #region IPage implementation

        public override void ActivatePage(object pageDto)
        {
            SetTheme();

            // Only buttons directly on the page are resized for DPI; buttons inside other
            // containers are not reached by this loop.
            foreach (Control control in Controls)
            {
                if (control is Button)
                    control.Height = DpiHelper.FixHeight(control.Height);
            }

            // The add-profile controls start unchecked and disabled before the presenter fills the
            // page; Add is enabled again only when a typed name passes CanAddProfile.
            chbxCopySettings.Checked = false;
            cbxProfiles.Enabled = false;
            btnAdd.Enabled = false;

            presenter.SetView(this, pageDto);
        }

        public override void OnClosing()
        {
            presenter.View_Closing();
        }

        #endregion IPage implementation

        #region Event handling methods

        private void ProfilesPage_Load(object sender, EventArgs e)
        {
            AutoScrollMinSize = GetWantedSize(this);
        }

        /// <summary>
        /// AutoScrollPosition reads back negative offsets but takes positive ones, so the other
        /// axis is negated to keep it unchanged. For example, a reading of (-40, -120) with a
        /// vertical NewValue of 200 sets the position to (40, 200).
        /// </summary>
        private void ProfilesPage_Scroll(object sender, ScrollEventArgs e)
        {
            if (e.ScrollOrientation == ScrollOrientation.VerticalScroll)
            {
                Point position = AutoScrollPosition;
                AutoScrollPosition = new Point(-position.X, e.NewValue);
            }
            if (e.ScrollOrientation == ScrollOrientation.HorizontalScroll)
            {
                Point position = AutoScrollPosition;
                AutoScrollPosition = new Point(e.NewValue, -position.Y);
            }
        }

        /// <summary>
        /// An accepted name enables Add and clears the error mark; a rejected one disables Add and
        /// shows the warning to the left of the name box.
        /// </summary>
        private void SetErrorProviderStatus(bool status)
        {
            btnAdd.Enabled = status;

            errorProvider.SetError(tbxProfileName, status ? string.Empty : "You cannot use that name!");
            errorProvider.SetIconAlignment(tbxProfileName, ErrorIconAlignment.MiddleLeft);
        }

        private void lbxProfiles_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Ignores the moments when the list has no selection, such as while it is being
            // refilled.
            if (lbxProfiles.SelectedItem == null) return;

            string newSelectedProfileName = lbxProfiles.SelectedItem.ToString();
            presenter.SelectedProfileChanged(newSelectedProfileName);
        }

        private void lbxProfiles_Dropped(object sender, DroppedEventArgs e)
        {
            presenter.ProfilesReordered(ProfilesNames);
        }

        private void tbxProfileName_TextChanged(object sender, EventArgs e)
        {
            // Only spaces are trimmed, so " abc " is checked and added as "abc", while tabs
            // remain.
            newProfileName = tbxProfileName.Text.Trim(' ');
            SetErrorProviderStatus(presenter.CanAddProfile(newProfileName));
        }

        private void tbxProfileName_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Return)
            {
                if (btnAdd.Enabled)
                    AddProfile();
            }
        }

        private void chbxCopySettings_CheckedChanged(object sender, EventArgs e)
        {
            cbxProfiles.Enabled = chbxCopySettings.Checked;
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            AddProfile();
        }

        private void AddProfile()
        {
            bool copyProfile = chbxCopySettings.Checked;
            // The source profile is read even when copying is off; the presenter receives it
            // together with the copy flag.
            string sourceProfile = cbxProfiles.SelectedItem.ToString();

            presenter.AddProfile(newProfileName, copyProfile, sourceProfile);

            // Clearing the text fires TextChanged, which runs the name check again on an empty
            // name; the following lines then force Add off and remove any error mark, whatever
            // that check returned.
            tbxProfileName.Text = string.Empty;
            chbxCopySettings.Checked = false;
            btnAdd.Enabled = false;

            errorProvider.SetError(tbxProfileName, null);
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            presenter.DeleteProfile(SelectedProfileName);
            // Selecting the first profile raises SelectedIndexChanged when the index actually
            // moves, which tells the presenter about the new selection.
            lbxProfiles.SelectedIndex = 0;
        }

        private void tbxDescription_TextChanged(object sender, EventArgs e)
        {
            ReportChanges();
        }

        private void ReportChanges()
        {
            // While reporting is on, a profile must be selected, because its name is what gets
            // reported.
            if (!IsReportChanges)
                return;

            presenter.ProfileChanged(SelectedProfileName);
        }

        #endregion Event handling methods

        #region Disposing    

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The container holding the error provider is released only on explicit disposal.
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion Disposing

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProfilesPage));
            this.lbxProfiles = new DragDropListBox();
            this.btnDelete = new System.Windows.Forms.Button();
            this.cbxProfiles = new System.Windows.Forms.ComboBox();
            this.chbxCopySettings = new System.Windows.Forms.CheckBox();
            this.lblNewName = new System.Windows.Forms.Label();
            this.tbxProfileName = new System.Windows.Forms.TextBox();
            this.btnAdd = new System.Windows.Forms.Button();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.tbxDescription = new System.Windows.Forms.TextBox();
            this.lblDescription = new System.Windows.Forms.Label();
            this.groupSeparator1 = new ForexStrategyBuilder.Presentation.Controls.GroupSeparator();
            this.groupSeparator2 = new ForexStrategyBuilder.Presentation.Controls.GroupSeparator();
            this.groupSeparator3 = new ForexStrategyBuilder.Presentation.Controls.GroupSeparator();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // lbxProfiles
            // 
            this.lbxProfiles.AllowDrop = true;
            this.lbxProfiles.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lbxProfiles.FormattingEnabled = true;
            this.lbxProfiles.HorizontalScrollbar = true;
            this.lbxProfiles.IsDragDropCopySource = false;
            this.lbxProfiles.IsDragDropMoveSource = true;
            this.lbxProfiles.IsDragDropTarget = true;
            this.lbxProfiles.ItemHeight = 15;
            this.lbxProfiles.Location = new System.Drawing.Point(23, 57);
            this.lbxProfiles.Name = "lbxProfiles";
            this.lbxProfiles.Size = new System.Drawing.Size(163, 225);
            this.lbxProfiles.TabIndex = 0;
            this.lbxProfiles.Dropped += new System.EventHandler<ForexStrategyBuilder.Presentation.Controls.DragDropList.DroppedEventArgs>(this.lbxProfiles_Dropped);
            this.lbxProfiles.SelectedIndexChanged += new System.EventHandler(this.lbxProfiles_SelectedIndexChanged);
            // 
            // btnDelete
            // 
            this.btnDelete.Location = new System.Drawing.Point(23, 299);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(163, 27);
            this.btnDelete.TabIndex = 999;
            this.btnDelete.Text = "Delete Profile...";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // cbxProfiles
            // 
            this.cbxProfiles.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxProfiles.FormattingEnabled = true;
            this.cbxProfiles.Location = new System.Drawing.Point(458, 193);
            this.cbxProfiles.Name = "cbxProfiles";
            this.cbxProfiles.Size = new System.Drawing.Size(155, 23);
            this.cbxProfiles.TabIndex = 203;
            // 
            // chbxCopySettings
            // 
            this.chbxCopySettings.AutoSize = true;
            this.chbxCopySettings.Location = new System.Drawing.Point(229, 195);
            this.chbxCopySettings.Name = "chbxCopySettings";
            this.chbxCopySettings.Size = new System.Drawing.Size(164, 19);
            this.chbxCopySettings.TabIndex = 202;
            this.chbxCopySettings.Text = "Copy settings from profile";
            this.chbxCopySettings.UseVisualStyleBackColor = true;
            this.chbxCopySettings.CheckedChanged += new System.EventHandler(this.chbxCopySettings_CheckedChanged);
            // 
            // lblNewName
            // 
            this.lblNewName.AutoSize = true;
            this.lblNewName.Location = new System.Drawing.Point(225, 166);
            this.lblNewName.Name = "lblNewName";
            this.lblNewName.Size = new System.Drawing.Size(74, 15);
            this.lblNewName.TabIndex = 4;
            this.lblNewName.Text = "Profile name";
            // 
            // tbxProfileName
            // 
            this.tbxProfileName.Location = new System.Drawing.Point(458, 163);
            this.tbxProfileName.Name = "tbxProfileName";
            this.tbxProfileName.Size = new System.Drawing.Size(155, 23);
            this.tbxProfileName.TabIndex = 201;
            this.tbxProfileName.TextChanged += new System.EventHandler(this.tbxProfileName_TextChanged);
            this.tbxProfileName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbxProfileName_KeyDown);
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(458, 233);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(156, 27);
            this.btnAdd.TabIndex = 204;
            this.btnAdd.Text = "Add New";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // errorProvider
            // 
            this.errorProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.errorProvider.ContainerControl = this;
            this.errorProvider.Icon = ((System.Drawing.Icon)(resources.GetObject("errorProvider.Icon")));
            // 
            // tbxDescription
            // 
            this.tbxDescription.Location = new System.Drawing.Point(335, 56);
            this.tbxDescription.Multiline = true;
            this.tbxDescription.Name = "tbxDescription";
            this.tbxDescription.Size = new System.Drawing.Size(278, 49);
            this.tbxDescription.TabIndex = 101;
            this.tbxDescription.TextChanged += new System.EventHandler(this.tbxDescription_TextChanged);
            // 
            // lblDescription
            // 
            this.lblDescription.AutoSize = true;
            this.lblDescription.Location = new System.Drawing.Point(225, 59);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(67, 15);
            this.lblDescription.TabIndex = 0;
            this.lblDescription.Text = "Description";
            // 
            // groupSeparator1
            // 
            this.groupSeparator1.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.groupSeparator1.ForeColor = System.Drawing.Color.DodgerBlue;
            this.groupSeparator1.Location = new System.Drawing.Point(216, 23);
            this.groupSeparator1.Name = "groupSeparator1";
            this.groupSeparator1.Size = new System.Drawing.Size(397, 27);
            this.groupSeparator1.TabIndex = 3;
            this.groupSeparator1.TabStop = false;
            this.groupSeparator1.Text = "Profile Settings";
            // 
            // groupSeparator2
            // 
            this.groupSeparator2.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.groupSeparator2.ForeColor = System.Drawing.Color.DodgerBlue;
            this.groupSeparator2.Location = new System.Drawing.Point(216, 129);
            this.groupSeparator2.Name = "groupSeparator2";
            this.groupSeparator2.Size = new System.Drawing.Size(397, 27);
            this.groupSeparator2.TabIndex = 3;
            this.groupSeparator2.TabStop = false;
            this.groupSeparator2.Text = "Add Profile";
            // 
            // groupSeparator3
            // 
            this.groupSeparator3.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.groupSeparator3.ForeColor = System.Drawing.Color.DodgerBlue;
            this.groupSeparator3.Location = new System.Drawing.Point(23, 23);
            this.groupSeparator3.Name = "groupSeparator3";
            this.groupSeparator3.Size = new System.Drawing.Size(163, 27);
            this.groupSeparator3.TabIndex = 5;
            this.groupSeparator3.TabStop = false;
            this.groupSeparator3.Text = "Available Profiles";
            // 
            // ProfilesPage
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.groupSeparator3);
            this.Controls.Add(this.tbxDescription);
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.cbxProfiles);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.chbxCopySettings);
            this.Controls.Add(this.groupSeparator2);
            this.Controls.Add(this.groupSeparator1);
            this.Controls.Add(this.lbxProfiles);
            this.Controls.Add(this.lblNewName);
            this.Controls.Add(this.tbxProfileName);
            this.Controls.Add(this.btnAdd);
            this.Name = "ProfilesPage";
            this.Size = new System.Drawing.Size(639, 351);
            this.Load += new System.EventHandler(this.ProfilesPage_Load);
            this.Scroll += new System.Windows.Forms.ScrollEventHandler(this.ProfilesPage_Scroll);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion // Component Designer generated code

        #region Control Members

        /// <summary>
        /// Owns the error provider created with it and is released in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private DragDropListBox lbxProfiles;
        private System.Windows.Forms.TextBox tbxProfileName;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.Label lblNewName;
        private System.Windows.Forms.ComboBox cbxProfiles;
        private System.Windows.Forms.CheckBox chbxCopySettings;
        private System.Windows.Forms.TextBox tbxDescription;
        private System.Windows.Forms.Label lblDescription;
        private ForexStrategyBuilder.Presentation.Controls.GroupSeparator groupSeparator3;
        private ForexStrategyBuilder.Presentation.Controls.GroupSeparator groupSeparator2;
        private ForexStrategyBuilder.Presentation.Controls.GroupSeparator groupSeparator1;

        #endregion // Control Members
    }
}
