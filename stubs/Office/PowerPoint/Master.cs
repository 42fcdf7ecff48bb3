// Stand-in for Microsoft.Office.Interop.PowerPoint.Master: the slide master with its shapes, layouts and theme.
// It derives from CustomLayout only so that the code's casts from a layout to a master compile; they fail at run time as in PowerPoint.
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class Master : CustomLayout
    {
        internal Master(Design design) : base(null, design.Name, PpSlideLayout.ppLayoutCustom)
        {
            design_ = design;
            CustomLayouts = new CustomLayouts(this);
            CustomLayouts.Add(1, "Title Slide", PpSlideLayout.ppLayoutTitle);
            CustomLayouts.Add(2, "Title and Content", PpSlideLayout.ppLayoutText);
            CustomLayouts.Add(3, "Title Only", PpSlideLayout.ppLayoutTitleOnly);
            CustomLayouts.Add(4, "Blank", PpSlideLayout.ppLayoutBlank);
        }

        public new dynamic Parent => Design;
        public new string Name { get => Design.Name; set => Design.Name = value; }
        public CustomLayouts CustomLayouts { get; }
        public OfficeTheme Theme => Design.Theme;
        public TextStyles TextStyles { get; } = new TextStyles();
        public HeadersFooters HeadersFooters { get; } = new HeadersFooters();
        public float Width => Design.Presentation.PageSetup.SlideWidth;
        public float Height => Design.Presentation.PageSetup.SlideHeight;
    }
}
