// Stands in for DevExpress.XtraTreeList.Painter.TreeListPainter: the images a TreeList shows while a node is dragged.
using DevExpress.Utils;

namespace DevExpress.XtraTreeList.Painter
{
    public class TreeListPainter
    {
        public ImageCollection NodeDragImages { get; } = new ImageCollection();
    }
}
