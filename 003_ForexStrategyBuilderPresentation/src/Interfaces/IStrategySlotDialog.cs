/*
 * Slot dialog view for picking and editing one strategy slot's indicator, docked into a parent
 * control. It holds the indicator list, the list height and the chosen indicator name, and carries
 * the slot's state as a StrategySlotDto along with its slot number. Indicator selection, parameter
 * edits and list resizing are raised as events, alongside the accept, close, cancel and reset
 * buttons.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ForexStrategyBuilder.Presentation.Entities;
using ForexStrategyBuilder.Presentation.Events;

namespace ForexStrategyBuilder.Presentation.Interfaces
{
    public interface IStrategySlotDialog
    {
        Control Parent { get; set; }
        DockStyle Dock { get; set; }
        bool Visible { get; set; }
        bool Focus();

        int IndicatorsListHeight { get; set; }
        string[] IndicatorsList { get; set; }
        string IndicatorName { get; set; }
        int SlotNumber { get; set; }
        StrategySlotDto SlotDto { get; set; }

        void SetSymbolsList(IEnumerable<string> symbols);

        void SetUsePreviousBarValue(bool value);

        event EventHandler<EventArgs> AcceptClicked;
        event EventHandler<EventArgs> CloseClicked;
        event EventHandler<EventArgs> CancelClicked;
        event EventHandler<EventArgs> ResetClicked;
        event EventHandler<SelectedItemChangedEventArgs> SelectedIndicatorChanged;
        event EventHandler IndicatorParametersChanged;
        event EventHandler IndicatorsListResized;
    }
}
