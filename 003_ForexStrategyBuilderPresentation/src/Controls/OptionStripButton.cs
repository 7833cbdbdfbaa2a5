/*
 * Shows an option caption beside a button. The resize handler places the button at the right edge
 * at ButtonWidth and gives the label the rest of the width. A button click is passed on as
 * ButtonClicked, with the strip as sender.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ForexStrategyBuilder.Presentation.Interfaces;

namespace ForexStrategyBuilder.Presentation.Controls
{
    /// <summary>
    /// A label on the left and a button on the right whose width is ButtonWidth. Clicking the
    /// button raises ButtonClicked.
    /// </summary>
    public class OptionStripButton : UserControl, IOptionStrip
    {
        private Label label;
        private Button button;

        public OptionStripButton()
        {
            InitializeComponent();

            // ButtonWidth is read only in the resize handler, so a new value shows after the next
            // resize.
            ButtonWidth = 80;
        }

        public string OptionText
        {
            get { return label.Text; }
            set { label.Text = value; }
        }

        public string ButtonText
        {
            get { return button.Text; }
            set { button.Text = value; }
        }

        public int ButtonWidth { get; set; }

        public bool HideOption { get; set; }

        bool IOptionStrip.Enabled
        {
            get { return Enabled; }
            set { Enabled = value; }
        }

        /// <summary>
        /// A button sets no option, so this is never raised.
        /// </summary>
        public event EventHandler OptionChanged;

        public event EventHandler ButtonClicked;

        private void Button_Click(object sender, EventArgs e)
        {
            // Copying the delegate first means a handler removed between the check and the call
            // cannot cause a null call.
            EventHandler handler = ButtonClicked;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        private void OptionStripButton_Resize(object sender, EventArgs e)
        {
            SuspendLayout();
            button.Location = new Point(ClientSize.Width - ButtonWidth, 0);
            button.Size = new Size(ButtonWidth, ClientSize.Height);
            label.Location = new Point(0, 3);
            // Leaves 3 pixels before the button and clamps at zero, so a strip narrower than the
            // button gives the label no width instead of a negative one.
            label.Size = new Size(Math.Max(button.Left - 3, 0), Math.Max(ClientSize.Height - 6, 0));
            ResumeLayout();
        }

        private void InitializeComponent()
        {
            label = new Label();
            button = new Button();
            SuspendLayout();
            //
            // label
            //
            label.Location = new Point(0, 3);
            label.Name = "label";
            label.Size = new Size(165, 17);
            label.TabIndex = 0;
            label.Text = "Option";
            //
            // button
            //
            button.Location = new Point(170, 0);
            button.Name = "button";
            button.Size = new Size(80, 25);
            button.TabIndex = 1;
            button.Text = "Button";
            button.UseVisualStyleBackColor = true;
            button.Click += Button_Click;
            //
            // OptionStripButton
            //
            AutoScaleMode = AutoScaleMode.Inherit;
            Controls.Add(button);
            Controls.Add(label);
            Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 204);
            Name = "OptionStripButton";
            Size = new Size(250, 25);
            Resize += OptionStripButton_Resize;
            ResumeLayout(false);
        }
    }
}
