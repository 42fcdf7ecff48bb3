// Stands in for DevExpress.XtraTreeList.ViewInfo.ColumnInfo: the header cell of one column.
using System.Drawing;

namespace DevExpress.XtraTreeList.ViewInfo
{
    public class ColumnInfo
    {
        internal ColumnInfo(Rectangle bounds)
        {
            Bounds = bounds;
        }

        public Rectangle Bounds { get; }
    }
}
