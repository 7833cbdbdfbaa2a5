using ForexStrategyBuilder.Infrastructure.Events;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using System;
using System.Collections.Generic;

namespace ForexStrategyBuilder.Core
{
    /// <summary>
    /// UndoManager for the available strategies.
    /// Undo and redo capacity of 100 steps.
    /// </summary>
    public sealed class UndoManager : IUndoManager
    {
        #region Private variables

        // Current strategy hash index
        // <strategy name, current hash>
        private readonly Dictionary<string, string> currentIndex = new Dictionary<string, string>();

        // The index undo stacks
        // Each element represents a forex strategy.
        // When the strategy is undone it goes to the REDO stack.
        // <strategy name, list>
        private readonly Dictionary<string, List<IStrategy>> strategies = new Dictionary<string, List<IStrategy>>();
        // The index redo stack
        // When the strategy is set as a CURRENT element from the UNDO stack,
        // it goes to the REDO stack.
        // When a new CURRENT element is set, the whole REDO stack is erased.
        // <strategy name, list>
        private readonly Dictionary<string, List<IStrategy>> undoneStrategies = new Dictionary<string, List<IStrategy>>();

        #endregion // Private variables
        #region IUndoManager events

        public event EventHandler<StrategyChangedEventArgs> UndoAvailable;
        public event EventHandler<StrategyChangedEventArgs> UndoNotAvailable;
        public event EventHandler<StrategyChangedEventArgs> RedoAvailable;
        public event EventHandler<StrategyChangedEventArgs> RedoNotAvailable;

        #endregion // IUndoManager events
        #region Private methods

        private void WriteCurrentIndex(string strategyName, IStrategy strategy)
        {
            if (!currentIndex.ContainsKey(strategyName))
                currentIndex.Add(strategyName, strategy.StrategyHash);
            else
                currentIndex[strategyName] = strategy.StrategyHash;
        }

        /// <summary>
        /// Compares only against the current step, not the whole history. Returning to an older
        /// state is still recorded as a new step.
        /// </summary>
        private bool SameStrategyContained(IStrategy strategy)
        {
            string strategyName = strategy.StrategyName;

            // There is no such key
            if (!strategies.ContainsKey(strategyName))
                return false;

            // There are no such elements
            if (strategies[strategyName].Count < 1)
                return false;

            // This is a new strategy
            if (!currentIndex.ContainsKey(strategyName))
                return false;

            // Equal hash strings are treated as the same strategy.
            return currentIndex[strategyName] == strategy.StrategyHash;
        }

        /// <summary>
        /// More than one, because the bottom step cannot be undone.
        /// </summary>
        private bool UndoAvailableCheck(string strategyName)
        {
            if (!strategies.ContainsKey(strategyName))
                return false;
            return (strategies[strategyName].Count > 1);
        }

        private bool RedoAvailableCheck(string strategyName)
        {
            if (!undoneStrategies.ContainsKey(strategyName))
                return false;
            return (undoneStrategies[strategyName].Count > 0);
        }

        private void SignalUndoNotAvailable(StrategyChangedEventArgs eventArgs)
        {
            if (UndoNotAvailable != null)
                UndoNotAvailable(this, eventArgs);
        }

        private void SignalRedoNotAvailable(StrategyChangedEventArgs eventArgs)
        {
            if (RedoNotAvailable != null)
                RedoNotAvailable(this, eventArgs);
        }

        private void SignalUndoAvailable(StrategyChangedEventArgs eventArgs)
        {
            if (UndoAvailable != null)
                UndoAvailable(this, eventArgs);
        }

        private void SignalRedoAvailable(StrategyChangedEventArgs eventArgs)
        {
            if (RedoAvailable != null)
                RedoAvailable(this, eventArgs);
        }

        #endregion // Private methods
        #region IUndoManager methods

        /// <summary>
        /// Records the strategy as the new current step, clears redo and raises events. A strategy
        /// whose hash equals the current hash is skipped, so redo history survives a push of the
        /// unchanged strategy.
        /// </summary>
        public void Push(IStrategy strategy)
        {
            // There is no reason to write the same strategy
            if (SameStrategyContained(strategy))
                return;

            string strategyName = strategy.StrategyName;
            if (!strategies.ContainsKey(strategyName))
                strategies.Add(strategyName, new List<IStrategy>());

            // If there are more then 100 steps, then remove the first 10 elements.
            if (strategies[strategyName].Count > 100)
                strategies[strategyName].RemoveRange(0, 10);

            // The CURRENT strategy is the last element of the UNDO stack.
            // Erase the whole REDO stack.
            if (undoneStrategies.ContainsKey(strategyName))
                undoneStrategies[strategyName].Clear();

            // The trim above runs before this add, so a list of 101 drops to 91 and ends at 92. A
            // list therefore never holds more than 101 steps.
            strategies[strategyName].Add(strategy.ShallowCopy());

            // A single step gives nothing to go back to, so the first push of a name raises
            // UndoNotAvailable.
            if (strategies[strategyName].Count > 1)
                SignalUndoAvailable(new StrategyChangedEventArgs(strategyName));
            else
                SignalUndoNotAvailable(new StrategyChangedEventArgs(strategyName));
            SignalRedoNotAvailable(new StrategyChangedEventArgs(strategyName));

            // Written after the duplicate check, so the check in this call compares against the
            // previous current step.
            WriteCurrentIndex(strategyName, strategy);
        }

