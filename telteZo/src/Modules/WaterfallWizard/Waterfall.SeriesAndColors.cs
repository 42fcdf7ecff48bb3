/*
 * Keeps waterfall chart settings and per-point colors in sync between the XML under
 * /rendavo/waterfall and the PowerPoint chart, and maps chart positions to XML entries. ReadXml
 * must run first: it sets chartBuild, chartType, Layout and the color scheme, then formats the
 * data. GetSerieWf and GetSeriePoints use the links, numPos, splits, invisible and newSeries
 * fields to turn a chart (series, point) pair into an XML series index and back. SetColor colors
 * chart points and their labels through COM and records each color through SetColorInXml. The
 * hit-test methods convert shape coordinates into screen pixels through the active window to find
 * what lies under a mouse position.
 */
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Xml;
using Microsoft.Office.Core;
using telteZo.Helpers;

namespace telteZo.Modules.WaterfallWizard
{
    public partial class Waterfall
    {
        /// <summary>
        /// Looks only at axes of the requested type in the layout. The loop never breaks, so if
        /// several axes share a type, the last one decides. Returns false when no axis of that type
        /// exists.
        /// </summary>
        public bool IsGridlinesVisible(AxisType axisType, Gridlines gridlines)
        {
            bool visible = false;

            foreach (XmlElement xAxis in Layout.xAxes.SelectNodes("axis"))
            {
                // The type attribute is stored as an integer and cast straight to the enum, so the
                // XML numbers must match the enum values.
                AxisType type = (AxisType)FileHelpers.ParseInt(xAxis.GetAttribute("type"));
                if (axisType == type)
                {
                    XmlElement xGridlines = gridlines == Gridlines.Major
                        ? (XmlElement)xAxis.SelectSingleNode("gridlinesMajor")
                        : (XmlElement)xAxis.SelectSingleNode("gridlinesMinor");
                    // False is passed as the fallback for a missing or unreadable visible
                    // attribute.
                    visible = FileHelpers.ParseBool(xGridlines.GetAttribute("visible"), false);
                }
            }
            return visible;
        }

        /// <summary>
        /// The order matters: Layout must be set before the color scheme loop, which reads
        /// Layout.xColorschemes. FormatData comes last, once the layout and scheme are in place.
        /// </summary>
        public void ReadXml()
        {
            XmlElement xWf = (XmlElement)XmlDocument.SelectSingleNode("/rendavo/waterfall");

            // A missing or unreadable chartBuild attribute is given 1 as its fallback.
            chartBuild = (ChartBuild)FileHelpers.ParseInt(xWf.GetAttribute("chartBuild"), 1);

            // Without a chart object the type defaults to Column. With one, only xlColumnStacked
            // maps to Column, and every other chart type is treated as Bar.
            if (pptCht == null) chartType = ChartType.Column;
            else chartType = pptCht.ChartType == XlChartType.xlColumnStacked ? ChartType.Column : ChartType.Bar;

            string layoutId = xWf.GetAttribute("layoutId");
            // The id is placed inside the XPath as a quoted literal, so an id that contains a
            // single quote would change the expression.
            XmlElement xLayout = (XmlElement)XmlDocument.SelectSingleNode(string.Format("/rendavo/layouts/layout[@id='{0}']", layoutId));
            // When no layout matches the stored id, the loop overwrites Layout and the layout id
            // on each pass, so the last layout in the document wins. If there are no layouts at
            // all, Layout keeps its previous value.
            if (xLayout == null)
            {
                foreach (XmlElement item in XmlDocument.SelectNodes("/rendavo/layouts/layout"))
                {
                    if (item != null)
                    {
                        SetLayoutId(item.GetAttribute("id"));
                        Layout = new WaterfallLayout(item);
                    }
                }
            }
            else
            {
                Layout = new WaterfallLayout(xLayout);
            }

            string colorschemeId = xWf.GetAttribute("colorschemeId");
            string actualColorschemeId = "";
            // When no scheme matches, the loop ends holding the last scheme's id, so that scheme
            // becomes the fallback. If there are no schemes, an empty id is passed to
            // SetColorScheme.
            foreach (XmlElement xColorscheme in Layout.xColorschemes.SelectNodes("colorscheme"))
            {
                actualColorschemeId = xColorscheme.GetAttribute("id");
                if (actualColorschemeId == colorschemeId) break;
            }
            Layout.SetColorScheme(actualColorschemeId);

            // Read data
            string[,] data = ReadDataFromXml();
            // FormatData runs only when ReadDataFromXml returns data.
            if (data != null) FormatData(data);
        }

