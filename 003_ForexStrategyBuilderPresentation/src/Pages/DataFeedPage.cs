/*
 * A WinForms page that serves as the view for a data download: a checked list of symbols, a data
 * source list, time zone options, a Download button, a progress bar, a busy spinner and an output
 * log. User actions (load, enter, leave, closing, Download click and selection changes) are passed
 * on to an IDataFeedPresenter. The presenter pushes state back through the IDataFeedPage setters.
 * Most setters re-post themselves to the UI thread with BeginInvoke when called from another
 * thread. IsReportChanges decides whether selection changes reach the presenter, so values filled
 * in by code need not be echoed back.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ForexStrategyBuilder.Presentation.Controls;
using ForexStrategyBuilder.Presentation.Interfaces;
using ForexStrategyBuilder.Presentation.Properties;

namespace ForexStrategyBuilder.Presentation.Pages
{
    /// <summary>
    /// Data feed page.
    /// </summary>
    public class DataFeedPage : BasePage, IDataFeedPage
    {
        #region Presenter

        /// <summary>
        /// Assigned only by the presenter constructor; the event handlers below forward every user
        /// action to it.
        /// </summary>
        private readonly IDataFeedPresenter presenter;

        /// <summary>
        /// Creates the page and its controls.
        /// </summary>
        public DataFeedPage()
        {
            // Creates the controls and wires their event handlers; the presenter constructor
            // chains here first, so the controls exist before the presenter is stored.
            InitializeComponent();
        }

        /// <summary>
        /// Sets the specified page presenter to the current view.
        /// </summary>
        public DataFeedPage(IDataFeedPresenter presenter)
            : this()
        {
            // Rejected early because every event handler and ActivatePage dereference the
            // presenter.
            if (presenter == null)
            {
                throw new ArgumentNullException("presenter");
            }

            this.presenter = presenter;
            this.PageName = "Data Download";
            this.RegionName = "History Center";
        }

        #endregion Presenter

        #region IDataFeedPage Members

        /// <summary>
        /// Gets the names of the selected symbols.
        /// </summary>
        public string[] SelectedSymbols
        {
            get
            {
                // Checked items come back in list order; the cast holds because SetSymbols adds
                // only strings. With nothing checked the result is an empty array.
                return this.checkedListBoxSymbols.CheckedItems.Cast<string>().ToArray<string>();
            }
        }
        /// <summary>
        /// Starts false, so selection events raised while controls are being filled are not
        /// forwarded until this is set true.
        /// </summary>
        private bool isReportChanges;
        /// <summary>
        /// Gets or sets if the changes in the GUI are reported.
        /// </summary>
        public bool IsReportChanges
        {
            get
            {
                return this.isReportChanges;
            }
            set
            {
                this.isReportChanges = value;
            }
        }

        /// <summary>
        /// Gets the names of the available data sources.
        /// </summary>
        public string[] DataSourceNames
        {
            get
            {
                return this.cmbBoxDatasource.Items.Cast<string>().ToArray<string>();
            }
            set
            {
                // Not marshalled, so it must run on the UI thread. Selecting index 0 needs at
                // least one name; setting it raises SelectedIndexChanged, which reaches the
                // presenter only when IsReportChanges is true.
                this.cmbBoxDatasource.Items.Clear();

                string[] array = value;

                for (int i = 0; i < array.Length; i++)
                {
                    string text = array[i];
                    this.cmbBoxDatasource.Items.Add(text);
                }

                this.cmbBoxDatasource.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Sets the name of the selected Data Source.
        /// </summary>
        public void SetSelectedDataSourceName(string value)
        {
            // BeginInvoke queues the call and returns at once; the re-entered call then runs on
            // the control's thread, where InvokeRequired is false.
            if (this.cmbBoxDatasource.InvokeRequired)
            {
                this.cmbBoxDatasource.BeginInvoke(new Action<string>(this.SetSelectedDataSourceName), new object[] { value });
                return;
            }

            this.cmbBoxDatasource.SelectedItem = value;
        }

        /// <summary>
        /// Gets the name of the selected Data Source.
        /// </summary>
        public string GetSelectedDataSourceName()
        {
            // The read needs a return value, so another thread uses the blocking Invoke and waits
            // for the UI thread to run this method.
            if (!this.cmbBoxDatasource.InvokeRequired)
            {
                return this.cmbBoxDatasource.SelectedItem.ToString();
            }

            return this.cmbBoxDatasource.Invoke(new Func<string>(this.GetSelectedDataSourceName), null).ToString();
        }

        /// <summary>
        /// Sets the symbols collection in the page.
        /// </summary>
        public void SetSymbols(string[] availableSymbols, string[] checkedSymbols)
        {
            // Items are appended without clearing first. Each symbol is checked when it appears in
            // checkedSymbols: with available {"A","B"} and checked {"B"}, index 0 stays unchecked
            // and index 1 is checked.
            var array = availableSymbols;
            for (var i = 0; i < array.Length; i++)
            {
                var symbol = array[i];
                var index = checkedListBoxSymbols.Items.Add(symbol);
                var check = checkedSymbols.Any(checkedSymbol => symbol == checkedSymbol);
                checkedListBoxSymbols.SetItemChecked(index, check);
            }
        }

        /// <summary>
        /// Sets the Change Time Zone flag.
        /// </summary>
        public void SetIsChangeTimeZone(bool value)
        {
            if (this.chbxChangeTimeZone.InvokeRequired)
            {
                this.chbxChangeTimeZone.BeginInvoke(new Action<bool>(this.SetIsChangeTimeZone), new object[] { value });
                return;
            }

            this.chbxChangeTimeZone.Checked = value;
        }

        /// <summary>
        /// Gets the Change Time Zone flag.
        /// </summary>
        public bool GetIsChangeTimeZone()
        {
            // Reads the checkbox directly, with no thread marshalling.
            return this.chbxChangeTimeZone.Checked;
        }

        /// <summary>
        /// Sets the list of the available time zones.
        /// </summary>
        public void SetTimeZones(string[] zoneList)
        {
            // Marshals through the page rather than a child control; both share the same UI
            // thread.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action<string[]>(this.SetTimeZones), new object[] { zoneList });
                return;
            }

            // Binding replaces the list contents and can raise SelectedIndexChanged, which the
            // IsReportChanges gate filters.
            this.cbxTimeZones.DataSource = zoneList;
        }

        /// <summary>
        /// Sets the specified time zone in the page.
        /// </summary>
        public void SetTimeZone(string zone)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action<string>(this.SetTimeZone), new object[] { zone });
                return;
            }

            // The item is matched by equality against the bound zone strings.
            this.cbxTimeZones.SelectedItem = zone;
        }

        /// <summary>
        /// Sets the download busy status.
        /// </summary>
        public void SetBusyStatus(bool status)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action<bool>(this.SetBusyStatus), new object[] { status });
                return;
            }

            // While busy, the inputs that start or change a download are disabled; the time zone
            // controls and the log stay usable. The spinner resource is shown while busy and
            // cleared otherwise.
            checkedListBoxSymbols.Enabled = !status;
            cmbBoxDatasource.Enabled = !status;
            btnDownload.Enabled = !status;
            pictBusy.Image = status ? Resources.spinner : null;
        }

        /// <summary>
        /// Sets the process indicator.
        /// </summary>
        public void SetProgress(int progress)
        {
            if (this.progressBar.InvokeRequired)
            {
                this.progressBar.BeginInvoke(new Action<int>(this.SetProgress), new object[] { progress });
                return;
            }

            // The designer sets no range, so the default 0 to 100 applies; a value outside it
            // makes ProgressBar throw ArgumentOutOfRangeException.
            this.progressBar.Value = progress;
        }

        /// <summary>
        /// Appends a log message.
        /// </summary>
        /// <param name="text"></param>
        public void AppendLogMessage(string text)
        {
            // Null or empty text is dropped before any marshalling, so nothing is posted.
            if (string.IsNullOrEmpty(text))
            {
                return;
            }

            if (this.tbxOutput.InvokeRequired)
            {
                this.tbxOutput.BeginInvoke(new Action<string>(this.AppendLogMessage), new object[] { text });
                return;
            }

            // Ensures each message ends on its own line: "Done" becomes "Done" plus a newline,
            // while text that already ends in a newline is left unchanged.
            var value = text.EndsWith(Environment.NewLine) ? text : text + Environment.NewLine;
            this.tbxOutput.AppendText(value);
        }

        #endregion IDataFeedPage Members

        /// <summary>
        /// Activates the page and sets the custom theme.
        /// </summary>
        public override void ActivatePage(object pageDto)
        {
            // The theme is applied before the presenter receives the view and the page data.
            this.SetTheme();

            this.presenter.SetView(this, pageDto);
        }

        /// <summary>
        /// Sets the custom theme.
        /// </summary>
        protected override void SetTheme()
        {
            base.SetTheme();

            this.groupSeparator1.ForeColor = Theme.SeparatorForeColor;
            this.groupSeparator1.BackColor = Theme.PageBack;

            this.groupSeparator2.ForeColor = Theme.SeparatorForeColor;
            this.groupSeparator2.BackColor = Theme.PageBack;

            this.groupSeparator3.ForeColor = Theme.SeparatorForeColor;
            this.groupSeparator3.BackColor = Theme.PageBack;

            // Ties the time zone list to the checkbox on activation too, since CheckedChanged
            // fires only when the checked value actually changes.
            this.cbxTimeZones.Enabled = this.chbxChangeTimeZone.Checked;
        }

        /// <summary>
        /// Fires on page closing event.
        /// </summary>
        public override void OnClosing()
        {
            this.presenter.View_Closing();
        }

        /// <summary>
        /// Fires on page loading event.
        /// </summary>
        private void DataFeedPage_Load(object sender, EventArgs e)
        {
            this.presenter.View_Load();
        }

        /// <summary>
        /// Fires on page scrolling event.
        /// </summary>
        private void DataFeedPage_Scroll(object sender, ScrollEventArgs e)
        {
            // The AutoScrollPosition getter returns negative offsets, while the setter takes
            // positive ones, hence the negation. Scrolled 40 px right, the getter gives X = -40,
            // so the new point is (40, NewValue).
            if (e.ScrollOrientation == ScrollOrientation.VerticalScroll)
            {
                var autoScrollPosition = this.AutoScrollPosition;
                this.AutoScrollPosition = new Point(-autoScrollPosition.X, e.NewValue);
            }

            if (e.ScrollOrientation == ScrollOrientation.HorizontalScroll)
            {
                // Same conversion for horizontal scrolling: the new X comes from the event, and
                // the current Y offset is negated back to positive.
                var point = new Point(e.NewValue, -this.AutoScrollPosition.Y);
                this.AutoScrollPosition = point;
            }
        }

        /// <summary>
        /// Fires on page losing input focus event.
        /// </summary>
        private void DataFeedPage_Leave(object sender, EventArgs e)
        {
            presenter.View_Leave();
        }

        /// <summary>
        /// Fires on page got input focus.
        /// </summary>
        private void DataFeedPage_Enter(object sender, EventArgs e)
        {
            presenter.View_Enter();
        }

        /// <summary>
        /// Fires on page resizing.
        /// </summary>
        private void DataFeedPage_Resize(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Fires on data source selection changed.
        /// </summary>
        private void cmbBoxDatasource_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Selection changes made while reporting is off stay local to the page.
            if (!IsReportChanges)
                return;

            presenter.SelectedDataSourceChanged(GetSelectedDataSourceName());
        }

        /// <summary>
        /// The Download button was clicked.
        /// </summary>
        private void btnDownload_Click(object sender, EventArgs e)
        {
            presenter.Download_Click();
        }

        /// <summary>
        /// Fires when the time zone selection changes.
        /// </summary>
        private void cbxTimeZones_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!IsReportChanges)
            {
                return;
            }

            // Passes the selected zone string to the presenter; reached only when reporting is on.
            this.presenter.TimeZoneChanged(this.cbxTimeZones.SelectedItem.ToString());
        }

        /// <summary>
        /// Fires when the Change time zone check box is checked.
        /// </summary>
        private void chbxChangeTimeZone_CheckedChanged(object sender, EventArgs e)
        {
            // The enabled state is updated before the reporting gate, so the list follows the
            // checkbox even when changes are not reported.
            this.cbxTimeZones.Enabled = this.chbxChangeTimeZone.Checked;

            if (!IsReportChanges)
            {
                return;
            }

            this.presenter.IsChangeTimeZone_Changed();
        }

        #region Component Designer generated code

        private IContainer components;
        private CheckedListBox checkedListBoxSymbols;
        private GroupSeparator groupSeparator1;
        private GroupSeparator groupSeparator2;
        private ComboBox cmbBoxDatasource;
        private Button btnDownload;
        private ProgressBar progressBar;
        private Label label1;
        private TextBox tbxOutput;
        private PictureBox pictBusy;
        private GroupSeparator groupSeparator3;
        private ComboBox cbxTimeZones;
        private CheckBox chbxChangeTimeZone;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container only on an explicit dispose, then lets the base
            // class release the controls.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.checkedListBoxSymbols = new CheckedListBox();
            this.groupSeparator1 = new GroupSeparator();
            this.groupSeparator2 = new GroupSeparator();
            this.cmbBoxDatasource = new ComboBox();
            this.btnDownload = new Button();
            this.progressBar = new ProgressBar();
            this.label1 = new Label();
            this.tbxOutput = new TextBox();
            this.pictBusy = new PictureBox();
            this.groupSeparator3 = new GroupSeparator();
            this.cbxTimeZones = new ComboBox();
            this.chbxChangeTimeZone = new CheckBox();
            ((ISupportInitialize)(this.pictBusy)).BeginInit();
            this.SuspendLayout();
            // 
            // checkedListBoxSymbols
            // 
            this.checkedListBoxSymbols.BorderStyle = BorderStyle.FixedSingle;
            this.checkedListBoxSymbols.CheckOnClick = true;
            this.checkedListBoxSymbols.FormattingEnabled = true;
            this.checkedListBoxSymbols.Location = new Point(20, 52);
            this.checkedListBoxSymbols.Name = "checkedListBoxSymbols";
            this.checkedListBoxSymbols.Size = new Size(147, 290);
            this.checkedListBoxSymbols.TabIndex = 0;
            // 
            // groupSeparator1
            // 
            this.groupSeparator1.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.groupSeparator1.ForeColor = Color.DodgerBlue;
            this.groupSeparator1.Location = new Point(20, 20);
            this.groupSeparator1.Name = "groupSeparator1";
            this.groupSeparator1.Size = new Size(147, 18);
            this.groupSeparator1.TabIndex = 1;
            this.groupSeparator1.TabStop = false;
            this.groupSeparator1.Text = "Symbols";
            // 
            // groupSeparator2
            // 
            this.groupSeparator2.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.groupSeparator2.ForeColor = Color.DodgerBlue;
            this.groupSeparator2.Location = new Point(215, 20);
            this.groupSeparator2.Name = "groupSeparator2";
            this.groupSeparator2.Size = new Size(250, 18);
            this.groupSeparator2.TabIndex = 2;
            this.groupSeparator2.TabStop = false;
            this.groupSeparator2.Text = "Data Source";
            // 
            // cmbBoxDatasource
            // 
            this.cmbBoxDatasource.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbBoxDatasource.FormattingEnabled = true;
            this.cmbBoxDatasource.Location = new Point(215, 52);
            this.cmbBoxDatasource.Name = "cmbBoxDatasource";
            this.cmbBoxDatasource.Size = new Size(238, 23);
            this.cmbBoxDatasource.TabIndex = 1;
            this.cmbBoxDatasource.SelectedIndexChanged += new EventHandler(this.cmbBoxDatasource_SelectedIndexChanged);
            // 
            // btnDownload
            // 
            this.btnDownload.Location = new Point(215, 277);
            this.btnDownload.Name = "btnDownload";
            this.btnDownload.Size = new Size(140, 36);
            this.btnDownload.TabIndex = 4;
            this.btnDownload.Text = "Download";
            this.btnDownload.UseVisualStyleBackColor = true;
            this.btnDownload.Click += new EventHandler(this.btnDownload_Click);
            // 
            // progressBar
            // 
            this.progressBar.Location = new Point(215, 319);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new Size(238, 23);
            this.progressBar.TabIndex = 1000;
            // 
            // label1
            // 
            this.label1.Location = new Point(212, 96);
            this.label1.Name = "label1";
            this.label1.Size = new Size(241, 49);
            this.label1.TabIndex = 6;
            this.label1.Text = "The new data will override the existing files in the selected Data Source.";
            // 
            // tbxOutput
            // 
            this.tbxOutput.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
            this.tbxOutput.Location = new Point(497, 52);
            this.tbxOutput.Multiline = true;
            this.tbxOutput.Name = "tbxOutput";
            this.tbxOutput.ScrollBars = ScrollBars.Both;
            this.tbxOutput.Size = new Size(178, 290);
            this.tbxOutput.TabIndex = 5;
            this.tbxOutput.WordWrap = false;
            // 
            // pictBusy
            // 
            this.pictBusy.Location = new Point(372, 279);
            this.pictBusy.Name = "pictBusy";
            this.pictBusy.Size = new Size(32, 32);
            this.pictBusy.TabIndex = 8;
            this.pictBusy.TabStop = false;
            // 
            // groupSeparator3
            // 
            this.groupSeparator3.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
            this.groupSeparator3.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.groupSeparator3.ForeColor = Color.DodgerBlue;
            this.groupSeparator3.Location = new Point(497, 20);
            this.groupSeparator3.Name = "groupSeparator3";
            this.groupSeparator3.Size = new Size(178, 18);
            this.groupSeparator3.TabIndex = 9;
            this.groupSeparator3.TabStop = false;
            this.groupSeparator3.Text = "Output Log";
            // 
            // cbxTimeZones
            // 
            this.cbxTimeZones.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbxTimeZones.FormattingEnabled = true;
            this.cbxTimeZones.Location = new Point(215, 192);
            this.cbxTimeZones.Name = "cbxTimeZones";
            this.cbxTimeZones.Size = new Size(238, 23);
            this.cbxTimeZones.TabIndex = 3;
            this.cbxTimeZones.SelectedIndexChanged += new EventHandler(this.cbxTimeZones_SelectedIndexChanged);
            // 
            // chbxChangeTimeZone
            // 
            this.chbxChangeTimeZone.AutoSize = true;
            this.chbxChangeTimeZone.Location = new Point(215, 167);
            this.chbxChangeTimeZone.Name = "chbxChangeTimeZone";
            this.chbxChangeTimeZone.Size = new Size(172, 19);
            this.chbxChangeTimeZone.TabIndex = 2;
            this.chbxChangeTimeZone.Text = "Change data files time zone";
            this.chbxChangeTimeZone.UseVisualStyleBackColor = true;
            this.chbxChangeTimeZone.CheckedChanged += new EventHandler(this.chbxChangeTimeZone_CheckedChanged);
            // 
            // DataFeedPage
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.AutoScroll = true;
            this.AutoScrollMinSize = new Size(660, 360);
            this.Controls.Add(this.chbxChangeTimeZone);
            this.Controls.Add(this.groupSeparator3);
            this.Controls.Add(this.pictBusy);
            this.Controls.Add(this.tbxOutput);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.btnDownload);
            this.Controls.Add(this.cbxTimeZones);
            this.Controls.Add(this.cmbBoxDatasource);
            this.Controls.Add(this.groupSeparator2);
            this.Controls.Add(this.groupSeparator1);
            this.Controls.Add(this.checkedListBoxSymbols);
            this.Name = "DataFeedPage";
            this.Size = new Size(709, 368);
            this.Load += new EventHandler(this.DataFeedPage_Load);
            this.Scroll += new ScrollEventHandler(this.DataFeedPage_Scroll);
            this.Enter += new EventHandler(this.DataFeedPage_Enter);
            this.Leave += new EventHandler(this.DataFeedPage_Leave);
            this.Resize += new EventHandler(this.DataFeedPage_Resize);
            ((ISupportInitialize)(this.pictBusy)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
