/*
 * A closable tool panel built from a self-painted header strip above a bottom-aligned tab control
 * that holds IPage user controls. AddPage wraps each page in a tab whose Name and Text are both
 * the page name, so name-based selection and the header title stay consistent. Tab selection
 * changes update SelectedPageName, repaint the header and raise SelectedPageChanged. Clicking the
 * header's close box only raises ActiveTabClosing; removing the page is done separately through
 * CloseCurrentPage. Focus changes recolour the header, and AdjustSize resizes the tab control
 * whenever the control's size or page count changes.
 */
namespace ForexStrategyBuilder.Presentation.Controls
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Linq;
    using System.Windows.Forms;
    using Infrastructure.Interfaces;
    using Interfaces;
    using Events;
    using Utilis;

    /// <summary>
    ///   Represents the user control that has all the controls specific to the tool tabs
    /// </summary>
    public class ToolTabControlView : UserControl, IToolTabControlView
    {
        /// <summary>
        /// True while the mouse is inside closeButtonRectangle; the header paint uses it to draw
        /// the close button's hover state.
        /// </summary>
        private bool close;
        /// <summary>
        /// Hit-test area for the close box in header coordinates, rebuilt on every header resize.
        /// </summary>
        private Rectangle closeButtonRectangle;
        private string pageName;

        /// <summary>
        /// Stays false during the parameterless constructor, so AdjustSize does nothing before
        /// tabControl exists. This matters because InitializeComponent sets Size, which can trigger
        /// OnResize early.
        /// </summary>
        private readonly bool isReady;
        private readonly IPaintService paintService;
        private readonly ITranslationManager translationManager;
        private readonly ModernTabControl tabControl;
        private readonly IThemeManager themeManager;

        private IContainer components;
        private Panel pnlHeader;

        public ToolTabControlView()
        {
            // The control paints itself, skips background erasing and double-buffers to avoid
            // flicker.
            SetStyle(ControlStyles.UserPaint | ControlStyles.Opaque | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            isReady = false;
            InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the ToolTabControlView.
        /// </summary>
        public ToolTabControlView(IThemeManager themeManager, IPaintService paintService, ITranslationManager translationManager)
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

            // Tab colours are read from the theme once here, while the header reads the theme
            // again on every paint.
            var theme = themeManager.Theme;

            // Its size is left to AdjustSize, which pins it to y = 19, just under the header.
            tabControl = new ModernTabControl
                {
                    Parent = this,
                    Alignment = TabAlignment.Bottom,
                    Anchor = AnchorStyles.None,
                    Location = new Point(0, 19),
                    Name = "tabControl",
                    TabIndex = 2,
                    SeparatorWidth = 0,
                    TextUnderline = theme.ToolTabControlTextUnderline,
                    BackColor = theme.ToolTabControlBack,
                    TabNormalBackColor = theme.ToolTabControlTabInactiveBack,
                    TabNormalForeColor = theme.ToolTabControlTabInactiveFore,
                    TabSelectedBackColor = theme.ToolTabControlTabActiveBack,
                    TabSelectedForeColor = theme.ToolTabControlTabActiveFore,
                    TabHoverBackColor = theme.ToolTabControlTabInactiveHoverBack,
                    TabHoverForeColor = theme.ToolTabControlTabInactiveHoverFore
                };
            
            tabControl.SelectedIndexChanged += modernTabControl_0_SelectedIndexChanged;
            IsFocused = false;
            // From here on, AdjustSize is allowed to resize the tab control.
            isReady = true;
        }

        public string SelectedPageName
        {
            get { return pageName; }
            // Private so that only tab selection changes it; the invalidate repaints the header
            // title.
            private set
            {
                pageName = value;
                pnlHeader.Invalidate();
            }
        }

        /// <summary>
        /// Selects a page from the Tab Control, i.e. brings the specified page to the foreground.
        /// </summary>
        /// <param name="pageName"></param>
        public void SelectTabPage(string pageName)
        {
            // Selects by tab key, which AddPage sets to the page name.
            tabControl.SelectTab(pageName);
        }

        /// <summary>
        /// Adds a page to the tab control.
        /// </summary>
        public void AddPage(IPage page, string pageName)
        {
            // Name and Text both equal pageName, so SelectTabPage(name) and SelectedPageName (read
            // from Text) refer to the same string.
            var tabPage = new TabPage(pageName) {Name = pageName};
            // The page must be a UserControl, otherwise the cast throws InvalidCastException.
            var userControl = (UserControl)page;
            // The translation manager must be assigned before TranslateControl is called on the
            // page.
            page.Tm = translationManager;
            page.TranslateControl(userControl);
            userControl.Dock = DockStyle.Fill;
            tabPage.Controls.Add(userControl);
            tabControl.TabPages.Add(tabPage);

            // The field is written directly, which skips the property's invalidation; the explicit
            // Invalidate below repaints the header instead.
            this.pageName = pageName;
            tabControl.SelectTab(tabPage);
            pnlHeader.Invalidate();
            // Page count changes the tab strip height logic, so the size is recalculated.
            AdjustSize();
        }

        /// <summary>
        /// Gets and sets the name of the region the control belongs to.
        /// </summary>
        public string RegionName { get; set; }

        /// <summary>
        /// Gets a value indicating whether user control is focused.
        /// </summary>
        public bool IsFocused { get; private set; }

        /// <summary>
        /// Closes the currently selected tab page and executes OnClosing method.
        /// </summary>
        public void CloseCurrentPage()
        {
            // This assumes a tab is selected and that its first child control is the IPage added
            // by AddPage.
            var i = tabControl.SelectedIndex;
            var page = tabControl.TabPages[i].Controls[0] as IPage;
            // The page gets OnClosing and is disposed before its tab is removed, so it can still
            // reach its container while closing.
            page.OnClosing();
            page.Dispose();
            tabControl.TabPages.RemoveAt(i);
            AdjustSize();
            // Forces a collection right after the page's resources are released.
            GC.Collect();
        }

        /// <summary>
        /// Gets Tab Pages count.
        /// </summary>
        public int CountPages
        {
            get
            {
                return tabControl.TabPages.Count;
            }
        }

        /// <summary>
        /// Gets Tab Pages names.
        /// </summary>
        public System.Collections.Generic.List<string> TabPagesNames
        {
            get
            {
                // Returns names in tab order, as set by AddPage.
                return tabControl.TabPages.Cast<TabPage>().Select(tabPage => tabPage.Name).ToList();
            }
        }

        public event EventHandler<ActiveTabClosingEventArgs> ActiveTabClosing;
        public event EventHandler<PageNavigationEventArgs> SelectedPageChanged;

        /// <summary>
        /// Raises the <see cref="SelectedPageChanged" /> event.
        /// </summary>
        /// <param name="e">An <see cref="PageNavigationEventArgs" /> that contains the event data.</param>
        protected virtual void OnSelectedPageChanged(PageNavigationEventArgs e)
        {
            // Copying to a local means a handler removed between the null check and the call
            // cannot cause a null invocation.
            var handler = SelectedPageChanged;
            if (handler != null) handler(this, e);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // Keeps the tab control filling the area below the header after every resize.
            AdjustSize();
        }

        /// <summary>
        /// When user hover out from the close button.
        /// </summary>
        private void Close_Leave()
        {
            close = false;
            pnlHeader.Invalidate();
        }

        private void modernTabControl_0_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedTab is null when no pages remain, for example after the last one is removed.
            if (tabControl.SelectedTab == null) return;
            SelectedPageName = tabControl.SelectedTab.Text;
            // The event carries the page name, region and current page count; the third argument
            // is passed as null.
            OnSelectedPageChanged(new PageNavigationEventArgs(SelectedPageName, RegionName, null)
                {
                    TotalPages = CountPages,
                });
        }

        private void AdjustSize()
        {
            if (!isReady) return;

            tabControl.Location = new Point(0, 19);
            var pageCount = tabControl.TabPages.Count;
            // With exactly one page, the tab control is made ItemSize.Height + 2 taller, which
            // pushes the bottom tab strip outside the view. Example: Height 231 with an item
            // height of 20 gives 212 + 22 = 234, so the bottom sits at 19 + 234 = 253 and 22 px
            // (the strip) are hidden. With two pages the height is 214, so only 2 px are cut.
            tabControl.Size = new Size(Width, (Height - 19) + (pageCount == 1 ? (tabControl.ItemSize.Height + 2) : 2));
        }

        private void ToolTabControlView_Enter(object sender, EventArgs e)
        {
            // The header switches to active colours while focus is anywhere inside this control.
            IsFocused = true;
            pnlHeader.Invalidate(false);
        }

        private void ToolTabControlView_Leave(object sender, EventArgs e)
        {
            IsFocused = false;
            pnlHeader.Invalidate(false);
        }

        private void pnlHeader_Resize(object sender, EventArgs e)
        {
            // The box is 13x13 px, 16 px from the right edge; for a 467 px header it starts at x =
            // 451.
            closeButtonRectangle = new Rectangle(pnlHeader.Width - 16, 3, 13, 13);
            pnlHeader.Invalidate(false);
        }

        private void pnlHeader_Paint(object sender, PaintEventArgs e)
        {
            var theme = themeManager.Theme;

            // A Bitmap cannot be created with zero width or height.
            if (ClientSize.Width == 0 || ClientSize.Height == 0) return;

            // The header is composed off-screen and copied in one step by DibSection.DrawOnPaint.
            using (var bmp = new Bitmap(ClientSize.Width, ClientSize.Height))
            {
                var backGr = Graphics.FromImage(bmp);

                // Focus picks the main tab control's active or inactive colours.
                var backColor = IsFocused ? theme.MainTabControlTabActiveBack : theme.MainTabControlTabInactiveBack;
                var foreColor = IsFocused ? theme.MainTabControlTabActiveFore : theme.MainTabControlTabInactiveFore;

                backGr.Clear(backColor);

                // Text rectangle
                var textRectangleFormat = new StringFormat
                    {
                        Trimming = StringTrimming.EllipsisCharacter,
                        LineAlignment = StringAlignment.Center,
                        FormatFlags = StringFormatFlags.NoWrap
                    };
                // The title is the selected page name translated under "Navigation".
                var text = translationManager.T("Navigation", pageName);
                // Text width is capped at header width − 19 to leave room for the close box; a 467
                // px header allows up to 448 px.
                var textSizeF = backGr.MeasureString(text, Font, pnlHeader.Width - 19, textRectangleFormat);
                    var textRect = new Rectangle(2, 0, (int)Math.Min(pnlHeader.Width - 19, textSizeF.Width + 2), pnlHeader.Height);
                    using (var brushText = new SolidBrush(foreColor))
                        backGr.DrawString(text, Font, brushText, textRect, textRectangleFormat);

                // Drawing of the logo rectangle
                var ornamentMaxHeight = (int)Math.Max(textSizeF.Height, 12);
                // Ornaments fill the gap between the title and the close box, and are drawn only
                // when that gap is wider than 10 px.
                var ornamentMaxWidth = pnlHeader.Width - textRect.Width - 19;
                if (ornamentMaxWidth > 10)
                    paintService.DrawHeaderOrnaments(backGr, backColor, foreColor, new Rectangle(textRect.Width + 2, 4, ornamentMaxWidth, ornamentMaxHeight));

                // Close Button
                paintService.DrawCloseButton(backGr, backColor, foreColor, close, pnlHeader.Width - 16, 4);

                DibSection.DrawOnPaint(e.Graphics, bmp, Width, Height);
                backGr.Dispose();
            }
        }

        private void pnlHeader_MouseMove(object sender, MouseEventArgs e)
        {
            var closeTemp = close;
            close = closeButtonRectangle.Contains(e.Location);
            // Repaints only the close box, and only when the hover state flips, not on every mouse
            // move.
            if (closeTemp != close)
                pnlHeader.Invalidate(closeButtonRectangle);
        }

        private void pnlHeader_MouseEnter(object sender, EventArgs e)
        {
            close = false;
        }

        private void pnlHeader_MouseLeave(object sender, EventArgs e)
        {
            Close_Leave();
        }

        private void pnlHeader_MouseClick(object sender, MouseEventArgs e)
        {
            HeaderMouseClick(e.Location);
        }

        /// <summary>
        /// A double click is handled like a single click, so fast clicks on the close box still
        /// raise the closing event.
        /// </summary>
        private void pnlHeader_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            HeaderMouseClick(e.Location);
        }

        private void HeaderMouseClick(Point point)
        {
            // This only asks listeners to close the page; nothing is removed here.
            if (closeButtonRectangle.Contains(point))
            {
                OnActiveTabClosing(new ActiveTabClosingEventArgs(SelectedPageName));
                return;
            }
            // A click elsewhere on the header focuses the control; IsFocused is also set directly
            // so the header repaints in active colours at once.
            Focus();
            IsFocused = true;
            pnlHeader.Invalidate();
        }

        private void OnActiveTabClosing(ActiveTabClosingEventArgs e)
        {
            if (ActiveTabClosing != null)
                ActiveTabClosing(this, e);
        }

        /// <summary>
        ///   Free all resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// The header is docked to the top at 22 px high and gets all the mouse and paint handlers;
        /// the tab control is added later by the themed constructor.
        /// </summary>
        private void InitializeComponent()
        {
            pnlHeader = new Panel();
            SuspendLayout();
            // 
            // pnlHeader
            // 
            pnlHeader.BackColor = SystemColors.InactiveCaption;
            pnlHeader.Dock = DockStyle.Top;
            pnlHeader.ForeColor = SystemColors.InactiveCaptionText;
            pnlHeader.Location = new Point(0, 0);
            pnlHeader.Name = "pnlHeader";
            pnlHeader.Size = new Size(467, 22);
            pnlHeader.TabIndex = 1;
            pnlHeader.Paint += pnlHeader_Paint;
            pnlHeader.MouseClick += pnlHeader_MouseClick;
            pnlHeader.MouseDoubleClick += pnlHeader_MouseDoubleClick;
            pnlHeader.MouseEnter += pnlHeader_MouseEnter;
            pnlHeader.MouseLeave += pnlHeader_MouseLeave;
            pnlHeader.MouseMove += pnlHeader_MouseMove;
            pnlHeader.Resize += pnlHeader_Resize;
            // 
            // ToolTabControlView
            // 
            AutoScaleMode = AutoScaleMode.Inherit;
            Controls.Add(pnlHeader);
            Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 204);
            Name = "ToolTabControlView";
            Size = new Size(467, 231);
            Enter += ToolTabControlView_Enter;
            Leave += ToolTabControlView_Leave;
            ResumeLayout(false);
        }

        #region IToolTabControlView Members

        /// <summary>
        /// Explicit interface members forward to the inherited Control members.
        /// </summary>
        Control IToolTabControlView.Parent
        {
            get
            {
                return Parent;
            }
            set
            {
                Parent = value;
            }
        }

        bool IToolTabControlView.Focus()
        {
            return Focus();
        }

        #endregion
    }
}
