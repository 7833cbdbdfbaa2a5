/*
 * A reusable WinForms panel that paints its own border, a coloured header with a centred title and
 * an optional footer, and hosts a content panel plus close, reset, accept and cancel buttons. The
 * constructor builds the child controls, applies default colours and sizes, then adjusts the
 * header and footer heights through DpiHelper. Each resize lays out the header, content and footer
 * in turn and then repaints. Painting is drawn into an off-screen bitmap that is copied to the
 * screen. Button clicks are re-raised as the four public events, and subclasses can override the
 * three layout methods.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ForexStrategyBuilder.Presentation.Utilis;

namespace ForexStrategyBuilder.Presentation.Controls
{
    public class DialogPanel : UserControl
    {
        private string headerText;

        private IContainer components;
        protected Panel contentPanel;
        protected Button btnClose;
        protected Button btnReset;
        protected ToolTip toolTip;
        protected ControlButton btnAccept;
        protected ControlButton btnCancel;

        public DialogPanel()
        {
            // With UserPaint, Opaque and AllPaintingInWmPaint set, the background is not erased
            // before painting, so OnPaint must fill every pixel itself.
            SetStyle(ControlStyles.UserPaint | ControlStyles.Opaque |
                     ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);

            InitializeComponent();
            // This must follow InitializeComponent because it sets colours on btnClose and
            // btnReset and writes tooltips into toolTip, all created there; it also replaces the
            // BackColor set by the designer code.
            SetDefaultSettings();

            // The heights are adjusted only after SetDefaultSettings assigns 25 and 28, so the
            // defaults would otherwise overwrite the adjusted values.
            HeaderHeight = DpiHelper.FixHeight(HeaderHeight);
            FooterHeight = DpiHelper.FixHeight(FooterHeight);
        }

        #region Properties

        public string HeaderText
        {
            get { return headerText; }
            // The title is drawn in OnPaint rather than by a label, so a new value needs
            // Invalidate to appear.
            set
            {
                headerText = value;
                Invalidate();
            }
        }

        public Color BorderColor { get; set; }
        public int BorderWidth { get; set; }

        public int VerticalPadding { get; set; }

        public int HorizontalPadding { get; set; }

        // Header values
        public int HeaderHeight { get; set; }
        public Color HeaderBackColor { get; set; }
        public Color HeaderForeColor { get; set; }

        // Footer values
        public Color FooterBackColor { get; set; }
        public int FooterHeight { get; set; }

        public int ControlButtonWidth { get; set; }
        /// <summary>
        /// Write-only: the text is stored in toolTip against the button and cannot be read back
        /// here.
        /// </summary>
        public string ButtonCloseToolTip { set { toolTip.SetToolTip(btnClose, value); }}
        public string ButtonResetToolTip { set { toolTip.SetToolTip(btnReset, value); }}

        #endregion

        #region Events
        public event EventHandler<EventArgs> AcceptClicked;
        public event EventHandler<EventArgs> CloseClicked;
        public event EventHandler<EventArgs> CancelClicked;
        public event EventHandler<EventArgs> ResetClicked;
        #endregion

        private void SetDefaultSettings()
        {
            BackColor = ColorTranslator.FromHtml("#EAEAEB");
            ForeColor = ColorTranslator.FromHtml("#000000");
            BorderColor = ColorTranslator.FromHtml("#BBBBBB");
            HeaderBackColor = ColorTranslator.FromHtml("#CFE7FF");
            HeaderForeColor = ColorTranslator.FromHtml("#1580E8");
            FooterBackColor = ColorTranslator.FromHtml("#999999");
            BorderWidth = 1;
            HeaderHeight = 25;
            FooterHeight = 28;
            ControlButtonWidth = 90;
            VerticalPadding = 5;
            HorizontalPadding = 3;

            // The buttons copy the header and footer colours only at this point; later changes to
            // HeaderBackColor or FooterBackColor do not reach them.
            btnClose.BackColor = HeaderBackColor;
            btnReset.BackColor = FooterBackColor;

            HeaderText = "Dialog Panel";
            ButtonCloseToolTip = "Accept changes.";
            ButtonResetToolTip = "Reset all parameters to their default values.";
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            // A bitmap cannot have a zero dimension, so painting is skipped while the control is
            // collapsed.
            if (ClientSize.Width != 0 && ClientSize.Height != 0)
            {
                var bitmap = new Bitmap(ClientSize.Width, ClientSize.Height);
                Graphics g = Graphics.FromImage(bitmap);

                g.Clear(BackColor);

                // Draw a border
                ControlPaint.DrawBorder(
                    g, ClientRectangle,
                    BorderColor, BorderWidth, ButtonBorderStyle.Solid,
                    BorderColor, BorderWidth, ButtonBorderStyle.Solid,
                    BorderColor, BorderWidth, ButtonBorderStyle.Solid,
                    BorderColor, BorderWidth, ButtonBorderStyle.Solid);

                // Draw a header
                var drawRectangle = new Rectangle(BorderWidth, BorderWidth, ClientSize.Width - 2 * BorderWidth, HeaderHeight);
                // The header sits inside the border; with width 321 and BorderWidth 1 it spans x 1
                // to 319 and is HeaderHeight tall.
                using (Brush header2Brush = new SolidBrush(HeaderBackColor))
                    g.FillRectangle(header2Brush, drawRectangle);

                // Draw a footer
                if (FooterHeight > 0)
                    using (Brush footerBrush = new SolidBrush(FooterBackColor))
                        g.FillRectangle(
                            footerBrush,
                            BorderWidth, ClientSize.Height - BorderWidth - FooterHeight,
                            ClientSize.Width - 2 * BorderWidth, FooterHeight);

                // Write the header text
                var stringFormat = new StringFormat
                    {
                        Alignment = StringAlignment.Center,
                        LineAlignment = StringAlignment.Center,
                    };
                g.DrawString(HeaderText, Font, new SolidBrush(HeaderForeColor), drawRectangle, stringFormat);

                // The finished bitmap is handed to DibSection.DrawOnPaint in one call, which is
                // how the Opaque style avoids flicker.
                DibSection.DrawOnPaint(e.Graphics, bitmap, ClientSize.Width, ClientSize.Height);
                g.Dispose();
                bitmap.Dispose();
            }
        }

        /// <summary>
        /// Header and footer layout come before repainting, and ContentResize reads HeaderHeight
        /// and FooterHeight to fill the space between them.
        /// </summary>
        void DialogPanel_Resize(object sender, EventArgs e)
        {
            HeaderResize();
            ContentResize();
            FooterResize();

            Invalidate();
        }

        protected virtual void HeaderResize()
        {
            // The close button is a square of header height at the top right; with width 321,
            // border 1 and height 25 it lands at (295, 1).
            btnClose.Size = new Size(HeaderHeight, HeaderHeight);
            btnClose.Location = new Point(ClientSize.Width - BorderWidth - btnClose.Width, BorderWidth);
        }

        protected virtual void FooterResize()
        {
            if (FooterHeight > 0)
            {
                // Footer buttons are five pixels shorter than the footer and start three pixels
                // below its top; with height 519, border 1 and footer 28 they run from y 493 to
                // 516.
                btnAccept.Size = new Size(ControlButtonWidth, FooterHeight - 5);
                btnCancel.Size = new Size(ControlButtonWidth, FooterHeight - 5);
                btnReset.Size = new Size(FooterHeight - 5, FooterHeight - 5);

                // Cancel is right-aligned and Accept is placed one padding to its left; with width
                // 321, button width 90 and padding 3, Cancel is at x 227 and Accept at x 134.
                btnCancel.Location = new Point(ClientSize.Width - BorderWidth - ControlButtonWidth - HorizontalPadding, ClientSize.Height - BorderWidth - FooterHeight + 3);
                btnAccept.Location = new Point(btnCancel.Left - HorizontalPadding - ControlButtonWidth, ClientSize.Height - BorderWidth - FooterHeight + 3);
                btnReset.Location = new Point(BorderWidth + HorizontalPadding, ClientSize.Height - BorderWidth - FooterHeight + 3);
            }
            else
            {
                // A zero footer height also leaves no space for the footer in OnPaint and
                // ContentResize.
                btnAccept.Visible = false;
                btnCancel.Visible = false;
                btnReset.Visible = false;

                btnAccept.Enabled = false;
                btnCancel.Enabled = false;
                btnReset.Enabled = false;
            }
        }

        protected virtual void ContentResize()
        {
            // The content fills the gap between header and footer inside the padding; with size
            // 321x519, header 25, footer 28, border 1 and paddings 3 and 5 it sits at (4, 31) with
            // size 313x454.
            contentPanel.Location = new Point(BorderWidth + HorizontalPadding, HeaderHeight + BorderWidth + VerticalPadding);
            contentPanel.Size = new Size(
                ClientSize.Width - 2 * BorderWidth - 2 * HorizontalPadding,
                ClientSize.Height - HeaderHeight - 2 * BorderWidth - FooterHeight - 2 * VerticalPadding);
        }

        #region Event handlers

        private void btnClose_Click(object sender, EventArgs e)
        {
            OnCloseClicked();
        }

        private void btnAccept_Click(object sender, EventArgs e)
        {
            OnAcceptClicked();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            OnCancelClicked();
        }

        private void btnReset_Click(object sender, EventArgs e)
        {
            OnResetClicked();
        }

        private void OnCloseClicked()
        {
            // Copying the delegate first keeps the null check and the call on the same instance
            // even if a handler is removed in between.
            EventHandler<EventArgs> handler = CloseClicked;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        private void OnAcceptClicked()
        {
            EventHandler<EventArgs> handler = AcceptClicked;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        private void OnCancelClicked()
        {
            EventHandler<EventArgs> handler = CancelClicked;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        private void OnResetClicked()
        {
            EventHandler<EventArgs> handler = ResetClicked;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        #endregion

        #region Disposing

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Tooltips are cleared and the tooltip disposed only when disposing managed
                // resources.
                toolTip.RemoveAll();
                toolTip.Dispose();
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// The positions and sizes set here are starting values only, because DialogPanel_Resize
        /// recomputes them on every resize; that handler is attached after Size is set.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            toolTip = new ToolTip(components);
            btnReset = new Button();
            btnClose = new Button();
            btnCancel = new ControlButton();
            btnAccept = new ControlButton();
            contentPanel = new Panel();
            SuspendLayout();

            // btnReset
            btnReset.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            btnReset.FlatAppearance.BorderSize = 0;
            btnReset.FlatStyle = FlatStyle.Flat;
            btnReset.Image = Properties.Resources.reload;
            btnReset.Location = new Point(3, 491);
            btnReset.Name = "btnReset";
            btnReset.Size = new Size(25, 25);
            btnReset.TabIndex = 1002;
            btnReset.UseVisualStyleBackColor = true;
            btnReset.Click += btnReset_Click;

            // btnClose
            btnClose.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnClose.FlatAppearance.BorderSize = 0;
            btnClose.FlatStyle = FlatStyle.Flat;
            btnClose.Image = Properties.Resources.left_triangle;
            btnClose.Location = new Point(292, 3);
            btnClose.Name = "btnClose";
            btnClose.Size = new Size(26, 25);
            btnClose.TabIndex = 1;
            btnClose.UseVisualStyleBackColor = true;
            btnClose.Click += btnClose_Click;

            // btnCancel
            btnCancel.BackColor = Color.FromArgb(0, 188, 242);
            btnCancel.FlatAppearance.BorderSize = 0;
            btnCancel.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 24, 143);
            btnCancel.FlatAppearance.MouseOverBackColor = Color.FromArgb(30, 117, 187);
            btnCancel.FlatStyle = FlatStyle.Flat;
            btnCancel.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 204);
            btnCancel.ForeColor = Color.FromArgb(255, 255, 255);
            btnCancel.Location = new Point(227, 491);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(90, 25);
            btnCancel.TabIndex = 1001;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += btnCancel_Click;

            // btnAccept
            btnAccept.BackColor = Color.FromArgb(0, 188, 242);
            btnAccept.FlatAppearance.BorderSize = 0;
            btnAccept.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 24, 143);
            btnAccept.FlatAppearance.MouseOverBackColor = Color.FromArgb(30, 117, 187);
            btnAccept.FlatStyle = FlatStyle.Flat;
            btnAccept.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 204);
            btnAccept.ForeColor = Color.FromArgb(255, 255, 255);
            btnAccept.Location = new Point(131, 491);
            btnAccept.Name = "btnAccept";
            btnAccept.Size = new Size(90, 25);
            btnAccept.TabIndex = 1000;
            btnAccept.Text = "Ok";
            btnAccept.UseVisualStyleBackColor = true;
            btnAccept.Click += btnAccept_Click;

            // contentPanel
            contentPanel.BackColor = SystemColors.Control;
            contentPanel.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 204);
            contentPanel.Location = new Point(3, 34);
            contentPanel.Name = "contentPanel";
            contentPanel.Size = new Size(314, 451);
            contentPanel.TabIndex = 0;

            // DialogPanel
            AutoScaleMode = AutoScaleMode.Inherit;
            BackColor = SystemColors.ControlDark;
            Controls.Add(btnCancel);
            Controls.Add(btnAccept);
            Controls.Add(btnReset);
            Controls.Add(btnClose);
            Controls.Add(contentPanel);
            Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 204);
            Name = "DialogPanel";
            Size = new Size(321, 519);
            Resize += DialogPanel_Resize;
            ResumeLayout(false);
        }

        #endregion
    }
}
