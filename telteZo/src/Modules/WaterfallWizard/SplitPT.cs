/*
 * Measures how one waterfall category splits between the chart's first series and the series whose
 * index the waterfall gives for that category, reading point geometry from the PowerPoint chart
 * through COM interop. The constructor records the outer edge of the first-series point and the
 * opposite edge of the other series' point. It then divides the absolute value attribute of the
 * waterfall's XML element at (1, j) between the two, in proportion to their drawn sizes. Any
 * exception inside the try is swallowed, so fields not yet assigned keep their defaults.
 */
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Runtime.InteropServices;

namespace telteZo.Modules.WaterfallWizard
{
    public class SplitPT
    {
        public int SplitPoint2;
        public float Top;
        public float Bottom;
        public string Name;
        public float ValT;
        public float ValB;

        public SplitPT(Waterfall waterfall, int j)
        {
            this.SplitPoint2 = waterfall.GetSplitPoint2(j);
            double absoluteValue = Math.Abs(value: Convert.ToDouble(value: waterfall.GetXmlElement(
                    new System.Drawing.Point(x: 1, y: j)).GetAttribute("value")));
            double topSize = 0.0;
            SeriesCollection seriesCollection = null;

            try
            {
                // The chart comes from the static Waterfall.pptCht field; if that field is not
                // set, the failure is swallowed below and only SplitPoint2 is filled.
                seriesCollection = Waterfall.pptCht.SeriesCollection(Type.Missing);
                Series series = seriesCollection.Item((object)1);
                Points points1 = series.Points(Type.Missing);
                Point point = points1.Item(j);
                // Column charts measure heights and vertical edges. Other chart types measure
                // widths, with the first series' outer edge at Left + Width and the other series'
                // edge at Left.
                topSize = waterfall.chartType == ChartType.Column ? point.Height : point.Width;
                this.Top = waterfall.chartType == ChartType.Column
                    ? (float)point.Top
                    : (float)(point.Left + point.Width);
                this.Name = point.Name;
                Marshal.ReleaseComObject(o: (object)point);
                Marshal.ReleaseComObject(o: (object)points1);
                Marshal.ReleaseComObject(o: (object)series);
                series = seriesCollection.Item((object)this.SplitPoint2);
                Points points2 = series.Points(Type.Missing);

                Points points = points2;
                double bottomSize;
                double bottomEdge;
                if (waterfall.chartType == ChartType.Column)
                {
                    point = points.Item(j);
                    bottomSize = point.Height;
                    bottomEdge = point.Top + point.Height;
                }
                else
                {
                    point = points.Item(j);
                    bottomSize = point.Width;
                    bottomEdge = point.Left;
                }
                this.Bottom = (float)Convert.ToDouble(value: bottomEdge);
                Marshal.ReleaseComObject(o: (object)point);
                Marshal.ReleaseComObject(o: (object)points2);
                Marshal.ReleaseComObject(o: (object)series);
                // ValT and ValB always add up to the absolute value. For example, a value of -30
                // with top size 20 and bottom size 40 gives ValT = 30*20/60 = 10 and ValB = 20.
                this.ValT = (float)(absoluteValue * topSize / (topSize + bottomSize));
                this.ValB = (float)(absoluteValue - (double)this.ValT);
            }
            catch
            {
            }
            finally
            {
                if (seriesCollection != null)
                    Marshal.ReleaseComObject(o: (object)seriesCollection);
            }
        }
    }
}
