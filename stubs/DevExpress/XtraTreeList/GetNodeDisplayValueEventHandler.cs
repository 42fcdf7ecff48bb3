// Stands in for DevExpress.XtraTreeList.GetNodeDisplayValueEventHandler.
namespace DevExpress.XtraTreeList
{
    public delegate void GetNodeDisplayValueEventHandler(object sender, GetNodeDisplayValueEventArgs e);
}
