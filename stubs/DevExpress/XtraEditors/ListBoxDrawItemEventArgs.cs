// Stands in for DevExpress.XtraEditors.ListBoxDrawItemEventArgs: a list item about to be drawn; a handler may draw it.
using System;
using System.Drawing;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;

namespace DevExpress.XtraEditors
{
    public class ListBoxDrawItemEventArgs : EventArgs
    {
        public ListBoxDrawItemEventArgs(GraphicsCache cache, AppearanceObject appearance, Rectangle bounds, object item, int index, DrawItemState state)
        {
            Cache = cache;
            Appearance = appearance;
            Bounds = bounds;
            Item = item;
            Index = index;
            State = state;
        }

        public GraphicsCache Cache { get; }
        public Graphics Graphics => Cache.Graphics;
        public AppearanceObject Appearance { get; }
        public Rectangle Bounds { get; }
        public object Item { get; }
        public int Index { get; }
        public DrawItemState State { get; }
        public bool Handled { get; set; }

        /// <summary>Draws the item the usual way (background and text) and marks it drawn.</summary>
        public void DefaultDraw()
        {
            var selected = (State & DrawItemState.Selected) != 0;
            using (var b = new SolidBrush(selected ? SystemColors.Highlight : SystemColors.Window)) Graphics.FillRectangle(b, Bounds);
            System.Windows.Forms.TextRenderer.DrawText(Graphics, Convert.ToString(Item), Appearance.Font, Bounds, selected ? SystemColors.HighlightText : SystemColors.WindowText,
                System.Windows.Forms.TextFormatFlags.VerticalCenter | System.Windows.Forms.TextFormatFlags.Left);
            Handled = true;
        }
    }
}
