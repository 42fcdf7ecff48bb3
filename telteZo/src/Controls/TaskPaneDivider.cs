/*
 * A text-less label shaped into a one-pixel dark gray horizontal line, with one pixel of margin
 * above and below.
 */
using System.Drawing;
using System.Windows.Forms;

namespace telteZo.Controls
{
    public class TaskPaneDivider : Label
    {
        public TaskPaneDivider()
        {
            MaximumSize = new Size(0, 1);
            Margin = new Padding(0, 1, 0, 1);
            Size = new Size(50, 1);
            BackColor = Color.DarkGray;
        }
    }
}
