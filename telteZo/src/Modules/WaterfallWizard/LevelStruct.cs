/*
 * Keeps a chart point location together with a ChartPointPosition. The series index goes into
 * ChartPoint.X and the column index into ChartPoint.Y. Equals treats two instances as equal when
 * X, Y and Pos all match.
 */
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using System.Drawing;
using Point = System.Drawing.Point;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using static System.Windows.Forms.AxHost;
using BufferedGraphics = System.Drawing.BufferedGraphics;
using Constants = telteZo.Core.Constants;
using Rectangle = System.Drawing.Rectangle;

namespace telteZo.Modules.WaterfallWizard
{
    public class LevelStruct
    {
        public Point ChartPoint;
        public ChartPointPosition Pos;
        public LevelStruct(int ser, int col, ChartPointPosition pos)
        {
            ChartPoint = new Point(ser, col);
            Pos = pos;
        }

        /// <summary>
        /// Equality is by value: both ChartPoint coordinates and Pos are compared, not the object
        /// reference.
        /// </summary>
        public override bool Equals(object obj)
        {
            LevelStruct other = obj as LevelStruct;
            return ChartPoint.X == other.ChartPoint.X && other.ChartPoint.Y == ChartPoint.Y && Pos == other.Pos;
        }
    }
}
