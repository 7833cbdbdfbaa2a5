using System;
using System.Windows.Forms;
using ForexStrategyBuilder.Infrastructure.Entities;

namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// The Interface for the Generator of Strategies Indicators Page Presenter
    /// </summary>
    public interface IGeneratorIndicatorsDialog
    {
        /// <summary>
        /// Gets or sets indicatos visibility
        /// </summary>
        bool Visible { get; set; }

        /// <summary>
        /// Gets or sets the parent control of the dialog
        /// </summary>
        Control Parent { get; set; }

        /// <summary>
        /// Gets or sets the dialog docking
        /// </summary>
        DockStyle Dock { get; set; }

        /// <summary>
        /// Gets or sets whether the options are enabled
        /// </summary>
        bool OptionsEnabled { get; set; }

        /// <summary>Gets the indicators</summary>
        IndicatorNamesBySlots Indicators { get; }

        /// <summary>
        /// Sets the available indicators
        /// </summary>
        /// <param name="banned">The banned indicators</param>
        /// <param name="all">All available indicators</param>
        void SetIndicators(IndicatorNamesBySlots banned, IndicatorNamesBySlots all);

        /// <summary>
        /// Closes the indicators control
        /// </summary>
        void CloseControl();

        /// <summary>
        /// Raised by the close button of the dialog.
        /// </summary>
        event EventHandler<EventArgs> CloseClicked;

        /// <summary>
        /// Raised when the user applies the indicator choice; the owner reads the Indicators
        /// property.
        /// </summary>
        event EventHandler<EventArgs> AcceptClicked;

        /// <summary>
        /// Raised when the user discards the edits made in the dialog.
        /// </summary>
        event EventHandler<EventArgs> CancelClicked;

        /// <summary>
        /// Raised when the user asks to restore the default indicator choice.
        /// </summary>
        event EventHandler<EventArgs> ResetClicked;

        /// <summary>
        /// Raised on every change in the dialog before it is accepted, so the owner can follow
        /// edits as they are made.
        /// </summary>
        event EventHandler<EventArgs> OptionChanged;
    }
}
