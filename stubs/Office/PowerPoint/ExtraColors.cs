// Stand-in for Microsoft.Office.Interop.PowerPoint.ExtraColors: the presentation's recent colours (RGB), 1-based.
using System.Collections.Generic;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class ExtraColors
    {
        private readonly List<int> colors = new List<int>();

        public int Count => colors.Count;

        [System.Runtime.CompilerServices.IndexerName("_Default")]
        public int this[int Index] => colors[Index - 1];

        public void Add(int Type)
        {
            colors.Remove(Type);
            colors.Insert(0, Type);
            if (colors.Count > 10)
                colors.RemoveAt(10);
        }

        public void Clear() => colors.Clear();
    }
}
