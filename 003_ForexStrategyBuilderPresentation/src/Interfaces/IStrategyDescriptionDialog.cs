/*
 * Defines the description editor panel, hosted through Parent, Dock and Visible, which holds the
 * strategy name and the description text. Edits and button clicks are raised as five
 * EventHandler<EventArgs> events.
 */
using System;
using System.Windows.Forms;

namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// Interface. Methods that the strategy description dialog must implement.
    /// </summary>
    public interface IStrategyDescriptionDialog
    {
        string Description { get; set; }

        bool Visible { get; set; }

        Control Parent { get; set; }

        DockStyle Dock { get; set; }

        string StrategyName { get; set; }

        void CloseControl();

        event EventHandler<EventArgs> DescriptionChanged;

        event EventHandler<EventArgs> CloseClicked;

        event EventHandler<EventArgs> AcceptClicked;

        event EventHandler<EventArgs> CancelClicked;

        event EventHandler<EventArgs> ResetClicked;
    }
}
