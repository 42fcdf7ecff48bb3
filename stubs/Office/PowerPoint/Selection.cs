// Stand-in for Microsoft.Office.Interop.PowerPoint.Selection: what the user chose in a window (slides, shapes, shapes inside a group, or text).
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class Selection
    {
        private readonly DocumentWindow wnd;
        internal readonly List<Shape> Shapes = new List<Shape>();
        internal readonly List<Shape> ChildShapes = new List<Shape>();
        internal readonly List<Slide> Slides = new List<Slide>();
        internal Shape TextShape;
        internal int TextStart, TextLength;

        internal Selection(DocumentWindow wnd) { this.wnd = wnd; }

        public DocumentWindow Parent => wnd;

        public PpSelectionType Type
        {
            get
            {
                Prune();
                if (TextShape != null)
                    return PpSelectionType.ppSelectionText;
                if (Shapes.Count > 0)
                    return PpSelectionType.ppSelectionShapes;
                if (Slides.Count > 0)
                    return PpSelectionType.ppSelectionSlides;
                return PpSelectionType.ppSelectionNone;
            }
        }

        private void Prune()
        {
            Shapes.RemoveAll(s => s.IsDeleted);
            ChildShapes.RemoveAll(s => s.IsDeleted);
            Slides.RemoveAll(s => s.IsDeleted);
            if (TextShape != null && TextShape.IsDeleted)
                TextShape = null;
        }

        public ShapeRange ShapeRange
        {
            get
            {
                var type = Type;
                if (type == PpSelectionType.ppSelectionText)
                    return new ShapeRange(new[] { TextShape });
                if (type != PpSelectionType.ppSelectionShapes)
                    throw new System.Runtime.InteropServices.COMException("Selection.ShapeRange : Invalid request.  Nothing appropriate is currently selected.");
                return new ShapeRange(Shapes);
            }
        }

        public bool HasChildShapeRange => Type == PpSelectionType.ppSelectionShapes && ChildShapes.Count > 0;

        public ShapeRange ChildShapeRange
        {
            get
            {
                if (!HasChildShapeRange)
                    throw new System.Runtime.InteropServices.COMException("Selection.ChildShapeRange : Invalid request.  Nothing appropriate is currently selected.");
                return new ShapeRange(ChildShapes);
            }
        }

        public SlideRange SlideRange
        {
            get
            {
                var type = Type;
                // With nothing selected, the normal view gives its current slide.
                if (type == PpSelectionType.ppSelectionNone && wnd.ViewType != PpViewType.ppViewNormal)
                    throw new System.Runtime.InteropServices.COMException("Selection.SlideRange : Invalid request.  Nothing appropriate is currently selected.");
                if (Slides.Count > 0 && type == PpSelectionType.ppSelectionSlides)
                    return new SlideRange(Slides);
                return new SlideRange(new[] { (Slide)wnd.View.Slide });
            }
        }

        public TextRange TextRange
        {
            get
            {
                if (Type != PpSelectionType.ppSelectionText)
                    throw new System.Runtime.InteropServices.COMException("Selection.TextRange : Invalid request.  Nothing appropriate is currently selected.");
                return new TextRange(TextShape.TextStore, TextStart, TextLength, TextUnit.None);
            }
        }

        public TextRange2 TextRange2
        {
            get
            {
                // One selected shape with a text frame gives all of its text.
                if (Type == PpSelectionType.ppSelectionShapes && Shapes.Count == 1 && Shapes[0].HasTextFrame == MsoTriState.msoTrue)
                    return Shapes[0].TextFrame2.TextRange;
                if (Type != PpSelectionType.ppSelectionText)
                    throw new System.Runtime.InteropServices.COMException("Selection.TextRange2 : Invalid request.  Nothing appropriate is currently selected.");
                return new TextRange2(TextShape.TextStore, TextStart, TextLength, TextUnit.None);
            }
        }

        public void Unselect()
        {
            bool had = Shapes.Count > 0 || TextShape != null || Slides.Count > 0;
            // Unselecting shapes in normal view leaves their slide selected, as a click on an empty spot does.
            var slide = (Shapes.Count > 0 || TextShape != null) && wnd.ViewType == PpViewType.ppViewNormal ? wnd.View.Slide as Slide : null;
            Shapes.Clear();
            ChildShapes.Clear();
            Slides.Clear();
            TextShape = null;
            if (slide != null)
                Slides.Add(slide);
            if (had)
                wnd.Application.RaiseWindowSelectionChange(this);
        }

        /// <summary>Selects shapes as Shape.Select does, going to their slide; shapes inside a group become the child range.</summary>
        internal void SelectShapes(IEnumerable<Shape> shapes, bool replace)
        {
            if (replace)
            {
                Shapes.Clear();
                ChildShapes.Clear();
                Slides.Clear();
            }
            TextShape = null;
            foreach (var s in shapes)
            {
                if (s.ParentGroup != null)
                {
                    if (!ChildShapes.Contains(s))
                        ChildShapes.Add(s);
                    if (!Shapes.Contains(s.ParentGroup))
                        Shapes.Add(s.ParentGroup);
                }
                else if (!Shapes.Contains(s))
                    Shapes.Add(s);
                if (s.Slide != null)
                    wnd.View.Slide = s.Slide;
            }
            wnd.Application.RaiseWindowSelectionChange(this);
        }

        internal void SelectText(Shape shape, int start, int length)
        {
            Shapes.Clear();
            ChildShapes.Clear();
            Slides.Clear();
            TextShape = shape;
            TextStart = start;
            TextLength = length;
            if (shape.Slide != null)
                wnd.View.Slide = shape.Slide;
            wnd.Application.RaiseWindowSelectionChange(this);
        }

        internal void SelectSlides(IEnumerable<Slide> slides, bool replace)
        {
            Shapes.Clear();
            ChildShapes.Clear();
            TextShape = null;
            if (replace)
                Slides.Clear();
            foreach (var s in slides)
                if (!Slides.Contains(s))
                    Slides.Add(s);
            if (Slides.Count > 0)
                wnd.View.Slide = Slides[0];
            wnd.Application.RaiseSlideSelectionChanged(new SlideRange(Slides));
            wnd.Application.RaiseWindowSelectionChange(this);
        }
    }
}
