// Stand-in for Microsoft.Office.Interop.PowerPoint.View: the window's current slide and zoom.
using System;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class View
    {
        private readonly DocumentWindow wnd;
        private Slide slide;

        internal View(DocumentWindow wnd) { this.wnd = wnd; }

        public PpViewType Type => wnd.ViewType;
        private int zoom = 100;

        /// <summary>Setting the zoom ends zoom to fit, as in PowerPoint.</summary>
        public int Zoom
        {
            get => zoom;
            set
            {
                zoom = value;
                ZoomToFit = Microsoft.Office.Core.MsoTriState.msoFalse;
            }
        }
        public Microsoft.Office.Core.MsoTriState ZoomToFit { get; set; } = Microsoft.Office.Core.MsoTriState.msoTrue;
        public Microsoft.Office.Core.MsoTriState DisplaySlideMiniature { get; set; }

        /// <summary>The slide shown; the first slide while none was chosen.</summary>
        public dynamic Slide
        {
            get
            {
                var slides = wnd.Presentation.Slides;
                if (slide != null && slides.Items.Contains(slide))
                    return slide;
                if (slides.Count == 0)
                    throw new System.Runtime.InteropServices.COMException("View.Slide : Invalid request. There is no slide in the view.");
                return slide = slides.Item(1);
            }
            set { slide = (Slide)value; }
        }

        public void GotoSlide(int Index)
        {
            var old = slide;
            slide = wnd.Presentation.Slides.Item(Index);
            wnd.Selection.Unselect();
            if (old != slide)
                wnd.Application.RaiseSlideSelectionChanged(new SlideRange(new[] { slide }));
        }

        public void Paste()
        {
            if (Slide is Slide s)
                s.Shapes.Paste().Select();
        }
    }
}
