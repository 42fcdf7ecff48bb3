// Stands in for DevExpress.XtraTreeList.ViewInfo.ColumnsInfo: the header cells of a TreeList's visible columns.
using System.Drawing;
using System.Linq;
using DevExpress.XtraTreeList.Columns;

namespace DevExpress.XtraTreeList.ViewInfo
{
    public class ColumnsInfo
    {
        private readonly TreeList treeList;

        internal ColumnsInfo(TreeList treeList)
        {
            this.treeList = treeList;
        }

        /// <summary>Visible columns sit side by side in VisibleIndex order, one row high.</summary>
        public ColumnInfo this[TreeListColumn column]
        {
            get
            {
                int left = treeList.Columns.Where(c => c.Visible && c.VisibleIndex < column.VisibleIndex).Sum(c => c.Width);
                return new ColumnInfo(new Rectangle(left, 0, column.Width, treeList.ItemHeight));
            }
        }
    }
}
