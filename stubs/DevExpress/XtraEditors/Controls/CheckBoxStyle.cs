// Stands in for DevExpress.XtraEditors.Controls.CheckBoxStyle.
namespace DevExpress.XtraEditors.Controls
{
    public enum CheckBoxStyle { Default, Custom, SvgCheckBox1, SvgRadio1, SvgRadio2, SvgToggle1 }
}
