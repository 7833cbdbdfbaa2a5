/*
 * Event data carrying the name of a selected item, set at construction and settable afterwards.
 */
using System;

namespace ForexStrategyBuilder.Presentation.Events
{
    public class SelectedItemChangedEventArgs : EventArgs
    {
        public SelectedItemChangedEventArgs(string itemName)
        {
            ItemName = itemName;
        }

        public string ItemName { get; set; }
    }
}
