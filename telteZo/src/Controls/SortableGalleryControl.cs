/*
 * A gallery control that lets the user reorder items by dragging them. A left press records the
 * point and the items to drag: the checked items, or the pressed item alone. Once the pointer
 * moves past the system drag size, a drag of that list starts. OnDragOver records whether the
 * pointer is over an item that is not being dragged, and the group painter reads this to draw a
 * drop mark. OnDragDrop moves the items, raises ItemsMoved and checks them again, while OnMouseUp
 * resets the drag state and also cleans up after drops and cancelled drags.
 */
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraBars.Ribbon.Gallery;
using DevExpress.XtraBars.Ribbon.ViewInfo;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace telteZo.Controls
{
    public class SortableGalleryControl : GalleryControl
    {
        /// <summary>
        /// Sentinel meaning no pending press; it lies far outside the control, so it never equals a
        /// real mouse location.
        /// </summary>
        private static Point InvalidPoint = new Point(-10000, -10000);

        public event EventHandler<ItemsMovedEventArgs> ItemsMoved = null;

        [DefaultValue(false)]
        public bool AllowDragDropSort { get; set; }
        /// <summary>
        /// True only while a drag is over an item that is not itself being dragged;
        /// SortableGalleryItemGroupPainter draws the drop mark only when it is set.
        /// </summary>
        public bool HasValidDropTarget { get; private set; }

        private Point downPoint;
        private GalleryItem downItem;
        private List<GalleryItem> checkedItems;

        /// <summary>
        /// Creating the sortable gallery here is what makes the casts in Gallery and GalleryInfo
        /// below valid.
        /// </summary>
        protected override GalleryControlGallery CreateGallery()
        {
            return new SortableGalleryControlGallery(this);
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public new SortableGalleryControlGallery Gallery
        {
            get { return (SortableGalleryControlGallery)base.Gallery; }
        }
        public new SortableGalleryControlGalleryViewInfo GalleryInfo
        {
            get { return (SortableGalleryControlGalleryViewInfo)Gallery.GalleryInfo; }
        }

        public SortableGalleryControl() : base()
        {
            downPoint = InvalidPoint;
            // Without AllowDrop the control would receive no DragOver or DragDrop events.
            AllowDrop = true;
        }

        protected virtual void OnItemsMoved(ItemsMovedEventArgs e)
        {
            if (ItemsMoved != null)
                ItemsMoved(this, e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            // remember the down point and item for a possible drag with the left button
            if (e.Button == MouseButtons.Left)
            {
                RibbonHitInfo hitInfo = GalleryInfo.CalcGalleryHitInfo(e.Location);

                downPoint = e.Location;
                downItem = hitInfo.GalleryItem;

                // If no modifier key is pressed and an unchecked item is hit, uncheck all checked items
                if (!ModifierKeys.HasFlag(Keys.Shift) && 
                    !ModifierKeys.HasFlag(Keys.Control) && 
                    hitInfo.GalleryItem != null && !hitInfo.GalleryItem.Checked)
                {            
                    foreach (GalleryItem item in Gallery.GetCheckedItems())
                        item.Checked = false;
                }

                // Get all checked items to be able to drag them all
                checkedItems = Gallery.GetCheckedItems();
                // With nothing checked, the pressed item alone is dragged. If the press hit empty
                // space, this list holds a single null, which the loops in OnDragDrop skip or stop
                // at.
                if (checkedItems.Count == 0)
                {
                    checkedItems = new List<GalleryItem>();
                    checkedItems.Add(hitInfo.GalleryItem);
                }
            }
        }
        protected override void OnQueryContinueDrag(QueryContinueDragEventArgs e)
        {
            base.OnQueryContinueDrag(e);

            Rectangle bounds = new Rectangle(Point.Empty, new Size(Width, Height));
            // If the button is already released while the pointer is back over this control with
            // no valid target, the drag is cancelled and the mouse-up cleanup runs by hand.
            if (MouseButtons != MouseButtons.Left && bounds.Contains(PointToClient(MousePosition)) && !HasValidDropTarget)
            {
                e.Action = DragAction.Cancel;
                OnMouseUp(new MouseEventArgs(MouseButtons, 0, MousePosition.X, MousePosition.Y, 0));
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Reset before the base handler, so the next move starts no drag and the Refresh
            // removes any drop mark.
            downPoint = InvalidPoint;
            checkedItems = null;
            HasValidDropTarget = false;
            Refresh();
            // An ArgumentOutOfRangeException from the base handler is swallowed; the reset above
            // has already happened.
            try
            {
                base.OnMouseUp(e);
            }
            catch (ArgumentOutOfRangeException)
            {
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            // no drag
            if (downPoint == InvalidPoint || checkedItems == null || e.Button != MouseButtons.Left)
                return;

            // start drag once the mouse moved beyond the drag size
            if (Math.Abs(e.Location.X - downPoint.X) > SystemInformation.DragSize.Width ||
                Math.Abs(e.Location.Y - downPoint.Y) > SystemInformation.DragSize.Height)
            {
                // DoDragDrop runs a modal loop and returns only when the drag ends. The list
                // itself is the drag data, so the drop handlers read it back by type. For example,
                // with a DragSize of 4×4, a move of 5 pixels along either axis starts the drag.
                DoDragDrop(checkedItems, DragDropEffects.Move);
            }
        }
        protected List<GalleryItem> GetDragItems(DragEventArgs e)
        {
            // Returns null when the data is not a List<GalleryItem>, such as data dragged in from
            // elsewhere.
            return e.Data.GetData(typeof(List<GalleryItem>)) as List<GalleryItem>;
        }

        protected override void OnDragOver(DragEventArgs e)
        {
            base.OnDragOver(e);

            // With sorting off, the effect is left as the base handler set it and no drop mark is
            // shown.
            if (!AllowDragDropSort)
                return;

            // Cleared first so every early return below leaves no drop mark; each Refresh
            // repaints, so the mark follows the pointer.
            HasValidDropTarget = false;

            // Remember dragged items
            List<GalleryItem> dragItems = GetDragItems(e);
            if (dragItems == null || dragItems.Count == 0)
            {
                e.Effect = DragDropEffects.None;
                Refresh();
                return;
            }

            // what user currently is pointing at
            RibbonHitInfo hitInfo = GalleryInfo.CalcGalleryHitInfo(PointToClient(new Point(e.X, e.Y)));

            // no valid target when no item is hit or the hit item is being dragged
            if (hitInfo.GalleryItem == null|| dragItems.Contains(hitInfo.GalleryItem))
            {
                e.Effect = DragDropEffects.None;
                Refresh();
                return;
            }

            e.Effect = DragDropEffects.Move;
            HasValidDropTarget = true;

            Refresh();
        }

        protected override void OnDragDrop(DragEventArgs e)
        {
            base.OnDragDrop(e);

            if (!AllowDragDropSort)
                return;

            // Remember dragged items
            List<GalleryItem> dragItems = GetDragItems(e);
            if (dragItems == null || dragItems.Count == 0)
                return;

            // what user drops on
            Point mousePoint = PointToClient(new Point(e.X, e.Y));

            RibbonHitInfo hitInfo = GalleryInfo.CalcGalleryHitInfo(mousePoint);
            // The same target rule as in OnDragOver, so a drop on empty space or on a dragged item
            // changes nothing.
            if (hitInfo.GalleryItem == null || dragItems.Contains(hitInfo.GalleryItem))
                return;

            // get hit gallery item
            GalleryItemViewInfo itemInfo = GalleryInfo.GetGalleryItemInfo(hitInfo.GalleryItem);

            // The target's index is read again after each removal, because removals can shift it.
            int groupindex = hitInfo.GalleryItem.GalleryGroup.Items.IndexOf(hitInfo.GalleryItem);

            // move all the items there
            for (var i = 0; i < dragItems.Count; i++)
            {
                GalleryItem dragItem = dragItems[i];
                if (dragItem != null)
                {
                    // get index of the dragged item in the target group
                    int srcIndex = hitInfo.GalleryItem.GalleryGroup.Items.IndexOf(dragItem);

                    // move the item
                    dragItem.GalleryGroup.Items.Remove(dragItem);
                    groupindex = hitInfo.GalleryItem.GalleryGroup.Items.IndexOf(hitInfo.GalleryItem);

                    // Example: in [A,B,T,C], dragging C (3) onto T (2) gives [A,B,C,T]. Dragging A
                    // (0) gives [B,A,T,C]; each item is inserted directly before T.
                    hitInfo.GalleryItem.GalleryGroup.Items.Insert(groupindex, dragItem);


                }
            }

            // Raised after every item is in place; listeners receive the list in drag order and
            // the target item.
            OnItemsMoved(new ItemsMovedEventArgs(dragItems, hitInfo.GalleryItem));

            // and clean up things, simulating mouse up
            OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, mousePoint.X, mousePoint.Y, 0));

            // The moved items are checked again so the selection survives the move. The first call
            // passes true as the third argument and the rest pass false.
            bool first = true;
            foreach (var item in dragItems)
            {
                // A null entry ends the loop and the method, so the final Refresh is skipped.
                if (item == null)
                    return;

                if (first == true)
                {
                    Gallery.SetItemCheck(item, true, true);
                    first = false;
                }
                else
                {
                    Gallery.SetItemCheck(item, true, false);
                }
            }

            Refresh();
        }
    }

    /// <summary>
    /// Carries the dragged items in the order they were moved, and the item they were inserted
    /// before.
    /// </summary>
    public class ItemsMovedEventArgs : EventArgs
    {
        public List<GalleryItem> Items { get; private set; }
        public GalleryItem DropItem { get; private set; }

        public ItemsMovedEventArgs(List<GalleryItem> items, GalleryItem dropItem)
        {
            Items = items;
            DropItem = dropItem;
        }
    }
}
