namespace ForexStrategyBuilder.Presentation.Controls.DragDropList
{
    /// <summary>
    /// Drag Drop Operation.
    /// </summary>
    public enum DropOperation
    {
        /// <summary>
        /// Successful reordering.
        /// </summary>
        Reorder,

        /// <summary>
        /// Successful cross-list move.
        /// Move to the target (this) list.
        /// </summary>
        MoveToHere,

        /// <summary>
        /// Successful cross-list copy.
        /// Copy to the target (this) list.
        /// </summary>
        CopyToHere,

        /// <summary>
        /// Successful cross-list move.
        /// Move from the source (this) list.
        /// </summary>
        MoveFromHere,

        /// <summary>
        /// Successful cross-list copy.
        /// Copy from the source (this) list.
        /// </summary>
        CopyFromHere
    }
}
