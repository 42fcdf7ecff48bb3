using System.Drawing;
using System.Windows.Forms;
using telteZo.Helpers;

namespace telteZo.Controls
{
    /// <summary>
    /// Tooltip window for pane controls: a bold title, the assigned shortcut and a wrapped text.
    /// It shows itself below the cursor when created, without taking the focus, and goes away when
    /// disposed.
    /// </summary>
    public class ExtendedToolTip : Form
    {
        private const int MAX_TEXT_WIDTH = 250;

        public ExtendedToolTip(string title, string text) : this(title, null, text)
        {
        }

        public ExtendedToolTip(string title, string shortcut, string text)
        {
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            TopMost = true;
            BackColor = Color.White;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            Padding = new Padding(UiHelpers.Zoom(6, Handle));
            Font = new Font("Segoe UI", 8.25f);

            var panel = new FlowLayoutPanel
            {
                FlowDirection = FlowDirection.TopDown,
                AutoSize = true,
                AutoSizeMode = AutoSizeMode.GrowAndShrink,
                BackColor = Color.White
            };
            var maxSize = new Size(UiHelpers.Zoom(MAX_TEXT_WIDTH, Handle), 0);

            // Each part is shown only when it has text.
            if (!string.IsNullOrEmpty(title))
                panel.Controls.Add(new Label { Text = title, AutoSize = true, MaximumSize = maxSize, Font = new Font(Font, FontStyle.Bold) });
            if (!string.IsNullOrEmpty(shortcut))
                panel.Controls.Add(new Label { Text = shortcut, AutoSize = true, MaximumSize = maxSize, ForeColor = Color.DimGray });
            if (!string.IsNullOrEmpty(text))
                panel.Controls.Add(new Label { Text = text, AutoSize = true, MaximumSize = maxSize });

            Controls.Add(panel);

            // Placed under the cursor, and kept inside the screen's working area.
            var screen = Screen.FromPoint(Cursor.Position).WorkingArea;
            var size = GetPreferredSize(Size.Empty);
            var x = Cursor.Position.X;
            var y = Cursor.Position.Y + Cursor.Current.Size.Height / 2 + 4;
            if (x + size.Width > screen.Right) x = screen.Right - size.Width;
            if (y + size.Height > screen.Bottom) y = Cursor.Position.Y - size.Height - 4;
            Location = new Point(x, y);

            Show();
        }

        protected override bool ShowWithoutActivation => true;

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.DrawRectangle(Pens.DarkGray, 0, 0, Width - 1, Height - 1);
        }
    }
}
