// Stand-in for Microsoft.Office.Interop.PowerPoint.Sequence (an animation sequence; the stand-in keeps no effects).
namespace Microsoft.Office.Interop.PowerPoint
{
    public class Sequence
    {
        internal readonly System.Collections.Generic.List<Effect> Effects = new System.Collections.Generic.List<Effect>();

        public int Count => Effects.Count;

        [System.Runtime.CompilerServices.IndexerName("_Default")]
        public Effect this[int Index] => Effects[Index - 1];
    }
}
