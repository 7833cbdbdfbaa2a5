/*
 * Filters a set of names by the text in the search box and shows the matches in a list box below
 * it. Setting Items and each change of the search text run the same filter, which keeps the
 * current selection when it still matches. A selection made by the user or through SelectedItem is
 * raised as SelectedItemChanged, while a lost selection raises nothing.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using ForexStrategyBuilder.Presentation.Events;

namespace ForexStrategyBuilder.Presentation.Controls
{
    /// <summary>
    /// A list of names with a search box above it; the list shows the names that contain the
    /// typed text. Every change of the selected name raises SelectedItemChanged.
    /// </summary>
    public class SearchableList : UserControl
    {
        private readonly TextBox tbxSearch;
        private readonly ListBox lbxItems;
        private string[] items = new string[0];

        public SearchableList()
        {
            // The list is added first because WinForms docks the last-added control first: the
            // search box takes the top strip and the list fills the rest.
            lbxItems = new ListBox {Parent = this, Dock = DockStyle.Fill, BorderStyle = BorderStyle.None, IntegralHeight = false};
            tbxSearch = new TextBox {Parent = this, Dock = DockStyle.Top};
            lbxItems.SelectedIndexChanged += LbxItems_SelectedIndexChanged;
            tbxSearch.TextChanged += TbxSearch_TextChanged;
        }

        public event EventHandler<SelectedItemChangedEventArgs> SelectedItemChanged;

        /// <summary>
        /// All the names; null leaves the list empty.
        /// </summary>
        public string[] Items
        {
            get { return items; }
            set
            {
                items = value ?? new string[0];
                ShowItems();
            }
        }

        /// <summary>
        /// A name the search hides is shown again by clearing the search.
        /// </summary>
        public string SelectedItem
        {
            get { return (string) lbxItems.SelectedItem; }
            set
            {
                // Clearing the search runs ShowItems through TextChanged, so the full list is back
                // before the name is selected.
                if (value != null && !lbxItems.Items.Contains(value))
                    tbxSearch.Text = string.Empty;
                lbxItems.SelectedItem = value;
            }
        }

        protected override void OnBackColorChanged(EventArgs e)
        {
            base.OnBackColorChanged(e);
            lbxItems.BackColor = BackColor;
        }

        protected override void OnForeColorChanged(EventArgs e)
        {
            base.OnForeColorChanged(e);
            lbxItems.ForeColor = ForeColor;
        }

        private void ShowItems()
        {
            string selected = SelectedItem;
            string text = tbxSearch.Text.Trim();
            lbxItems.BeginUpdate();
            lbxItems.Items.Clear();
            // A name matches when it contains the trimmed search text, ignoring case, and matches
            // keep their order in Items. An empty search keeps every name, since every string
            // contains the empty string.
            lbxItems.Items.AddRange(items.Where(item => item.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0)
                                         .Cast<object>().ToArray());
            // Clearing the list drops the selection, so the name read beforehand is chosen again
            // if it passed the filter.
            if (selected != null && lbxItems.Items.Contains(selected))
                lbxItems.SelectedItem = selected;
            lbxItems.EndUpdate();
        }

        private void TbxSearch_TextChanged(object sender, EventArgs e)
        {
            ShowItems();
        }

        private void LbxItems_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Clearing or refilling the list can leave nothing selected; that case raises no
            // event.
            if (lbxItems.SelectedItem == null)
                return;

            EventHandler<SelectedItemChangedEventArgs> handler = SelectedItemChanged;
            if (handler != null)
                handler(this, new SelectedItemChangedEventArgs(SelectedItem));
        }
    }
}
