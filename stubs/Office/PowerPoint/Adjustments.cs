// Stand-in for Microsoft.Office.Interop.PowerPoint.Adjustments: the shape's adjustment handles, 1-based, 0 when never set.
using System.Collections.Generic;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class Adjustments
    {
        internal readonly List<float> Values = new List<float>();

        public int Count => Values.Count;

        [System.Runtime.CompilerServices.IndexerName("Item")]
        public float this[int Index]
        {
            get => Index <= Values.Count ? Values[Index - 1] : 0f;
            set
            {
                while (Values.Count < Index)
                    Values.Add(0f);
                Values[Index - 1] = value;
            }
        }

        internal void CopyFrom(Adjustments other)
        {
            Values.Clear();
            Values.AddRange(other.Values);
        }
    }
}
