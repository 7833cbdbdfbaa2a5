using ForexStrategyBuilder.Infrastructure.Events;
using System;

namespace ForexStrategyBuilder.Infrastructure.Interfaces
{
    /// <summary>
    /// This class keeps an tack the last visited states of the strategy.
    /// Used for reversal states if anything goood happen to be.
    /// </summary>
    public interface IUndoManager
    {
        /// <summary>
        /// Pushes a copy of the specified strategy to the doStrategy stack.
        /// </summary>
        void Push(IStrategy strategy);

        /// <summary>Removes the visible copy from the stack.</summary>
        IStrategy Undo(string strategyName);

        /// <summary>
        /// Brings back the state that the last Undo removed, for the named strategy.
        /// </summary>
        IStrategy Redo(string strategyName);

        /// <summary>Resets the Undo/Redo stack of the specified strategy.</summary>
        void ResetUndoStack(string strategyName);

        /// <summary>
        /// Lets Push store states for this strategy again.
        /// </summary>
        void EnableUndoRedo(string strategyName);
        /// <summary>
        /// Stops storing states for this strategy, for example during batch changes.
        /// </summary>
        void DisableUndoRedo(string strategyName);

        /// <summary>
        /// These four events tell the UI when to enable or disable the undo and redo commands for a
        /// strategy.
        /// </summary>
        event EventHandler<StrategyChangedEventArgs> UndoAvailable;
        event EventHandler<StrategyChangedEventArgs> UndoNotAvailable;

        event EventHandler<StrategyChangedEventArgs> RedoAvailable;
        event EventHandler<StrategyChangedEventArgs> RedoNotAvailable;
    }
}
