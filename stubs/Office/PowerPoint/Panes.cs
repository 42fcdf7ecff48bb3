// Stand-in for Microsoft.Office.Interop.PowerPoint.Panes: the normal view's thumbnail, slide and notes panes.
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class Panes : ComCollection<Pane>
    {
        internal int ActiveIndex = 2;

        internal Panes(DocumentWindow wnd)
        {
            Parent = wnd;
            Items.Add(new Pane(this, PpViewType.ppViewThumbnails));
            Items.Add(new Pane(this, PpViewType.ppViewSlide));
            Items.Add(new Pane(this, PpViewType.ppViewNotesPage));
        }
    }
}
