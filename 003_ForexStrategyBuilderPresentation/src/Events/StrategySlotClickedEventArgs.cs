/*
 * Event data carrying the clicked slot's number; any int is accepted, with no range check.
 */
using System;

namespace ForexStrategyBuilder.Presentation.Events
{
    public class StrategySlotClickedEventArgs : EventArgs
    {
        public StrategySlotClickedEventArgs(int slotNumber)
        {
            SlotNumber = slotNumber;
        }

        public int SlotNumber { get; set; }
    }
}
