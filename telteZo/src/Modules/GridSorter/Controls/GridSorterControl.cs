using DevExpress.XtraEditors;
using telteZo.Helpers;
using telteZo.Styles;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Point = System.Drawing.Point;

namespace telteZo.Modules.GridSorter.Controls
{
    /// <summary>
    /// Thumbnails of the presentation's slides in a grid: each slide starts a column in the main
    /// row, and the "D" layout slides that follow it stand below it. Dragging reorders, Delete
    /// removes; ApplyChanges writes the new order (and the removals) to the presentation.
    /// </summary>
    public class GridSorterControl : PanelControl
    {
        private const int ItemMargin = 20;

        private readonly List<GridSorterItem> items = new List<GridSorterItem>();
        private readonly List<GridSorterItem> removed = new List<GridSorterItem>();
        private Microsoft.Office.Interop.PowerPoint.Presentation presentation;
        private GridSorterHitInfo hitInfo;
        private Point dragStart;

        public event EventHandler<StatusUpdatedEventArgs> StatusUpdated;

        public string DeleteButtonCaption { get; set; }
        public string ApplyChangesConfirmation { get; set; }
        public float ScaleFactor { get; set; } = 0.25f;
        public int Zoom { get; set; } = 100;
        public Style Style { get; set; }

        /// <summary>
        /// Setting the presentation loads its slides; Style has to be set before.
        /// </summary>
        public Microsoft.Office.Interop.PowerPoint.Presentation Presentation
        {
            get { return presentation; }
            set { presentation = value; LoadSlides(); }
        }

        public GridSorterControl()
        {
            DoubleBuffered = true;
            AutoScroll = true;
            var menu = new ContextMenuStrip();
            // The menu is rebuilt at each opening so it uses the current caption. It does not open
            // when nothing is selected.
            menu.Opening += (s, e) => { menu.Items.Clear(); menu.Items.Add(DeleteButtonCaption, null, (s2, e2) => DeleteSelected()); e.Cancel = !items.Any(i => i.Selected); };
            ContextMenuStrip = menu;
        }

        /// <summary>
        /// For a 960 x 540 slide with scale 0.25, zoom 100 gives 240 x 135 and zoom 200 gives 480 x
        /// 270. Fractions are cut off.
        /// </summary>
        private Size ThumbnailSize => presentation == null ? Size.Empty : new Size(
            (int)(presentation.PageSetup.SlideWidth * ScaleFactor * Zoom / 100),
            (int)(presentation.PageSetup.SlideHeight * ScaleFactor * Zoom / 100));

        private void LoadSlides()
        {
            // Reloading disposes the old images and forgets pending removals.
            items.ForEach(i => i.Image?.Dispose());
            items.Clear();
            removed.Clear();
            if (presentation != null)
            {
                var slides = presentation.Slides;
                var size = ThumbnailSize;
                // One temp file serves every slide and is deleted at the end. The bytes are copied
                // into a MemoryStream so the Bitmap does not keep the file locked.
                string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".png");
                for (int i = 1; i <= slides.Count; i++)
                {
                    Slide slide = slides[i];
                    // Without a Style the layout id is "", so no slide joins another's column.
                    var item = new GridSorterItem(this, slide, Style?.GetLayoutId(slide) ?? "");
                    try
                    {
                        slide.Export(file, "PNG", size.Width, size.Height);
                        item.Image = new Bitmap(new MemoryStream(File.ReadAllBytes(file)));
                    }
                    catch (Exception ex)
                    {
                        // A slide that fails to export still gets an item, with no image.
                        UiHelpers.LogError(ex);
                    }
                    items.Add(item);
                    StatusUpdated?.Invoke(this, new StatusUpdatedEventArgs("Load", i, slides.Count));
                }
                File.Delete(file);
            }
            UpdateLayout();
        }

