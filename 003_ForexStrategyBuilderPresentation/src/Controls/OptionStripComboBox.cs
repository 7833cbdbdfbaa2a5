/*
 * Lays out a one-row option editor: a caption label on the left and a pick-only drop-down list
 * right-aligned beside it, or the list alone across the strip. SetSize works out the placement
 * from the current client size and runs again on every resize. Item and selection members pass
 * straight through to the inner combo box, and its selection change is raised again as
 * OptionChanged with this control as sender.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ForexStrategyBuilder.Presentation.Interfaces;

namespace ForexStrategyBuilder.Presentation.Controls
{
    /// <summary>
    /// A label on the left and a drop-down list on the right whose width is ComboBoxWidth, or the
    /// drop-down list alone across the strip when ComboboxFullWidth is set. Choosing an item
    /// raises OptionChanged.
    /// </summary>
    public class OptionStripComboBox : UserControl, IOptionStrip
    {
        private IContainer components;
        private Label label;
        private ComboBox comboBox;
        /// <summary>
        /// Created on the components container, so Dispose releases it along with that container.
        /// </summary>
        private ToolTip toolTip;

        public OptionStripComboBox()
        {
            InitializeComponent();

            ComboBoxWidth = 100;
        }

        public int ComboBoxWidth { get; set; }

        public bool ComboboxFullWidth { get; set; }

        public string OptionText
        {
            get { return label.Text; }
            set { label.Text = value; }
        }

        public string OptionToolTip
        {
            set
            {
                // The same tip is set on both parts, so it shows over either of them.
                toolTip.SetToolTip(label, value);
                toolTip.SetToolTip(comboBox, value);
            }
        }

        public int SelectedIndex
        {
            get { return comboBox.SelectedIndex; }
            set { comboBox.SelectedIndex = value; }
        }

        public object SelectedItem
        {
            get { return comboBox.SelectedItem; }
            set { comboBox.SelectedItem = value; }
        }

        public string SelectedText
        {
            get { return comboBox.SelectedText; }
            set { comboBox.SelectedText = value; }
        }

        /// <summary>
        /// Only stored here; nothing in this control reads it.
        /// </summary>
        public bool HideOption { get; set; }

        bool IOptionStrip.Enabled
        {
            get { return Enabled; }
            set { Enabled = value; }
        }

        public event EventHandler OptionChanged;

        public void ItemsAdd(object item)
        {
            comboBox.Items.Add(item);
        }

        public void ItemsAddRange(IEnumerable<object> items)
        {
            comboBox.Items.AddRange(items.ToArray());
        }

        public void ItemsClear()
        {
            comboBox.Items.Clear();
        }

        public bool ItemsContains(object item)
        {
            return comboBox.Items.Contains(item);
        }

        /// <summary>
        /// Places the label and the drop-down list after a change of ComboBoxWidth or
        /// ComboboxFullWidth.
        /// </summary>
        public void SetSize()
        {
            SuspendLayout();
            int width = ClientSize.Width;
            label.Visible = !ComboboxFullWidth;
            // The list never grows wider than the strip. With a client width of 250 and
            // ComboBoxWidth 100 it gets 100 pixels at x 150; with a width of 80 it gets all 80.
            comboBox.Width = ComboboxFullWidth ? width : Math.Min(ComboBoxWidth, width);
            comboBox.Location = new Point(width - comboBox.Width, 0);
            label.Location = new Point(0, 3);
            // The label takes what is left of the list, with a 3-pixel gap and 3-pixel margins top
            // and bottom; in the 250 by 23 example it is 147 by 17. Max keeps the size at zero
            // rather than negative when the list fills the strip.
            label.Size = new Size(Math.Max(comboBox.Left - 3, 0), Math.Max(ClientSize.Height - 6, 0));
            ResumeLayout();
        }

        /// <summary>
        /// Runs for any change of the selected index, including one made through SelectedIndex or
        /// SelectedItem, so OptionChanged also fires for changes made in code.
        /// </summary>
        private void ComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A local copy is taken so a handler removed between the null check and the call
            // cannot leave a null delegate to invoke.
            EventHandler handler = OptionChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        private void OptionStripComboBox_Resize(object sender, EventArgs e)
        {
            SetSize();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            label = new Label();
            comboBox = new ComboBox();
            toolTip = new ToolTip(components);
            SuspendLayout();
            //
            // label
            //
            label.Location = new Point(0, 3);
            label.Name = "label";
            label.Size = new Size(145, 17);
            label.TabIndex = 0;
            label.Text = "Option";
            //
            // comboBox
            //
            comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBox.FormattingEnabled = true;
            comboBox.Location = new Point(150, 0);
            comboBox.Name = "comboBox";
            comboBox.Size = new Size(100, 23);
            comboBox.TabIndex = 1;
            comboBox.SelectedIndexChanged += ComboBox_SelectedIndexChanged;
            //
            // OptionStripComboBox
            //
            AutoScaleMode = AutoScaleMode.Inherit;
            Controls.Add(comboBox);
            Controls.Add(label);
            Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 204);
            Name = "OptionStripComboBox";
            Size = new Size(250, 23);
            Resize += OptionStripComboBox_Resize;
            ResumeLayout(false);
        }
    }
}
