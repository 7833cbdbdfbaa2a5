namespace ForexStrategyBuilder.Presentation.Controls.FancyTabs
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    using Infrastructure.Interfaces;
    using Interfaces;

    using ForexStrategyBuilder.Infrastructure;
    using ForexStrategyBuilder.Infrastructure.Enums;
    using ForexStrategyBuilder.Presentation.Events;
    using ForexStrategyBuilder.Presentation.Properties;
    using ForexStrategyBuilder.Presentation.Utilis;

    /// <summary>
    /// A user control that mimics Chrome web browser. It has action tabs loaded on a flow layout panel
    /// and an "active" page loaded on the lower panel.
    /// </summary>
    public sealed class FancyTabControl : UserControl, IFancyTabControl
    {
        private readonly IPaintService paintService;
        private readonly IThemeManager themeManager;
        private readonly ITranslationManager translationManager;
        private string lastSelectedItemName;
        private int scrollOffset;
        private int selectedIndex;
        private readonly List<IPage> tabPages;

        private IContainer components;
        private Panel pnlPageHolder;
        private Panel pnlUpperBorder;
        private Panel pnlHeader;
        private FlowLayoutPanel tabsHolder;
        private ContextMenuStrip tabsListContextMenu;
        private Button btnTabList;

        /// <summary>
        /// Initializes a new instance of the <see cref="FancyTabControl"/> class.
        /// </summary>
        public FancyTabControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FancyTabControl"/> class.
        /// </summary>
        /// <param name="themeManager">The theme manager.</param>
        /// <param name="paintService">The paint service.</param>
        /// <param name="translationManager">Translation service</param>
        /// <exception cref="System.ArgumentNullException">
        /// themeManager
        /// or
        /// paintService
        /// or
        /// translationManager
        /// </exception>
        public FancyTabControl(IThemeManager themeManager, IPaintService paintService, ITranslationManager translationManager) 
            : this()
        {
            if (themeManager == null)
                throw new ArgumentNullException("themeManager");

            if (paintService == null)
                throw new ArgumentNullException("paintService");

            if (translationManager == null)
                throw new ArgumentNullException("translationManager");

            this.themeManager = themeManager;
            this.paintService = paintService;
            this.translationManager = translationManager;

            pnlUpperBorder.Visible = false;
            // A large maximum lets ApplyScroll set HorizontalScroll.Value to any pixel offset the
            // tabs can need without exceeding the allowed range.
            tabsHolder.HorizontalScroll.Maximum = 100000;
            lastSelectedItemName = string.Empty;
            // The header height is scaled for the current DPI, and each new tab takes tabsHolder's
            // height.
            pnlHeader.Height = DpiHelper.FixHeight(pnlHeader.Height);

            tabPages = new List<IPage>();
        }

        #region IFancyTabControl Members

        /// <summary>
        /// Gets the tab pages.
        /// </summary>
        /// <value>The tab pages.</value>
        public List<IPage> TabPages
        {
            get { return tabPages; }
        }

        /// <summary>
        /// Gets or sets the index of the selected.
        /// </summary>
        /// <value>The index of the selected.</value>
        public int SelectedIndex
        {
            get { return selectedIndex; }

            set
            {
                // Selecting the index that is already selected only re-marks its tab as Active. It
                // does not show the page again or scroll. Callers that need the page shown must
                // either call ShowPage themselves or first reset selectedIndex to -1, which makes
                // the two values differ.
                if (selectedIndex == value)
                {
                    ((FancyTab)tabsHolder.Controls[selectedIndex]).TabState = TabStates.Active;
                    return;
                }

                // The field is set before ShowPage and the tab restyling because
                // SetUpperBorderColor, which ShowPage calls, reads the tab at selectedIndex.
                selectedIndex = value;
                ShowPage(TabPages[selectedIndex]);

                foreach (FancyTab fancyTab in tabsHolder.Controls)
                    fancyTab.TabState = TabStates.Inactive;

                ((FancyTab)tabsHolder.Controls[selectedIndex]).TabState = TabStates.Active;
                // The tab is brought into view only after the new index is stored, so the scroll
                // targets the newly active tab.
                ScrollToTab(selectedIndex);
            }
        }

        /// <summary>
        /// Selects the page by name. Use nameof(page) to get the name of the page
        /// </summary>
        /// <param name="pageName">Name of the page.</param>
        /// <returns>Index of the selected tab</returns>
        public int SelectPageByName(string pageName)
        {
            // Throws ArgumentException when no page has this name, so the selection and the event
            // below run only for an existing page.
            int index = GetPageIndex(pageName);
            SuspendLayout();
            // Layout is suspended around the change so that swapping the page and restyling every
            // tab cause a single layout pass.
            SelectedIndex = index;
            ResumeLayout(false);
            PerformLayout();
            // The event fires only if this name differs from the last one reported, so selecting
            // the tab that is already selected raises nothing.
            OnSelectedItemChanged(new SelectedItemChangedEventArgs(tabsHolder.Controls[selectedIndex].Text));
            return index;
        }
        

        /// <summary>
        /// Adds the page.
        /// </summary>
        /// <param name="tabPage">The tab page.</param>
        public void AddPage(IPage tabPage)
        {
            if (tabPage == null)
                throw new ArgumentNullException("tabPage");

            // Pages are compared by reference here. Lookups elsewhere go by PageName, so two
            // distinct pages with the same name would still confuse GetPageIndex and ReorderPages.
            if (TabPages.Contains(tabPage))
                throw new ArgumentException(string.Format("The page {0} already exists.", tabPage.PageName), "tabPage");

            SuspendLayout();

            TabPages.Add(tabPage);

            // The page is shown here, and not left to SelectedIndex. When the first page is added,
            // selectedIndex is still 0 and equals Count - 1, so the setter takes its early-return
            // path and never calls ShowPage.
            ShowPage(tabPage);
            // The tab has to exist before SelectedIndex is set, because the setter indexes
            // tabsHolder.Controls at the new index.
            AddTab(tabPage.PageName, tabPage.IsSavable);
            SelectedIndex = TabPages.Count - 1;

            ResumeLayout(false);
            PerformLayout();
            OnSelectedItemChanged(new SelectedItemChangedEventArgs(tabsHolder.Controls[selectedIndex].Text));
        }

        /// <summary>
        /// Removes the page.
        /// </summary>
        /// <param name="index">The index.</param>
        public void RemovePage(int index)
        {
            // The page is told it is closing before it leaves the list and is disposed, so it can
            // still use its own state.
            TabPages[index].OnClosing();
            Control control = (Control) TabPages[index];

            TabPages.RemoveAt(index);
            control.Dispose();
            pnlPageHolder.PerformLayout();
            GC.Collect();

            // The handler is detached while the tab is still reachable by index. After RemoveAt
            // the tab is gone from the collection and can no longer be found this way.
            tabsHolder.Controls[index].ContextMenuStrip.ItemClicked -= TabContextMenu_ItemClicked;
            // Removing the tab raises ControlRemoved. That handler drops the matching entry from
            // the tab list menu and corrects the scroll offset.
            tabsHolder.Controls.RemoveAt(index);

            SelectAfterRemoval(index);

            // After the last page is removed, selectedIndex is -1 and no selection event is
            // raised.
            if (selectedIndex >= 0)
                OnSelectedItemChanged(new SelectedItemChangedEventArgs(tabsHolder.Controls[selectedIndex].Text));
        }

        /// <summary>
        /// Called when [tool strip item clicked].
        /// </summary>
        public event EventHandler<ToolStripItemClickedEventArgs> ToolStripItemClicked;

        /// <summary>
        /// Called when [selected item changed].
        /// </summary>
        public event EventHandler<SelectedItemChangedEventArgs> SelectedItemChanged;

        /// <summary>
        /// Renames the tab.
        /// </summary>
        /// <param name="oldName">The old name.</param>
        /// <param name="newName">The new name.</param>
        public void RenameTab(string oldName, string newName)
        {
            // All four collections are indexed by the same position: pages, tabs, tab list menu
            // items and their tags. Renaming updates each of them so they stay in step.
            int index = GetPageIndex(oldName);
            TabPages[index].PageName = newName;
            tabsHolder.Controls[index].Text = newName;
            tabsListContextMenu.Items[index].Text = newName;
            tabsListContextMenu.Items[index].Tag = newName;
            // The event reports the selected tab's text, and that is only a new name if the
            // renamed tab is the selected one. OnSelectedItemChanged filters out repeats of the
            // same name.
            OnSelectedItemChanged(new SelectedItemChangedEventArgs(tabsHolder.Controls[selectedIndex].Text));
        }

        /// <summary>
        /// Sets the asterisk.
        /// </summary>
        /// <param name="tabName">Name of the tab.</param>
        /// <param name="isAsterisk">if set to <c>true</c> [is asterisk].</param>
        public void SetAsterisk(string tabName, bool isAsterisk)
        {
            int index = GetPageIndex(tabName);
            ((FancyTab)tabsHolder.Controls[index]).IsAsterisk = isAsterisk;
        }

        /// <summary>
        /// Sets the busy flag.
        /// </summary>
        /// <param name="tabName">Name of the tab.</param>
        /// <param name="busyStatus">The busy status.</param>
        public void SetBusyFlag(string tabName, BusyStatus busyStatus)
        {
            int index = GetPageIndex(tabName);
            ((FancyTab)tabsHolder.Controls[index]).BusyStatus = busyStatus;
            // The border colour follows the busy status of the selected tab, so it is refreshed
            // whenever any tab's status changes.
            SetUpperBorderColor();
        }

        /// <summary>
        /// Called when [active tab closing].
        /// </summary>
        public event EventHandler<ActiveTabClosingEventArgs> ActiveTabClosing;

        /// <summary>
        /// Gets or sets the parent container of the control.
        /// </summary>
        Control IFancyTabControl.Parent
        {
            get { return Parent; }
            set { Parent = value; }
        }

        #endregion

        /// <summary>
        /// Shows the specified page in the page holder.
        /// </summary>
        /// <param name="page">The page to show or null to clear the holder.</param>
        private void ShowPage(IPage page)
        {
            // Outgoing pages are hidden before the holder is cleared. Clear only detaches them; it
            // does not dispose them, and they stay in TabPages.
            foreach (Control control in pnlPageHolder.Controls)
            {
                if (control != null)
                    control.Visible = false;
            }

            pnlPageHolder.Controls.Clear();
            if (page != null)
            {
                pnlUpperBorder.Visible = true;
                var control2 = (Control)page;
                pnlPageHolder.Controls.Add(control2);
                control2.Dock = DockStyle.Fill;
                control2.Visible = true;
                // Focus goes to the new page, which in turn can raise this control's Enter handler
                // and switch Selected tabs back to Active.
                control2.Focus();
                SetUpperBorderColor();
                return;
            }

            // With no page showing, the coloured border under the tabs is hidden as well.
            pnlUpperBorder.Visible = false;
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.UserControl.Load" /> event.
        /// </summary>
        /// <param name="e">An <see cref="T:System.EventArgs" /> that contains the event data.</param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            ApplyTheme();
        }

        /// <summary>
        /// Applies the theme colors to the control.
        /// </summary>
        private void ApplyTheme()
        {
            ITheme itheme = themeManager.Theme;
            BackColor = itheme.MainTabControlBack;
            tabsHolder.BackColor = itheme.MainTabControlBack;
            pnlUpperBorder.Height = 2;
            pnlUpperBorder.BackColor = itheme.MainTabControlTabActiveBack;
        }

        /// <summary>
        /// Creates a tab and adds it to the tabs holder.
        /// </summary>
        /// <param name="tabName">The tab name.</param>
        /// <param name="isSavable">if set to <c>true</c> the tab's page can be saved.</param>
        private void AddTab(string tabName, bool isSavable)
        {
            ITheme itheme = themeManager.Theme;
            var fancyTab = new FancyTab(paintService, translationManager, tabName)
            {
                Height = tabsHolder.Height
            };

            if (itheme != null)
            {
                fancyTab.ActiveBack = itheme.MainTabControlTabActiveBack;
                fancyTab.ActiveFore = itheme.MainTabControlTabActiveFore;
                fancyTab.SelectedBack = itheme.MainTabControlLeaveBack;
                fancyTab.SelectedFore = itheme.MainTabControlLeaveFore;
                fancyTab.InactiveBack = itheme.MainTabControlTabInactiveBack;
                fancyTab.InactiveFore = itheme.MainTabControlTabInactiveFore;
                fancyTab.HoveredBack = itheme.MainTabControlTabHoverBack;
                fancyTab.HoveredFore = itheme.MainTabControlTabHoverFore;
                fancyTab.ActiveBuildingBack = itheme.MainTabControlActiveBuildingBack;
                fancyTab.InactiveBuildingBack = itheme.MainTabControlInactiveBuildingBack;
                fancyTab.ActiveTradingBack = itheme.MainTabControlActiveTradingBack;
                fancyTab.InactiveTradingBack = itheme.MainTabControlInactiveTradingBack;
            }

            fancyTab.SetContextMenu(isSavable);
            fancyTab.ContextMenuStrip.ItemClicked += TabContextMenu_ItemClicked;
            tabsHolder.Controls.Add(fancyTab);
        }

        /// <summary>
        /// Hides the tab context menu and forwards the clicked item.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.ToolStripItemClickedEventArgs" /> instance containing the event data.</param>
        private void TabContextMenu_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            ((ContextMenuStrip)sender).Visible = false;
            EventHandler<ToolStripItemClickedEventArgs> eventHandler2 = ToolStripItemClicked;

            if (eventHandler2 != null)
                eventHandler2.Invoke(sender, e);
        }

        /// <summary>
        /// Updates the selection after a tab has been removed.
        /// </summary>
        /// <param name="removedIndex">The index of the removed tab.</param>
        private void SelectAfterRemoval(int removedIndex)
        {
            int selected = SelectedIndex;
            int count = TabPages.Count;

            // All pages are gone: -1 marks "no selection", and the page holder is emptied.
            if (count == 0)
            {
                selectedIndex = -1;
                ShowPage(null);
                return;
            }

            if (count == 1)
            {
                // Resetting to -1 first makes the setter see a change, so the single remaining
                // page is shown and its tab is restyled.
                selectedIndex = -1;
                SelectedIndex = 0;
                return;
            }

            if (removedIndex == selected)
            {
                // The removed tab was selected and was the last one. Its index now equals Count,
                // so the new last tab is selected instead.
                if (removedIndex == count)
                {
                    SelectedIndex = count - 1;
                    return;
                }

                // The tab that slid into the removed slot gets the selection. Its index equals the
                // old selectedIndex, so the setter only marks it Active, and ShowPage has to be
                // called explicitly.
                SelectedIndex = removedIndex;
                ShowPage(TabPages[selectedIndex]);
                return;
            }

            // The selected tab moved one place left. Only the field is corrected, because the same
            // page stays shown.
            if (removedIndex < selected)
                selectedIndex--;
        }

        /// <summary>
        /// Gets the index of the page with the specified name.
        /// </summary>
        /// <param name="pageName">The page name.</param>
        /// <exception cref="System.ArgumentException"></exception>
        private int GetPageIndex(string pageName)
        {
            // The first page with a matching name wins; a name that is not found throws instead of
            // returning -1.
            for (int index = 0; index < TabPages.Count; index++)
            {
                if (TabPages[index].PageName == pageName)
                    return index;
            }

            throw new ArgumentException(string.Format("There is no \"{0}\" page.", pageName));
        }

        /// <summary>
        /// Scrolls the tabs holder so that the specified tab is visible.
        /// </summary>
        /// <param name="tabIndex">The tab index.</param>
        private void ScrollToTab(int tabIndex)
        {
            // The tab's left edge is the sum of the widths of the tabs before it. For example,
            // with widths 100, 120 and 80, tab 2 starts at 220 and ends at 300.
            int tabLeft = 0;
            int index = 0;
            while (index < tabIndex)
            {
                tabLeft += tabsHolder.Controls[index].Width;
                index++;
            }

            int tabRight = tabLeft + tabsHolder.Controls[tabIndex].Width;
            // If the tab starts left of the visible area, it scrolls so its left edge sits at the
            // start of the holder.
            if (scrollOffset > tabLeft)
            {
                scrollOffset = tabLeft;
                ApplyScroll();
            }
            else
            {
                // A tab at least as wide as the holder cannot fit, so it is left aligned by its
                // left edge only.
                if (tabsHolder.Controls[tabIndex].Width >= tabsHolder.Width)
                    return;

                if (scrollOffset + tabsHolder.Width < tabRight)
                {
                    // This aligns the tab's right edge with the holder's right edge. With a holder
                    // 200 wide and the tab ending at 300, the offset becomes 100.
                    scrollOffset = Math.Max(tabRight - tabsHolder.Width, 0);
                    ApplyScroll();
                }
            }
        }

        /// <summary>
        /// Reorders the pages to match the order of the tabs.
        /// </summary>
        private void ReorderPages()
        {
            // The pages are rebuilt in tab order by matching each tab's text to PageName. This
            // keeps TabPages indices aligned with the tab indices.
            var enumerable = new List<IPage>();

            foreach (FancyTab tab in tabsHolder.Controls)
                enumerable.AddRange(TabPages.Where(page => page.PageName == tab.Text));

            TabPages.Clear();
            TabPages.AddRange(enumerable);
        }

        /// <summary>
        /// Occurs when [control added].
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.ControlEventArgs" /> instance containing the event data.</param>
        private void tabsHolder_ControlAdded(object sender, ControlEventArgs e)
        {
            e.Control.MouseDown += Tab_MouseDown;
            e.Control.MouseClick += Tab_MouseClick;

            // The menu item's Tag holds the raw tab name, while its text may be translated.
            // Lookups and removal go by the Tag.
            var menuItem = new ToolStripMenuItem(GetTabCaption(e.Control.Text)) { Tag = e.Control.Text };
            ITheme itheme = themeManager.Theme;

            if (itheme != null)
                pnlUpperBorder.BackColor = itheme.MainTabControlTabActiveBack;

            // The item is appended because tabs are always added at the end. This keeps the menu
            // index equal to the tab index.
            tabsListContextMenu.Items.Add(menuItem);
            UpdateTabListButton();
        }

        /// <summary>
        /// Occurs when [control removed].
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.ControlEventArgs" /> instance containing the event data.</param>
        private void tabsHolder_ControlRemoved(object sender, ControlEventArgs e)
        {
            e.Control.MouseDown -= Tab_MouseDown;
            e.Control.MouseClick -= Tab_MouseClick;

            var control = e.Control;
            int index = 0;
            while (index < tabsListContextMenu.Items.Count)
            {
                // The first menu item whose Tag equals the removed tab's text is removed.
                if (!(tabsListContextMenu.Items[index].Tag.ToString() != control.Text))
                {
                    tabsListContextMenu.Items.RemoveAt(index);
                    break;
                }

                index++;
            }

            UpdateTabListButton();
            AdjustScrollOffset();
        }

        /// <summary>
        /// Sets the upper border color according to the selected tab's state.
        /// </summary>
        private void SetUpperBorderColor()
        {
            ITheme itheme = themeManager.Theme;

            // Under Mono, removing the last, selected tab raises Enter before SelectAfterRemoval
            // moves selectedIndex off the removed tab; the selection then sets the colour.
            if (tabsHolder.Controls.Count == 0 || selectedIndex >= tabsHolder.Controls.Count)
                return;

            var fancyTab = (FancyTab)tabsHolder.Controls[selectedIndex];
            // A Selected state means the control does not have focus, so the border uses the
            // colour for the unfocused control instead of a busy colour.
            if (fancyTab.TabState == TabStates.Selected)
            {
                pnlUpperBorder.BackColor = itheme.MainTabControlLeaveBack;
                return;
            }

            switch (fancyTab.BusyStatus)
            {
                default:
                    pnlUpperBorder.BackColor = itheme.MainTabControlTabActiveBack;
                    break;

                case BusyStatus.Downloading:
                case BusyStatus.Reconstructing:
                case BusyStatus.Optimizing:
                    pnlUpperBorder.BackColor = itheme.MainTabControlActiveBuildingBack;
                    break;

                case BusyStatus.Trading:
                    pnlUpperBorder.BackColor = itheme.MainTabControlActiveTradingBack;
                    break;
            }
        }

        /// <summary>
        /// Occurs when [drag enter].
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.DragEventArgs" /> instance containing the event data.</param>
        private void tabsHolder_DragEnter(object sender, DragEventArgs e)
        {
            e.Effect = e.Data.GetDataPresent(typeof(TabDragData)) ? DragDropEffects.Move : DragDropEffects.None;
        }

        /// <summary>
        /// Occurs when [drag drop].
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.DragEventArgs" /> instance containing the event data.</param>
        private void tabsHolder_DragDrop(object sender, DragEventArgs e)
        {
            var control = ((TabDragData)e.Data.GetData(typeof(TabDragData))).Control;
            Point point = tabsHolder.PointToClient(new Point(e.X, e.Y));
            Control childAtPoint = tabsHolder.GetChildAtPoint(point);

            // A drop on empty space inside the strip, past the last tab, moves the dragged tab to
            // the end.
            if (childAtPoint == null)
            {
                Rectangle clientRectangle = tabsHolder.ClientRectangle;
                if (clientRectangle.Contains(point))
                    MoveTab(control, tabsHolder.Controls.Count - 1);

                return;
            }

            int index = tabsHolder.Controls.IndexOf(control);
            int targetIndex = tabsHolder.Controls.IndexOf(childAtPoint);

            // Dropping a tab onto itself changes nothing.
            if (targetIndex == index)
                return;

            MoveTab(control, targetIndex);
        }

        /// <summary>
        /// Moves a tab to a new position and rebuilds the tab list menu.
        /// </summary>
        /// <param name="tab">The tab to move.</param>
        /// <param name="newIndex">The new index.</param>
        private void MoveTab(Control tab, int newIndex)
        {
            tabsHolder.SuspendLayout();
            tabsHolder.Controls.SetChildIndex(tab, newIndex);
            ReorderPages();
            // The selected tab keeps its selection, but its index may have changed with the
            // reorder, so the index is looked up again by name.
            selectedIndex = GetPageIndex(tab.Text);

            // The menu is rebuilt in the new tab order because RenameTab addresses menu items by
            // the tab index.
            tabsListContextMenu.Items.Clear();
            foreach (FancyTab fancyTab in tabsHolder.Controls)
            {
                string text = fancyTab.Text;
                var menuItem = new ToolStripMenuItem(GetTabCaption(text)) { Tag = text };
                tabsListContextMenu.Items.Add(menuItem);
            }

            tabsHolder.ResumeLayout(true);
        }

        /// <summary>
        /// Occurs when [resize].
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        private void tabsHolder_Resize(object sender, EventArgs e)
        {
            tabsHolder.SuspendLayout();

            int index = 0;
            while (index < tabsHolder.Controls.Count)
            {
                // The first tab that is not Inactive is the selected one, whether it is Active or
                // Selected. It is kept in view after a resize.
                if (((FancyTab)tabsHolder.Controls[index]).TabState != TabStates.Inactive)
                {
                    ScrollToTab(index);
                    break;
                }

                index++;
            }

            AdjustScrollOffset();
            UpdateTabListButton();
            tabsHolder.ResumeLayout(true);
        }

        /// <summary>
        /// Selects the pressed tab and starts dragging it.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.MouseEventArgs" /> instance containing the event data.</param>
        private void Tab_MouseDown(object sender, MouseEventArgs e)
        {
            var fancyTab = (FancyTab)sender;
            // A press on the close button leaves selection to the click handler, which raises the
            // closing request.
            if (fancyTab.IsMouseOverCloseButton)
                return;

            SelectPageByName(fancyTab.Text);
            if (e.Button != MouseButtons.Left)
                return;

            // With a single tab there is nothing to reorder, so no drag is started.
            if (tabsHolder.Controls.Count == 1)
                return;

            var control = (Control)sender;
            // DoDragDrop blocks until the drop ends. The drop itself is handled by
            // tabsHolder_DragDrop.
            control.DoDragDrop(new TabDragData(control), DragDropEffects.Move);
        }

        /// <summary>
        /// Requests closing of the tab when its close button or the middle mouse button is clicked.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.MouseEventArgs" /> instance containing the event data.</param>
        private void Tab_MouseClick(object sender, MouseEventArgs e)
        {
            var fancyTab = (FancyTab)sender;
            // Only a click on the close button or a middle-button click asks to close the tab.
            // Removing the tab is left to the ActiveTabClosing handlers.
            if (!fancyTab.IsMouseOverCloseButton && e.Button != MouseButtons.Middle)
                return;

            OnActiveTabClosing(new ActiveTabClosingEventArgs(fancyTab.Text));
        }

        /// <summary>
        /// Raises the active tab closing event.
        /// </summary>
        /// <param name="args">The event arguments.</param>
        private void OnActiveTabClosing(ActiveTabClosingEventArgs args)
        {
            EventHandler<ActiveTabClosingEventArgs> eventHandler2 = ActiveTabClosing;

            if (eventHandler2 != null)
                eventHandler2(this, args);
        }

        /// <summary>
        /// Shows the tab list menu under the button.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        private void btnTabList_Click(object sender, EventArgs e)
        {
            if (btnTabList.ContextMenuStrip == null)
                return;

            btnTabList.ContextMenuStrip.Show(btnTabList, new Point(0, btnTabList.Height));
        }

        /// <summary>
        /// Updates the look of the tab list button.
        /// </summary>
        private void UpdateTabListButton()
        {
            ITheme itheme = themeManager.Theme;
            btnTabList.Enabled = tabsHolder.Controls.Count > 0;

            // The filled arrow marks tabs hidden past either edge of the strip. The empty arrow
            // means every tab is visible.
            if (AreTabsOverflowing())
            {
                btnTabList.ForeColor = itheme.MainTabControlTabInactiveFore;
                btnTabList.Image = Resources.drop_arrow_full;
            }
            else
            {
                btnTabList.ForeColor = itheme.SplitterBackColor;
                btnTabList.Image = Resources.drop_arrow_empty;
            }
        }

        /// <summary>
        /// Checks whether some tabs are out of view.
        /// </summary>
        /// <returns><c>true</c> if the tabs do not fit in the holder.</returns>
        private bool AreTabsOverflowing()
        {
            int tabsWidth = 0;
            int index = 0;
            while (index < tabsHolder.Controls.Count)
            {
                tabsWidth += tabsHolder.Controls[index].Width;
                index++;
            }

            // An offset above 1 means the first tabs are scrolled out of view even though all the
            // tabs would fit. ApplyScroll writes an offset of 0 as 1, which is why 1 is not
            // counted.
            if (tabsWidth <= tabsHolder.Width)
                return scrollOffset > 1;

            return true;
        }

        /// <summary>
        /// Reduces the scroll offset when there is free space after the last tab.
        /// </summary>
        private void AdjustScrollOffset()
        {
            int freeSpace = GetFreeSpace();
            if (freeSpace <= 0)
                return;

            // If the free space exceeds the offset, the strip scrolls fully back to the start, so
            // the offset never goes negative.
            if (freeSpace > scrollOffset)
            {
                scrollOffset = 0;
                ApplyScroll();
                return;
            }

            scrollOffset -= freeSpace;
            ApplyScroll();
        }

        /// <summary>
        /// Gets the free space after the last tab.
        /// </summary>
        /// <returns>The free width.</returns>
        private int GetFreeSpace()
        {
            int tabsWidth = tabsHolder.Controls.Cast<UserControl>().Sum(userControl => userControl.Width);
            // The holder width plus the offset, minus the total tab width. For example, 200 + 100
            // - 250 leaves 50 pixels empty after the last tab.
            return tabsHolder.Width + scrollOffset - tabsWidth;
        }

        /// <summary>
        /// Applies the scroll offset to the tabs holder.
        /// </summary>
        private void ApplyScroll()
        {
            // An offset of 0 is written as 1.
            tabsHolder.HorizontalScroll.Value = scrollOffset == 0 ? 1 : scrollOffset;
            tabsHolder.Invalidate();
        }

        /// <summary>
        /// Gets the caption of a tab in the tab list menu.
        /// </summary>
        /// <param name="tabName">The tab name.</param>
        private string GetTabCaption(string tabName)
        {
            // Only known region names are translated. Any other tab name, such as a user-named
            // page, appears as it is.
            if (!KnownRegionNames.KnownRegions.Contains(tabName))
                return tabName;

            return translationManager.T("Navigation", tabName);
        }

        /// <summary>
        /// Occurs when [item clicked].
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.ToolStripItemClickedEventArgs" /> instance containing the event data.</param>
        private void tabsListContextMenu_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            SelectPageByName(e.ClickedItem.Tag.ToString());
        }

        /// <summary>
        /// Occurs when [lost focus].
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        private void FancyTabControl_Leave(object sender, EventArgs e)
        {
            ITheme itheme = themeManager.Theme;
            // When focus leaves, Active tabs become Selected and the border takes the colour for
            // the unfocused control. FancyTabControl_Enter reverses this.
            pnlUpperBorder.BackColor = itheme.MainTabControlLeaveBack;

            foreach (FancyTab fancyTab in tabsHolder.Controls.Cast<FancyTab>().Where(tab => tab.TabState == TabStates.Active))
            {
                fancyTab.TabState = TabStates.Selected;
            }
        }

        /// <summary>
        /// Occurs when [get focus].
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        private void FancyTabControl_Enter(object sender, EventArgs e)
        {
            foreach (FancyTab fancyTab in tabsHolder.Controls.Cast<FancyTab>().Where(tab => tab.TabState == TabStates.Selected))
            {
                fancyTab.TabState = TabStates.Active;
            }
            SetUpperBorderColor();
        }

        /// <summary>
        /// Raises the selected item changed event when the selected item differs from the last one.
        /// </summary>
        /// <param name="args">The event arguments.</param>
        private void OnSelectedItemChanged(SelectedItemChangedEventArgs args)
        {
            string itemName = args.ItemName;

            // This blocks repeat notifications for the same name. The field starts as
            // string.Empty, so the first real name is always reported.
            if (lastSelectedItemName == itemName)
                return;

            lastSelectedItemName = itemName;

            EventHandler<SelectedItemChangedEventArgs> eventHandler2 = SelectedItemChanged;
            if (eventHandler2 != null)
                eventHandler2(this, args);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            pnlPageHolder = new Panel();
            pnlUpperBorder = new Panel();
            pnlHeader = new Panel();
            tabsHolder = new FlowLayoutPanel();
            tabsListContextMenu = new ContextMenuStrip(components);
            btnTabList = new Button();
            pnlHeader.SuspendLayout();
            SuspendLayout();

            // pnlPageHolder
            pnlPageHolder.AutoScroll = true;
            pnlPageHolder.Dock = DockStyle.Fill;
            pnlPageHolder.Location = new Point(0, 27);
            pnlPageHolder.Name = "pnlPageHolder";
            pnlPageHolder.Size = new Size(467, 204);
            pnlPageHolder.TabIndex = 0;

            // pnlUpperBorder
            pnlUpperBorder.BackColor = SystemColors.ActiveCaption;
            pnlUpperBorder.Dock = DockStyle.Top;
            pnlUpperBorder.Location = new Point(0, 22);
            pnlUpperBorder.Name = "pnlUpperBorder";
            pnlUpperBorder.Size = new Size(467, 5);
            pnlUpperBorder.TabIndex = 1;

            // pnlHeader
            pnlHeader.Controls.Add(tabsHolder);
            pnlHeader.Controls.Add(btnTabList);
            pnlHeader.Dock = DockStyle.Top;
            pnlHeader.Location = new Point(0, 0);
            pnlHeader.Name = "pnlHeader";
            pnlHeader.Size = new Size(467, 22);
            pnlHeader.TabIndex = 3;

            // tabsHolder
            tabsHolder.AllowDrop = true;
            tabsHolder.Dock = DockStyle.Fill;
            tabsHolder.Location = new Point(0, 0);
            tabsHolder.Margin = new Padding(0);
            tabsHolder.Name = "tabsHolder";
            tabsHolder.Size = new Size(445, 22);
            tabsHolder.TabIndex = 1;
            tabsHolder.WrapContents = false;
            tabsHolder.ControlAdded += tabsHolder_ControlAdded;
            tabsHolder.ControlRemoved += tabsHolder_ControlRemoved;
            tabsHolder.DragDrop += tabsHolder_DragDrop;
            tabsHolder.DragEnter += tabsHolder_DragEnter;
            tabsHolder.Resize += tabsHolder_Resize;

            // tabsListContextMenu
            tabsListContextMenu.Name = "tabsListContextMenu";
            tabsListContextMenu.Size = new Size(61, 4);
            tabsListContextMenu.ItemClicked += tabsListContextMenu_ItemClicked;

            // btnTabList
            btnTabList.ContextMenuStrip = tabsListContextMenu;
            btnTabList.Dock = DockStyle.Right;
            btnTabList.FlatAppearance.BorderSize = 0;
            btnTabList.FlatStyle = FlatStyle.Flat;
            btnTabList.Image = Resources.drop_arrow_empty;
            btnTabList.Location = new Point(445, 0);
            btnTabList.Name = "btnTabList";
            btnTabList.Size = new Size(22, 22);
            btnTabList.TabIndex = 2;
            btnTabList.UseVisualStyleBackColor = true;
            btnTabList.Click += btnTabList_Click;

            // FancyTabControl
            AutoScaleMode = AutoScaleMode.Inherit;
            Controls.Add(pnlPageHolder);
            Controls.Add(pnlUpperBorder);
            Controls.Add(pnlHeader);
            Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            Name = "FancyTabControl";
            Size = new Size(467, 231);
            Enter += FancyTabControl_Enter;
            Leave += FancyTabControl_Leave;
            pnlHeader.ResumeLayout(false);
            ResumeLayout(false);
        }

        /// <summary>
        /// Drag and drop data that carries the dragged tab.
        /// </summary>
        private sealed class TabDragData
        {
            private readonly Control control;

            /// <summary>
            /// Constructor
            /// </summary>
            public TabDragData(Control control)
            {
                this.control = control;
            }

            public Control Control
            {
                get { return control; }
            }
        }
    }
}
