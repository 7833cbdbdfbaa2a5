/*
 * A dialog that shows a caption and a text in a fixed-width, read-only, scrollable box without
 * word wrap, closed by its one button, Enter or Escape.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ForexStrategyBuilder.Presentation
{
    /// <summary>
    /// Shows a text, such as a script or a report, in a read-only box the user can copy from.
    /// </summary>
    public sealed class TextBoxForm : Form
    {
        private TextBox tbxContent;
        private Button btnClose;

        public TextBoxForm()
        {
            InitializeComponent();
        }

        public void SetCaption(string caption)
        {
            Text = caption;
        }

        public void SetContent(string content)
        {
            tbxContent.Text = content;
            // Puts the caret at the start with nothing selected, so the box opens at the top of
            // the text.
            tbxContent.Select(0, 0);
        }

        private void BtnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void InitializeComponent()
        {
            tbxContent = new TextBox();
            btnClose = new Button();
            SuspendLayout();
            //
            // tbxContent
            //
            tbxContent.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            tbxContent.BackColor = SystemColors.Window;
            tbxContent.Font = new Font("Consolas", 9F);
            tbxContent.Location = new Point(8, 8);
            tbxContent.Multiline = true;
            tbxContent.Name = "tbxContent";
            tbxContent.ReadOnly = true;
            tbxContent.ScrollBars = ScrollBars.Both;
            tbxContent.Size = new Size(568, 409);
            tbxContent.WordWrap = false;
            //
            // btnClose
            //
            btnClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnClose.Location = new Point(491, 425);
            btnClose.Name = "btnClose";
            btnClose.Size = new Size(85, 27);
            btnClose.TabIndex = 0;
            btnClose.Text = "Close";
            btnClose.Click += BtnClose_Click;
            //
            // TextBoxForm
            //
            AcceptButton = btnClose;
            CancelButton = btnClose;
            ClientSize = new Size(584, 461);
            Controls.Add(tbxContent);
            Controls.Add(btnClose);
            Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 204);
            MinimizeBox = false;
            Name = "TextBoxForm";
            ShowInTaskbar = false;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
