// Stand-in for Microsoft.Office.Core.CustomTaskPane: the host docks ContentControl and follows Visible/Width.
using System;

namespace Microsoft.Office.Core
{
    public class CustomTaskPane
    {
        private bool visible;
        private int width = 300;

        public CustomTaskPane(string title, object window, object contentControl)
        {
            Title = title;
            Window = window;
            ContentControl = contentControl;
        }

        public string Title { get; }
        public object Window { get; }
        public dynamic ContentControl { get; }
        public MsoCTPDockPositionRestrict DockPositionRestrict { get; set; }
        public bool Deleted { get; private set; }

        /// <summary>Raised when Visible, Width or Delete change, so the host can follow.</summary>
        public event EventHandler Changed;

        public bool Visible
        {
            get { return visible; }
            set { visible = value; Changed?.Invoke(this, EventArgs.Empty); }
        }

        public int Width
        {
            get { return width; }
            set { width = value; Changed?.Invoke(this, EventArgs.Empty); }
        }

        public void Delete()
        {
            Deleted = true;
            visible = false;
            Changed?.Invoke(this, EventArgs.Empty);
            (ContentControl as IDisposable)?.Dispose();
        }
    }
}
