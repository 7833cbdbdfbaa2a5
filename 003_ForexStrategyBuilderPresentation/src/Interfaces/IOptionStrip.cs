using System;

namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// Interface, defining the visual methods and behavior of an Option Strip which is a custom usercontrol.
    /// </summary>
    public interface IOptionStrip
    {
        string OptionText { get; set; }

        bool Enabled { get; set; }

        /// <summary>
        /// Hides the option without removing it from the layout.
        /// </summary>
        bool HideOption { get; set; }

        event EventHandler OptionChanged;
    }
}
