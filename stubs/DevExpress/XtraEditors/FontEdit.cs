// Stands in for DevExpress.XtraEditors.FontEdit: a ComboBoxEdit listing the installed font families; the value is the name.
using System.Drawing;
using System.Linq;

namespace DevExpress.XtraEditors
{
    public class FontEdit : ComboBoxEdit
    {
        public FontEdit()
        {
            Properties.Items.AddRange(FontFamily.Families.Select(f => (object)f.Name).ToArray());
        }
    }
}