        /// <summary>
        /// Returns chart coordinates as Point(i, j): i is the row within links[j], and j is the
        /// 1-based column. For each column, the series number to match is first redirected through
        /// the XML "s" overrides. Row 1 is skipped in columns whose invisible entry is nonzero. For
        /// example, with ser = 2 and no override in column 3, a point (2,3) is added when
        /// newSeries[1,2] == 2.
        /// </summary>
        public List<Point> GetSeriePoints(int ser)
        {
            List<Point> points = new List<Point>();
            for (int j = 1; j <= numCols; j++)
            {
                // GetAdaptedSerie returns 0 when no point in this column has an "s" equal to ser,
                // and the original series number is then used.
                int ser2 = GetAdaptedSerie(ser, j);
                if (ser2 == 0) ser2 = ser;
                // links is indexed by the 1-based column, while newSeries and invisible are
                // indexed from zero, which explains the i - 1 and j - 1.
                for (int i = 1; i <= links[j].Count; i++)
                {
                    if (newSeries[i - 1, j - 1] == ser2)
                    {
                        if (invisible[j - 1] == 0 || i != 1) points.Add(new Point(i, j));
                    }
                }
            }
            return points;
        }

        /// <summary>
        /// Gives the series number that point j of XML series i is redirected to through its "s"
        /// attribute. It falls back to i when the series, the point or the attribute is missing, or
        /// when "s" cannot be parsed. Both indices are 1-based.
        /// </summary>
        public int AdaptSerie(int i, int j)
        {
            int newSeries = i;

            XmlElement xData = (XmlElement)XmlDocument.SelectSingleNode("/rendavo/waterfall");
            XmlNodeList xcolList = xData.SelectNodes("data/series");
            // The XmlNodeList indexer returns null for an index past the end, which the null
            // checks below rely on.
            XmlElement xSerie = xcolList[i - 1] as XmlElement;
            if (xSerie != null)
            {
                XmlElement xPoint2 = xSerie.SelectNodes("point")[j - 1] as XmlElement;
                if (xPoint2 != null && xPoint2.HasAttribute("s")) newSeries = FileHelpers.ParseInt(xPoint2.GetAttribute("s"), i);
            }
            return newSeries;
        }

        /// <summary>
        /// Works as the reverse of AdaptSerie. It returns the 1-based index of the first XML series
        /// whose point j has an "s" equal to iis, or 0 when none does. Because iis is also the
        /// parse fallback, an unparsable "s" counts as a match. For example, if series 1, point 3
        /// has s="2", then GetAdaptedSerie(2, 3) returns 1.
        /// </summary>
        public int GetAdaptedSerie(int iis, int j)
        {
            XmlElement xData = (XmlElement)XmlDocument.SelectSingleNode("/rendavo/waterfall");
            XmlNodeList xcolList = xData.SelectNodes("data/series");
            int orig = 0;
            for (int i = 1; i <= xcolList.Count; i++)
            {
                XmlElement xSerie = xcolList[i - 1] as XmlElement;
                if (xSerie != null)
                {
                    XmlElement xPoint2 = xSerie.SelectNodes("point")[j - 1] as XmlElement;
                    if (xPoint2 != null && xPoint2.HasAttribute("s"))
                    {
                        if (FileHelpers.ParseInt(xPoint2.GetAttribute("s"), iis) == iis)
                        {
                            orig = i;
                            break;
                        }
                    }
                }
            }
            return orig;
        }

        /// <summary>
        /// Uses the same points as GetSeriePoints, but swaps each chart row for its XML series
        /// index through GetSerieWf and keeps the column unchanged.
        /// </summary>
        public List<Point> GetSeriePointsWf(int ser)
        {
            List<Point> points = GetSeriePoints(ser);

            List<Point> chartpoints = new List<Point>();
            foreach (Point p in points)
            {
                chartpoints.Add(new Point(GetSerieWf(p.X, p.Y), p.Y));
            }
            return chartpoints;
        }

