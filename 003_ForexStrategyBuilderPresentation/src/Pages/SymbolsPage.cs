/*
 * Implements the symbol editor view: the presenter fills the controls through the ISymbolsPage
 * properties and methods, and every user action is passed back to it as a call carrying the
 * selected data source and symbol names. ActivatePage needs Init to fill the unit, scope and time
 * combo boxes before the presenter gets the view, because their getters and setters work on the
 * enum names stored there. Edits to instrument fields all go through Instrument_PropertiesChanged,
 * which reports only while isReportChanges is true. Init clears that flag, so programmatic loading
 * does not echo back as edits until a caller sets IsReportChanges again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Presentation.Controls;
using ForexStrategyBuilder.Presentation.Controls.DragDropList;
using ForexStrategyBuilder.Presentation.Interfaces;
using ForexStrategyBuilder.Presentation.Utilis;

namespace ForexStrategyBuilder.Presentation.Pages
{
    /// <summary>
    /// Control for edditing symbols
    /// </summary>
    public sealed partial class SymbolsPage : BasePage, ISymbolsPage
    {
        #region Fileds

        /// <summary>
        /// Receives every user action; stays null when the page is built with the parameterless
        /// constructor.
        /// </summary>
        private readonly ISymbolsPagePresenter presenter;
        /// <summary>
        /// Gate for Instrument_PropertiesChanged; while false, value changes in the edit controls
        /// are not sent to the presenter.
        /// </summary>
        private bool isReportChanges;
        /// <summary>
        /// Instrument type chosen for a new symbol, kept in step with cbxNewType and passed to
        /// validation and AddSymbol.
        /// </summary>
        private InstrumentType currentInstrumentType;

        #endregion Fileds

        #region Constructor

        /// <summary>
        /// Initialize the SymbolsPage
        /// </summary>
        public SymbolsPage()
        {
            // Builds all controls and wires their event handlers; the presenter constructor chains
            // here first, so the controls exist before its fields are set.
            InitializeComponent();
        }

        /// <summary>
        /// Initialize the SymbolsPage
        /// </summary>
        public SymbolsPage(ISymbolsPagePresenter presenter) : this()
        {
            // Fails at construction rather than at the first event that would call the presenter.
            if (presenter == null)
            {
                throw new ArgumentNullException("presenter");
            }

            this.presenter = presenter;
            this.PageName = "Symbols";
            this.RegionName = "Control Panel";
        }

        #endregion

        #region ISymbolsPage Members

        /// <summary>
        /// Writable by the presenter, but read only inside the page, by
        /// Instrument_PropertiesChanged.
        /// </summary>
        public bool IsReportChanges
        {
            private get { return this.isReportChanges; }
            set { this.isReportChanges = value; }
        }

        public bool IsBasePriceEnabled
        {
            set { this.tbxBase.Enabled = value; }
        }

        public string SelectedDataSourceName
        {
            // Needs a selected data source; with nothing selected, SelectedItem is null and the
            // ToString call throws.
            get { return this.cbxDataSource.SelectedItem.ToString(); }
            set { this.cbxDataSource.SelectedItem = value; }
        }

        public string[] DataSourceNames
        {
            set
            {
                // Expects at least one name, because the list is always left with index 0
                // selected.
                int count = value.Length;
                this.cbxDataSource.Items.Clear();

                for (int dataIndex = 0; dataIndex < count; dataIndex++)
                {
                    this.cbxDataSource.Items.Add(value[dataIndex]);
                }

                // Selecting index 0 raises cbxDataSource_SelectedIndexChanged, which reports the
                // first data source to the presenter.
                this.cbxDataSource.SelectedIndex = 0;
            }
        }

        public string[] SymbolsNames
        {
            // Returns the names in their current display order, which after a drag-and-drop is the
            // new order.
            private get
            {
                int count = this.lbxSymbols.Items.Count;
                string[] names = new string[count];

                for (int counter = 0; counter < count; counter++)
                {
                    names[counter] = this.lbxSymbols.Items[counter].ToString();
                }

                return names;
            }
            set
            {
                int count = value.Length;

                this.lbxSymbols.Items.Clear();

                // An empty array leaves the list empty, with nothing selected.
                if (count == 0)
                {
                    return;
                }

                for (int counter = 0; counter < count; counter++)
                {
                    this.lbxSymbols.Items.Add(value[counter]);
                }

                // Selecting the first symbol raises lbxSymbols_SelectedIndexChanged, so the
                // presenter loads that symbol's settings.
                this.lbxSymbols.SelectedIndex = 0;
            }
        }

        public string SelectedSymbol
        {
            // Needs a selected symbol; with an empty list SelectedItem is null and the ToString
            // call throws.
            get { return this.lbxSymbols.SelectedItem.ToString(); }
            set
            {
                // If no item matches, the first symbol is selected. If several items match, the
                // last one wins. An empty list leaves nothing selected.
                if (this.lbxSymbols.Items.Count == 0)
                    return;

                object currentSymbol = this.lbxSymbols.Items[0];

                // Matching compares each item's ToString text exactly, so case differences count
                // as no match.
                foreach (var item in this.lbxSymbols.Items)
                {
                    if (item.ToString() == value)
                    {
                        currentSymbol = item;
                    }
                }

                this.lbxSymbols.SelectedItem = currentSymbol;
            }
        }

        public string SymbolCommentError
        {
            // ErrorProvider shows its icon beside the control while the message is non-empty; an
            // empty string clears it.
            set { this.errorProvider.SetError(this.tbxComment, value); }
        }

        public string SymbolDigitsError
        {
            set { this.errorProvider.SetError(this.nudDigits, value); }
        }

        public string SymbolBasePriceError
        {
            set { this.errorProvider.SetError(this.tbxBase, value); }
        }

        public string SymbolCommissionError
        {
            // Commission errors are shown beside the scope combo box, not the numeric field.
            set { this.errorProvider.SetError(this.cbxCommissionScope, value); }
        }

        public string SymbolBaseFileNameError
        {
            set { this.errorProvider.SetError(this.tbxBaseFileName, value); }
        }

        public void SetNewSymbolNameError(string errorMessage)
        {
            this.errorProvider.SetError(this.tbxNewSymbol, errorMessage);
        }

        public void SetAddSymbolEnableState(bool isEnabled)
        {
            this.btnAdd.Enabled = isEnabled;
        }

        public void SetDeleteSymbolEnableState(bool isEnabled)
        {
            this.btnDelete.Enabled = isEnabled;
        }

        /// <summary>
        /// Restores the add-symbol area: empty name, the three instrument types, Custom selected,
        /// Add disabled and no error.
        /// </summary>
        public void ResetAddNewSymbol()
        {
            // Clearing the text raises tbxNewSymbol_TextChanged, which runs presenter validation
            // on the empty name.
            this.tbxNewSymbol.Text = string.Empty;

            this.cbxNewType.Items.Clear();
            this.cbxNewType.Items.Add(InstrumentType.Custom.ToString());
            this.cbxNewType.Items.Add(InstrumentType.CFD.ToString());
            this.cbxNewType.Items.Add(InstrumentType.Forex.ToString());
            // Selecting index 0 raises cbxNewType_SelectedIndexChanged, which parses the type and
            // validates again through the presenter.
            this.cbxNewType.SelectedIndex = 0;

            this.currentInstrumentType = InstrumentType.Custom;

            // Set after the two validations above, so the button and error state end up disabled
            // and cleared whatever validation set.
            this.btnAdd.Enabled = false;
            this.errorProvider.SetError(this.tbxNewSymbol, string.Empty);
        }

        public bool ConfirmDelete(string name)
        {
            // Returns true only for OK; Cancel or closing the box returns false.
            return MessageBox.Show("Are you sure you want to delete \"" + name + "\"?", "Delete Symbol",
                MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation) == DialogResult.OK;
        }

        public void ShowMessage(string message)
        {
            // Every message shown through this method carries the "Delete Symbol" caption.
            MessageBox.Show(message, "Delete Symbol", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }

        public string SymbolName
        {
            get { return this.tbxSymbol.Text; }
            set { this.tbxSymbol.Text = value; }
        }

        public InstrumentType SymbolType
        {
            get
            {
                // Parses the read-only type box, so its text must be an InstrumentType name as
                // written by the setter.
                return (InstrumentType)Enum.Parse(typeof(InstrumentType), this.tbxType.Text);
            }
            set { this.tbxType.Text = value.ToString(); }
        }

        public double PointValue
        {
            // Shows up to five decimals with trailing zeros dropped, e.g. 0.00010 becomes "0.0001"
            // and 1.0 becomes "1".
            set { this.tbxPointValue.Text = value.ToString("0.#####"); }
        }

        public string SymbolComment
        {
            get { return this.tbxComment.Text; }
            set { this.tbxComment.Text = value; }
        }

        public string SymbolBasePrice
        {
            get { return this.tbxBase.Text; }
            set { this.tbxBase.Text = value; }
        }

        public string BaseFileName
        {
            get { return this.tbxBaseFileName.Text; }
            set
            {
                this.tbxBaseFileName.Text = value;
                // Keeps the example file name in step with the base name.
                SetExampleFileName(value);
            }
        }

        public int LotSize
        {
            // The lot size control has no decimal places, so the cast to int loses nothing.
            get { return (int)this.nudLotSize.Value; }
            set
            {
                // Between BeginInit and EndInit the control skips its range check on assignment
                // and constrains the value at EndInit, so out-of-range values from the presenter
                // are clamped, here to 0..100000.
                this.nudLotSize.BeginInit();
                this.nudLotSize.Value = value;
                this.nudLotSize.EndInit();
            }
        }

        public double MinLot
        {
            get { return (double)this.nudMinLots.Value; }
            set
            {
                this.nudMinLots.BeginInit();
                // The control allows 0.01 to 1000 in steps of 0.01.
                this.nudMinLots.Value = (decimal)value;
                this.nudMinLots.EndInit();
            }
        }

        public double LotStep
        {
            get { return (double)this.nudLotStep.Value; }
            set
            {
                this.nudLotStep.BeginInit();
                this.nudLotStep.Value = (decimal)value;
                this.nudLotStep.EndInit();
            }
        }

        public int Slippage
        {
            // Slippage is a whole number of points between 0 and 2000.
            get { return (int)this.nudSlippage.Value; }
            set
            {
                this.nudSlippage.BeginInit();
                this.nudSlippage.Value = value;
                this.nudSlippage.EndInit();
            }
        }

        public double Spread
        {
            get { return (double)this.nudSpread.Value; }
            set
            {
                // Spread allows 0 to 2000 with two decimals.
                this.nudSpread.BeginInit();
                this.nudSpread.Value = (decimal)value;
                this.nudSpread.EndInit();
            }
        }

        public double SwapLong
        {
            get { return (double)this.nudSwapLong.Value; }
            set
            {
                // Swap values range from -2000 to 2000 with two decimals; the tooltip says
                // positive is received, negative paid.
                this.nudSwapLong.BeginInit();
                this.nudSwapLong.Value = (decimal)value;
                this.nudSwapLong.EndInit();
            }
        }

        public double SwapShort
        {
            get { return (double)this.nudSwapShort.Value; }
            set
            {
                this.nudSwapShort.BeginInit();
                this.nudSwapShort.Value = (decimal)value;
                this.nudSwapShort.EndInit();
            }
        }

        public double Commission
        {
            get { return (double)this.nudCommission.Value; }
            set
            {
                this.nudCommission.BeginInit();
                this.nudCommission.Value = (decimal)value;
                this.nudCommission.EndInit();
                // Enables or disables the unit, scope and time boxes to match the value the
                // presenter sets.
                EnableCommissionComboBoxes(value);
            }
        }

        public CommissionType SwapUnit
        {
            get
            {
                // Needs a selected item whose text is a CommissionType name; Init fills this box
                // with those names, with no selection.
                return
                    (CommissionType)Enum.Parse(typeof(CommissionType), this.cbxSwapUnit.SelectedItem.ToString());
            }
            // Selects the entry whose text equals the enum name, matching the strings Init added.
            set { this.cbxSwapUnit.SelectedItem = value.ToString(); }
        }

        public CommissionType CommissionUnit
        {
            get
            {
                return
                    (CommissionType)Enum.Parse(typeof(CommissionType), this.cbxCommissionUnit.SelectedItem.ToString());
            }
            set { this.cbxCommissionUnit.SelectedItem = value.ToString(); }
        }

        public CommissionScope CommissionScope
        {
            get
            {
                // CommissionScope round-trips through its enum name text, as the units do.
                return
                    (CommissionScope)Enum.Parse(typeof(CommissionScope), this.cbxCommissionScope.SelectedItem.ToString());
            }
            set { this.cbxCommissionScope.SelectedItem = value.ToString(); }
        }

        public CommissionTime CommissionTime
        {
            get
            {
                return
                    (CommissionTime)Enum.Parse(typeof(CommissionTime), this.cbxCommissionTime.SelectedItem.ToString());
            }
            set { this.cbxCommissionTime.SelectedItem = value.ToString(); }
        }

        /// <summary>
        /// Digits ranges from 0 to 5.
        /// </summary>
        public int Digits
        {
            get { return (int)this.nudDigits.Value; }
            set
            {
                this.nudDigits.BeginInit();
                this.nudDigits.Value = value;
                this.nudDigits.EndInit();
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Resets the new symbol fields and fills the unit combo boxes
        /// </summary>
        private void Init()
        {
            // Loading values into the controls below must not be reported to the presenter as
            // edits.
            this.IsReportChanges = false;
            this.ResetAddNewSymbol();

            // Spread and slippage have a single fixed "points" unit, shown but not selectable.
            this.cbxSpreadUnit.Items.Add("points");
            this.cbxSpreadUnit.SelectedIndex = 0;
            this.cbxSpreadUnit.Enabled = false;

            this.cbxSlippageUnit.Items.Add("points");
            this.cbxSlippageUnit.SelectedIndex = 0;
            this.cbxSlippageUnit.Enabled = false;

            // Commission and swap share the CommissionType names, so the same strings serve both
            // SwapUnit and CommissionUnit.
            var commissionUnits = Enum.GetNames(typeof(CommissionType));

            for (int i = 0; i < commissionUnits.Length; i++)
            {
                string unit = commissionUnits[i];
                this.cbxCommissionUnit.Items.Add(unit);
                this.cbxSwapUnit.Items.Add(unit);
            }

            var commissionScopes = Enum.GetNames(typeof(CommissionScope));

            for (int i = 0; i < commissionScopes.Length; i++)
            {
                string scope = commissionScopes[i];
                this.cbxCommissionScope.Items.Add(scope);
            }

            var commissionTimes = Enum.GetNames(typeof(CommissionTime));

            for (int i = 0; i < commissionTimes.Length; i++)
            {
                string time = commissionTimes[i];
                this.cbxCommissionTime.Items.Add(time);
            }
        }

        /// <summary>
        /// The order matters: Init fills the combo boxes before SetView, so the presenter can
        /// select values in them.
        /// </summary>
        public override void ActivatePage(object pageDto)
        {
            this.SetTheme();
            this.Init();

            // Only buttons placed directly on the page get their height passed through
            // DpiHelper.FixHeight.
            foreach (Control control in this.Controls)
            {
                if (control is Button)
                {
                    control.Height = DpiHelper.FixHeight(control.Height);
                }
            }

            // Hands the view and the page data to the presenter, which then fills the page.
            this.presenter.SetView(this, pageDto);
        }

        public override void OnClosing()
        {
            // Lets the presenter react before the page closes.
            this.presenter.View_Closing();
        }

        private void SymbolsPage_Load(object sender, EventArgs e)
        {
            // Sets the scrollable area to the size GetWantedSize reports, so scrollbars appear
            // when the page is smaller.
            this.AutoScrollMinSize = GetWantedSize(this);
        }

        private void SymbolsPage_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
        {
            // AutoScrollPosition reads back negative offsets but is set with positive ones, so the
            // other axis is negated to keep it in place.
            if (e.ScrollOrientation == System.Windows.Forms.ScrollOrientation.VerticalScroll)
            {
                Point ap = this.AutoScrollPosition;
                this.AutoScrollPosition = new Point(-ap.X, e.NewValue);
            }
            if (e.ScrollOrientation == System.Windows.Forms.ScrollOrientation.HorizontalScroll)
            {
                int location = e.NewValue;
                Point ap = this.AutoScrollPosition;
                // E.g. scrolled down 40, ap.Y is -40, so the vertical position stays at 40 while
                // horizontal moves to the new value.
                this.AutoScrollPosition = new Point(location, -ap.Y);
            }
        }

        private void cbxDataSource_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedItem is null while the list is cleared or nothing is chosen; there is
            // nothing to report then.
            if (this.cbxDataSource.SelectedItem == null)
            {
                return;
            }

            string dsName = this.cbxDataSource.SelectedItem.ToString();
            this.presenter.SelectedDataSourceChanged(dsName);
        }

        private void lbxSymbols_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.lbxSymbols.SelectedItem == null)
            {
                return;
            }

            string symbolName = this.lbxSymbols.SelectedItem.ToString();
            // Sends both names, because symbols are looked up per data source.
            this.presenter.SelectedSymbolChanged(this.SelectedDataSourceName, symbolName);
        }

        /// <summary>
        /// Reorders the symbols of the selected data source on drop.
        /// </summary>
        private void LbxSymbols_Dropped(object sender, DroppedEventArgs e)
        {
            // SymbolsNames is read after the drop, so the presenter receives the new order.
            this.presenter.ReorderSymbols(this.SelectedDataSourceName, this.SymbolsNames);
        }

        private void tbxNewSymbol_TextChanged(object sender, EventArgs e)
        {
            this.presenter.ValidateNewSymbolParameters(this.tbxNewSymbol.Text, this.currentInstrumentType);
        }

        private void cbxNewType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // cbxNewType holds InstrumentType names from ResetAddNewSymbol, so its text parses
            // back to the enum.
            this.currentInstrumentType = (InstrumentType)Enum.Parse(typeof(InstrumentType), this.cbxNewType.Text);

            this.presenter.ValidateNewSymbolParameters(this.tbxNewSymbol.Text, this.currentInstrumentType);
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            this.AddSymbol();
        }

        private void AddSymbol()
        {
            // In a drop-down list the combo box text is the selected data source name.
            this.presenter.AddSymbol(this.cbxDataSource.Text, this.tbxNewSymbol.Text, this.currentInstrumentType);
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            // Both names are read before the presenter call, which may change the list and its
            // selection.
            string symbol = this.SelectedSymbol;
            string dataSource = this.SelectedDataSourceName;

            this.presenter.DeleteSymbol(dataSource, symbol);
        }

        private void tbxComment_TextChanged(object sender, EventArgs e)
        {
            this.Instrument_PropertiesChanged();
        }

        private void nudDigits_ValueChanged(object sender, EventArgs e)
        {
            this.Instrument_PropertiesChanged();
        }

        private void nudLotSize_ValueChanged(object sender, EventArgs e)
        {
            this.Instrument_PropertiesChanged();
        }

        private void nudMinLots_ValueChanged(object sender, EventArgs e)
        {
            this.Instrument_PropertiesChanged();
        }

        private void nudLotStep_ValueChanged(object sender, EventArgs e)
        {
            this.Instrument_PropertiesChanged();
        }

        private void nudSpread_ValueChanged(object sender, EventArgs e)
        {
            this.Instrument_PropertiesChanged();
        }

        private void cbxSpreadUnit_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.Instrument_PropertiesChanged();
        }

        private void nudSwapLong_ValueChanged(object sender, EventArgs e)
        {
            this.Instrument_PropertiesChanged();
        }

        private void nudSwapShort_ValueChanged(object sender, EventArgs e)
        {
            this.Instrument_PropertiesChanged();
        }

        private void cbxSwapUnit_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.Instrument_PropertiesChanged();
        }

        private void nudCommission_ValueChanged(object sender, EventArgs e)
        {
            this.Instrument_PropertiesChanged();
            EnableCommissionComboBoxes((double)this.nudCommission.Value);
        }

        private void cbxCommissionScope_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.Instrument_PropertiesChanged();
        }

        private void nudSlippage_ValueChanged(object sender, EventArgs e)
        {
            this.Instrument_PropertiesChanged();
        }

        private void cbxSlippageUnit_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.Instrument_PropertiesChanged();
        }

        private void tbxBase_TextChanged(object sender, EventArgs e)
        {
            this.Instrument_PropertiesChanged();
        }

        private void tbxBaseFileName_TextChanged(object sender, EventArgs e)
        {
            this.Instrument_PropertiesChanged();
            SetExampleFileName(this.tbxBaseFileName.Text);
        }

        /// <summary>
        /// Shared by every edit handler, so all instrument field changes go through this one
        /// reporting path.
        /// </summary>
        private void Instrument_PropertiesChanged()
        {
            if (!this.IsReportChanges)
            {
                return;
            }

            // The data source and symbol names tell the presenter which instrument the edited
            // values belong to.
            this.presenter.InstrumentPropertiesChanged(this.SelectedDataSourceName, SelectedSymbol);
        }

        /// <summary>
        /// Enable or Disable Commisssion unit combo box
        /// </summary>
        /// <param name="commission">The commission value; the combo boxes are enabled when it is not zero.</param>
        private void EnableCommissionComboBoxes(double commission)
        {
            // Any nonzero commission enables the boxes: the control has two decimals, so 0.00
            // disables them and 0.01 enables them.
            bool isEnabled = Math.Abs(commission - 0) > 0.001;
            this.cbxCommissionUnit.Enabled = isEnabled;
            this.cbxCommissionTime.Enabled = isEnabled;
            this.cbxCommissionScope.Enabled = isEnabled;
        }

        private void SetExampleFileName(string fileName)
        {
            // Appends 1440 and the .csv extension to the base name, e.g. "EURUSD" shows
            // "EURUSD1440.csv".
            this.tbxFileExample.Text = string.Format("{0}1440.csv", fileName);
        }

        private void tbxNewSymbol_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Enter in the new symbol box adds the symbol, but only when the Add button is
            // enabled.
            if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Return)
            {
                if (this.btnAdd.Enabled)
                {
                    this.AddSymbol();
                }
            }
        }

        #endregion
    }
}
