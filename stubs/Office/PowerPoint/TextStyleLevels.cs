// Stand-in for Microsoft.Office.Interop.PowerPoint.TextStyleLevels: the nine outline levels of a text style.
using System.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class TextStyleLevels : ComCollection<TextStyleLevel>
    {
        internal TextStyleLevels() { Items.AddRange(Enumerable.Range(1, 9).Select(i => new TextStyleLevel(i))); }
    }
}
