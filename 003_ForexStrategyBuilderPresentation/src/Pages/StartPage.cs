/*
 * Builds the start page in code: a left panel of links, a recent-strategy list and option check
 * boxes, a header strip, and a flow panel of clickable tiles that chart each strategy's balance
 * and equity. The presenter fills the page through the setter-only properties, SetLastStrategies,
 * SetVersion, ResetStrategyIcons and AddStrategyIcon, and every click or check change goes
 * straight back to it. Each tile keeps its StrategyIconDto in Tag, and both its paint and click
 * handlers read it there, so a tile redraws itself from that data on every repaint.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ForexStrategyBuilder.Presentation.Entities;
using ForexStrategyBuilder.Presentation.Interfaces;

namespace ForexStrategyBuilder.Presentation.Pages
{
    /// <summary>
    /// The start page: links to make, open or find a strategy, the recently used strategies, the
    /// start page options, and a tile with the balance curve for each strategy in the start page
    /// folder. Every action goes to the presenter.
    /// </summary>
    public sealed class StartPage : BasePage, IStartPage
    {
        private const int IconWidth = 150;
        private const int IconHeight = 100;

        private readonly IStartPagePresenter presenter;

        private Panel pnlLeft;
        private LinkLabel lnkNewStrategy;
        private LinkLabel lnkOpenStrategy;
        private LinkLabel lnkStrategyRepo;
        private Label lblRecent;
        private ListBox lbxLastStrategies;
        private CheckBox cbxSaveAndRestoreLastSession;
        private CheckBox cbxOpenStartPageAtStartup;
        private CheckBox cbxCloseStartPageAtStrategyOpen;
        private Label lblVersion;
        private Panel pnlHeader;
        private Label lblStrategies;
        private LinkLabel lnkBrowseFolder;
        private FlowLayoutPanel pnlIcons;
        private ToolTip toolTip;

        public StartPage()
        {
            InitializeComponent();
        }

        public StartPage(IStartPagePresenter presenter) : this()
        {
            if (presenter == null)
                throw new ArgumentNullException("presenter");

            this.presenter = presenter;

            PageName = "Start Page";
            RegionName = "CentralRegion";
        }

        public bool IsSaveAndRestoreLastSession
        {
            // Setting Checked raises CheckedChanged when the value differs, so the new value is
            // reported back to the presenter through the handler.
            set { cbxSaveAndRestoreLastSession.Checked = value; }
        }

        public bool IsOpenStartPageAtStartup
        {
            set { cbxOpenStartPageAtStartup.Checked = value; }
        }

        public bool IsCloseStartPageAtStrategyOpen
        {
            set { cbxCloseStartPageAtStrategyOpen.Checked = value; }
        }

        public void SetLastStrategies(string[] strategies)
        {
            // Replaces the list rather than appending to it, and strategies must not be null. List
            // row indexes match the array indexes, and the click handler passes those indexes to
            // the presenter.
            lbxLastStrategies.Items.Clear();
            lbxLastStrategies.Items.AddRange(strategies.Cast<object>().ToArray());
        }

        public void SetVersion(string value)
        {
            lblVersion.Text = value;
        }

        public void AddStrategyIcon(StrategyIconDto[] icons)
        {
            // The strategies folder's watcher calls in on a pool thread.
            if (InvokeRequired)
            {
                // Invoke blocks until the UI thread has added the tiles, and only then does this
                // call return.
                Invoke(new Action<StrategyIconDto[]>(AddStrategyIcon), (object) icons);
                return;
            }

            // Layout is suspended so the flow panel arranges all new tiles once, not once per
            // tile. Tiles are appended after any already present; ResetStrategyIcons clears them
            // first.
            pnlIcons.SuspendLayout();
            foreach (StrategyIconDto icon in icons)
            {
                var tile = new Panel
                    {
                        Size = new Size(IconWidth, IconHeight),
                        Margin = new Padding(6),
                        Cursor = Cursors.Hand,
                        Tag = icon
                    };
                tile.Paint += StrategyIcon_Paint;
                tile.Click += StrategyIcon_Click;
                toolTip.SetToolTip(tile, icon.ToolTip);
                pnlIcons.Controls.Add(tile);
            }
            pnlIcons.ResumeLayout();
        }

        public void ResetStrategyIcons()
        {
            if (InvokeRequired)
            {
                Invoke(new Action(ResetStrategyIcons));
                return;
            }

            // Disposing a child control removes it from its parent's collection, so index 0 is
            // always the next tile and the loop ends when the panel is empty.
            while (pnlIcons.Controls.Count > 0)
                pnlIcons.Controls[0].Dispose();
        }

        public override void ActivatePage(object pageDto)
        {
            SetTheme();
            TranslateControl(this);
            presenter.SetView(this);
        }

        public override void OnClosing()
        {
            presenter.View_Closing();
        }

        protected override void SetTheme()
        {
            base.SetTheme();
            pnlLeft.BackColor = Theme.PanelBack;
            pnlLeft.ForeColor = Theme.PanelFore;
            lbxLastStrategies.BackColor = Theme.PanelBack;
            lbxLastStrategies.ForeColor = Theme.PanelFore;
            pnlHeader.BackColor = Theme.TableHeaderBack;
            pnlHeader.ForeColor = Theme.TableHeaderFore;
            foreach (LinkLabel link in new[] {lnkNewStrategy, lnkOpenStrategy, lnkStrategyRepo})
                link.LinkColor = Theme.PanelFore;
            lnkBrowseFolder.LinkColor = Theme.TableHeaderFore;
        }

        /// <summary>
        /// A tile shows the strategy name, its net balance and its balance and equity curves.
        /// </summary>
        private void StrategyIcon_Paint(object sender, PaintEventArgs e)
        {
            var tile = (Panel) sender;
            var icon = (StrategyIconDto) tile.Tag;
            Graphics g = e.Graphics;
            g.Clear(Theme.ChartBack);
            using (var pen = new Pen(Theme.PanelBorder))
                g.DrawRectangle(pen, 0, 0, tile.Width - 1, tile.Height - 1);

            // Layout of a 150×100 tile: the name sits in a band from y 2 to 20, the chart runs
            // from y 20 to 80 (tile height minus 40), and the net balance is right-aligned in a
            // band starting at height minus 19.
            var chart = new Rectangle(4, 20, tile.Width - 8, tile.Height - 40);
            // Equity is drawn first so the balance line lies on top where the two cross.
            DrawLine(g, icon.EquityData, Theme.ChartEquityLine, chart);
            DrawLine(g, icon.BalanceData, Theme.ChartBalanceLine, chart);

            TextRenderer.DrawText(g, icon.StrategyName, Font, new Rectangle(4, 2, tile.Width - 8, 18),
                                  Theme.ChartFore, TextFormatFlags.EndEllipsis);
            TextRenderer.DrawText(g, icon.NetBalance.ToString(), Font, new Rectangle(4, tile.Height - 19, tile.Width - 8, 18),
                                  Theme.ChartFore, TextFormatFlags.Right);
        }

        /// <summary>
        /// Scales the series into area. x spreads the points evenly from the left edge to the right
        /// edge, and y maps min to the bottom and max to the top. With data {0, 50, 100} in the
        /// tile chart (4, 20, 142×60), the middle point is x = 4 + 142/2 = 75 and y = 80 −
        /// 50·60/100 = 50. Fewer than two points draw nothing, since DrawLines needs at least two.
        /// </summary>
        private static void DrawLine(Graphics g, int[] data, Color color, Rectangle area)
        {
            if (data == null || data.Length < 2)
                return;

            int min = data.Min();
            // A flat series such as {5, 5} gives max 6, so the divisor is never zero and the line
            // sits on the bottom edge.
            int max = Math.Max(data.Max(), min + 1);
            var points = new PointF[data.Length];
            for (int i = 0; i < data.Length; i++)
                points[i] = new PointF(area.Left + (float) i * area.Width / (data.Length - 1),
                                       area.Bottom - (float) (data[i] - min) * area.Height / (max - min));
            using (var pen = new Pen(color))
                g.DrawLines(pen, points);
        }

        private void StrategyIcon_Click(object sender, EventArgs e)
        {
            presenter.OpenStrategyPath(((StrategyIconDto) ((Control) sender).Tag).StrategyPath);
        }

        private void LnkNewStrategy_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            presenter.CreateNewStrategy();
        }

        private void LnkOpenStrategy_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            presenter.OpenStrategy();
        }

        private void LnkStrategyRepo_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            presenter.GoStrategyRepo();
        }

        private void LnkBrowseFolder_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            presenter.BrowseStrategyFolderClicked();
        }

        private void LbxLastStrategies_MouseClick(object sender, MouseEventArgs e)
        {
            // IndexFromPoint gives -1 (NoMatches) for a click below the last item, and that click
            // is ignored.
            int index = lbxLastStrategies.IndexFromPoint(e.Location);
            if (index >= 0)
                presenter.OpenStrategyIndex(index);
        }

        private void CbxSaveAndRestoreLastSession_CheckedChanged(object sender, EventArgs e)
        {
            presenter.IsSaveAndRestoreLastSession_CheckedChanged(cbxSaveAndRestoreLastSession.Checked);
        }

        private void CbxOpenStartPageAtStartup_CheckedChanged(object sender, EventArgs e)
        {
            presenter.IsOpenStartPageAtStartup_CheckedChanged(cbxOpenStartPageAtStartup.Checked);
        }

        private void CbxCloseStartPageAtStrategyOpen_CheckedChanged(object sender, EventArgs e)
        {
            presenter.IsCloseStatPage_CheckedChanged(cbxCloseStartPageAtStrategyOpen.Checked);
        }

        private static LinkLabel NewLink(string text, int top, LinkLabelLinkClickedEventHandler handler)
        {
            var link = new LinkLabel
                {
                    AutoSize = true,
                    Location = new Point(16, top),
                    Text = text,
                    LinkBehavior = LinkBehavior.HoverUnderline
                };
            link.LinkClicked += handler;
            return link;
        }

        private static CheckBox NewCheckBox(string text, int top, EventHandler handler)
        {
            // Anchored to the bottom-left so the options keep their distance from the panel's
            // bottom edge when the page resizes.
            var checkBox = new CheckBox
                {
                    Anchor = AnchorStyles.Bottom | AnchorStyles.Left,
                    Location = new Point(16, top),
                    Size = new Size(200, 36),
                    Text = text
                };
            checkBox.CheckedChanged += handler;
            return checkBox;
        }

        /// <summary>
        /// Controls are added Fill first, then Top, then Left. Docking runs in reverse order of
        /// adding, so the left panel takes the full height, the header spans the rest of the top,
        /// and the icon panel fills what remains. The recent list is anchored top and bottom with
        /// IntegralHeight off, so it stretches to any height between the links and the check boxes.
        /// </summary>
        private void InitializeComponent()
        {
            toolTip = new ToolTip();
            pnlLeft = new Panel {Dock = DockStyle.Left, Size = new Size(230, 520), Name = "pnlLeft"};
            lnkNewStrategy = NewLink("New Strategy", 20, LnkNewStrategy_LinkClicked);
            lnkOpenStrategy = NewLink("Open Strategy", 44, LnkOpenStrategy_LinkClicked);
            lnkStrategyRepo = NewLink("Strategy Repository", 68, LnkStrategyRepo_LinkClicked);
            lblRecent = new Label {AutoSize = true, Location = new Point(16, 106), Text = "Recent Strategies"};
            lbxLastStrategies = new ListBox
                {
                    Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left,
                    BorderStyle = BorderStyle.None,
                    IntegralHeight = false,
                    Location = new Point(16, 128),
                    Size = new Size(200, 230),
                    Name = "lbxLastStrategies"
                };
            lbxLastStrategies.MouseClick += LbxLastStrategies_MouseClick;
            cbxSaveAndRestoreLastSession = NewCheckBox("Save and restore the last session", 366,
                                                       CbxSaveAndRestoreLastSession_CheckedChanged);
            cbxOpenStartPageAtStartup = NewCheckBox("Open the Start Page at startup", 402,
                                                    CbxOpenStartPageAtStartup_CheckedChanged);
            cbxCloseStartPageAtStrategyOpen = NewCheckBox("Close the Start Page when a strategy is opened", 438,
                                                          CbxCloseStartPageAtStrategyOpen_CheckedChanged);
            lblVersion = new Label
                {
                    Anchor = AnchorStyles.Bottom | AnchorStyles.Left,
                    AutoSize = true,
                    Location = new Point(16, 480)
                };
            pnlLeft.Controls.AddRange(new Control[]
                {
                    lnkNewStrategy, lnkOpenStrategy, lnkStrategyRepo, lblRecent, lbxLastStrategies,
                    cbxSaveAndRestoreLastSession, cbxOpenStartPageAtStartup, cbxCloseStartPageAtStrategyOpen, lblVersion
                });

            pnlHeader = new Panel {Dock = DockStyle.Top, Size = new Size(570, 26), Name = "pnlHeader"};
            lblStrategies = new Label {AutoSize = true, Location = new Point(8, 5), Text = "Strategies"};
            lnkBrowseFolder = NewLink("Browse...", 5, LnkBrowseFolder_LinkClicked);
            lnkBrowseFolder.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lnkBrowseFolder.Location = new Point(500, 5);
            pnlHeader.Controls.AddRange(new Control[] {lblStrategies, lnkBrowseFolder});

            pnlIcons = new FlowLayoutPanel {Dock = DockStyle.Fill, AutoScroll = true, Padding = new Padding(6), Name = "pnlIcons"};

            SuspendLayout();
            Controls.Add(pnlIcons);
            Controls.Add(pnlHeader);
            Controls.Add(pnlLeft);
            Name = "StartPage";
            Size = new Size(800, 520);
            ResumeLayout(false);
        }
    }
}
