/*
 * Shows the presenter's status table in a read-only, full-row-select grid through a BindingSource.
 * The presenter builds the table during SetView in ActivatePage, and the source is pointed at it
 * afterwards. The presenter can wrap its table updates in SuspendBinding and ResumeBinding. The
 * page's Load, Enter and Leave events are forwarded to the presenter.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using ForexStrategyBuilder.Presentation.Interfaces;

namespace ForexStrategyBuilder.Presentation.Pages
{
    /// <summary>
    /// Trade status page: one row a trading connection, with its strategy, chart and position,
    /// bound to the presenter's table.
    /// </summary>
    public sealed class TradeStatusPage : BasePage, ITradeStatusPage
    {
        #region Constructors

        public TradeStatusPage()
        {
            InitializeComponent();
        }

        public TradeStatusPage(ITradeStatusPresenter presenter) : this()
        {
            if (presenter == null)
            {
                throw new ArgumentNullException("presenter");
            }

            this.presenter = presenter;
            PageName = "Trade Status";
            RegionName = "LowerRegion";
        }

        #endregion

        #region ITradeStatusPage

        public void SuspendBinding()
        {
            // Passes through to the binding source that feeds the grid.
            bindingSource.SuspendBinding();
        }

        public void ResumeBinding()
        {
            bindingSource.ResumeBinding();
        }

        #endregion

        #region Overrides

        public override void ActivatePage(object pageDto)
        {
            SetTheme();
            // The presenter makes the table in SetView; the grid is bound to it afterwards.
            presenter.SetView(this, pageDto);
            // Until this line the source has no data, so the grid shows only the Trading column.
            bindingSource.DataSource = presenter.Table;
        }

        public override void OnClosing()
        {
            presenter.View_Closing();
        }

        protected override void SetTheme()
        {
            base.SetTheme();

            // The column headers only take these colours because EnableHeadersVisualStyles is
            // false in InitializeComponent.
            gridStatus.BackgroundColor = Theme.PageBack;
            gridStatus.GridColor = Theme.PanelBorder;
            gridStatus.DefaultCellStyle.BackColor = Theme.PageBack;
            gridStatus.DefaultCellStyle.ForeColor = Theme.PageFore;
            gridStatus.ColumnHeadersDefaultCellStyle.BackColor = Theme.PanelBack;
            gridStatus.ColumnHeadersDefaultCellStyle.ForeColor = Theme.PanelFore;
        }

        #endregion

        #region Event handling

        private void TradeStatusPage_Load(object sender, EventArgs e)
        {
            presenter.View_Load();
        }

        private void TradeStatusPage_Enter(object sender, EventArgs e)
        {
            presenter.View_Enter();
        }

        private void TradeStatusPage_Leave(object sender, EventArgs e)
        {
            presenter.View_Leave();
        }

        /// <summary>
        /// The binding makes the table's columns; the Profit column shows two decimals.
        /// </summary>
        private void GridStatus_ColumnAdded(object sender, DataGridViewColumnEventArgs e)
        {
            // Takes effect only if the column's values are numeric; 3.5 then shows as 3.50.
            if (e.Column.DataPropertyName == "Profit")
                e.Column.DefaultCellStyle.Format = "F2";
        }

        #endregion

        #region Component Designer

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                // components owns bindingSource, so the binding source is disposed along with it.
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// The ColumnAdded handler is attached before DataSource is set, so it also sees the
        /// columns the grid later generates from the table. BeginInit and EndInit batch the grid's
        /// set-up.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            bindingSource = new BindingSource(components);
            gridStatus = new DataGridView();
            ((ISupportInitialize) gridStatus).BeginInit();
            SuspendLayout();
            // 
            // gridStatus
            // 
            gridStatus.AllowUserToAddRows = false;
            gridStatus.AllowUserToDeleteRows = false;
            gridStatus.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            gridStatus.BorderStyle = BorderStyle.None;
            // The trading flag is an image; the other columns come from the table.
            gridStatus.Columns.Add(new DataGridViewImageColumn {DataPropertyName = "Trading", HeaderText = "Trading", Name = "Trading"});
            gridStatus.ColumnAdded += GridStatus_ColumnAdded;
            gridStatus.DataSource = bindingSource;
            gridStatus.Dock = DockStyle.Fill;
            gridStatus.EnableHeadersVisualStyles = false;
            gridStatus.Name = "gridStatus";
            gridStatus.ReadOnly = true;
            gridStatus.RowHeadersVisible = false;
            gridStatus.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            gridStatus.TabIndex = 0;
            // 
            // TradeStatusPage
            // 
            AutoScaleMode = AutoScaleMode.Inherit;
            Controls.Add(gridStatus);
            Name = "TradeStatusPage";
            Size = new System.Drawing.Size(562, 167);
            Load += TradeStatusPage_Load;
            Enter += TradeStatusPage_Enter;
            Leave += TradeStatusPage_Leave;
            ((ISupportInitialize) gridStatus).EndInit();
            ResumeLayout(false);
        }

        #endregion

        #region Fields

        private readonly ITradeStatusPresenter presenter;
        private IContainer components;
        private BindingSource bindingSource;
        private DataGridView gridStatus;

        #endregion
    }
}
