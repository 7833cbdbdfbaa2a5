using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Interfaces;

namespace ForexStrategyBuilder.Presentation.Controls
{
    /// <summary>
    /// The table that the journals show: a read-only grid over a data table whose columns the
    /// journal defines and whose rows it fills from the back-test; the same table is exported.
    /// </summary>
    public abstract class JournalGrid : DataGridView
    {
        /// <summary>
        /// Excel format of the money columns, which show the unit in their headers.
        /// </summary>
        protected const string MoneyFormat = "#,##0.00";

        private readonly string[] headers;
        private readonly string[] headerTexts;
        private string unit;
        private Color backColor;
        private Color foreColor;

        protected JournalGrid(string[] headers, Type[] types, string[] cellFormats)
        {
            this.headers = headers;
            headerTexts = (string[]) headers.Clone();
            CellFormats = cellFormats;
            Table = new DataTable();
            for (int i = 0; i < headers.Length; i++)
                Table.Columns.Add(headers[i], types[i]);

            ReadOnly = true;
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            AllowUserToResizeRows = false;
            RowHeadersVisible = false;
            MultiSelect = false;
            SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            EnableHeadersVisualStyles = false;
            BorderStyle = BorderStyle.None;
            DataSource = Table;
        }

        #region Appearance

        public override Color BackColor
        {
            get { return backColor; }
            set
            {
                backColor = value;
                BackgroundColor = value;
                DefaultCellStyle.BackColor = value;
            }
        }

        public override Color ForeColor
        {
            get { return foreColor; }
            set
            {
                foreColor = value;
                DefaultCellStyle.ForeColor = value;
            }
        }

        public Color TableHeaderBack
        {
            get { return ColumnHeadersDefaultCellStyle.BackColor; }
            set { ColumnHeadersDefaultCellStyle.BackColor = value; }
        }

        public Color TableHeaderFore
        {
            get { return ColumnHeadersDefaultCellStyle.ForeColor; }
            set { ColumnHeadersDefaultCellStyle.ForeColor = value; }
        }

        public Color SelectedRowBackColor
        {
            get { return DefaultCellStyle.SelectionBackColor; }
            set { DefaultCellStyle.SelectionBackColor = value; }
        }

        public Color SelectedRowForeColor
        {
            get { return DefaultCellStyle.SelectionForeColor; }
            set { DefaultCellStyle.SelectionForeColor = value; }
        }

        public Color WarningRowBackColor { get; set; }
        public Color WarningRowForeColor { get; set; }

        #endregion Appearance

        /// <summary>
        /// Money values in the account currency, else points.
        /// </summary>
        public bool IsInfoInCurrency { get; set; }

        protected DataTable Table { get; private set; }

        protected string[] CellFormats { get; private set; }

        /// <summary>
        /// Applies the colours to the rows already there.
        /// </summary>
        public void InitializeJournal()
        {
            ColumnHeadersDefaultCellStyle.SelectionBackColor = TableHeaderBack;
            ColumnHeadersDefaultCellStyle.SelectionForeColor = TableHeaderFore;
            Invalidate();
        }

        /// <summary>
        /// The unit of the money columns.
        /// </summary>
        public string Unit
        {
            get { return unit; }
            set
            {
                unit = value;
                ShowHeaders();
            }
        }

        public void TranslateHeaders(ITranslationManager tm)
        {
            for (int i = 0; i < headers.Length; i++)
                headerTexts[i] = tm.T("Journal", headers[i]);
            ShowHeaders();
        }

        private void ShowHeaders()
        {
            for (int i = 0; i < headerTexts.Length && i < Columns.Count; i++)
                Columns[i].HeaderText = HeaderText(i);
        }

        /// <summary>
        /// The header of a column: the translated name, and the unit of a money column.
        /// </summary>
        private string HeaderText(int column)
        {
            return headerTexts[column] +
                   (CellFormats[column] == MoneyFormat && !string.IsNullOrEmpty(unit) ? " [" + unit + "]" : string.Empty);
        }

        /// <summary>
        /// The grid makes its columns from the table once it is bound, after the headers were set.
        /// </summary>
        protected override void OnDataBindingComplete(DataGridViewBindingCompleteEventArgs e)
        {
            base.OnDataBindingComplete(e);
            ShowHeaders();
        }

        public JournalExcelDto GetJournalExcelDto()
        {
            return new JournalExcelDto
                       {
                           HeaderBack = TableHeaderBack,
                           HeaderFore = TableHeaderFore,
                           FileName = Text + ".xlsx",
                           JournalHeader = Text,
                           CellFormats = CellFormats,
                           JournalTable = CopyTableWithHeaders()
                       };
        }

        private DataTable CopyTableWithHeaders()
        {
            DataTable table = Table.Copy();
            for (int i = 0; i < table.Columns.Count; i++)
                table.Columns[i].ColumnName = HeaderText(i);
            return table;
        }

        /// <summary>
        /// Fills the table again; a row is an array of cell values.
        /// </summary>
        protected void FillTable(System.Collections.Generic.IEnumerable<object[]> rows)
        {
            Table.BeginLoadData();
            Table.Clear();
            foreach (object[] row in rows)
                Table.Rows.Add(row);
            Table.EndLoadData();
        }

        /// <summary>
        /// Rows drawn in the warning colours.
        /// </summary>
        protected virtual bool IsWarningRow(int rowIndex)
        {
            return false;
        }

        protected override void OnCellFormatting(DataGridViewCellFormattingEventArgs e)
        {
            if (IsWarningRow(e.RowIndex))
            {
                e.CellStyle.BackColor = WarningRowBackColor;
                e.CellStyle.ForeColor = WarningRowForeColor;
            }
            base.OnCellFormatting(e);
        }

        protected object Money(double points, double money)
        {
            return IsInfoInCurrency ? Math.Round(money, 2) : Math.Round(points, 2);
        }

        protected static object Price(IDataSet dataSet, double price)
        {
            return Math.Round(price, dataSet.Properties.Digits);
        }

        protected override void OnDataError(bool displayErrorDialogIfNoHandler, DataGridViewDataErrorEventArgs e)
        {
            base.OnDataError(false, e);
        }
    }
}
