// Stands in for the Appearance object of DevExpress.XtraTab.XtraTabPage (plain state).
using DevExpress.Utils;

namespace DevExpress.XtraTab
{
    public class XtraTabPageAppearance
    {
        public AppearanceObject Header { get; } = new AppearanceObject();
        public AppearanceObject HeaderActive { get; } = new AppearanceObject();
        public AppearanceObject PageClient { get; } = new AppearanceObject();
    }
}
