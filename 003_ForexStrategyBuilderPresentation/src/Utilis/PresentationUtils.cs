using System.Collections.Generic;
using System.Windows.Forms;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Interfaces;

namespace ForexStrategyBuilder.Presentation.Utilis
{
    /// <summary>
    /// The English captions of slot types and sorting methods, which the callers translate, and
    /// the marking of a drop-down button's chosen item.
    /// </summary>
    public class PresentationUtils : IPresentationUtils
    {
        private static readonly string[] SortingNames =
            {
                "Balance", "System Quality Number", "Sharpe Ratio", "Max Drawdown", "Annualized Profit",
                "Average HPR", "Geometric HPR", "Profit Factor", "Win / Loss Ratio"
            };

        public string SlotTypeToString(SlotTypes slotType)
        {
            switch (slotType)
            {
                case SlotTypes.Open:
                    return "Opening Point of the Position";
                case SlotTypes.OpenFilter:
                    return "Opening Logic Condition";
                case SlotTypes.Close:
                    return "Closing Point of the Position";
                default:
                    return "Closing Logic Condition";
            }
        }

        /// <summary>
        /// In the order of SortingMethod, so a name's index is the method's value.
        /// </summary>
        public IEnumerable<string> SortingMethodNames
        {
            get { return SortingNames; }
        }

        /// <summary>
        /// Checks the item whose text is the selected text and unchecks the others.
        /// </summary>
        public void DecorateDropDownButtonSelectedItem(string selectedText, string currentText,
                                                       ToolStripDropDownButton button)
        {
            foreach (ToolStripItem item in button.DropDownItems)
            {
                var menuItem = item as ToolStripMenuItem;
                if (menuItem != null)
                    menuItem.Checked = menuItem.Text == selectedText;
            }
        }
    }
}
