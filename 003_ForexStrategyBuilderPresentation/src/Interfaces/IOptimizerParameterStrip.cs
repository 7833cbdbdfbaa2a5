using System;

namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// Interface for the optimizer parameter UI strip.
    /// </summary>
    public interface IOptimizerParameterStrip
    {
        /// <summary>
        /// Moves the strip to the value the optimizer has found.
        /// </summary>
        void SetNewValue(double value);
        
        /// <summary>
        /// Raised when the user changes the strip.
        /// </summary>
        event EventHandler OptionChanged;
    }
}