        /// <summary>
        /// The columns: a slide other than "D" starts one, the "D" slides after it join it.
        /// </summary>
        private List<List<GridSorterItem>> Columns()
        {
            var columns = new List<List<GridSorterItem>>();
            foreach (var item in items)
            {
                // A leading "D" slide has no column to join, so it starts its own.
                if (item.LayoutId == "D" && columns.Count > 0)
                {
                    item.Parent = columns.Last()[0];
                    columns.Last().Add(item);
                }
                else
                {
                    item.Parent = null;
                    columns.Add(new List<GridSorterItem> { item });
                }
            }
            return columns;
        }

        /// <summary>
        /// The cell is the thumbnail plus a margin, plus one text line below it. A 240 x 135
        /// thumbnail with a 13-pixel font gives a 260 x 168 cell.
        /// </summary>
        private Size CellSize => new Size(ThumbnailSize.Width + ItemMargin, ThumbnailSize.Height + ItemMargin + Font.Height);

        private void UpdateLayout()
        {
            var columns = Columns();
            // The scroll area is all the columns across and the tallest column down.
            AutoScrollMinSize = new Size(ItemMargin + columns.Count * CellSize.Width, ItemMargin + (columns.Count == 0 ? 0 : columns.Max(c => c.Count)) * CellSize.Height);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Painting uses content coordinates, and AutoScrollPosition is negative once scrolled.
            e.Graphics.TranslateTransform(AutoScrollPosition.X, AutoScrollPosition.Y);
            Draw(e.Graphics, hitInfo);
        }

        private void Draw(Graphics g, GridSorterHitInfo info)
        {
            var columns = Columns();
            for (int column = 0; column < columns.Count; column++)
            {
                for (int row = 0; row < columns[column].Count; row++)
                {
                    columns[column][row].Paint(g, info, ItemMargin + column * CellSize.Width, ItemMargin + row * CellSize.Height, ThumbnailSize.Width, ThumbnailSize.Height, ItemMargin);
                }
            }
        }

        /// <summary>
        /// The item under a point; below the end of a column, its last item (to drop after it).
        /// </summary>
        private GridSorterHitInfo HitTest(Point point)
        {
            var columns = Columns();
            // Shifting by half a margin centres each hit cell on its thumbnail: with cells 260
            // wide, column 0 is hit from x 10 to 269, around its thumbnail at 20 to 259.
            int x = point.X - AutoScrollPosition.X - ItemMargin / 2, y = point.Y - AutoScrollPosition.Y - ItemMargin / 2;
            int column = x / CellSize.Width, row = y / CellSize.Height;
            if (x < 0 || y < 0 || column >= columns.Count)
            {
                return null;
            }
            // A point below the end of a column hits that column's last item.
            var info = new GridSorterHitInfo { Column = column, Row = Math.Min(row, columns[column].Count - 1) };
            info.Item = columns[column][info.Row];
            info.Index = items.IndexOf(info.Item);
            // A main item splits into a left half (before) and a right half (after). The others
            // split top and bottom, and a point below the column's end always means after.
            info.Before = info.IsMainItem ? x % CellSize.Width < CellSize.Width / 2 : row == info.Row && y % CellSize.Height < CellSize.Height / 2;
            return info;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            dragStart = e.Location;
            var info = HitTest(e.Location);
            // Ctrl toggles one item. A plain click on an already selected item keeps the
            // selection, so a group can be dragged.
            if (ModifierKeys.HasFlag(Keys.Control))
            {
                if (info != null) info.Item.Selected = !info.Item.Selected;
            }
            else if (info == null || !info.Item.Selected)
            {
                items.ForEach(i => i.Selected = info != null && i == info.Item);
            }
            Invalidate();
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            var info = HitTest(e.Location);
            if (info != null)
            {
                // Dragging starts once the mouse moves beyond the system drag size from the press,
                // and it stays on until release.
                info.Dragging = e.Button == MouseButtons.Left && (Math.Abs(e.X - dragStart.X) > SystemInformation.DragSize.Width || Math.Abs(e.Y - dragStart.Y) > SystemInformation.DragSize.Height || (hitInfo?.Dragging ?? false));
            }
            if (!Equals(info, hitInfo) && !(info == null && hitInfo == null))
            {
                hitInfo = info;
                Invalidate();
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (hitInfo != null && hitInfo.Dragging)
            {
                MoveSelected(hitInfo);
            }
            hitInfo = null;
            Invalidate();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.Delete)
            {
                DeleteSelected();
            }
        }

