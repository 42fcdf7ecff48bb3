// Part of the DevExpress stand-in: a menu that a DropDownButton can open.
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public interface IDropDownMenu
    {
        void ShowDropDown(Control owner, Point location);
    }
}
