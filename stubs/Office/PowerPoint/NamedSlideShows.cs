// Stand-in for Microsoft.Office.Interop.PowerPoint.NamedSlideShows: custom shows by name.
using System.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class NamedSlideShows : ComCollection<NamedSlideShow>
    {
        internal override string NameOf(NamedSlideShow item) => item.Name;

        public NamedSlideShow Add(string Name, object safeArrayOfSlideIDs)
        {
            var show = new NamedSlideShow(this, Name, ((System.Array)safeArrayOfSlideIDs).Cast<object>().Select(System.Convert.ToInt32).ToArray());
            Items.Add(show);
            return show;
        }
    }
}
