/*
 * Collects an optional e-mail address and a feedback message, hands both to the subscribers of
 * FeedbackSend, then closes; the form sends nothing itself.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ForexStrategyBuilder.Presentation.Events;

namespace ForexStrategyBuilder.Presentation
{
    /// <summary>
    /// Takes the user's e-mail address and message, and raises FeedbackSend when Send is clicked.
    /// </summary>
    internal sealed class FeedbackForm : Form
    {
        private Label lblEmail;
        private TextBox tbxEmail;
        private Label lblMessage;
        private TextBox tbxMessage;
        private Button btnSend;
        private Button btnCancel;

        public FeedbackForm()
        {
            InitializeComponent();
        }

        public event EventHandler<FeedbackSendEventArgs> FeedbackSend;

        /// <summary>
        /// An empty message is not sent; the form stays open.
        /// </summary>
        private void BtnSend_Click(object sender, EventArgs e)
        {
            // Whitespace alone also counts as empty.
            if (tbxMessage.Text.Trim().Length == 0)
                return;

            // Copying the delegate to a local keeps the null check and the call on the same value.
            // The e-mail is trimmed but the message is passed as typed.
            EventHandler<FeedbackSendEventArgs> handler = FeedbackSend;
            if (handler != null)
                handler(this, new FeedbackSendEventArgs(tbxEmail.Text.Trim(), tbxMessage.Text));
            // The form closes whether or not anyone handled the event.
            Close();
        }

        private void InitializeComponent()
        {
            lblEmail = new Label();
            tbxEmail = new TextBox();
            lblMessage = new Label();
            tbxMessage = new TextBox();
            btnSend = new Button();
            btnCancel = new Button();
            SuspendLayout();
            //
            // lblEmail
            //
            lblEmail.AutoSize = true;
            lblEmail.Location = new Point(12, 12);
            lblEmail.Name = "lblEmail";
            lblEmail.Text = "Your e-mail (optional)";
            //
            // tbxEmail
            //
            tbxEmail.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            tbxEmail.Location = new Point(12, 32);
            tbxEmail.Name = "tbxEmail";
            tbxEmail.Size = new Size(400, 23);
            tbxEmail.TabIndex = 0;
            //
            // lblMessage
            //
            lblMessage.AutoSize = true;
            lblMessage.Location = new Point(12, 64);
            lblMessage.Name = "lblMessage";
            lblMessage.Text = "Message";
            //
            // tbxMessage
            //
            tbxMessage.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            tbxMessage.Location = new Point(12, 84);
            tbxMessage.Multiline = true;
            tbxMessage.Name = "tbxMessage";
            tbxMessage.ScrollBars = ScrollBars.Vertical;
            tbxMessage.Size = new Size(400, 200);
            tbxMessage.TabIndex = 1;
            //
            // btnSend
            //
            btnSend.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnSend.Location = new Point(236, 294);
            btnSend.Name = "btnSend";
            btnSend.Size = new Size(85, 27);
            btnSend.TabIndex = 2;
            btnSend.Text = "Send";
            btnSend.Click += BtnSend_Click;
            //
            // btnCancel
            //
            btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(327, 294);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(85, 27);
            btnCancel.TabIndex = 3;
            btnCancel.Text = "Cancel";
            //
            // FeedbackForm
            //
            AcceptButton = btnSend;
            CancelButton = btnCancel;
            ClientSize = new Size(424, 333);
            Controls.Add(lblEmail);
            Controls.Add(tbxEmail);
            Controls.Add(lblMessage);
            Controls.Add(tbxMessage);
            Controls.Add(btnSend);
            Controls.Add(btnCancel);
            Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 204);
            MinimizeBox = false;
            MaximizeBox = false;
            Name = "FeedbackForm";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Send Feedback";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
