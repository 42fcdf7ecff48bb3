// Stands in for DevExpress.XtraEditors.ColorPick.Picker.FrmColorPicker: a color dialog, shown here as the WinForms ColorDialog.
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.ColorPick.Picker
{
    public class FrmColorPicker : Form
    {
        public FrmColorPicker(RepositoryItemColorPickEdit properties)
        {
            // These settings are only stored, and the WinForms ColorDialog below uses just
            // SelectedColor.
            Properties = properties;
        }

        public RepositoryItemColorPickEdit Properties { get; }
        public Color SelectedColor { get; set; }

        public new DialogResult ShowDialog(IWin32Window owner)
        {
            using (var dialog = new ColorDialog { Color = SelectedColor, FullOpen = true })
            {
                var result = dialog.ShowDialog(owner);
                if (result == DialogResult.OK) SelectedColor = dialog.Color;
                return result;
            }
        }
    }
}
