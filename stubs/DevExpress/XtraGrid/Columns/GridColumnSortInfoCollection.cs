// Stands in for DevExpress.XtraGrid.Columns.GridColumnSortInfoCollection: the sorting of a view.
using System.Collections.ObjectModel;

namespace DevExpress.XtraGrid.Columns
{
    public class GridColumnSortInfoCollection : Collection<GridColumnSortInfo>
    {
        public void AddRange(GridColumnSortInfo[] infos)
        {
            foreach (var i in infos) Add(i);
        }
    }
}
