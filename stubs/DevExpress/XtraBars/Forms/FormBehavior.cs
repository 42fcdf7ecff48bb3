// Stands in for DevExpress.XtraBars.Forms.FormBehavior.
namespace DevExpress.XtraBars.Forms
{
    public enum FormBehavior { Normal, SubMenu }
}
