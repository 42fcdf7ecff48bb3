// Stand-in for Microsoft.Office.Interop.Excel.Shapes: the drawn shapes of a chart (lines the code hides in it).
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Excel
{
    public class Shapes : ComCollection<Shape>
    {
        internal override string NameOf(Shape item) => item.Name;

        public Shape AddLine(float BeginX, float BeginY, float EndX, float EndY)
        {
            var line = new Shape { Owner = this, Left = System.Math.Min(BeginX, EndX), Top = System.Math.Min(BeginY, EndY), Width = System.Math.Abs(EndX - BeginX), Height = System.Math.Abs(EndY - BeginY) };
            Items.Add(line);
            return line;
        }

        internal void Remove(Shape shape) => Items.Remove(shape);
    }
}
