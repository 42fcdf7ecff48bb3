// Stand-in for Microsoft.Office.Interop.PowerPoint.SlideShowSettings: Run starts a show as PowerPoint does
// (the document window is deactivated, then SlideShowBegin is raised).
namespace Microsoft.Office.Interop.PowerPoint
{
    public class SlideShowSettings
    {
        private readonly Presentation pres;

        internal SlideShowSettings(Presentation pres) { this.pres = pres; }

        public NamedSlideShows NamedSlideShows => pres.NamedSlideShows;

        public SlideShowWindow Run()
        {
            var app = pres.Application;
            var ssw = new SlideShowWindow(pres, app.activeWindow);
            app.SlideShowWindows.Items.Add(ssw);
            app.Activate(null);
            app.RaiseSlideShowBegin(ssw);
            return ssw;
        }
    }
}
