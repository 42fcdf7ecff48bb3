// Stand-in for Microsoft.Office.Interop.Excel.Shape: a drawn shape with its name, alternative text and place.
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Excel
{
    public class Shape
    {
        internal Shapes Owner;
        public string Name { get; set; }
        public string AlternativeText { get; set; } = "";
        public MsoTriState Visible { get; set; } = MsoTriState.msoTrue;
        public float Left { get; set; }
        public float Top { get; set; }
        public float Width { get; set; }
        public float Height { get; set; }

        public void Delete() => Owner?.Remove(this);
    }
}
