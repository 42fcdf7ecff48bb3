// Stands in for DevExpress.XtraEditors.DropDownButton: a SimpleButton that opens its drop-down menu when clicked.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public class DropDownButton : SimpleButton
    {
        private const int ArrowWidth = 14;

        public object DropDownControl { get; set; }
        public DropDownArrowStyle DropDownArrowStyle { get; set; }

        public event EventHandler ArrowButtonClick;

        private bool OnArrow(Point p) => DropDownArrowStyle == DropDownArrowStyle.SplitButton ? p.X >= Width - ArrowWidth : DropDownArrowStyle != DropDownArrowStyle.Hide;

        /// <summary>Opens the drop-down control under the button.</summary>
        public void ShowDropDown()
        {
            (DropDownControl as IDropDownMenu)?.ShowDropDown(this, new Point(0, Height));
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            // With the arrow hidden, a click anywhere on the button opens the drop-down.
            if (e.Button == MouseButtons.Left && ClientRectangle.Contains(e.Location) && (OnArrow(e.Location) || DropDownArrowStyle == DropDownArrowStyle.Hide))
            {
                ArrowButtonClick?.Invoke(this, EventArgs.Empty);
                ShowDropDown();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (DropDownArrowStyle == DropDownArrowStyle.Hide) return;
            int x = Width - ArrowWidth + 3, y = Height / 2 - 2;
            e.Graphics.FillPolygon(SystemBrushes.ControlText, new[] { new Point(x, y), new Point(x + 7, y), new Point(x + 3, y + 4) });
        }

        public bool IsArrowButtonContainsPoint(Point p) => OnArrow(p);
    }
}
