using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ForexStrategyBuilder.Infrastructure.Entities;

namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// The Interface for the Generator of Strategies Settings Page Presenter
    /// </summary>
    public interface IGeneratorSettingsDialog
    {
        /// <summary>
        /// Gets or sets settings visibility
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
        /// Gets the Generator Settings
        /// </summary>
        GeneratorSettings Settings { get; }

        /// <summary>
        /// Gets or sets the SortingMethodNames
        /// </summary>
        IEnumerable<string> SortingMethodNames { get; set; }

        /// <summary>
        /// Sets the generator settings
        /// </summary>
        void SetSettings(GeneratorSettings settings);

        /// <summary>
        /// Raised when the user asks to go to the acceptance criteria; the presenter handles it
        /// through NavigateToAcceptanceCriteria.
        /// </summary>
        event EventHandler<EventArgs> NavigateAcceptanceCriteriaClicked;

        /// <summary>
        /// Raised by the close button of the dialog.
        /// </summary>
        event EventHandler<EventArgs> CloseClicked;

        /// <summary>
        /// Raised when the user applies the settings; the owner reads the Settings property.
        /// </summary>
        event EventHandler<EventArgs> AcceptClicked;

        /// <summary>
        /// Raised when the user discards the edits made in the dialog.
        /// </summary>
        event EventHandler<EventArgs> CancelClicked;

        /// <summary>
        /// Raised when the user asks to restore the default settings.
        /// </summary>
        event EventHandler<EventArgs> ResetClicked;

        /// <summary>
        /// Raised on every settings change before it is accepted.
        /// </summary>
        event EventHandler<EventArgs> OptionChanged;
    }
}
