/*
 * Supplies a bold header row for toolstrip menus. HeaderItem hosts a MenuHeaderControl in a
 * ToolStripControlHost with zero margin and passes its text to the inner label through HeaderText.
 * The control is 160×32 with a 20-pixel label docked at the top. OnPaint draws a 2-pixel red rule
 * below the label, inset 4 pixels at each end, and OnResize repaints so the rule follows the new
 * width.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace telteZo.Modules.WaterfallWizard
{
    /// <summary>
    /// UserControl cho header trong menu
    /// </summary>
    public class HeaderItem : ToolStripControlHost
    {
        public HeaderItem(string text)
            : base(new MenuHeaderControl())
        {
            (this.Control as MenuHeaderControl).HeaderText = text;
            this.Margin = new Padding(0);
        }
    }

    public class MenuHeaderControl : UserControl
    {
        private Label _label;

        public MenuHeaderControl()
        {
            // The height of 32 leaves 12 pixels under the 20-pixel label, which is room for the
            // rule drawn in OnPaint.
            this.Height = 32;
            this.Width = 160;
            this.BackColor = Color.Transparent;

            _label = new Label()
            {
                AutoSize = false,
                Dock = DockStyle.Top,
                Height = 20,
                TextAlign = ContentAlignment.MiddleLeft,
                Font = new Font("Segoe UI", 10f, FontStyle.Bold),
                Padding = new Padding(4, 3, 4, 0)
            };

            this.Controls.Add(_label);
        }

        public string HeaderText
        {
            get => _label.Text;
            set => _label.Text = value;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            using (var pen = new Pen(Color.Red, 2f))
            {
                // Example: with the label docked at the top and 20 high, _label.Bottom is 20, so
                // the rule sits at y = 24 and runs from x 4 to Width − 4.
                int y = _label.Bottom + 4;
                e.Graphics.DrawLine(pen, 4, y, this.Width - 4, y);
            }
        }
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            Invalidate(); // đảm bảo vẽ lại khi resize
        }
    }
}