        /// <summary>
        /// serie and col are chart coordinates. A total entry of -1 marks an ordinary column: its
        /// color and contrastColor go on the matching XML point. Any other column is a total, whose
        /// color goes on columns/column instead, and the contrast value is not stored for it.
        /// </summary>
        public void SetColorInXml(int color, int serie, int col, string contrast)
        {
            XmlElement xData = (XmlElement)XmlDocument.SelectSingleNode("/rendavo/waterfall");

            if (total[col - 1] == -1)
            {
                // Converts the chart row into the XML series index before the lookup.
                int ser = GetSerieWf(serie, col);

                XmlNodeList xcolList = xData.SelectNodes("data/series");
                XmlElement xSerie = xcolList[ser - 1] as XmlElement;
                if (xSerie != null)
                {
                    XmlNodeList xPointList = xSerie.SelectNodes("point");
                    // Skips columns that have no point in this series, so a short series is left
                    // untouched.
                    if (xPointList.Count >= col)
                    {
                        XmlElement xPoint = xPointList[col - 1] as XmlElement;
                        if (xPoint != null) xPoint.SetAttribute("color", color.ToString());

                        if (xPoint != null) xPoint.SetAttribute("contrastColor", contrast);
                    }
                }
            }
            else
            {
                XmlNodeList xcolumnList = xData.SelectNodes("columns/column");
                XmlElement xCol = xcolumnList[col - 1] as XmlElement;
                if (xCol != null) xCol.SetAttribute("color", color.ToString());
            }
        }

        /// <summary>
        /// Series-level colors use the attribute names "color" and "contrast", while point-level
        /// colors use "color" and "contrastColor". DeleteSerieColorsInXml removes only the
        /// series-level pair.
        /// </summary>
        public void SetSerieColorInXml(int serie, int color, string contrast)
        {
            XmlElement xData = (XmlElement)XmlDocument.SelectSingleNode("/rendavo/waterfall");

            XmlNodeList xcolList = xData.SelectNodes("data/series");
            XmlElement xSerie = xcolList[serie - 1] as XmlElement;
            if (xSerie != null)
            {
                xSerie.SetAttribute("color", color.ToString());
                xSerie.SetAttribute("contrast", contrast);
            }
        }

        /// <summary>
        /// Returns the stored series color string, or an empty string when the 1-based series does
        /// not exist.
        /// </summary>
        public string GetSerieColorFromXml(int serie)
        {
            XmlElement xData = (XmlElement)XmlDocument.SelectSingleNode("/rendavo/waterfall");

            XmlNodeList xColorList = xData.SelectNodes("data/series");
            XmlElement xSerie = xColorList[serie - 1] as XmlElement;
            if (xSerie != null)
            {
                return xSerie.GetAttribute("color");
            }
            return "";
        }

        /// <summary>
        /// Writes one color onto the columns element as a whole; per-column colors written by
        /// SetColorInXml are kept separately.
        /// </summary>
        public void SetTotalColorInXml(int color)
        {
            XmlElement xData = (XmlElement)XmlDocument.SelectSingleNode("/rendavo/waterfall");

            XmlElement xCols = (XmlElement)xData.SelectSingleNode("columns");
            if (xCols != null) xCols.SetAttribute("color", color.ToString());
        }

        /// <summary>
        /// Reads the shared color from the columns element and returns an empty string when that
        /// element is absent.
        /// </summary>
        public string GetTotalColorFromXml(int col)
        {
            XmlElement xData = (XmlElement)XmlDocument.SelectSingleNode("/rendavo/waterfall");

            XmlElement xCols = (XmlElement)xData.SelectSingleNode("columns");
            if (xCols != null) return xCols.GetAttribute("color");
            return "";
        }

        /// <summary>
        /// Removes only the series-level color and contrast; colors stored on individual points
        /// remain.
        /// </summary>
        public void DeleteSerieColorsInXml()
        {
            XmlElement xData = (XmlElement)XmlDocument.SelectSingleNode("/rendavo/waterfall");

            XmlElement xSerie;
            XmlNodeList xseriesList = xData.SelectNodes("data/series");

            for (int i = 0; i < xseriesList.Count; i++)
            {
                xSerie = xseriesList[i] as XmlElement;
                if (xSerie != null)
                {
                    xSerie.RemoveAttribute("color");
                    xSerie.RemoveAttribute("contrast");
                }
            }
        }

        /// <summary>
        /// Clears both the shared color on the columns element and the color on each column child.
        /// </summary>
        public void DeleteTotalColorsInXml()
        {
            XmlElement xData = (XmlElement)XmlDocument.SelectSingleNode("/rendavo/waterfall");

            XmlElement xCols = (XmlElement)xData.SelectSingleNode("columns");
            if (xCols != null) xCols.RemoveAttribute("color");

            XmlElement xCol;
            XmlElement xcolumn;
            // Returns here when there is no columns element, so the loop below runs only against
            // an existing element.
            if (xCols == null) return;
            XmlNodeList xcolumnList = xCols.SelectNodes("column");
            for (int j = 0; j < xcolumnList.Count; j++)
            {
                xcolumn = xcolumnList[j] as XmlElement;
                if (xcolumn != null)
                {
                    xCol = xcolumn;
                    xCol.RemoveAttribute("color");
                }
            }
        }