        /// <summary>
        /// Moves the current step (the top of the list) onto the redo list and returns the step
        /// beneath it, which becomes current. Returns null for an unknown name or when one step
        /// remains; the bottom step is never undone.
        /// </summary>
        public IStrategy Undo(string strategyName)
        {
            int strategyCount = 0;
            IStrategy removedStrategy = null, undoneStrategy = null;

            // There is no such name
            if (!strategies.ContainsKey(strategyName))
                return null;

            // There are no strategies to move to the undone list
            // One is always remaining within the undo stack
            if (strategies[strategyName].Count < 2)
                return null;

            strategyCount = strategies[strategyName].Count - 1;
            removedStrategy = strategies[strategyName][strategyCount].ShallowCopy();
            strategies[strategyName].RemoveAt(strategyCount);

            // No Redo buffer
            if (!undoneStrategies.ContainsKey(strategyName))
                undoneStrategies.Add(strategyName, new List<IStrategy>());
            undoneStrategies[strategyName].Add(removedStrategy);

            // After the removal this is the new top, which is the current step.
            strategyCount = strategies[strategyName].Count - 1;
            undoneStrategy = strategies[strategyName][strategyCount].ShallowCopy();

            SignalRedoAvailable(new StrategyChangedEventArgs(strategyName));
            // UndoAvailable is not raised here; the state last signalled stands.
            if (strategies[strategyName].Count < 2)
                SignalUndoNotAvailable(new StrategyChangedEventArgs(strategyName));

            // Write the current index
            WriteCurrentIndex(strategyName, undoneStrategy);

            return undoneStrategy;
        }

        /// <summary>
        /// Moves the most recently undone step back onto the undo list and returns it. The
        /// strategies key exists here: undoneStrategies gets a key only in Undo after that check,
        /// and ResetUndoStack removes both.
        /// </summary>
        public IStrategy Redo(string strategyName)
        {
            int undoneCount = 0;
            IStrategy removedUndo = null;

            // There is no such name
            if (!undoneStrategies.ContainsKey(strategyName))
                return null;

            // There are no strategies to move back to the undo list
            if (undoneStrategies[strategyName].Count < 1)
                return null;

            // Last undone, first redone.
            undoneCount = undoneStrategies[strategyName].Count - 1;
            removedUndo = undoneStrategies[strategyName][undoneCount].ShallowCopy();
            undoneStrategies[strategyName].RemoveAt(undoneCount);

            strategies[strategyName].Add(removedUndo);

            SignalUndoAvailable(new StrategyChangedEventArgs(strategyName));
            if (undoneStrategies[strategyName].Count < 1)
                SignalRedoNotAvailable(new StrategyChangedEventArgs(strategyName));

            // Write the current index
            WriteCurrentIndex(strategyName, removedUndo);

            return removedUndo;
        }

        /// <summary>
        /// Forgets all history of the name, so the next Push starts fresh and is never skipped as a
        /// duplicate.
        /// </summary>
        public void ResetUndoStack(string strategyName)
        {
            if (strategies.ContainsKey(strategyName))
                strategies.Remove(strategyName);
            if (undoneStrategies.ContainsKey(strategyName))
                undoneStrategies.Remove(strategyName);
            if (currentIndex.ContainsKey(strategyName))
                currentIndex.Remove(strategyName);

            SignalUndoNotAvailable(new StrategyChangedEventArgs(strategyName));
            SignalRedoNotAvailable(new StrategyChangedEventArgs(strategyName));
        }

        /// <summary>
        /// Raises only the "available" events; never the "not available" ones.
        /// </summary>
        public void EnableUndoRedo(string strategyName)
        {
            StrategyChangedEventArgs eventArgs = new StrategyChangedEventArgs(strategyName);
            if (UndoAvailableCheck(strategyName))
                SignalUndoAvailable(eventArgs);
            if (RedoAvailableCheck(strategyName))
                SignalRedoAvailable(eventArgs);
        }

        /// <summary>
        /// Raises both "not available" events whatever history is stored; the history itself is
        /// kept.
        /// </summary>
        public void DisableUndoRedo(string strategyName)
        {
            StrategyChangedEventArgs eventArgs = new StrategyChangedEventArgs(strategyName);
            SignalUndoNotAvailable(eventArgs);
            SignalRedoNotAvailable(eventArgs);
        }

        #endregion // IUndoManager methods
    }
}
