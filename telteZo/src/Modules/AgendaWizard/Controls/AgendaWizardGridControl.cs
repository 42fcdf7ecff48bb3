using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid;

namespace telteZo.Modules.AgendaWizard.Controls
{
    /// <summary>
    /// The agenda grid: selected rows can be dragged onto another row. A drop on the upper third
    /// of a row inserts before it, on the lower third after it, in between as its children.
    /// </summary>
    public class AgendaWizardGridControl : GridControl
    {
        private Point dragStart = Point.Empty;

        public bool ShowDropTargetArrow { get; set; } = true;

        public event GridRowMoveEventHandler RowsMoved;

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            dragStart = e.Button == MouseButtons.Left && HitTest(e.X, e.Y).RowIndex >= 0 ? e.Location : Point.Empty;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (dragStart.IsEmpty || e.Button != MouseButtons.Left || IsCurrentCellInEditMode)
                return;
            Size s = SystemInformation.DragSize;
            if (new Rectangle(dragStart.X - s.Width / 2, dragStart.Y - s.Height / 2, s.Width, s.Height).Contains(e.Location))
                return;
            dragStart = Point.Empty;
            DoDragDrop(SelectedRows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).Select(r => r.Index).OrderBy(i => i).ToArray(), DragDropEffects.Move);
        }

        protected override void OnDragOver(DragEventArgs e)
        {
            base.OnDragOver(e);
            e.Effect = e.Data.GetDataPresent(typeof(int[])) ? DragDropEffects.Move : DragDropEffects.None;
        }

        protected override void OnDragDrop(DragEventArgs e)
        {
            base.OnDragDrop(e);
            int[] rows = e.Data.GetData(typeof(int[])) as int[];
            Point p = PointToClient(new Point(e.X, e.Y));
            int target = HitTest(p.X, p.Y).RowIndex;
            if (rows == null || rows.Length == 0 || target < 0 || Rows[target].IsNewRow || rows.Contains(target))
                return;
            Rectangle r = GetRowDisplayRectangle(target, false);
            AgendaInsertMode mode = p.Y < r.Top + r.Height / 3 ? AgendaInsertMode.Before : p.Y > r.Bottom - r.Height / 3 ? AgendaInsertMode.After : AgendaInsertMode.AsChildren;
            RowsMoved?.Invoke(this, new GridRowMoveEventArgs(rows, target, mode));
        }
    }
}
