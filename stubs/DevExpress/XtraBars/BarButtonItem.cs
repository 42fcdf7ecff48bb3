// Stands in for DevExpress.XtraBars.BarButtonItem: a button command of a bar or popup menu.
namespace DevExpress.XtraBars
{
    public class BarButtonItem : BarItem
    {
        public BarButtonItem() { }

        public BarButtonItem(BarManager manager, string caption)
        {
            Manager = manager;
            Caption = caption;
            manager?.Items.Add(this);
        }

        public object DropDownControl { get; set; }
        public bool Down { get; set; }
    }
}
