using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace ForexStrategyBuilder.Presentation.Controls.DragDropList
{
    /// <summary>
    /// A list box whose items the user reorders by dragging them. Items can also be moved or
    /// copied (with Ctrl) to another such list of the same DragDropGroup, as far as the flags of
    /// both lists allow. Every drop raises Dropped after the items are in place.
    /// </summary>
    public class DragDropListBox : ListBox, IDragDropSource
    {
        private Point dragStart;
        private bool isDragStarting;
        private int[] draggedIndices = new int[0];

        public DragDropListBox()
        {
            IsDragDropCopySource = true;
            IsDragDropMoveSource = true;
            IsDragDropTarget = true;
            DragDropGroup = string.Empty;
        }

        public event EventHandler<DroppedEventArgs> Dropped;

        [DefaultValue("")]
        public string DragDropGroup { get; set; }

        [DefaultValue(true)]
        public bool IsDragDropCopySource { get; set; }

        [DefaultValue(true)]
        public bool IsDragDropMoveSource { get; set; }

        /// <summary>
        /// Whether items of another list may be dropped here; reordering is always allowed.
        /// </summary>
        [DefaultValue(true)]
        public bool IsDragDropTarget { get; set; }

        public object[] GetSelectedItems()
        {
            return draggedIndices.Select(index => Items[index]).ToArray();
        }

        /// <summary>
        /// The row index is moved up by the removed items that stood above it.
        /// </summary>
        public void RemoveSelectedItems(ref int rowIndexToAjust)
        {
            foreach (int index in draggedIndices.OrderByDescending(i => i))
            {
                Items.RemoveAt(index);
                if (index < rowIndexToAjust)
                    rowIndexToAjust--;
            }
        }

        public void OnDropped(DroppedEventArgs e)
        {
            EventHandler<DroppedEventArgs> handler = Dropped;
            if (handler != null)
                handler(this, e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            isDragStarting = e.Button == MouseButtons.Left && IndexFromPoint(e.Location) >= 0;
            dragStart = e.Location;
            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (!isDragStarting || e.Button != MouseButtons.Left)
                return;

            Size dragSize = SystemInformation.DragSize;
            if (Math.Abs(e.X - dragStart.X) < dragSize.Width && Math.Abs(e.Y - dragStart.Y) < dragSize.Height)
                return;

            isDragStarting = false;
            // Mono selects the item under the pointer on release, before the drop, so the dragged
            // items are the ones selected now.
            draggedIndices = SelectedIndices.Cast<int>().ToArray();
            DoDragDrop(this, DragDropEffects.Move | DragDropEffects.Copy);
        }

        protected override void OnDragOver(DragEventArgs drgevent)
        {
            base.OnDragOver(drgevent);
            drgevent.Effect = DropEffect(drgevent);
        }

        protected override void OnDragDrop(DragEventArgs drgevent)
        {
            base.OnDragDrop(drgevent);
            DragDropEffects effect = DropEffect(drgevent);
            if (effect == DragDropEffects.None)
                return;

            var source = (DragDropListBox) drgevent.Data.GetData(typeof (DragDropListBox));
            int index = IndexFromPoint(PointToClient(new Point(drgevent.X, drgevent.Y)));
            if (index < 0)
                index = Items.Count;

            object[] items = source.GetSelectedItems();
            if (source == this || effect == DragDropEffects.Move)
                source.RemoveSelectedItems(ref index);
            if (source != this)
                index = Math.Min(index, Items.Count);

            ClearSelected();
            for (int i = 0; i < items.Length; i++)
            {
                Items.Insert(index + i, items[i]);
                SetSelected(index + i, true);
            }

            if (source == this)
            {
                OnDropped(new DroppedEventArgs(DropOperation.Reorder, this, this, items));
                return;
            }

            bool isMove = effect == DragDropEffects.Move;
            OnDropped(new DroppedEventArgs(isMove ? DropOperation.MoveToHere : DropOperation.CopyToHere, source, this, items));
            source.OnDropped(new DroppedEventArgs(isMove ? DropOperation.MoveFromHere : DropOperation.CopyFromHere, source, this, items));
        }

        private DragDropEffects DropEffect(DragEventArgs drgevent)
        {
            var source = drgevent.Data.GetData(typeof (DragDropListBox)) as DragDropListBox;
            if (source == null)
                return DragDropEffects.None;
            if (source == this)
                return DragDropEffects.Move;
            if (!IsDragDropTarget || source.DragDropGroup != DragDropGroup)
                return DragDropEffects.None;
            bool isCopy = (drgevent.KeyState & 8) == 8;
            if (isCopy && source.IsDragDropCopySource)
                return DragDropEffects.Copy;
            return source.IsDragDropMoveSource ? DragDropEffects.Move : DragDropEffects.None;
        }
    }
}
