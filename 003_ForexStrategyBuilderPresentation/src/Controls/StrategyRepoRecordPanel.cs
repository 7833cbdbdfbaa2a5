/*
 * Shows one strategy repository record as a title, a description and a metadata line, next to a
 * Load button. SetRecord stores the record and fills the labels. Pressing Load then raises
 * LoadStrategyClicked with the record's file URL and title. Clicks on the panel background or on
 * any of its three labels raise ControlClicked with the panel as sender.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ForexStrategyBuilder.Presentation.Controls
{
    public sealed class StrategyRepoRecordPanel : UserControl
    {
        public event EventHandler<Infrastructure.Events.LoadStrategyEventArgs> LoadStrategyClicked;
        public event EventHandler<EventArgs> ControlClicked;

        /// <summary>
        /// Null until SetRecord runs, and btnLoad_Click reads it, so SetRecord must come before the
        /// button is pressed.
        /// </summary>
        private Infrastructure.Entities.StrategyRepoRecord strategyRepoRecord;

        private IContainer components = null;
        private Label lblRecordName;
        private Label lblDescription;
        private Button btnLoad;
        private Label lblMeta;

        public StrategyRepoRecordPanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Only Height is scaled. For example, 75 at a vScale of 1.25 gives 93.75, which the int
        /// cast truncates to 93.
        /// </summary>
        public void SetDpiScales(double hDpiScale, double vDpiScale)
        {
            SuspendLayout();
            Height = (int)(Height * vDpiScale);
            ResumeLayout();
        }

        public void SetRecord(Infrastructure.Entities.StrategyRepoRecord repoRecord)
        {
            strategyRepoRecord = repoRecord;

            lblRecordName.Text = strategyRepoRecord.Title;
            lblDescription.Text = strategyRepoRecord.Description;

            // Symbol and Period are joined with a space to form the single Chart value.
            lblMeta.Text = String.Format(
                "Author: {0}, Chart: {1}, Rating: {2}, Comments: {3}, Downloads: {4}, Views {5}",
                strategyRepoRecord.AuthorName,
                strategyRepoRecord.Symbol + " " + strategyRepoRecord.Period,
                strategyRepoRecord.Rating,
                strategyRepoRecord.Comments,
                strategyRepoRecord.Downloads,
                strategyRepoRecord.Views
            );
        }

        private void btnLoad_Click(object sender, EventArgs e)
        {
            var args = new Infrastructure.Events.LoadStrategyEventArgs
            {
                DownloadUrl = strategyRepoRecord.FileUrl,
                StrategyName = strategyRepoRecord.Title
            };

            OnLoadStrategyClicked(args);
        }

        private void OnLoadStrategyClicked(Infrastructure.Events.LoadStrategyEventArgs loadStrategyEventArgs)
        {
            // Copying the delegate to a local first means a handler removed between the null check
            // and the call cannot cause a null invocation.
            EventHandler<Infrastructure.Events.LoadStrategyEventArgs> handler = LoadStrategyClicked;
            if (handler != null) handler(this, loadStrategyEventArgs);
        }

        private void StrategyRepoRecordPanel_Click(object sender, EventArgs e)
        {
            EventHandler<EventArgs> handler = ControlClicked;
            // The original EventArgs is passed on, but the sender is always this panel, so a click
            // on a child label reads as a click on the panel.
            if (handler != null) handler(this, e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            lblRecordName = new Label();
            lblDescription = new Label();
            btnLoad = new Button();
            lblMeta = new Label();
            SuspendLayout();
            // 
            // lblRecordName
            // 
            lblRecordName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            lblRecordName.AutoEllipsis = true;
            lblRecordName.AutoSize = true;
            lblRecordName.Font = new Font("Segoe UI", 12F, FontStyle.Regular, GraphicsUnit.Point, 204);
            lblRecordName.ForeColor = Color.MidnightBlue;
            lblRecordName.Location = new Point(6, 5);
            lblRecordName.Name = "lblRecordName";
            lblRecordName.Size = new Size(114, 21);
            lblRecordName.TabIndex = 0;
            lblRecordName.Text = "Strategy Name";
            lblRecordName.Click += StrategyRepoRecordPanel_Click;
            // 
            // lblDescription
            // 
            lblDescription.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lblDescription.AutoEllipsis = true;
            lblDescription.Location = new Point(7, 33);
            lblDescription.Name = "lblDescription";
            lblDescription.Size = new Size(450, 18);
            lblDescription.TabIndex = 1;
            lblDescription.Text = "Strategy description...";
            lblDescription.Click += StrategyRepoRecordPanel_Click;
            // 
            // btnLoad
            // 
            btnLoad.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnLoad.BackColor = Color.LightSteelBlue;
            btnLoad.FlatAppearance.BorderSize = 0;
            btnLoad.FlatStyle = FlatStyle.Flat;
            btnLoad.Location = new Point(467, 17);
            btnLoad.Name = "btnLoad";
            btnLoad.Size = new Size(75, 35);
            btnLoad.TabIndex = 3;
            btnLoad.Text = "Load";
            btnLoad.UseVisualStyleBackColor = false;
            btnLoad.Click += btnLoad_Click;
            // 
            // lblMeta
            // 
            lblMeta.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lblMeta.AutoSize = true;
            lblMeta.Location = new Point(7, 54);
            lblMeta.Name = "lblMeta";
            lblMeta.Size = new Size(60, 15);
            lblMeta.TabIndex = 4;
            lblMeta.Text = "Meta data";
            lblMeta.Click += StrategyRepoRecordPanel_Click;
            // 
            // StrategyRepoRecordPanel
            // 
            AutoScaleMode = AutoScaleMode.Inherit;
            BackColor = Color.FromArgb(212, 232, 196);
            Controls.Add(lblMeta);
            Controls.Add(btnLoad);
            Controls.Add(lblDescription);
            Controls.Add(lblRecordName);
            Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 204);
            Name = "StrategyRepoRecordPanel";
            Size = new Size(547, 75);
            Click += StrategyRepoRecordPanel_Click;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
