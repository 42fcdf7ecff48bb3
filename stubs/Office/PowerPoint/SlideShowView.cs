// Stand-in for Microsoft.Office.Interop.PowerPoint.SlideShowView: Exit ends the show (SlideShowEnd, then the window is active again).
using MsoTriStateAlias = Microsoft.Office.Core.MsoTriState;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class SlideShowView
    {
        private readonly SlideShowWindow ssw;
        private readonly DocumentWindow from;

        internal SlideShowView(SlideShowWindow ssw, DocumentWindow from)
        {
            this.ssw = ssw;
            this.from = from;
        }

        private int position = 1;

        public int CurrentShowPosition => position;
        public MsoTriStateAlias IsNamedShow => MsoTriStateAlias.msoFalse;
        public string SlideShowName => "";
        public Slide Slide => ssw.Presentation.Slides.Item(position);

        /// <summary>
        /// ResetSlide is ignored here, while PowerPoint uses it to restart the slide's animations.
        /// </summary>
        public void GotoSlide(int Index, MsoTriStateAlias ResetSlide = MsoTriStateAlias.msoTrue)
        {
            ssw.Presentation.Slides.Item(Index);
            position = Index;
        }

        public void Exit()
        {
            var app = ssw.Presentation.Application;
            if (!app.SlideShowWindows.Items.Remove(ssw))
                return;
            app.RaiseSlideShowEnd(ssw.Presentation);
            if (from != null && app.Windows.Items.Contains(from))
                app.Activate(from);
        }
    }
}
