// Stands in for DevExpress.XtraEditors.ColorPick.Picker.FrmColorPicker: the colour dialog, here the WinForms ColorDialog.
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.ColorPick.Picker
{
    public class FrmColorPicker : XtraForm
    {
        private readonly RepositoryItemColorPickEdit properties;

        public FrmColorPicker(RepositoryItemColorPickEdit properties)
        {
            this.properties = properties;
        }

        public Color SelectedColor { get; set; }

        public new DialogResult ShowDialog(IWin32Window owner)
        {
            using (var dialog = new ColorDialog { Color = SelectedColor, FullOpen = true, AnyColor = properties.ColorDialogOptions.AllowTransparency })
            {
                var result = dialog.ShowDialog(owner);
                if (result == DialogResult.OK)
                    SelectedColor = dialog.Color;
                return result;
            }
        }
    }
}
