/*
 * Event data carrying the number of the closing slot, stored unchecked and settable afterwards.
 */
using System;

namespace ForexStrategyBuilder.Presentation.Events
{
    public class StrategySlotClosingEventArgs : EventArgs
    {
        public StrategySlotClosingEventArgs(int slotNumber)
        {
            SlotNumber = slotNumber;
        }

        public int SlotNumber { get; set; }
    }
}
