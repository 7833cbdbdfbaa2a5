/*
 * Shows one strategy collection as a clickable row, with its ID on the left and a strategy count
 * on the right. Clicking the row or either label raises CollectionRecordClicked with the ID.
 * IsActive repaints the row with the active or inactive color pair, so a list can highlight the
 * selected record.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using ForexStrategyBuilder.Infrastructure.Events;

namespace ForexStrategyBuilder.Presentation.Controls
{
    public class StrategyCollectionRecord : UserControl
    {
        private bool isActive;

        private IContainer components = null;
        private Label lblCollectionId;
        private Label lblStrategies;

        public StrategyCollectionRecord()
        {
            InitializeComponent();

            // Palette used in practice: a white row with dark text when inactive, and blue with
            // white text when active.
            BackColorInactive = ColorTranslator.FromHtml("#FFFFFF");
            ForeColorInactive = ColorTranslator.FromHtml("#1E1E1E");
            BackColorActive = ColorTranslator.FromHtml("#1C97EA");
            ForeColorActive = ColorTranslator.FromHtml("#FFFFFF");
            Height = Utilis.DpiHelper.FixHeight(Height);
        }

        #region Appearance

        [Category("Appearance")]
        [Description("Back color of active control.")]
        [DefaultValue("#F6F6F6")]
        public Color BackColorActive { get; set; }

        [Category("Appearance")]
        [Description("Back color of inactive control.")]
        [DefaultValue("#1C97EA")]
        public Color BackColorInactive { get; set; }

        [Category("Appearance")]
        [Description("Fore color of active control.")]
        [DefaultValue("#1E1E1E")]
        public Color ForeColorActive { get; set; }

        [Category("Appearance")]
        [Description("Fore color of active control.")]
        [DefaultValue("#FFFFFF")]
        public Color ForeColorInactive { get; set; }

        #endregion

        #region Ingredients

        public string CollectionId
        {
            get { return lblCollectionId.Text; }
            set { lblCollectionId.Text = value; }
        }

        public int Strategies
        {
            // Write-only, so the shown text, such as "Strategies: 12", cannot be read back as a
            // number.
            set { lblStrategies.Text = string.Format("Strategies: {0}", value.ToString(CultureInfo.InvariantCulture)); }
        }

        public bool IsActive
        {
            get { return isActive; }
            set
            {
                // The colors are copied at the moment IsActive is set, so later changes to the
                // color properties show only on the next assignment.
                BackColor = value ? BackColorActive : BackColorInactive;
                ForeColor = value ? ForeColorActive : ForeColorInactive;
                isActive = value;
            }
        }

        #endregion

        #region Events

        private void StrategyCollectionRecord_Click(object sender, EventArgs e)
        {
            // The event carries the text currently in lblCollectionId, not a separately stored ID.
            OnCollectionRecordClicked(new CollectionRecordEventArgs(CollectionId));
        }

        #endregion

        #region Handlers

        public event EventHandler<CollectionRecordEventArgs> CollectionRecordClicked;

        protected virtual void OnCollectionRecordClicked(CollectionRecordEventArgs e)
        {
            // Copying the delegate to a local keeps the null check and the call on the same value,
            // even if a handler unsubscribes in between.
            EventHandler<CollectionRecordEventArgs> handler = CollectionRecordClicked;
            if (handler != null) handler(this, e);
        }

        #endregion

        /// <summary>
        /// Wired to both labels, so a click on either text behaves like a click on the row.
        /// </summary>
        private void lblStrategies_Click(object sender, EventArgs e)
        {
            OnCollectionRecordClicked(new CollectionRecordEventArgs(CollectionId));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The count label is anchored top-right, so it follows the right edge when the row is
        /// widened.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblCollectionId = new System.Windows.Forms.Label();
            this.lblStrategies = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblCollectionId
            // 
            this.lblCollectionId.AutoSize = true;
            this.lblCollectionId.Location = new System.Drawing.Point(4, 0);
            this.lblCollectionId.Name = "lblCollectionId";
            this.lblCollectionId.Size = new System.Drawing.Size(75, 15);
            this.lblCollectionId.TabIndex = 0;
            this.lblCollectionId.Text = "Collection ID";
            this.lblCollectionId.Click += new System.EventHandler(this.lblStrategies_Click);
            // 
            // lblStrategies
            // 
            this.lblStrategies.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblStrategies.AutoSize = true;
            this.lblStrategies.Location = new System.Drawing.Point(299, 0);
            this.lblStrategies.Name = "lblStrategies";
            this.lblStrategies.Size = new System.Drawing.Size(58, 15);
            this.lblStrategies.TabIndex = 1;
            this.lblStrategies.Text = "Startegies";
            this.lblStrategies.Click += new System.EventHandler(this.lblStrategies_Click);
            // 
            // StrategyCollectionRecord
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.lblStrategies);
            this.Controls.Add(this.lblCollectionId);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "StrategyCollectionRecord";
            this.Size = new System.Drawing.Size(400, 17);
            this.Click += new System.EventHandler(this.StrategyCollectionRecord_Click);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
