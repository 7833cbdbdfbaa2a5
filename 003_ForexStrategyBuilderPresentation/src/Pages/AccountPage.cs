/*
 * Account settings page of a Windows Forms control panel, acting as a view whose presenter
 * supplies the data and receives the user's edits. Setters such as ProfilesNames, Symbols and
 * AccountExchangeRate let the presenter fill the controls, and the control event handlers call
 * back into the presenter with the current selections. IsReportChanges gates the account and
 * exchange-rate notifications, so values can be loaded without each one being echoed back. The
 * presenter constructor must be used before ActivatePage, which themes the page and then passes
 * this view to the presenter.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ForexStrategyBuilder.Presentation.Controls;
using ForexStrategyBuilder.Presentation.Interfaces;

namespace ForexStrategyBuilder.Presentation.Pages
{
    public sealed class AccountPage : BasePage, IAccountPage
    {
        /// <summary>
        /// Assigned only by the constructor that takes a presenter; ActivatePage, OnClosing and the
        /// event handlers all call through it.
        /// </summary>
        private readonly IAccountPagePresenter accountPagePresenter;
        /// <summary>
        /// While false, AccountChanged, the currency handler and the exchange-rate handler return
        /// early; the profile, data source and symbol handlers are not gated.
        /// </summary>
        private bool isReportChanges;

        #region Constructors

        public AccountPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chains to the parameterless constructor so the controls exist before the presenter and
        /// page names are set.
        /// </summary>
        public AccountPage(IAccountPagePresenter presenter) : this()
        {
            if (presenter == null)
                throw new ArgumentNullException("presenter");

            accountPagePresenter = presenter;

            PageName = "Account";
            RegionName = "Control Panel";
        }

        #endregion

        #region Methods

        public bool IsReportChanges
        {
            private get { return isReportChanges; }
            set { isReportChanges = value; }
        }

        /// <summary>
        /// Called from a worker thread, it re-runs itself on the UI thread through Invoke, which
        /// blocks until done, and then returns without touching the button again.
        /// </summary>
        public void SetUpdateRatesButtonEnabled(bool enabled)
        {
            if (btnUpdateRates.InvokeRequired)
            {
                Action<bool> action = SetUpdateRatesButtonEnabled;
                btnUpdateRates.Invoke(action, enabled);
                return;
            }

            btnUpdateRates.Enabled = enabled;
        }

        /// <summary>
        /// The theme is applied before the presenter receives the view and pageDto.
        /// </summary>
        public override void ActivatePage(object pageDto)
        {
            SetTheme();
            accountPagePresenter.SetView(this, pageDto);
        }

        public override void OnClosing()
        {
            accountPagePresenter.View_Closing();
        }

        #region Control events

        private void AccountPage_Load(object sender, EventArgs e)
        {
            AutoScrollMinSize = GetWantedSize(this);
        }

        /// <summary>
        /// AutoScrollPosition is read back as negative offsets but set with positive ones, so the
        /// untouched axis is negated; for example, with the page scrolled 30 pixels right the
        /// getter gives X = -30, and writing 30 keeps that horizontal position during a vertical
        /// scroll.
        /// </summary>
        private void AccountPage_Scroll(object sender, ScrollEventArgs e)
        {
            if (e.ScrollOrientation == ScrollOrientation.VerticalScroll)
            {
                Point point = AutoScrollPosition;
                AutoScrollPosition = new Point(-point.X, e.NewValue);
            }
            if (e.ScrollOrientation == ScrollOrientation.HorizontalScroll)
            {
                Point point = AutoScrollPosition;
                AutoScrollPosition = new Point(e.NewValue, -point.Y);
            }
        }

        private void cbxProfile_SelectedIndexChanged(object sender, EventArgs e)
        {
            accountPagePresenter.SelectedProfileChanged(SelectedProfileName);
        }

        private void cbxDataSource_SelectedIndexChanged(object sender, EventArgs e)
        {
            accountPagePresenter.SelectedDataSourceChanged(SelectedDataSourceName);
        }

        private void cbxSymbol_SelectedIndexChanged(object sender, EventArgs e)
        {
            accountPagePresenter.SelectedSymbolChanged(SelectedDataSourceName, SelectedSymbol);
        }

        private void nudAccountExchangeRate_ValueChanged(object sender, EventArgs e)
        {
            if (!IsReportChanges)
                return;

            accountPagePresenter.AccountExchangeRateChanged(SelectedDataSourceName, SelectedSymbol);
        }

        /// <summary>
        /// AccountChanged checks the flag again, and then the rates are refreshed for the newly
        /// chosen currency.
        /// </summary>
        private void cbxAccountCurrency_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!IsReportChanges)
                return;

            AccountChanged();

            accountPagePresenter.UpdateRates(AccountCurrency);
        }

        private void nudLeverage_ValueChanged(object sender, EventArgs e)
        {
            AccountChanged();
        }

        private void nudInitialAccount_ValueChanged(object sender, EventArgs e)
        {
            AccountChanged();
        }

        private void rbtnIsInfoInCurrency_CheckedChanged(object sender, EventArgs e)
        {
            AccountChanged();
        }

        private void rbtnIsInfoInPoints_CheckedChanged(object sender, EventArgs e)
        {
            AccountChanged();
        }

        #endregion

        /// <summary>
        /// Shared by the leverage, initial account, currency and output radio handlers; the
        /// presenter receives only the selected profile name.
        /// </summary>
        private void AccountChanged()
        {
            if (!IsReportChanges)
                return;

            accountPagePresenter.AccountChanged(SelectedProfileName);
        }

        private void btnUpdateRates_Click(object sender, EventArgs e)
        {
            accountPagePresenter.UpdateRates(AccountCurrency);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Expects at least one name; after Clear the index is -1, so selecting index 0 raises
        /// SelectedIndexChanged and the presenter is told about the first profile.
        /// </summary>
        public string[] ProfilesNames
        {
            set
            {
                cbxProfile.Items.Clear();
                foreach (var name in value)
                    cbxProfile.Items.Add(name);

                cbxProfile.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Reads the current selection, so the combo box must hold a selected item.
        /// </summary>
        public string SelectedProfileName
        {
            get { return cbxProfile.SelectedItem.ToString(); }
            set { cbxProfile.SelectedItem = value; }
        }

        public string AccountCurrency
        {
            get { return cbxAccountCurrency.SelectedItem.ToString(); }
            set { cbxAccountCurrency.SelectedItem = value; }
        }

        public int InitialAccount
        {
            get { return (int)nudInitialAccount.Value; }
            // Inside BeginInit/EndInit the range check is deferred, and EndInit then clamps the
            // value, so 5 becomes the minimum of 10 instead of throwing.
            set
            {
                nudInitialAccount.BeginInit();
                nudInitialAccount.Value = value;
                nudInitialAccount.EndInit();
            }
        }

        public int Leverage
        {
            get { return (int)nudLeverage.Value; }
            // No init wrapper here, so a value outside 1 to 1000 throws
            // ArgumentOutOfRangeException.
            set { nudLeverage.Value = value; }
        }

        public bool IsInfoInCurrency
        {
            get { return rbtnIsInfoInCurrency.Checked; }
            // Both buttons are set because unchecking one radio button does not check its partner;
            // each CheckedChanged can reach AccountChanged.
            set
            {
                rbtnIsInfoInCurrency.Checked = value;
                rbtnIsInfoInPoints.Checked = !value;
            }
        }

        public string[] DataSourceNames
        {
            set
            {
                cbxDataSource.Items.Clear();
                foreach (var name in value)
                    cbxDataSource.Items.Add(name);

                cbxDataSource.SelectedIndex = 0;
            }
        }

        public string SelectedDataSourceName
        {
            get { return cbxDataSource.SelectedItem.ToString(); }
            set { cbxDataSource.SelectedItem = value; }
        }

        /// <summary>
        /// Unlike the profile and data source lists, an empty array leaves the list empty with
        /// nothing selected.
        /// </summary>
        public string[] Symbols
        {
            set
            {
                cbxSymbol.Items.Clear();
                if (value.Length == 0)
                    return;

                foreach (var name in value)
                    cbxSymbol.Items.Add(name);

                cbxSymbol.SelectedIndex = 0;
            }
        }

        public string SelectedSymbol
        {
            get { return cbxSymbol.SelectedItem.ToString(); }
            // Falls back to the first item when no entry's text matches, and if several match, the
            // last one wins; the list must not be empty, since Items[0] is read first.
            set
            {
                object obj = cbxSymbol.Items[0];
                foreach (object item in cbxSymbol.Items)
                    if (item.ToString() == value)
                        obj = item;

                cbxSymbol.SelectedItem = obj;
            }
        }

        public double AccountExchangeRate
        {
            get { return (double)nudAccountExchangeRate.Value; }
            // The double is converted to decimal and, as with InitialAccount, clamped by EndInit
            // to the control's range of 0 to 10000.
            set
            {
                nudAccountExchangeRate.BeginInit();
                nudAccountExchangeRate.Value = (decimal)value;
                nudAccountExchangeRate.EndInit();
            }
        }

        public string RateInfo
        {
            set { tbxAccountExchangeRateInfo.Text = value; }
        }

        public bool IsRateEnabled
        {
            set { nudAccountExchangeRate.Enabled = value; }
        }

        public string AccountExchangeRateError
        {
            set { errorProvider.SetError(nudAccountExchangeRate, value); }
        }

        #endregion

        #region Control overrides

        /// <summary>
        /// The components container owns the error provider, so disposing it releases that as well.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer generated code

        private IContainer components;

        /// <summary>
        /// The layout was produced by the designer: it creates the controls, sets their bounds and
        /// attaches every event handler above; the currency list is fixed to the four codes added
        /// here.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            var resources = new ComponentResourceManager(typeof (AccountPage));
            groupBox1 = new GroupBox();
            rbtnIsInfoInCurrency = new RadioButton();
            rbtnIsInfoInPoints = new RadioButton();
            btnUpdateRates = new Button();
            label1 = new Label();
            lblInfo = new Label();
            nudAccountExchangeRate = new NumericUpDown();
            groupSeparator2 = new GroupSeparator();
            tbxAccountExchangeRateInfo = new TextBox();
            groupSeparator1 = new GroupSeparator();
            label2 = new Label();
            lblAccountExchangeRate = new Label();
            cbxSymbol = new ComboBox();
            cbxProfile = new ComboBox();
            cbxDataSource = new ComboBox();
            label3 = new Label();
            lblLeverage = new Label();
            lblDataSource = new Label();
            nudLeverage = new NumericUpDown();
            nudInitialAccount = new NumericUpDown();
            lblInitialAccount = new Label();
            lblAccountCurrency = new Label();
            cbxAccountCurrency = new ComboBox();
            errorProvider = new ErrorProvider(components);
            groupBox1.SuspendLayout();
            ((ISupportInitialize) nudAccountExchangeRate).BeginInit();
            ((ISupportInitialize) nudLeverage).BeginInit();
            ((ISupportInitialize) nudInitialAccount).BeginInit();
            ((ISupportInitialize) errorProvider).BeginInit();
            SuspendLayout();
            groupBox1.Controls.Add(rbtnIsInfoInCurrency);
            groupBox1.Controls.Add(rbtnIsInfoInPoints);
            groupBox1.Location = new Point(32, 203);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new Size(346, 77);
            groupBox1.TabIndex = 23;
            groupBox1.TabStop = false;
            groupBox1.Text = "Output";
            // 
            // rbtnIsInfoInCurrency
            // 
            rbtnIsInfoInCurrency.AutoSize = true;
            rbtnIsInfoInCurrency.Location = new Point(10, 22);
            rbtnIsInfoInCurrency.Name = "rbtnIsInfoInCurrency";
            rbtnIsInfoInCurrency.Size = new Size(191, 19);
            rbtnIsInfoInCurrency.TabIndex = 24;
            rbtnIsInfoInCurrency.TabStop = true;
            rbtnIsInfoInCurrency.Text = "Display information in currency";
            rbtnIsInfoInCurrency.UseVisualStyleBackColor = true;
            rbtnIsInfoInCurrency.CheckedChanged += rbtnIsInfoInCurrency_CheckedChanged;
            // 
            // rbtnIsInfoInPoints
            // 
            rbtnIsInfoInPoints.AutoSize = true;
            rbtnIsInfoInPoints.Location = new Point(10, 47);
            rbtnIsInfoInPoints.Name = "rbtnIsInfoInPoints";
            rbtnIsInfoInPoints.Size = new Size(178, 19);
            rbtnIsInfoInPoints.TabIndex = 25;
            rbtnIsInfoInPoints.TabStop = true;
            rbtnIsInfoInPoints.Text = "Display information in points";
            rbtnIsInfoInPoints.UseVisualStyleBackColor = true;
            rbtnIsInfoInPoints.CheckedChanged += rbtnIsInfoInPoints_CheckedChanged;
            // 
            // btnUpdateRates
            // 
            btnUpdateRates.Image = Properties.Resources.refresh_black;
            btnUpdateRates.ImageAlign = ContentAlignment.MiddleLeft;
            btnUpdateRates.Location = new Point(384, 391);
            btnUpdateRates.Name = "btnUpdateRates";
            btnUpdateRates.Size = new Size(136, 31);
            btnUpdateRates.TabIndex = 34;
            btnUpdateRates.Text = "Update";
            btnUpdateRates.UseVisualStyleBackColor = true;
            btnUpdateRates.Click += btnUpdateRates_Click;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(29, 23);
            label1.Name = "label1";
            label1.Size = new Size(77, 15);
            label1.TabIndex = 101;
            label1.Text = "Active profile";
            // 
            // lblInfo
            // 
            lblInfo.Location = new Point(29, 435);
            lblInfo.Name = "lblInfo";
            lblInfo.Size = new Size(491, 66);
            lblInfo.TabIndex = 100;
            lblInfo.Text = resources.GetString("lblInfo.Text");
            // 
            // nudAccountExchangeRate
            // 
            nudAccountExchangeRate.DecimalPlaces = 5;
            nudAccountExchangeRate.Increment = new decimal(new[] {1, 0, 0, 327680});
            nudAccountExchangeRate.Location = new Point(384, 358);
            nudAccountExchangeRate.Maximum = new decimal(new[] {10000, 0, 0, 0});
            nudAccountExchangeRate.Name = "nudAccountExchangeRate";
            nudAccountExchangeRate.Size = new Size(136, 23);
            nudAccountExchangeRate.TabIndex = 33;
            nudAccountExchangeRate.ValueChanged += nudAccountExchangeRate_ValueChanged;
            // 
            // groupSeparator2
            // 
            groupSeparator2.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 204);
            groupSeparator2.ForeColor = Color.DodgerBlue;
            groupSeparator2.Location = new Point(23, 292);
            groupSeparator2.Name = "groupSeparator2";
            groupSeparator2.Size = new Size(497, 27);
            groupSeparator2.TabIndex = 3;
            groupSeparator2.TabStop = false;
            groupSeparator2.Text = "Account Exchange Rate";
            // 
            // tbxAccountExchangeRateInfo
            // 
            tbxAccountExchangeRateInfo.Location = new Point(250, 356);
            tbxAccountExchangeRateInfo.Name = "tbxAccountExchangeRateInfo";
            tbxAccountExchangeRateInfo.ReadOnly = true;
            tbxAccountExchangeRateInfo.Size = new Size(128, 23);
            tbxAccountExchangeRateInfo.TabIndex = 32;
            tbxAccountExchangeRateInfo.TabStop = false;
            // 
            // groupSeparator1
            // 
            groupSeparator1.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 204);
            groupSeparator1.ForeColor = Color.DodgerBlue;
            groupSeparator1.Location = new Point(23, 69);
            groupSeparator1.Name = "groupSeparator1";
            groupSeparator1.Size = new Size(497, 27);
            groupSeparator1.TabIndex = 3;
            groupSeparator1.TabStop = false;
            groupSeparator1.Text = "Account";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new Point(29, 398);
            label2.Name = "label2";
            label2.Size = new Size(260, 15);
            label2.TabIndex = 100;
            label2.Text = "Update all account exchange rates from Internet";
            // 
            // lblAccountExchangeRate
            // 
            lblAccountExchangeRate.AutoSize = true;
            lblAccountExchangeRate.Location = new Point(29, 360);
            lblAccountExchangeRate.Name = "lblAccountExchangeRate";
            lblAccountExchangeRate.Size = new Size(128, 15);
            lblAccountExchangeRate.TabIndex = 100;
            lblAccountExchangeRate.Text = "Account exchange rate";
            // 
            // cbxSymbol
            // 
            cbxSymbol.DropDownStyle = ComboBoxStyle.DropDownList;
            cbxSymbol.FormattingEnabled = true;
            cbxSymbol.Location = new Point(384, 326);
            cbxSymbol.Name = "cbxSymbol";
            cbxSymbol.Size = new Size(136, 23);
            cbxSymbol.TabIndex = 31;
            cbxSymbol.SelectedIndexChanged += cbxSymbol_SelectedIndexChanged;
            // 
            // cbxProfile
            // 
            cbxProfile.DropDownStyle = ComboBoxStyle.DropDownList;
            cbxProfile.FormattingEnabled = true;
            cbxProfile.Location = new Point(250, 20);
            cbxProfile.Name = "cbxProfile";
            cbxProfile.Size = new Size(128, 23);
            cbxProfile.TabIndex = 10;
            cbxProfile.SelectedIndexChanged += cbxProfile_SelectedIndexChanged;
            // 
            // cbxDataSource
            // 
            cbxDataSource.DropDownStyle = ComboBoxStyle.DropDownList;
            cbxDataSource.FormattingEnabled = true;
            cbxDataSource.Location = new Point(250, 326);
            cbxDataSource.Name = "cbxDataSource";
            cbxDataSource.Size = new Size(128, 23);
            cbxDataSource.TabIndex = 30;
            cbxDataSource.SelectedIndexChanged += cbxDataSource_SelectedIndexChanged;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new Point(247, 177);
            label3.Name = "label3";
            label3.Size = new Size(21, 15);
            label3.TabIndex = 100;
            label3.Text = "1 /";
            // 
            // lblLeverage
            // 
            lblLeverage.AutoSize = true;
            lblLeverage.Location = new Point(29, 172);
            lblLeverage.Name = "lblLeverage";
            lblLeverage.Size = new Size(54, 15);
            lblLeverage.TabIndex = 100;
            lblLeverage.Text = "Leverage";
            // 
            // lblDataSource
            // 
            lblDataSource.AutoSize = true;
            lblDataSource.Location = new Point(29, 329);
            lblDataSource.Name = "lblDataSource";
            lblDataSource.Size = new Size(135, 15);
            lblDataSource.TabIndex = 100;
            lblDataSource.Text = "Data source and Symbol";
            // 
            // nudLeverage
            // 
            nudLeverage.Location = new Point(278, 173);
            nudLeverage.Maximum = new decimal(new[] {1000, 0, 0, 0});
            nudLeverage.Minimum = new decimal(new[] {1, 0, 0, 0});
            nudLeverage.Name = "nudLeverage";
            nudLeverage.Size = new Size(100, 23);
            nudLeverage.TabIndex = 22;
            nudLeverage.Value = new decimal(new[] {100, 0, 0, 0});
            nudLeverage.ValueChanged += nudLeverage_ValueChanged;
            // 
            // nudInitialAccount
            // 
            nudInitialAccount.Increment = new decimal(new[] {10, 0, 0, 0});
            nudInitialAccount.Location = new Point(250, 144);
            nudInitialAccount.Maximum = new decimal(new[] {1000000, 0, 0, 0});
            nudInitialAccount.Minimum = new decimal(new[] {10, 0, 0, 0});
            nudInitialAccount.Name = "nudInitialAccount";
            nudInitialAccount.Size = new Size(128, 23);
            nudInitialAccount.TabIndex = 21;
            nudInitialAccount.ThousandsSeparator = true;
            nudInitialAccount.Value = new decimal(new[] {10000, 0, 0, 0});
            nudInitialAccount.ValueChanged += nudInitialAccount_ValueChanged;
            // 
            // lblInitialAccount
            // 
            lblInitialAccount.AutoSize = true;
            lblInitialAccount.Location = new Point(29, 141);
            lblInitialAccount.Name = "lblInitialAccount";
            lblInitialAccount.Size = new Size(82, 15);
            lblInitialAccount.TabIndex = 100;
            lblInitialAccount.Text = "Initial account";
            // 
            // lblAccountCurrency
            // 
            lblAccountCurrency.AutoSize = true;
            lblAccountCurrency.Location = new Point(29, 111);
            lblAccountCurrency.Name = "lblAccountCurrency";
            lblAccountCurrency.Size = new Size(101, 15);
            lblAccountCurrency.TabIndex = 100;
            lblAccountCurrency.Text = "Account currency";
            // 
            // cbxAccountCurrency
            // 
            cbxAccountCurrency.DropDownStyle = ComboBoxStyle.DropDownList;
            cbxAccountCurrency.FormattingEnabled = true;
            cbxAccountCurrency.Items.AddRange(new object[]
                                                  {
                                                      "USD",
                                                      "EUR",
                                                      "GBP",
                                                      "JPY"
                                                  });
            cbxAccountCurrency.Location = new Point(250, 108);
            cbxAccountCurrency.Name = "cbxAccountCurrency";
            cbxAccountCurrency.Size = new Size(128, 23);
            cbxAccountCurrency.TabIndex = 20;
            cbxAccountCurrency.SelectedIndexChanged += cbxAccountCurrency_SelectedIndexChanged;
            // 
            // errorProvider
            // 
            errorProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
            errorProvider.ContainerControl = this;
            errorProvider.Icon = (Icon) resources.GetObject("errorProvider.Icon");
            // 
            // AccountPage
            // 
            AutoScaleMode = AutoScaleMode.Inherit;
            AutoScroll = true;
            BackColor = SystemColors.Control;
            Controls.Add(groupBox1);
            Controls.Add(btnUpdateRates);
            Controls.Add(label1);
            Controls.Add(lblInfo);
            Controls.Add(nudAccountExchangeRate);
            Controls.Add(groupSeparator2);
            Controls.Add(tbxAccountExchangeRateInfo);
            Controls.Add(groupSeparator1);
            Controls.Add(label2);
            Controls.Add(lblAccountExchangeRate);
            Controls.Add(cbxSymbol);
            Controls.Add(cbxProfile);
            Controls.Add(cbxDataSource);
            Controls.Add(label3);
            Controls.Add(lblLeverage);
            Controls.Add(lblDataSource);
            Controls.Add(nudLeverage);
            Controls.Add(nudInitialAccount);
            Controls.Add(lblInitialAccount);
            Controls.Add(lblAccountCurrency);
            Controls.Add(cbxAccountCurrency);
            Name = "AccountPage";
            Size = new Size(543, 515);
            Load += AccountPage_Load;
            Scroll += AccountPage_Scroll;
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            ((ISupportInitialize) nudAccountExchangeRate).EndInit();
            ((ISupportInitialize) nudLeverage).EndInit();
            ((ISupportInitialize) nudInitialAccount).EndInit();
            ((ISupportInitialize) errorProvider).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        private ComboBox cbxProfile;
        private Label lblLeverage;
        private NumericUpDown nudInitialAccount;
        private Label lblInitialAccount;
        private ComboBox cbxAccountCurrency;
        private Label lblAccountCurrency;
        private RadioButton rbtnIsInfoInPoints;
        private RadioButton rbtnIsInfoInCurrency;
        private ComboBox cbxDataSource;
        private Label lblDataSource;
        private Label lblInfo;
        private NumericUpDown nudAccountExchangeRate;
        private TextBox tbxAccountExchangeRateInfo;
        private Label lblAccountExchangeRate;
        private ComboBox cbxSymbol;
        private ErrorProvider errorProvider;
        private GroupSeparator groupSeparator2;
        private GroupSeparator groupSeparator1;
        private Label label1;
        private Button btnUpdateRates;
        private Label label2;
        private GroupBox groupBox1;
        private NumericUpDown nudLeverage;
        private Label label3;
        #endregion
    }
}
