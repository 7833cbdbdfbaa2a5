using System.Windows.Forms;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Presentation.Controls;

namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// Contract for the panel that shows the strategy slots. Members mirror those of a Windows
    /// Forms control, so an implementing control satisfies Parent, Dock, Visible and Click without
    /// extra code.
    /// </summary>
    public interface IStrategyLayout
    {
        /// <summary>
        /// Gets and sets the slot size.
        /// </summary>
        SlotSize SlotSize { get; set; }

        /// <summary>
        /// Gets and sets the indicators participating in filter calculations.
        /// </summary>
        string[] ClosingIndWithFilters { get; set; }

        /// <summary>
        /// Shows or hides AddFilter buttons at the end of the lists.
        /// </summary>
        bool ShowAddSlotButtons { set; }

        /// <summary>
        /// Shows or hides RemoveFilter buttons on candidate place.
        /// </summary>
        bool ShowRemoveSlotButtons { set; }

        /// <summary>
        /// Shows or hides the padlock image.
        /// </summary>
        bool ShowPadlockImg { set; }

        /// <summary>
        /// Strategy tooltip panel.
        /// </summary>
        ToolTipPanel PnlToolTip { get; set; }

        /// <summary>
        /// Gets or sets the parent control.
        /// </summary>
        Control Parent { get; set; }

        /// <summary>
        /// Gets or sets docking mode that determines how the control will resize within its parent.
        /// </summary>
        DockStyle Dock { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the control and all its child controls are displayed. 
        /// </summary>
        bool Visible { get; set; }

        /// <summary>
        /// Gets and sets the active slot number.
        /// </summary>
        int ActiveSlot { get; set; }

        /// <summary>
        /// Controls visibility of the ToolTip panel.
        /// </summary>
        bool ShowToolTipPanel { get; set; }

        /// <summary>
        /// Gets or sets tooltip for Properties slot.
        /// </summary>
        string PropertiesSlotToolTipText { get; set; }

        /// <summary>
        /// Gets or sets tooltip for Indicator slot.
        /// </summary>
        string IndicatorSlotToolTipText { get; set; }

        /// <summary>
        /// Repaints Selection of current slot and the mark on the results slot.
        /// </summary>
        void RepaintStrategyControls();

        /// <summary>
        /// Updates the placement from scratch. 
        /// </summary>
        void RearrangeStrategyControls();

        /// <summary>
        /// Updates the info in the properties ToolTip.
        /// </summary>
        void InvalidateStrategyProperties(IStrategy newStrategy);

        /// <summary>
        /// Updates the info in the slot ToolTip.
        /// </summary>
        void InvalidateStrategySlot(IStrategy strategy, int slotNumber);

        /// <summary>
        /// Replaces the slot controls to match the given strategy. The tooltip texts and ActiveSlot
        /// refer to the slots built here, so set them after this call.
        /// </summary>
        void RebuildStrategyControls(IStrategy newStrategy);

        /// <summary>
        /// Suspends mouse to keep the tooltip on the screen.
        /// </summary>
        void SuspendMouseHoverActivities();

        /// <summary>
        /// Detaches the handlers of the events below, so a discarded layout no longer calls back
        /// into its presenter.
        /// </summary>
        void ClearEvents();

        /// <summary>
        /// Raised by the AddFilter buttons shown through ShowAddSlotButtons, one event for the
        /// opening list and one for the closing list.
        /// </summary>
        event System.EventHandler AddOpenFilterClicked;
        event System.EventHandler AddCloseFilterClicked;
        event System.EventHandler PropertiesSlotClicked;
        event System.EventHandler<Events.StrategySlotClickedEventArgs> StrategySlotClicked;
        /// <summary>
        /// Raised before a slot is removed, so a handler can act on the slot while it still exists.
        /// </summary>
        event System.EventHandler<Events.StrategySlotClosingEventArgs> StrategySlotClosing;
        event System.EventHandler Click;

        /// <summary>
        /// Builds the tooltip panel that PnlToolTip and ShowToolTipPanel work with.
        /// </summary>
        void InitializeToolTipPanel();
    }
}