        /// <summary>
        /// With currentSerie true, serie is taken as the XML series index already; otherwise it is
        /// a chart row and is mapped through GetSerieWf. Returns 0 when the series or point is
        /// missing, or when the value attribute cannot be parsed with the current culture.
        /// </summary>
        public double GetValueFromXml(int serie, int col, bool currentSerie = false)
        {
            int ser = currentSerie ? serie : GetSerieWf(serie, col);

            XmlElement xData = (XmlElement)XmlDocument.SelectSingleNode("/rendavo/waterfall");
            XmlNodeList xseriesList = xData.SelectNodes("data/series");
            XmlElement xSerie = xseriesList[ser - 1] as XmlElement;
            if (xSerie != null)
            {
                XmlElement xPoint = xSerie.SelectNodes("point")[col - 1] as XmlElement;
                if (xPoint != null && double.TryParse(xPoint.GetAttribute("value"), out double value))
                {
                    return value;
                }
            }
            return 0;
        }

        /// <summary>
        /// chartPoint.X is the chart row and chartPoint.Y the 1-based column; the row is mapped to
        /// its XML series before the point is read.
        /// </summary>
        public XmlElement GetXmlElement(Point chartPoint)
        {
            int ser = GetSerieWf(chartPoint.X, chartPoint.Y);

            XmlElement xData = (XmlElement)XmlDocument.SelectSingleNode("/rendavo/waterfall");
            XmlNodeList xseriesList = xData.SelectNodes("data/series");
            XmlElement xSerie = xseriesList[ser - 1] as XmlElement;
            if (xSerie != null) return xSerie.SelectNodes("point")[chartPoint.Y - 1] as XmlElement;

            return null;
        }

        /// <summary>
        /// Unlike the other lookups, this overload takes zero-based serie and col indices.
        /// </summary>
        public XmlElement GetXmlElement(XmlNodeList xSeriesList, int serie, int col)
        {
            XmlElement xSerie = xSeriesList[serie] as XmlElement;
            if (xSerie != null) return xSerie.SelectNodes("point")[col] as XmlElement;

            return null;
        }