        /// <summary>
        /// Moves the selected items, with the column of each selected main item, before or after
        /// the target: after a main item means after its whole column.
        /// </summary>
        private void MoveSelected(GridSorterHitInfo target)
        {
            var columns = Columns();
            // A selected main item brings its whole column. From other columns only the selected
            // items move, all in grid order.
            var moving = columns.SelectMany(c => c[0].Selected ? c : c.Where(i => i.Selected)).ToList();
            // Dropping onto one of the moving items does nothing.
            if (moving.Count == 0 || moving.Contains(target.Item))
            {
                return;
            }
            // After a main item means after the last item of its column.
            var anchor = target.IsMainItem && !target.Before ? columns[target.Column].Last() : target.Item;
            items.RemoveAll(moving.Contains);
            // The anchor is never among the moving items, so it is still found after the removal.
            items.InsertRange(items.IndexOf(anchor) + (target.Before ? 0 : 1), moving);
            UpdateLayout();
        }

        private void DeleteSelected()
        {
            // Deletions are only collected here. The slides are deleted in ApplyChanges.
            removed.AddRange(items.Where(i => i.Selected));
            items.RemoveAll(i => i.Selected);
            UpdateLayout();
        }

        /// <summary>
        /// Puts the slides in the grid's order and deletes the removed ones (after the
        /// confirmation, if one is set).
        /// </summary>
        public void ApplyChanges()
        {
            for (int i = 0; i < items.Count; i++)
            {
                // Moving the slide of item i to position i + 1, in grid order, fixes the positions
                // one by one, leaving the removed slides after them.
                if (items[i].Slide.SlideIndex != i + 1)
                {
                    items[i].Slide.MoveTo(i + 1);
                }
                StatusUpdated?.Invoke(this, new StatusUpdatedEventArgs("Apply", i + 1, items.Count));
            }
            // The order is applied even if deletion is declined. Without a confirmation text,
            // deletion happens at once. On No the removals stay pending for a later call.
            if (removed.Count > 0 && (ApplyChangesConfirmation == null || UiHelpers.AskQuestion(ApplyChangesConfirmation, MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button2, FormLocation.NearCursor, MessageBoxIcon.Question) == DialogResult.Yes))
            {
                removed.ForEach(i => i.Slide.Delete());
                removed.Clear();
            }
        }

        /// <summary>
        /// Saves a picture of the grid, named after the presentation by default.
        /// </summary>
        public void Export(string name)
        {
            using (var dialog = new SaveFileDialog { FileName = Path.GetFileNameWithoutExtension(name) + ".png", Filter = "PNG|*.png" })
            {
                if (dialog.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }
                // Width and height are at least 1 because a Bitmap cannot be 0 wide or high, as
                // with an empty grid.
                using (var bitmap = new Bitmap(Math.Max(1, AutoScrollMinSize.Width), Math.Max(1, AutoScrollMinSize.Height)))
                {
                    using (var g = Graphics.FromImage(bitmap))
                    {
                        g.Clear(BackColor);
                        // The picture is drawn with no hit info, so the mouse state plays no part
                        // in it.
                        Draw(g, null);
                    }
                    bitmap.Save(dialog.FileName, System.Drawing.Imaging.ImageFormat.Png);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Images of removed items are disposed too.
                items.Concat(removed).ToList().ForEach(i => i.Image?.Dispose());
            }
            base.Dispose(disposing);
        }
    }
}
