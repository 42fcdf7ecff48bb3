// Stand-in for Microsoft.Office.Interop.PowerPoint.CustomLayout.
namespace Microsoft.Office.Interop.PowerPoint
{
    public class CustomLayout
    {
        internal CustomLayout(Master master, string name, PpSlideLayout type)
        {
            Master = master;
            Name = name;
            LayoutType = type;
            Shapes = new Shapes(this);
        }

        internal PpSlideLayout LayoutType;

        public Master Master { get; }
        public dynamic Parent => Master;
        public Design Design => Master.Design;
        public string Name { get; set; }
        public Shapes Shapes { get; }
        public Tags Tags { get; } = new Tags();
        public string MatchingName { get; set; } = "";
        public Microsoft.Office.Core.MsoTriState Preserved { get; set; }
        public Microsoft.Office.Core.ThemeColorScheme ThemeColorScheme => Design.Theme.ThemeColorScheme;
        public ColorScheme ColorScheme => new ColorScheme(Design.Theme.ThemeColorScheme);
        public int Index => Master.CustomLayouts.Items.IndexOf(this) + 1;

        public void Delete() => Master.CustomLayouts.Items.Remove(this);
    }
}
