// Stands in for DevExpress.XtraBars.Ribbon.BaseGallery: groups of items, their check state and the click events.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DevExpress.XtraBars.Ribbon.Gallery;

namespace DevExpress.XtraBars.Ribbon
{
    public class BaseGallery
    {
        private int updating;

        public BaseGallery()
        {
            Groups = new GalleryItemGroupCollection(this);
        }

        public GalleryItemGroupCollection Groups { get; }
        public Size ImageSize { get; set; } = new Size(32, 32);
        public ItemCheckMode ItemCheckMode { get; set; } = ItemCheckMode.None;
        public bool ShowItemText { get; set; }
        public bool ShowGroupCaption { get; set; } = true;
        public int ColumnCount { get; set; }
        public int MaxItemWidth { get; set; }
        public int ScrollYPosition { get; set; }
        public GalleryAppearances Appearance { get; } = new GalleryAppearances();

        /// <summary>The control that shows this gallery, if it is a gallery control.</summary>
        public virtual GalleryControl GalleryControl => null;

        public event GalleryItemClickEventHandler ItemClick;
        public event GalleryItemClickEventHandler ItemCheckedChanged;

        /// <summary>Raised when items, groups or check states change, so the owner can redraw.</summary>
        internal event EventHandler Changed;

        public List<GalleryItem> GetAllItems() => Groups.SelectMany(g => g.Items).ToList();

        public List<GalleryItem> GetCheckedItems() => GetAllItems().Where(i => i.Checked).ToList();

        public int GetCheckedItemsCount() => GetAllItems().Count(i => i.Checked);

        public GalleryItem GetItemByValue(object value) => GetAllItems().FirstOrDefault(i => Equals(i.Value, value));

        /// <summary>Checks or unchecks the item; with uncheckOthers the other items are unchecked first.</summary>
        public void SetItemCheck(GalleryItem item, bool isChecked, bool uncheckOthers)
        {
            if (uncheckOthers) foreach (var i in GetAllItems()) if (i != item) i.Checked = false;
            item.Checked = isChecked;
        }

        public void BeginUpdate() { updating++; }

        public void EndUpdate() { if (--updating <= 0) { updating = 0; OnChanged(); } }

        public void Destroy()
        {
            Groups.Clear();
        }

        /// <summary>Called by the owner when the user clicks an item: checks it by the check mode, then raises ItemClick.</summary>
        public void ClickItem(GalleryItem item)
        {
            switch (ItemCheckMode)
            {
                case ItemCheckMode.SingleCheck: SetItemCheck(item, !item.Checked, true); break;
                case ItemCheckMode.SingleRadio: SetItemCheck(item, true, true); break;
                case ItemCheckMode.Multiple: item.Checked = !item.Checked; break;
                case ItemCheckMode.SingleCheckInGroup: case ItemCheckMode.SingleRadioInGroup:
                    foreach (var i in item.GalleryGroup.Items) if (i != item) i.Checked = false;
                    item.Checked = ItemCheckMode == ItemCheckMode.SingleRadioInGroup || !item.Checked;
                    break;
                case ItemCheckMode.MultipleInGroup: item.Checked = !item.Checked; break;
            }
            ItemClick?.Invoke(this, new GalleryItemClickEventArgs(item, this));
        }

        internal void OnItemCheckedChanged(GalleryItem item)
        {
            ItemCheckedChanged?.Invoke(this, new GalleryItemClickEventArgs(item, this));
            OnChanged();
        }

        internal void OnChanged()
        {
            if (updating == 0) Changed?.Invoke(this, EventArgs.Empty);
        }

        public event GalleryItemClickEventHandler ItemDoubleClick;
        public event GalleryThumbnailImageEventHandler GetThumbnailImage;

        internal void DoubleClickItem(GalleryItem item)
        {
            ItemDoubleClick?.Invoke(this, new GalleryItemClickEventArgs(item, this));
        }

        /// <summary>Asks the handlers for the image of an item that has none; true when one was given.</summary>
        internal bool RequestThumbnail(GalleryItem item)
        {
            if (GetThumbnailImage == null) return false;
            var e = new GalleryThumbnailImageEventArgs(item, ImageSize);
            GetThumbnailImage(this, e);
            if (e.ThumbnailImage == null) return false;
            item.Image = e.ThumbnailImage;
            return true;
        }
    }
}
