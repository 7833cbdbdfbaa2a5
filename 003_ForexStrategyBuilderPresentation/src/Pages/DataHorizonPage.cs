/*
 * Hosts a WinForms page where the user picks an active data source, a maximum bar count, optional
 * start and end date limits and a maximum intrabar count. A presenter drives it both ways:
 * ActivatePage hands the page to the presenter through SetView, the presenter writes values in
 * through the setters, and control events call back into the presenter. Edits to bars, intrabars,
 * dates and date check boxes go through ReportChanges, which reaches presenter.ApplyChanges only
 * while IsReportChanges is true; a change of data source goes to SelectedDataSourceChanged with no
 * such gate. Every member publishes any exception to ExceptionManager with its arguments and then
 * rethrows it.
 */
#region Using directives

using ForexStrategyBuilder.Infrastructure;

using System;
using System.Windows.Forms;
using ForexStrategyBuilder.Presentation.Interfaces;

#endregion

namespace ForexStrategyBuilder.Presentation.Pages
{
    public sealed class DataHorizonPage : BasePage, IDataHorizonPage
    {
        /// <summary>
        /// Assigned only by the constructor that takes a presenter; a page built with the
        /// parameterless constructor keeps it null.
        /// </summary>
        private readonly IDataHorizonPresenter presenter;
        /// <summary>
        /// Gates both ReportChanges and the date pickers' mutual narrowing; while false, values
        /// pushed in through the setters reach no presenter and leave the pickers on their fixed
        /// 1970–2050 window.
        /// </summary>
        private bool isReportChanges;
        private System.ComponentModel.IContainer components;
        private ComboBox cbxDataSource;
        private NumericUpDown nudMinBars;
        private NumericUpDown nudMaxBars;
        private Label lblMinBars;
        private Label lblMaxBars;
        private DateTimePicker dtpEndDate;
        private DateTimePicker dtpStartDate;
        private CheckBox cbxEndDate;
        private CheckBox cbxStartDate;
        private Controls.GroupSeparator groupSeparator1;
        private Label label1;
        private Controls.GroupSeparator groupSeparator2;
        private Label label2;
        private NumericUpDown nudMaxIntrabars;

