// Stand-in for Microsoft.Office.Interop.PowerPoint.ActionSetting.
namespace Microsoft.Office.Interop.PowerPoint
{
    public class ActionSetting
    {
        public PpActionType Action { get; set; } = PpActionType.ppActionNone;
        public Hyperlink Hyperlink { get; } = new Hyperlink();
    }
}
