// Stand-in for Microsoft.Office.Interop.PowerPoint.Sequences.
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class Sequences : ComCollection<Sequence>
    {
    }
}