        public string SelectedDataSourceName
        {
            get
            {
                try
                {
                    // With no item selected, SelectedItem is null and this line throws; that
                    // exception is published and rethrown.
                    return cbxDataSource.SelectedItem.ToString();
                }
                catch (Exception exception)
                {
                    ExceptionManager.Publish(exception, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    // When this changes the selected index, the combo box raises
                    // SelectedIndexChanged, which forwards the name to the presenter whatever
                    // IsReportChanges holds.
                    cbxDataSource.SelectedItem = value;
                }
                catch (Exception exception)
                {
                    ExceptionManager.Publish(exception, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Builds the controls only; no presenter, page name or region name is set.
        /// </summary>
        public DataHorizonPage()
        {
            InitializeComponent();
        }

        public DataHorizonPage(IDataHorizonPresenter presenter)
            : this()
        {
            if (presenter == null)
            {
                throw new ArgumentNullException("presenter");
            }
            // PageName and RegionName are set after the null check, so a rejected call leaves them
            // at their base values.
            this.presenter = presenter;
            PageName = "Data Horizon";
            RegionName = "Control Panel";
        }

        public bool IsReportChanges
        {
            // The getter is private, so outside code can switch reporting on or off but cannot
            // read it.
            private get
            {
                try
                {
                    return isReportChanges;
                }
                catch (Exception exception)
                {
                    ExceptionManager.Publish(exception, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    isReportChanges = value;
                }
                catch (Exception exception)
                {
                    ExceptionManager.Publish(exception, this, value);
                    throw;
                }
            }
        }

        public int MaxDataBars
        {
            get
            {
                try
                {
                    // NumericUpDown holds a decimal; the cast drops any fraction, and the
                    // control's range keeps it within int for this page.
                    return (int)nudMaxBars.Value;
                }
                catch (Exception exception)
                {
                    ExceptionManager.Publish(exception, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    // Between BeginInit and EndInit the control stores an out-of-range value and
                    // constrains it to Minimum..Maximum at EndInit instead of throwing; with
                    // Maximum 100,000,000, a value of 150,000,000 ends up as 100,000,000.
                    nudMaxBars.BeginInit();
                    nudMaxBars.Value = value;
                    nudMaxBars.EndInit();
                }
                catch (Exception exception)
                {
                    ExceptionManager.Publish(exception, this, value);
                    throw;
                }
            }
        }

        public int MaxIntrabars
        {
            get
            {
                try
                {
                    return (int)nudMaxIntrabars.Value;
                }
                catch (Exception exception)
                {
                    ExceptionManager.Publish(exception, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    nudMaxIntrabars.BeginInit();
                    nudMaxIntrabars.Value = value;
                    nudMaxIntrabars.EndInit();
                }
                catch (Exception exception)
                {
                    ExceptionManager.Publish(exception, this, value);
                    throw;
                }
            }
        }

        public int MinDataBars
        {
            set
            {
                try
                {
                    // The minimum is display-only: the control is disabled so the user cannot edit
                    // it, and it has no ValueChanged handler.
                    nudMinBars.BeginInit();
                    nudMinBars.Value = value;
                    nudMinBars.Enabled = false;
                    nudMinBars.EndInit();
                    // Raising the maximum control's Minimum to the same value keeps maximum bars
                    // at or above minimum bars; if the maximum showed 300 and 500 arrives here,
                    // its value moves up to 500, which fires nudMaxBars_ValueChanged.
                    nudMaxBars.Minimum = value;
                }
                catch (Exception exception)
                {
                    ExceptionManager.Publish(exception, this, value);
                    throw;
                }
            }
        }

        public DateTime StartDate
        {
            get
            {
                try
                {
                    return dtpStartDate.Value;
                }
                catch (Exception exception)
                {
                    ExceptionManager.Publish(exception, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    // The bounds are reset before the value is set because dtpEndDate_ValueChanged
                    // may have lowered MaxDate to the end date; without the reset, a later start
                    // date would be rejected by the picker instead of applied.
                    dtpStartDate.MinDate = new DateTime(1970, 1, 1);
                    dtpStartDate.MaxDate = new DateTime(2050, 1, 1);
                    // Out-of-window dates are clamped, not rejected: 1 January 1960 becomes 1
                    // January 1970, and a date after 2050 becomes 1 January 2050.
                    if (value > dtpStartDate.MaxDate)
                    {
                        dtpStartDate.Value = dtpStartDate.MaxDate;
                        return;
                    }
                    if (value < dtpStartDate.MinDate)
                    {
                        dtpStartDate.Value = dtpStartDate.MinDate;
                        return;
                    }
                    // Assigning Value raises dtpStartDate_ValueChanged, which narrows the end
                    // picker only when reporting is on.
                    dtpStartDate.Value = value;
                }
                catch (Exception exception)
                {
                    ExceptionManager.Publish(exception, this, value);
                    throw;
                }
            }
        }

        public DateTime EndDate
        {
            get
            {
                try
                {
                    return dtpEndDate.Value;
                }
                catch (Exception exception)
                {
                    ExceptionManager.Publish(exception, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    // Mirrors StartDate: this undoes any MinDate that dtpStartDate_ValueChanged
                    // raised to the start date, then clamps the value into the fixed window.
                    dtpEndDate.MinDate = new DateTime(1970, 1, 1);
                    dtpEndDate.MaxDate = new DateTime(2050, 1, 1);
                    if (value > dtpEndDate.MaxDate)
                    {
                        dtpEndDate.Value = dtpEndDate.MaxDate;
                        return;
                    }
                    if (value < dtpEndDate.MinDate)
                    {
                        dtpEndDate.Value = dtpEndDate.MinDate;
                        return;
                    }
                    dtpEndDate.Value = value;
                }
                catch (Exception exception)
                {
                    ExceptionManager.Publish(exception, this, value);
                    throw;
                }
            }
        }

        public bool IsUseStartDate
        {
            get
            {
                try
                {
                    return cbxStartDate.Checked;
                }
                catch (Exception exception)
                {
                    ExceptionManager.Publish(exception, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    // Checked raises CheckedChanged only when it actually changes, so the picker's
                    // Enabled is also set here for the case where the box already had this value.
                    cbxStartDate.Checked = value;
                    dtpStartDate.Enabled = value;
                }
                catch (Exception exception)
                {
                    ExceptionManager.Publish(exception, this, value);
                    throw;
                }
            }
        }

        public bool IsUseEndDate
        {
            get
            {
                try
                {
                    return cbxEndDate.Checked;
                }
                catch (Exception exception)
                {
                    ExceptionManager.Publish(exception, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    cbxEndDate.Checked = value;
                    // Same pairing as IsUseStartDate: box and picker are set together whether or
                    // not CheckedChanged fires.
                    dtpEndDate.Enabled = value;
                }
                catch (Exception exception)
                {
                    ExceptionManager.Publish(exception, this, value);
                    throw;
                }
            }
        }

        public string[] DataSourceNames
        {
            get
            {
                // These locals are declared outside the try block so their values at the point of
                // failure can be passed to ExceptionManager.
                int num = 0;
                string[] allDataSourceNames = null;
                int index = 0;
                try
                {
                    num = cbxDataSource.Items.Count;
                    allDataSourceNames = new string[num];
                    // Builds a fresh array from each item's text, so an empty combo box yields an
                    // empty array.
                    for (index = 0; index < num; ++index)
                    {
                        allDataSourceNames[index] = cbxDataSource.Items[index].ToString();
                    }
                    return allDataSourceNames;
                }
                catch (Exception exception)
                {
                    ExceptionManager.Publish(exception, this, num, allDataSourceNames, index);
                    throw;
                }
            }
            set
            {
                int num = 0;
                int index = 0;
                try
                {
                    // A null array throws here, before Clear, so the existing list is kept.
                    num = value.Length;
                    cbxDataSource.Items.Clear();
                    for (index = 0; index < num; ++index)
                    {
                        cbxDataSource.Items.Add(value[index]);
                    }
                    // Selecting the first entry raises SelectedIndexChanged, so the presenter is
                    // told of the new source; an empty array makes this assignment throw after the
                    // list has already been cleared.
                    cbxDataSource.SelectedIndex = 0;
                }
                catch (Exception exception)
                {
                    ExceptionManager.Publish(exception, this, value, num, index);
                    throw;
                }
            }
        }

        public int MaxDataBarsLimit
        {
            set
            {
                try
                {
                    // If the current value is above the new Maximum, the control lowers it, which
                    // fires nudMaxBars_ValueChanged and may report a change.
                    nudMaxBars.Maximum = value;
                }
                catch (Exception exception)
                {
                    ExceptionManager.Publish(exception, this, value);
                    throw;
                }
            }
        }

        public int MaxIntrabarsLimit
        {
            set
            {
                try
                {
                    // As with MaxDataBarsLimit, a current value above the new limit is pulled down
                    // to it and raises nudMaxIntrabars_ValueChanged.
                    nudMaxIntrabars.Maximum = value;
                }
                catch (Exception exception)
                {
                    ExceptionManager.Publish(exception, this, value);
                    throw;
                }
            }
        }

        public override void ActivatePage(object pageDto)
        {
            try
            {
                // The theme is applied before the presenter gets the view; pageDto is not used
                // except in the exception report.
                SetTheme();
                presenter.SetView(this);
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, pageDto);
                throw;
            }
        }

        public override void OnClosing()
        {
            try
            {
                // Lets the presenter act on the page closing; the page itself keeps no state to
                // save.
                presenter.View_Closing();
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this);
                throw;
            }
        }

        private void DataHorizonPage_Load(object sender, EventArgs e)
        {
            try
            {
                // Setting the minimum scroll size to the size the content wants makes scroll bars
                // appear when the page is shown smaller than its controls.
                AutoScrollMinSize = GetWantedSize(this);
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, sender, e);
                throw;
            }
        }

        private void DataHorizonPage_Scroll(object sender, ScrollEventArgs e)
        {
            System.Drawing.Point point = default(System.Drawing.Point);
            try
            {
                if (e.ScrollOrientation == ScrollOrientation.VerticalScroll)
                {
                    // AutoScrollPosition reads back negative offsets but is set with positive
                    // ones, so the other axis is negated to keep it; scrolled 40 pixels right, the
                    // getter gives X = -40 and a vertical scroll to 100 sets (40, 100).
                    point = AutoScrollPosition;
                    AutoScrollPosition = new System.Drawing.Point(-point.X, e.NewValue);
                }
                if (e.ScrollOrientation == ScrollOrientation.HorizontalScroll)
                {
                    point = AutoScrollPosition;
                    AutoScrollPosition = new System.Drawing.Point(e.NewValue, -point.Y);
                }
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, sender, e, point);
                throw;
            }
        }

        private void DataHorizonPage_Leave(object sender, EventArgs e)
        {
            try
            {
                // Fires when focus moves from the page to another control outside it.
                presenter.View_Leave();
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, sender, e);
                throw;
            }
        }

        private void cbxDataSource_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Not gated by IsReportChanges, so this also runs when DataSourceNames or
                // SelectedDataSourceName changes the selection.
                presenter.SelectedDataSourceChanged(SelectedDataSourceName);
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, sender, e);
                throw;
            }
        }

        private void nudMaxBars_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                ReportChanges();
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, sender, e);
                throw;
            }
        }

        private void cbxStartDate_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Keeps the picker's enabled state in step with the box when the user clicks it,
                // matching what IsUseStartDate does from code.
                dtpStartDate.Enabled = cbxStartDate.Checked;
                ReportChanges();
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, sender, e);
                throw;
            }
        }

        private void cbxEndDate_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                dtpEndDate.Enabled = cbxEndDate.Checked;
                ReportChanges();
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, sender, e);
                throw;
            }
        }

        private void dtpStartDate_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                // Returns before narrowing so that values pushed in through StartDate while
                // reporting is off leave the end picker's bounds alone.
                if (!IsReportChanges)
                {
                    return;
                }
                // Stops the end date being earlier than the start date: after a start of 1 May
                // 2010, the end picker rejects earlier dates, and an end already before that is
                // moved up to it, which in turn runs dtpEndDate_ValueChanged.
                dtpEndDate.MinDate = dtpStartDate.Value;
                ReportChanges();
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, sender, e);
                throw;
            }
        }

        private void dtpEndDate_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (!IsReportChanges)
                {
                    return;
                }
                // The mirror rule: the start picker cannot go past the chosen end date.
                dtpStartDate.MaxDate = dtpEndDate.Value;
                ReportChanges();
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, sender, e);
                throw;
            }
        }

        private void nudMaxIntrabars_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                ReportChanges();
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, sender, e);
                throw;
            }
        }

        private void ReportChanges()
        {
            try
            {
                // The one gate for presenter.ApplyChanges; every value handler except the data
                // source selection passes through here.
                if (!IsReportChanges)
                {
                    return;
                }
                // Only the selected data source name is passed; the other settings stay on the
                // page's properties.
                presenter.ApplyChanges(SelectedDataSourceName);
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this);
                throw;
            }
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                // The container is disposed only on an explicit Dispose, not from a finalizer;
                // base.Dispose always runs and releases the child controls.
                if (disposing && (components != null))
                {
                    components.Dispose();
                }
                base.Dispose(disposing);
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this, disposing);
                throw;
            }
        }

        /// <summary>
        /// Creates the child controls, sets their layout, ranges and start values and wires their
        /// events; the numeric controls stay inside BeginInit/EndInit while Minimum, Maximum and
        /// Value are set so the order of those assignments cannot trip a range check, and layout is
        /// suspended until every control has been added.
        /// </summary>
        private void InitializeComponent()
        {
            try
            {
                cbxDataSource = new System.Windows.Forms.ComboBox();
                nudMinBars = new System.Windows.Forms.NumericUpDown();
                nudMaxBars = new System.Windows.Forms.NumericUpDown();
                lblMinBars = new System.Windows.Forms.Label();
                lblMaxBars = new System.Windows.Forms.Label();
                dtpEndDate = new System.Windows.Forms.DateTimePicker();
                dtpStartDate = new System.Windows.Forms.DateTimePicker();
                cbxEndDate = new System.Windows.Forms.CheckBox();
                cbxStartDate = new System.Windows.Forms.CheckBox();
                groupSeparator1 = new Controls.GroupSeparator();
                label1 = new System.Windows.Forms.Label();
                groupSeparator2 = new Controls.GroupSeparator();
                label2 = new System.Windows.Forms.Label();
                nudMaxIntrabars = new System.Windows.Forms.NumericUpDown();
                ((System.ComponentModel.ISupportInitialize)nudMinBars).BeginInit();
                ((System.ComponentModel.ISupportInitialize)nudMaxBars).BeginInit();
                ((System.ComponentModel.ISupportInitialize)nudMaxIntrabars).BeginInit();
                SuspendLayout();
                // 
                // cbxDataSource
                // 
                cbxDataSource.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
                cbxDataSource.FormattingEnabled = true;
                cbxDataSource.Location = new System.Drawing.Point(250, 20);
                cbxDataSource.Name = "cbxDataSource";
                cbxDataSource.Size = new System.Drawing.Size(139, 23);
                cbxDataSource.TabIndex = 0;
                cbxDataSource.SelectedIndexChanged += cbxDataSource_SelectedIndexChanged;
                // 
                // nudMinBars
                // 
                nudMinBars.Location = new System.Drawing.Point(250, 139);
                nudMinBars.Maximum = new decimal(new int[] { 10000000, 0, 0, 0 });
                nudMinBars.Minimum = new decimal(new int[] { 300, 0, 0, 0 });
                nudMinBars.Name = "nudMinBars";
                nudMinBars.Size = new System.Drawing.Size(105, 23);
                nudMinBars.TabIndex = 2;
                nudMinBars.ThousandsSeparator = true;
                nudMinBars.Value = new decimal(new int[] { 300, 0, 0, 0 });
                // 
                // nudMaxBars
                // 
                nudMaxBars.Location = new System.Drawing.Point(250, 109);
                nudMaxBars.Maximum = new decimal(new int[] { 100000000, 0, 0, 0 });
                nudMaxBars.Minimum = new decimal(new int[] { 300, 0, 0, 0 });
                nudMaxBars.Name = "nudMaxBars";
                nudMaxBars.Size = new System.Drawing.Size(105, 23);
                nudMaxBars.TabIndex = 1;
                nudMaxBars.ThousandsSeparator = true;
                nudMaxBars.Value = new decimal(new int[] { 20000, 0, 0, 0 });
                nudMaxBars.ValueChanged += nudMaxBars_ValueChanged;
                // 
                // lblMinBars
                // 
                lblMinBars.AutoSize = true;
                lblMinBars.Location = new System.Drawing.Point(29, 141);
                lblMinBars.Name = "lblMinBars";
                lblMinBars.Size = new System.Drawing.Size(111, 15);
                lblMinBars.TabIndex = 18;
                lblMinBars.Text = "Minimum data bars";
                // 
                // lblMaxBars
                // 
                lblMaxBars.AutoSize = true;
                lblMaxBars.Location = new System.Drawing.Point(29, 111);
                lblMaxBars.Name = "lblMaxBars";
                lblMaxBars.Size = new System.Drawing.Size(112, 15);
                lblMaxBars.TabIndex = 18;
                lblMaxBars.Text = "Maximum data bars";
                // 
                // dtpEndDate
                // 
                dtpEndDate.CustomFormat = "dd, MMMM, yyyy; HH:mm";
                dtpEndDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
                dtpEndDate.Location = new System.Drawing.Point(250, 199);
                dtpEndDate.Name = "dtpEndDate";
                dtpEndDate.Size = new System.Drawing.Size(209, 23);
                dtpEndDate.TabIndex = 6;
                dtpEndDate.ValueChanged += dtpEndDate_ValueChanged;
                // 
                // dtpStartDate
                // 
                dtpStartDate.CustomFormat = "dd, MMMM, yyyy; HH:mm";
                dtpStartDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
                dtpStartDate.Location = new System.Drawing.Point(250, 169);
                dtpStartDate.Name = "dtpStartDate";
                dtpStartDate.Size = new System.Drawing.Size(209, 23);
                dtpStartDate.TabIndex = 4;
                dtpStartDate.ValueChanged += dtpStartDate_ValueChanged;
                // 
                // cbxEndDate
                // 
                cbxEndDate.AutoSize = true;
                cbxEndDate.Location = new System.Drawing.Point(33, 204);
                cbxEndDate.Name = "cbxEndDate";
                cbxEndDate.Size = new System.Drawing.Size(121, 19);
                cbxEndDate.TabIndex = 5;
                cbxEndDate.Text = "Use end date limit";
                cbxEndDate.UseVisualStyleBackColor = true;
                cbxEndDate.CheckedChanged += cbxEndDate_CheckedChanged;
                // 
                // cbxStartDate
                // 
                cbxStartDate.AutoSize = true;
                cbxStartDate.Location = new System.Drawing.Point(33, 174);
                cbxStartDate.Name = "cbxStartDate";
                cbxStartDate.Size = new System.Drawing.Size(124, 19);
                cbxStartDate.TabIndex = 3;
                cbxStartDate.Text = "Use start date limit";
                cbxStartDate.UseVisualStyleBackColor = true;
                cbxStartDate.CheckedChanged += cbxStartDate_CheckedChanged;
                // 
                // groupSeparator1
                // 
                groupSeparator1.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
                groupSeparator1.ForeColor = System.Drawing.Color.DodgerBlue;
                groupSeparator1.Location = new System.Drawing.Point(23, 69);
                groupSeparator1.Name = "groupSeparator1";
                groupSeparator1.Size = new System.Drawing.Size(447, 27);
                groupSeparator1.TabIndex = 3;
                groupSeparator1.TabStop = false;
                groupSeparator1.Text = "Data Horizon";
                // 
                // label1
                // 
                label1.AutoSize = true;
                label1.Location = new System.Drawing.Point(29, 23);
                label1.Name = "label1";
                label1.Size = new System.Drawing.Size(104, 15);
                label1.TabIndex = 103;
                label1.Text = "Active data source";
                // 
                // groupSeparator2
                // 
                groupSeparator2.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
                groupSeparator2.ForeColor = System.Drawing.Color.DodgerBlue;
                groupSeparator2.Location = new System.Drawing.Point(23, 246);
                groupSeparator2.Name = "groupSeparator2";
                groupSeparator2.Size = new System.Drawing.Size(447, 27);
                groupSeparator2.TabIndex = 3;
                groupSeparator2.TabStop = false;
                groupSeparator2.Text = "Intrabar Scanning";
                // 
                // label2
                // 
                label2.AutoSize = true;
                label2.Location = new System.Drawing.Point(29, 289);
                label2.Name = "label2";
                label2.Size = new System.Drawing.Size(110, 15);
                label2.TabIndex = 18;
                label2.Text = "Maximum intrabars";
                // 
                // nudMaxIntrabars
                // 
                nudMaxIntrabars.Location = new System.Drawing.Point(250, 287);
                nudMaxIntrabars.Maximum = new decimal(new int[] { 100000000, 0, 0, 0 });
                nudMaxIntrabars.Minimum = new decimal(new int[] { 300, 0, 0, 0 });
                nudMaxIntrabars.Name = "nudMaxIntrabars";
                nudMaxIntrabars.Size = new System.Drawing.Size(105, 23);
                nudMaxIntrabars.TabIndex = 7;
                nudMaxIntrabars.ThousandsSeparator = true;
                nudMaxIntrabars.Value = new decimal(new int[] { 20000, 0, 0, 0 });
                nudMaxIntrabars.ValueChanged += nudMaxIntrabars_ValueChanged;
                // 
                // DataHorizonPage
                // 
                AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
                AutoScroll = true;
                BackColor = System.Drawing.SystemColors.Control;
                Controls.Add(label1);
                Controls.Add(cbxDataSource);
                Controls.Add(nudMinBars);
                Controls.Add(nudMaxIntrabars);
                Controls.Add(nudMaxBars);
                Controls.Add(lblMinBars);
                Controls.Add(groupSeparator2);
                Controls.Add(groupSeparator1);
                Controls.Add(label2);
                Controls.Add(lblMaxBars);
                Controls.Add(dtpEndDate);
                Controls.Add(cbxStartDate);
                Controls.Add(dtpStartDate);
                Controls.Add(cbxEndDate);
                Name = "DataHorizonPage";
                Size = new System.Drawing.Size(508, 347);
                Load += DataHorizonPage_Load;
                Scroll += DataHorizonPage_Scroll;
                Leave += DataHorizonPage_Leave;
                ((System.ComponentModel.ISupportInitialize)nudMinBars).EndInit();
                ((System.ComponentModel.ISupportInitialize)nudMaxBars).EndInit();
                ((System.ComponentModel.ISupportInitialize)nudMaxIntrabars).EndInit();
                ResumeLayout(false);
                PerformLayout();
            }
            catch (Exception exception)
            {
                ExceptionManager.Publish(exception, this);
                throw;
            }
        }
    }
}
