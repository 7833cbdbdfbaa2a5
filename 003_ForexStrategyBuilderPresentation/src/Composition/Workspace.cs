/*
 * Lays out the main window area as a central tab control surrounded by left, right and lower
 * auxiliary regions, each holding its own tool tab control and splitter, with a warning bar across
 * the top. The two-argument constructor builds the controls, registers the view with the presenter
 * and then wires the regions, which start hidden; adding a page to a region shows it and its
 * splitter, and closing its last page hides them again. Tab events, warning-bar clicks and region
 * size changes are passed to the presenter, while the presenter drives the view through the page,
 * selection, size and warning members. The theme is applied on load, just before the presenter's
 * own OnLoad. Apart from the constructors, each member adds a user message, the method and, where
 * present, its arguments to the exception's Data and rethrows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;

namespace ForexStrategyBuilder.Presentation.Composition
{
    /// <summary>
    /// Workspace for ForexStrategyBuilder.
    /// Hosts the main tab control and the auxiliary regions.
    /// </summary>
    public class Workspace : UserControl, Interfaces.IWorkspace
    {
        #region Members

        /// <summary>
        /// Receives tab, warning-bar and resize notifications; it stays null when the parameterless
        /// constructor is used.
        /// </summary>
        private readonly Interfaces.IWorkspacePresenter presenter;
        /// <summary>
        /// Tool tab control that SetupRegions places in leftRegion; the right and lower ones go
        /// into rightRegion and lowerRegion.
        /// </summary>
        private readonly Interfaces.IToolTabControlView leftTabControl;
        private readonly Interfaces.IToolTabControlView lowerTabControl;
        private readonly Interfaces.IToolTabControlView rightTabControl;
        private readonly Infrastructure.Interfaces.IThemeManager themeManager;
        /// <summary>
        /// Document tab control that SetupRegions places in centralRegion to fill it.
        /// </summary>
        private readonly Interfaces.IFancyTabControl mainTabControl;
        /// <summary>
        /// Container released in Dispose when it is not null.
        /// </summary>
        private IContainer components;

        #endregion //Members

        /// <summary>
        /// Builds the layout only; the six collaborators stay null, which is why the resize
        /// handlers check the presenter before using it.
        /// </summary>
        public Workspace()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// All six collaborators are required, and each null is rejected before any field is set,
        /// so a failed check leaves the view unregistered with the presenter.
        /// </summary>
        public Workspace(Interfaces.IWorkspacePresenter presenter, Interfaces.IFancyTabControl mainTabControl,
            Interfaces.IToolTabControlView leftTabControl, Interfaces.IToolTabControlView rightTabControl,
            Interfaces.IToolTabControlView lowerTabControl, Infrastructure.Interfaces.IThemeManager themeManager)
            : this()
        {
            if (presenter == null)
            {
                throw new ArgumentNullException("presenter");
            }

            if (mainTabControl == null)
            {
                throw new ArgumentNullException("mainTabControl");
            }

            if (leftTabControl == null)
            {
                throw new ArgumentNullException("leftTabControl");
            }

            if (rightTabControl == null)
            {
                throw new ArgumentNullException("rightTabControl");
            }

            if (lowerTabControl == null)
            {
                throw new ArgumentNullException("lowerTabControl");
            }

            if (themeManager == null)
            {
                throw new ArgumentNullException("themeManager");
            }

            this.presenter = presenter;
            this.mainTabControl = mainTabControl;
            this.leftTabControl = leftTabControl;
            this.rightTabControl = rightTabControl;
            this.lowerTabControl = lowerTabControl;
            this.themeManager = themeManager;

            // The view is handed to the presenter before SetupRegions moves the tab controls into
            // their regions and subscribes to their events.
            presenter.SetView(this);

            this.SetupRegions();
        }

        /// <summary>
        /// Shows the horizontal splitter and the lower region before adding the page, so the first
        /// page added makes a hidden region appear; later calls leave it visible.
        /// </summary>
        public void AddLowerRegionPage(Interfaces.IPage tabPage, string pageName)
        {
            try
            {
                // The null check sits inside the try, so this ArgumentNullException also carries
                // the Data entries added in the catch.
                if (tabPage == null)
                {
                    throw new ArgumentNullException("tabPage");
                }

                this.splitterMainHorizontal.Visible = true;
                this.lowerRegion.Visible = true;
                this.lowerTabControl.AddPage(tabPage, pageName);
            }
            catch (Exception ex)
            {
                ex.Data.Add("UserMessage", "Cannot add the tab page!");
                ex.Data.Add("Member", tabPage);
                ex.Data.Add("Method", MethodInfo.GetCurrentMethod());
                // Both arguments are stored together as one anonymous object under a single key.
                ex.Data.Add("Arg_1", new { tabPage, pageName });
                throw;
            }
        }

        /// <summary>
        /// Same steps as AddLowerRegionPage, for the left region and its splitter.
        /// </summary>
        public void AddLeftRegionPage(Interfaces.IPage tabPage, string pageName)
        {
            try
            {
                if (tabPage == null)
                {
                    throw new ArgumentNullException("tabPage");
                }

                this.splitterMainLeft.Visible = true;
                this.leftRegion.Visible = true;
                this.leftTabControl.AddPage(tabPage, pageName);
            }
            catch (Exception ex)
            {
                ex.Data.Add("UserMessage", "Cannot add the tab page!");
                ex.Data.Add("Member", tabPage);
                ex.Data.Add("Method", MethodInfo.GetCurrentMethod());
                ex.Data.Add("Arg_1", new { tabPage, pageName });
                throw;
            }
        }

        /// <summary>
        /// Same steps as AddLowerRegionPage, for the right region and its splitter.
        /// </summary>
        public void AddRightRegionPage(Interfaces.IPage tabPage, string pageName)
        {
            try
            {
                if (tabPage == null)
                {
                    throw new ArgumentNullException("tabPage");
                }

                this.splitterMainRight.Visible = true;
                this.rightRegion.Visible = true;
                this.rightTabControl.AddPage(tabPage, pageName);
            }
            catch (Exception ex)
            {
                ex.Data.Add("UserMessage", "Cannot add the tab page!");
                ex.Data.Add("Member", tabPage);
                ex.Data.Add("Method", MethodInfo.GetCurrentMethod());
                ex.Data.Add("Arg_1", new { tabPage, pageName });
                throw;
            }
        }

        #region IWorkspace Members

        /// <summary>
        /// Gets the main tab control reference.
        /// </summary>
        /// <value>The main tab control.</value>
        public Interfaces.IFancyTabControl MainTabControl
        {
            get
            {
                try
                {
                    // Returns the instance passed to the constructor.
                    return this.mainTabControl;
                }
                catch (Exception ex)
                {
                    ex.Data.Add("UserMessage", "The workspace could not get the main tab control reference!");
                    ex.Data.Add("Member", this.mainTabControl);
                    ex.Data.Add("Method", MethodInfo.GetCurrentMethod());
                    throw;
                }
            }
        }
        /// <summary>
        /// Gets the name of the left tab control selected page.
        /// </summary>
        /// <value>The name of the left tab control selected page.</value>
        public string LeftTabControlSelectedPageName
        {
            get
            {
                try
                {
                    // The name comes from the tab control's own selection; the workspace keeps no
                    // record of it.
                    return this.leftTabControl.SelectedPageName;
                }
                catch (Exception ex)
                {
                    ex.Data.Add("UserMessage", "The workspace could not get the left tab control's selected page!");
                    ex.Data.Add("Member", this.leftTabControl);
                    ex.Data.Add("Method", MethodInfo.GetCurrentMethod());
                    throw;
                }
            }
        }
        /// <summary>
        /// Gets the name of the right tab control selected page.
        /// </summary>
        /// <value>The name of the right tab control selected page.</value>
        public string RightTabControlSelectedPageName
        {
            get
            {
                try
                {
                    return this.rightTabControl.SelectedPageName;
                }
                catch (Exception ex)
                {
                    ex.Data.Add("UserMessage", "The workspace could not get the right tab control's selected page!");
                    ex.Data.Add("Member", this.rightTabControl);
                    ex.Data.Add("Method", MethodInfo.GetCurrentMethod());
                    throw;
                }
            }
        }
        /// <summary>
        /// Gets the name of the lower tab control selected page.
        /// </summary>
        /// <value>The name of the lower tab control selected page.</value>
        public string LowerTabControlSelectedPageName
        {
            get
            {
                try
                {
                    return this.lowerTabControl.SelectedPageName;
                }
                catch (Exception ex)
                {
                    ex.Data.Add("UserMessage", "The workspace could not get the lower tab control's selected page!");
                    ex.Data.Add("Member", this.lowerTabControl);
                    ex.Data.Add("Method", MethodInfo.GetCurrentMethod());
                    throw;
                }
            }
        }
        /// <summary>
        /// Gets a value indicating whether the left tab control is focused.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if the left tab control is focused; otherwise, <c>false</c>.
        /// </value>
        public bool IsLeftTabControlFocused
        {
            get
            {
                try
                {
                    // Reports the tab control's own focus state; SelectLeftRegionPage calls Focus
                    // on this same control.
                    return this.leftTabControl.IsFocused;
                }
                catch (Exception ex)
                {
                    ex.Data.Add("UserMessage", "The workspace could not get the left tab focused value!");
                    ex.Data.Add("Member", this.leftTabControl);
                    ex.Data.Add("Method", MethodInfo.GetCurrentMethod());
                    throw;
                }
            }
        }
        /// <summary>
        /// Gets a value indicating whether the right tab control is focused.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if the right tab control is focused; otherwise, <c>false</c>.
        /// </value>
        public bool IsRightTabControlFocused
        {
            get
            {
                try
                {
                    return this.rightTabControl.IsFocused;
                }
                catch (Exception ex)
                {
                    ex.Data.Add("UserMessage", "The workspace could not get the right tab focused value!");
                    ex.Data.Add("Member", this.rightTabControl);
                    ex.Data.Add("Method", MethodInfo.GetCurrentMethod());
                    throw;
                }
            }
        }
        /// <summary>
        /// Gets a value indicating whether the lower tab control is focused.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if the lower tab control is focused; otherwise, <c>false</c>.
        /// </value>
        public bool IsLowerTabControlFocused
        {
            get
            {
                try
                {
                    return this.lowerTabControl.IsFocused;
                }
                catch (Exception ex)
                {
                    ex.Data.Add("UserMessage", "The workspace could not get the lower tab focused value!");
                    ex.Data.Add("Member", this.lowerTabControl);
                    ex.Data.Add("Method", MethodInfo.GetCurrentMethod());
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets the left region pages names.
        /// </summary>
        /// <value>The left region pages names.</value>
        public List<string> LeftRegionPages
        {
            get
            {
                try
                {
                    // The list is returned straight from the tab control's TabPagesNames.
                    return this.leftTabControl.TabPagesNames;
                }
                catch (Exception ex)
                {
                    ex.Data.Add("UserMessage", "The workspace could not get the left region pages names!");
                    ex.Data.Add("Member", this.leftTabControl);
                    ex.Data.Add("Method", MethodInfo.GetCurrentMethod());
                    throw;
                }
            }
        }
        /// <summary>
        /// Gets the lower region pages names.
        /// </summary>
        /// <value>The lower region pages names.</value>
        public List<string> LowerRegionPages
        {
            get
            {
                try
                {
                    return this.lowerTabControl.TabPagesNames;
                }
                catch (Exception ex)
                {
                    ex.Data.Add("UserMessage", "The workspace could not get the lower region pages names!");
                    ex.Data.Add("Member", this.lowerTabControl);
                    ex.Data.Add("Method", MethodInfo.GetCurrentMethod());
                    throw;
                }
            }
        }
        /// <summary>
        /// Gets the right region pages names.
        /// </summary>
        /// <value>The right region pages names.</value>
        public List<string> RightRegionPages
        {
            get
            {
                try
                {
                    return this.rightTabControl.TabPagesNames;
                }
                catch (Exception ex)
                {
                    ex.Data.Add("UserMessage", "The workspace could not get the right region pages names!");
                    ex.Data.Add("Member", this.rightTabControl);
                    ex.Data.Add("Method", MethodInfo.GetCurrentMethod());
                    throw;
                }
            }
        }

        /// <summary>
        /// Sets the width of the left region.
        /// </summary>
        /// <param name="width">The width.</param>
        public void SetLeftRegionWidth(int width)
        {
            try
            {
                // Only when the width actually changes does leftRegion raise Resize, and
                // LeftRegion_Resize then writes the new width back to presenter.LeftSidebarWidth.
                this.leftRegion.Width = width;
            }
            catch (Exception ex)
            {
                ex.Data.Add("UserMessage", "The workspace could not set the left region width!");
                ex.Data.Add("Method", MethodInfo.GetCurrentMethod());
                ex.Data.Add("Arg_1", width);
                throw;
            }
        }
        /// <summary>
        /// Sets the width of the right region.
        /// </summary>
        /// <param name="width">The width.</param>
        public void SetRightRegionWidth(int width)
        {
            try
            {
                // As on the left, a changed width raises Resize and reaches
                // presenter.RightSidebarWidth.
                this.rightRegion.Width = width;
            }
            catch (Exception ex)
            {
                ex.Data.Add("UserMessage", "The workspace could not set the right region width!");
                ex.Data.Add("Method", MethodInfo.GetCurrentMethod());
                ex.Data.Add("Arg_1", width);
                throw;
            }
        }
        /// <summary>
        /// Sets the height of the lower region.
        /// </summary>
        /// <param name="height">The height.</param>
        public void SetLowerRegionHeight(int height)
        {
            try
            {
                // A changed height raises Resize on lowerRegion, which reports it to
                // presenter.LowerRegionHeight; since lowerRegion is docked to the bottom of
                // pnlMainCentral, a larger value leaves less height for centralRegion.
                this.lowerRegion.Height = height;
            }
            catch (Exception ex)
            {
                ex.Data.Add("UserMessage", "The workspace could not set the lower region height!");
                ex.Data.Add("Method", MethodInfo.GetCurrentMethod());
                ex.Data.Add("Arg_1", height);
                throw;
            }
        }

        /// <summary>
        /// Selects the page of the left region by its name.
        /// </summary>
        /// <param name="pageName">The page name.</param>
        public void SelectLeftRegionPage(string pageName)
        {
            try
            {
                // The page is selected first and focus moved afterwards; region visibility is not
                // touched, so a hidden left region stays hidden.
                this.leftTabControl.SelectTabPage(pageName);
                this.leftTabControl.Focus();
            }
            catch (Exception ex)
            {
                ex.Data.Add("UserMessage", "The workspace could not select the page of the left region!");
                ex.Data.Add("Method", MethodInfo.GetCurrentMethod());
                ex.Data.Add("Arg_1", pageName);
                throw;
            }
        }
        /// <summary>
        /// Selects the page of the lower region by its name.
        /// </summary>
        /// <param name="pageName">The page name.</param>
        public void SelectLowerRegionPage(string pageName)
        {
            try
            {
                // Same order as SelectLeftRegionPage, on the lower tab control.
                this.lowerTabControl.SelectTabPage(pageName);
                this.lowerTabControl.Focus();
            }
            catch (Exception ex)
            {
                ex.Data.Add("UserMessage", "The workspace could not select the page of the lower region!");
                ex.Data.Add("Method", MethodInfo.GetCurrentMethod());
                ex.Data.Add("Arg_1", pageName);
                throw;
            }
        }
        /// <summary>
        /// Selects the page of the right region by its name.
        /// </summary>
        /// <param name="pageName">The page name.</param>
        public void SelectRightRegionPage(string pageName)
        {
            try
            {
                // Same order as SelectLeftRegionPage, on the right tab control.
                this.rightTabControl.SelectTabPage(pageName);
                this.rightTabControl.Focus();
            }
            catch (Exception ex)
            {
                ex.Data.Add("UserMessage", "The workspace could not select the page of the right region!");
                ex.Data.Add("Method", MethodInfo.GetCurrentMethod());
                ex.Data.Add("Arg_1", pageName);
                throw;
            }
        }

        /// <summary>
        /// Shows the warning message.
        /// </summary>
        /// <param name="eventArgs">The <see cref="ForexStrategyBuilder.Infrastructure.Events.WarningMessageEventArgs"/> instance containing the event data.</param>
        public void ShowWarningMessage(Infrastructure.Events.WarningMessageEventArgs eventArgs)
        {
            try
            {
                // Invoke blocks the calling thread until the UI thread has run this method again
                // with the same arguments, where InvokeRequired is false.
                if (this.warningBar.InvokeRequired)
                {
                    this.warningBar.Invoke(new Action<Infrastructure.Events.WarningMessageEventArgs>(ShowWarningMessage), new object[] { eventArgs });
                    return;
                }

                // A null eventArgs fails here with a NullReferenceException that the catch
                // reports; every text and tag is replaced, so nothing from an earlier message is
                // left over.
                this.warningBar.MessageTitle = eventArgs.MessageTitle;
                this.warningBar.MessageText = eventArgs.MessageText;
                this.warningBar.WarningType = eventArgs.WarningType;
                this.warningBar.NavButtonText = eventArgs.ButtonText;
                this.warningBar.NavButtonTag = eventArgs.ButtonTag;
                this.warningBar.NavButtonSubTag = eventArgs.ButtonSubTag;
                this.warningBar.NavLinkText = eventArgs.LinkText;
                this.warningBar.NavLinkTag = eventArgs.LinkTag;
                // The bar is enabled and shown only after its content is set, and
                // CalculatePositions runs last, once every value is in place.
                this.warningBar.Enabled = true;
                this.warningBar.Visible = true;
                this.warningBar.CalculatePositions();
            }
            catch (Exception ex)
            {
                ex.Data.Add("UserMessage", "The workspace could not show the warning message!");
                ex.Data.Add("Method", MethodInfo.GetCurrentMethod());
                ex.Data.Add("Arg_1", eventArgs);
                throw;
            }
        }

        /// <summary>
        /// Changes the theme of the view.
        /// </summary>
        private void SetTheme()
        {
            // Declared outside the try so the catch can record it; it stays null if reading
            // themeManager.Theme fails.
            Infrastructure.Interfaces.ITheme theme = null;

            try
            {
                theme = this.themeManager.Theme;

                this.BackColor = theme.ApplicationBack;

                // Each splitter takes the splitter colour as its back colour and the application
                // background as its PageColor, the same colour given to the workspace above.
                this.splitterMainHorizontal.BackColor = theme.SplitterBackColor;
                this.splitterMainHorizontal.PageColor = theme.ApplicationBack;

                this.splitterMainLeft.BackColor = theme.SplitterBackColor;
                this.splitterMainLeft.PageColor = theme.ApplicationBack;

                this.splitterMainRight.BackColor = theme.SplitterBackColor;
                this.splitterMainRight.PageColor = theme.ApplicationBack;

                // Splitter thickness also comes from the theme: height for the horizontal one,
                // width for the two vertical ones.
                this.splitterMainHorizontal.Height = theme.HSplitterHeight;
                this.splitterMainLeft.Width = theme.VSplitterWidth;
                this.splitterMainRight.Width = theme.VSplitterWidth;
            }
            catch (Exception ex)
            {
                ex.Data.Add("UserMessage", "The workspace could not set the theme!");
                ex.Data.Add("Member", theme);
                ex.Data.Add("Method", MethodInfo.GetCurrentMethod());
                throw;
            }
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Runs when the control is first loaded, not at construction, so the theme manager is read
        /// at that point.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                // base.OnLoad raises the Load event first; the theme comes next, so the
                // presenter's OnLoad works against an already themed view.
                base.OnLoad(e);

                this.SetTheme();

                this.presenter.OnLoad();
            }
            catch (Exception ex)
            {
                ex.Data.Add("UserMessage", "The workspace could not be loaded!");
                ex.Data.Add("Method", MethodInfo.GetCurrentMethod());
                ex.Data.Add("Arg_1", e);
                throw;
            }
        }

        /// <summary>
        /// Sets up the warning bar, hides the auxiliary regions and places the tab controls in their regions.
        /// </summary>
        private void SetupRegions()
        {
            try
            {
                // The designed height is passed through Utilis.DpiHelper.FixHeight; the bar then
                // starts disabled and hidden until ShowWarningMessage.
                this.warningBar.Height = Utilis.DpiHelper.FixHeight(this.warningBar.Height);
                this.warningBar.Enabled = false;
                this.warningBar.Visible = false;
                // The close click is wired in InitializeComponent; the two navigation clicks are
                // wired here.
                this.warningBar.NavButtonClicked += this.warningBar_NavButtonClicked;
                this.warningBar.NavLinkClicked += this.warningBar_NavLinkClicked;

                // All three auxiliary regions and their splitters start hidden, giving the central
                // region the whole area until a page is added to one of them.
                this.splitterMainHorizontal.Visible = false;
                this.lowerRegion.Visible = false;
                this.splitterMainLeft.Visible = false;
                this.leftRegion.Visible = false;
                this.splitterMainRight.Visible = false;
                this.rightRegion.Visible = false;

                // Setting Parent moves the main tab control into centralRegion, and Fill docking
                // makes it take the whole region.
                this.mainTabControl.Parent = this.centralRegion;
                this.mainTabControl.Dock = DockStyle.Fill;
                this.mainTabControl.ToolStripItemClicked += this.MainTabControl_ToolStripItemClicked;
                this.mainTabControl.ActiveTabClosing += this.MainTabControl_ActiveTabClosing;
                this.mainTabControl.SelectedItemChanged += this.MainTabControl_SelectedPageChanged;

                this.leftTabControl.Parent = this.leftRegion;
                this.leftTabControl.Dock = DockStyle.Fill;
                // Each tool tab control is given its region name: LeftRegion, RightRegion or
                // LowerRegion.
                this.leftTabControl.RegionName = "LeftRegion";
                this.leftTabControl.ActiveTabClosing += this.LeftTabControl_ActiveTabClosing;

                this.rightTabControl.Parent = this.rightRegion;
                this.rightTabControl.Dock = DockStyle.Fill;
                this.rightTabControl.RegionName = "RightRegion";
                this.rightTabControl.ActiveTabClosing += this.RightTabControl_ActiveTabClosing;

                this.lowerTabControl.Parent = this.lowerRegion;
                this.lowerTabControl.Dock = DockStyle.Fill;
                this.lowerTabControl.RegionName = "LowerRegion";
                this.lowerTabControl.ActiveTabClosing += this.LowerTabControl_ActiveTabClosing;
                // Only the lower tab control is subscribed to SelectedPageChanged; page changes in
                // the left and right regions are not passed on.
                this.lowerTabControl.SelectedPageChanged += this.AuxiliaryTab_SelectedPageChanged;
            }
            catch (Exception ex)
            {
                ex.Data.Add("UserMessage", "The workspace could not set up its regions!");
                ex.Data.Add("Method", MethodInfo.GetCurrentMethod());
                throw;
            }
        }

        #region MainTabControl

        /// <summary>
        /// Passes only the item name on to the presenter.
        /// </summary>
        void MainTabControl_SelectedPageChanged(object sender, Events.SelectedItemChangedEventArgs e)
        {
            try
            {
                this.presenter.MainTabControl_SelectedPageChanged(e.ItemName);
            }
            catch (Exception ex)
            {
                ex.Data.Add("UserMessage", "The workspace could not change the selected page of the main tab control!");
                ex.Data.Add("Method", MethodInfo.GetCurrentMethod());
                ex.Data.Add("Arg_1", sender);
                ex.Data.Add("Arg_2", e);
                throw;
            }
        }

        void MainTabControl_ToolStripItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            string tag = null;

            try
            {
                // tag is declared outside the try so the catch can record it; a clicked item with
                // no Tag fails here with a NullReferenceException and tag stays null.
                tag = e.ClickedItem.Tag.ToString();
                this.presenter.MainTabControl_ContextMenuItemClicked(tag);
            }
            catch (Exception ex)
            {
                ex.Data.Add("UserMessage", "The workspace could not handle the ToolStripItemClicked event of the main tab control!");
                ex.Data.Add("Method", MethodInfo.GetCurrentMethod());
                ex.Data.Add("Arg_1", sender);
                ex.Data.Add("Arg_2", e);
                ex.Data.Add("Arg_3", tag);
                throw;
            }
        }

        /// <summary>
        /// Only tells the presenter which tab is closing; unlike the auxiliary handlers it closes
        /// no page itself and changes no region.
        /// </summary>
        void MainTabControl_ActiveTabClosing(object sender, Events.ActiveTabClosingEventArgs e)
        {
            try
            {
                this.presenter.TabPage_OnClosing(e.ClosingTabName);
            }
            catch (Exception ex)
            {
                ex.Data.Add("UserMessage", "The workspace could not change close the tab page!");
                ex.Data.Add("Method", MethodInfo.GetCurrentMethod());
                ex.Data.Add("Arg_1", sender);
                ex.Data.Add("Arg_2", e);
                throw;
            }
        }

        #endregion //MainTabControl

        #region Auxiliary region tabpages events

        void LeftTabControl_ActiveTabClosing(object sender, Events.ActiveTabClosingEventArgs e)
        {
            try
            {
                // The current page is closed, and the region hidden if it was the last one, before
                // the presenter is told; with no pages, CloseLeftRegionCurrentPage throws and the
                // presenter is not notified.
                this.CloseLeftRegionCurrentPage();
                this.presenter.ClosingAuxiliaryPage(e.ClosingTabName);
            }
            catch (Exception ex)
            {
                ex.Data.Add("UserMessage", "The workspace could not handle the ActiveTabClosing event of the left tab control!");
                ex.Data.Add("Method", MethodInfo.GetCurrentMethod());
                ex.Data.Add("Arg_1", sender);
                ex.Data.Add("Arg_2", e);
                throw;
            }
        }

        void LowerTabControl_ActiveTabClosing(object sender, Events.ActiveTabClosingEventArgs e)
        {
            try
            {
                // Same order as the left-region handler: close first, then notify the presenter.
                this.CloseLowerRegionCurrentPage();
                this.presenter.ClosingAuxiliaryPage(e.ClosingTabName);
            }
            catch (Exception ex)
            {
                ex.Data.Add("UserMessage", "The workspace could not handle the ActiveTabClosing event of the lower tab control!");
                ex.Data.Add("Method", MethodInfo.GetCurrentMethod());
                ex.Data.Add("Arg_1", sender);
                ex.Data.Add("Arg_2", e);
                throw;
            }
        }

        void RightTabControl_ActiveTabClosing(object sender, Events.ActiveTabClosingEventArgs e)
        {
            try
            {
                // Same order as the left-region handler: close first, then notify the presenter.
                this.CloseRightRegionCurrentPage();
                this.presenter.ClosingAuxiliaryPage(e.ClosingTabName);
            }
            catch (Exception ex)
            {
                ex.Data.Add("UserMessage", "The workspace could not handle the ActiveTabClosing event of the right tab control!");
                ex.Data.Add("Method", MethodInfo.GetCurrentMethod());
                ex.Data.Add("Arg_1", sender);
                ex.Data.Add("Arg_2", e);
                throw;
            }
        }

        /// <summary>
        /// An auxiliary page has been changed.
        /// </summary>
        void AuxiliaryTab_SelectedPageChanged(object sender, Events.PageNavigationEventArgs e)
        {
            try
            {
                // Hands the whole event arguments to the presenter rather than just a page name.
                this.presenter.ChangedAuxiliaryPage(e);
            }
            catch (Exception ex)
            {
                ex.Data.Add("UserMessage", "The workspace could not handle the SelectedPageChanged event of the auxiliary tab control!");
                ex.Data.Add("Method", MethodInfo.GetCurrentMethod());
                ex.Data.Add("Arg_1", sender);
                ex.Data.Add("Arg_2", e);
                throw;
            }
        }

        /// <summary>
        /// Closes the lower region current page.
        /// </summary>
        private void CloseLowerRegionCurrentPage()
        {
            try
            {
                // Closing with no pages is an error, not a no-op; the exception is tagged and
                // rethrown to the calling handler.
                if (this.lowerTabControl.CountPages == 0)
                {
                    throw new InvalidOperationException("There is no page to close!");
                }

                this.lowerTabControl.CloseCurrentPage();
                // Example: with two pages, one remains after closing and the region stays visible;
                // with one page the count drops to 0, so the region and its splitter are hidden
                // until AddLowerRegionPage shows them again.
                if (this.lowerTabControl.CountPages == 0)
                {
                    this.splitterMainHorizontal.Visible = false;
                    this.lowerRegion.Visible = false;
                }
            }
            catch (Exception ex)
            {
                ex.Data.Add("UserMessage", "The workspace could not close the lower region current page!");
                ex.Data.Add("Method", MethodInfo.GetCurrentMethod());
                throw;
            }
        }

        /// <summary>
        /// Closes the left region current page.
        /// </summary>
        private void CloseLeftRegionCurrentPage()
        {
            try
            {
                // Same rule as the lower region: zero pages throws, and reaching zero hides
                // leftRegion and splitterMainLeft.
                if (this.leftTabControl.CountPages == 0)
                {
                    throw new InvalidOperationException("There is no page to close!");
                }

                this.leftTabControl.CloseCurrentPage();
                if (this.leftTabControl.CountPages == 0)
                {
                    this.splitterMainLeft.Visible = false;
                    this.leftRegion.Visible = false;
                }
            }
            catch (Exception ex)
            {
                ex.Data.Add("UserMessage", "The workspace could not close the left region current page!");
                ex.Data.Add("Method", MethodInfo.GetCurrentMethod());
                throw;
            }
        }

        /// <summary>
        /// Closes the right current page.
        /// </summary>
        private void CloseRightRegionCurrentPage()
        {
            try
            {
                // Same rule as the lower region: zero pages throws, and reaching zero hides
                // rightRegion and splitterMainRight.
                if (this.rightTabControl.CountPages == 0)
                {
                    throw new InvalidOperationException("There is no page to close!");
                }

                this.rightTabControl.CloseCurrentPage();
                if (this.rightTabControl.CountPages == 0)
                {
                    this.splitterMainRight.Visible = false;
                    this.rightRegion.Visible = false;
                }
            }
            catch (Exception ex)
            {
                ex.Data.Add("UserMessage", "The workspace could not close the right tab control!");
                ex.Data.Add("Method", MethodInfo.GetCurrentMethod());
                throw;
            }
        }
        #endregion

        /// <summary>
        /// Left region width change.
        /// </summary>
        private void LeftRegion_Resize(System.Object sender, System.EventArgs e)
        {
            try
            {
                // Resize is wired in InitializeComponent, which runs through this() before the
                // presenter field is assigned, and the field stays null with the parameterless
                // constructor, so resizes without a presenter are ignored.
                if (this.presenter == null)
                {
                    return;
                }

                // Every width change of the region, whatever its cause, is reported to the
                // presenter.
                this.presenter.LeftSidebarWidth = this.leftRegion.Width;
            }
            catch (Exception ex)
            {
                ex.Data.Add("UserMessage", "The workspace could not handle the Resize event of the left region!");
                ex.Data.Add("Method", MethodInfo.GetCurrentMethod());
                ex.Data.Add("Arg_1", sender);
                ex.Data.Add("Arg_2", e);
                throw;
            }
        }

        /// <summary>
        /// Right region width change.
        /// </summary>
        private void RightRegion_Resize(object sender, System.EventArgs e)
        {
            try
            {
                // Same guard as LeftRegion_Resize, for resizes that happen before or without a
                // presenter.
                if (this.presenter == null)
                {
                    return;
                }

                this.presenter.RightSidebarWidth = this.rightRegion.Width;
            }
            catch (Exception ex)
            {
                ex.Data.Add("UserMessage", "The workspace could not handle the Resize event of the right region!");
                ex.Data.Add("Method", MethodInfo.GetCurrentMethod());
                ex.Data.Add("Arg_1", sender);
                ex.Data.Add("Arg_2", e);
                throw;
            }
        }

        /// <summary>
        /// Lower region height change.
        /// </summary>
        private void LowerRegion_Resize(object sender, System.EventArgs e)
        {
            try
            {
                // Same guard as LeftRegion_Resize, for resizes that happen before or without a
                // presenter.
                if (this.presenter == null)
                {
                    return;
                }

                this.presenter.LowerRegionHeight = this.lowerRegion.Height;
            }
            catch (Exception ex)
            {
                ex.Data.Add("UserMessage", "The workspace could not handle the Resize event of the lower region!");
                ex.Data.Add("Method", MethodInfo.GetCurrentMethod());
                ex.Data.Add("Arg_1", sender);
                ex.Data.Add("Arg_2", e);
                throw;
            }
        }

        /// <summary>
        /// Event handler for the close button of the warning message bar.
        /// </summary>
        private void warningBar_MessageCloseClick(object sender, EventArgs e)
        {
            try
            {
                // Only hides and disables the bar; its texts and tags stay until the next
                // ShowWarningMessage replaces them.
                this.warningBar.Enabled = false;
                this.warningBar.Visible = false;
            }
            catch (Exception ex)
            {
                ex.Data.Add("UserMessage", "The workspace could not hide the warning message bar!");
                ex.Data.Add("Method", MethodInfo.GetCurrentMethod());
                ex.Data.Add("Arg_1", sender);
                ex.Data.Add("Arg_2", e);
                throw;
            }
        }

        private void warningBar_NavLinkClicked(object sender, Infrastructure.Events.TagEventArgs e)
        {
            try
            {
                // Forwards the link's Tag to the presenter.
                this.presenter.WarningBar_NavLinkClicked(e.Tag);
            }
            catch (Exception ex)
            {
                ex.Data.Add("UserMessage", "The workspace could not handle the NavLinkClicked event of the warning bar!");
                ex.Data.Add("Method", MethodInfo.GetCurrentMethod());
                ex.Data.Add("Arg_1", sender);
                ex.Data.Add("Arg_2", e);
                throw;
            }
        }

        private void warningBar_NavButtonClicked(object sender, Infrastructure.Events.TagEventArgs e)
        {
            try
            {
                // Forwards both Tag and SubTag to the presenter.
                this.presenter.WarningBar_NavButtonClicked(e.Tag, e.SubTag);
            }
            catch (Exception ex)
            {
                ex.Data.Add("UserMessage", "The workspace could not handle the NavButtonClicked event of the warning bar!");
                ex.Data.Add("Method", MethodInfo.GetCurrentMethod());
                ex.Data.Add("Arg_1", sender);
                ex.Data.Add("Arg_2", e);
                throw;
            }
        }

        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                // Frees the container only on an explicit Dispose call; base.Dispose runs on both
                // paths.
                if (disposing && this.components != null)
                {
                    this.components.Dispose();
                }
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                ex.Data.Add("UserMessage", "The workspace could not be disposed!");
                ex.Data.Add("Method", MethodInfo.GetCurrentMethod());
                ex.Data.Add("Arg_1", disposing);
                throw;
            }
        }

        #region Windows Forms Designer generated code

        /// <summary>
        /// Side panel docked to the left; hosts leftTabControl and raises LeftRegion_Resize.
        /// </summary>
        private System.Windows.Forms.Panel leftRegion;
        /// <summary>
        /// Side panel docked to the right; hosts rightTabControl and raises RightRegion_Resize.
        /// </summary>
        private System.Windows.Forms.Panel rightRegion;
        /// <summary>
        /// Fills what pnlMainCentral leaves above the lower region and hosts the main tab control.
        /// </summary>
        private System.Windows.Forms.Panel centralRegion;
        /// <summary>
        /// Docked to the bottom of pnlMainCentral; hosts lowerTabControl and raises
        /// LowerRegion_Resize.
        /// </summary>
        private System.Windows.Forms.Panel lowerRegion;
        /// <summary>
        /// Sits between centralRegion and lowerRegion and is shown and hidden together with
        /// lowerRegion.
        /// </summary>
        private Controls.HorizontalSplitter splitterMainHorizontal;
        /// <summary>
        /// Shown together with leftRegion when a left page is added and hidden with it when the
        /// last one closes.
        /// </summary>
        private Controls.VerticalSplitter splitterMainLeft;
        /// <summary>
        /// Shown together with rightRegion when a right page is added and hidden with it when the
        /// last one closes.
        /// </summary>
        private Controls.VerticalSplitter splitterMainRight;
        /// <summary>
        /// Fills the space between the side regions and holds centralRegion, splitterMainHorizontal
        /// and lowerRegion.
        /// </summary>
        private System.Windows.Forms.Panel pnlMainCentral;
        /// <summary>
        /// Docked to the top and added to Controls last, so WinForms docks it first and it spans
        /// the full width above the side regions.
        /// </summary>
        private Controls.WarningBar warningBar;

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            try
            {
                this.leftRegion = new System.Windows.Forms.Panel();
                this.rightRegion = new System.Windows.Forms.Panel();
                this.centralRegion = new System.Windows.Forms.Panel();
                this.lowerRegion = new System.Windows.Forms.Panel();
                this.pnlMainCentral = new System.Windows.Forms.Panel();
                this.splitterMainHorizontal = new Controls.HorizontalSplitter();
                this.splitterMainRight = new Controls.VerticalSplitter();
                this.splitterMainLeft = new Controls.VerticalSplitter();
                this.warningBar = new Controls.WarningBar();
                this.pnlMainCentral.SuspendLayout();
                this.SuspendLayout();
                // 
                // leftRegion
                // 
                this.leftRegion.Dock = System.Windows.Forms.DockStyle.Left;
                this.leftRegion.Location = new System.Drawing.Point(0, 33);
                this.leftRegion.Name = "leftRegion";
                this.leftRegion.Size = new System.Drawing.Size(120, 314);
                this.leftRegion.TabIndex = 0;
                this.leftRegion.Resize += new System.EventHandler(this.LeftRegion_Resize);
                // 
                // rightRegion
                // 
                this.rightRegion.Dock = System.Windows.Forms.DockStyle.Right;
                this.rightRegion.Location = new System.Drawing.Point(480, 33);
                this.rightRegion.Name = "rightRegion";
                this.rightRegion.Size = new System.Drawing.Size(120, 314);
                this.rightRegion.TabIndex = 3;
                this.rightRegion.Resize += new System.EventHandler(this.RightRegion_Resize);
                // 
                // centralRegion
                // 
                this.centralRegion.Dock = System.Windows.Forms.DockStyle.Fill;
                this.centralRegion.Location = new System.Drawing.Point(0, 0);
                this.centralRegion.Name = "centralRegion";
                this.centralRegion.Size = new System.Drawing.Size(348, 212);
                this.centralRegion.TabIndex = 6;
                // 
                // lowerRegion
                // 
                this.lowerRegion.Dock = System.Windows.Forms.DockStyle.Bottom;
                this.lowerRegion.Location = new System.Drawing.Point(0, 218);
                this.lowerRegion.Name = "lowerRegion";
                this.lowerRegion.Size = new System.Drawing.Size(348, 96);
                this.lowerRegion.TabIndex = 7;
                this.lowerRegion.Resize += new System.EventHandler(this.LowerRegion_Resize);
                // 
                // pnlMainCentral
                // 
                this.pnlMainCentral.Controls.Add(this.centralRegion);
                this.pnlMainCentral.Controls.Add(this.splitterMainHorizontal);
                this.pnlMainCentral.Controls.Add(this.lowerRegion);
                this.pnlMainCentral.Dock = System.Windows.Forms.DockStyle.Fill;
                this.pnlMainCentral.Location = new System.Drawing.Point(126, 33);
                this.pnlMainCentral.Name = "pnlMainCentral";
                this.pnlMainCentral.Size = new System.Drawing.Size(348, 314);
                this.pnlMainCentral.TabIndex = 8;
                // 
                // splitterMainHorizontal
                // 
                this.splitterMainHorizontal.BackColor = System.Drawing.SystemColors.Control;
                this.splitterMainHorizontal.Dock = System.Windows.Forms.DockStyle.Bottom;
                this.splitterMainHorizontal.Location = new System.Drawing.Point(0, 212);
                this.splitterMainHorizontal.Name = "splitterMainHorizontal";
                this.splitterMainHorizontal.PageColor = System.Drawing.Color.FromArgb(((int)(((byte)(246)))), ((int)(((byte)(246)))), ((int)(((byte)(246)))));
                this.splitterMainHorizontal.Size = new System.Drawing.Size(348, 6);
                this.splitterMainHorizontal.TabIndex = 5;
                this.splitterMainHorizontal.TabStop = false;
                // 
                // splitterMainRight
                // 
                this.splitterMainRight.BackColor = System.Drawing.SystemColors.Control;
                this.splitterMainRight.Dock = System.Windows.Forms.DockStyle.Right;
                this.splitterMainRight.Location = new System.Drawing.Point(474, 33);
                this.splitterMainRight.Name = "splitterMainRight";
                this.splitterMainRight.PageColor = System.Drawing.Color.FromArgb(((int)(((byte)(246)))), ((int)(((byte)(246)))), ((int)(((byte)(246)))));
                this.splitterMainRight.Size = new System.Drawing.Size(6, 314);
                this.splitterMainRight.TabIndex = 2;
                this.splitterMainRight.TabStop = false;
                // 
                // splitterMainLeft
                // 
                this.splitterMainLeft.BackColor = System.Drawing.SystemColors.Control;
                this.splitterMainLeft.Location = new System.Drawing.Point(120, 33);
                this.splitterMainLeft.Name = "splitterMainLeft";
                this.splitterMainLeft.PageColor = System.Drawing.Color.FromArgb(((int)(((byte)(246)))), ((int)(((byte)(246)))), ((int)(((byte)(246)))));
                this.splitterMainLeft.Size = new System.Drawing.Size(6, 314);
                this.splitterMainLeft.TabIndex = 1;
                this.splitterMainLeft.TabStop = false;
                // 
                // warningBar
                // 
                this.warningBar.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(252)))), ((int)(((byte)(247)))), ((int)(((byte)(182)))));
                this.warningBar.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(215)))), ((int)(((byte)(216)))), ((int)(((byte)(137)))));
                this.warningBar.Dock = System.Windows.Forms.DockStyle.Top;
                this.warningBar.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
                this.warningBar.Location = new System.Drawing.Point(0, 0);
                this.warningBar.MessageText = "This is a warning message";
                this.warningBar.MessageTitle = "Warning Message";
                this.warningBar.Name = "warningBar";
                this.warningBar.NavButtonText = "Go To Page";
                this.warningBar.NavLinkText = "linkLabel1";
                this.warningBar.Size = new System.Drawing.Size(600, 33);
                this.warningBar.TabIndex = 0;
                this.warningBar.WarningType = ForexStrategyBuilder.Infrastructure.Enums.WarningType.Warning;
                this.warningBar.MessageCloseClick += new System.EventHandler<System.EventArgs>(this.warningBar_MessageCloseClick);
                // 
                // Workspace
                // 
                this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
                this.Controls.Add(this.pnlMainCentral);
                this.Controls.Add(this.splitterMainRight);
                this.Controls.Add(this.rightRegion);
                this.Controls.Add(this.splitterMainLeft);
                this.Controls.Add(this.leftRegion);
                this.Controls.Add(this.warningBar);
                this.Name = "Workspace";
                this.Size = new System.Drawing.Size(600, 347);
                this.pnlMainCentral.ResumeLayout(false);
                this.ResumeLayout(false);

            }
            catch (Exception ex)
            {
                ex.Data.Add("UserMessage", "The workspace could not initialize its components!");
                ex.Data.Add("Method", MethodInfo.GetCurrentMethod());
                throw;
            }
        }
        #endregion //Windows Forms Designer generated code
    }
}
