using System.Drawing;
using System.Windows.Forms;
using ForexStrategyBuilder.Presentation.Controls;

namespace ForexStrategyBuilder.Presentation.Pages
{
    partial class ExpertAdvisorPage
    {
        private GroupSeparator groupSeparator1;
        private TextBox tbxExportPath;
        private Button btnFindTerminals;
        private GroupBox groupBox1;
        private RadioButton rbtnSuffix;
        private RadioButton rbtnOverride;
        private GroupSeparator groupSeparator2;
        private Button btnBrowse;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupSeparator1 = new GroupSeparator();
            this.tbxExportPath = new TextBox();
            this.btnFindTerminals = new Button();
            this.groupBox1 = new GroupBox();
            this.rbtnSuffix = new RadioButton();
            this.rbtnOverride = new RadioButton();
            this.groupSeparator2 = new GroupSeparator();
            this.btnBrowse = new Button();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupSeparator1
            // 
            this.groupSeparator1.Font = new Font("Segoe UI", 9F, FontStyle.Regular,
                                                 GraphicsUnit.Point,
                                                 ((byte) (204)));
            this.groupSeparator1.ForeColor = Color.DodgerBlue;
            this.groupSeparator1.Location = new Point(23, 23);
            this.groupSeparator1.Name = "groupSeparator1";
            this.groupSeparator1.Size = new Size(700, 20);
            this.groupSeparator1.TabIndex = 0;
            this.groupSeparator1.TabStop = false;
            this.groupSeparator1.Text = "Expert Advisors Export Path";
            // 
            // tbxExportPath
            // 
            this.tbxExportPath.Location = new Point(23, 98);
            this.tbxExportPath.MaximumSize = new Size(700, 160);
            this.tbxExportPath.Multiline = true;
            this.tbxExportPath.Name = "tbxExportPath";
            this.tbxExportPath.ScrollBars = ScrollBars.Both;
            this.tbxExportPath.Size = new Size(700, 160);
            this.tbxExportPath.TabIndex = 1;
            this.tbxExportPath.WordWrap = false;
            this.tbxExportPath.TextChanged += this.tbxExportPath_TextChanged;
            // 
            // btnFindTerminals
            // 
            this.btnFindTerminals.Location = new Point(23, 58);
            this.btnFindTerminals.Name = "btnFindTerminals";
            this.btnFindTerminals.Size = new Size(161, 34);
            this.btnFindTerminals.TabIndex = 2;
            this.btnFindTerminals.Text = "Find MT Terminals";
            this.btnFindTerminals.UseVisualStyleBackColor = true;
            this.btnFindTerminals.Click += this.btnFindTerminals_Click;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rbtnSuffix);
            this.groupBox1.Controls.Add(this.rbtnOverride);
            this.groupBox1.Location = new Point(23, 331);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(412, 83);
            this.groupBox1.TabIndex = 3;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Actions when the Expert Advisor exists";
            // 
            // rbtnSuffix
            // 
            this.rbtnSuffix.AutoSize = true;
            this.rbtnSuffix.Location = new Point(21, 49);
            this.rbtnSuffix.Name = "rbtnSuffix";
            this.rbtnSuffix.Size = new Size(212, 19);
            this.rbtnSuffix.TabIndex = 1;
            this.rbtnSuffix.TabStop = true;
            this.rbtnSuffix.Text = "Add a suffix (i) to the new file name";
            this.rbtnSuffix.UseVisualStyleBackColor = true;
            // 
            // rbtnOverride
            // 
            this.rbtnOverride.AutoSize = true;
            this.rbtnOverride.Location = new Point(21, 23);
            this.rbtnOverride.Name = "rbtnOverride";
            this.rbtnOverride.Size = new Size(242, 19);
            this.rbtnOverride.TabIndex = 0;
            this.rbtnOverride.TabStop = true;
            this.rbtnOverride.Text = "Replace the existing file with the new one";
            this.rbtnOverride.UseVisualStyleBackColor = true;
            this.rbtnOverride.CheckedChanged += this.rbtnOverride_CheckedChanged;
            // 
            // groupSeparator2
            // 
            this.groupSeparator2.Font = new Font("Segoe UI", 9F, FontStyle.Regular,
                                                 GraphicsUnit.Point,
                                                 ((byte) (204)));
            this.groupSeparator2.ForeColor = Color.DodgerBlue;
            this.groupSeparator2.Location = new Point(23, 288);
            this.groupSeparator2.Name = "groupSeparator2";
            this.groupSeparator2.Size = new Size(700, 20);
            this.groupSeparator2.TabIndex = 0;
            this.groupSeparator2.TabStop = false;
            this.groupSeparator2.Text = "Export Settings";
            // 
            // btnBrowse
            // 
            this.btnBrowse.Location = new Point(206, 58);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new Size(159, 34);
            this.btnBrowse.TabIndex = 5;
            this.btnBrowse.Text = "Add Destination Folder";
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += this.btnBrowse_Click;
            // 
            // ExpertAdvisorPage
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.AutoScroll = true;
            this.Controls.Add(this.btnBrowse);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnFindTerminals);
            this.Controls.Add(this.tbxExportPath);
            this.Controls.Add(this.groupSeparator2);
            this.Controls.Add(this.groupSeparator1);
            this.Name = "ExpertAdvisorPage";
            this.Size = new Size(746, 444);
            this.Load += this.ExpertAdvisorPage_Load;
            this.Scroll += this.ExpertAdvisorPage_Scroll;
            this.Enter += this.ExpertAdvisorPage_Enter;
            this.Leave += this.ExpertAdvisorPage_Leave;
            this.Resize += this.ExpertAdvisorPage_Resize;
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
