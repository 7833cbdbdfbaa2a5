namespace ForexStrategyBuilder.Presentation.Controls.DragDropList
{
    /// <summary>
    /// Drag Drop interface
    /// </summary>
    public interface IDragDropSource
    {
        /// <summary>
        /// A string that identifies the drag-and-drop group.
        /// </summary>
        string DragDropGroup { get; }

        /// <summary>
        /// A bool value that identifies if the Control can be a copy source.
        /// </summary>
        bool IsDragDropCopySource { get; }

        /// <summary>
        /// A bool value that identifies if the Control can be a move source.
        /// </summary>
        bool IsDragDropMoveSource { get; }

        /// <summary>
        /// Returns selected items to drag.
        /// </summary>
        object[] GetSelectedItems();

        /// <summary>
        /// Removes selected items
        /// </summary>
        void RemoveSelectedItems(ref int rowIndexToAjust);

        /// <summary>
        /// Handles the drop event.
        /// </summary>
        /// <param name="e"></param>
        void OnDropped(DroppedEventArgs e);
    }
}