        /// <summary>
        /// Labels inside the bar (Center) take the point's fill color, with a font color from the
        /// stored contrastColor or a computed contrast. Any other label position gets a transparent
        /// background and the layout's standard font color, or black. Any failure ends the method
        /// without a report, and the finally block still releases the intermediate COM objects.
        /// </summary>
        public void UpdateLabelColor(PowerPoint.Shape shp, TextPosition textPosition, Point chartPoint, PtProperty ptProperty)
        {
            PowerPoint.TextFrame2 pptTextFrame2 = null;
            TextRange2 pptTextRange2 = null;
            PowerPoint.FillFormat pptFillLabelFormat = null;
            PowerPoint.ColorFormat pptFillForeColor = null;
            Font2 pptFont2 = null;
            FillFormat pptFillFontFormat = null;
            ColorFormat pptFontForeColor = null;

            try
            {
                // Apply color
                pptTextFrame2 = shp.TextFrame2;
                pptTextRange2 = pptTextFrame2.TextRange;
                pptFillLabelFormat = shp.Fill;
                pptFillForeColor = pptFillLabelFormat.ForeColor;
                pptFont2 = pptTextRange2.Font;
                pptFillFontFormat = pptFont2.Fill;
                pptFontForeColor = pptFillFontFormat.ForeColor;

                if (textPosition == TextPosition.Center)
                {
                    pptFillForeColor.RGB = ptProperty.Color;

                    // The contrast is computed from the RGB just written to the fill, so it always
                    // matches the point color.
                    Color labelColor = ContrastColor(ColorHelpers.FromRgb(pptFillForeColor.RGB));
                    string fontColor = ColorHelpers.ToHtml(labelColor.R, labelColor.G, labelColor.B);
                    // Finds the XML point behind this label shape; a stored contrastColor there
                    // takes priority over the computed one.
                    XmlElement xSerie = GetXmlElement(shp);
                    string contrastColor = xSerie.GetAttribute("contrastColor");
                    string colr = xSerie.GetAttribute("color");
                    if (contrastColor == "")
                    {
                        FormatHelpers.AssignColor(pptFontForeColor, fontColor);
                    }
                    else
                    {
                        FormatHelpers.AssignColor(pptFontForeColor, contrastColor);
                    }


                    RectangleF rect = ptProperty.Rect;
                    // This checks whether the label no longer fits inside its bar: it is wider
                    // than a column, or more than 10% taller than a horizontal bar. For example, a
                    // 45-wide label on a 40-wide column drops its fill and falls back to the
                    // standard font color, because its text now sits on the background.
                    if ((chartType == ChartType.Column && shp.Width > rect.Width) || (chartType == ChartType.Bar && shp.Height > (rect.Height * 1.1)))
                    {
                        pptFillLabelFormat.Visible = MsoTriState.msoFalse;
                        if (Layout.xStandardFont != null && Layout.xStandardFont.HasAttribute("color"))
                        {
                            FormatHelpers.AssignColor(pptFontForeColor, Layout.xStandardFont.GetAttribute("color"));
                        }
                        else
                        {
                            pptFontForeColor.RGB = ColorHelpers.ToRgb(Color.Black);
                        }
                    }
                }
                else
                {
                    if (Layout.xStandardFont != null && Layout.xStandardFont.HasAttribute("color"))
                    {
                        FormatHelpers.AssignColor(pptFontForeColor, Layout.xStandardFont.GetAttribute("color"));
                    }
                    else
                    {
                        pptFontForeColor.RGB = ColorHelpers.ToRgb(Color.Black);
                    }

                    pptFillLabelFormat.Visible = MsoTriState.msoFalse;
                }
            }
            catch
            {
                return;
            }
            finally
            {
                // Only the objects obtained here are released; the shape itself belongs to the
                // caller.
                if (pptTextRange2 != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(pptTextRange2);
                if (pptTextFrame2 != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(pptTextFrame2);
                if (pptFillForeColor != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(pptFillForeColor);
                if (pptFillLabelFormat != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(pptFillLabelFormat);
                if (pptFontForeColor != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(pptFontForeColor);
                if (pptFillFontFormat != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(pptFillFontFormat);
                if (pptFont2 != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(pptFont2);
            }
        }

        /// <summary>
        /// Turns a chart row into an XML series index. It first looks up the 1-based position of
        /// serie in links[col], keeping serie when it is not found. It then subtracts one in a
        /// split column past numPos[col - 1], or when invisible[col - 1] is negative. For example,
        /// with links[3] = [5,2,7], serie 2 gives 2; if column 3 is split and numPos[2] is 1, the
        /// result becomes 1.
        /// </summary>
        public int GetSerieWf(int serie, int col)
        {
            int ser = serie;
            List<int> listSerie = links[col];
            for (int i = 0; i < links[col].Count; i++)
            {
                if (listSerie[i] == serie)
                {
                    ser = i + 1;
                    break;
                }
            }
            int first = numPos[col - 1];
            // && binds tighter than ||, so the invisible test applies to every column, split or
            // not.
            if (splits.Contains(col) && ser > first || invisible[col - 1] < 0)
            {
                ser--;
            }
            return ser;
        }

        /// <summary>
        /// points holds chart coordinates (series index, point index). Every series and point in
        /// the chart is visited, and only listed ones are changed. The loop turns each fill on,
        /// sets the color, records it in XML and recolors the labels belonging to that point.
        /// </summary>
        public void SetColor(Color color, List<Point> points, string contrast = "")
        {
            PowerPoint.SeriesCollection pptSerCol = null;

            try
            {
                pptSerCol = pptCht.SeriesCollection();
                for (int i = 1; i <= pptSerCol.Count; i++)
                {
                    PowerPoint.Series pptSer = pptSerCol.Item(i);
                    PowerPoint.Points pptPtList = pptSer.Points();
                    for (int j = 1; j <= pptPtList.Count; j++)
                    {
                        if (points.Contains(new Point(i, j)))
                        {
                            PowerPoint.Point pptPt = pptPtList.Item(j);
                            PtProperty ptProperty = GetPtProperty(pptPt, new Point(i, j));
                            PowerPoint.ChartFormat pptChFormat = pptPt.Format;
                            PowerPoint.FillFormat pptFill = pptChFormat.Fill;
                            pptFill.Visible = MsoTriState.msoTrue;
                            PowerPoint.ColorFormat pptColor = pptFill.ForeColor;
                            pptColor.RGB = ColorHelpers.ToRgb(color);
                            // The RGB is read back from PowerPoint, so the XML stores the value
                            // the chart actually holds.
                            SetColorInXml(pptColor.RGB, i, j, contrast);
                            RectangleF rect = ptProperty.Rect;
                            PowerPoint.Shapes pptShapes = pptCht.Shapes;
                            foreach (PowerPoint.Shape pptShp in pptShapes)
                            {
                                // Because of the parentheses, the horizontal containment test
                                // applies only to the "lbl_" label shapes. A "dec_" shape with the
                                // point's name is recolored wherever it sits.
                                if ((pptShp.Name == "rendavo_wf_lbl_" + pptPt.Name && (pptShp.Left >= rect.Left && (pptShp.Left + pptShp.Width) <= rect.Right)) || pptShp.Name == "rendavo_wf_dec_" + pptPt.Name)
                                {
                                    PowerPoint.FillFormat pptFillLbl = pptShp.Fill;
                                    PowerPoint.ColorFormat pptLblColor = pptFillLbl.ForeColor;
                                    pptLblColor.RGB = ColorHelpers.ToRgb(color);
                                    // Called after the label fill is set, so a computed contrast
                                    // is based on the new fill color.
                                    SetContrastFontColor(pptShp, contrast);
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(pptLblColor);
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(pptFillLbl);
                                }
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(pptShp);
                            }

                            System.Runtime.InteropServices.Marshal.ReleaseComObject(pptShapes);
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(pptColor);
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(pptFill);
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(pptChFormat);
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(pptPt);
                        }
                    }
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(pptPtList);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(pptSer);
                }
            }
            catch (Exception ex)
            {
                // An error is logged and stops the loop; points colored before the failure keep
                // their new colors in both the chart and the XML.
                telteZo.Helpers.UiHelpers.LogError(ex);
                return;
            }
            finally
            {
                if (pptSerCol != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(pptSerCol);
            }
        }

        /// <summary>
        /// Changes the font color only for shapes that contain text. A non-empty contrast string is
        /// used as given; otherwise the contrast is computed from the shape's current fill. Any
        /// failure ends the method without a report, and the intermediate COM objects are released
        /// in finally.
        /// </summary>
        public void SetContrastFontColor(PowerPoint.Shape shp, string contrast)
        {
            PowerPoint.TextFrame2 pptTextFrame2 = null;
            TextRange2 pptTextRange2 = null;
            PowerPoint.FillFormat pptFillLabelFormat = null;
            PowerPoint.ColorFormat pptFillForeColor = null;
            Font2 pptFont2 = null;
            FillFormat pptFillFontFormat = null;
            ColorFormat pptFontForeColor = null;

            try
            {
                // Apply color
                pptTextFrame2 = shp.TextFrame2;
                if (pptTextFrame2.HasText == MsoTriState.msoTrue)
                {
                    pptTextRange2 = pptTextFrame2.TextRange;
                    pptFillLabelFormat = shp.Fill;
                    pptFillForeColor = pptFillLabelFormat.ForeColor;
                    pptFont2 = pptTextRange2.Font;
                    pptFillFontFormat = pptFont2.Fill;
                    pptFontForeColor = pptFillFontFormat.ForeColor;

                    Color fcolor = !string.IsNullOrEmpty(contrast) ? WaterfallHelpers.ToColor(contrast) : ContrastColor(ColorHelpers.FromRgb(pptFillForeColor.RGB));
                    string fontColor = ColorHelpers.ToHtml(fcolor.R, fcolor.G, fcolor.B);
                    FormatHelpers.AssignColor(pptFontForeColor, fontColor);
                }
            }
            catch
            {
                return;
            }
            finally
            {
                if (pptTextRange2 != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(pptTextRange2);
                if (pptTextFrame2 != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(pptTextFrame2);
                if (pptFillForeColor != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(pptFillForeColor);
                if (pptFillLabelFormat != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(pptFillLabelFormat);
                if (pptFontForeColor != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(pptFontForeColor);
                if (pptFillFontFormat != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(pptFillFontFormat);
                if (pptFont2 != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(pptFont2);
            }
        }

        /// <summary>
        /// Lists the 1-based columns whose total entry is anything other than -1, which is the same
        /// test SetColorInXml uses to tell totals from ordinary columns.
        /// </summary>
        public List<int> GetTotalPoints()
        {
            List<int> cols = new List<int>();
            for (int j = 1; j <= numCols; j++)
            {
                if (total[j - 1] != -1) cols.Add(j);
            }
            return cols;
        }

        /// <summary>
        /// For a split column, returns the row just after numPos, for example 4 when numPos[j - 1]
        /// is 3. It returns 0 when j is not positive or the column is not split.
        /// </summary>
        public int GetSplitPoint2(int j)
        {
            if (j > 0 && splits.Contains(j))
            {
                return numPos[j - 1] + 1;
            }
            return 0;
        }

        /// <summary>
        /// Returns the first chart series whose GetSeriePoints list contains the given point,
        /// paired with the same column, or series 0 when none matches. An X of 0 marks no point and
        /// gives (0,0) straight away.
        /// </summary>
        public Point GetWfPoint(Point chartPoint)
        {
            if (chartPoint.X == 0) return new Point(0, 0);

            PowerPoint.SeriesCollection pptSerCol = pptCht.SeriesCollection();

            int serie = 0;
            for (int i = 1; i <= pptSerCol.Count; i++)
            {
                if (GetSeriePoints(i).Contains(chartPoint))
                {
                    serie = i;
                    break;
                }
            }
            return new Point(serie, chartPoint.Y);
        }

        /// <summary>
        /// position is in screen pixels, while point geometry is in points relative to the chart.
        /// offset is therefore added before each conversion through the active window. Returns
        /// (series, point) for the first point whose box contains the position, and (0,0) when none
        /// does or an error is logged. An early return still runs the finally block that releases
        /// the window and the series collection.
        /// </summary>
        public Point GetChartPointInPosition(Point position, PointF offset)
        {
            PowerPoint.SeriesCollection pptSerCol = null;
            PowerPoint.DocumentWindow pptDocWnd = null;

            try
            {
                pptDocWnd = PowerPointHelpers.PptApp.ActiveWindow;
                pptSerCol = pptCht.SeriesCollection();

                for (int j = 1; j <= pptSerCol.Count; j++)
                {
                    PowerPoint.Series pptSer = (PowerPoint.Series)pptSerCol.Item(j);
                    PowerPoint.Points pptPtList = pptSer.Points();
                    for (int i = 1; i <= pptPtList.Count; i++)
                    {
                        PowerPoint.Point pptPt = (PowerPoint.Point)pptPtList.Item(i);
                        int left = pptDocWnd.PointsToScreenPixelsX((float)pptPt.Left + offset.X);
                        int right = pptDocWnd.PointsToScreenPixelsX((float)(pptPt.Left + pptPt.Width) + offset.X);
                        if (position.X >= left && position.X <= right)
                        {
                            int top = pptDocWnd.PointsToScreenPixelsY((float)pptPt.Top + offset.Y);
                            int bottom = pptDocWnd.PointsToScreenPixelsY((float)(pptPt.Top + pptPt.Height) + offset.Y);
                            if (position.Y >= top && position.Y <= bottom) return new Point(j, i);
                        }

                        System.Runtime.InteropServices.Marshal.ReleaseComObject(pptPt);
                    }
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(pptPtList);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(pptSer);
                }
            }
            catch (Exception ex)
            {
                telteZo.Helpers.UiHelpers.LogError(ex);
            }
            finally
            {
                if (pptDocWnd != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(pptDocWnd);
                if (pptSerCol != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(pptSerCol);
            }
            return new Point(0, 0);
        }

        /// <summary>
        /// Walks the chart shapes from the last index down, so the shape drawn on top is tested
        /// first. Line labels with the "rendavo_wf_lbl_line_" prefix are excluded. The matching
        /// shape is returned without release and then belongs to the caller; null means no label
        /// lies under the position.
        /// </summary>
        public PowerPoint.Shape GetLabelInPosition(Point position, bool total = false)
        {
            PointF offset = GetShapePos();
            PowerPoint.Shape shp = null;
            PowerPoint.DocumentWindow pptDocWnd = null;

            try
            {
                pptDocWnd = PowerPointHelpers.PptApp.ActiveWindow;
                PowerPoint.Shapes pptShapes = pptCht.Shapes;
                for (int i = pptShapes.Count; i > 0; i--)
                {
                    PowerPoint.Shape pptShLabel = pptShapes[i];
                    if (pptShLabel.Name.StartsWith("rendavo_wf_lbl_") && !pptShLabel.Name.StartsWith("rendavo_wf_lbl_line_"))
                    {
                        int left = pptDocWnd.PointsToScreenPixelsX(pptShLabel.Left + offset.X);
                        int right = pptDocWnd.PointsToScreenPixelsX(pptShLabel.Left + pptShLabel.Width + offset.X);
                        if (position.X >= left && position.X <= right)
                        {
                            int top = pptDocWnd.PointsToScreenPixelsY(pptShLabel.Top + offset.Y);
                            int bottom = pptDocWnd.PointsToScreenPixelsY(pptShLabel.Top + pptShLabel.Height + offset.Y);
                            if (position.Y >= top && position.Y <= bottom)
                            {
                                shp = pptShLabel;
                                break;
                            }
                        }
                    }
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(pptShLabel);
                }
                System.Runtime.InteropServices.Marshal.ReleaseComObject(pptShapes);
            }
            catch (Exception ex)
            {
                telteZo.Helpers.UiHelpers.LogError(ex);
            }
            finally
            {
                if (pptDocWnd != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(pptDocWnd);
            }
            return shp;
        }

        /// <summary>
        /// Uses the same top-down hit test as GetLabelInPosition, but for any shape named with the
        /// given ident followed by "lbl_".
        /// </summary>
        public PowerPoint.Shape GetDiffArrowLabelInPosition(string ident, Point position)
        {
            PointF offset = GetShapePos();
            PowerPoint.Shape shp = null;
            PowerPoint.DocumentWindow pptDocWnd = null;

            try
            {
                pptDocWnd = PowerPointHelpers.PptApp.ActiveWindow;
                PowerPoint.Shapes pptShapes = pptCht.Shapes;
                for (int i = pptShapes.Count; i > 0; i--)
                {
                    PowerPoint.Shape pptShLabel = pptShapes[i];
                    if (pptShLabel.Name.StartsWith(ident + "lbl_"))
                    {
                        int left = pptDocWnd.PointsToScreenPixelsX(pptShLabel.Left + offset.X);
                        int right = pptDocWnd.PointsToScreenPixelsX(pptShLabel.Left + pptShLabel.Width + offset.X);
                        if (position.X >= left && position.X <= right)
                        {
                            int top = pptDocWnd.PointsToScreenPixelsY(pptShLabel.Top + offset.Y);
                            int bottom = pptDocWnd.PointsToScreenPixelsY(pptShLabel.Top + pptShLabel.Height + offset.Y);
                            if (position.Y >= top && position.Y <= bottom)
                            {
                                shp = pptShLabel;
                                break;
                            }
                        }
                    }
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(pptShLabel);
                }
                System.Runtime.InteropServices.Marshal.ReleaseComObject(pptShapes);
            }
            catch (Exception ex)
            {
                telteZo.Helpers.UiHelpers.LogError(ex);
            }
            finally
            {
                if (pptDocWnd != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(pptDocWnd);
            }
            return shp;
        }

        /// <summary>
        /// Targets the first line of level-difference arrows. Because such a line can be almost
        /// zero wide or high, its hit box is enlarged by minSzArrow on any side that is thinner
        /// than that value.
        /// </summary>
        public PowerPoint.Shape GetLevelDiffArrowArrowInPosition(Point position)
        {
            PointF offset = GetShapePos();
            int minSzArrow = WaterfallHelpers.Zoom(2);
            PowerPoint.Shape shp = null;
            PowerPoint.DocumentWindow pptDocWnd = null;

            try
            {
                pptDocWnd = PowerPointHelpers.PptApp.ActiveWindow;
                PowerPoint.Shapes pptShapes = pptCht.Shapes;
                for (int i = pptShapes.Count; i > 0; i--)
                {
                    PowerPoint.Shape pptShLabel = pptShapes[i];
                    if (pptShLabel.Name.StartsWith("rendavo_wf_level_diff_line1_"))
                    {
                        int adjusW = pptShLabel.Width < minSzArrow ? minSzArrow : 0;
                        int left = pptDocWnd.PointsToScreenPixelsX(pptShLabel.Left - adjusW / 2 + offset.X);
                        int right = pptDocWnd.PointsToScreenPixelsX(pptShLabel.Left + pptShLabel.Width + adjusW + offset.X);
                        if (position.X >= left && position.X <= right)
                        {
                            int adjusH = pptShLabel.Height < minSzArrow ? minSzArrow : 0;
                            int top = pptDocWnd.PointsToScreenPixelsY(pptShLabel.Top - adjusH / 2 + offset.Y);
                            int bottom = pptDocWnd.PointsToScreenPixelsY(pptShLabel.Top + pptShLabel.Height + adjusH + offset.Y);
                            if (position.Y >= top && position.Y <= bottom)
                            {
                                shp = pptShLabel;
                                break;
                            }
                        }
                    }
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(pptShLabel);
                }
                System.Runtime.InteropServices.Marshal.ReleaseComObject(pptShapes);
            }
            catch (Exception ex)
            {
                telteZo.Helpers.UiHelpers.LogError(ex);
            }
            finally
            {
                if (pptDocWnd != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(pptDocWnd);
            }
            return shp;
        }
    }
}
