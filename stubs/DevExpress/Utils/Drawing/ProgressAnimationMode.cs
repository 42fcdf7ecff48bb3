// Stands in for DevExpress.Utils.Drawing.ProgressAnimationMode.
namespace DevExpress.Utils.Drawing
{
    public enum ProgressAnimationMode { Default, Cycle, PingPong }
}
