using System.Collections.Generic;
using System.Windows.Forms;

namespace ForexStrategyBuilder.Presentation.Controls
{
    /// <summary>
    /// A tab control whose headers show a caption of their own, given with the page, while each
    /// page keeps its Text.
    /// </summary>
    public class FsbTabControl : ModernTabControl
    {
        private readonly Dictionary<TabPage, string> captions = new Dictionary<TabPage, string>();

        public FsbTabControl()
        {
            SizeMode = TabSizeMode.Fixed;
        }

        /// <summary>
        /// Height of the tab headers.
        /// </summary>
        public int HeaderHeight
        {
            get { return ItemSize.Height; }
            set { ItemSize = new System.Drawing.Size(ItemSize.Width, value); }
        }

        /// <summary>
        /// Text of the selected page, not its caption.
        /// </summary>
        public string SelectedTabText
        {
            get { return SelectedTab == null ? string.Empty : SelectedTab.Text; }
        }

        public void AddTabPage(TabPage tabPage, string caption)
        {
            captions[tabPage] = caption;
            TabPages.Add(tabPage);
            ItemSize = new System.Drawing.Size(
                System.Math.Max(ItemSize.Width, TextRenderer.MeasureText(caption, Font).Width + 16), ItemSize.Height);
        }

        protected override string GetTabCaption(int index)
        {
            string caption;
            return captions.TryGetValue(TabPages[index], out caption) ? caption : base.GetTabCaption(index);
        }
    }
}
