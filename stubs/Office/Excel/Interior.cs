// Stand-in for Microsoft.Office.Interop.Excel.Interior: the fill of a cell, or of a range (its first cell's; a colour set goes to each cell).
namespace Microsoft.Office.Interop.Excel
{
    public class Interior
    {
        private readonly System.Collections.Generic.List<Interior> cells;
        private dynamic color = 0xFFFFFF;

        public Interior() { }

        internal Interior(System.Collections.Generic.List<Interior> cells) { this.cells = cells; }

        public dynamic Color
        {
            get => cells == null ? color : cells[0].Color;
            set { if (cells == null) color = value; else foreach (var c in cells) c.Color = value; }
        }

        public object ColorIndex { get; set; } = -4142;
        public object Pattern { get; set; }
        public object PatternColor { get; set; }
    }
}
