/*
 * Strategy properties dialog view, hosted as a docked child control. It takes properties plus a
 * reversing-lock flag through SetStrategyProperties and exposes the edited result through
 * StrategyProperties. Close, accept, cancel, reset and option changes are reported as events.
 */
using System;
using System.Windows.Forms;
using ForexStrategyBuilder.Infrastructure.Entities;

namespace ForexStrategyBuilder.Presentation.Interfaces
{
    public interface IStrategyPropertiesDialog
    {
        bool Visible { get; set; }
        Control Parent { get; set; }
        DockStyle Dock { get; set; }

        StrategyProperties StrategyProperties { get; }

        void SetStrategyProperties(StrategyProperties properties, bool isReversingLocked);

        event EventHandler<EventArgs> CloseClicked;
        event EventHandler<EventArgs> AcceptClicked;
        event EventHandler<EventArgs> CancelClicked;
        event EventHandler<EventArgs> ResetClicked;
        event EventHandler<EventArgs> OptionChanged;
    }
}
