/*
 * Presents the general settings page as a WinForms user control that a presenter drives through
 * the IGeneralSettings interface. The presenter pushes lists and values in through the property
 * setters, each of which writes straight to a control. It reads the user's choices back through
 * the getters. Control events flow the other way: checkbox, proxy text, proxy radio and theme
 * changes funnel into OnSettingChange, which calls presenter.SettingsChanged only while
 * IsReportChanges is true, while a profile change always reaches SelectedProfileChanged. Each
 * property accessor and method passes any exception to ExceptionManager.Publish with the values in
 * play, then rethrows it with throw so the original stack trace is kept.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ForexStrategyBuilder.Infrastructure;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Presentation.Interfaces;

namespace ForexStrategyBuilder.Presentation.Pages
{
    public sealed class GeneralSettings : BasePage, IGeneralSettings
    {
        /// <summary>
        /// Set only by the presenter-taking constructor; it stays null when the page is built with
        /// the parameterless one, so activating, closing or changing the profile would then fail.
        /// </summary>
        readonly IGeneralSettingsPresenter presenter;
        /// <summary>
        /// Defaults to false, so control events are not reported until the presenter turns
        /// reporting on; values written while it is false fill the page silently.
        /// </summary>
        bool isReportChanges;
        /// <summary>
        /// Disposed in Dispose when non-null; InitializeComponent creates no container for it.
        /// </summary>
        IContainer components;
        Label label1;
        ComboBox cbxProfile;
        Controls.GroupSeparator groupSeparator2;
        CheckBox cbxLongShortBalances;
        CheckBox cbxShowClosePrice;
        CheckBox cbxTradeUntilMarginCall;
        CheckBox cbxAutoscan;
        Controls.GroupSeparator groupSeparator1;
        CheckBox chbxStrategyLayoutToolTip;
        Controls.GroupSeparator groupSeparator3;
        CheckBox chbxInstallUpdates;
        Controls.GroupSeparator groupSeparator4;
        GroupBox groupBox1;
        RadioButton rbProxyCustom;
        RadioButton rbProxyNone;
        RadioButton rbProxyAuto;
        Label lblProxyAddress;
        TextBox tbxProxyAddress;
        Label lblProxyUsername;
        TextBox tbxProxyUsername;
        TextBox tbxProxyPassword;
        Label lblProxyPassword;
        CheckBox chbxUsageStats;
        Label label2;
        ComboBox cbxTheme;

        #region Constructors

        /// <summary>
        /// Builds and lays out the controls only; no presenter is attached and the page names are
        /// left unset.
        /// </summary>
        public GeneralSettings()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so all controls exist before the
        /// presenter is stored; a null presenter is rejected with ArgumentNullException.
        /// </summary>
        public GeneralSettings(IGeneralSettingsPresenter presenter)
            : this()
        {
            if (presenter == null)
            {
                throw new ArgumentNullException("presenter");
            }

            this.presenter = presenter;

            PageName = "Account";
            RegionName = "Control Panel";
        }

        #endregion Constructors

        /// <summary>
        /// The getter is private, so only this class can read the flag; OnSettingChange and the
        /// usage-statistics handler check it before calling the presenter.
        /// </summary>
        public bool IsReportChanges
        {
            private get
            {
                try
                {
                    return isReportChanges;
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
                    isReportChanges = value;
                }
                catch (Exception ex)
                {
                    ExceptionManager.Publish(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Replaces all profile entries and then selects the first, so the array must hold at least
        /// one name: an empty array makes SelectedIndex = 0 throw, and a null array fails on
        /// value.Length. The selection moves from -1 to 0, which raises SelectedIndexChanged and
        /// reaches presenter.SelectedProfileChanged whatever IsReportChanges holds.
        /// </summary>
        public string[] ProfilesNames
        {
            set
            {
                try
                {
                    cbxProfile.Items.Clear();

                    for (int i = 0; i < value.Length; i++)
                    {
                        string profileName = value[i];
                        cbxProfile.Items.Add(profileName);
                    }
                    cbxProfile.SelectedIndex = 0;
                }
                catch (Exception ex)
                {
                    ExceptionManager.Publish(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// The getter needs a selected item; with none, SelectedItem is null and ToString throws.
        /// The setter selects by value, so a name not in the list leaves the selection as it was.
        /// </summary>
        public string SelectedProfileName
        {
            get
            {
                try
                {
                    return cbxProfile.SelectedItem.ToString();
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
                    cbxProfile.SelectedItem = value;
                }
                catch (Exception ex)
                {
                    ExceptionManager.Publish(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Unlike ProfilesNames, a null or empty array is ignored and the previous theme entries
        /// and selection are kept. Otherwise the list is rebuilt and the first theme selected,
        /// which raises cbxTheme_SelectedIndexChanged and so reports a change if IsReportChanges is
        /// true.
        /// </summary>
        public string[] ThemeNames
        {
            set
            {
                try
                {
                    if (value != null && value.Length > 0)
                    {
                        cbxTheme.Items.Clear();

                        foreach (string profileName in value)
                            cbxTheme.Items.Add(profileName);

                        cbxTheme.SelectedIndex = 0;
                    }
                }
                catch (Exception ex)
                {
                    ExceptionManager.Publish(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Same contract as SelectedProfileName: the getter throws when nothing is selected, and
        /// setting an unknown name leaves the selection unchanged.
        /// </summary>
        public string SelectedThemeName
        {
            get
            {
                try
                {
                    return cbxTheme.SelectedItem.ToString();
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
                    cbxTheme.SelectedItem = value;
                }
                catch (Exception ex)
                {
                    ExceptionManager.Publish(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Setting a different value raises CheckedChanged, which goes through OnSettingChange;
        /// setting the value it already has raises nothing. The same holds for the other
        /// checkbox-backed properties below.
        /// </summary>
        public bool TradeUntilMarginCall
        {
            get
            {
                try
                {
                    return cbxTradeUntilMarginCall.Checked;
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
                    cbxTradeUntilMarginCall.Checked = value;
                }
                catch (Exception ex)
                {
                    ExceptionManager.Publish(ex, this, value);
                    throw;
                }
            }
        }

        public bool Autoscan
        {
            get
            {
                try
                {
                    return cbxAutoscan.Checked;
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
                    cbxAutoscan.Checked = value;
                }
                catch (Exception ex)
                {
                    ExceptionManager.Publish(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Backed by the close-price checkbox on the balance/equity chart group.
        /// </summary>
        public bool ShowPriceChartOnAccountChart
        {
            get
            {
                try
                {
                    return cbxShowClosePrice.Checked;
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
                    cbxShowClosePrice.Checked = value;
                }
                catch (Exception ex)
                {
                    ExceptionManager.Publish(ex, this, value);
                    throw;
                }
            }
        }

        public bool ShowLongShortBalanceOnAccountChart
        {
            get
            {
                try
                {
                    return cbxLongShortBalances.Checked;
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
                    cbxLongShortBalances.Checked = value;
                }
                catch (Exception ex)
                {
                    ExceptionManager.Publish(ex, this, value);
                    throw;
                }
            }
        }

        public bool ShowToolTipPanelOverStrategySlot
        {
            get
            {
                try
                {
                    return chbxStrategyLayoutToolTip.Checked;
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
                    chbxStrategyLayoutToolTip.Checked = value;
                }
                catch (Exception ex)
                {
                    ExceptionManager.Publish(ex, this, value);
                    throw;
                }
            }
        }

        public bool IsInstallUpdatesAutomatically
        {
            get
            {
                try
                {
                    return chbxInstallUpdates.Checked;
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
                    chbxInstallUpdates.Checked = value;
                }
                catch (Exception ex)
                {
                    ExceptionManager.Publish(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Changes to this checkbox bypass OnSettingChange and go to
        /// presenter.CustomerExperienceProgramStateChanged, still gated by IsReportChanges.
        /// </summary>
        public bool IsParticipateCustomerExperienceProgram
        {
            get
            {
                try
                {
                    return chbxUsageStats.Checked;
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
                    chbxUsageStats.Checked = value;
                }
                catch (Exception ex)
                {
                    ExceptionManager.Publish(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// The three radio buttons share groupBox1, so at most one is checked. Auto and None are
        /// tested first; if neither is checked, Custom is returned even when no button is checked
        /// at all.
        /// </summary>
        public ProxyType ProxyType
        {
            get
            {
                try
                {
                    if (rbProxyAuto.Checked) return ProxyType.Auto;
                    if (rbProxyNone.Checked) return ProxyType.None;

                    return ProxyType.Custom;
                }
                catch (Exception ex)
                {
                    ExceptionManager.Publish(ex, this);
                    throw;
                }
            }

            // A value outside the three cases leaves every radio button as it is. Checking a
            // button raises rbProxyAuto_CheckedChanged, which updates the enabled state of the
            // custom proxy fields.
            set
            {
                try
                {
                    switch (value)
                    {
                        case ProxyType.Auto:
                            rbProxyAuto.Checked = true;
                            break;

                        case ProxyType.None:
                            rbProxyNone.Checked = true;
                            break;

                        case ProxyType.Custom:
                            rbProxyCustom.Checked = true;
                            break;
                    }
                }
                catch (Exception ex)
                {
                    ExceptionManager.Publish(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Setting the text raises TextChanged when it differs, which reports through
        /// OnSettingChange; the username and password properties behave the same way.
        /// </summary>
        public string ProxyAddress
        {
            get
            {
                try
                {
                    return tbxProxyAddress.Text;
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
                    tbxProxyAddress.Text = value;
                }
                catch (Exception ex)
                {
                    ExceptionManager.Publish(ex, this, value);
                    throw;
                }
            }
        }

        public string ProxyUsername
        {
            get
            {
                try
                {
                    return tbxProxyUsername.Text;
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
                    tbxProxyUsername.Text = value;
                }
                catch (Exception ex)
                {
                    ExceptionManager.Publish(ex, this, value);
                    throw;
                }
            }
        }

        public string ProxyPassword
        {
            get
            {
                try
                {
                    return tbxProxyPassword.Text;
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
                    tbxProxyPassword.Text = value;
                }
                catch (Exception ex)
                {
                    ExceptionManager.Publish(ex, this);
                    throw;
                }
            }
        }

        #region Methods

        /// <summary>
        /// Applies the theme before handing the view and the page data to the presenter, so the
        /// presenter fills controls that are already themed.
        /// </summary>
        public override void ActivatePage(object pageDto)
        {
            try
            {
                SetTheme();
                presenter.SetView(this, pageDto);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, pageDto);
                throw;
            }
        }

        /// <summary>
        /// Lets the presenter act on the current control values before the page goes away.
        /// </summary>
        public override void OnClosing()
        {
            try
            {
                presenter.View_Closing();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Sets the minimum scrollable area from GetWantedSize, so AutoScroll shows scroll bars
        /// whenever the page is smaller than that size.
        /// </summary>
        void GeneralSettings_Load(object sender, EventArgs e)
        {
            try
            {
                AutoScrollMinSize = GetWantedSize(this);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e);
                throw;
            }
        }

        /// <summary>
        /// AutoScrollPosition is read back as negative offsets but must be set with positive ones,
        /// hence the negation of the axis that is not scrolling. Example: scrolled 40 px right, a
        /// vertical scroll to 120 reads X = -40 and sets (40, 120), keeping the horizontal offset.
        /// </summary>
        void GeneralSettings_Scroll(object sender, ScrollEventArgs e)
        {
            Point pos = default(Point);
            try
            {
                if (e.ScrollOrientation == ScrollOrientation.VerticalScroll)
                {
                    pos = AutoScrollPosition;
                    AutoScrollPosition = new Point(-pos.X, e.NewValue);
                }

                if (e.ScrollOrientation == ScrollOrientation.HorizontalScroll)
                {
                    pos = AutoScrollPosition;
                    AutoScrollPosition = new Point(e.NewValue, -pos.Y);
                }
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e, pos);
                throw;
            }
        }

        /// <summary>
        /// Not gated by IsReportChanges, so filling ProfilesNames or setting SelectedProfileName
        /// also reaches the presenter.
        /// </summary>
        void cbxProfile_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                presenter.SelectedProfileChanged(SelectedProfileName);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e);
                throw;
            }
        }

        /// <summary>
        /// Each checkbox handler below does only this: it routes the change through OnSettingChange
        /// so the reporting flag is checked in one place.
        /// </summary>
        void cbxTradeUntilMarginCall_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                OnSettingChange();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e);
                throw;
            }
        }

        void cbxAutoscan_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                OnSettingChange();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e);
                throw;
            }
        }

        void cbxLongShortBalances_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                OnSettingChange();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e);
                throw;
            }
        }

        void cbxShowClosePrice_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                OnSettingChange();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e);
                throw;
            }
        }

        void chbxStrategyLayoutToolTip_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                OnSettingChange();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e);
                throw;
            }
        }

        void chbxInstallUpdates_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                OnSettingChange();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e);
                throw;
            }
        }

        /// <summary>
        /// Wired to all three proxy radio buttons, so a switch raises it for the button losing the
        /// check and the one gaining it; each call rereads ProxyType from the radios and reports a
        /// change.
        /// </summary>
        void rbProxyAuto_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                SetProxy(ProxyType);
                OnSettingChange();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e);
                throw;
            }
        }

        /// <summary>
        /// Fires on every keystroke, so with reporting on each character typed reaches
        /// presenter.SettingsChanged.
        /// </summary>
        void tbxProxyAddress_TextChanged(object sender, EventArgs e)
        {
            try
            {
                OnSettingChange();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e);
                throw;
            }
        }

        void tbxProxyUsername_TextChanged(object sender, EventArgs e)
        {
            try
            {
                OnSettingChange();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e);
                throw;
            }
        }

        void tbxProxyPassword_TextChanged(object sender, EventArgs e)
        {
            try
            {
                OnSettingChange();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e);
                throw;
            }
        }

        /// <summary>
        /// Only Custom enables the address, username and password labels and boxes; Auto or None
        /// disables all six, while their text is kept and still returned by the getters.
        /// </summary>
        void SetProxy(ProxyType proxyType)
        {
            bool proxyControlled = false;
            try
            {
                proxyControlled = proxyType == ProxyType.Custom;
                lblProxyAddress.Enabled = proxyControlled;
                tbxProxyAddress.Enabled = proxyControlled;
                lblProxyUsername.Enabled = proxyControlled;
                tbxProxyUsername.Enabled = proxyControlled;
                lblProxyPassword.Enabled = proxyControlled;
                tbxProxyPassword.Enabled = proxyControlled;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, proxyType, proxyControlled);
                throw;
            }
        }

        /// <summary>
        /// Sends the selected profile name with each change, so a profile must be selected whenever
        /// reporting is on, or the SelectedProfileName getter throws.
        /// </summary>
        void OnSettingChange()
        {
            try
            {
                if (!IsReportChanges) return;

                presenter.SettingsChanged(SelectedProfileName);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Ignores the change while reporting is off, so loading the saved state does not count as
        /// a user decision.
        /// </summary>
        void chbxUsageStats_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (!IsReportChanges) return;

                presenter.CustomerExperienceProgramStateChanged();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e);
                throw;
            }
        }

        /// <summary>
        /// Goes through OnSettingChange, so the presenter sees a theme change like any other
        /// setting; the label shown next to the list states that a restart is needed.
        /// </summary>
        void cbxTheme_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                OnSettingChange();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e);
                throw;
            }
        }

        /// <summary>
        /// Releases the component container only on an explicit dispose, never during finalization,
        /// and always calls the base implementation afterwards.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && components != null)
                {
                    components.Dispose();
                }
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, disposing);
                throw;
            }
        }

        /// <summary>
        /// Creates every control, places it, sets tab order and wires each event handler, with
        /// layout suspended until all are added. The three proxy radio buttons are children of
        /// groupBox1, which keeps them mutually exclusive. Both combo boxes use DropDownList, so a
        /// selected item is always one of the loaded names. The password box uses
        /// UseSystemPasswordChar to mask input. Because handlers are attached here, later property
        /// writes raise them, which is why IsReportChanges gates reporting.
        /// </summary>
        void InitializeComponent()
        {
            try
            {
                label1 = new Label();
                cbxProfile = new ComboBox();
                groupSeparator2 = new Controls.GroupSeparator();
                cbxLongShortBalances = new CheckBox();
                cbxShowClosePrice = new CheckBox();
                cbxTradeUntilMarginCall = new CheckBox();
                cbxAutoscan = new CheckBox();
                groupSeparator1 = new Controls.GroupSeparator();
                chbxStrategyLayoutToolTip = new CheckBox();
                groupSeparator3 = new Controls.GroupSeparator();
                chbxInstallUpdates = new CheckBox();
                groupSeparator4 = new Controls.GroupSeparator();
                groupBox1 = new GroupBox();
                rbProxyCustom = new RadioButton();
                rbProxyNone = new RadioButton();
                rbProxyAuto = new RadioButton();
                lblProxyAddress = new Label();
                tbxProxyAddress = new TextBox();
                lblProxyUsername = new Label();
                tbxProxyUsername = new TextBox();
                tbxProxyPassword = new TextBox();
                lblProxyPassword = new Label();
                chbxUsageStats = new CheckBox();
                label2 = new Label();
                cbxTheme = new ComboBox();
                groupBox1.SuspendLayout();
                SuspendLayout();
                // 
                // label1
                // 
                label1.AutoSize = true;
                label1.Location = new Point(29, 23);
                label1.Name = "label1";
                label1.Size = new Size(77, 15);
                label1.TabIndex = 103;
                label1.Text = "Active profile";
                // 
                // cbxProfile
                // 
                cbxProfile.DropDownStyle = ComboBoxStyle.DropDownList;
                cbxProfile.FormattingEnabled = true;
                cbxProfile.Location = new Point(250, 20);
                cbxProfile.Name = "cbxProfile";
                cbxProfile.Size = new Size(128, 23);
                cbxProfile.TabIndex = 0;
                cbxProfile.SelectedIndexChanged += cbxProfile_SelectedIndexChanged;
                // 
                // groupSeparator2
                // 
                groupSeparator2.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
                groupSeparator2.ForeColor = Color.DodgerBlue;
                groupSeparator2.Location = new Point(23, 157);
                groupSeparator2.Name = "groupSeparator2";
                groupSeparator2.Size = new Size(432, 27);
                groupSeparator2.TabIndex = 104;
                groupSeparator2.TabStop = false;
                groupSeparator2.Text = "Balance / Equity Chart";
                // 
                // cbxLongShortBalances
                // 
                cbxLongShortBalances.AutoSize = true;
                cbxLongShortBalances.Location = new Point(32, 190);
                cbxLongShortBalances.Name = "cbxLongShortBalances";
                cbxLongShortBalances.Size = new Size(357, 19);
                cbxLongShortBalances.TabIndex = 201;
                cbxLongShortBalances.Text = "Show long and short balance lines on the Balance/Equity Chart";
                cbxLongShortBalances.UseVisualStyleBackColor = true;
                cbxLongShortBalances.CheckedChanged += cbxLongShortBalances_CheckedChanged;
                // 
                // cbxShowClosePrice
                // 
                cbxShowClosePrice.AutoSize = true;
                cbxShowClosePrice.Location = new Point(32, 215);
                cbxShowClosePrice.Name = "cbxShowClosePrice";
                cbxShowClosePrice.Size = new Size(325, 19);
                cbxShowClosePrice.TabIndex = 202;
                cbxShowClosePrice.Text = "Show the market close price on the Balance/Equity Chart";
                cbxShowClosePrice.UseVisualStyleBackColor = true;
                cbxShowClosePrice.CheckedChanged += cbxShowClosePrice_CheckedChanged;
                // 
                // cbxTradeUntilMarginCall
                // 
                cbxTradeUntilMarginCall.AutoSize = true;
                cbxTradeUntilMarginCall.Location = new Point(32, 102);
                cbxTradeUntilMarginCall.Name = "cbxTradeUntilMarginCall";
                cbxTradeUntilMarginCall.Size = new Size(200, 19);
                cbxTradeUntilMarginCall.TabIndex = 101;
                cbxTradeUntilMarginCall.Text = "Close a position on a Margin Call";
                cbxTradeUntilMarginCall.UseVisualStyleBackColor = true;
                cbxTradeUntilMarginCall.CheckedChanged += cbxTradeUntilMarginCall_CheckedChanged;
                // 
                // cbxAutoscan
                // 
                cbxAutoscan.AutoSize = true;
                cbxAutoscan.Location = new Point(32, 127);
                cbxAutoscan.Name = "cbxAutoscan";
                cbxAutoscan.Size = new Size(390, 19);
                cbxAutoscan.TabIndex = 102;
                cbxAutoscan.Text = "Use all available shorter periods and tick data to improve the backtest";
                cbxAutoscan.UseVisualStyleBackColor = true;
                cbxAutoscan.CheckedChanged += cbxAutoscan_CheckedChanged;
                // 
                // groupSeparator1
                // 
                groupSeparator1.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
                groupSeparator1.ForeColor = Color.DodgerBlue;
                groupSeparator1.Location = new Point(23, 69);
                groupSeparator1.Name = "groupSeparator1";
                groupSeparator1.Size = new Size(432, 27);
                groupSeparator1.TabIndex = 104;
                groupSeparator1.TabStop = false;
                groupSeparator1.Text = "Backtester";
                // 
                // chbxStrategyLayoutToolTip
                // 
                chbxStrategyLayoutToolTip.AutoSize = true;
                chbxStrategyLayoutToolTip.Location = new Point(32, 313);
                chbxStrategyLayoutToolTip.Name = "chbxStrategyLayoutToolTip";
                chbxStrategyLayoutToolTip.Size = new Size(380, 19);
                chbxStrategyLayoutToolTip.TabIndex = 203;
                chbxStrategyLayoutToolTip.Text = "Show a pop-up details panel when the mouse is over a strategy slot";
                chbxStrategyLayoutToolTip.UseVisualStyleBackColor = true;
                chbxStrategyLayoutToolTip.CheckedChanged += chbxStrategyLayoutToolTip_CheckedChanged;
                // 
                // groupSeparator3
                // 
                groupSeparator3.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
                groupSeparator3.ForeColor = Color.DodgerBlue;
                groupSeparator3.Location = new Point(23, 250);
                groupSeparator3.Name = "groupSeparator3";
                groupSeparator3.Size = new Size(432, 27);
                groupSeparator3.TabIndex = 104;
                groupSeparator3.TabStop = false;
                groupSeparator3.Text = "Program";
                // 
                // chbxInstallUpdates
                // 
                chbxInstallUpdates.AutoSize = true;
                chbxInstallUpdates.Location = new Point(32, 338);
                chbxInstallUpdates.Name = "chbxInstallUpdates";
                chbxInstallUpdates.Size = new Size(236, 19);
                chbxInstallUpdates.TabIndex = 301;
                chbxInstallUpdates.Text = "Check and install updates automatically";
                chbxInstallUpdates.UseVisualStyleBackColor = true;
                chbxInstallUpdates.CheckedChanged += chbxInstallUpdates_CheckedChanged;
                // 
                // groupSeparator4
                // 
                groupSeparator4.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
                groupSeparator4.ForeColor = Color.DodgerBlue;
                groupSeparator4.Location = new Point(23, 398);
                groupSeparator4.Name = "groupSeparator4";
                groupSeparator4.Size = new Size(432, 27);
                groupSeparator4.TabIndex = 107;
                groupSeparator4.TabStop = false;
                groupSeparator4.Text = "Networking";
                // 
                // groupBox1
                // 
                groupBox1.Controls.Add(rbProxyCustom);
                groupBox1.Controls.Add(rbProxyNone);
                groupBox1.Controls.Add(rbProxyAuto);
                groupBox1.Location = new Point(32, 431);
                groupBox1.Name = "groupBox1";
                groupBox1.Size = new Size(317, 113);
                groupBox1.TabIndex = 108;
                groupBox1.TabStop = false;
                groupBox1.Text = "Proxy Type";
                // 
                // rbProxyCustom
                // 
                rbProxyCustom.AutoSize = true;
                rbProxyCustom.Location = new Point(7, 75);
                rbProxyCustom.Name = "rbProxyCustom";
                rbProxyCustom.Size = new Size(143, 19);
                rbProxyCustom.TabIndex = 403;
                rbProxyCustom.TabStop = true;
                rbProxyCustom.Text = "Custom proxy settings";
                rbProxyCustom.UseVisualStyleBackColor = true;
                rbProxyCustom.CheckedChanged += rbProxyAuto_CheckedChanged;
                // 
                // rbProxyNone
                // 
                rbProxyNone.AutoSize = true;
                rbProxyNone.Location = new Point(7, 49);
                rbProxyNone.Name = "rbProxyNone";
                rbProxyNone.Size = new Size(54, 19);
                rbProxyNone.TabIndex = 402;
                rbProxyNone.TabStop = true;
                rbProxyNone.Text = "None";
                rbProxyNone.UseVisualStyleBackColor = true;
                rbProxyNone.CheckedChanged += rbProxyAuto_CheckedChanged;
                // 
                // rbProxyAuto
                // 
                rbProxyAuto.AutoSize = true;
                rbProxyAuto.Location = new Point(7, 23);
                rbProxyAuto.Name = "rbProxyAuto";
                rbProxyAuto.Size = new Size(248, 19);
                rbProxyAuto.TabIndex = 401;
                rbProxyAuto.TabStop = true;
                rbProxyAuto.Text = "Automatic (uses Internet Explorer settings)";
                rbProxyAuto.UseVisualStyleBackColor = true;
                rbProxyAuto.CheckedChanged += rbProxyAuto_CheckedChanged;
                // 
                // lblProxyAddress
                // 
                lblProxyAddress.AutoSize = true;
                lblProxyAddress.Location = new Point(355, 431);
                lblProxyAddress.Name = "lblProxyAddress";
                lblProxyAddress.Size = new Size(293, 15);
                lblProxyAddress.TabIndex = 109;
                lblProxyAddress.Text = "Proxy Address (Example: http://proxyadress.com:8080)";
                // 
                // tbxProxyAddress
                // 
                tbxProxyAddress.Location = new Point(358, 449);
                tbxProxyAddress.Name = "tbxProxyAddress";
                tbxProxyAddress.Size = new Size(301, 23);
                tbxProxyAddress.TabIndex = 404;
                tbxProxyAddress.TextChanged += tbxProxyAddress_TextChanged;
                // 
                // lblProxyUsername
                // 
                lblProxyUsername.AutoSize = true;
                lblProxyUsername.Location = new Point(355, 481);
                lblProxyUsername.Name = "lblProxyUsername";
                lblProxyUsername.Size = new Size(92, 15);
                lblProxyUsername.TabIndex = 111;
                lblProxyUsername.Text = "Proxy Username";
                // 
                // tbxProxyUsername
                // 
                tbxProxyUsername.Location = new Point(507, 478);
                tbxProxyUsername.Name = "tbxProxyUsername";
                tbxProxyUsername.Size = new Size(152, 23);
                tbxProxyUsername.TabIndex = 405;
                tbxProxyUsername.TextChanged += tbxProxyUsername_TextChanged;
                // 
                // tbxProxyPassword
                // 
                tbxProxyPassword.Location = new Point(507, 507);
                tbxProxyPassword.Name = "tbxProxyPassword";
                tbxProxyPassword.Size = new Size(152, 23);
                tbxProxyPassword.TabIndex = 406;
                tbxProxyPassword.UseSystemPasswordChar = true;
                tbxProxyPassword.TextChanged += tbxProxyPassword_TextChanged;
                // 
                // lblProxyPassword
                // 
                lblProxyPassword.AutoSize = true;
                lblProxyPassword.Location = new Point(355, 510);
                lblProxyPassword.Name = "lblProxyPassword";
                lblProxyPassword.Size = new Size(89, 15);
                lblProxyPassword.TabIndex = 113;
                lblProxyPassword.Text = "Proxy Password";
                // 
                // chbxUsageStats
                // 
                chbxUsageStats.AutoSize = true;
                chbxUsageStats.Location = new Point(32, 363);
                chbxUsageStats.Name = "chbxUsageStats";
                chbxUsageStats.Size = new Size(385, 19);
                chbxUsageStats.TabIndex = 302;
                chbxUsageStats.Text = "Help improving Forex Strategy Builder Professional (Recommended)";
                chbxUsageStats.UseVisualStyleBackColor = true;
                chbxUsageStats.CheckedChanged += chbxUsageStats_CheckedChanged;
                // 
                // label2
                // 
                label2.AutoSize = true;
                label2.Location = new Point(29, 282);
                label2.Name = "label2";
                label2.Size = new Size(174, 15);
                label2.TabIndex = 407;
                label2.Text = "Color theme (Requires a restart)";
                // 
                // cbxTheme
                // 
                cbxTheme.DropDownStyle = ComboBoxStyle.DropDownList;
                cbxTheme.FormattingEnabled = true;
                cbxTheme.Location = new Point(282, 279);
                cbxTheme.Name = "cbxTheme";
                cbxTheme.Size = new Size(153, 23);
                cbxTheme.TabIndex = 408;
                cbxTheme.SelectedIndexChanged += cbxTheme_SelectedIndexChanged;
                // 
                // GeneralSettings
                // 
                AutoScaleMode = AutoScaleMode.Inherit;
                AutoScroll = true;
                BackColor = SystemColors.Control;
                Controls.Add(cbxTheme);
                Controls.Add(label2);
                Controls.Add(tbxProxyPassword);
                Controls.Add(lblProxyPassword);
                Controls.Add(tbxProxyUsername);
                Controls.Add(lblProxyUsername);
                Controls.Add(tbxProxyAddress);
                Controls.Add(lblProxyAddress);
                Controls.Add(groupBox1);
                Controls.Add(groupSeparator4);
                Controls.Add(chbxStrategyLayoutToolTip);
                Controls.Add(chbxUsageStats);
                Controls.Add(chbxInstallUpdates);
                Controls.Add(cbxAutoscan);
                Controls.Add(cbxTradeUntilMarginCall);
                Controls.Add(cbxShowClosePrice);
                Controls.Add(cbxLongShortBalances);
                Controls.Add(groupSeparator3);
                Controls.Add(groupSeparator2);
                Controls.Add(groupSeparator1);
                Controls.Add(label1);
                Controls.Add(cbxProfile);
                Name = "GeneralSettings";
                Size = new Size(702, 563);
                Load += GeneralSettings_Load;
                Scroll += GeneralSettings_Scroll;
                groupBox1.ResumeLayout(false);
                groupBox1.PerformLayout();
                ResumeLayout(false);
                PerformLayout();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this);
                throw;
            }
        }

        #endregion Methods
    }
}
