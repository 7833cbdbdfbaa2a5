/*
 * Wraps a single GroupSeparator docked to fill the control, passing its text and foreground color
 * straight through. HideOption is a plain flag stored here and not read by this control.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ForexStrategyBuilder.Presentation.Controls
{
    public class OptionStripSeparator : UserControl
    {
        private bool hideOption = false;
        private System.ComponentModel.IContainer components = null;

        public OptionStripSeparator()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The heading shown is whatever text is assigned here, held only by the separator.
        /// </summary>
        public string OptionText
        {
            get { return separator.Text; }
            set { separator.Text = value; }
        }

        /// <summary>
        /// Hide Option
        /// </summary>
        public bool HideOption
        {
            get { return hideOption; }
            set { hideOption = value; }
        }

        /// <summary>
        /// Separator Foreground Color
        /// </summary>
        public Color SeparatorForeColor
        {
            get { return separator.ForeColor; }
            set { separator.ForeColor = value; }
        }

        protected override void Dispose( bool disposing )
        {
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code

        /// <summary>
        /// Docked to fill, so it resizes with the control. Its default blue color can be replaced
        /// through SeparatorForeColor.
        /// </summary>
        private GroupSeparator separator;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.separator = new GroupSeparator();
            this.SuspendLayout();
            // 
            // separator
            // 
            this.separator.Dock = System.Windows.Forms.DockStyle.Fill;
            this.separator.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.separator.ForeColor = System.Drawing.Color.DodgerBlue;
            this.separator.Location = new System.Drawing.Point(0, 0);
            this.separator.Name = "separator";
            this.separator.Size = new System.Drawing.Size(250, 23);
            this.separator.TabIndex = 0;
            this.separator.TabStop = false;
            this.separator.Text = "groupSeparator1";
            // 
            // OptionStripSeparator
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.separator);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Name = "OptionStripSeparator";
            this.Size = new System.Drawing.Size(250, 23);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
