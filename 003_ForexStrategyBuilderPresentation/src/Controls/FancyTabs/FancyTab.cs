/*
 * Draws one tab header as a custom-painted WinForms control whose width follows its text and whose
 * colors follow its tab state, hover state and busy status. Setting Text recomputes the width and
 * then the close-button rectangle, while the other setters only invalidate. Each paint picks the
 * colors into the buffer fields, renders text and close button into an off-screen bitmap, and
 * hands that bitmap to DibSection. Known region names are shown translated, and SetContextMenu
 * attaches either the full menu or the three-item close menu and translates the item texts.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using ForexStrategyBuilder.Infrastructure;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Presentation.Interfaces;
using ForexStrategyBuilder.Presentation.Properties;
using ForexStrategyBuilder.Presentation.Utilis;

namespace ForexStrategyBuilder.Presentation.Controls.FancyTabs
{
    /// <summary>
    /// FancyTab control
    /// </summary>
    public class FancyTab : UserControl
    {
        /// <summary>
        /// May be null; the paint handler then skips drawing the close button, so the tab shows
        /// text only.
        /// </summary>
        private readonly IPaintService paintService;
        private readonly ITranslationManager translationManager;
        /// <summary>
        /// Only affects the background colour chosen in SetTabColors; the foreground stays that of
        /// the tab state.
        /// </summary>
        private BusyStatus busyStatus;
        /// <summary>
        /// Working colours written by SetTabColors at the start of every paint and read straight
        /// after, so they never outlive one paint.
        /// </summary>
        private Color bufferBack;
        private Color bufferFore;
        private bool isAsterisk;
        private bool isHovered;
        /// <summary>
        /// Hit area for the close button, used by the mouse-move handler; it depends on Width and
        /// must be rebuilt whenever the width changes.
        /// </summary>
        private Rectangle rectClose;
        private TabStates tabStates;
        private string text;

        /// <summary>
        /// Back color for Active tab
        /// </summary>
        public Color ActiveBack { private get; set; }

        /// <summary>
        /// Fore color for Active tab
        /// </summary>
        public Color ActiveFore { private get; set; }

        /// <summary>
        /// Back color for Selected tab
        /// </summary>
        public Color SelectedBack { private get; set; }

        /// <summary>
        /// Fore color for Selected tab
        /// </summary>
        public Color SelectedFore { private get; set; }

        /// <summary>
        /// Back color for Inactive tab
        /// </summary>
        public Color InactiveBack { private get; set; }

        /// <summary>
        /// Fore color for Inactive tab
        /// </summary>
        public Color InactiveFore { private get; set; }

        /// <summary>
        /// Back color for Hovered tab
        /// </summary>
        public Color HoveredBack { private get; set; }

        /// <summary>
        /// Fore color for Hovered tab
        /// </summary>
        public Color HoveredFore { private get; set; }

        /// <summary>
        /// Back color for Active tab in Building mode
        /// </summary>
        public Color ActiveBuildingBack { private get; set; }

        /// <summary>
        /// Back color for Inactive tab in Building mode
        /// </summary>
        public Color InactiveBuildingBack { private get; set; }

        /// <summary>
        /// Back color for Active tab in Trading mode
        /// </summary>
        public Color ActiveTradingBack { private get; set; }

        /// <summary>
        /// Back color for Inactive tab in Trading mode
        /// </summary>
        public Color InactiveTradingBack { private get; set; }

        /// <summary>
        /// Whether an asterisk is shown after the tab text
        /// </summary>
        public bool IsAsterisk
        {
            get
            {
                return isAsterisk;
            }

            // No width change is needed here, because SetTabWidth always measures the text with a
            // trailing asterisk already included.
            set
            {
                isAsterisk = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the text associated with this control.
        /// </summary>
        public override string Text
        {
            get
            {
                return text;
            }

            set
            {
                if (text == value)
                {
                    return;
                }

                // SetTabWidth must run before CorrectRects, because the close rectangle is placed
                // relative to the new Width.
                text = value;
                SetTabWidth();
                CorrectRects();
                Invalidate();
            }
        }

        /// <summary>
        /// Sets the current tab status.
        /// </summary>
        public TabStates TabState
        {
            get
            {
                return tabStates;
            }

            set
            {
                if (tabStates == value)
                {
                    return;
                }

                tabStates = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Whether mouse is over the close button.
        /// </summary>
        public bool IsMouseOverCloseButton { get; private set; }

        /// <summary>
        /// The status of the window
        /// </summary>
        public BusyStatus BusyStatus
        {
            get
            {
                return busyStatus;
            }

            set
            {
                busyStatus = value;
                Invalidate();
            }
        }

        /// <summary>
        /// FancyTab standard constructor
        /// </summary>
        public FancyTab(IPaintService paintService, ITranslationManager translationManager, string text)
        {
            // With Opaque and AllPaintingInWmPaint no background is erased, so the paint handler
            // must cover every pixel itself, which it does by clearing the bitmap first.
            SetStyle(ControlStyles.UserPaint | ControlStyles.Opaque | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);

            this.paintService = paintService;
            this.translationManager = translationManager;
            this.text = text;

            // The designer colours are not involved here, so these defaults can be overwritten
            // through the public setters at any time after construction.
            SetColors();

            // InitializeComponent sets the Font and a fixed 200 by 22 size, so the width
            // measurement must come after it. Otherwise it would measure with the inherited font
            // and then be overwritten.
            InitializeComponent();

            SetTabWidth();
            CorrectRects();
        }

        /// <summary>
        /// Sets the standard colors
        /// </summary>
        private void SetColors()
        {
            ActiveBack = ColorTranslator.FromHtml("#007ACC");
            ActiveFore = ColorTranslator.FromHtml("#FFFFFF");
            SelectedBack = ColorTranslator.FromHtml("#CCCEDB");
            SelectedFore = ColorTranslator.FromHtml("#1E1E1E");
            InactiveBack = ColorTranslator.FromHtml("#EFEFF2");
            InactiveFore = ColorTranslator.FromHtml("#1E1E1E");
            HoveredBack = ColorTranslator.FromHtml("#1C97EA");
            HoveredFore = ColorTranslator.FromHtml("#FFFFFF");
            ActiveBuildingBack = ColorTranslator.FromHtml("#D56F01");
            InactiveBuildingBack = ColorTranslator.FromHtml("#E7BB76");
            ActiveTradingBack = ColorTranslator.FromHtml("#24772A");
            InactiveTradingBack = ColorTranslator.FromHtml("#96D29A");
        }

        /// <summary>
        /// Sets the tab's width
        /// </summary>
        private void SetTabWidth()
        {
            // Width is 2 pixels of left padding, plus the text width, plus 19 pixels for the close
            // button, capped at 200. A text measuring 80 gives 101. A text measuring 190 gives
            // 211, which is capped to 200, and the paint handler then shortens the text with an
            // ellipsis.
            using (Graphics g = CreateGraphics())
            {
                string shortText = TrimName(Text);
                SizeF size = g.MeasureString(shortText + "*", Font);
                int textWidth = (int)size.Width;
                int totalWidth = 2 + textWidth + 19;
                Width = Math.Min(totalWidth, 200);
            }
        }

        /// <summary>
        /// Corrects the rectangles
        /// </summary>
        private void CorrectRects()
        {
            // A 13 by 13 square starting 16 pixels from the right edge and 3 from the top,
            // matching the area left free by the text rectangle in the paint handler.
            rectClose = new Rectangle(Width - 16, 3, 13, 13);
        }

        /// <summary>
        /// The FancyTab's OnPaint method
        /// </summary>
        private void FancyTab_Paint(object sender, PaintEventArgs e)
        {
            // Creating a Bitmap with a zero dimension throws, so a collapsed tab paints nothing.
            if (ClientSize.Width == 0 || ClientSize.Height == 0)
            {
                return;
            }

            Bitmap bmp = new Bitmap(ClientSize.Width, ClientSize.Height);
            Graphics g = Graphics.FromImage(bmp);
            SetTabColors();
            g.Clear(bufferBack);

            string shortText = TrimName(Text);
            string definedText = IsAsterisk ? shortText + "*" : shortText;
            // The text box ends 16 pixels before the right edge, leaving that strip for the close
            // button; text wider than the box is cut with an ellipsis.
            var rect = new Rectangle(2, 2, Width - 16, Height - 4);

            // DrawString
            var format = new StringFormat {Trimming = StringTrimming.EllipsisCharacter };
            using (var fbrush = new SolidBrush(bufferFore))
            {
                g.DrawString(definedText, Font, fbrush, rect, format);
            }

            // Paint close button
            if (paintService != null)
            {
                // An inactive tab shows its close button only while hovered; active and selected
                // tabs always show it.
                if (isHovered || TabState != TabStates.Inactive)
                {
                    paintService.DrawCloseButton(g, bufferBack, bufferFore, IsMouseOverCloseButton, Width - 16, 4);
                }
            }

            DibSection.DrawOnPaint(e.Graphics, bmp, Width, Height);
            g.Dispose();
            bmp.Dispose();
        }

        /// <summary>
        /// Translates the tab name if it is a known region name
        /// </summary>
        private string TrimName(string fullName)
        {
            // Despite the name, nothing is shortened here. Names found in KnownRegions are
            // replaced by their translation from the Navigation section, and any other name is
            // returned unchanged.
            return KnownRegionNames.KnownRegions.Contains(fullName)
                    ? translationManager.T("Navigation", fullName)
                    : fullName;
        }

        /// <summary>
        /// Sets the FancyTab colors
        /// </summary>
        private void SetTabColors()
        {
            // A busy status changes only the background, and only for Active and Inactive tabs.
            // Selected tabs ignore both busy status and hover. For an inactive tab, hover wins: a
            // hovered tab that is Trading shows the hover colours, and the trading background is
            // used only when not hovered.
            switch (TabState)
            {
                case TabStates.Active:
                    bufferBack = ActiveBack;
                    bufferFore = ActiveFore;

                    // Building, Optimizing and DataFeeder share one background; Trading has its
                    // own, and any other status keeps the plain active colour.
                    if (busyStatus == BusyStatus.Building ||
                        busyStatus == BusyStatus.Optimizing ||
                        busyStatus == BusyStatus.DataFeeder)
                    {
                        bufferBack = ActiveBuildingBack;
                    }

                    if (busyStatus == BusyStatus.Trading)
                    {
                        bufferBack = ActiveTradingBack;
                    }

                    break;
                case TabStates.Selected:
                    bufferBack = SelectedBack;
                    bufferFore = SelectedFore;

                    break;
                case TabStates.Inactive:
                    bufferBack = isHovered ? HoveredBack : InactiveBack;
                    bufferFore = isHovered ? HoveredFore : InactiveFore;

                    if (busyStatus == BusyStatus.Building ||
                        busyStatus == BusyStatus.Optimizing ||
                        busyStatus == BusyStatus.DataFeeder)
                    {
                        if (!isHovered)
                        {
                            bufferBack = InactiveBuildingBack;
                        }
                    }

                    if (busyStatus == BusyStatus.Trading && !isHovered)
                    {
                            bufferBack = InactiveTradingBack;
                    }

                    break;
            }
        }

        /// <summary>
        /// Occurs when the mouse pointer enters the control.
        /// </summary>
        private void FancyTab_MouseEnter(object sender, EventArgs e)
        {
            isHovered = true;
            // Entering resets the close-button flag so that a stale highlight from the last visit
            // is not drawn; the next mouse move sets it again.
            IsMouseOverCloseButton = false;
            Invalidate();
        }

        /// <summary>
        /// Occurs when the mouse pointer leaves the control.
        /// </summary>
        private void FancyTab_MouseLeave(object sender, EventArgs e)
        {
            isHovered = false;
            IsMouseOverCloseButton = false;
            Invalidate();
        }

        /// <summary>
        /// Occurs when the mouse pointer is moved over the control.
        /// </summary>
        private void FancyTab_MouseMove(object sender, MouseEventArgs e)
        {
            // Hover is set again here, but without invalidating. The repaint for hover comes from
            // MouseEnter.
            isHovered = true;

            bool wasMouseOverClose = IsMouseOverCloseButton;
            IsMouseOverCloseButton = rectClose.Contains(e.Location);

            // Invalidation happens only when the pointer crosses the close-button border, and only
            // for that rectangle, so ordinary movement over the tab causes no repaint.
            if (wasMouseOverClose != IsMouseOverCloseButton)
            {
                Invalidate(rectClose);
            }
        }

        /// <summary>
        /// A savable tab gets the menu with save, clone, path and folder items; otherwise it gets
        /// the menu with only the three close commands. Each item's Text is then passed through the
        /// translation manager under the Navigation section.
        /// </summary>
        public void SetContextMenu(bool isSavable)
        {
            ContextMenuStrip = isSavable ? contextMenuStrip : contextMenuShort;

            // OfType skips the separators, which are not ToolStripMenuItem instances.
            foreach (ToolStripMenuItem item in ContextMenuStrip.Items.OfType<ToolStripMenuItem>())
            {
                item.Text = translationManager.T("Navigation", item.Text);

                if (!String.IsNullOrEmpty(item.ToolTipText))
                {
                // ReSharper disable once PossibleNullReferenceException
                item.Text = translationManager.T("Navigation", item.ToolTipText);
                }
            }
        }

        /// <summary> 
        /// Releases all resources used by the designer.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Both context menus were created with this container, so disposing it disposes them
            // as well.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            
            base.Dispose(disposing);
        }

        #region Designer

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// The menu items carry Tag strings naming their commands. The short menu reuses the Tags
        /// Close, CloseOthers and CloseAll, so the two menus name their shared commands the same
        /// way.
        /// </summary>
        private ContextMenuStrip contextMenuStrip;
        private ContextMenuStrip contextMenuShort;
        private ToolStripMenuItem itmClose;
        private ToolStripMenuItem itmClose2;
        private ToolStripMenuItem itmCloseAll;
        private ToolStripMenuItem itmCloseAll2;
        private ToolStripMenuItem itmCloseOthers;
        private ToolStripMenuItem itmCloseOthers2;
        private ToolStripMenuItem itmCopyPath;
        private ToolStripMenuItem itmOpenDir;
        private ToolStripMenuItem itmSave;
        private ToolStripMenuItem itmSaveAs;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem itmClone;
        private ToolStripSeparator toolStripSeparator3;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.itmSave = new System.Windows.Forms.ToolStripMenuItem();
            this.itmSaveAs = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.itmClose = new System.Windows.Forms.ToolStripMenuItem();
            this.itmCloseOthers = new System.Windows.Forms.ToolStripMenuItem();
            this.itmCloseAll = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.itmClone = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.itmCopyPath = new System.Windows.Forms.ToolStripMenuItem();
            this.itmOpenDir = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuShort = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.itmClose2 = new System.Windows.Forms.ToolStripMenuItem();
            this.itmCloseOthers2 = new System.Windows.Forms.ToolStripMenuItem();
            this.itmCloseAll2 = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip.SuspendLayout();
            this.contextMenuShort.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.itmSave,
            this.itmSaveAs,
            this.toolStripSeparator1,
            this.itmClose,
            this.itmCloseOthers,
            this.itmCloseAll,
            this.toolStripSeparator2,
            this.itmClone,
            this.toolStripSeparator3,
            this.itmCopyPath,
            this.itmOpenDir});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(217, 198);
            // 
            // itmSave
            // 
            this.itmSave.Image = global::ForexStrategyBuilder.Presentation.Properties.Resources.save;
            this.itmSave.Name = "itmSave";
            this.itmSave.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
            this.itmSave.Size = new System.Drawing.Size(216, 22);
            this.itmSave.Tag = "Save";
            this.itmSave.Text = "Save";
            // 
            // itmSaveAs
            // 
            this.itmSaveAs.Image = global::ForexStrategyBuilder.Presentation.Properties.Resources.save_as;
            this.itmSaveAs.Name = "itmSaveAs";
            this.itmSaveAs.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift)
                        | System.Windows.Forms.Keys.S)));
            this.itmSaveAs.Size = new System.Drawing.Size(216, 22);
            this.itmSaveAs.Tag = "SaveAs";
            this.itmSaveAs.Text = "Save As...";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(213, 6);
            // 
            // itmClose
            // 
            this.itmClose.Image = global::ForexStrategyBuilder.Presentation.Properties.Resources.action_cancel;
            this.itmClose.Name = "itmClose";
            this.itmClose.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F4)));
            this.itmClose.Size = new System.Drawing.Size(216, 22);
            this.itmClose.Tag = "Close";
            this.itmClose.Text = "Close";
            // 
            // itmCloseOthers
            // 
            this.itmCloseOthers.Image = global::ForexStrategyBuilder.Presentation.Properties.Resources.close_others;
            this.itmCloseOthers.Name = "itmCloseOthers";
            this.itmCloseOthers.Size = new System.Drawing.Size(216, 22);
            this.itmCloseOthers.Tag = "CloseOthers";
            this.itmCloseOthers.Text = "Close All But This";
            // 
            // itmCloseAll
            // 
            this.itmCloseAll.Image = global::ForexStrategyBuilder.Presentation.Properties.Resources.close_all;
            this.itmCloseAll.Name = "itmCloseAll";
            this.itmCloseAll.Size = new System.Drawing.Size(216, 22);
            this.itmCloseAll.Tag = "CloseAll";
            this.itmCloseAll.Text = "Close All Documents";
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(213, 6);
            // 
            // itmClone
            // 
            this.itmClone.Image = global::ForexStrategyBuilder.Presentation.Properties.Resources.clone;
            this.itmClone.Name = "itmClone";
            this.itmClone.Size = new System.Drawing.Size(216, 22);
            this.itmClone.Tag = "Clone";
            this.itmClone.Text = "Clone to New Tab";
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(213, 6);
            // 
            // itmCopyPath
            // 
            this.itmCopyPath.Image = global::ForexStrategyBuilder.Presentation.Properties.Resources.copy;
            this.itmCopyPath.Name = "itmCopyPath";
            this.itmCopyPath.Size = new System.Drawing.Size(216, 22);
            this.itmCopyPath.Tag = "CopyPath";
            this.itmCopyPath.Text = "Copy Full Path";
            // 
            // itmOpenDir
            // 
            this.itmOpenDir.Image = global::ForexStrategyBuilder.Presentation.Properties.Resources.arrow_open;
            this.itmOpenDir.Name = "itmOpenDir";
            this.itmOpenDir.Size = new System.Drawing.Size(216, 22);
            this.itmOpenDir.Tag = "OpenDir";
            this.itmOpenDir.Text = "Open folder in File Explorer";
            // 
            // contextMenuShort
            // 
            this.contextMenuShort.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.itmClose2,
            this.itmCloseOthers2,
            this.itmCloseAll2});
            this.contextMenuShort.Name = "contextMenuShort";
            this.contextMenuShort.Size = new System.Drawing.Size(185, 70);
            // 
            // itmClose2
            // 
            this.itmClose2.Image = global::ForexStrategyBuilder.Presentation.Properties.Resources.action_cancel;
            this.itmClose2.Name = "itmClose2";
            this.itmClose2.Size = new System.Drawing.Size(184, 22);
            this.itmClose2.Tag = "Close";
            this.itmClose2.Text = "Close";
            // 
            // itmCloseOthers2
            // 
            this.itmCloseOthers2.Image = global::ForexStrategyBuilder.Presentation.Properties.Resources.close_others;
            this.itmCloseOthers2.Name = "itmCloseOthers2";
            this.itmCloseOthers2.Size = new System.Drawing.Size(184, 22);
            this.itmCloseOthers2.Tag = "CloseOthers";
            this.itmCloseOthers2.Text = "Close All But This";
            // 
            // itmCloseAll2
            // 
            this.itmCloseAll2.Image = global::ForexStrategyBuilder.Presentation.Properties.Resources.close_all;
            this.itmCloseAll2.Name = "itmCloseAll2";
            this.itmCloseAll2.Size = new System.Drawing.Size(184, 22);
            this.itmCloseAll2.Tag = "CloseAll";
            this.itmCloseAll2.Text = "Close All Documents";
            // 
            // FancyTab
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "FancyTab";
            this.Size = new System.Drawing.Size(200, 22);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.FancyTab_Paint);
            this.MouseEnter += new System.EventHandler(this.FancyTab_MouseEnter);
            this.MouseLeave += new System.EventHandler(this.FancyTab_MouseLeave);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.FancyTab_MouseMove);
            this.contextMenuStrip.ResumeLayout(false);
            this.contextMenuShort.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion Designer
    }
}
