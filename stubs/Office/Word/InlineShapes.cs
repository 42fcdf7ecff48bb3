// Stand-in for Microsoft.Office.Interop.Word.InlineShapes.
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Word
{
    public class InlineShapes : ComCollection<InlineShape>
    {
        public void Add(InlineShape shape) => Items.Add(shape);
    }
}
