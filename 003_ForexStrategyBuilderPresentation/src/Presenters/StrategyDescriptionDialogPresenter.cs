/*
 * Connects a description dialog to the strategy holder and undo history for one named strategy.
 * SetView wires dialog and aggregator events and must come before SetStrategyName, which loads the
 * text into the dialog; CloseControl detaches all handlers and drops the dialog. The description
 * field holds the last loaded or committed text: Accept and Close commit the dialog's text, Cancel
 * restores and commits the remembered text, Reset only clears the dialog. Each commit writes the
 * strategy back, marks it dirty and pushes it to undo.
 */
using System;
using ForexStrategyBuilder.Infrastructure.Events;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Presentation.Interfaces;

namespace ForexStrategyBuilder.Presentation.Presenters
{
    public class StrategyDescriptionDialogPresenter : IStrategyDescriptionDialogPresenter
    {
        private readonly IEventAggregator eventAggregator;
        private readonly IStrategyHolder strategyHolder;
        private readonly IUndoManager undoManager;
        /// <summary>
        /// Last text loaded from the holder or committed from the dialog; Cancel reverts to it.
        /// </summary>
        private string description;
        private string strategyName;
        private IStrategyDescriptionDialog descriptionDialog;

        public StrategyDescriptionDialogPresenter(IStrategyHolder strategyHolder, IEventAggregator eventAggregator, IUndoManager undoManager)
        {
            if (strategyHolder == null)
                throw new ArgumentNullException("strategyHolder");
            if (eventAggregator == null)
                throw new ArgumentNullException("eventAggregator");
            if (undoManager == null)
                throw new ArgumentNullException("undoManager");
            this.strategyHolder = strategyHolder;
            this.eventAggregator = eventAggregator;
            this.undoManager = undoManager;
        }

        /// <summary>
        /// Must run before SetStrategyName and before any handler fires, since they all dereference
        /// descriptionDialog.
        /// </summary>
        public void SetView(IStrategyDescriptionDialog descriptionDialog)
        {
            this.descriptionDialog = descriptionDialog;
            this.descriptionDialog.CloseClicked += DescriptionDialogCloseClicked;
            this.descriptionDialog.AcceptClicked += DescriptionDialogAcceptClicked;
            this.descriptionDialog.CancelClicked += DescriptionDialogCancelClicked;
            this.descriptionDialog.ResetClicked += DescriptionDialogResetClicked;
            this.descriptionDialog.DescriptionChanged += DescriptionDialogDescriptionChanged;
            eventAggregator.StrategyRenamed += EventAggregatorStrategyRenamed;
            eventAggregator.UndoClicked += EventAggregatorUndoClicked;
            eventAggregator.RedoClicked += EventAggregatorRedoClicked;
        }

        public void SetStrategyName(string name)
        {
            strategyName = name;
            LoadDescription();
        }

        public void CloseControl()
        {
            descriptionDialog.CloseClicked -= DescriptionDialogCloseClicked;
            descriptionDialog.AcceptClicked -= DescriptionDialogAcceptClicked;
            descriptionDialog.CancelClicked -= DescriptionDialogCancelClicked;
            descriptionDialog.ResetClicked -= DescriptionDialogResetClicked;
            descriptionDialog.DescriptionChanged -= DescriptionDialogDescriptionChanged;
            eventAggregator.StrategyRenamed -= EventAggregatorStrategyRenamed;
            eventAggregator.UndoClicked -= EventAggregatorUndoClicked;
            eventAggregator.RedoClicked -= EventAggregatorRedoClicked;
            // After this, SetView must be called again before SetStrategyName or an undo/redo
            // reload can reach the dialog.
            descriptionDialog = null;
        }

        private void EventAggregatorStrategyRenamed(object sender, StrategyRenamedEventArgs e)
        {
            // Renames of other strategies are ignored; following this one keeps later lookups by
            // name pointing at the same strategy.
            if (e.OldName != strategyName)
            {
                return;
            }
            strategyName = e.NewName;
        }

        private void DescriptionDialogDescriptionChanged(object sender, EventArgs e)
        {
        }

        private void DescriptionDialogCloseClicked(object sender, EventArgs e)
        {
            description = descriptionDialog.Description;
            SetDescription(descriptionDialog.Description);
        }

        private void DescriptionDialogResetClicked(object sender, EventArgs e)
        {
            // Reset only clears the dialog text; nothing is stored until Accept, Close or Cancel.
            descriptionDialog.Description = string.Empty;
        }

        private void DescriptionDialogAcceptClicked(object sender, EventArgs e)
        {
            description = descriptionDialog.Description;
            SetDescription(descriptionDialog.Description);
        }

        private void DescriptionDialogCancelClicked(object sender, EventArgs e)
        {
            // Cancel both restores the dialog and commits the remembered text, so it also marks
            // the strategy dirty and pushes an undo entry.
            descriptionDialog.Description = description;
            SetDescription(description);
        }

        private void EventAggregatorRedoClicked(object sender, EventArgs e)
        {
            // Only the presenter of the active strategy reloads its text after undo or redo.
            if (strategyHolder.ActiveStrategyName != strategyName)
            {
                return;
            }
            LoadDescription();
        }

        private void EventAggregatorUndoClicked(object sender, EventArgs e)
        {
            if (strategyHolder.ActiveStrategyName != strategyName)
            {
                return;
            }
            LoadDescription();
        }

        private void LoadDescription()
        {
            description = strategyHolder.StrategyDescription(strategyName);
            descriptionDialog.Description = description;
        }

        private void SetDescription(string newDescription)
        {
            // Order: write the strategy back, mark it dirty, then push the same strategy to undo.
            var strategy = strategyHolder.GetStrategy(strategyName);
            strategy.Description = newDescription;
            strategyHolder.SetStrategy(strategy);
            strategyHolder.SetIsDirtyStatus(strategyName);
            undoManager.Push(strategy);
        }
    }
}
