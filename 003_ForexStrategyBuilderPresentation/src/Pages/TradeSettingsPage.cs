/*
 * Lays out the trader settings in code as labelled rows under three separators and exposes each
 * control's value as a typed property of ITradeSettingsPage. The presenter reads and writes those
 * properties. Every control's change event runs Setting_Changed, which keeps the slippage inputs
 * enabled only while automatic slippage is off and informs the presenter only while
 * IsReportChanges is true. The presenter can therefore turn reporting off while it fills the page,
 * then turn it on again to hear the user's edits.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ForexStrategyBuilder.Infrastructure.TraderEnums;
using ForexStrategyBuilder.Presentation.Controls;
using ForexStrategyBuilder.Presentation.Interfaces;

namespace ForexStrategyBuilder.Presentation.Pages
{
    /// <summary>
    /// Trade settings page of the control panel: the trader's logic, slippage and journal settings.
    /// The presenter fills it on activation and stores it on closing.
    /// </summary>
    public sealed class TradeSettingsPage : BasePage, ITradeSettingsPage
    {
        #region Constructors

        public TradeSettingsPage()
        {
            InitializeComponent();
        }

        public TradeSettingsPage(ITradeSettingsPresenter presenter) : this()
        {
            if (presenter == null)
            {
                throw new ArgumentNullException("presenter");
            }

            this.presenter = presenter;
            PageName = "Trade Settings";
            RegionName = "Control Panel";
        }

        #endregion

        #region ITradeSettingsPage

        /// <summary>
        /// Write-only from outside. While it is false, control changes, including those made by the
        /// setters below, are not passed to the presenter.
        /// </summary>
        public bool IsReportChanges { private get; set; }

        public LongTradeEntryPrice LongTradeLogicPrice
        {
            get { return (LongTradeEntryPrice) cbxLongTradeLogicPrice.SelectedItem; }
            set { cbxLongTradeLogicPrice.SelectedItem = value; }
        }

        public int BarCloseAdvance
        {
            get { return (int) nudBarCloseAdvance.Value; }
            // NumericUpDown throws ArgumentOutOfRangeException for a value outside its range, here
            // 0 to 60 as set in InitializeComponent.
            set { nudBarCloseAdvance.Value = value; }
        }

        public bool IsAutoSlippage
        {
            get { return chbAutoSlippage.Checked; }
            set
            {
                chbAutoSlippage.Checked = value;
                // Setting Checked to the value it already has raises no CheckedChanged, so the
                // enabled state is also updated here directly.
                SetSlippageEnabled();
            }
        }

        public int SlippageEntryOrders
        {
            get { return (int) nudSlippageEntry.Value; }
            set { nudSlippageEntry.Value = value; }
        }

        public int SlippageExitOrders
        {
            get { return (int) nudSlippageExit.Value; }
            set { nudSlippageExit.Value = value; }
        }

        public bool IsTradeJournalShowSystemMessages
        {
            get { return chbShowSystemMessages.Checked; }
            set { chbShowSystemMessages.Checked = value; }
        }

        public int TradeJournalLength
        {
            get { return (int) nudJournalLength.Value; }
            // The range is 10 to 100000; the slippage setters above accept 0 to 200.
            set { nudJournalLength.Value = value; }
        }

        #endregion

        #region Overrides

        public override void ActivatePage(object pageDto)
        {
            SetTheme();
            presenter.SetView(this, pageDto);
        }

        public override void OnClosing()
        {
            presenter.View_Closing();
        }

        protected override void SetTheme()
        {
            base.SetTheme();

            // Separators take the page background colour so they blend with the page under the
            // theme.
            foreach (GroupSeparator separator in new[] {sepLogic, sepSlippage, sepJournal})
            {
                separator.ForeColor = Theme.SeparatorForeColor;
                separator.BackColor = Theme.PageBack;
            }
        }

        #endregion

        #region Event handling

        private void Setting_Changed(object sender, EventArgs e)
        {
            // Runs before the reporting check so the slippage inputs follow the check box even
            // while changes are not reported.
            SetSlippageEnabled();
            if (!IsReportChanges) return;

            presenter.SettingsChanged();
        }

        private void SetSlippageEnabled()
        {
            nudSlippageEntry.Enabled = !chbAutoSlippage.Checked;
            nudSlippageExit.Enabled = !chbAutoSlippage.Checked;
        }

        #endregion

        #region Component Designer

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Handlers are attached only after every control is built. Setting a NumericUpDown's
        /// Minimum can move its Value, and attaching late means that cannot call the presenter
        /// during construction.
        /// </summary>
        private void InitializeComponent()
        {
            sepLogic = NewSeparator("Trade Logic", 23);
            cbxLongTradeLogicPrice = new ComboBox {DropDownStyle = ComboBoxStyle.DropDownList, Name = "cbxLongTradeLogicPrice"};
            cbxLongTradeLogicPrice.Items.AddRange(new object[]
            {
                LongTradeEntryPrice.Bid, LongTradeEntryPrice.Ask, LongTradeEntryPrice.Chart, LongTradeEntryPrice.Medium
            });
            nudBarCloseAdvance = NewNumeric("nudBarCloseAdvance", 0, 60);
            sepSlippage = NewSeparator("Slippage", 143);
            chbAutoSlippage = new CheckBox {AutoSize = true, Name = "chbAutoSlippage", Text = "Automatic slippage from the spread"};
            nudSlippageEntry = NewNumeric("nudSlippageEntry", 0, 200);
            nudSlippageExit = NewNumeric("nudSlippageExit", 0, 200);
            sepJournal = NewSeparator("Trade Journal", 293);
            chbShowSystemMessages = new CheckBox {AutoSize = true, Name = "chbShowSystemMessages", Text = "Show system messages"};
            nudJournalLength = NewNumeric("nudJournalLength", 10, 100000);
            SuspendLayout();

            AddRow("Long trade logic price", cbxLongTradeLogicPrice, 58);
            AddRow("Bar closing advance [sec]", nudBarCloseAdvance, 88);
            chbAutoSlippage.Location = new Point(23, 178);
            Controls.Add(chbAutoSlippage);
            AddRow("Entry orders slippage [points]", nudSlippageEntry, 208);
            AddRow("Exit orders slippage [points]", nudSlippageExit, 238);
            chbShowSystemMessages.Location = new Point(23, 328);
            Controls.Add(chbShowSystemMessages);
            AddRow("Journal length [records]", nudJournalLength, 358);
            Controls.AddRange(new Control[] {sepLogic, sepSlippage, sepJournal});

            cbxLongTradeLogicPrice.SelectedIndexChanged += Setting_Changed;
            nudBarCloseAdvance.ValueChanged += Setting_Changed;
            chbAutoSlippage.CheckedChanged += Setting_Changed;
            nudSlippageEntry.ValueChanged += Setting_Changed;
            nudSlippageExit.ValueChanged += Setting_Changed;
            chbShowSystemMessages.CheckedChanged += Setting_Changed;
            nudJournalLength.ValueChanged += Setting_Changed;

            AutoScaleMode = AutoScaleMode.Inherit;
            AutoScroll = true;
            Name = "TradeSettingsPage";
            Size = new Size(746, 410);
            ResumeLayout(false);
            PerformLayout();
        }

        private static GroupSeparator NewSeparator(string text, int y)
        {
            return new GroupSeparator
            {
                Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte) (204))),
                Location = new Point(23, y),
                Size = new Size(700, 20),
                TabStop = false,
                Text = text
            };
        }

        private static NumericUpDown NewNumeric(string name, int minimum, int maximum)
        {
            return new NumericUpDown {Name = name, Minimum = minimum, Maximum = maximum, TextAlign = HorizontalAlignment.Center};
        }

        private void AddRow(string text, Control control, int y)
        {
            // The label sits 3 pixels lower than its 23-pixel-high control so the texts line up;
            // every control starts at x 260.
            Controls.Add(new Label {AutoSize = true, Location = new Point(23, y + 3), Text = text});
            control.Location = new Point(260, y);
            control.Size = new Size(120, 23);
            Controls.Add(control);
        }

        #endregion

        #region Fields

        private readonly ITradeSettingsPresenter presenter;
        private IContainer components;
        private GroupSeparator sepLogic;
        private ComboBox cbxLongTradeLogicPrice;
        private NumericUpDown nudBarCloseAdvance;
        private GroupSeparator sepSlippage;
        private CheckBox chbAutoSlippage;
        private NumericUpDown nudSlippageEntry;
        private NumericUpDown nudSlippageExit;
        private GroupSeparator sepJournal;
        private CheckBox chbShowSystemMessages;
        private NumericUpDown nudJournalLength;

        #endregion
    }
}
