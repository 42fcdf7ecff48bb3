/*
 * Holds one slide shown in the grid sorter with its thumbnail, selection flag and cached slide
 * number, and draws it. Paint draws the thumbnail, a frame whose colour shows selection or hover,
 * the number label, and a red drop marker when a drag targets this item. How the frame and marker
 * are drawn depends on the hit info passed in.
 */
using telteZo.Core;
using Microsoft.Office.Interop.PowerPoint;
using System.Drawing;

namespace telteZo.Modules.GridSorter.Controls
{
    public class GridSorterItem
    {
        public Slide Slide { get; private set; }
        public bool Selected { get; set; }
        public GridSorterItem Parent { get; set; }
        public Image Image { get; set; }
        public GridSorterControl GridSorterControl { get; private set; }
        public string LayoutId { get; set; }

        public int SlideNumber { get; set; }
        public string SectionId { get; set; }

        public GridSorterItem(GridSorterControl control, Slide slide, string layoutId)
        {
            GridSorterControl = control;

            Slide = slide;
            // The number is read from the slide only here, so it changes later only through the
            // setter.
            SlideNumber = slide.SlideNumber;

            LayoutId = layoutId;
        }

        public void Paint(Graphics g, GridSorterHitInfo info, int x, int y, int width, int height, int margin)
        {
            if (Image != null)
            {
                g.DrawImage(Image, x, y, width, height);
            }

            using (var selectionPen = new Pen(Constants.CORPORATE_RED, 2))
            {
                // Selection takes priority and gives a red 2-pixel frame; a non-dragging hover
                // over this item gives gray; otherwise gainsboro.
                var pen = Selected ? selectionPen : info != null && info.Item == this && !info.Dragging ? Pens.Gray : Pens.Gainsboro;
                // With a 100x75 thumbnail and a 2-pixel pen, the frame starts at (x-1, y-1) and
                // measures 102x77.
                g.DrawRectangle(pen, x - 1, y - 1, width + pen.Width, height + pen.Width);
            }
            // The slide number sits 1 pixel below the thumbnail, in the owning control's font.
            g.DrawString(SlideNumber.ToString(), GridSorterControl.Font, System.Drawing.Brushes.DarkGray, x, y + height + 1);

            // The drop marker appears only on the item the current drag is over.
            if (info != null && info.Dragging && info.Item == this)
            {
                using (var pen = new Pen(Constants.CORPORATE_RED, 2))
                {
                    // In row 0 the marker is a vertical line centred in the gap, so a margin of 10
                    // places it at x-5 for Before or at x+width+5 for after.
                    if (info.IsMainItem)
                    {
                        if (info.Before)
                        {
                            g.DrawLine(pen, x - margin / 2, y, x - margin / 2, y + height);
                        }
                        else
                        {
                            g.DrawLine(pen, x + width + margin / 2, y, x + width + margin / 2, y + height);
                        }
                    }
                    else
                    {
                        // In other rows the marker is a horizontal line in the gap above or below,
                        // shifted 5 pixels down.
                        if (info.Before)
                        {
                            g.DrawLine(pen, x, y - margin / 2 + 5, x + width, y - margin / 2 + 5);
                        }
                        else
                        {
                            g.DrawLine(pen, x, y + height + margin / 2 + 5, x + width, y + height + margin / 2 + 5);
                        }
                    }
                }
            }
        }
    }
}
