/*
 * Reads the on-slide geometry of a PowerPoint waterfall chart's bars and their labels, and the
 * axis and font settings stored in the waterfall XML document. A chart point is addressed as a
 * Point whose X is the 1-based series index and whose Y is the 1-based column (category) index;
 * links maps each column to the series stacked in it. Each method fetches the COM series
 * collection, series, points and point itself, copies the values into managed rectangles, and
 * releases those COM objects. GetPtProperty merges a column's split series with series 1, and
 * AutoLabelsPositioning depends on the ptPropertys cache that GetPtPropertys rebuilds.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using telteZo.Helpers;
using Microsoft.Office.Interop.PowerPoint;
using System.Xml;
using System.Xml.XPath;
using System.Runtime.InteropServices;
using Point = System.Drawing.Point;

namespace telteZo.Modules.WaterfallWizard
{
    public partial class Waterfall
    {
        /// <summary>
        /// Returns the rectangle covering the whole stack of visible series in column col, or an
        /// empty rectangle when the column has no linked series. rect0 comes from the first series
        /// in the list, or the second one when invisible[col-1] is negative. rect1 comes from the
        /// last series, or the second-to-last when invisible[col-1] is positive and there are at
        /// least two. For a column chart the result keeps rect0's top and stretches down to rect1's
        /// bottom; for a bar chart it starts at rect1's left and reaches rect0's right edge.
        /// </summary>
        public RectangleF GetColumnRect(int col)
        {
            if (!links.Keys.Contains(col))
            {
                return new RectangleF();
            }
            var list = links[col];
            if (list.Count == 0)
            {
                return new RectangleF();
            }
            var sercltn = pptCht.SeriesCollection();
            int ii = 0;
            if (invisible[col - 1] < 0)
            {
                ii = 1;
            }

            Series ser = list.Count > 0 ? sercltn.Item(list[ii]) : sercltn.Item(1);
            var points = ser.Points(System.Type.Missing);
            var pt = points.Item(col);
            var rect0 = new RectangleF((float)pt.Left, (float)pt.Top, (float)pt.Width, (float)pt.Height);
            Marshal.ReleaseComObject(pt);
            Marshal.ReleaseComObject(points);
            Marshal.ReleaseComObject(ser);
            if (list.Count == 0)
            {
                return rect0;
            }
            // Picks the far end of the stack for the second rectangle.
            ii = list.Count - 1;
            if (invisible[col - 1] > 0)
            {
                if (list.Count > 1)
                {
                    ii = list.Count - 2;
                }
            }
            ser = sercltn.Item(list[ii]);
            points = ser.Points(System.Type.Missing);
            pt = points.Item(col);
            var rect1 = new RectangleF((float)pt.Left, (float)pt.Top, (float)pt.Width, (float)pt.Height);
            Marshal.ReleaseComObject(pt);
            Marshal.ReleaseComObject(points);
            Marshal.ReleaseComObject(ser);
            Marshal.ReleaseComObject(sercltn);
            if (chartType == ChartType.Column)
            {
                // Example: rect0.Top = 50 and rect1 spans Top 90 with Height 30, so the height is
                // 90 + 30 - 50 = 70.
                return new RectangleF(rect0.Left, rect0.Top, rect0.Width, rect1.Top + rect1.Height - rect0.Top);
            }
            return new RectangleF(rect1.Left, rect1.Top, rect0.Left + rect0.Width - rect1.Left, rect1.Height);
        }
        /// <summary>
        /// Reads the rectangle of a single point with no split merging; chartPoint.X picks the
        /// series and chartPoint.Y the column.
        /// </summary>
        public RectangleF GetChartPointRect(Point chartPoint)
        {
            var sercltn = pptCht.SeriesCollection();
            var ser = sercltn.Item(chartPoint.X);
            var points = ser.Points(System.Type.Missing);
            var pt = points.Item(chartPoint.Y);
            var rect = new RectangleF((float)pt.Left, (float)pt.Top, (float)pt.Width, (float)pt.Height);
            Marshal.ReleaseComObject(pt);
            Marshal.ReleaseComObject(points);
            Marshal.ReleaseComObject(ser);
            Marshal.ReleaseComObject(sercltn);
            return rect;
        }
        /// <summary>
        /// Returns the edge where the first countPosV[col-1] series of column col end. It uses the
        /// series at position countPosV[col-1] in links[col], which must be at least 1. That edge
        /// is the bottom of the point in a column chart and its left edge in a bar chart.
        /// </summary>
        public float GetPosLimit(int col)
        {
            var sercltn = pptCht.SeriesCollection();
            var list = links[col];
            var iPosV = countPosV[col - 1];
            var ser = sercltn.Item(list[iPosV - 1]);
            var points = ser.Points();
            var pt = points.Item(col);
            var ptRect = new RectangleF((float)pt.Left, (float)pt.Top, (float)pt.Width, (float)pt.Height);
            Marshal.ReleaseComObject(pt);
            Marshal.ReleaseComObject(points);
            Marshal.ReleaseComObject(ser);
            if (chartType == ChartType.Column)
            {
                return ptRect.Top + ptRect.Height;
            }
            return ptRect.Left;
        }
        /// <summary>
        /// Converts a data value into a length in points by scaling it with GetMsht; for example, a
        /// scale of 2 and val = 15 give 30.
        /// </summary>
        public float GetPosLimitDelta(double val)
        {
            double delta = GetMsht() * val;
            return (float)delta;
        }
        /// <summary>
        /// Estimates the chart scale in points per data unit. It searches the columns whose total
        /// is -1 for the one with the largest absolute sumtotal, then divides a point's drawn
        /// extent by the absolute value stored for it in the XML. Series 1 is skipped when
        /// invisible[0] is nonzero. When no column qualifies, iMaxCol stays 0 and links[0] is read.
        /// </summary>
        public float GetMsht()
        {
            var sercltn = pptCht.SeriesCollection();
            int iMaxCol = 0;
            double max = 0;
            for (int i = 1; i <= numCols; i++)
            {
                if (total[i - 1] == -1)
                {
                    if (Math.Abs(sumtotal[i - 1]) > max)
                    {
                        max = Math.Abs(sumtotal[i - 1]);
                        iMaxCol = i;
                    }
                }
            }
            var list = links[iMaxCol];
            double ret = 1;
            RectangleF ptRect;
            // Tries each series of that column in turn; the loop stops at the first ratio above 1,
            // otherwise the last ratio found (or the default 1) is returned.
            foreach (var iLink in list)
            {
                if (iLink == 1 && invisible[0] != 0)
                {
                    continue;
                }
                var ser = sercltn.Item(iLink);
                var points = ser.Points();
                var pt = points.Item(iMaxCol);
                ptRect = new RectangleF((float)pt.Left, (float)pt.Top, (float)pt.Width, (float)pt.Height);
                // The extent is the height for columns and the width for bars.
                double h = chartType == ChartType.Column ? pt.Height : pt.Width;

                // In a split column, series 1 is drawn in two pieces, so the split series' extent
                // is added to measure the full value.
                if (splits.Contains(iMaxCol))
                {
                    int iSplitPt = GetSplitPoint2(iMaxCol);
                    if (iLink == 1)
                    {
                        var ser0 = sercltn.Item(iSplitPt);
                        var pt0 = ser0.Points().Item(iMaxCol);
                        var rct0 = new RectangleF((float)pt0.Left, (float)pt0.Top, (float)pt0.Width, (float)pt0.Height);
                        h += chartType == ChartType.Column ? pt0.Height : pt0.Width;
                    }
                }
                var xPt = GetXmlElement(new Point(iLink, iMaxCol));
                if (xPt != null)
                {
                    double val = Convert.ToDouble(xPt.GetAttribute("value"));
                    // Values near zero are ignored so the division cannot blow up; for example, h
                    // = 120 and value -60 give ret = 2, which ends the loop.
                    if (Math.Abs(val) > 0.0000000001)
                    {
                        ret = h / Math.Abs(val);
                    }
                }
                Marshal.ReleaseComObject(pt);
                Marshal.ReleaseComObject(points);
                Marshal.ReleaseComObject(ser);
                if (ret > 1)
                {
                    break;
                }
            }
            return (float)ret;
        }
        public string GetPtName(Point chartPoint)
        {
            var pt = GetPtProperty(chartPoint);
            return pt.Name;
        }
        public RectangleF GetPtRect(Point chartPoint)
        {
            var pt = GetPtProperty(chartPoint);
            return pt.Rect;
        }
        /// <summary>
        /// Rebuilds the ptPropertys cache: column index maps to series index, which maps to the
        /// point's name, merged rectangle and fill colour. Columns without linked series get no
        /// entry. In a split column the split series is left out, because its piece is already
        /// merged into series 1 by GetPtProperty. An exception is logged and leaves the cache
        /// holding the columns completed so far.
        /// </summary>
        public void GetPtPropertys()
        {
            ptPropertys = new Dictionary<int, Dictionary<int, PtProperty>>();
            Microsoft.Office.Interop.PowerPoint.SeriesCollection sercltn = null;
            try
            {
                sercltn = pptCht.SeriesCollection();
                for (int i = 1; i <= numCols; i++)
                {
                    if (links[i].Count == 0)
                    {
                        continue;
                    }

                    var dict = new Dictionary<int, PtProperty>();
                    // The loop iterates over a copy of the column's series list.
                    List<int> links2 = new List<int>();
                    foreach (var link in links[i])
                    {
                        links2.Add(link);
                    }
                    foreach (var link in links2)
                    {
                        int iSplitPt = GetSplitPoint2(i);

                        if (iSplitPt != 0)
                        {
                            if (link == iSplitPt)
                            {
                                continue;
                            }
                        }
                        PtProperty pt = GetPtProperty(new Point(link, i));
                        dict.Add(link, pt);
                    }
                    ptPropertys.Add(i, dict);
                }
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
            finally
            {
                if (sercltn != null)
                {
                    Marshal.ReleaseComObject(sercltn);
                }
            }
        }
            /// <summary>
            /// Looks up the COM point for chartPoint and delegates to the overload below. Any
            /// failure is swallowed and yields a property with an empty name, an empty rectangle
            /// and colour 0.
            /// </summary>
            public PtProperty GetPtProperty(Point chartPoint)
        {
            RectangleF rect = new RectangleF();
            string txt = "";
            int rgb = 0;
            PtProperty pt = new PtProperty(txt, rect, rgb);
            SeriesCollection sCol = null;
            Series ser = null;
            Points pts = null;
            Microsoft.Office.Interop.PowerPoint.Point ptCol = null;
            try
            {
                sCol = pptCht.SeriesCollection();
                ser = sCol.Item(chartPoint.X);
                pts = ser.Points();
                ptCol = pts.Item(chartPoint.Y);
                pt = GetPtProperty(ptCol,chartPoint);
            }
            catch
            {
            }
            finally
            {
                if (ptCol != null)
                {
                    Marshal.ReleaseComObject(ptCol);
                }
                if (pts != null)
                {
                    Marshal.ReleaseComObject(pts);
                }
                if (ser != null)
                {
                    Marshal.ReleaseComObject(ser);
                }
                if (sCol != null)
                {
                    Marshal.ReleaseComObject(sCol);
                }
            }
            return pt;
        }
        /// <summary>
        /// Builds a PtProperty from the point's name, fill foreground RGB and rectangle. When the
        /// column has a split point and this is series 1 or the split series, the partner piece is
        /// fetched and both are merged into one rectangle, so the two pieces report the same
        /// geometry.
        /// </summary>
        public PtProperty GetPtProperty(Microsoft.Office.Interop.PowerPoint.Point pt, Point chartPoint)
        {
            RectangleF rect = new RectangleF();
            string txt = "";
            int rgb = 0;
            txt = pt.Name;
            var format = pt.Format;
            var fill = format.Fill;
            var foreColor = fill.ForeColor;
            rgb = foreColor.RGB;
            Marshal.ReleaseComObject(foreColor);
            Marshal.ReleaseComObject(fill);
            Marshal.ReleaseComObject(format);
            var left = (float)pt.Left;
            var top = (float)pt.Top;
            var width = (float)pt.Width;
            var height = (float)pt.Height;
            int iSplitPt = GetSplitPoint2(chartPoint.Y);

            // GetSplitPoint2 returns 0 when the column is not split.
            if (iSplitPt != 0)
            {
                if (chartPoint.X == 1 || chartPoint.X == iSplitPt)
                {
                    SeriesCollection sCol = null;
                    Series ser = null;
                    Points pts = null;
                    Microsoft.Office.Interop.PowerPoint.Point point = null;
                    try
                    {
                        sCol = pptCht.SeriesCollection();
                        // The partner of series 1 is the split series, and the partner of the
                        // split series is series 1.
                        ser = chartPoint.X == 1 ? sCol.Item(iSplitPt) : sCol.Item(1);
                        pts = ser.Points();
                        point = pts.Item(chartPoint.Y);
                        if (chartPoint.X == iSplitPt)
                        {
                            // The split piece reports series 1's name and colour, so both pieces
                            // describe the same logical bar.
                            txt = point.Name;
                            var pointFormat = point.Format;
                            var pointFill = pointFormat.Fill;
                            var pointForeColor = pointFill.ForeColor;
                            rgb = pointForeColor.RGB;
                            Marshal.ReleaseComObject(pointForeColor);
                            Marshal.ReleaseComObject(pointFill);
                            Marshal.ReleaseComObject(pointFormat);
                        }
                        // In a column chart the merged top is series 1's top and the heights add
                        // up. Example: series 1 at top 40 with height 20 and the split piece with
                        // height 30 give top 40 and height 50.
                        if (chartType == ChartType.Column)
                        {
                            if (chartPoint.X == iSplitPt)
                            {
                                top = (float)point.Top;
                            }
                            height += (float)point.Height;
                        }
                        else
                        {
                            // In a bar chart the merged left is the split piece's left and the
                            // widths add up.
                            if(chartPoint.X == 1) {
                                left = (float)point.Left;
                            }
                            width += (float)point.Width;
                        }
                    }
                    catch
                    {
                    }
                    finally
                    {
                        if (point != null)
                        {
                            Marshal.ReleaseComObject(point);
                        }
                        if (pts != null)
                        {
                            Marshal.ReleaseComObject(pts);
                        }
                        if (ser != null)
                        {
                            Marshal.ReleaseComObject(ser);
                        }
                        if (sCol != null)
                        {
                            Marshal.ReleaseComObject(sCol);
                        }
                    }
                }
            }
            rect = new RectangleF(left, top, width, height);
            return new PtProperty(txt, rect, rgb);
        }
        /// <summary>
        /// Returns the axis element under /rendavo/waterfall/axes whose type attribute parses to
        /// axisType. If no axis matches, xAxis still holds the last axis examined, and that is
        /// returned; null is returned only when there are no axes.
        /// </summary>
        public XmlElement GetAxis(AxisType axisType,bool layout=false)
        {
            XmlNodeList xAxisList = ((XmlElement)((XmlElement)XmlDocument.SelectSingleNode("/rendavo/waterfall")).SelectSingleNode("./axes")).SelectNodes("./axis");
            XmlElement xAxis = null;
            if (xAxisList != null)
            {
                int iAxisCount = xAxisList.Count;
                if (iAxisCount > 0)
                {
                    for (int i = 1; i <= iAxisCount; i++)
                    {
                        xAxis = xAxisList[i - 1] as XmlElement;
                        if (xAxis.HasAttribute("type") && FileHelpers.ParseInt(xAxis.GetAttribute("type")) == (int)axisType)
                        {
                            break;
                        }
                    }
                }
            }
            return xAxis;
        }
        /// <summary>
        /// Finds the value baseline in points from series 1 of the first column for an upward
        /// build, or the last column otherwise. In a column chart a positive value rests on the
        /// point's bottom edge and a negative one on its top edge. In a bar chart a positive value
        /// starts at the left edge and a negative one at the right edge. Returns 0 if the COM reads
        /// fail.
        /// </summary>
        public float GetAxisTop()
        {
            double val = chartBuild == ChartBuild.Up ? GetValueFromXml(1, 1, false) : GetValueFromXml(1, numCols, false);
            float top = 0;
            SeriesCollection sCol = null;
            Series ser = null;
            Points pts = null;
            Microsoft.Office.Interop.PowerPoint.Point pt = null;
            try
            {
                sCol = pptCht.SeriesCollection();
                ser = sCol.Item(1);
                pts = ser.Points();
                pt = chartBuild == ChartBuild.Up ? pts.Item(1) : pts.Item(numCols);
                top = val > 0 ? (float)(pt.Top + pt.Height) : (float)pt.Top;
                if (chartType == ChartType.Bar)
                {
                    top = val > 0 ? (float)pt.Left : (float)(pt.Left + pt.Width);
                }
            }
            catch
            {

            }
            finally
            {
                if (pt != null)
                {
                    Marshal.ReleaseComObject(pt);
                }
                if (pts != null)
                {
                    Marshal.ReleaseComObject(pts);
                }
                if (ser != null)
                {
                    Marshal.ReleaseComObject(ser);
                }
                if (sCol != null)
                {
                    Marshal.ReleaseComObject(sCol);
                }
            }
            return top;
        }
        /// <summary>
        /// Returns the total-label font size for column j (1-based). It starts from the layout's
        /// total-label font size, or 10 when there is none, and is overridden by the column's
        /// totalLabelFontSize attribute. When j exceeds the number of column elements, the layout
        /// default is kept.
        /// </summary>
        public float GetTotalLabelFontSize(int j)
        {
            float fontsize = Layout.xTotalLabelsFont != null ? FileHelpers.ParseFloat(Layout.xTotalLabelsFont.GetAttribute("size"), 10) : 10;
            XmlNodeList xCols = ((XmlElement)XmlDocument.SelectSingleNode("/rendavo/waterfall")).SelectNodes("columns/column");
            XmlElement xCol = null;
            if (xCols != null && xCols.Count >= j)
            {
                xCol = xCols[j - 1] as XmlElement;
                if (xCol != null)
                {
                    if (xCol.HasAttribute("totalLabelFontSize"))
                    {
                        fontsize = FileHelpers.ParseFloat(xCol.GetAttribute("totalLabelFontSize"), fontsize);
                    }
                }
            }
            return fontsize;
        }
        /// <summary>
        /// Returns the point element's fontSize attribute, passing the layout's chart-label font
        /// size (or 10) as the fallback.
        /// </summary>
        public float GetChartLabelFontSize(XmlElement xPoint)
        {
            float fontsize = Layout.xChartLabelsFont != null ? FileHelpers.ParseFloat(Layout.xChartLabelsFont.GetAttribute("size"), 10) : 10;
            return FileHelpers.ParseFloat(xPoint.GetAttribute("fontSize"), fontsize);
        }
        /// <summary>
        /// Places a label shape of its own size next to ptRect. TextPosition.No is replaced by the
        /// point's labelPosition attribute, with 2 as the default value. Center centres it on the
        /// rectangle; Left, Right, Top and Bottom put it outside the matching edge with a 2-point
        /// gap and centre it on the other axis. An unmatched position or any exception gives an
        /// empty rectangle.
        /// </summary>
        public RectangleF GetLabelRect(Shape lblShp, RectangleF ptRect, Point chartPoint,TextPosition textPosition)
        {
            try
            {
                var xElement = GetXmlElement(chartPoint);
                if (textPosition == TextPosition.No) {
                    textPosition = (TextPosition)FileHelpers.ParseInt(xElement.GetAttribute("labelPosition"), 2);
                }
                float width = lblShp.Width;
                float height = lblShp.Height;
                float topMiddle = ptRect.Top + ptRect.Height / 2;
                float centerMiddle = ptRect.Left + ptRect.Width / 2;
                SizeF sz = new SizeF(width, height);
                if (textPosition == TextPosition.Center)
                {
                    return new RectangleF(new PointF(centerMiddle - width / 2, topMiddle - height / 2), sz);
                }
                if (textPosition == TextPosition.Left)
                {
                    // Example: ptRect.Left = 100 and a label 30 wide give x = 100 - 30 - 2 = 68.
                    return new RectangleF(new PointF(ptRect.Left - width - 2, topMiddle - height / 2), sz);
                }
                if (textPosition == TextPosition.Right)
                {
                    return new RectangleF(new PointF(ptRect.Right + 2, topMiddle - height / 2), sz);
                }
                if (textPosition == TextPosition.Top)
                {
                    return new RectangleF(new PointF(centerMiddle - width / 2, ptRect.Top - height - 2), sz);
                }
                if (textPosition == TextPosition.Bottom)
                {
                    return new RectangleF(new PointF(centerMiddle - width / 2, ptRect.Bottom + 2), sz);
                }
            }
            catch
            {
            }
            return new RectangleF();
        }
        /// <summary>
        /// Returns the current bounds of the label shape bound to chartPoint, or an empty rectangle
        /// when GetShape finds no shape with that name.
        /// </summary>
        public RectangleF GetLabelRectForChartPoint(Point chartPoint)
        {
            string lblName = GetLabelNameForChartPoint(chartPoint);
            Shape lbl = GetShape(lblName, false);
            if (lbl == null)
            {
                return new RectangleF();
            }
            RectangleF lblRect = new RectangleF(lbl.Left, lbl.Top, lbl.Width, lbl.Height);
            if (lbl != null)
            {
                Marshal.ReleaseComObject(lbl);
            }
            return lblRect;
        }
        /// <summary>
        /// The point cache is refreshed first, so the later passes read up-to-date geometry. Labels
        /// are then centred, and the column or bar passes adjust and update their positions.
        /// </summary>
        public void AutoLabelsPositioning()
        {
            GetPtPropertys();
            SetLabelsInCenter();
            if(chartType == ChartType.Column)
            {
                AutoLabelsPositioningColumn();
                UpdateLabelsPositioningColumn();
            }
            else
            {
                AutoLabelsPositioningBar();
                UpdateLabelsPositioningBar();
            }

        }
    }
}
