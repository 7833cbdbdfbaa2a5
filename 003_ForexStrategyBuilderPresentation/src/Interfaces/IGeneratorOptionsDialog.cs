using System;
using System.Windows.Forms;
using ForexStrategyBuilder.Infrastructure.Entities;

namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// The Interface for the Generator of Strategies Options Page Presenter
    /// </summary>
    public interface IGeneratorOptionsDialog
    {
        /// <summary>
        /// Gets or sets options visibility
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

        /// <summary>
        /// Sets the options controls
        /// </summary>
        void SetOptions(GeneratorOptions options);

        /// <summary>
        /// Gets the options from the options controls
        /// </summary>
        GeneratorOptions Options { get; }

        /// <summary>
        /// Raised by the close button of the dialog.
        /// </summary>
        event EventHandler<EventArgs> CloseClicked;

        /// <summary>
        /// Raised when the user applies the options; the owner reads the Options property.
        /// </summary>
        event EventHandler<EventArgs> AcceptClicked;

        /// <summary>
        /// Raised when the user discards the edits made in the dialog.
        /// </summary>
        event EventHandler<EventArgs> CancelClicked;

        /// <summary>
        /// Raised when the user asks to restore the default options.
        /// </summary>
        event EventHandler<EventArgs> ResetClicked;

        /// <summary>
        /// Raised on every option change before it is accepted.
        /// </summary>
        event EventHandler<EventArgs> OptionChanged;
    }
}
