// Stand-in for Microsoft.Office.Interop.PowerPoint.Master: the slide master with its shapes, layouts and theme.
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class Master
    {
        internal Master(Design design)
        {
            Design = design;
            Shapes = new Shapes(this);
            CustomLayouts = new CustomLayouts(this);
            CustomLayouts.Add(1, "Title Slide", PpSlideLayout.ppLayoutTitle);
            CustomLayouts.Add(2, "Title and Content", PpSlideLayout.ppLayoutText);
            CustomLayouts.Add(3, "Title Only", PpSlideLayout.ppLayoutTitleOnly);
            CustomLayouts.Add(4, "Blank", PpSlideLayout.ppLayoutBlank);
        }

        public Design Design { get; }
        public dynamic Parent => Design;
        public string Name { get => Design.Name; set => Design.Name = value; }
        public Shapes Shapes { get; }
        public CustomLayouts CustomLayouts { get; }
        public OfficeTheme Theme => Design.Theme;
        public ColorScheme ColorScheme => new ColorScheme(Design.Theme.ThemeColorScheme);
        public TextStyles TextStyles { get; } = new TextStyles();
        public Tags Tags { get; } = new Tags();
        public float Width => Design.Presentation.PageSetup.SlideWidth;
        public float Height => Design.Presentation.PageSetup.SlideHeight;
    }
}
