// Stands in for DevExpress.XtraTreeList.GetSelectImageEventHandler.
namespace DevExpress.XtraTreeList
{
    public delegate void GetSelectImageEventHandler(object sender, GetSelectImageEventArgs e);
}
