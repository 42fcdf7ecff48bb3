// Stand-in for Microsoft.Office.Interop.PowerPoint.Slide.
using System.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class Slide
    {
        internal Slide(Presentation pres, CustomLayout layout)
        {
            Presentation = pres;
            SlideID = pres.NextSlideId++;
            Name = "Slide" + SlideID;
            CustomLayout = layout;
            Shapes = new Shapes(this);
            Tags = new Tags { Parent = this };
        }

        internal Presentation Presentation;
        internal bool IsDeleted => !Presentation.Slides.Items.Contains(this);

        public dynamic Parent => Presentation;
        public Application Application => Presentation.Application;
        public Shapes Shapes { get; }
        public Tags Tags { get; }
        public string Name { get; set; }
        public int SlideID { get; internal set; }
        public int SlideIndex => Presentation.Slides.Items.IndexOf(this) + 1;
        public int SlideNumber => SlideIndex + Presentation.PageSetup.FirstSlideNumber - 1;
        public CustomLayout CustomLayout { get; set; }
        public PpSlideLayout Layout { get => CustomLayout?.LayoutType ?? PpSlideLayout.ppLayoutBlank; set => CustomLayout = Presentation.SlideMaster.CustomLayouts.Items.FirstOrDefault(l => l.LayoutType == value) ?? CustomLayout; }
        /// <summary>Setting it moves the slide to the same-named layout of that design, or its first layout.</summary>
        public Design Design { get => CustomLayout?.Design ?? Presentation.Designs.Item(1); set => CustomLayout = value.SlideMaster.CustomLayouts.Items.FirstOrDefault(l => l.Name == CustomLayout?.Name) ?? value.SlideMaster.CustomLayouts.Items.FirstOrDefault() ?? CustomLayout; }
        public Master Master => Design.SlideMaster;
        public ThemeColorScheme ThemeColorScheme => Design.Theme.ThemeColorScheme;
        public ColorScheme ColorScheme => new ColorScheme(Design.Theme.ThemeColorScheme);
        public MsoTriState FollowMasterBackground { get; set; } = MsoTriState.msoTrue;
        public MsoTriState DisplayMasterShapes { get; set; } = MsoTriState.msoTrue;
        public ShapeRange Background => new ShapeRange(new[] { background });
        private readonly Shape background = new Shape(MsoShapeType.msoAutoShape, 0, 0, 0, 0) { Name = "Background" };
        public HeadersFooters HeadersFooters { get; } = new HeadersFooters();
        public MsoTriState HasNotesPage => MsoTriState.msoTrue;

        /// <summary>The notes page: one page with its own shapes (the notes text is its body placeholder).</summary>
        public SlideRange NotesPage
        {
            get
            {
                if (notes == null)
                {
                    notes = new Slide(Presentation, null) { SlideID = SlideID, Name = "Notes" + SlideID };
                    notes.Shapes.AddPlaceholder(PpPlaceholderType.ppPlaceholderBody, 54, 300, 612, 400);
                }
                return new SlideRange(new[] { notes });
            }
        }
        private Slide notes;
        public TimeLine TimeLine { get; } = new TimeLine();
        public SlideShowTransition SlideShowTransition { get; } = new SlideShowTransition();
        public int sectionIndex { get; set; } = 1;

        /// <summary>Writes a picture of the slide (see SlideRenderer).</summary>
        public void Export(string FileName, string FilterName, int ScaleWidth = 0, int ScaleHeight = 0)
        {
            // FilterName is ignored and the file is always a PNG, whereas PowerPoint picks the
            // format from the filter name.
            SlideRenderer.Export(this, Shapes.Items, FileName, ScaleWidth, ScaleHeight);
        }

        public void Select()
        {
            foreach (DocumentWindow w in Presentation.Windows)
                if (w.Application.activeWindow == w || Presentation.Windows.Count == 1)
                    w.Selection.SelectSlides(new[] { this }, true);
        }

        public void Delete()
        {
            Presentation.Slides.Items.Remove(this);
            Presentation.Saved = MsoTriState.msoFalse;
        }

        public SlideRange Duplicate()
        {
            return new SlideRange(new[] { CopyTo(Presentation, SlideIndex + 1) });
        }

        public void MoveTo(int toPos)
        {
            var items = Presentation.Slides.Items;
            items.Remove(this);
            items.Insert(toPos - 1, this);
        }

        public void Copy() => Clipboard.SetSlides(new[] { this });

        public void Cut()
        {
            Copy();
            Delete();
        }

        internal Slide CopyTo(Presentation pres, int index)
        {
            var layout = pres == Presentation ? CustomLayout : pres.SlideMaster.CustomLayouts.Item(1);
            var copy = new Slide(pres, layout);
            pres.Slides.Items.Insert(System.Math.Min(index - 1, pres.Slides.Items.Count), copy);
            Tags.CopyTo(copy.Tags);
            foreach (var s in Shapes.Items)
                s.CloneInto(copy.Shapes);
            pres.Saved = MsoTriState.msoFalse;
            return copy;
        }

        /// <summary>Adds one placeholder for each placeholder of the layout, as a new slide does.</summary>
        internal void AddLayoutPlaceholders()
        {
            if (CustomLayout == null)
                return;
            foreach (var p in CustomLayout.Shapes.Items.Where(x => x.Type == MsoShapeType.msoPlaceholder))
            {
                var s = p.CloneInto(Shapes);
                s.TextStore.SetText("");
            }
        }
    }
}
