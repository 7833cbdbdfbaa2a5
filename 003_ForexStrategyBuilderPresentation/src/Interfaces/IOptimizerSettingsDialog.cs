/*
 * Defines the optimizer settings panel, placed in a host through Parent, Dock and Visible. It
 * reports user actions through six EventHandler<EventArgs> events. The presenter pushes values in
 * with SetSettings and reads the result from Settings.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ForexStrategyBuilder.Infrastructure.Entities;

namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// Interface for the optimizer params dialog.
    /// </summary>
    public interface IOptimizerSettingsDialog
    {
        bool Visible { get; set; }

        Control Parent { get; set; }

        DockStyle Dock { get; set; }

        bool OptionsEnabled { get; set; }

        /// <summary>
        /// Get-only, so new values can enter only through SetSettings.
        /// </summary>
        OptimizerSettings Settings { get; }

        /// <summary>
        /// Supplies the sorting method names as a sequence of strings that can also be read back.
        /// </summary>
        IEnumerable<string> SortingMethodNames { get; set; }

        void SetSettings(OptimizerSettings settings);

        event EventHandler<EventArgs> NavigateAcceptanceCriteriaClicked;

        event EventHandler<EventArgs> CloseClicked;

        event EventHandler<EventArgs> AcceptClicked;

        event EventHandler<EventArgs> CancelClicked;

        event EventHandler<EventArgs> ResetClicked;

        event EventHandler<EventArgs> OptionChanged;
    }
}
