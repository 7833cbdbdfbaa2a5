using System;
using System.Drawing;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace ForexStrategyBuilder.Presentation
{
    /// <summary>
    /// A resizable message window for long texts, such as reports, with a caption and an OK button.
    /// </summary>
    public sealed class FancyMessageBox : Form
    {
        private TextBox tbxText;
        private Button btnOk;

        public FancyMessageBox(string text, string caption)
        {
            InitializeComponent();

            Text = caption;
            tbxText.Text = PlainText(text);
        }

        /// <summary>
        /// Width of the window in pixels.
        /// </summary>
        public int BoxWidth
        {
            get { return Width; }
            set { Width = value; }
        }

        /// <summary>
        /// Height of the window in pixels.
        /// </summary>
        public int BoxHeight
        {
            get { return Height; }
            set { Height = value; }
        }

        /// <summary>
        /// The messages are written in HTML: the box shows their text, with a line break for each
        /// break, heading and paragraph.
        /// </summary>
        private static string PlainText(string html)
        {
            string text = Regex.Replace(html, @"\s*\n\s*", " ");
            text = Regex.Replace(text, @"\s*(<br\s*/?>|</br>|</?(h\d|p)>)\s*", "\n", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, "<[^>]*>", string.Empty);
            text = Regex.Replace(WebUtility.HtmlDecode(text).Trim(), "\n{3,}", "\n\n");
            return text.Replace("\n", Environment.NewLine);
        }

        private void BtnOk_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void InitializeComponent()
        {
            tbxText = new TextBox();
            btnOk = new Button();
            SuspendLayout();
            //
            // tbxText
            //
            // Docked in the form's padding, above the button: Mono does not resize an anchored
            // multiline text box with the form.
            tbxText.Dock = DockStyle.Fill;
            tbxText.BackColor = SystemColors.Window;
            tbxText.Location = new Point(8, 8);
            tbxText.Multiline = true;
            tbxText.Name = "tbxText";
            tbxText.ReadOnly = true;
            tbxText.ScrollBars = ScrollBars.Vertical;
            tbxText.Size = new Size(368, 209);
            tbxText.TabStop = false;
            //
            // btnOk
            //
            btnOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnOk.Location = new Point(291, 225);
            btnOk.Name = "btnOk";
            btnOk.Size = new Size(85, 27);
            btnOk.TabIndex = 0;
            btnOk.Text = "OK";
            btnOk.Click += BtnOk_Click;
            //
            // FancyMessageBox
            //
            AcceptButton = btnOk;
            CancelButton = btnOk;
            ClientSize = new Size(384, 261);
            Controls.Add(tbxText);
            Controls.Add(btnOk);
            Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 204);
            MinimizeBox = false;
            Padding = new Padding(8, 8, 8, 44);
            MaximizeBox = false;
            Name = "FancyMessageBox";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
