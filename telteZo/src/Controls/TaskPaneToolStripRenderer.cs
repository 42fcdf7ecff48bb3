/*
 * Professional menu renderer for the task pane. Arrows follow each item's drop-down direction, and
 * selected items get a light gray box with a dark gray border. Checked items show their own image
 * instead of the default check mark.
 */
using System.Drawing;
using System.Windows.Forms;

namespace telteZo.Controls
{
    public class TaskPaneToolStripRenderer : ToolStripProfessionalRenderer
    {
        #region Overrides

        protected override void OnRenderArrow(ToolStripArrowRenderEventArgs e)
        {
            ToolStripDropDownItem item = e.Item as ToolStripDropDownItem;
            // Only drop-down items set to open left get a left arrow; all other items get a right
            // arrow.
            e.Direction = item != null && item.DropDownDirection == ToolStripDropDownDirection.Left ? ArrowDirection.Left : ArrowDirection.Right;
            base.OnRenderArrow(e);
        }

        protected override void OnRenderMenuItemBackground(ToolStripItemRenderEventArgs e)
        {
            if (e.Item.Selected)
            {
                // Draw a grey border around the item
                var r = new Rectangle(2, 0, e.Item.Size.Width - 4, e.Item.Size.Height - 1);
                // The box is inset 2 pixels on each side and one pixel shorter, so its border
                // stays inside the item.
                using (var brush = new SolidBrush(Color.LightGray))
                {
                    e.Graphics.FillRectangle(brush, r);
                }
                using (var pen = new Pen(Color.DarkGray))
                {
                    e.Graphics.DrawRectangle(pen, r);
                }
            }
            else
            {
                base.OnRenderMenuItemBackground(e);
            }
        }

        protected override void OnRenderItemCheck(ToolStripItemImageRenderEventArgs e)
        {
            // Unchecked items draw nothing, and checked items draw their image unscaled at the
            // image rectangle's corner.
            if ((e.Item as ToolStripMenuItem).Checked)
                e.Graphics.DrawImage(e.Image, e.ImageRectangle.X, e.ImageRectangle.Y);
        }

        #endregion
    }
}
