/*
 * Shows a one-line message strip with an icon, a bold title, message text, an optional navigation
 * button or link, and a close button, and turns clicks on them into events for the host. The host
 * sets the title, text, warning type and tags, then listens to MessageCloseClick, NavButtonClicked
 * and NavLinkClicked, which carry the stored tag strings back out. Layout is done by
 * CalculatePositions, which runs on every resize and right-aligns the close button with the
 * navigation controls just to its left. Painting fills the client area with BackColor and a
 * one-pixel BorderColor frame in an off-screen bitmap, then copies that bitmap to the screen.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Events;
using ForexStrategyBuilder.Presentation.Properties;
using ForexStrategyBuilder.Presentation.Utilis;

namespace ForexStrategyBuilder.Presentation.Controls
{
    public sealed class WarningBar : UserControl
    {
        private WarningType warningType;
        private Color borderColor;

        /// <summary>
        /// Tag strings handed back in TagEventArgs when the link or button is clicked; only code
        /// inside the assembly can set them.
        /// </summary>
        private string navLinkTag;
        private string navButtonTag;
        private string navButtonSubTag;
        public event EventHandler<EventArgs> MessageCloseClick;
        public event EventHandler<TagEventArgs> NavButtonClicked;
        public event EventHandler<TagEventArgs> NavLinkClicked;

        private IContainer components;
        private CloseButton btnCloseWarning;
        private Label lblWarningTitle;
        private PictureBox pictureBox;
        private Label lblWarningText;
        private ControlButton btnNavigate;
        private LinkLabel linkNavigate;

        public WarningBar()
        {
            // Opaque and AllPaintingInWmPaint stop the system from erasing the background, so
            // OnPaint must cover the whole client area itself, which it does through the bitmap.
            SetStyle(ControlStyles.UserPaint | ControlStyles.Opaque | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
            InitializeComponent();
            BorderColor = ColorTranslator.FromHtml("#D7D889");
            BackColor = ColorTranslator.FromHtml("#FCF7B6");
            WarningType = WarningType.Information;
        }

        #region Properties

        [Description("Border color of inactive control.")]
        [Category("Appearance")]
        [DefaultValue("#D7D889")]
        public Color BorderColor
        {
            get { return borderColor; }
            set { borderColor = value; }
        }

        public string MessageTitle
        {
            get { return lblWarningTitle.Text; }
            set { lblWarningTitle.Text = value; }
        }

        public string MessageText
        {
            get { return lblWarningText.Text; }
            set { lblWarningText.Text = value; }
        }

        public string NavLinkText
        {
            get { return linkNavigate.Text; }
            set
            {
                // A null or empty text hides the link, so a host shows it simply by giving it
                // text.
                linkNavigate.Visible = !string.IsNullOrEmpty(value);
                linkNavigate.Text = value;
            }
        }

        public string NavButtonText
        {
            get { return btnNavigate.Text; }
            set
            {
                // As with the link, null or empty text hides the button.
                btnNavigate.Visible = !string.IsNullOrEmpty(value);
                btnNavigate.Text = value;
            }
        }

        public WarningType WarningType
        {
            get { return warningType; }
            set
            {
                // Returning on an unchanged value skips reloading the icon image.
                if (warningType == value) return;

                warningType = value;
                // Only Error and Information swap the icon; any other value is stored but leaves
                // the current image in place.
                switch (value)
                {
                    case WarningType.Error:
                        pictureBox.Image = Resources.warning_message_error;
                        break;
                    case WarningType.Information:
                        pictureBox.Image = Resources.warning_message_info;
                        break;
                }
            }
        }

        public string NavLinkTag
        {
            get { return navLinkTag; }
            internal set { navLinkTag = value; }
        }

        public string NavButtonTag
        {
            get { return navButtonTag; }
            internal set { navButtonTag = value; }
        }

        public string NavButtonSubTag
        {
            get { return navButtonSubTag; }
            internal set { navButtonSubTag = value; }
        }

        #endregion Properties

        #region Events handling

        private void OnMessageCloseClick()
        {
            // Copying the delegate to a local means a handler removed on another thread between
            // the null check and the call cannot cause a null reference.
            EventHandler<EventArgs> clickHandler = MessageCloseClick;
            if (clickHandler != null) clickHandler(this, EventArgs.Empty);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            CalculatePositions();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // A minimized or collapsed control has a zero dimension, and a Bitmap cannot be
            // created with one, so painting is skipped.
            if (ClientSize.Width == 0 || ClientSize.Height == 0) return;

            // Draw in the background image.
            using (var backgrImage = new Bitmap(ClientSize.Width, ClientSize.Height))
            {
                using (Graphics graph = Graphics.FromImage(backgrImage))
                {
                    graph.Clear(BackColor);
                    ControlPaint.DrawBorder(graph, ClientRectangle, BorderColor, ButtonBorderStyle.Solid);
                }

                DibSection.DrawOnPaint(e.Graphics, backgrImage, Width, Height);
            }
        }

        private void btnCloseWarning_Click(object sender, EventArgs e)
        {
            OnMessageCloseClick();
        }

        private void btnNavigate_Click(object sender, EventArgs e)
        {
            // The button passes both the tag and the sub-tag, while the link below passes only its
            // tag.
            var args = new TagEventArgs(NavButtonTag) {SubTag = NavButtonSubTag};
            OnNavButtonClicked(args);
        }

        private void linkNavigate_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            OnNavLinkClicked(new TagEventArgs(NavLinkTag));
        }

        private void OnNavButtonClicked(TagEventArgs tagEventArgs)
        {
            EventHandler<TagEventArgs> handler = NavButtonClicked;
            if (handler != null) handler(this, tagEventArgs);
        }

        private void OnNavLinkClicked(TagEventArgs tagEventArgs)
        {
            EventHandler<TagEventArgs> handler = NavLinkClicked;
            if (handler != null) handler(this, tagEventArgs);
        }
        #endregion Events handling

        public void CalculatePositions()
        {
            // The text is placed 10 px right of the title's current right edge, so after changing
            // MessageTitle the host must call this method, or resize the control, for the text to
            // move.
            lblWarningText.Location = new Point(lblWarningTitle.Right + 10, lblWarningTitle.Top);

            // At the designer width of 614, the 24-wide close button lands at x 584, the 120-wide
            // button at 584 - 120 - 6 = 458, and the 60-wide link at 584 - 60 - 6 = 518; button
            // and link share the slot left of the close button.
            btnCloseWarning.Location = new Point(Width - btnCloseWarning.Width - 6, 4);
            btnNavigate.Location = new Point(btnCloseWarning.Left - btnNavigate.Width - 6, 4);
            linkNavigate.Location = new Point(btnCloseWarning.Left - linkNavigate.Width - 6, 7);

            // Forces a repaint so the border frame matches the new size.
            Invalidate();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Locations set here are only starting values; CalculatePositions overwrites the positions
        /// of the text, close button, navigate button and link.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(WarningBar));
            lblWarningTitle = new Label();
            pictureBox = new PictureBox();
            lblWarningText = new Label();
            btnNavigate = new ControlButton();
            linkNavigate = new LinkLabel();
            btnCloseWarning = new CloseButton();
            ((ISupportInitialize) pictureBox).BeginInit();
            SuspendLayout();
            //
            // lblWarningTitle
            //
            lblWarningTitle.AutoSize = true;
            lblWarningTitle.Font = new Font("Segoe UI", 9F, FontStyle.Bold, GraphicsUnit.Point, 204);
            lblWarningTitle.ForeColor = Color.FromArgb(68, 68, 68);
            lblWarningTitle.Location = new Point(39, 8);
            lblWarningTitle.Name = "lblWarningTitle";
            lblWarningTitle.Size = new Size(105, 15);
            lblWarningTitle.TabIndex = 4;
            lblWarningTitle.Text = "Warning Message";
            //
            // pictureBox
            //
            pictureBox.Image = Resources.warning_message_info;
            pictureBox.Location = new Point(6, 4);
            pictureBox.Name = "pictureBox";
            pictureBox.Size = new Size(22, 22);
            pictureBox.TabIndex = 3;
            pictureBox.TabStop = false;
            //
            // lblWarningText
            //
            lblWarningText.AutoSize = true;
            lblWarningText.Location = new Point(150, 7);
            lblWarningText.Name = "lblWarningText";
            lblWarningText.Size = new Size(144, 15);
            lblWarningText.TabIndex = 6;
            lblWarningText.Text = "This is a warning message";
            //
            // btnNavigate
            //
            btnNavigate.Location = new Point(395, 4);
            btnNavigate.Name = "btnNavigate";
            btnNavigate.Size = new Size(120, 24);
            btnNavigate.TabIndex = 7;
            btnNavigate.Text = "Go to Page";
            btnNavigate.UseVisualStyleBackColor = false;
            btnNavigate.Click += btnNavigate_Click;
            //
            // linkNavigate
            //
            linkNavigate.AutoSize = true;
            linkNavigate.Location = new Point(521, 7);
            linkNavigate.Name = "linkNavigate";
            linkNavigate.Size = new Size(60, 15);
            linkNavigate.TabIndex = 8;
            linkNavigate.TabStop = true;
            linkNavigate.Text = "Go to URL";
            linkNavigate.LinkClicked += linkNavigate_LinkClicked;
            //
            // btnCloseWarning
            //
            btnCloseWarning.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnCloseWarning.FlatAppearance.BorderSize = 0;
            btnCloseWarning.FlatStyle = FlatStyle.Flat;
            btnCloseWarning.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 204);
            btnCloseWarning.Image = (Image) resources.GetObject("btnCloseWarning.Image");
            btnCloseWarning.Location = new Point(587, 2);
            btnCloseWarning.Name = "btnCloseWarning";
            btnCloseWarning.Size = new Size(24, 24);
            btnCloseWarning.TabIndex = 5;
            btnCloseWarning.UseVisualStyleBackColor = true;
            btnCloseWarning.Click += btnCloseWarning_Click;
            //
            // WarningBar
            //
            AutoScaleMode = AutoScaleMode.Inherit;
            BackColor = Color.FromArgb(252, 247, 182);
            Controls.Add(linkNavigate);
            Controls.Add(btnNavigate);
            Controls.Add(lblWarningText);
            Controls.Add(btnCloseWarning);
            Controls.Add(lblWarningTitle);
            Controls.Add(pictureBox);
            Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 204);
            Name = "WarningBar";
            Size = new Size(614, 29);
            ((ISupportInitialize) pictureBox).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
