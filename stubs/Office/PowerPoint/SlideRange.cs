// Stand-in for Microsoft.Office.Interop.PowerPoint.SlideRange: a chosen set of slides; single-slide members act on the first.
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class SlideRange : ComCollection<Slide>
    {
        public SlideRange(IEnumerable<Slide> slides) { Items.AddRange(slides); }

        private Slide First
        {
            get
            {
                if (Items.Count == 0)
                    throw new System.Runtime.InteropServices.COMException("SlideRange : The range is empty.");
                return Items[0];
            }
        }

        public Shapes Shapes => First.Shapes;
        public Tags Tags => First.Tags;
        public string Name { get => First.Name; set => First.Name = value; }
        public int SlideID => First.SlideID;
        public int SlideIndex => First.SlideIndex;
        public int SlideNumber => First.SlideNumber;
        public CustomLayout CustomLayout { get => First.CustomLayout; set { foreach (var s in Items) s.CustomLayout = value; } }
        public Design Design => First.Design;
        public SlideShowTransition SlideShowTransition => First.SlideShowTransition;

        public void Select()
        {
            var pres = First.Presentation;
            foreach (DocumentWindow w in pres.Windows)
                w.Selection.SelectSlides(Items, true);
        }

        public void Delete()
        {
            foreach (var s in Items.ToArray())
                s.Delete();
        }

        public SlideRange Duplicate()
        {
            var copies = new List<Slide>();
            foreach (var s in Items)
                copies.Add(s.Duplicate().Item(1));
            return new SlideRange(copies);
        }

        public void MoveTo(int toPos)
        {
            // The slides keep their order and start at toPos, as far as the deck's end allows.
            int count = First.Presentation.Slides.Items.Count;
            for (int i = 0; i < Items.Count; i++)
                Items[i].MoveTo(System.Math.Min(toPos + i, count));
        }

        public void Copy() => Clipboard.SetSlides(Items);

        public void Cut()
        {
            Copy();
            Delete();
        }

        /// <summary>The presentation of the slides.</summary>
        public dynamic Parent => Items.Count > 0 ? Items[0].Presentation : null;
    }
}
