/*
 * Shows one indicator repository record as a row with its title, description, a metadata line and
 * an icon that appears only when the record has an MQH file URL. SetRecord stores the record and
 * fills the labels, and btnLoad_Click later hands that same stored record on through
 * LoadIndicatorClicked. Clicks on the panel, any label or the icon all go to one handler that
 * raises ControlClicked with the panel as sender.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Events;
using ForexStrategyBuilder.Presentation.Properties;

namespace ForexStrategyBuilder.Presentation.Controls
{
    /// <summary>
    /// One indicator repository row; clicks on the row or any label raise ControlClicked, while the
    /// Load button raises LoadIndicatorClicked with the record.
    /// </summary>
    public sealed class IndicatorRepoRecordPanel : UserControl
    {
        public event EventHandler<LoadIndicatorEventArgs> LoadIndicatorClicked;
        public event EventHandler<EventArgs> ControlClicked;

        /// <summary>
        /// Set only by SetRecord; until then it is null, and a Load click would pass null in the
        /// event arguments.
        /// </summary>
        private IndicatorRepoRecord indicatorRepoRecord;

        private IContainer components;
        /// <summary>
        /// Created inside components, so disposing components also disposes the tool tip.
        /// </summary>
        private ToolTip toolTip;
        private Label lblRecordName;
        private Label lblDescription;
        private Button btnLoad;
        private Label lblMeta;
        private PictureBox picMql;

        public IndicatorRepoRecordPanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The tool tip of the mark shown on records with an MQL file (EA support).
        /// </summary>
        public string MqlToolTip
        {
            set { toolTip.SetToolTip(picMql, value); }
        }

        /// <summary>
        /// Must be called before Load is clicked, since btnLoad_Click hands on the stored record.
        /// </summary>
        public void SetRecord(IndicatorRepoRecord repoRecord)
        {
            indicatorRepoRecord = repoRecord;

            lblRecordName.Text = indicatorRepoRecord.Title;
            lblDescription.Text = indicatorRepoRecord.Description;
            // The icon is hidden for both a null and an empty URL, so a row gets the mark only
            // when there is a file.
            picMql.Visible = !string.IsNullOrEmpty(indicatorRepoRecord.MqhFileUrl);

            // The date uses the short date form of the current culture, so the same record can
            // read differently on other machines.
            lblMeta.Text = String.Format(
                "Author: {0}, Created: {1}, Rating: {2}, Comments: {3}, Downloads: {4}, Views {5}",
                indicatorRepoRecord.AuthorName,
                indicatorRepoRecord.Created.ToShortDateString(),
                indicatorRepoRecord.Rating,
                indicatorRepoRecord.Comments,
                indicatorRepoRecord.Downloads,
                indicatorRepoRecord.Views
            );
        }

        private void btnLoad_Click(object sender, EventArgs e)
        {
            // Copying the delegate first means a handler that unsubscribes between the null check
            // and the call cannot cause a null invocation.
            EventHandler<LoadIndicatorEventArgs> handler = LoadIndicatorClicked;
            if (handler != null) handler(this, new LoadIndicatorEventArgs(indicatorRepoRecord));
        }

        private void IndicatorRepoRecordPanel_Click(object sender, EventArgs e)
        {
            EventHandler<EventArgs> handler = ControlClicked;
            // The sender is always this panel, not the label or icon clicked, so subscribers need
            // not know which child took the click.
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

        /// <summary>
        /// Every label, the icon and the panel itself are wired to IndicatorRepoRecordPanel_Click,
        /// while btnLoad is wired only to btnLoad_Click.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            toolTip = new ToolTip(components);
            lblRecordName = new Label();
            lblDescription = new Label();
            btnLoad = new Button();
            lblMeta = new Label();
            picMql = new PictureBox();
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
            lblRecordName.Size = new Size(118, 21);
            lblRecordName.TabIndex = 0;
            lblRecordName.Text = "Indicator Name";
            lblRecordName.Click += IndicatorRepoRecordPanel_Click;
            // 
            // lblDescription
            // 
            lblDescription.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lblDescription.AutoEllipsis = true;
            lblDescription.Location = new Point(7, 33);
            lblDescription.Name = "lblDescription";
            lblDescription.Size = new Size(420, 18);
            lblDescription.TabIndex = 1;
            lblDescription.Text = "Indicator description...";
            lblDescription.Click += IndicatorRepoRecordPanel_Click;
            // 
            // picMql
            // 
            picMql.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            picMql.Image = Resources.expert4;
            picMql.Location = new Point(437, 26);
            picMql.Name = "picMql";
            picMql.Size = new Size(16, 16);
            picMql.TabStop = false;
            picMql.Click += IndicatorRepoRecordPanel_Click;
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
            lblMeta.Click += IndicatorRepoRecordPanel_Click;
            // 
            // IndicatorRepoRecordPanel
            // 
            AutoScaleMode = AutoScaleMode.Inherit;
            BackColor = Color.FromArgb(212, 232, 196);
            Controls.Add(picMql);
            Controls.Add(lblMeta);
            Controls.Add(btnLoad);
            Controls.Add(lblDescription);
            Controls.Add(lblRecordName);
            Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 204);
            Name = "IndicatorRepoRecordPanel";
            Size = new Size(547, 75);
            Click += IndicatorRepoRecordPanel_Click;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
