/*
 * Provides UI helpers: text for a SlotTypes value, the sorting method names, and a method that
 * takes a selected and a current text along with a WinForms ToolStripDropDownButton.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using ForexStrategyBuilder.Infrastructure.Enums;

namespace ForexStrategyBuilder.Infrastructure.Interfaces
{
    public interface IPresentationUtils
    {
        string SlotTypeToString(SlotTypes slotType);
        IEnumerable<string> SortingMethodNames { get; }
        void DecorateDropDownButtonSelectedItem(
            string selectedText,
            string currentText,
            ToolStripDropDownButton button);
    }
}
