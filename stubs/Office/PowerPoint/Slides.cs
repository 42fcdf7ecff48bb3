// Stand-in for Microsoft.Office.Interop.PowerPoint.Slides.
using System.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class Slides : ComCollection<Slide>
    {
        private readonly Presentation pres;

        internal Slides(Presentation pres) { this.pres = pres; Parent = pres; }

        internal override string NameOf(Slide item) => item.Name;

        public Slide AddSlide(int Index, CustomLayout pCustomLayout)
        {
            var slide = new Slide(pres, pCustomLayout);
            Items.Insert(System.Math.Max(0, System.Math.Min(Index - 1, Items.Count)), slide);
            slide.AddLayoutPlaceholders();
            pres.Saved = MsoTriState.msoFalse;
            return slide;
        }

        public Slide Add(int Index, PpSlideLayout Layout)
        {
            var layouts = pres.SlideMaster.CustomLayouts;
            CustomLayout layout = layouts.Items.FirstOrDefault(l => l.LayoutType == Layout) ?? layouts.Item(1);
            return AddSlide(Index, layout);
        }

        public Slide FindBySlideID(int SlideID)
        {
            var s = Items.FirstOrDefault(x => x.SlideID == SlideID);
            if (s == null)
                throw new System.Runtime.InteropServices.COMException("Slides.FindBySlideID : Item not found.");
            return s;
        }

        public SlideRange Range(object Index = null)
        {
            if (Index == null || Index is System.Reflection.Missing)
                return new SlideRange(Items);
            if (Index is System.Array arr)
                return new SlideRange(arr.Cast<object>().Select(Item));
            return new SlideRange(new[] { Item(Index) });
        }

        public int InsertFromFile(string FileName, int Index, int SlideStart = 1, int SlideEnd = -1)
        {
            var other = PresentationFile.Load(pres.Application, FileName);
            if (SlideEnd < 0)
                SlideEnd = other.Slides.Count;
            int n = 0;
            for (int i = SlideStart; i <= SlideEnd; i++)
            {
                // The slides go in after the slide at Index (0: at the start).
                var copy = other.Slides.Item(i).CopyTo(pres, Index + n + 1);
                n++;
            }
            return n;
        }

        public SlideRange Paste(int Index = -1)
        {
            var copies = Clipboard.Slides.Select((s, i) => s.CopyTo(pres, (Index < 0 ? Items.Count + 1 : Index) + i)).ToList();
            var range = new SlideRange(copies);
            // As in PowerPoint, the pasted slides become the selection.
            if (copies.Count > 0)
                range.Select();
            return range;
        }
    }
}
