/*
 * A WinForms user control that shows one trading connection as a card. The card has a colored "Now
 * trading"/"Not trading" strip across the top holding start/stop and close buttons, and below it
 * two text rows with a status icon and a position icon. Callers push state in through
 * InitializeControls, UpdateRecord, UpdateConnectionStatus and UpdateTradeStrip, which store
 * fields and invalidate. OnPaint then renders the strip, text, icons and border from those fields.
 * Back and fore colors follow isActive and hover, button colors follow isTrading, and button
 * clicks are only forwarded as the StartStopTradeClicked and CloseConnectionClicked events.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ForexStrategyBuilder.Infrastructure.TraderEnums;
using ForexStrategyBuilder.Infrastructure.TraderEntities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Presentation.Properties;
using ForexStrategyBuilder.Presentation.Utilis;
using ForexStrategyBuilder.RedLine;

namespace ForexStrategyBuilder.Presentation.Controls
{
    public class ConnectionRecordPanel : UserControl
    {
        /// <summary>
        /// Tolerance used by UpdateRecord to print a near-zero SL or TP as "0" and a lot size
        /// within it of 1.0 as "1 lot".
        /// </summary>
        private const double Eps = 1e-10;

        #region Variables

        /// <summary>
        /// OnPaint draws this with no null check, so UpdateConnectionStatus needs to have assigned
        /// an image before the first paint.
        /// </summary>
        private Image connectionStatusImage;
        /// <summary>
        /// Top and bottom text rows, drawn by OnPaint at y 38 and y 63; UpdateRecord rebuilds both
        /// on every call.
        /// </summary>
        private string lineA;
        private string lineB;
        private bool isActive;
        private bool isConnected;
        /// <summary>
        /// Set only by MouseEnterControl, which ignores an active panel; OnPaint uses it to pick
        /// the active border color.
        /// </summary>
        private bool isHovered;
        private bool showPositionImage;
        private bool isTrading;
        private ConnectionStatus connectionStatus;

        private Image positionImage;
        private Color tradingForeColor;
        private Color tradingBackColor;
        private Color notTradingForeColor;
        private Color notTradingBackColor;
        private Color panelBackColor;
        private Color panelForeColor;
        private Color panelBorderColor;
        private Color panelHoverColor;
        private Color panelActiveBackColor;
        private Color panelActiveForeColor;
        private Color panelActiveBorderColor;
        private int connectionId;

        private IContainer components = null;
        private Button btnStartStop;
        private CloseButton btnClose;

        /// <summary>
        /// These are the last values UpdatePosition applied; it compares new input against them and
        /// returns early when both match.
        /// </summary>
        private bool showPosition = true;
        private PosDirection positionDir = PosDirection.Long;

        #endregion Variables

        #region Public properties

        /// <summary>
        /// The DefaultValue strings repeat the hex colors the constructor assigns. These setters
        /// only store the color and neither restyle nor repaint, so a change shows on the next
        /// style application or paint.
        /// </summary>
        [Category("Appearance")]
        [Description("Trade status label color.")]
        [DefaultValue("#303030")]
        public Color TradingForeColor
        {
            get { return tradingForeColor; }
            set { tradingForeColor = value; }
        }

        [Category("Appearance")]
        [Description("Trade status label control.")]
        [DefaultValue("#C7E1BA")]
        public Color TradingBackColor
        {
            get { return tradingBackColor; }
            set { tradingBackColor = value; }
        }

        [Category("Appearance")]
        [Description("Trade status label control.")]
        [DefaultValue("#303030")]
        public Color NotTradingForeColor
        {
            get { return notTradingForeColor; }
            set { notTradingForeColor = value; }
        }

        [Category("Appearance")]
        [Description("Trade status label control.")]
        [DefaultValue("#F3D5BD")]
        public Color NotTradingBackColor
        {
            get { return notTradingBackColor; }
            set { notTradingBackColor = value; }
        }

        [Category("Appearance")]
        [Description("Back color of inactive control.")]
        [DefaultValue("#FFFFFF")]
        public Color PanelBackColor
        {
            get { return panelBackColor; }
            set { panelBackColor = value; }
        }

        [Category("Appearance")]
        [Description("Fore color of inactive control.")]
        [DefaultValue("#1E1E1E")]
        public Color PanelForeColor
        {
            get { return panelForeColor; }
            set { panelForeColor = value; }
        }

        [Category("Appearance")]
        [Description("Border color of inactive control.")]
        [DefaultValue("#DCDCDC")]
        public Color PanelBorderColor
        {
            get { return panelBorderColor; }
            set { panelBorderColor = value; }
        }

        [Category("Appearance")]
        [Description("Back color of inactive hovered control.")]
        [DefaultValue("#E5F3FB")]
        public Color PanelHoverColor
        {
            get { return panelHoverColor; }
            set { panelHoverColor = value; }
        }

        [Category("Appearance")]
        [Description("Back color of active control.")]
        [DefaultValue("#D1E8FF")]
        public Color PanelActiveBackColor
        {
            get { return panelActiveBackColor; }
            set { panelActiveBackColor = value; }
        }

        [Category("Appearance")]
        [Description("Fore color of active control.")]
        [DefaultValue("#000000")]
        public Color PanelActiveForeColor
        {
            get { return panelActiveForeColor; }
            set { panelActiveForeColor = value; }
        }

        [Category("Appearance")]
        [Description("Border color of active control.")]
        [DefaultValue("#4AA5E2")]
        public Color PanelActiveBorderColor
        {
            get { return panelActiveBorderColor; }
            set { panelActiveBorderColor = value; }
        }

        /// <summary>
        /// Gets or sets the connection ID associated with this record.
        /// </summary>
        public int ConnectionId
        {
            get { return connectionId; }
            set { connectionId = value; }
        }

        /// <summary>
        /// Gets or sets whether this panel represents the active connection.
        /// When true, applies active styling.
        /// </summary>
        public bool IsActive
        {
            get { return isActive; }
            // Restyles immediately; the active style wins over hover, and the active border is
            // drawn whether or not the pointer is over the panel.
            set
            {
                isActive = value;
                if (isActive)
                    ApplyActiveStyle();
                else
                    ApplyInactiveStyle();
                Invalidate();
            }
        }

        #endregion Public properties

        #region Constructor

        /// <summary>
        /// Initializes the instance of the class.
        /// </summary>
        public ConnectionRecordPanel()
        {
            // With UserPaint, Opaque and AllPaintingInWmPaint no background is erased before
            // OnPaint, which is acceptable because OnPaint covers the whole client area with its
            // bitmap.
            SetStyle(
                ControlStyles.UserPaint |
                ControlStyles.Opaque |
                ControlStyles.AllPaintingInWmPaint |
                ControlStyles.OptimizedDoubleBuffer,
                true);

            // The constructor below fills only the color fields, so BackColor keeps the value
            // InitializeComponent set until IsActive is assigned or the pointer leaves.
            InitializeComponent();

            panelBackColor = ColorTranslator.FromHtml("#FFFFFF");
            panelForeColor = ColorTranslator.FromHtml("#1E1E1E");
            panelBorderColor = ColorTranslator.FromHtml("#DCDCDC");
            panelHoverColor = ColorTranslator.FromHtml("#E5F3FB");
            panelActiveBackColor = ColorTranslator.FromHtml("#D1E8FF");
            panelActiveForeColor = ColorTranslator.FromHtml("#000000");
            panelActiveBorderColor = ColorTranslator.FromHtml("#4AA5E2");
            tradingForeColor = ColorTranslator.FromHtml("#303030");
            tradingBackColor = ColorTranslator.FromHtml("#C7E1BA");
            notTradingForeColor = ColorTranslator.FromHtml("#303030");
            notTradingBackColor = ColorTranslator.FromHtml("#F3D5BD");
        }

        #endregion Constructor

        #region Public functions

        /// <summary>
        /// Puts the panel into a disconnected, loading, not-trading state. UpdatePosition(false,
        /// None) differs from the initial (true, Long), so it runs and hides the position icon.
        /// UpdateRecord then writes "ID = 0  Not Connected", and UpdateTradeStrip disables
        /// start/stop while leaving close visible.
        /// </summary>
        public void InitializeControls()
        {
            UpdatePosition(false, PosDirection.None);
            UpdateConnectionStatus(ConnectionStatus.Loading);
            UpdateRecord(new ConnectionRecordDto { IsConnected = false });
            UpdateTradeStrip(false, trading: false);
        }

        /// <summary>
        /// Overwrites isConnected from the DTO, so it also affects state set by UpdateTradeStrip.
        /// Example with Ff "F5": a Long 0.5 position at 1.1025, SL 0, TP 1.105, profit 12.5 gives
        /// "Long 0.5 lots at 1.10250, SL 0, TP 1.10500, Profit 12.50".
        /// </summary>
        public void UpdateRecord(ConnectionRecordDto dto)
        {
            isConnected = dto.IsConnected;
            if (isConnected)
            {
                lineA = $"ID = {dto.ConnectionId}  {dto.Symbol} {dto.Period}  {dto.Bid.ToString(dto.Ff)} / {dto.Ask.ToString(dto.Ff)}  {dto.UpdatedAt.ToString("HH:mm:ss")}";

                var posSL = Math.Abs(dto.PositionSL) < Eps ? "0" : dto.PositionSL.ToString(dto.Ff);
                var posTP = Math.Abs(dto.PositionTP) < Eps ? "0" : dto.PositionTP.ToString(dto.Ff);
                // The lot count falls back to the default numeric ToString, so 0.5 prints as "0.5
                // lots" and 2 as "2 lots".
                var posLots = Math.Abs(dto.PositionLots - 1.0) < Eps ? "1 lot" : dto.PositionLots + " lots";
                lineB = dto.PositionDir != PosDirection.None
                    ? $"{dto.PositionDir} {posLots} at {dto.PositionPrice.ToString(dto.Ff)}, SL {posSL}, TP {posTP}, Profit {dto.PositionProfit.ToString("F2")}"
                    : "No position";
            }
            else
            {
                lineA = string.Format($"ID = {dto.ConnectionId}  Not Connected");
                lineB = string.Empty;
            }

            // The connected flag is passed as the show flag, so a connected panel shows an icon
            // even with no position: PosDirection.None maps to pos_square.
            UpdatePosition(dto.IsConnected, dto.PositionDir);
            Invalidate();
        }

        /// <summary>
        /// Updates the visual status indicator for this connection panel.
        /// </summary>
        /// <param name="status">Current connection state</param>
        public void UpdateConnectionStatus(ConnectionStatus status)
        {
            // The image is swapped only when the status changes, but the panel is invalidated on
            // every call; any status not listed falls back to the same error image as
            // NotConnected.
            if (status != connectionStatus)
            {
                switch (status)
                {
                    case ConnectionStatus.NotConnected:
                        connectionStatusImage = Resources.journal_error;
                        break;
                    case ConnectionStatus.Loading:
                        connectionStatusImage = Resources.connection_0;
                        break;
                    case ConnectionStatus.Connected:
                        connectionStatusImage = Resources.connection_1;
                        break;
                    case ConnectionStatus.ConnectionFailed:
                        connectionStatusImage = Resources.connection_2;
                        break;
                    case ConnectionStatus.Disconnection:
                        connectionStatusImage = Resources.connection_3;
                        break;
                    case ConnectionStatus.Subscribed:
                        connectionStatusImage = Resources.connection_4;
                        break;
                    default:
                        connectionStatusImage = Resources.journal_error;
                        break;
                }
            }

            connectionStatus = status;
            Invalidate();
        }

        /// <summary>
        /// Also overwrites isConnected. While trading, the close button is both disabled and
        /// hidden. Button colors are set here directly because the color setters and style methods
        /// are not rerun.
        /// </summary>
        public void UpdateTradeStrip(bool connected, bool trading)
        {
            isTrading = trading;
            isConnected = connected;
            btnStartStop.Enabled = connected;
            btnClose.Enabled = !trading; // cannot close a connection while it is trading.
            btnClose.Visible = !trading;
            btnStartStop.BackColor = this.isTrading ? TradingBackColor : NotTradingBackColor;
            btnClose.BackColor = this.isTrading ? TradingBackColor : NotTradingBackColor;
            if (trading)
            {
                btnStartStop.Image = Resources.stop;
                btnStartStop.Text = "Stop";                
            }
            else
            {
                btnStartStop.Image = Resources.arrow_run;
                btnStartStop.Text = "Start";
            }
            Invalidate();
        }

        #endregion Public functions

        #region EventHandlers

        /// <summary>
        /// Raised when the user clicks the start/stop trading button.
        /// </summary>
        public event EventHandler<EventArgs> StartStopTradeClicked;
        
        /// <summary>
        /// Raised when the user requests to close this connection panel.
        /// </summary>
        public event EventHandler<EventArgs> CloseConnectionClicked;

        #endregion EventHandlers

        #region Methods

        /// <summary>
        /// Updates the position status indicator when visibility or direction changes.
        /// </summary>
        /// <param name="show">Whether a position is currently open</param>
        /// <param name="posDir">Direction of the position (buy/sell)</param>
        private void UpdatePosition(bool show, PosDirection posDir)
        {
            // Any direction other than Short or Long, None included, maps to pos_square.
            if (show == showPosition && posDir == positionDir) return;

            showPosition = show;
            positionDir = posDir;
            var pic = posDir == PosDirection.Short
                ? Resources.pos_sell
                : posDir == PosDirection.Long
                    ? Resources.pos_buy
                    : Resources.pos_square;

            showPositionImage = show;
            positionImage = pic;
        }

        #endregion Methods

        #region Eventhandlers

        /// <summary>
        /// The event is raised first, and the colors are then reread from isTrading. That field
        /// changes only in UpdateTradeStrip, so the recolor reflects a new state only if a handler
        /// calls it synchronously.
        /// </summary>
        private void btnStartStop_Click(object sender, EventArgs e)
        {
            OnStartStopTradeClicked(this, e);
            btnStartStop.BackColor = this.isTrading ? TradingBackColor : NotTradingBackColor;
            btnClose.BackColor = this.isTrading ? TradingBackColor : NotTradingBackColor;
        }

        /// <summary>
        /// The control's own Click is raised before CloseConnectionClicked, so Click subscribers
        /// run before the close handler.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            OnClick(e);
            OnCloseConnectionClicked();
        }

        private void OnStartStopTradeClicked(object sender, EventArgs e)
        {
            // Copying the delegate to a local keeps the null check and the call consistent if a
            // subscriber detaches in between.
            var handler = StartStopTradeClicked;
            if (handler != null) handler(sender, e);
        }

        protected virtual void OnCloseConnectionClicked()
        {
            var handler = CloseConnectionClicked;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Composes the whole card into an off-screen bitmap. The layout is a full-width strip 30
        /// px high, text rows at x 28, and 16×16 icons at x 6 one pixel above each text row. A zero
        /// width or height returns early because a Bitmap cannot be created with a zero dimension.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            var size = ClientSize;
            if (size.Width == 0 || size.Height == 0)
                return;

            var bitmap = new Bitmap(ClientSize.Width, ClientSize.Height);
            var g = Graphics.FromImage(bitmap);
            g.Clear(BackColor);
            var brush = new SolidBrush(ForeColor);
            var tradingBrush = isTrading
                    ? new SolidBrush(TradingBackColor)
                    : new SolidBrush(NotTradingBackColor);
            var tradingTextBrush = isTrading
                    ? new SolidBrush(TradingForeColor)
                    : new SolidBrush(NotTradingForeColor);

            g.DrawString(lineA, Font, brush, 28, 38);
            g.DrawString(lineB, Font, brush, 28, 63);
            var tradingStatusRect = new Rectangle(0, 0, Width, 30);
            var sf = new StringFormat
            {
                Alignment = StringAlignment.Center,
                LineAlignment = StringAlignment.Center,
            };
            var status = isTrading ? "Now trading" : "Not trading";
            g.FillRectangle(tradingBrush, tradingStatusRect);
            g.DrawString(status, Font, tradingTextBrush, tradingStatusRect, sf);
            g.DrawImage(connectionStatusImage, 6, 37, 16, 16);

            if (showPositionImage)
                g.DrawImage(positionImage, 6, 62, 16, 16);

            // Hovering an inactive panel borrows the active border color, while its background
            // uses PanelHoverColor.
            var borderColor = isActive || isHovered
                ? PanelActiveBorderColor
                : PanelBorderColor;

            ControlPaint.DrawBorder(g, ClientRectangle, borderColor, ButtonBorderStyle.Solid);
            brush.Dispose();
            tradingBrush.Dispose();
            tradingTextBrush.Dispose();
            sf.Dispose();
            g.Dispose();
            // The bitmap is disposed right after this call, so DrawOnPaint has to finish using it
            // before returning.
            ForexStrategyBuilder.Presentation.Utilis.DibSection.DrawOnPaint(e.Graphics, bitmap, Width, Height);
            bitmap.Dispose();
        }

        /// <summary>
        /// The strip and border depend on Width and ClientRectangle, so a resize needs a full
        /// repaint.
        /// </summary>
        private void ConnectionRecordPanel_Resize(object sender, EventArgs e)
        {
            Invalidate();
        }

        private void ConnectionRecordPanel_MouseEnter(object sender, EventArgs e)
        {
            MouseEnterControl();
        }

        private void ConnectionRecordPanel_MouseLeave(object sender, EventArgs e)
        {
            MouseLeaveControl();
        }

        /// <summary>
        /// Moving the pointer from the panel onto a child button raises MouseLeave on the panel.
        /// Forwarding each button's enter and leave keeps the hover style while the pointer is over
        /// the buttons.
        /// </summary>
        private void btnStartStop_MouseEnter(object sender, EventArgs e)
        {
            MouseEnterControl();
        }

        private void btnStartStop_MouseLeave(object sender, EventArgs e)
        {
            MouseLeaveControl();
        }

        private void btnClose_MouseEnter(object sender, EventArgs e)
        {
            MouseEnterControl();
        }

        private void btnClose_MouseLeave(object sender, EventArgs e)
        {
            MouseLeaveControl();
        }

        /// <summary>
        /// An active panel ignores hover and keeps its active colors.
        /// </summary>
        private void MouseEnterControl()
        {
            if (isActive) return;

            isHovered = true;
            ApplyHoverStyle();
            Invalidate();
        }

        /// <summary>
        /// Clears hover and restores whichever base style matches isActive.
        /// </summary>
        private void MouseLeaveControl()
        {
            isHovered = false;
            if (isActive)
                ApplyActiveStyle();
            else
                ApplyInactiveStyle();

            Invalidate();
        }

        /// <summary>
        /// Applies inactive styling: panel colors and trade state button colors
        /// </summary>
        private void ApplyInactiveStyle()
        {
            // Only this style and the hover style set the panel ForeColor to PanelForeColor; only
            // this one also sets the close button's ForeColor.
            BackColor = PanelBackColor;
            ForeColor = PanelForeColor;
            btnClose.ForeColor = PanelForeColor;
            btnClose.BackColor = isTrading ? TradingBackColor : NotTradingBackColor;
            btnStartStop.BackColor = isTrading ? TradingBackColor : NotTradingBackColor;
        }

        /// <summary>
        /// Applies active styling: active colors and trade state button colors
        /// </summary>
        private void ApplyActiveStyle()
        {
            BackColor = PanelActiveBackColor;
            ForeColor = PanelActiveForeColor;
            btnClose.BackColor = isTrading ? TradingBackColor : NotTradingBackColor;
            btnStartStop.BackColor = isTrading ? TradingBackColor : NotTradingBackColor;
        }

        /// <summary>
        /// Applies hover styling: hover background and trade state button colors
        /// </summary>
        private void ApplyHoverStyle()
        {
            BackColor = PanelHoverColor;
            ForeColor = PanelForeColor;
            btnClose.BackColor = isTrading ? TradingBackColor : NotTradingBackColor;
            btnStartStop.BackColor = isTrading ? TradingBackColor : NotTradingBackColor;
        }

        #endregion Eventhandlers

        #region Component Designer generated code

        /// <summary>
        /// components is never assigned anything but null, so only base disposal runs; the buttons
        /// are disposed through the Controls collection.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Both buttons fit inside the 30 px trade strip at y 3, 24 px high. The close button is
        /// anchored top-right so it follows the right edge as the panel resizes. The panel's own
        /// mouse and resize handlers are hooked up here.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(ConnectionRecordPanel));
            btnStartStop = new Button();
            btnClose = new CloseButton();
            SuspendLayout();
            //
            // btnStartStop
            //
            btnStartStop.FlatAppearance.BorderSize = 0;
            btnStartStop.FlatStyle = FlatStyle.Flat;
            btnStartStop.Image = Resources.arrow_run;
            btnStartStop.ImageAlign = ContentAlignment.MiddleLeft;
            btnStartStop.Location = new Point(3, 3);
            btnStartStop.Name = "btnStartStop";
            btnStartStop.Size = new Size(77, 24);
            btnStartStop.TabIndex = 7;
            btnStartStop.Text = "Start";
            btnStartStop.UseVisualStyleBackColor = true;
            btnStartStop.Click += btnStartStop_Click;
            btnStartStop.MouseEnter += btnStartStop_MouseEnter;
            btnStartStop.MouseLeave += btnStartStop_MouseLeave;
            //
            // btnClose
            //
            btnClose.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnClose.FlatAppearance.BorderSize = 0;
            btnClose.FlatStyle = FlatStyle.Flat;
            btnClose.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 204);
            btnClose.Image = (Image)resources.GetObject("btnClose.Image");
            btnClose.Location = new Point(362, 3);
            btnClose.Name = "btnClose";
            btnClose.Size = new Size(24, 24);
            btnClose.TabIndex = 10;
            btnClose.UseVisualStyleBackColor = false;
            btnClose.Click += btnClose_Click;
            btnClose.MouseEnter += btnClose_MouseEnter;
            btnClose.MouseLeave += btnClose_MouseLeave;
            //
            // ConnectionRecordPanel
            //
            AutoScaleMode = AutoScaleMode.Inherit;
            BackColor = Color.FromArgb(212, 232, 196);
            Controls.Add(btnClose);
            Controls.Add(btnStartStop);
            Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 204);
            Name = "ConnectionRecordPanel";
            Size = new Size(389, 88);
            MouseEnter += ConnectionRecordPanel_MouseEnter;
            MouseLeave += ConnectionRecordPanel_MouseLeave;
            Resize += ConnectionRecordPanel_Resize;
            ResumeLayout(false);
        }

        #endregion Component Designer generated code
    }
}
