/*
 * Hosts the Windows Forms page through which a presenter sets up and runs batch testing of
 * strategies. The page acts as a passive view: the presenter pushes lists, selections and progress
 * into the controls through the Set and Update methods, and reads the user's choices back through
 * the Get methods. User actions travel the other way, through event handlers that call presenter
 * methods. Option edits are forwarded only while the presenter has set IsReportChanges. Setters
 * that may be called from a worker thread move themselves onto the UI thread before touching a
 * control, and every method publishes any exception to ExceptionManager with its arguments and
 * then rethrows it.
 */
using ForexStrategyBuilder.Infrastructure;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Presentation.Controls;
using ForexStrategyBuilder.Presentation.Enums;
using ForexStrategyBuilder.Presentation.Interfaces;

namespace ForexStrategyBuilder.Presentation.Pages
{
    /// <summary>
    /// Overrides SetTheme, ActivatePage, OnClosing and Dispose from BasePage and implements
    /// IMultiTesterPage, whose members the presenter calls.
    /// </summary>
    public class MultiTesterPage : BasePage, IMultiTesterPage
    {
        #region Fields


        /// <summary>
        /// Assigned only by the two-argument constructor. Every page event and control event
        /// handler below forwards to this presenter.
        /// </summary>
        private readonly IMultiTesterPresenter multiTesterPresenter;
        /// <summary>
        /// Supplies the sorting-method names that ActivatePage binds to cbxSortingMethod.
        /// </summary>
        private readonly IPresentationUtils presentationUtils;
        /// <summary>
        /// Disposed by Dispose, and only when disposing is true and the container is non-null.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// Bottom-docked strip that shows the progress counters and the start/stop button. Its
        /// StartStopClick event is how this page reports start and stop clicks to the presenter.
        /// </summary>
        private ControlStrip controlStrip;
        private GroupSeparator groupSeparator1;
        private GroupSeparator groupSeparator2;
        private GroupBox groupBox1;
        /// <summary>
        /// Shares its CheckedChanged handler with rbCollection. The two buttons sit in groupBox1,
        /// so checking one unchecks the other.
        /// </summary>
        private RadioButton rbCollection;
        /// <summary>
        /// GetIsInputCollection reads only rbCollection, so this button's state is known only as
        /// the opposite of that one.
        /// </summary>
        private RadioButton rbFolder;
        private TextBox tbxFolder;
        private Button btnBrowse;
        private ComboBox cbxCollections;
        private Label label1;
        private TextBox tbxOutCollectionName;
        private GroupSeparator groupSeparator3;
        /// <summary>
        /// Read-only, multiline, without word wrap. AppendLog adds one line per call and ClearLog
        /// empties it.
        /// </summary>
        private TextBox tbxLog;
        private GroupSeparator groupSeparator4;
        private CheckBox chbxOverrideDataSource;
        private CheckBox chbxOverrideProfile;
        private ComboBox cbxDataSources;
        private ComboBox cbxProfiles;
        private GroupSeparator groupSeparator5;
        /// <summary>
        /// Its Bottom edge sets the height of the scroll area that SetTheme gives pnlOptions.
        /// </summary>
        private CheckBox chbxAcceptanseCriteria;
        /// <summary>
        /// Contains every option control but not the log, its separator or the control strip, so
        /// SetOptionsEnabled switches all options at once and leaves the log and strip untouched.
        /// </summary>
        private Panel pnlOptions;
        private CheckBox chbxOptimization;
        /// <summary>
        /// Filled with fixed period names in InitializeComponent. SetPeriod and GetPeriod convert
        /// between these strings and DataPeriod by enum member name.
        /// </summary>
        private ComboBox cbxPeriods;
        private ComboBox cbxSymbols;
        private CheckBox chbxOverridePeriod;
        private CheckBox chbxOverrideSymbol;
        private GroupSeparator groupSeparator6;
        /// <summary>
        /// Bound to presentationUtils.SortingMethodNames on activation. The presenter exchanges
        /// only the selected index with it, never the text.
        /// </summary>
        private ComboBox cbxSortingMethod;
        private Label label2;


        #endregion Fields


        #region Constructors

        /// <summary>
        /// Builds the control tree only, and leaves both service fields null.
        /// </summary>
        public MultiTesterPage()
        {
            InitializeComponent();
        }


        /// <summary>
        /// Chains to the parameterless constructor first, so the controls already exist when the
        /// body runs. Null arguments throw ArgumentNullException before any field is assigned.
        /// </summary>
        public MultiTesterPage(IMultiTesterPresenter presenter, IPresentationUtils presentationUtils)
            : this()
        {
            // Argument checks
            if (presenter == null)
                throw new ArgumentNullException("presenter");
            if (presentationUtils == null)
                throw new ArgumentNullException("presentationUtils");

            multiTesterPresenter = presenter;

            this.presentationUtils = presentationUtils;

            // These BasePage properties identify the page as "Multi Tester" within the
            // "Repository" region.
            PageName = "Multi Tester";
            RegionName = "Repository";
        }

        #endregion Constructors


        #region Members

        /// <summary>
        /// Applies the base theme first, then recolours the six separators, the control strip and
        /// the log box. Finally it sizes the options panel's scroll area from two controls. At the
        /// designer layout, groupSeparator1 spans x 3 to 448 and chbxAcceptanseCriteria ends at y
        /// 383 + 19 = 402, so the minimum scroll size is 448 by 402. The panel is 472 by 506, so
        /// scroll bars appear only once the panel shrinks below either size.
        /// </summary>
        protected override void SetTheme()
        {
            try
            {
                base.SetTheme();

                groupSeparator1.ForeColor = Theme.SeparatorForeColor;
                groupSeparator2.ForeColor = Theme.SeparatorForeColor;
                groupSeparator3.ForeColor = Theme.SeparatorForeColor;
                groupSeparator4.ForeColor = Theme.SeparatorForeColor;
                groupSeparator5.ForeColor = Theme.SeparatorForeColor;
                groupSeparator6.ForeColor = Theme.SeparatorForeColor;

                // Control strip
                controlStrip.BackColor = Theme.ControlStripBack;
                controlStrip.ForeColor = Theme.ControlStripFore;

                // Log panel
                tbxLog.BackColor = Theme.PageBack;
                tbxLog.ForeColor = Theme.PageFore;

                // Options
                pnlOptions.AutoScrollMinSize = new System.Drawing.Size(groupSeparator1.Right, chbxAcceptanseCriteria.Bottom);
            }
            catch (Exception ex)
            {
                // Publishes the failure with the page as context, then rethrows with throw; so the
                // caller still gets the original exception and stack trace. Every method in this
                // page follows the same pattern.
                ExceptionManager.Publish(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Runs in a fixed order: theme, then the default Collection source, then the strip
        /// caption, then the sorting list, and only then hands the view and pageDto to the
        /// presenter. This order means the presenter sees a populated sorting list and can
        /// overwrite the defaults from its own state. Checking rbCollection raises
        /// rbCollection_CheckedChanged, which reaches the presenter only if IsReportChanges is
        /// already true.
        /// </summary>
        public override void ActivatePage(object pageDto)
        {
            try
            {
                SetTheme();

                // Sets the default options
                rbCollection.Checked = true;

                controlStrip.ShownText = "Optimization progress";
                // Binding a new list can change the selection and raise
                // cbxSortingMethod_SelectedIndexChanged, which is gated by IsReportChanges like
                // the other option handlers.
                cbxSortingMethod.DataSource = presentationUtils.SortingMethodNames;

                // Sets the View to the Presenter
                multiTesterPresenter.SetView(this, pageDto);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, pageDto);
                throw;
            }
        }

        #region Events

        // Page Events

        private void MultiTesterPage_Load(object sender, EventArgs e)
        {
            try
            {
                // Load fires when the control is first shown. The presenter does its load-time
                // work from here.
                multiTesterPresenter.View_Load();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e);
                throw;
            }
        }

        private void MultiTesterPage_Leave(object sender, EventArgs e)
        {
            try
            {
                // Leave fires when focus moves out of the page or any of its child controls.
                multiTesterPresenter.View_Leave();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e);
                throw;
            }
        }

