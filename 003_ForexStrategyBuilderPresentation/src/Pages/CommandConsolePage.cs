/*
 * A Windows Forms command console page: each line typed in the input box is handed to a presenter
 * when Enter is released, and the presenter writes back through ClearCommandConsole and
 * AppendOutput into a multiline output box. The presenter is bound as this page's view only on
 * activation, which also reapplies the theme, and closing is forwarded to it. The page registers
 * as "Console" in the right region.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ForexStrategyBuilder.Presentation.Controls;
using ForexStrategyBuilder.Presentation.Interfaces;

namespace ForexStrategyBuilder.Presentation.Pages
{
    /// <summary>
    /// Command console page.
    /// </summary>
    public sealed class CommandConsolePage : BasePage, ICommandConsolePage
    {
        /// <summary>
        /// Assigned only by the presenter constructor; the parameterless constructor leaves it
        /// null.
        /// </summary>
        private readonly ICommandConsolePagePresenter presenter;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public CommandConsolePage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public CommandConsolePage(ICommandConsolePagePresenter presenter)
            : this()
        {
            if (presenter == null) throw new ArgumentNullException("presenter");

            this.presenter = presenter;
            
            PageName = "Console";
            RegionName = "RightRegion";
        }

        /// <summary>
        /// Clears the commnad console
        /// </summary>
        public void ClearCommandConsole()
        {
            tbxOutput.Text = string.Empty;
        }

        /// <summary>
        /// Appends output to the console
        /// </summary>
        public void AppendOutput(string output)
        {
            // AppendText adds no line break, so callers must include their own newlines.
            tbxOutput.AppendText(output);
        }

        /// <summary>
        /// Sets the theme
        /// </summary>
        protected override void SetTheme()
        {
            base.SetTheme();

            // Set after the base theme so the page palette replaces the designer's
            // SystemColors.Control back colour.
            tbxOutput.BackColor = Theme.PageBack;
            tbxOutput.ForeColor = Theme.PageFore;
        }

        /// <summary>
        /// It is invoked when the page is activated.
        /// </summary>
        public override void ActivatePage(object pageDto)
        {
            SetTheme();
            // Runs on every activation, so the presenter is rebound each time the page is shown.
            presenter.SetView(this);
        }

        /// <summary>
        /// It is invoked before the page is closed.
        /// </summary>
        public override void OnClosing()
        {
            presenter.OnPageClosing();
        }

        /// <summary>
        /// Handles the KeyUp event of the tbxInput
        /// </summary>
        void tbxInput_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Enter) return;

            e.SuppressKeyPress = true;

            // It has to Run the command
            presenter.ProcedeCommand(tbxInput.Text);
            // Cleared only after the text is handed over; an empty line is still passed to the
            // presenter.
            tbxInput.Text = string.Empty;
        }

        #region Component Designer generated code
        
        /// <summary>
        /// Required designer variable.
        /// </summary>
        readonly System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Top-docked controls stack in reverse of Controls.Add order, giving from the top: input
        /// header, input, output header, then the output filling the rest.
        /// </summary>
        private TextBox tbxInput;
        private TextBox tbxOutput;

        private GroupSeparator groupSeparator1;
        private GroupSeparator groupSeparator2;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            tbxInput = new TextBox();
            tbxOutput = new TextBox();
            groupSeparator1 = new GroupSeparator();
            groupSeparator2 = new GroupSeparator();
            SuspendLayout();
            // 
            // tbxInput
            // 
            tbxInput.Dock = DockStyle.Top;
            tbxInput.Location = new Point(0, 23);
            tbxInput.Name = "tbxInput";
            tbxInput.Size = new Size(355, 23);
            tbxInput.TabIndex = 0;
            tbxInput.KeyUp += new KeyEventHandler(tbxInput_KeyUp);
            // 
            // tbxOutput
            // 
            tbxOutput.BackColor = SystemColors.Control;
            tbxOutput.BorderStyle = BorderStyle.None;
            tbxOutput.Dock = DockStyle.Fill;
            tbxOutput.Font = new Font("Courier New", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            tbxOutput.Location = new Point(0, 69);
            tbxOutput.Multiline = true;
            tbxOutput.Name = "tbxOutput";
            tbxOutput.ScrollBars = ScrollBars.Vertical;
            tbxOutput.Size = new Size(355, 367);
            tbxOutput.TabIndex = 1;
            // 
            // groupSeparator1
            // 
            groupSeparator1.Dock = DockStyle.Top;
            groupSeparator1.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            groupSeparator1.ForeColor = Color.DodgerBlue;
            groupSeparator1.Location = new Point(0, 0);
            groupSeparator1.Name = "groupSeparator1";
            groupSeparator1.Size = new Size(355, 23);
            groupSeparator1.TabIndex = 2;
            groupSeparator1.TabStop = false;
            groupSeparator1.Text = "Command Input";
            // 
            // groupSeparator2
            // 
            groupSeparator2.Dock = DockStyle.Top;
            groupSeparator2.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            groupSeparator2.ForeColor = Color.DodgerBlue;
            groupSeparator2.Location = new Point(0, 46);
            groupSeparator2.Name = "groupSeparator2";
            groupSeparator2.Size = new Size(355, 23);
            groupSeparator2.TabIndex = 3;
            groupSeparator2.TabStop = false;
            groupSeparator2.Text = "Output";
            // 
            // CommandConsolePage
            // 
            AutoScaleMode = AutoScaleMode.Inherit;
            Controls.Add(tbxOutput);
            Controls.Add(groupSeparator2);
            Controls.Add(tbxInput);
            Controls.Add(groupSeparator1);
            Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            Name = "CommandConsolePage";
            Size = new Size(355, 436);
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion
    }
}
