// Stand-in for Microsoft.Office.Interop.PowerPoint.Cell.
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class Cell
    {
        internal Cell(Shape table)
        {
            Shape = new Shape(MsoShapeType.msoAutoShape, 0, 0, 0, 0) { Owner = table.Owner };
        }

        public Shape Shape { get; }
        public bool Selected { get; set; }
        public Borders Borders { get; } = new Borders();

        public void Select() => Shape.TextFrame.TextRange.Select();

        public void Merge(Cell MergeTo)
        {
            Shape.TextStore.Replace(Shape.TextStore.Length, 0, MergeTo.Shape.TextStore.Text.ToString());
            MergeTo.Shape.TextStore.SetText("");
        }
    }
}
