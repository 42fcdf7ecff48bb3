// Stands in for DevExpress.XtraTreeList.Painter.TreeListPainter: the images a TreeList draws while nodes are dragged.
using DevExpress.Utils;

namespace DevExpress.XtraTreeList.Painter
{
    public class TreeListPainter
    {
        /// <summary>Drop arrows: as child, above, below.</summary>
        public ImageCollection NodeDragImages { get; } = new ImageCollection();
    }
}
