// Stands in for DevExpress.XtraTreeList.GetCustomNodeCellEditEventHandler.
namespace DevExpress.XtraTreeList
{
    public delegate void GetCustomNodeCellEditEventHandler(object sender, GetCustomNodeCellEditEventArgs e);
}
