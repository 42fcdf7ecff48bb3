// Stands in for DevExpress.XtraTreeList.ViewInfo.DragScrollInfo: the drag state of a TreeList (which drop arrow shows).
namespace DevExpress.XtraTreeList.ViewInfo
{
    public class DragScrollInfo
    {
        private int imageIndex = -1;

        /// <summary>Index into the painter's NodeDragImages of the arrow shown, -1 for none.</summary>
        public int ImageIndex => imageIndex;
    }
}
