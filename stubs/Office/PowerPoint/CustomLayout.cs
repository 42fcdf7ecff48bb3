// Stand-in for Microsoft.Office.Interop.PowerPoint.CustomLayout.
namespace Microsoft.Office.Interop.PowerPoint
{
    public class CustomLayout
    {
        internal Design design_;

        internal CustomLayout(Master master, string name, PpSlideLayout type)
        {
            master_ = master;
            Name = name;
            LayoutType = type;
            Shapes = new Shapes(this);
        }

        internal PpSlideLayout LayoutType;

        private readonly Master master_;

        public Master Master => master_ ?? (Master)this;
        public dynamic Parent => Master;
        public Design Design => design_ ?? Master.Design;
        public string Name { get; set; }
        public Shapes Shapes { get; }
        public Tags Tags { get; } = new Tags();
        public Microsoft.Office.Core.MsoTriState DisplayMasterShapes { get; set; } = Microsoft.Office.Core.MsoTriState.msoTrue;
        public string MatchingName { get; set; } = "";
        public Microsoft.Office.Core.MsoTriState Preserved { get; set; }
        public Microsoft.Office.Core.ThemeColorScheme ThemeColorScheme => Design.Theme.ThemeColorScheme;
        public ColorScheme ColorScheme => new ColorScheme(Design.Theme.ThemeColorScheme);
        public int Index => Master == this ? 1 : Master.CustomLayouts.Items.IndexOf(this) + 1;

        public void Delete() => Master.CustomLayouts.Items.Remove(this);
    }
}