        private void MultiTesterPage_Enter(object sender, EventArgs e)
        {
            try
            {
                // Enter fires when focus moves into the page or one of its child controls.
                multiTesterPresenter.View_Enter();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e);
                throw;
            }
        }

        private void MultiTesterPage_Resize(object sender, EventArgs e)
        {
            try
            {
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e);
                throw;
            }
        }

        /// <summary>
        /// Lets the presenter react before the page closes.
        /// </summary>
        public override void OnClosing()
        {
            try
            {
                multiTesterPresenter.View_Closing();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this);
                throw;
            }
        }

        #endregion Events


        #region IMultiTesterView members

        /// <summary>
        /// When called off the UI thread, BeginInvoke posts this same call there and returns at
        /// once, so the worker does not wait for the binding. On the UI thread the array is bound
        /// and its first entry selected when there is one. For example, {"A","B"} selects "A",
        /// while an empty array leaves nothing selected, and GetInputCollection then returns an
        /// empty string.
        /// </summary>
        public void SetCollectionList(string[] collectionList)
        {
            try
            {
                // Invoke If our form is running on a different thread than this control.
                if (cbxCollections.InvokeRequired)
                {
                    cbxCollections.BeginInvoke(new Action<string[]>(SetCollectionList), new object[] { collectionList });
                    return;
                }

                cbxCollections.DataSource = collectionList;
                if (collectionList.Length > 0)
                    cbxCollections.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, collectionList);
                throw;
            }
        }

        /// <summary>
        /// Setting the text raises tbxFolder_TextChanged, which notifies the presenter only while
        /// IsReportChanges is true.
        /// </summary>
        public void SetStrategiesFolder(string folder)
        {
            try
            {
                // Invoke If our form is running on a different thread than this control.
                if (tbxFolder.InvokeRequired)
                {
                    tbxFolder.BeginInvoke(new Action<string>(SetStrategiesFolder), new object[] { folder });
                    return;
                }

                tbxFolder.Text = folder;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, folder);
                throw;
            }
        }

        /// <summary>
        /// Binds the array and selects its first entry when one exists. The selection change raises
        /// cbxDataSources_SelectedIndexChanged, which calls SelectedDataSource_Changed rather than
        /// OptionsChanged.
        /// </summary>
        public void SetDataSources(string[] dataSources)
        {
            try
            {
                // Invoke If our form is running on a different thread than this control.
                if (cbxDataSources.InvokeRequired)
                {
                    cbxDataSources.BeginInvoke(new Action<string[]>(SetDataSources), new object[] { dataSources });
                    return;
                }

                cbxDataSources.DataSource = dataSources;
                if (dataSources.Length > 0)
                    cbxDataSources.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, dataSources);
                throw;
            }
        }

        /// <summary>
        /// Selects an existing item by equality. This setter touches the control directly with no
        /// InvokeRequired check, so it has to be called on the UI thread.
        /// </summary>
        public void SetDataSource(string dataSource)
        {
            try
            {
                cbxDataSources.SelectedItem = dataSource;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, dataSource);
                throw;
            }
        }

        /// <summary>
        /// Uses Invoke rather than BeginInvoke, so a worker-thread caller blocks until the list is
        /// bound and the first symbol selected. A following SetSymbol or GetSymbol therefore sees
        /// the new list.
        /// </summary>
        public void SetSymbols(string[] symbols)
        {
            try
            {
                // Invoke If our form is running on a different thread than this control.
                if (cbxSymbols.InvokeRequired)
                {
                    cbxSymbols.Invoke(new Action<string[]>(SetSymbols), new object[] { symbols });
                    return;
                }

                cbxSymbols.DataSource = symbols;
                if (symbols.Length > 0)
                    cbxSymbols.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, symbols);
                throw;
            }
        }

        /// <summary>
        /// Selects by item equality, so the symbol has to match one of the strings bound by
        /// SetSymbols.
        /// </summary>
        public void SetSymbol(string symbol)
        {
            try
            {
                // Invoke If our form is running on a different thread than this control.
                if (cbxSymbols.InvokeRequired)
                {
                    cbxSymbols.BeginInvoke(new Action<string>(SetSymbol), new object[] { symbol });
                    return;
                }

                cbxSymbols.SelectedItem = symbol;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, symbol);
                throw;
            }
        }

        /// <summary>
        /// Like SetSymbols, this uses the blocking Invoke, so the new profile list is in place
        /// before a following SetProfile runs from the same thread.
        /// </summary>
        public void SetProfiles(string[] profiles)
        {
            try
            {
                // Invoke If our form is running on a different thread than this control.
                if (cbxProfiles.InvokeRequired)
                {
                    cbxProfiles.Invoke(new Action<string[]>(SetProfiles), new object[] { profiles });
                    return;
                }

                cbxProfiles.DataSource = profiles;
                cbxProfiles.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, profiles);
                throw;
            }
        }

        public void SetProfile(string profile)
        {
            try
            {
                // Invoke If our form is running on a different thread than this control.
                if (cbxProfiles.InvokeRequired)
                {
                    cbxProfiles.BeginInvoke(new Action<string>(SetProfile), new object[] { profile });
                    return;
                }

                cbxProfiles.SelectedItem = profile;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, profile);
                throw;
            }
        }

        /// <summary>
        /// Shows a modal folder picker that starts at pathStrategies and hides the new-folder
        /// button. It returns the chosen path only when the user confirms; pressing Cancel or
        /// closing the dialog returns pathStrategies unchanged.
        /// </summary>
        public string BrowseFolder(string pathStrategies)
        {
            FolderBrowserDialog folderBrowser = null;
            string folder = null;
            try
            {
                folderBrowser = new FolderBrowserDialog();

                // Descriptive text displayed above the tree view control in the dialog box.
                folderBrowser.Description = Tm.T("Interface", "Select a folder with strategies.");
                folderBrowser.ShowNewFolderButton = false;
                folderBrowser.SelectedPath = pathStrategies;

                DialogResult dialogResult = folderBrowser.ShowDialog();

                // Defaults to the starting path, so any result other than OK gives back the input.
                folder = pathStrategies;
                if (dialogResult == DialogResult.OK)
                    folder = folderBrowser.SelectedPath;

                return folder;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, pathStrategies, folderBrowser, folder);
                throw;
            }
        }

        #region Event handling

        // UI control changes

        void rbCollection_CheckedChanged(object sender, EventArgs e)
        {
            // Both radio buttons route here. Switching the source raises CheckedChanged twice,
            // once for the button losing the check and once for the one gaining it, so
            // OptionsChangedReport runs twice.
            try
            {
                OptionsChangedReport();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e);
                throw;
            }
        }

        /// <summary>
        /// Delegates entirely to the presenter. BrowseFolder and SetStrategiesFolder are the view
        /// methods it can use to show the dialog and store the result.
        /// </summary>
        private void btnBrowse_Click(object sender, EventArgs e)
        {
            try
            {
                multiTesterPresenter.BrowseStrategyFolder_Click();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e);
                throw;
            }
        }

        /// <summary>
        /// Checks InvokeRequired on the page itself rather than on a child control. Both checks
        /// give the same answer, because InitializeComponent creates the page and all its controls
        /// on the same thread.
        /// </summary>
        public void UpdateProgress(int percent)
        {
            try
            {
                // Invoke If our form is running on a different thread than this control.
                if (InvokeRequired)
                {
                    BeginInvoke(new Action<int>(UpdateProgress), new object[] { percent });
                    return;
                }

                controlStrip.UpdateProgress(percent);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, percent);
                throw;
            }
        }

        /// <summary>
        /// Passes the count to the strip's calculations counter, posting to the UI thread without
        /// waiting.
        /// </summary>
        public void UpdateCalculated(int count)
        {
            try
            {
                // Invoke If our form is running on a different thread than this control.
                if (InvokeRequired)
                {
                    BeginInvoke(new Action<int>(UpdateCalculated), new object[] { count });
                    return;
                }

                controlStrip.UpdateCalculations(count);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, count);
                throw;
            }
        }

        /// <summary>
        /// Passes the count to the strip's collected counter, which InitializeComponent makes
        /// visible through CollectedVisible.
        /// </summary>
        public void UpdateCollected(int count)
        {
            try
            {
                // Invoke If our form is running on a different thread than this control.
                if (InvokeRequired)
                {
                    BeginInvoke(new Action<int>(UpdateCollected), new object[] { count });
                    return;
                }

                controlStrip.UpdateCollected(count);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, count);
                throw;
            }
        }

        /// <summary>
        /// The value goes to the strip's UpdateStrategies method, not to UpdateProgress.
        /// </summary>
        public void UpdateOptimizationProgress(int percent)
        {
            try
            {
                // Invoke If our form is running on a different thread than this control.
                if (InvokeRequired)
                {
                    BeginInvoke(new Action<int>(UpdateOptimizationProgress), new object[] { percent });
                    return;
                }

                controlStrip.UpdateStrategies(percent);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, percent);
                throw;
            }
        }

        /// <summary>
        /// Invoke waits for the UI thread. A clear issued from a worker thread is therefore done
        /// before that thread's next AppendLog call, which also blocks.
        /// </summary>
        public void ClearLog()
        {
            try
            {
                // Invoke If our form is running on a different thread than this control.
                if (tbxLog.InvokeRequired)
                {
                    tbxLog.Invoke(new Action(ClearLog));
                    return;
                }

                tbxLog.Clear();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Adds Environment.NewLine after the text, so each call produces one line. For example,
        /// two calls with "x" leave "x", a newline, "x" and a newline in the log.
        /// </summary>
        public void AppendLog(string text)
        {
            try
            {
                // Invoke If our form is running on a different thread than this control.
                if (tbxLog.InvokeRequired)
                {
                    tbxLog.Invoke(new Action<string>(AppendLog), new object[] { text });
                    return;
                }

                tbxLog.AppendText(text + Environment.NewLine);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, text);
                throw;
            }
        }

        /// <summary>
        /// Sets both buttons explicitly instead of relying on the group's mutual exclusion. Each
        /// change raises rbCollection_CheckedChanged, so the presenter can be notified up to twice
        /// unless IsReportChanges is false.
        /// </summary>
        public void SetIsInputCollection(bool value)
        {
            try
            {
                // Invoke If our form is running on a different thread than this control.
                if (groupBox1.InvokeRequired)
                {
                    groupBox1.Invoke(new Action<bool>(SetIsInputCollection), new object[] { value });
                    return;
                }

                rbCollection.Checked = value;
                rbFolder.Checked = !value;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, value);
                throw;
            }
        }

        public void SetIsOverrideProfile(bool value)
        {
            try
            {
                // Invoke If our form is running on a different thread than this control.
                if (chbxOverrideProfile.InvokeRequired)
                {
                    chbxOverrideProfile.BeginInvoke(new Action<bool>(SetIsOverrideProfile), new object[] { value });
                    return;
                }

                chbxOverrideProfile.Checked = value;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, value);
                throw;
            }
        }

        public void SetIsOverrideDataSource(bool value)
        {
            try
            {
                // Invoke If our form is running on a different thread than this control.
                if (chbxOverrideDataSource.InvokeRequired)
                {
                    chbxOverrideDataSource.BeginInvoke(new Action<bool>(SetIsOverrideDataSource), new object[] { value });
                    return;
                }

                chbxOverrideDataSource.Checked = value;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, value);
                throw;
            }
        }

        public void SetIsOverridePeriod(bool value)
        {
            try
            {
                // Invoke If our form is running on a different thread than this control.
                if (chbxOverridePeriod.InvokeRequired)
                {
                    chbxOverridePeriod.BeginInvoke(new Action<bool>(SetIsOverridePeriod), new object[] { value });
                    return;
                }

                chbxOverridePeriod.Checked = value;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, value);
                throw;
            }
        }

        public void SetIsOverrideSymbol(bool value)
        {
            try
            {
                // Invoke If our form is running on a different thread than this control.
                if (chbxOverrideSymbol.InvokeRequired)
                {
                    chbxOverrideSymbol.BeginInvoke(new Action<bool>(SetIsOverrideSymbol), new object[] { value });
                    return;
                }

                chbxOverrideSymbol.Checked = value;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, value);
                throw;
            }
        }

        /// <summary>
        /// Stores the value in the acceptance criteria check box, which GetIsFulfillCriteria reads
        /// back.
        /// </summary>
        public void SetIsFulfillCriteria(bool value)
        {
            try
            {
                // Invoke If our form is running on a different thread than this control.
                if (chbxAcceptanseCriteria.InvokeRequired)
                {
                    chbxAcceptanseCriteria.BeginInvoke(new Action<bool>(SetIsFulfillCriteria), new object[] { value });
                    return;
                }

                chbxAcceptanseCriteria.Checked = value;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, value);
                throw;
            }
        }

        /// <summary>
        /// Setting the text raises tbxOutCollectionName_TextChanged, which is gated by
        /// IsReportChanges.
        /// </summary>
        public void SetOutputCollection(string name)
        {
            try
            {
                // Invoke If our form is running on a different thread than this control.
                if (tbxOutCollectionName.InvokeRequired)
                {
                    tbxOutCollectionName.BeginInvoke(new Action<string>(SetOutputCollection), new object[] { name });
                    return;
                }

                tbxOutCollectionName.Text = name;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, name);
                throw;
            }
        }

        /// <summary>
        /// Selects by item equality among the strings bound by SetCollectionList, and raises
        /// cbxCollections_SelectedIndexChanged when the selection moves.
        /// </summary>
        public void SetInputCollection(string inputCollection)
        {
            try
            {
                // Invoke If our form is running on a different thread than this control.
                if (cbxCollections.InvokeRequired)
                {
                    cbxCollections.BeginInvoke(new Action<string>(SetInputCollection), new object[] { inputCollection });
                    return;
                }

                cbxCollections.SelectedItem = inputCollection;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, inputCollection);
                throw;
            }
        }

        /// <summary>
        /// Selects the entry whose text equals the enum member name. For example, a member named H1
        /// selects the "H1" entry, so the designer strings and the enum names must stay in step.
        /// </summary>
        public void SetPeriod(DataPeriod period)
        {
            try
            {
                // Invoke If our form is running on a different thread than this control.
                if (cbxPeriods.InvokeRequired)
                {
                    cbxPeriods.BeginInvoke(new Action<DataPeriod>(SetPeriod), new object[] { period });
                    return;
                }

                cbxPeriods.SelectedItem = period.ToString();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, period);
                throw;
            }
        }

        /// <summary>
        /// Limits the index to the last item. With three sorting names, a value of 5 becomes 2.
        /// With an empty list the upper bound is -1, which clears the selection.
        /// </summary>
        public void SetSortingMethodIndex(int value)
        {
            try
            {
                // Invoke If our form is running on a different thread than this control.
                if (cbxSortingMethod.InvokeRequired)
                {
                    cbxSortingMethod.BeginInvoke(new Action<int>(SetSortingMethodIndex), new object[] { value });
                    return;
                }

                cbxSortingMethod.SelectedIndex = Math.Min(value, cbxSortingMethod.Items.Count - 1);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, value);
                throw;
            }
        }

        public void SetIsOptimization(bool value)
        {
            try
            {
                // Invoke If our form is running on a different thread than this control.
                if (chbxOptimization.InvokeRequired)
                {
                    chbxOptimization.BeginInvoke(new Action<bool>(SetIsOptimization), new object[] { value });
                    return;
                }

                chbxOptimization.Checked = value;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, value);
                throw;
            }
        }

        /// <summary>
        /// The presenter sets this flag and the view only reads it. While it is false, the option
        /// handlers and the data-source handler do nothing, so programmatic changes made through
        /// the setters do not call back into the presenter.
        /// </summary>
        public bool IsReportChanges { private get; set; }

        /// <summary>
        /// Posts the message to the strip's StartStopError property, which is where validation
        /// errors appear on this page.
        /// </summary>
        public void SetValidationErrorMessage(string message)
        {
            try
            {
                if (InvokeRequired)
                {
                    BeginInvoke(new Action<string>(SetValidationErrorMessage), new object[] { message });
                    return;
                }

                controlStrip.StartStopError = message;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, message);
                throw;
            }
        }

        /// <summary>
        /// Changes the strip's button state, starting from Stop as set in InitializeComponent.
        /// </summary>
        public void SetStartStopButton(StartStopStatus status)
        {
            try
            {
                if (InvokeRequired)
                {
                    BeginInvoke(new Action<StartStopStatus>(SetStartStopButton), new object[] { status });
                    return;
                }

                controlStrip.StartStopStatus = status;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, status);
                throw;
            }
        }

        /// <summary>
        /// Posts the enabled state to the strip's start/stop button without waiting.
        /// </summary>
        public void SetStartStopButtonEnable(bool enabled)
        {
            try
            {
                if (InvokeRequired)
                {
                    BeginInvoke(new Action<bool>(SetStartStopButtonEnable), new object[] { enabled });
                    return;
                }

                controlStrip.StartStopEnabled(enabled);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, enabled);
                throw;
            }
        }

        /// <summary>
        /// Sets the busy flag before disabling the side bar. The cast throws InvalidCastException
        /// if ContainerPage does not implement IContainerPage.
        /// </summary>
        public void DisableSideBar(BusyStatus busyStatus)
        {
            try
            {
                if (InvokeRequired)
                {
                    BeginInvoke(new Action<BusyStatus>(DisableSideBar), new object[] { busyStatus });
                    return;
                }

                var cp = (IContainerPage)ContainerPage;
                cp.SetSideBarBusyFlag(busyStatus);
                cp.SetSideBarEnabled(false);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, busyStatus);
                throw;
            }
        }

        /// <summary>
        /// Only re-enables the side bar; the busy flag set by DisableSideBar is not touched here.
        /// </summary>
        public void EnableSideBar()
        {
            try
            {
                if (InvokeRequired)
                {
                    BeginInvoke(new Action(EnableSideBar));
                    return;
                }

                ((IContainerPage)ContainerPage).SetSideBarEnabled(true);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Disabling pnlOptions disables every option control inside it in one step, while the log
        /// and control strip stay usable.
        /// </summary>
        public void SetOptionsEnabled(bool enabled)
        {
            try
            {
                // Invoke If our form is running on a different thread than this control.
                if (InvokeRequired)
                {
                    BeginInvoke(new Action<bool>(SetOptionsEnabled), new object[] { enabled });
                    return;
                }

                pnlOptions.Enabled = enabled;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, enabled);
                throw;
            }
        }

        /// <summary>
        /// The getters from here on read their controls directly with no InvokeRequired check, so
        /// they are meant to run on the UI thread.
        /// </summary>
        public bool GetIsOptimization()
        {
            try
            {
                return chbxOptimization.Checked;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Returns an empty string instead of null when the list is empty or nothing is selected,
        /// so callers can test for string.Empty.
        /// </summary>
        public string GetInputCollection()
        {
            try
            {
                if (cbxCollections.Items.Count > 0 && cbxCollections.SelectedItem != null)
                    return cbxCollections.SelectedItem.ToString();

                return string.Empty;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Returns the raw text box contents, which may be empty or have surrounding spaces.
        /// </summary>
        public string GetOutputCollection()
        {
            try
            {
                return tbxOutCollectionName.Text;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this);
                throw;
            }
        }

        public string GetInputFolder()
        {
            try
            {
                return tbxFolder.Text;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Same empty-string rule as GetInputCollection.
        /// </summary>
        public string GetDataSource()
        {
            try
            {
                if (cbxDataSources.Items.Count > 0 && cbxDataSources.SelectedItem != null)
                    return cbxDataSources.SelectedItem.ToString();

                return string.Empty;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Same empty-string rule as GetInputCollection.
        /// </summary>
        public string GetProfile()
        {
            try
            {
                if (cbxProfiles.Items.Count > 0 && cbxProfiles.SelectedItem != null)
                    return cbxProfiles.SelectedItem.ToString();

                return string.Empty;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Same empty-string rule as GetInputCollection.
        /// </summary>
        public string GetSymbol()
        {
            try
            {
                if (cbxSymbols.Items.Count > 0 && cbxSymbols.SelectedItem != null)
                    return cbxSymbols.SelectedItem.ToString();

                return string.Empty;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Returns 0 rather than -1 when the list is empty or nothing is selected, so the result
        /// can always be passed back to SetSortingMethodIndex.
        /// </summary>
        public int GetSortingMethodIndex()
        {
            try
            {
                if (cbxSortingMethod.Items.Count > 0 && cbxSortingMethod.SelectedItem != null)
                    return cbxSortingMethod.SelectedIndex;

                return 0;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Parses the selected entry's text back into DataPeriod by member name, so it relies on an
        /// entry being selected and on the entry strings matching enum names.
        /// </summary>
        public DataPeriod GetPeriod()
        {
            try
            {
                return (DataPeriod)Enum.Parse(typeof(DataPeriod), cbxPeriods.SelectedItem.ToString());
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this);
                throw;
            }
        }

        /// <summary>
        /// True means the Collection source is chosen; false means the Folder source is chosen.
        /// </summary>
        public bool GetIsInputCollection()
        {
            try
            {
                return rbCollection.Checked;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this);
                throw;
            }
        }

        public bool GetIsFulfillCriteria()
        {
            try
            {
                return chbxAcceptanseCriteria.Checked;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this);
                throw;
            }
        }

        public bool GetIsOverrideProfile()
        {
            try
            {
                return chbxOverrideProfile.Checked;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this);
                throw;
            }
        }

        public bool GetIsOverrideDataSource()
        {
            try
            {
                return chbxOverrideDataSource.Checked;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this);
                throw;
            }
        }

        public bool GetIsOverrideSymbol()
        {
            try
            {
                return chbxOverrideSymbol.Checked;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this);
                throw;
            }
        }

        public bool GetIsOverridePeriod()
        {
            try
            {
                return chbxOverridePeriod.Checked;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this);
                throw;
            }
        }

        /// <summary>
        /// This is the single gate the option handlers share. It calls OptionsChanged only while
        /// IsReportChanges is true.
        /// </summary>
        private void OptionsChangedReport()
        {
            try
            {
                if (IsReportChanges)
                    multiTesterPresenter.OptionsChanged();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Passes the status carried by the strip's event args to the presenter, which decides
        /// whether to start or stop.
        /// </summary>
        private void ControlStrip_StartStopClick(object sender, Events.StartStopClickedEventArgs e)
        {
            try
            {
                multiTesterPresenter.ControlStrip_StartStopClick(e.Status);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e);
                throw;
            }
        }

        /// <summary>
        /// Runs when the input collection selection changes, including changes made by
        /// SetCollectionList and SetInputCollection.
        /// </summary>
        private void cbxCollections_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                OptionsChangedReport();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e);
                throw;
            }
        }

        /// <summary>
        /// Fires on every keystroke as well as on SetStrategiesFolder, so the presenter may be
        /// notified once per character typed.
        /// </summary>
        private void tbxFolder_TextChanged(object sender, EventArgs e)
        {
            try
            {
                OptionsChangedReport();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e);
                throw;
            }
        }

        /// <summary>
        /// Fires on every keystroke in the output collection name and on SetOutputCollection.
        /// </summary>
        private void tbxOutCollectionName_TextChanged(object sender, EventArgs e)
        {
            try
            {
                OptionsChangedReport();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e);
                throw;
            }
        }

        /// <summary>
        /// Reports sorting changes through the same gate as the other options.
        /// </summary>
        private void cbxSortingMethod_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                OptionsChangedReport();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e);
                throw;
            }
        }

        /// <summary>
        /// Copies the new scroll position from the event args into the panel's matching scroll bar.
        /// After a horizontal update it returns at once, so only one axis changes per event.
        /// </summary>
        private void pnlOptions_Scroll(object sender, ScrollEventArgs e)
        {
            Panel pnlScrolled = null;
            try
            {
                pnlScrolled = (Panel)sender;

                // Horizontal scroll
                if (e.ScrollOrientation == ScrollOrientation.HorizontalScroll)
                {
                    pnlScrolled.HorizontalScroll.Value = e.NewValue;
                    return;
                }

                // Vertical scroll
                if (e.ScrollOrientation == ScrollOrientation.VerticalScroll)
                    pnlScrolled.VerticalScroll.Value = e.NewValue;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e, pnlScrolled);
                throw;
            }
        }

        /// <summary>
        /// Data source changes get their own presenter call instead of OptionsChanged, but are
        /// gated by the same IsReportChanges flag.
        /// </summary>
        private void cbxDataSources_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (IsReportChanges)
                    multiTesterPresenter.SelectedDataSource_Changed();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e);
                throw;
            }
        }

        #endregion Event handling

        #endregion IMultiTesterView members


        #endregion Members


        /// <summary>
        /// Disposes the component container only on an explicit dispose call, then lets the base
        /// class release the controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && (components != null))
                    components.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, disposing);
                throw;
            }
        }

        /// <summary>
        /// Creates every control, suspends layout on groupBox1, pnlOptions and the page, and sets
        /// sizes, positions and event wiring. It then resumes layout in the same nested order. Only
        /// the radio buttons, collection list, folder text box, output name text box, sorting list
        /// and data-source list have change handlers. The override, criteria and optimization check
        /// boxes and the profile, symbol and period lists are read only through the getters.
        /// </summary>
        void InitializeComponent()
        {
            try
            {
                this.controlStrip = new ForexStrategyBuilder.Presentation.Controls.ControlStrip();
                this.groupSeparator1 = new ForexStrategyBuilder.Presentation.Controls.GroupSeparator();
                this.groupSeparator2 = new ForexStrategyBuilder.Presentation.Controls.GroupSeparator();
                this.groupBox1 = new System.Windows.Forms.GroupBox();
                this.cbxCollections = new System.Windows.Forms.ComboBox();
                this.btnBrowse = new System.Windows.Forms.Button();
                this.tbxFolder = new System.Windows.Forms.TextBox();
                this.rbFolder = new System.Windows.Forms.RadioButton();
                this.rbCollection = new System.Windows.Forms.RadioButton();
                this.label1 = new System.Windows.Forms.Label();
                this.tbxOutCollectionName = new System.Windows.Forms.TextBox();
                this.groupSeparator3 = new ForexStrategyBuilder.Presentation.Controls.GroupSeparator();
                this.tbxLog = new System.Windows.Forms.TextBox();
                this.groupSeparator4 = new ForexStrategyBuilder.Presentation.Controls.GroupSeparator();
                this.chbxOverrideDataSource = new System.Windows.Forms.CheckBox();
                this.cbxDataSources = new System.Windows.Forms.ComboBox();
                this.chbxOverrideProfile = new System.Windows.Forms.CheckBox();
                this.cbxProfiles = new System.Windows.Forms.ComboBox();
                this.groupSeparator5 = new ForexStrategyBuilder.Presentation.Controls.GroupSeparator();
                this.chbxAcceptanseCriteria = new System.Windows.Forms.CheckBox();
                this.pnlOptions = new System.Windows.Forms.Panel();
                this.chbxOptimization = new System.Windows.Forms.CheckBox();
                this.cbxPeriods = new System.Windows.Forms.ComboBox();
                this.cbxSymbols = new System.Windows.Forms.ComboBox();
                this.chbxOverridePeriod = new System.Windows.Forms.CheckBox();
                this.chbxOverrideSymbol = new System.Windows.Forms.CheckBox();
                this.cbxSortingMethod = new System.Windows.Forms.ComboBox();
                this.groupSeparator6 = new ForexStrategyBuilder.Presentation.Controls.GroupSeparator();
                this.label2 = new System.Windows.Forms.Label();
                this.groupBox1.SuspendLayout();
                this.pnlOptions.SuspendLayout();
                this.SuspendLayout();
                // 
                // controlStrip
                // 
                this.controlStrip.BackColor = System.Drawing.SystemColors.ControlDarkDark;
                this.controlStrip.CollectedVisible = true;
                this.controlStrip.Dock = System.Windows.Forms.DockStyle.Bottom;
                this.controlStrip.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
                this.controlStrip.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
                this.controlStrip.Location = new System.Drawing.Point(0, 545);
                this.controlStrip.Name = "controlStrip";
                this.controlStrip.ShownVisible = true;
                this.controlStrip.Size = new System.Drawing.Size(937, 30);
                this.controlStrip.StartBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(144)))), ((int)(((byte)(238)))), ((int)(((byte)(144)))));
                this.controlStrip.StartForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
                this.controlStrip.StartStopStatus = ForexStrategyBuilder.Presentation.Enums.StartStopStatus.Stop;
                this.controlStrip.StopBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(69)))), ((int)(((byte)(0)))));
                this.controlStrip.StopForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
                this.controlStrip.TabIndex = 200;
                this.controlStrip.StartStopClick += new System.EventHandler<ForexStrategyBuilder.Presentation.Events.StartStopClickedEventArgs>(this.ControlStrip_StartStopClick);
                // 
                // groupSeparator1
                // 
                this.groupSeparator1.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
                this.groupSeparator1.ForeColor = System.Drawing.Color.DodgerBlue;
                this.groupSeparator1.Location = new System.Drawing.Point(3, 3);
                this.groupSeparator1.Name = "groupSeparator1";
                this.groupSeparator1.Size = new System.Drawing.Size(445, 20);
                this.groupSeparator1.TabIndex = 2;
                this.groupSeparator1.TabStop = false;
                this.groupSeparator1.Text = "Input";
                // 
                // groupSeparator2
                // 
                this.groupSeparator2.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
                this.groupSeparator2.ForeColor = System.Drawing.Color.DodgerBlue;
                this.groupSeparator2.Location = new System.Drawing.Point(3, 129);
                this.groupSeparator2.Name = "groupSeparator2";
                this.groupSeparator2.Size = new System.Drawing.Size(445, 20);
                this.groupSeparator2.TabIndex = 2;
                this.groupSeparator2.TabStop = false;
                this.groupSeparator2.Text = "Output";
                // 
                // groupBox1
                // 
                this.groupBox1.Controls.Add(this.cbxCollections);
                this.groupBox1.Controls.Add(this.btnBrowse);
                this.groupBox1.Controls.Add(this.tbxFolder);
                this.groupBox1.Controls.Add(this.rbFolder);
                this.groupBox1.Controls.Add(this.rbCollection);
                this.groupBox1.Location = new System.Drawing.Point(19, 29);
                this.groupBox1.Name = "groupBox1";
                this.groupBox1.Size = new System.Drawing.Size(429, 85);
                this.groupBox1.TabIndex = 3;
                this.groupBox1.TabStop = false;
                this.groupBox1.Text = "Strategy source";
                // 
                // cbxCollections
                // 
                this.cbxCollections.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
                this.cbxCollections.FormattingEnabled = true;
                this.cbxCollections.Location = new System.Drawing.Point(168, 21);
                this.cbxCollections.Name = "cbxCollections";
                this.cbxCollections.Size = new System.Drawing.Size(255, 23);
                this.cbxCollections.TabIndex = 102;
                this.cbxCollections.SelectedIndexChanged += new System.EventHandler(this.cbxCollections_SelectedIndexChanged);
                // 
                // btnBrowse
                // 
                this.btnBrowse.Location = new System.Drawing.Point(335, 51);
                this.btnBrowse.Name = "btnBrowse";
                this.btnBrowse.Size = new System.Drawing.Size(88, 23);
                this.btnBrowse.TabIndex = 104;
                this.btnBrowse.Text = "Browse...";
                this.btnBrowse.UseVisualStyleBackColor = true;
                this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
                // 
                // tbxFolder
                // 
                this.tbxFolder.Location = new System.Drawing.Point(168, 52);
                this.tbxFolder.Name = "tbxFolder";
                this.tbxFolder.Size = new System.Drawing.Size(161, 23);
                this.tbxFolder.TabIndex = 103;
                this.tbxFolder.TextChanged += new System.EventHandler(this.tbxFolder_TextChanged);
                // 
                // rbFolder
                // 
                this.rbFolder.AutoSize = true;
                this.rbFolder.Location = new System.Drawing.Point(6, 53);
                this.rbFolder.Name = "rbFolder";
                this.rbFolder.Size = new System.Drawing.Size(58, 19);
                this.rbFolder.TabIndex = 101;
                this.rbFolder.TabStop = true;
                this.rbFolder.Text = "Folder";
                this.rbFolder.UseVisualStyleBackColor = true;
                this.rbFolder.CheckedChanged += new System.EventHandler(this.rbCollection_CheckedChanged);
                // 
                // rbCollection
                // 
                this.rbCollection.AutoSize = true;
                this.rbCollection.Location = new System.Drawing.Point(6, 22);
                this.rbCollection.Name = "rbCollection";
                this.rbCollection.Size = new System.Drawing.Size(79, 19);
                this.rbCollection.TabIndex = 100;
                this.rbCollection.TabStop = true;
                this.rbCollection.Text = "Collection";
                this.rbCollection.UseVisualStyleBackColor = true;
                this.rbCollection.CheckedChanged += new System.EventHandler(this.rbCollection_CheckedChanged);
                // 
                // label1
                // 
                this.label1.AutoSize = true;
                this.label1.Location = new System.Drawing.Point(22, 169);
                this.label1.Name = "label1";
                this.label1.Size = new System.Drawing.Size(94, 15);
                this.label1.TabIndex = 4;
                this.label1.Text = "Collection name";
                // 
                // tbxOutCollectionName
                // 
                this.tbxOutCollectionName.Location = new System.Drawing.Point(187, 166);
                this.tbxOutCollectionName.Name = "tbxOutCollectionName";
                this.tbxOutCollectionName.Size = new System.Drawing.Size(255, 23);
                this.tbxOutCollectionName.TabIndex = 105;
                this.tbxOutCollectionName.TextChanged += new System.EventHandler(this.tbxOutCollectionName_TextChanged);
                // 
                // groupSeparator3
                // 
                this.groupSeparator3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
                this.groupSeparator3.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
                this.groupSeparator3.ForeColor = System.Drawing.Color.DodgerBlue;
                this.groupSeparator3.Location = new System.Drawing.Point(525, 19);
                this.groupSeparator3.Name = "groupSeparator3";
                this.groupSeparator3.Size = new System.Drawing.Size(386, 20);
                this.groupSeparator3.TabIndex = 5;
                this.groupSeparator3.TabStop = false;
                this.groupSeparator3.Text = "Output Log";
                // 
                // tbxLog
                // 
                this.tbxLog.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
                this.tbxLog.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
                this.tbxLog.Location = new System.Drawing.Point(525, 45);
                this.tbxLog.Multiline = true;
                this.tbxLog.Name = "tbxLog";
                this.tbxLog.ReadOnly = true;
                this.tbxLog.ScrollBars = System.Windows.Forms.ScrollBars.Both;
                this.tbxLog.Size = new System.Drawing.Size(386, 477);
                this.tbxLog.TabIndex = 300;
                this.tbxLog.WordWrap = false;
                // 
                // groupSeparator4
                // 
                this.groupSeparator4.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
                this.groupSeparator4.ForeColor = System.Drawing.Color.DodgerBlue;
                this.groupSeparator4.Location = new System.Drawing.Point(3, 212);
                this.groupSeparator4.Name = "groupSeparator4";
                this.groupSeparator4.Size = new System.Drawing.Size(445, 20);
                this.groupSeparator4.TabIndex = 2;
                this.groupSeparator4.TabStop = false;
                this.groupSeparator4.Text = "Override Strategy Parameters";
                // 
                // chbxOverrideDataSource
                // 
                this.chbxOverrideDataSource.AutoSize = true;
                this.chbxOverrideDataSource.Location = new System.Drawing.Point(25, 269);
                this.chbxOverrideDataSource.Name = "chbxOverrideDataSource";
                this.chbxOverrideDataSource.Size = new System.Drawing.Size(89, 19);
                this.chbxOverrideDataSource.TabIndex = 108;
                this.chbxOverrideDataSource.Text = "Data Source";
                this.chbxOverrideDataSource.UseVisualStyleBackColor = true;
                // 
                // cbxDataSources
                // 
                this.cbxDataSources.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
                this.cbxDataSources.FormattingEnabled = true;
                this.cbxDataSources.Location = new System.Drawing.Point(187, 267);
                this.cbxDataSources.Name = "cbxDataSources";
                this.cbxDataSources.Size = new System.Drawing.Size(255, 23);
                this.cbxDataSources.TabIndex = 109;
                this.cbxDataSources.SelectedIndexChanged += new System.EventHandler(this.cbxDataSources_SelectedIndexChanged);
                // 
                // chbxOverrideProfile
                // 
                this.chbxOverrideProfile.AutoSize = true;
                this.chbxOverrideProfile.Location = new System.Drawing.Point(25, 240);
                this.chbxOverrideProfile.Name = "chbxOverrideProfile";
                this.chbxOverrideProfile.Size = new System.Drawing.Size(60, 19);
                this.chbxOverrideProfile.TabIndex = 106;
                this.chbxOverrideProfile.Text = "Profile";
                this.chbxOverrideProfile.UseVisualStyleBackColor = true;
                // 
                // cbxProfiles
                // 
                this.cbxProfiles.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
                this.cbxProfiles.FormattingEnabled = true;
                this.cbxProfiles.Location = new System.Drawing.Point(187, 238);
                this.cbxProfiles.Name = "cbxProfiles";
                this.cbxProfiles.Size = new System.Drawing.Size(255, 23);
                this.cbxProfiles.TabIndex = 107;
                // 
                // groupSeparator5
                // 
                this.groupSeparator5.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
                this.groupSeparator5.ForeColor = System.Drawing.Color.DodgerBlue;
                this.groupSeparator5.Location = new System.Drawing.Point(3, 357);
                this.groupSeparator5.Name = "groupSeparator5";
                this.groupSeparator5.Size = new System.Drawing.Size(445, 20);
                this.groupSeparator5.TabIndex = 2;
                this.groupSeparator5.TabStop = false;
                this.groupSeparator5.Text = "Acceptance Criteria";
                // 
                // chbxAcceptanseCriteria
                // 
                this.chbxAcceptanseCriteria.AutoSize = true;
                this.chbxAcceptanseCriteria.Location = new System.Drawing.Point(25, 383);
                this.chbxAcceptanseCriteria.Name = "chbxAcceptanseCriteria";
                this.chbxAcceptanseCriteria.Size = new System.Drawing.Size(210, 19);
                this.chbxAcceptanseCriteria.TabIndex = 114;
                this.chbxAcceptanseCriteria.Text = "Strategies fulfil Acceptance Criteria";
                this.chbxAcceptanseCriteria.UseVisualStyleBackColor = true;
                // 
                // pnlOptions
                // 
                this.pnlOptions.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left));
                this.pnlOptions.Controls.Add(this.groupSeparator1);
                this.pnlOptions.Controls.Add(this.chbxOptimization);
                this.pnlOptions.Controls.Add(this.chbxAcceptanseCriteria);
                this.pnlOptions.Controls.Add(this.groupSeparator2);
                this.pnlOptions.Controls.Add(this.cbxPeriods);
                this.pnlOptions.Controls.Add(this.cbxSymbols);
                this.pnlOptions.Controls.Add(this.cbxDataSources);
                this.pnlOptions.Controls.Add(this.groupSeparator4);
                this.pnlOptions.Controls.Add(this.chbxOverridePeriod);
                this.pnlOptions.Controls.Add(this.chbxOverrideSymbol);
                this.pnlOptions.Controls.Add(this.chbxOverrideDataSource);
                this.pnlOptions.Controls.Add(this.chbxOverrideProfile);
                this.pnlOptions.Controls.Add(this.cbxSortingMethod);
                this.pnlOptions.Controls.Add(this.cbxProfiles);
                this.pnlOptions.Controls.Add(this.groupSeparator6);
                this.pnlOptions.Controls.Add(this.groupSeparator5);
                this.pnlOptions.Controls.Add(this.tbxOutCollectionName);
                this.pnlOptions.Controls.Add(this.groupBox1);
                this.pnlOptions.Controls.Add(this.label2);
                this.pnlOptions.Controls.Add(this.label1);
                this.pnlOptions.Location = new System.Drawing.Point(25, 16);
                this.pnlOptions.Name = "pnlOptions";
                this.pnlOptions.Size = new System.Drawing.Size(472, 506);
                this.pnlOptions.TabIndex = 9;
                this.pnlOptions.Scroll += new System.Windows.Forms.ScrollEventHandler(this.pnlOptions_Scroll);
                // 
                // chbxOptimization
                // 
                this.chbxOptimization.AutoSize = true;
                this.chbxOptimization.Location = new System.Drawing.Point(25, 439);
                this.chbxOptimization.Name = "chbxOptimization";
                this.chbxOptimization.Size = new System.Drawing.Size(147, 19);
                this.chbxOptimization.TabIndex = 115;
                this.chbxOptimization.Text = "Optimize the strategies";
                this.chbxOptimization.UseVisualStyleBackColor = true;
                // 
                // cbxPeriods
                // 
                this.cbxPeriods.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
                this.cbxPeriods.FormattingEnabled = true;
                this.cbxPeriods.Items.AddRange(new object[] {
            "M1",
            "M5",
            "M15",
            "M30",
            "H1",
            "H4",
            "D1",
            "W1"});
                this.cbxPeriods.Location = new System.Drawing.Point(187, 325);
                this.cbxPeriods.Name = "cbxPeriods";
                this.cbxPeriods.Size = new System.Drawing.Size(255, 23);
                this.cbxPeriods.TabIndex = 113;
                // 
                // cbxSymbols
                // 
                this.cbxSymbols.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
                this.cbxSymbols.FormattingEnabled = true;
                this.cbxSymbols.Location = new System.Drawing.Point(187, 296);
                this.cbxSymbols.Name = "cbxSymbols";
                this.cbxSymbols.Size = new System.Drawing.Size(255, 23);
                this.cbxSymbols.TabIndex = 111;
                // 
                // chbxOverridePeriod
                // 
                this.chbxOverridePeriod.AutoSize = true;
                this.chbxOverridePeriod.Location = new System.Drawing.Point(25, 327);
                this.chbxOverridePeriod.Name = "chbxOverridePeriod";
                this.chbxOverridePeriod.Size = new System.Drawing.Size(60, 19);
                this.chbxOverridePeriod.TabIndex = 112;
                this.chbxOverridePeriod.Text = "Period";
                this.chbxOverridePeriod.UseVisualStyleBackColor = true;
                // 
                // chbxOverrideSymbol
                // 
                this.chbxOverrideSymbol.AutoSize = true;
                this.chbxOverrideSymbol.Location = new System.Drawing.Point(25, 298);
                this.chbxOverrideSymbol.Name = "chbxOverrideSymbol";
                this.chbxOverrideSymbol.Size = new System.Drawing.Size(66, 19);
                this.chbxOverrideSymbol.TabIndex = 110;
                this.chbxOverrideSymbol.Text = "Symbol";
                this.chbxOverrideSymbol.UseVisualStyleBackColor = true;
                // 
                // cbxSortingMethod
                // 
                this.cbxSortingMethod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
                this.cbxSortingMethod.FormattingEnabled = true;
                this.cbxSortingMethod.Location = new System.Drawing.Point(187, 469);
                this.cbxSortingMethod.Name = "cbxSortingMethod";
                this.cbxSortingMethod.Size = new System.Drawing.Size(255, 23);
                this.cbxSortingMethod.TabIndex = 116;
                this.cbxSortingMethod.SelectedIndexChanged += new System.EventHandler(this.cbxSortingMethod_SelectedIndexChanged);
                // 
                // groupSeparator6
                // 
                this.groupSeparator6.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
                this.groupSeparator6.ForeColor = System.Drawing.Color.DodgerBlue;
                this.groupSeparator6.Location = new System.Drawing.Point(3, 413);
                this.groupSeparator6.Name = "groupSeparator6";
                this.groupSeparator6.Size = new System.Drawing.Size(445, 20);
                this.groupSeparator6.TabIndex = 2;
                this.groupSeparator6.TabStop = false;
                this.groupSeparator6.Text = "Optimization";
                // 
                // label2
                // 
                this.label2.AutoSize = true;
                this.label2.Location = new System.Drawing.Point(22, 472);
                this.label2.Name = "label2";
                this.label2.Size = new System.Drawing.Size(67, 15);
                this.label2.TabIndex = 4;
                this.label2.Text = "Search best";
                // 
                // MultiTesterPage
                // 
                this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
                this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
                this.Controls.Add(this.pnlOptions);
                this.Controls.Add(this.tbxLog);
                this.Controls.Add(this.groupSeparator3);
                this.Controls.Add(this.controlStrip);
                this.Name = "MultiTesterPage";
                this.Size = new System.Drawing.Size(937, 575);
                this.Load += new System.EventHandler(this.MultiTesterPage_Load);
                this.Enter += new System.EventHandler(this.MultiTesterPage_Enter);
                this.Leave += new System.EventHandler(this.MultiTesterPage_Leave);
                this.Resize += new System.EventHandler(this.MultiTesterPage_Resize);
                this.groupBox1.ResumeLayout(false);
                this.groupBox1.PerformLayout();
                this.pnlOptions.ResumeLayout(false);
                this.pnlOptions.PerformLayout();
                this.ResumeLayout(false);
                this.PerformLayout();

            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this);
                throw;
            }
        }
    }
}
