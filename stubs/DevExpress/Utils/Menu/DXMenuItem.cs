// Stands in for DevExpress.Utils.Menu.DXMenuItem: one command of a DXPopupMenu.
using System;
using System.Drawing;

namespace DevExpress.Utils.Menu
{
    public class DXMenuItem
    {
        public DXMenuItem() : this("") { }

        public DXMenuItem(string caption) : this(caption, null) { }

        public DXMenuItem(string caption, EventHandler click)
        {
            Caption = caption;
            if (click != null) Click += click;
        }

        public string Caption { get; set; }
        public Image Image { get; set; }
        public bool Enabled { get; set; } = true;
        public bool Visible { get; set; } = true;
        public bool BeginGroup { get; set; }
        public object Tag { get; set; }

        public event EventHandler Click;

        public void GenerateClickEvent()
        {
            Click?.Invoke(this, EventArgs.Empty);
        }
    }
}
