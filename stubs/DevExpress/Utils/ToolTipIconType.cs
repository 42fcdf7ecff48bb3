// Stands in for DevExpress.Utils.ToolTipIconType: the icon shown in a control's tooltip.
namespace DevExpress.Utils
{
    public enum ToolTipIconType { None, Application, Asterisk, Error, Exclamation, Hand, Information, Question, Warning, WindLogo }
}
