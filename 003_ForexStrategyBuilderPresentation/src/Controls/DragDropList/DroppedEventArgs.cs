using System;

namespace ForexStrategyBuilder.Presentation.Controls.DragDropList
{
    /// <summary>
    /// Tells what a drop did: the operation, the lists it went between and the items dropped.
    /// </summary>
    public class DroppedEventArgs : EventArgs
    {
        public DroppedEventArgs(DropOperation operation, IDragDropSource source, IDragDropSource target,
                                object[] droppedItems)
        {
            Operation = operation;
            Source = source;
            Target = target;
            DroppedItems = droppedItems;
        }

        public DropOperation Operation { get; private set; }

        public IDragDropSource Source { get; private set; }

        public IDragDropSource Target { get; private set; }

        public object[] DroppedItems { get; private set; }
    }
}
