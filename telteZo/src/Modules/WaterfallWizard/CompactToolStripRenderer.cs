/*
 * Makes toolstrip menus compact. When the renderer initializes a ToolStripMenuItem, it gives the
 * item a fixed height scaled through WaterfallHelpers.Zoom, a fixed width of 1000, a scaled Segoe
 * UI font and unscaled images. When the text is drawn, it keeps the default horizontal start but
 * centres the text vertically in the item's content rectangle, on a single line.
 */
using System.Drawing;
using System.Windows.Forms;
using WaterfallHelpers = telteZo.Modules.WaterfallWizard.WaterfallHelpers;

namespace telteZo.Modules.WaterfallWizard
{
    internal class CompactToolStripRenderer : ToolStripProfessionalRenderer
    {
        protected override void InitializeItem(ToolStripItem item)
        {
            base.InitializeItem(item);

            if (item is ToolStripMenuItem menuItem)
            {
                // AutoSize has to be off, otherwise the item computes its own size and the fixed
                // Height and Width set below would not hold.
                menuItem.AutoSize = false;
                menuItem.Height = WaterfallHelpers.Zoom(16);   // <<< chỉnh chiều cao đây
                menuItem.Width = 1000;

                // font item
                item.Font = new Font("Segoe UI", (float)WaterfallHelpers.Zoom(8));
                item.ImageScaling = ToolStripItemImageScaling.None;
            }
        }

        protected override void OnRenderItemText(ToolStripItemTextRenderEventArgs e)
        {
            Graphics g = e.Graphics;
            string text = e.Text;
            Font font = e.TextFont;

            // The size limit is unbounded and the text is measured on a single line, so
            // textSize.Height is the natural height of one line in this font.
            Size textSize = TextRenderer.MeasureText(g, text, font, new Size(int.MaxValue, int.MaxValue), TextFormatFlags.SingleLine);
            Rectangle content = e.Item.ContentRectangle;

            // canh giữa chuẩn theo chiều cao item
            int y = content.Y + (content.Height - textSize.Height) / 2;

            // cho phép đẩy sang trái
            int x = e.TextRectangle.X;

            // The width is the whole content width rather than e.TextRectangle's width, so the
            // text is not clipped to the default text box.
            Rectangle textRect = new Rectangle(x, y, content.Width, textSize.Height);
            TextRenderer.DrawText(g, text, font, textRect, e.TextColor, TextFormatFlags.SingleLine);
        }
    }
}
