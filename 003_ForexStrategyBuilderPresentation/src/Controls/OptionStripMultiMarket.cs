/*
 * User control that picks a data source, symbol and period from three drop-down lists beside a
 * close button, and exposes the choice as a DataId. Sources and Symbols rebind their lists,
 * keeping the current choice when it is still offered. Any selection change raises OptionChanged;
 * a source change first raises DataSourceChanged, and the close button raises OptionClosing, both
 * carrying Tag and the current DataId. Resizing keeps the symbol and period lists at width shares
 * measured at construction, and the source list takes the rest.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Events;
using ForexStrategyBuilder.Presentation.Interfaces;

namespace ForexStrategyBuilder.Presentation.Controls
{
    public sealed class OptionStripMultiMarket : UserControl, IOptionStrip
    {
        private const int panelRightMargin = 5;
        private const int controlMargin = 3;

        /// <summary>
        /// Width shares of the symbol and period lists, measured once in the constructor and
        /// applied on every resize.
        /// </summary>
        private readonly double cbxSymbol2cbxPeriod;
        private readonly double cbxPeriod2cbxPeriod;

        private IContainer components;
        private ToolTip toolTip;
        private ComboBox cbxDataSource;
        private ComboBox cbxSymbol;
        private ComboBox cbxPeriod;
        private CloseButton closeButton;

        public event EventHandler OptionChanged;
        public event EventHandler<TagEventArgs> DataSourceChanged;
        public event EventHandler<TagEventArgs> OptionClosing;

        public DataId DataId
        {
            get { return new DataId(DataSource, DataSymbol, DataPeriod); }
            set
            {
                DataSource = value.Source;
                DataSymbol = value.Symbol;
                DataPeriod = value.Period;
            }
        }

        public string OptionText
        {
            get { return DataId.ToString(); }
            set { DataId = new DataId(value); }
        }

        public bool HideOption { get; set; }

        /// <summary>
        /// Reads the current source before rebinding and reselects it if the new array contains it,
        /// else selects the first entry; an empty array makes First throw
        /// InvalidOperationException.
        /// </summary>
        public string[] Sources
        {
            set
            {
                string currentSource = DataSource;
                cbxDataSource.DataSource = value;
                DataSource = value.ToList().Contains(currentSource) ? currentSource : value.First();
            }
        }

        /// <summary>
        /// Same reselection rule as Sources, applied to the symbol list.
        /// </summary>
        public string[] Symbols
        {
            set
            {
                string currentSymbol = DataSymbol;
                cbxSymbol.DataSource = value;
                DataSymbol = value.ToList().Contains(currentSymbol) ? currentSymbol : value.First();
            }
        }

        private string DataSource
        {
            get { return cbxDataSource.Text; }
            set { cbxDataSource.SelectedItem = value; }
        }

        private string DataSymbol
        {
            get { return cbxSymbol.Text; }
            set { cbxSymbol.SelectedItem = value; }
        }

        private DataPeriod DataPeriod
        {
            // Parses the period list's text by enum name; Enum.Parse throws ArgumentException when
            // the text names no DataPeriod member, such as empty text.
            get { return (DataPeriod) Enum.Parse(typeof (DataPeriod), cbxPeriod.Text); }
            set { cbxPeriod.SelectedItem = value.ToString(); }
        }

        public OptionStripMultiMarket()
        {
            InitializeComponent();
            // With the designer width of 321, the space for lists is 321 - 15 - 6 - 24 = 276, so
            // the shares become 90/276 and 54/276.
            int cbWidth = ClientSize.Width - 3 * panelRightMargin - 2 * controlMargin - closeButton.Width;
            cbxSymbol2cbxPeriod = (double) cbxSymbol.Width/cbWidth;
            cbxPeriod2cbxPeriod = (double) cbxPeriod.Width/cbWidth;
        }

        bool IOptionStrip.Enabled
        {
            get { return Enabled; }
            set { Enabled = value; }
        }

        #region Event handling

        private void cbxDataSource_SelectedIndexChanged(object sender, EventArgs e)
        {
            // DataSourceChanged is raised before OptionChanged, so its listeners run first.
            OnDataSourceChanged();
            OnOptionChanged();
        }

        private void cbxSymbol_SelectedIndexChanged(object sender, EventArgs e)
        {
            OnOptionChanged();
        }

        private void cbxPeriod_SelectedIndexChanged(object sender, EventArgs e)
        {
            OnOptionChanged();
        }

        private void closeButton_Click(object sender, EventArgs e)
        {
            OnOptionClosing();
        }

        private void OptionStripMultiMarket_Resize(object sender, EventArgs e)
        {
            Size size = ClientSize;
            int controlsWidth = size.Width - 3*panelRightMargin - 2*controlMargin - closeButton.Width;
            // Example at width 421: lists get 376, period (int)(376 * 54/276) = 73, symbol 122 and
            // the source list the remaining 181; truncation leftovers always go to the source
            // list.
            int cbxPeriodWidth = (int) (cbxPeriod2cbxPeriod*controlsWidth);
            int cbxSymbolWidth = (int) (cbxSymbol2cbxPeriod*controlsWidth);

            cbxDataSource.Width = controlsWidth - cbxPeriodWidth - cbxSymbolWidth;
            cbxDataSource.Left = controlMargin;

            cbxSymbol.Width = cbxSymbolWidth;
            // Each list starts 5 pixels after the previous one ends, and the close button follows
            // the period list.
            cbxSymbol.Left = cbxDataSource.Right + panelRightMargin;

            cbxPeriod.Width = cbxPeriodWidth;
            cbxPeriod.Left = cbxSymbol.Right + panelRightMargin;

            closeButton.Left = cbxPeriod.Right + panelRightMargin;
        }

        private void OnOptionChanged()
        {
            EventHandler handler = OptionChanged;
            if (handler != null) handler(this, new EventArgs());
        }

        private void OnDataSourceChanged()
        {
            EventHandler<TagEventArgs> handler = DataSourceChanged;
            // The event carries the strip's Tag and, as SubTag, the DataId built from the current
            // selections.
            if (handler != null) handler(this, new TagEventArgs(Tag) {SubTag = DataId});
        }

        private void OnOptionClosing()
        {
            EventHandler<TagEventArgs> handler = OptionClosing;
            if (handler != null) handler(this, new TagEventArgs(Tag) {SubTag = DataId});
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                toolTip.RemoveAll();
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// The source and symbol items set here are replaced when Sources or Symbols binds a new
        /// array; the period items stay and must match DataPeriod names for the getter to parse
        /// them.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            var resources = new ComponentResourceManager(typeof (OptionStripMultiMarket));
            toolTip = new ToolTip(components);
            cbxDataSource = new ComboBox();
            cbxSymbol = new ComboBox();
            cbxPeriod = new ComboBox();
            closeButton = new CloseButton();
            SuspendLayout();
            // 
            // cbxDataSource
            // 
            cbxDataSource.DropDownStyle = ComboBoxStyle.DropDownList;
            cbxDataSource.FormattingEnabled = true;
            cbxDataSource.Items.AddRange(new object[] {"Data Source 1", "Data Source 2", "Data source 3"});
            cbxDataSource.Location = new Point(3, 3);
            cbxDataSource.Name = "cbxDataSource";
            cbxDataSource.Size = new Size(123, 23);
            cbxDataSource.TabIndex = 1;
            toolTip.SetToolTip(cbxDataSource, "Data source");
            cbxDataSource.SelectedIndexChanged += cbxDataSource_SelectedIndexChanged;
            // 
            // cbxSymbol
            // 
            cbxSymbol.DropDownStyle = ComboBoxStyle.DropDownList;
            cbxSymbol.FormattingEnabled = true;
            cbxSymbol.Items.AddRange(new object[] {"EURUSD", "GBPUSD", "USDCHF", "USDJPY"});
            cbxSymbol.Location = new Point(132, 3);
            cbxSymbol.Name = "cbxSymbol";
            cbxSymbol.Size = new Size(90, 23);
            cbxSymbol.TabIndex = 2;
            toolTip.SetToolTip(cbxSymbol, "Symbol");
            cbxSymbol.SelectedIndexChanged += cbxSymbol_SelectedIndexChanged;
            // 
            // cbxPeriod
            // 
            cbxPeriod.DropDownStyle = ComboBoxStyle.DropDownList;
            cbxPeriod.FormattingEnabled = true;
            cbxPeriod.Items.AddRange(new object[] {"M1", "M5", "M15", "M30", "H1", "H4", "D1", "W1"});
            cbxPeriod.Location = new Point(228, 3);
            cbxPeriod.Name = "cbxPeriod";
            cbxPeriod.Size = new Size(54, 23);
            cbxPeriod.TabIndex = 3;
            toolTip.SetToolTip(cbxPeriod, "Period");
            cbxPeriod.SelectedIndexChanged += cbxPeriod_SelectedIndexChanged;
            // 
            // closeButton
            // 
            closeButton.FlatAppearance.BorderSize = 0;
            closeButton.FlatStyle = FlatStyle.Flat;
            closeButton.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 204);
            closeButton.Image = (Image) resources.GetObject("closeButton.Image");
            closeButton.Location = new Point(288, 2);
            closeButton.Name = "closeButton";
            closeButton.Size = new Size(24, 24);
            closeButton.TabIndex = 4;
            closeButton.UseVisualStyleBackColor = true;
            closeButton.Click += closeButton_Click;
            // 
            // OptionStripMultiMarket
            // 
            AutoScaleMode = AutoScaleMode.Inherit;
            Controls.Add(closeButton);
            Controls.Add(cbxPeriod);
            Controls.Add(cbxSymbol);
            Controls.Add(cbxDataSource);
            Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 204);
            Name = "OptionStripMultiMarket";
            Size = new Size(321, 30);
            Resize += OptionStripMultiMarket_Resize;
            ResumeLayout(false);
        }
    }
}
