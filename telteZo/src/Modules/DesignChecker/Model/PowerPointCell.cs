/*
 * Wraps one PowerPoint table cell with its row and column position, its selection state, a shape
 * wrapper built from the cell and its table shape, and line-format wrappers for six border types.
 * The constructor reads everything up front. Dispose releases the cell, the shape wrapper and
 * every border wrapper.
 */
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace telteZo.Modules.DesignChecker.Model {
    public class PowerPointCell : IDisposable {

        public Microsoft.Office.Interop.PowerPoint.Cell Cell { get; private set; }
        
        public PowerPointShape Shape { get; private set; }

        public Dictionary<PpBorderType, PowerPointLineFormat> Borders { get; private set; }

        public int Row { get; private set; }

        public int Column { get; private set; }

        public bool Selected { get; private set; }

        public PowerPointCell(Shape tblShp, Microsoft.Office.Interop.PowerPoint.Cell cl, int row, int column) {
            Cell = cl;
            // The table shape is passed along with the cell so that the shape wrapper can relate
            // the cell to its table.
            Shape = new PowerPointShape(cl, tblShp);
            try {
                // If reading the selection fails, Selected keeps its default of false.
                Selected = cl.Selected;
            } catch {
                //No logging necessary.
            }
            Row = row;
            Column = column;
            // Holds one entry per border type, left, right, top, bottom and both diagonals, keyed
            // by type. Each key is added once, so Add cannot hit a duplicate.
            Borders = new Dictionary<PpBorderType, PowerPointLineFormat>();
            Borders.Add(PpBorderType.ppBorderLeft, new PowerPointLineFormat(cl.Borders[PpBorderType.ppBorderLeft]));
            Borders.Add(PpBorderType.ppBorderRight, new PowerPointLineFormat(cl.Borders[PpBorderType.ppBorderRight]));
            Borders.Add(PpBorderType.ppBorderTop, new PowerPointLineFormat(cl.Borders[PpBorderType.ppBorderTop]));
            Borders.Add(PpBorderType.ppBorderBottom, new PowerPointLineFormat(cl.Borders[PpBorderType.ppBorderBottom]));
            Borders.Add(PpBorderType.ppBorderDiagonalDown, new PowerPointLineFormat(cl.Borders[PpBorderType.ppBorderDiagonalDown]));
            Borders.Add(PpBorderType.ppBorderDiagonalUp, new PowerPointLineFormat(cl.Borders[PpBorderType.ppBorderDiagonalUp]));
        }

        #region IDisposable Support
        /// <summary>
        /// The cell release failure is swallowed so that the shape and border wrappers are still
        /// disposed.
        /// </summary>
        public void Dispose() {
            if(Cell != null) {
                try {
                    Marshal.ReleaseComObject(Cell);
                }
                catch {
                    //No logging necessary.
                }
            }

            if(Shape != null) {
                Shape.Dispose();
            }

            foreach(PowerPointLineFormat pb in Borders.Values) {
                pb.Dispose();
            }
        }
        #endregion
    }
}
