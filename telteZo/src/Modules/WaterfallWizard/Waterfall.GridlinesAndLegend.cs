/*
 * Keeps a waterfall chart's gridline and legend settings in step between an XML settings document
 * rooted at /rendavo/waterfall and the PowerPoint chart in pptCht, and stores that XML in a tag on
 * the chart's Shape. Gridline methods copy visibility and line format in either direction. Color
 * helpers pick a shared color from point and column nodes, using the total array to choose which
 * columns count. Legend code finds its shapes by name prefix, and GetLegendMap's name-to-rectangle
 * map feeds the measuring, layout, hit-testing and moving methods. CloseExcelFromPP stops the
 * timer, reaches the chart's workbook through its ChartData and closes it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using telteZo.Forms;
using System.Runtime.InteropServices;
using telteZo.Helpers;
using telteZo.Modules.ChartWizard;
using telteZo.Properties;
using Excel = Microsoft.Office.Interop.Excel;
using IO = System.IO;
using System.Resources;
using System.Runtime.Versioning;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using System.Timers;

namespace telteZo.Modules.WaterfallWizard
{
    public partial class Waterfall
    {
        /// <summary>
        /// Applies one stored gridline setting to the chart. The Category axis reads the
        /// "Horizontal" attributes and the Values axis reads the "Vertical" ones. A missing
        /// attribute gives the fallback false passed to ParseBool, so the gridlines are hidden.
        /// Errors are logged and not rethrown.
        /// </summary>
        public void SetGridlines(AxisType axisType, Gridlines glines)
        {
            var wfNode = (XmlElement)XmlDocument.SelectSingleNode("/rendavo/waterfall");
            // For example, Category with Major picks "gridlinesHorizontalMayor", and Values with
            // Minor picks "gridlinesVerticalMinor".
            var att1 = axisType == AxisType.Category ? "gridlinesHorizontalMayor" : "gridlinesVerticalMayor";
            var att2 = axisType == AxisType.Category ? "gridlinesHorizontalMinor" : "gridlinesVerticalMinor";
            var attr = glines == Gridlines.Major ? att1 : att2;
            var show = FileHelpers.ParseBool(wfNode.GetAttribute(attr), false);
            PowerPoint.Axes axs = null;
            PowerPoint.Axis axis = null;
            PowerPoint.Gridlines gli = null;
            PowerPoint.ChartFormat cFormat = null;
            PowerPoint.LineFormat line = null;
            XmlElement node = null;

            try
            {
                axs = pptCht.Axes(Type.Missing, PowerPoint.XlAxisGroup.xlPrimary);
                axis = axisType == AxisType.Category ? axs.Item(PowerPoint.XlAxisType.xlCategory, PowerPoint.XlAxisGroup.xlPrimary) : axs.Item(PowerPoint.XlAxisType.xlValue, PowerPoint.XlAxisGroup.xlPrimary);
                // gli stays null when the axis has no gridlines of the requested kind. The method
                // then changes nothing, because it only formats gridlines that already exist and
                // never adds them.
                if (glines == Gridlines.Major && axis.HasMajorGridlines && axis.MajorGridlines != null)
                {
                    gli = axis.MajorGridlines;
                }
                else if (glines == Gridlines.Minor && axis.HasMinorGridlines && axis.MinorGridlines != null)
                {
                    gli = axis.MinorGridlines;
                }
                if(gli != null)
                {
                    cFormat = gli.Format;
                    line = cFormat.Line;
                    if(!show)
                    {
                        line.Visible = Microsoft.Office.Core.MsoTriState.msoFalse;
                    }
                    else
                    {
                        line.Visible = Microsoft.Office.Core.MsoTriState.msoTrue;
                        // When shown, the stored line format from GetGridlinesXml is applied after
                        // visibility is switched on. A null node leaves only the visibility
                        // change.
                        node = GetGridlinesXml(axisType, glines);
                        if (node != null && node is XmlElement)
                        {
                            XmlElement line1 = node;
                            FormatHelpers.FormatLineVisible(line, line1);
                            // line is released here and set to null so that the finally block does
                            // not release the same object a second time.
                            if (line != null)
                            {
                                Marshal.ReleaseComObject(line);
                                line = null;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
            finally
            {
                // The objects are released in reverse order of how they were obtained. Each
                // release is guarded because an exception can leave the later ones unassigned.
                if (line != null)
                {
                    Marshal.ReleaseComObject(line);
                }
                    
                if (cFormat != null)
                {
                    Marshal.ReleaseComObject(cFormat);
                }
                    
                if (gli != null)
                {
                    Marshal.ReleaseComObject(gli);
                }
                    
                if (axis != null)
                {
                    Marshal.ReleaseComObject(axis);
                }

                if(axs != null)
                {
                    Marshal.ReleaseComObject(axs);
                }
            }
        }
        /// <summary>
        /// Copies the chart's current gridlines back into the XML. An attribute is set to "1" only
        /// when the axis has those gridlines and IsGridlinesVisible also agrees. Nothing is ever
        /// set to "0" or removed, so attributes already present keep their values.
        /// </summary>
        public void CreateGridlines()
        {
            var wfNode = (XmlElement)XmlDocument.SelectSingleNode("/rendavo/waterfall");

            // All four visibility answers are gathered before any COM axis object is fetched.
            var show1 = IsGridlinesVisible(AxisType.Category, Gridlines.Major);
            var show2 = IsGridlinesVisible(AxisType.Category, Gridlines.Minor);
            var show3 = IsGridlinesVisible(AxisType.Values, Gridlines.Major);
            var show4 = IsGridlinesVisible(AxisType.Values, Gridlines.Minor);
            PowerPoint.Axes axs = null;
            PowerPoint.Axis axis1 = null;
            PowerPoint.Axis axis2 = null;

            try
            {
                axs = pptCht.Axes(Type.Missing, PowerPoint.XlAxisGroup.xlPrimary);
                axis1 = axs.Item(PowerPoint.XlAxisType.xlCategory, PowerPoint.XlAxisGroup.xlPrimary);
                axis2 = axs.Item(PowerPoint.XlAxisType.xlValue, PowerPoint.XlAxisGroup.xlPrimary);

                if(axis1.HasMajorGridlines && axis1.MajorGridlines != null && show1)
                {
                    wfNode.SetAttribute("gridlinesHorizontalMayor", "1");
                }
                if (axis1.HasMinorGridlines && axis1.MinorGridlines != null && show2)
                {
                    wfNode.SetAttribute("gridlinesHorizontalMinor", "1");
                }
                if (axis2.HasMajorGridlines && axis2.MajorGridlines != null && show3)
                {
                    wfNode.SetAttribute("gridlinesVerticalMayor", "1");
                }
                if (axis2.HasMinorGridlines && axis2.MinorGridlines != null && show4)
                {
                    wfNode.SetAttribute("gridlinesVerticalMinor", "1");
                }
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
            finally
            {
                if (axis1 != null)
                {
                    Marshal.ReleaseComObject(axis1);
                }

                if (axis2 != null)
                {
                    Marshal.ReleaseComObject(axis2);
                }

                if (axs != null)
                {
                    Marshal.ReleaseComObject(axs);
                }
            }
        }
        /// <summary>
        /// Writes the XML document into the shape's "rendavo_waterfall" tag and mirrors it into
        /// Tag. With no Shape it returns before the saved flag is set. The flag at the end runs
        /// even after a logged exception, because it sits outside the try.
        /// </summary>
        public void Save()
        {
            if(Shape == null)
            {
                return;
            }

            PowerPoint.Tags tags = null;

            try
            {
                tags = Shape.Tags;
                // The tag is written only when its text differs from the current XML, so an
                // unchanged document leaves the tag as it is. Tag is still refreshed every time.
                if (tags["rendavo_waterfall"] != XmlDocument.OuterXml)
                {
                    tags.Add("rendavo_waterfall", XmlDocument.OuterXml);
                }
                Tag = XmlDocument.OuterXml;
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
            finally
            {
                if(tags != null)
                {
                    Marshal.ReleaseComObject(tags);
                }
                
            }

            WaterfallWizard.WaterfallSaved = true;
        }
        /// <summary>
        /// Returns true once the workbook is closed, or when there was none. Returns false without
        /// closing while a worksheet change, edit or update is in progress. On that false path,
        /// closingExcelFromPowerPoint stays set to true.
        /// </summary>
        public bool CloseExcelFromPP(bool gcCollect = true)
        {
            // With no workbook held, only the Shape reference is released and cleared.
            if (xlBook == null)
            {
                if (Shape != null)
                {
                    Marshal.ReleaseComObject(Shape);
                    Shape = null;
                }
                return true;
            }

            closingExcelFromPowerPoint = true;

            if (WaterfallWizard.worksheetChange || updating || updatingWF || WaterfallWizard.worksheetEdit)
            {
                return false;
            }

            // The timer is stopped and its handler detached before closing, so Timer_Elapsed no
            // longer fires while the workbook is being shut.
            if (timer != null)
            {
                timer.Stop();
                timer.Elapsed -= Timer_Elapsed;
                timer = null;
            }
            
            PowerPoint.ChartData cd = null;

            try
            {
                cd = pptCht.ChartData;
                // The chart data is activated first, so that cd.Workbook below returns a workbook
                // for CloseExcel to close.
                WaterfallHelpers.TryInvokeExcel(() =>
                {
                    cd.Activate();
                }, true);

                // The old workbook reference is released before the field is pointed at the
                // workbook of the activated chart data.
                if (xlBook != null)
                {
                    Marshal.ReleaseComObject(xlBook);
                }
                    
                xlBook = cd.Workbook;
                // gcCollect is passed straight through to CloseExcel.
                CloseExcel(gcCollect);
            }
            catch
            {
            }
            finally 
            {
                // cd is released whether or not activating or closing threw. Failures in the try
                // are dropped without logging, and the Shape cleanup and flag reset below still
                // run.
                if (cd != null)
                {
                    Marshal.ReleaseComObject(cd);
                }
            }

            // Shape is released and set to null on this path as well as on the no-workbook path.
            if (Shape != null)
            {
                Marshal.ReleaseComObject(Shape);
                Shape = null;
            }

            closingExcelFromPowerPoint = false;
            return true;
        }   
        /// <summary>
        /// Finds the most common color among the point nodes of series ser, looking only at points
        /// whose total entry is -1. Points with value "0" or an empty color are skipped. Returns
        /// null when nothing is counted. For example, colors red, red, blue count as {red:2,
        /// blue:1} and give red.
        /// </summary>
        public WaterfallColor GetResultColorFromXml(int ser, bool serwf = false)
        {
            var dic = new Dictionary<WaterfallColor, int>();
            var wfNode = (XmlElement)XmlDocument.SelectSingleNode("/rendavo/waterfall");
            var series = wfNode.SelectNodes("data/series");
            var points = GetSeriePoints(ser);
            WaterfallColor wfc = null;
            int max = 0;
            
            foreach (var pnt in points)
            {
                // Point X holds the series number and Y the point number, both 1-based, hence the
                // "- 1" on every index.
                int point = pnt.Y, serie = pnt.X;
                // With serwf set, ser is used directly as the XML series number. Otherwise
                // GetSerieWf maps the chart series and point to one.
                var gser = serwf == true ? ser : GetSerieWf(serie, point);
                if (total[point - 1] == -1)
                {
                    if (series[gser - 1] is XmlElement ns)
                    {
                        if (ns.SelectNodes("point")[point - 1] is XmlElement np && np.HasAttribute("color"))
                        {
                            string value = np.GetAttribute("value");
                            string color = np.GetAttribute("color");
                            string contrast = np.GetAttribute("contrast");
                            if(value != "0" && !string.IsNullOrEmpty(color))
                            {
                                // Counts are keyed by WaterfallColor, so colors merge only as far
                                // as that type's equality treats two instances as the same.
                                var cWf = new WaterfallColor(color, contrast);
                                if (!dic.Keys.Contains(cWf))
                                {
                                    dic.Add(cWf, 1);
                                }
                                else
                                {
                                    dic[cWf]++;
                                }
                            }
                        }
                    }
                }
            }

            // Every counted color has at least 1, so starting at 1 finds the highest count. In a
            // tie, such as red:1 and blue:1, the first key met while enumerating the dictionary
            // wins.
            max = 1;

            foreach (var c in dic.Keys)
            {
                if (dic[c] > max)
                {
                    max = dic[c];
                }
            }

            foreach (var c in dic.Keys)
            {
                if (dic[c] == max)
                {
                    wfc = c;
                    break;
                }
            }

            return wfc;
        }
        /// <summary>
        /// Returns the color string shared by all columns whose total entry is not -1. It returns
        /// "" when any such column has no color, an empty color, or a color different from the
        /// others, and also when no column qualifies.
        /// </summary>
        public string GetColumnsColorFromXml()
        {
            var wfNode = (XmlElement)XmlDocument.SelectSingleNode("/rendavo/waterfall");
            var columns = wfNode.SelectNodes("columns/column");
            var colorR = "";
            for (int i = 1; i <= columns.Count; i++)
            {
                if (total[i - 1] != -1)
                {
                    if (!(columns[i - 1] is XmlElement) || !((XmlElement)columns[i - 1]).HasAttribute("color"))
                    {
                        colorR = "";
                        break;
                    }
                    else if (columns[i - 1] is XmlElement && ((XmlElement)columns[i - 1]).HasAttribute("color"))
                    {
                        var color = ((XmlElement)columns[i - 1]).GetAttribute("color");
                        // The first qualifying column sets colorR. A later column with a different
                        // string empties the result and stops the loop, so two matching columns
                        // followed by a different third give "".
                        if ((!String.IsNullOrEmpty(colorR) && color != colorR) || String.IsNullOrEmpty(color))
                        {
                            colorR = "";
                            break;
                        }
                        colorR = color;
                    }
                }

            }
            return colorR;
        }
        /// <summary>
        /// The position is read from the suffix of the legend marker shape's name. For example,
        /// "rendavo_waterfall_legend_pos_Right" gives Right. If no marker shape exists, No is
        /// returned.
        /// </summary>
        public LegendPosition GetLegendPosition()
        {
            var leg = GetLegend();
            if (leg != null)
            {
                // Enum.Parse is case-sensitive here and throws when the suffix is not a
                // LegendPosition name.
                var posS = leg.Name.Substring("rendavo_waterfall_legend_pos_".Length);
                var pos = (LegendPosition)System.Enum.Parse(typeof(LegendPosition), posS);
                Marshal.ReleaseComObject(leg);
                return pos;
            }
            return LegendPosition.No;
        }
        /// <summary>
        /// The marker shape carries the position in its name suffix, which GetLegendPosition reads.
        /// </summary>
        public PowerPoint.Shape GetLegend()
        {
            return GetShape("rendavo_waterfall_legend_pos_", true);
        }
        public void DeleteLegend()
        {
            // The shorter prefix matches the marker, swatch and text shapes alike, so the whole
            // legend is removed.
            DeleteChartShapes("rendavo_waterfall_legend_", false);
        }
        /// <summary>
        /// Bounding box of all swatch and text rectangles in the map's coordinates. It needs more
        /// than one entry, so a map holding only the marker gives an empty rectangle. For example,
        /// (10,5,8,8) and (20,4,30,10) give (10,4,40,10).
        /// </summary>
        public RectangleF GetLegendRect()
        {
            var dic = GetLegendMap();
            if (dic.Count > 1)
            {
                // The minimums start at the chart shape's right and bottom edges and the maximums
                // start at 0, so each item can only shrink or grow them.
                float xMin = Shape.Left + Shape.Width, yMin = Shape.Top + Shape.Height;
                float xMax = 0, yMax = 0;
                foreach (var k in dic.Keys)
                {
                    if (k.StartsWith("rendavo_waterfall_legend_Color_") || k.StartsWith("rendavo_waterfall_legend_Text_"))
                    {
                        var r = dic[k];
                        if (r.X + r.Width > xMax)
                        {
                            xMax = r.X + r.Width;
                        }
                        if (r.Y + r.Height > yMax)
                        {
                            yMax = r.Y + r.Height;
                        }
                        if (r.X < xMin)
                        {
                            xMin = r.X;
                        }
                        if (r.Y < yMin)
                        {
                            yMin = r.Y;
                        }
                    }
                }
                return new RectangleF(xMin, yMin, xMax - xMin, yMax - yMin);
            }
            return new RectangleF();
        }
        /// <summary>
        /// Works out the size a legend would have if its items were laid out from (0,0) in colNum
        /// groups, without moving any shape. Passing colNum -1 takes the grouping from the current
        /// layout through GetLegendStruct.
        /// </summary>
        public RectangleF GetLegendRect(LegendPosition pos, int colNum, int elNum)
        {
            var dic = GetLegendMap();

            int numColumns = colNum, numElements = elNum;
            if(numColumns == -1)
            {
                var legendStruct = GetLegendStruct(pos);
                if(legendStruct.NumColumns > 1)
                {
                    numElements = legendStruct.NumElements;
                    numColumns = legendStruct.NumColumns;
                }
                else
                {
                     numColumns = 1;
                }
            }
            
            bool isInVertical = IsVerticalLegend(pos);
            bool hasPlusMinusColors = Layout.dicFillColorsPlus.Count > 0 || Layout.dicFillColorsMinus.Count > 0;
            // The map holds the marker plus either two entries per item or, with plus/minus
            // colors, three. For example, 4 items give 9 keys, and 9/2 = 4, or 13 keys, and 12/3 =
            // 4.
            int numEls = hasPlusMinusColors ? (dic.Keys.Count - 1) / 3 : dic.Keys.Count / 2;
            float lastX = 0, lastY = 0, xMax = 0, yMax = 0;
            int[] listOfEl = new int[numColumns];
            // Items are spread over the groups with the remainder going to the first ones. For
            // example, 7 items in 3 groups give 3, 2 and 2.
            for (int i = 0; i < numColumns; i++)
            {
                int itemsInGroup = numElements / numColumns;
                if (i < numElements % numColumns)
                {
                    itemsInGroup++;
                }
                listOfEl[i] = itemsInGroup;
            }

            int[] listOfResultsEl = new int[numColumns];
            // The running totals 3, 5 and 7 mark the item number at which each group ends and the
            // next row or column begins.
            for (int i = 0; i < numColumns; i++)
            {
                int result = 0;
                for (int j = 0; j <= i; j++)
                {
                    result += listOfEl[j];
                }
                listOfResultsEl[i] = result;
            }

            int n = 0;
            for (int i = 1; i <= numEls; i++)
            {
                var c = hasPlusMinusColors ? dic["rendavo_waterfall_legend_Color_Plus_" + i] : dic["rendavo_waterfall_legend_Color_" + i];
                if(hasPlusMinusColors)
                {
                    // With plus/minus colors the swatch width is doubled, so the text starts after
                    // two swatch widths.
                    c.Width = c.Width * 2;
                }
                var t = dic["rendavo_waterfall_legend_Text_" + i];
                // The gap between swatch and text, and between items, is one third of the text
                // height.
                float space = t.Height / 3;
                // Only the text rectangle feeds the extent below. The swatch's vertical value,
                // taken from the text's original top, does not affect the result.
                float cl1 = lastX, tl1 = lastX + c.Width + space, cl2 = lastY, tl2 = t.Top + t.Height / 2 - c.Height / 2;
                c = new RectangleF(cl1, tl2, c.Width, c.Height);
                t = new RectangleF(tl1, cl2, t.Width, t.Height);
                // A vertical legend stacks items downward and moves to the top of the next column
                // at a group end. A horizontal legend steps right by swatch + text + 3 × gap, for
                // example 10 + 40 + 12 = 62, and wraps to a new row at a group end.
                if (isInVertical)
                {
                    lastY += t.Height + space;
                    if (numColumns > 1 && i == listOfResultsEl[n])
                    {
                        lastX += c.Width + t.Width + space * 3f;
                        lastY = 0;
                        n++;
                    }
                }
                else
                {                   
                    lastX += c.Width + t.Width + space * 3f;
                    if (numColumns > 1 && i == listOfResultsEl[n])
                    {
                        lastY += t.Height + space;
                        lastX = 0;
                        n++;
                    }
                }
                // The text always lies right of its swatch, so the text rectangles alone give the
                // right and bottom extent.
                xMax = Math.Max(t.Left + t.Width, xMax);
                yMax = Math.Max(t.Top + t.Height, yMax);
            }

            return new RectangleF(0, 0, xMax, yMax);
        }
        /// <summary>
        /// Reads the current legend layout from the swatches' tops. For a horizontal legend it
        /// returns the number of rows. For a vertical legend it returns how many items share the
        /// first row's top, which is the column count. The element count is returned in both cases.
        /// </summary>
        public LegendStruct GetLegendStruct(LegendPosition pos)
        {
            var dic = GetLegendMap();

            bool hasPlusMinusColors = Layout.dicFillColorsPlus.Count > 0 || Layout.dicFillColorsMinus.Count > 0;
            int numEls = hasPlusMinusColors ? (dic.Keys.Count - 1) / 3 : dic.Keys.Count / 2;
            float hstart = 0;
            List<float> listStarts = new List<float>();
            // A new start is recorded whenever the top differs from the previous item's. For
            // example, a vertical 2×3 layout with tops 0,10,20,0,10,20 adds six starts, and a
            // horizontal one with tops 0,0,0,10,10,10 adds two.
            for (var i = 1; i <= numEls; i++)
            {
                var c = hasPlusMinusColors ? dic["rendavo_waterfall_legend_Color_Plus_" + i] : dic["rendavo_waterfall_legend_Color_" + i];
                // The first item always starts a row, even at top 0. An empty legend leaves
                // listStarts empty, and the loop below then does not run.
                if (listStarts.Count == 0 || c.Top.ToString("F2") != hstart.ToString("F2"))
                {
                    hstart = c.Top;
                    listStarts.Add(c.Top);
                }
            }

            var quantbefore = 0;

            for (var i = 1; i <= numEls; i++)
            {
                var c = hasPlusMinusColors ? dic["rendavo_waterfall_legend_Color_Plus_" + i] : dic["rendavo_waterfall_legend_Color_" + i];
                // Tops are compared as two-decimal strings, so tiny floating-point differences do
                // not split a row.
                if (c.Top.ToString("F2") == listStarts[0].ToString("F2"))
                {
                    quantbefore++;
                }
            }

            var isInVertical = IsVerticalLegend(pos);

            // The first value is used as the group count by GetLegendRect and UpdateLegend,
            // meaning rows when horizontal and columns when vertical.
            if (!isInVertical)
            {
                return new LegendStruct(listStarts.Count, numEls);
            }
            return new LegendStruct(quantbefore, numEls);
        }
        /// <summary>
        /// Only the left and right sides, with their top and bottom variants, stack items
        /// vertically. TopLeft and BottomRight, for example, stay horizontal.
        /// </summary>
        public bool IsVerticalLegend(LegendPosition pos)
        {
            return (pos == LegendPosition.Left || pos == LegendPosition.LeftTop || pos == LegendPosition.LeftBottom ||
                pos == LegendPosition.Right || pos == LegendPosition.RightTop || pos == LegendPosition.RightBottom);
        }
        /// <summary>
        /// Folds the nine positions into the four main sides. Anything else, including No, returns
        /// No.
        /// </summary>
        public LegendPosition GetLegendPositionPrimary()
        {
            LegendPosition curr = GetLegendPosition();
            if (curr == LegendPosition.Top || curr == LegendPosition.TopLeft ||
                curr == LegendPosition.TopRight)
            {
                return LegendPosition.Top;
            }
            if (curr == LegendPosition.Bottom || curr == LegendPosition.BottomLeft ||
                curr == LegendPosition.BottomRight)
            {
                return LegendPosition.Bottom;
            }
            if (curr == LegendPosition.Left || curr == LegendPosition.LeftTop ||
                curr == LegendPosition.LeftBottom)
            {
                return LegendPosition.Left;
            }
            if (curr == LegendPosition.Right || curr == LegendPosition.RightTop ||
                curr == LegendPosition.RightBottom)
            {
                return LegendPosition.Right;
            }
            if (curr != LegendPosition.No)
            {
                GetLegendRect();
            }
            return LegendPosition.No;
        }
        /// <summary>
        /// This expects a legend with at least one text shape. Without one, the dictionary indexer
        /// throws KeyNotFoundException.
        /// </summary>
        public float GetLegendElementsHeight()
        {
            var dic = GetLegendMap();
            return dic["rendavo_waterfall_legend_Text_1"].Height;
        }
        /// <summary>
        /// Maps each legend shape name to its rectangle. Swatch and text rectangles are shifted by
        /// GetShapePos, and the marker is added with an empty rectangle, so it counts in
        /// Keys.Count. A repeated name makes Add throw. Each shape object is released after it is
        /// read.
        /// </summary>
        public Dictionary<string, RectangleF> GetLegendMap()
        {
            var dic = new Dictionary<string, RectangleF>();
            PowerPoint.Shapes shps = pptCht.Shapes;
            var parentCoor = GetShapePos();
            for (var i = shps.Count; i > 0; i--)
            {
                var shp = shps[i];
                if (shp != null)
                {
                    if (shp.Name.StartsWith("rendavo_waterfall_legend_Color_") || shp.Name.StartsWith("rendavo_waterfall_legend_Text_"))
                    {
                        var r = new RectangleF(shp.Left + parentCoor.X, shp.Top + parentCoor.Y, shp.Width, shp.Height);
                        dic.Add(shp.Name, r);
                    }

                    if (shp.Name.StartsWith("rendavo_waterfall_legend_pos_"))
                    {
                        dic.Add(shp.Name, new RectangleF());
                    }

                    Marshal.ReleaseComObject(shp);
                }
            }
            Marshal.ReleaseComObject(shps);
            return dic;
        }
        /// <summary>
        /// Re-renders every legend text shape's own text through FormatText with tp and pastes the
        /// result back as HTML. Swatches are left untouched.
        /// </summary>
        public void FormatLegendText(TextProperty tp)
        {
            PowerPoint.Shapes shps = pptCht.Shapes;
            for (var i = shps.Count; i > 0; i--)
            {
                var shp = shps[i];
                if (shp != null)
                {
                    if (shp.Name.StartsWith("rendavo_waterfall_legend_Text_"))
                    {
                        var textFrame2 = shp.TextFrame2;
                        var textRange2 = textFrame2.TextRange;
                        HtmlHelpers.PasteHtmlToShape(FormatText(textRange2.Text, tp), textRange2);
                        Marshal.ReleaseComObject(textRange2);
                        Marshal.ReleaseComObject(textFrame2);
                    }
                    Marshal.ReleaseComObject(shp);
                }
            }
            Marshal.ReleaseComObject(shps);
        }
        /// <summary>
        /// Tests whether a screen-pixel point lies inside the legend's bounding box, converted to
        /// pixels through the active window. The offsets widen each side; for example, a box
        /// spanning pixels 100 to 200 with offL 5 accepts X from 95. Returns the box in points, or
        /// an empty rectangle on a miss or error.
        /// </summary>
        public RectangleF GetLegendInPosition(Point position, int offL = 0, int offR = 0, int offT = 0, int offB = 0)
        { 
            var res = GetLegendRect();
            var isInPosition = false;
            // Zero width means no legend items, so no screen conversion is tried.
            if (res.Width > 0)
            {
                PowerPoint.DocumentWindow ds = null;
                try
                {
                    ds = PowerPointHelpers.PptApp.ActiveWindow;
                    var measure1 = ds.PointsToScreenPixelsX(res.Left);
                    var measure2 = ds.PointsToScreenPixelsX(res.Left + res.Width);
                    if (position.X >= measure1 - offL && position.X <= measure2 + offR)
                    {
                        var measure3 = ds.PointsToScreenPixelsY(res.Top);
                        var measure4 = ds.PointsToScreenPixelsY(res.Top + res.Height);
                        if (position.Y >= measure3 - offT && position.Y <= measure4 + offB)
                        {
                            isInPosition = true;
                        }
                    }
                }
                catch(Exception ex)
                {
                    UiHelpers.LogError(ex);
                }
                finally
                {
                    if(ds != null)
                    {
                        Marshal.ReleaseComObject(ds);
                    }
                }
            }
            if (!isInPosition)
            {
                return new RectangleF();
            }
            return res;
        }
        /// <summary>
        /// Returns at most one entry: the first legend shape whose rectangle holds the point. It
        /// returns an empty map when the point is outside the legend's bounding box.
        /// </summary>
        public Dictionary<string, RectangleF> GetLegendElementInPosition(Point position)
        {
            var dic = new Dictionary<string, RectangleF>();
            var res = GetLegendInPosition(position, 0, 0, 0, 0);
            if (res.Width > 0)
            {
                PowerPoint.DocumentWindow ds = null;
                try
                {
                    ds = PowerPointHelpers.PptApp.ActiveWindow;
                    var legDic = GetLegendMap();
                    var isLegend = true;
                    foreach (var k in legDic.Keys)
                    {
                        // The first key in the map's order is skipped and never hit-tested.
                        if (isLegend)
                        {
                            isLegend = false;
                            continue;
                        }
                        res = legDic[k];

                        var measure1 = ds.PointsToScreenPixelsX(res.Left);
                        var measure2 = ds.PointsToScreenPixelsX(res.Left + res.Width);
                        if (position.X >= measure1 && position.X <= measure2)
                        {
                            var measure3 = ds.PointsToScreenPixelsY(res.Top);
                            var measure4 = ds.PointsToScreenPixelsY(res.Top + res.Height);
                            if (position.Y >= measure3 && position.Y <= measure4)
                            {
                                dic.Add(k, res);
                                break;
                            }
                        }
                    }
                }
                catch(Exception ex)
                {
                    UiHelpers.LogError(ex);
                }
                finally
                {
                    if(ds != null)
                    {
                        Marshal.ReleaseComObject(ds);
                    }
                }
            }
            return dic;
        }
        /// <summary>
        /// Rebuilds the legend with its current grouping and places it. A count below 1 means there
        /// are no legend items, so nothing is created.
        /// </summary>
        public void UpdateLegend(LegendPosition pos)
        {
            var legStruct = GetLegendStruct(pos);
            if (legStruct.NumColumns < 1)
            {
                return;
            }
            var wfLegend = CreateLegend(pos, legStruct.NumColumns, legStruct.NumElements);
            UpdateLegendPosition(wfLegend);
        }
        /// <summary>
        /// Places the legend rectangle inside the chart area by side, then moves every item by the
        /// same offset from the old bounding box, so their layout within the legend is kept.
        /// Finally the chart shape is restored and grown to fit the legend.
        /// </summary>
        public void UpdateLegendPosition(WaterfallLegend wfLegend)
        {
            var pos = wfLegend.LegendPos;
            var res = wfLegend.LegendRect;
            var isVerticalLegend = IsVerticalLegend(pos);
            float shpLeft = Shape.Left, shpTop = Shape.Top, shpWidth = Shape.Width, shpHeight = Shape.Height;
            // Bottom positions sit WaterfallHelpers.Zoom(4) above the chart area's bottom edge.
            int offset = WaterfallHelpers.Zoom(4);
            PowerPoint.ChartArea cArea = pptCht.ChartArea;

            // For example, with the chart area at left 10 and width 300 and a legend 60 wide,
            // right-side positions give X 250, and Top or Bottom centre it at 10 + 150 − 30 = 130.
            switch (pos)
            {
                case LegendPosition.Left:
                case LegendPosition.LeftTop:
                case LegendPosition.LeftBottom:
                case LegendPosition.TopLeft:
                case LegendPosition.BottomLeft:
                    res.X = (float)cArea.Left;
                    break;
                case LegendPosition.Right:
                case LegendPosition.RightTop:
                case LegendPosition.RightBottom:
                case LegendPosition.TopRight:
                case LegendPosition.BottomRight:
                    res.X = (float)(cArea.Left + cArea.Width) - res.Width;
                    break;
                case LegendPosition.Top:
                case LegendPosition.Bottom:
                    res.X = (float)(cArea.Left + cArea.Width / 2) - res.Width / 2;
                    break;
            }

            switch (pos)
            {
                case LegendPosition.Top:
                case LegendPosition.TopLeft:
                case LegendPosition.TopRight:
                case LegendPosition.LeftTop:
                case LegendPosition.RightTop:
                    res.Y = (float)cArea.Top;
                    break;
                case LegendPosition.Bottom:
                case LegendPosition.BottomLeft:
                case LegendPosition.BottomRight:
                case LegendPosition.LeftBottom:
                case LegendPosition.RightBottom:
                    res.Y = (float)(cArea.Top + cArea.Height) - res.Height - offset;
                    break;
                case LegendPosition.Left:
                case LegendPosition.Right:
                    res.Y = (float)(cArea.Top + cArea.Height / 2) - res.Height / 2;
                    break;
            }

            Marshal.ReleaseComObject(cArea);

            // The old box is read before anything moves, because each item is shifted relative to
            // it.
            var oldDimensions = GetLegendRect();

            //Update legend items
            var dic = GetLegendMap();
            foreach (var k in dic.Keys)
            {
                if (k.StartsWith("rendavo_waterfall_legend_Color_") || k.StartsWith("rendavo_waterfall_legend_Text_"))
                {
                    var shp = GetShape(k);
                    if (shp != null)
                    {
                        var r = dic[k];
                        // For example, an item at X 120 in an old box starting at 100, moved to a
                        // box at 250, ends at 270.
                        shp.SetLeft(r.X - oldDimensions.Left + res.X);
                        shp.SetTop(r.Y - oldDimensions.Top + res.Y);
                    }
                }

            }

            // The shape's left and top, and its width for a vertical legend or its height
            // otherwise, are reset to the values read before any item was moved.
            Shape.SetLeft(shpLeft);
            Shape.SetTop(shpTop);

            if (isVerticalLegend)
            {
                Shape.Width = shpWidth;
            }
            else
            {
                Shape.SetHeight(shpHeight);
            }

            // The shape is enlarged, never shrunk, so the legend rectangle fits within it.
            if (Shape.Width < res.Width)
            {
                Shape.Width = res.Width;
            }

            if (Shape.Height < res.Height)
            {
                Shape.Height = res.Height;
            }
        }
    }
}
