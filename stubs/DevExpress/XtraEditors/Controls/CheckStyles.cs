// Stands in for DevExpress.XtraEditors.Controls.CheckStyles.
namespace DevExpress.XtraEditors.Controls
{
    public enum CheckStyles { Standard, Radio, UserDefined, UltraFlat, Svg13, Radio5 }
}
