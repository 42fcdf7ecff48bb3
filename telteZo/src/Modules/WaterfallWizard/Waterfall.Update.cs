/*
 * Rebuilds or refreshes a waterfall chart held in a PowerPoint chart, using the settings in an XML
 * document, in one long pass through UpdateWaterfall. When a chart is created, the pass clears old
 * shapes and series and reloads the source data. It then remaps difference arrows through the
 * column and row reform maps and resets the value axis. On creation or a forced update, it
 * recolors points, styles split and total columns and recreates point labels, deleting the old
 * labels that were not recreated. It then removes foreign shapes, draws header and value labels,
 * the legend, arrows and lines, and widens the value axis until the plotted content fits. Shared
 * fields such as numCols, links, total, splits, invisible and updatingWF link these steps to the
 * class's helpers, and the XML is saved after the main body, even if that body threw.
 */
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using telteZo.Helpers;
using Point = System.Drawing.Point;
using FillFormat = Microsoft.Office.Interop.PowerPoint.FillFormat;

namespace telteZo.Modules.WaterfallWizard
{
    public partial class Waterfall
    {
        /// <summary>
        /// Main update function.
        /// </summary>
        /// <param name="createChart">Flag indicating whether to create chart.</param>
        /// <param name="update">Flag indicating whether is forcing refresh (UWF).</param>
        public void UpdateWaterfall(bool createChart = false, bool update = false, bool legendRestruct = false)
        {
            // Records whether any step below changed the value axis scale, so the value axis
            // labels are rebuilt once near the end rather than after each change.
            bool axisvalueRefresh = false;
            if (!createChart)
            {
                // The wait cursor is shown only for a refresh and not on creation; the same
                // condition restores the default cursor at the end.
                Cursor.Current = Cursors.WaitCursor;
            }

            // chart build
            XmlElement xWaterfall = (XmlElement)XmlDocument.SelectSingleNode("/rendavo/waterfall");
            // The stored build direction decides later which palette a positive or negative value
            // takes; 1 is passed as the default when the attribute cannot be parsed.
            chartBuild = (ChartBuild)FileHelpers.ParseInt(xWaterfall.GetAttribute("chartBuild"), 1);
            // A stacked column chart maps to 1 and any other chart type maps to 2; code below
            // tests chartType against Column and Bar to choose heights or widths.
            chartType = (ChartType)(pptCht.ChartType == XlChartType.xlColumnStacked ? 1 : 2);

            // These start as null so that the finally block releases only the COM objects that
            // were actually obtained before any failure.
            SeriesCollection seriesParent = null;
            Axes chartAxes = null;
            Axis xAxis = null;
            Axis yAxis = null;

            try
            {
                // Set for the whole pass; it is cleared in the catch block and again at the very
                // end.
                updatingWF = true;
                // Passing System.Type.Missing returns the whole series collection rather than a
                // single series.
                seriesParent = pptCht.SeriesCollection(System.Type.Missing);
                chartAxes = pptCht.Axes(System.Type.Missing, XlAxisGroup.xlPrimary);
                xAxis = chartAxes.Item(XlAxisType.xlCategory, XlAxisGroup.xlPrimary);
                yAxis = chartAxes.Item(XlAxisType.xlValue, XlAxisGroup.xlPrimary);

                // legend position
                LegendPosition lPos = GetLegendPosition();

                // difference arrows level
                List<string> difLevels = GetDiffArrows("rendavo_wf_level_diff_lbl_");

                // difference arrows range
                List<string> difRanges = GetDiffArrows("rendavo_wf_range_value_lbl_");

                // difference arrows total
                List<string> difTotals = GetDiffArrows("rendavo_wf_total_diff_lbl_");

                // difference arrows cagr
                List<string> difCagrs = GetDiffArrows("rendavo_wf_cagr_diff_lbl_", false);

                // axis
                if (createChart || update)
                {
                    // Collects the existing point label names, with the "rendavo_wf_lbl_" prefix
                    // removed; each label recreated below is removed from this list, and the names
                    // still left are deleted at the end.
                    List<string> chkLbls = new List<string>();
                    if (createChart)
                    {
                        // create new
                        yAxis.MaximumScaleIsAuto = true;
                        // Auto scaling is turned on so the chart computes fresh limits for the new
                        // data before any stored defaults are saved.
                        yAxis.MinimumScaleIsAuto = true;
                        yAxis.MajorUnitIsAuto = true;
                        // The format "0" shows the value axis tick labels as whole numbers.
                        yAxis.TickLabels.NumberFormatLocal = "0";

                        // shapes
                        Shapes shps = pptCht.Shapes;
                        // The loop walks the 1-based COM collection backwards so that deleting a
                        // shape does not shift the indices of shapes still to be visited.
                        for (int i = shps.Count; i > 0; i--)
                        {
                            Shape shp = shps[i];
                            // Existing point labels are kept for now and their names are
                            // remembered, so that labels still backed by a point survive the
                            // rebuild.
                            if (shp.Name.StartsWith("rendavo_wf_lbl_S"))
                            {
                                chkLbls.Add(shp.Name.Substring("rendavo_wf_lbl_".Length));
                                Marshal.ReleaseComObject(shp);
                            }
                            else if (shp.Name.StartsWith("rendavo_wf_lbl_header_"))
                            {
                                // A header label is kept only if its column still exists, for
                                // example header 5 is deleted when numCols is 4; a suffix that is
                                // not an integer makes int.Parse throw, which the outer catch
                                // logs.
                                int columnNumber = int.Parse(shp.Name.Substring("rendavo_wf_lbl_header_".Length));
                                if (columnNumber > numCols)
                                {
                                    WaterfallWizard.DeleteAndReleaseShape(shp);
                                }
                                else
                                {
                                    Marshal.ReleaseComObject(shp);
                                }
                            }
                            else if (shp.Name.StartsWith("rendavo_wf_lbl_total_"))
                            {
                                // Total labels follow the same rule as headers: any column number
                                // above numCols is deleted.
                                int columnNumber = int.Parse(shp.Name.Substring("rendavo_wf_lbl_total_".Length));
                                if (columnNumber > numCols)
                                {
                                    WaterfallWizard.DeleteAndReleaseShape(shp);
                                }
                                else
                                {
                                    Marshal.ReleaseComObject(shp);
                                }
                            }
                            else if (shp.Name.StartsWith("rendavo_wf_range_value_lbl_") || shp.Name.StartsWith("rendavo_wf_total_diff_lbl_") || shp.Name.StartsWith("rendavo_wf_cagr_diff_lbl_") || shp.Name.StartsWith("rendavo_wf_level_diff_lbl_") || shp.Name.StartsWith("rendavo_wf_lbl_axisvalue_"))
                            {
                                // Arrow labels and axis value labels are kept here, because the
                                // arrow and axis code below handles them.
                                Marshal.ReleaseComObject(shp);
                            }
                            else
                            {
                                // Any other chart shape is deleted when the chart is created.
                                WaterfallWizard.DeleteAndReleaseShape(shp);
                            }
                        }
                        // The shapes collection is released after the loop; each shape was already
                        // released or deleted inside it.
                        Marshal.ReleaseComObject(shps);

                        // series
                        for (int i = seriesParent.Count; i >= 1; i--)
                        {
                            // Series are deleted from last to first for the same reason as the
                            // shapes, because the collection reindexes after each delete.
                            Series series = seriesParent.Item(i);
                            series.Delete();
                            Marshal.ReleaseComObject(series);
                        }

                        // datasheet
                        pptCht.ChartStyle = 1;
                        // Rebuilds the series from srcString with one series per row; the old axis
                        // references now point at stale objects, so the axes are fetched again.
                        pptCht.SetSourceData(srcString, Microsoft.Office.Interop.Excel.XlRowCol.xlRows);  // creates new series

                        chartAxes = pptCht.Axes(System.Type.Missing, XlAxisGroup.xlPrimary);
                        xAxis = chartAxes.Item(XlAxisType.xlCategory, XlAxisGroup.xlPrimary);
                        yAxis = chartAxes.Item(XlAxisType.xlValue, XlAxisGroup.xlPrimary);
                        // Auto scaling is set again on the freshly fetched value axis.
                        yAxis.MaximumScaleIsAuto = true;
                        yAxis.MinimumScaleIsAuto = true;
                        yAxis.MajorUnitIsAuto = true;

                        // value labels
                        DeleteChartShapes("rendavo_wf_lbl_axisvalue_", false);

                        // data labels
                        DeleteDataLabels(seriesParent);

                        // Released because the series were rebuilt; a fresh collection is fetched
                        // before the coloring step.
                        Marshal.ReleaseComObject(seriesParent);
                        // When columns were reordered, each total, CAGR and level arrow is deleted
                        // and re-added at its new columns, and its XML element is renamed to the
                        // new key.
                        if (columnsReformed)
                        {
                            if (difTotals.Count > 0)
                            {
                                foreach (string lbl in difTotals)
                                {
                                    // The XML element is read before the arrow is deleted so that
                                    // its stored settings keep the same node, which is then
                                    // renamed.
                                    XmlElement xDiffArr = GetDiffArrowXml(lbl);

                                    DeleteDifferenceArrow(lbl, "rendavo_wf_total_diff_");
                                    // Total arrow keys have the form "src_dest"; for example "2_4"
                                    // with columnsReform[2]=3 and columnsReform[4]=5 becomes
                                    // "3_5".
                                    string[] srcdestColsFirst = lbl.Split('_');
                                    int srcColFirst = int.Parse(srcdestColsFirst[0]);
                                    int destColFirst = int.Parse(srcdestColsFirst[1]);
                                    int srcColReformFirst = 0;
                                    // An index past the end of the list, or a mapping of 0, leaves
                                    // the arrow deleted and not re-added.
                                    if (columnsReform.Count > srcColFirst)
                                    {
                                        srcColReformFirst = columnsReform[srcColFirst];
                                    }
                                    if (srcColReformFirst != 0)
                                    {
                                        int destColReformFirst = 0;
                                        if (columnsReform.Count > destColFirst)
                                        {
                                            destColReformFirst = columnsReform[destColFirst];
                                        }
                                        if (destColReformFirst != 0)
                                        {
                                            string keyColReform = srcColReformFirst + "_" + destColReformFirst;
                                            if (xDiffArr != null)
                                            {
                                                xDiffArr.SetAttribute("name", keyColReform);
                                            }
                                            AddTotalDifferenceArrow(srcColReformFirst, destColReformFirst);
                                        }
                                    }
                                }
                                // Reloads the list so that later steps see the remapped keys
                                // rather than the old ones.
                                difTotals = GetDiffArrows("rendavo_wf_total_diff_lbl_", true);
                            }
                            if (difCagrs.Count > 0)
                            {
                                foreach (string lbl in difCagrs)
                                {
                                    XmlElement xDiffArr = (XmlElement)GetDiffArrowXml(lbl);

                                    DeleteDifferenceArrow(lbl, "rendavo_wf_cagr_diff_");
                                    string[] srcdestColsFirst = lbl.Split('_');
                                    // CAGR keys have three parts; the leading part is kept as it
                                    // is, and only the second and third parts are remapped as
                                    // columns, so "x_2_4" becomes "x_3_5".
                                    int srcColFirst = int.Parse(srcdestColsFirst[1]);
                                    int destColFirst = int.Parse(srcdestColsFirst[2]);
                                    int srcColReformFirst = 0;
                                    if (columnsReform.Count > srcColFirst)
                                    {
                                        srcColReformFirst = columnsReform[srcColFirst];
                                    }
                                    if (srcColReformFirst != 0)
                                    {
                                        int destColReformFirst = 0;
                                        if (columnsReform.Count > destColFirst)
                                        {
                                            destColReformFirst = columnsReform[destColFirst];
                                        }
                                        if (destColReformFirst != 0)
                                        {
                                            string keyColReform = srcdestColsFirst[0] + "_" + srcColReformFirst + "_" + destColReformFirst;
                                            if (xDiffArr != null)
                                            {
                                                xDiffArr.SetAttribute("name", keyColReform);
                                            }
                                            AddCagrDifferenceArrow(srcColReformFirst, destColReformFirst);
                                        }
                                    }
                                }
                                // Reloads the CAGR list after the remapping.
                                difCagrs = GetDiffArrows("rendavo_wf_cagr_diff_lbl_", true);
                            }
                            if (difLevels.Count > 0)
                            {
                                foreach (string lbl in difLevels)
                                {
                                    XmlElement xDiffArr = (XmlElement)GetDiffArrowXml(lbl);

                                    DeleteDifferenceArrow(lbl, "rendavo_wf_level_diff_");
                                    // A level arrow's column is remapped through columnsReform;
                                    // when there is no mapping it falls back to numCols, the last
                                    // column.
                                    int numCol = GetNumColLevelDiffArrow(lbl);
                                    int numColReform = 0;
                                    if (columnsReform.Count > numCol)
                                    {
                                        numColReform = columnsReform[numCol];
                                    }
                                    if (numColReform == 0)
                                    {
                                        numColReform = numCols;
                                    }
                                    LevelStruct levelStructSrc = GetLevelDiffArrowSrc(lbl);
                                    LevelStruct levelStructDest = GetLevelDiffArrowDest(lbl);
                                    string lblPos = GetLblPosLevelDiffArrow(lbl);
                                    // The Y coordinates of the source and destination points are
                                    // remapped through columnsReform as well; the arrow is dropped
                                    // if either maps to 0 or lies outside the list.
                                    int y1 = levelStructSrc.ChartPoint.Y;
                                    int y2 = levelStructDest.ChartPoint.Y;
                                    int numRowReform = 0;
                                    if (columnsReform.Count > y1)
                                    {
                                        numRowReform = columnsReform[y1];
                                    }
                                    if (numRowReform != 0)
                                    {
                                        int numRowReform2 = 0;
                                        if (columnsReform.Count > y2)
                                        {
                                            numRowReform2 = columnsReform[y2];
                                        }
                                        if (numRowReform2 != 0)
                                        {
                                            // The rebuilt level points keep their X coordinate and
                                            // Pos and take the remapped Y.
                                            LevelStruct levelStructSrcReform = new LevelStruct(levelStructSrc.ChartPoint.X, numRowReform, levelStructSrc.Pos);
                                            LevelStruct levelStructDestReform = new LevelStruct(levelStructDest.ChartPoint.X, numRowReform2, levelStructDest.Pos);
                                            string keyColReform = GetLevelDiffArrowExt(levelStructSrcReform, levelStructDestReform, numColReform, lblPos);
                                            if (xDiffArr != null)
                                            {
                                                xDiffArr.SetAttribute("name", keyColReform);
                                            }
                                            AddLevelDifferenceArrow(levelStructSrcReform, levelStructDestReform, numColReform, lblPos);
                                        }
                                    }
                                }
                                // Reloads the level list so that the refresh step near the end
                                // uses the new keys.
                                difLevels = GetDiffArrows("rendavo_wf_level_diff_lbl_", true);
                            }
                        }
                        // When rows were reordered, level arrows are re-added with their X
                        // coordinates remapped; column-based arrows are not touched in this
                        // branch.
                        if (rowsReformed)
                        {
                            // sorted splits
                            List<int> sortedSplits = new List<int>();
                            // Collects the rowsReform keys whose target is shifted by exactly the
                            // running offset. For example, {1:1, 2:3, 3:5} gives key 2 (3-2=1),
                            // then key 3 (5-3=2), so the result is [2,3], which is reversed to
                            // [3,2]. Keys are visited in the dictionary's enumeration order.
                            int offSetPos = 1;
                            foreach (int rowReform in rowsReform.Keys)
                            {
                                if (rowsReform[rowReform] != rowReform && rowsReform[rowReform]-rowReform == offSetPos)
                                {
                                    sortedSplits.Add(rowReform);
                                    offSetPos++;
                                }
                            }
                            sortedSplits.Reverse();
                            foreach (string lbl in difLevels)
                            {
                                XmlElement xDiffArr = (XmlElement)GetDiffArrowXml(lbl);

                                DeleteDifferenceArrow(lbl, "rendavo_wf_level_diff_");
                                int numCol = GetNumColLevelDiffArrow(lbl);
                                LevelStruct levelStructSrc = GetLevelDiffArrowSrc(lbl);
                                LevelStruct levelStructDest = GetLevelDiffArrowDest(lbl);
                                string lblPos = GetLblPosLevelDiffArrow(lbl);
                                int y1 = levelStructSrc.ChartPoint.Y;
                                int y2 = levelStructDest.ChartPoint.Y;

                                // set
                                List<int> linkValues = links[y1];
                                List<int> linkValues2 = links[y2];
                                // Each point number starts mapped to itself and is then
                                // incremented once for every split that affects it.
                                Dictionary<int, int> linkValuesReform = new Dictionary<int, int>();
                                Dictionary<int, int> linkValues2Reform = new Dictionary<int, int>();
                                foreach (int linkValue2 in linkValues)
                                {
                                    linkValuesReform.Add(linkValue2, linkValue2);
                                }
                                foreach (int linkValue2 in linkValues2)
                                {
                                    linkValues2Reform.Add(linkValue2, linkValue2);
                                }
                                foreach (int splitPos in sortedSplits)
                                {
                                    // If the split lies at or below numPos for the column, the
                                    // first splitPos entries of the list, taken in list order,
                                    // move up by one. Otherwise only point numbers above splitPos
                                    // move up. For example, links [2,3,4] with split 2 gives
                                    // {2:3,3:4,4:4} in the first case and {2:2,3:4,4:5} in the
                                    // second.
                                    int minLinkUp = numPos[y1 - 1];
                                    if (splitPos <= minLinkUp)
                                    {
                                        int splitPos2 = 1;
                                        foreach (int linkValue in linkValues)
                                        {
                                            if (splitPos2 <= splitPos)
                                            {
                                                linkValuesReform[linkValue]++;
                                            }
                                            splitPos2++;
                                        }
                                    }
                                    else
                                    {
                                        foreach (int linkValue in linkValues)
                                        {
                                            if (linkValue > splitPos)
                                            {
                                                linkValuesReform[linkValue]++;
                                            }
                                        }
                                    }
                                    minLinkUp = numPos[y2 - 1];
                                    if (splitPos <= minLinkUp)
                                    {
                                        int splitPos2 = 1;
                                        foreach (int linkValue in linkValues2)
                                        {
                                            if (splitPos2 <= splitPos)
                                            {
                                                linkValues2Reform[linkValue]++;
                                            }
                                            splitPos2++;
                                        }
                                        // The continue skips the "greater than split" branch for
                                        // the destination list once the first-entries rule has
                                        // been applied.
                                        continue;
                                    }
                                    foreach (int linkValue in linkValues2)
                                    {
                                        if (linkValue > splitPos)
                                        {
                                            linkValues2Reform[linkValue]++;
                                        }
                                    }
                                }

                                int numrow = levelStructSrc.ChartPoint.X;
                                int numrow2 = levelStructDest.ChartPoint.X;
                                int numRowReform = numrow;
                                int numRowReform2 = numrow2;
                                // With splits found, the X coordinates come from the link-based
                                // maps. Without splits they come directly from rowsReform, and a
                                // missing or 0 mapping skips the arrow entirely.
                                if (sortedSplits.Count > 0)
                                {
                                    numRowReform = linkValuesReform[numrow];
                                    numRowReform2 = linkValues2Reform[numrow2];
                                }
                                else
                                {
                                    if (rowsReform.Count > numrow)
                                    {
                                        numRowReform = rowsReform[numrow];
                                    }
                                    if (numRowReform == 0)
                                    {
                                        continue;
                                    }
                                    if (rowsReform.Count > numrow2)
                                    {
                                        numRowReform2 = rowsReform[numrow2];
                                    }
                                    if (numRowReform2 == 0)
                                    {
                                        continue;
                                    }
                                }
                                // Here X is replaced and Y is kept, which is the reverse of the
                                // column case above.
                                LevelStruct levelStructSrcReform = new LevelStruct(numRowReform, levelStructSrc.ChartPoint.Y, levelStructSrc.Pos);
                                LevelStruct levelStructDestReform = new LevelStruct(numRowReform2, levelStructDest.ChartPoint.Y, levelStructDest.Pos);
                                string keyColReform = GetLevelDiffArrowExt(levelStructSrcReform, levelStructDestReform, numCol, lblPos);
                                if (xDiffArr != null)
                                {
                                    xDiffArr.SetAttribute("name", keyColReform);
                                }
                                AddLevelDifferenceArrow(levelStructSrcReform, levelStructDestReform, numCol, lblPos);
                            }
                            // Reloads the level list after the row remapping.
                            difLevels = GetDiffArrows("rendavo_wf_level_diff_lbl_");
                        }
                        // A gridline failure is only logged, so that the rest of the rebuild still
                        // runs.
                        try
                        {
                            SetGridlines();
                        }
                        catch (Exception err)
                        {
                            UiHelpers.LogError(err);
                        }

                        // save new default axis min/max/unit
                        XmlElement xVAxis = GetAxis(AxisType.Values);
                        // The values come from the axis's auto scaling and are written with the
                        // current culture's number format.
                        xVAxis.SetAttribute("minimumScaleAuto", yAxis.MinimumScale.ToString());
                        xVAxis.SetAttribute("majorUnitAuto", yAxis.MajorUnit.ToString());
                    }

                    // colors and point labels
                    seriesParent = pptCht.SeriesCollection(System.Type.Missing);

                    // change colors
                    if (Layout.dicColors.Count > 0)
                    {
                        // On a refresh, the stored series and total colors are cleared and the
                        // palette is applied again, cycling by series index. For example, with 3
                        // palette colors, series 4 takes entry (4-1)%3 = 0.
                        if (!createChart)
                        {
                            DeleteSerieColorsInXml();
                            DeleteTotalColorsInXml();

                            for (int i = 1; i <= seriesParent.Count; i++)
                            {
                                List<Point> points = GetSeriePoints(i);
                                int dicPos = (i - 1) % Layout.dicColors.Count;
                                Color contrastColor = Color.White;
                                XmlElement xColor = Layout.dicColors[dicPos];
                                int rgb = ColorHelpers.ToRgb(xColor.GetAttribute("value").ToColor());
                                // An explicit contrast attribute wins; otherwise a contrast color
                                // is computed from the fill color.
                                if (xColor.HasAttribute("contrast"))
                                {
                                    contrastColor = xColor.GetAttribute("contrast").ToColor();
                                }
                                else
                                {
                                    contrastColor = ContrastColor(ColorHelpers.FromRgb(rgb));
                                }
                                string contrastHtml = ColorHelpers.ToHtml(contrastColor.R, contrastColor.G, contrastColor.B);


                                SetColor(ColorHelpers.FromRgb(rgb), points, contrastHtml);
                            }
                            // save
                        }
                        // Runs on both creation and refresh whenever a palette exists, so the
                        // cleared color entries are written out.
                        Save();
                    }

                    // points
                    string[] totalColors = ReadTotalColorsFromXml();
                    // Columns are 1-based, while total, invisible, numPos and countPosV are
                    // 0-based, hence the c - 1 indexes.
                    for (int c = 1; c <= numCols; c++)  // colonne
                    {
                        // A column with no linked points is skipped entirely.
                        if (links[c].Count != 0)  // column valid
                        {
                            if (total[c - 1] == -1)  // not a total column
                            {
                                // color based on positive/negative values if exists
                                //  else get default color of chart depenting on serie
                                int numPointMinLink = numPos[c - 1];
                                int splitColor = 0;
                                List<int> fillPoints = new List<int>();
                                foreach (int numPoint in links[c])
                                {
                                    fillPoints.Add(numPoint);
                                }

                                // upPoint is always the first series; in a split column downPoint
                                // is the series GetSplitPoint2 returns, and points at either index
                                // get no label.
                                int upPoint = 1;
                                int downPoint = 1;
                                if (splits.Contains(c))
                                {
                                    downPoint = GetSplitPoint2(c);
                                }
                                foreach (int numPoint in fillPoints)
                                {
                                    string shpNamePt = "";
                                    RectangleF rect = new RectangleF();
                                    int black = 0;
                                    // color
                                    int rgb = 0;
                                    // With plus or minus palettes, the value's sign together with
                                    // the build direction picks the palette. Up sends positive
                                    // values to plus and negative values to minus, and Down
                                    // reverses this. A zero value, a negative serieWf or an empty
                                    // palette leaves rgb at 0.
                                    if (Layout.dicFillColorsPlus.Count > 0 || Layout.dicFillColorsMinus.Count > 0)
                                    {
                                        double value = GetValueFromXml(numPoint, c);
                                        int serieWf = GetSerieWf(numPoint, c);
                                        if (serieWf >= 0)
                                        {
                                            if (value > 0 && chartBuild == ChartBuild.Up || value < 0 && chartBuild == ChartBuild.Down)
                                            {
                                                if (Layout.dicFillColorsPlus.Count > 0)
                                                {
                                                    rgb = ColorHelpers.ToRgb(Layout.dicFillColorsPlus[(serieWf - 1) % Layout.dicFillColorsPlus.Count].ToColor());
                                                }
                                            }
                                            else if ((value < 0 && chartBuild == ChartBuild.Up || value > 0 && chartBuild == ChartBuild.Down) && Layout.dicFillColorsMinus.Count > 0)
                                            {
                                                // The minus palette index skips the column's
                                                // positive-series count. For example, serieWf 5 with
                                                // countPosV 3 and 2 colors gives (5-1-3)%2 = 1.
                                                rgb = ColorHelpers.ToRgb(Layout.dicFillColorsMinus[(serieWf - 1 - countPosV[c - 1]) % Layout.dicFillColorsMinus.Count].ToColor());
                                            }
                                        }
                                    }
                                    else if (createChart)
                                    {
                                        // Without palettes, a new chart takes the point's stored
                                        // color, then the series color, then a palette color
                                        // cycled by series. The chosen color and its contrast are
                                        // written back to the point element; if the element is
                                        // missing, rgb stays 0.
                                        XmlElement xPtS = GetXmlElement(new Point(numPoint, c));
                                        string ptContrast = "";
                                        if (xPtS != null)
                                        {
                                            string ptColor = xPtS.GetAttribute("color");
                                            ptContrast = xPtS.GetAttribute("contrastColor");
                                            if (!string.IsNullOrEmpty(ptColor))
                                            {
                                                int.TryParse(ptColor, out rgb);
                                            }
                                            else
                                            {
                                                int serieWf = GetSerieWf(numPoint, c);
                                                // XmlNodeList returns null for an index out of
                                                // range, so a series number with no matching element
                                                // skips this branch.
                                                XmlElement xSerie = xWaterfall.SelectNodes("data/series")[serieWf - 1] as XmlElement;
                                                if (xSerie != null)
                                                {
                                                    string serieColor = xSerie.GetAttribute("color");
                                                    if (!string.IsNullOrEmpty(serieColor))
                                                    {
                                                        int.TryParse(serieColor, out rgb);
                                                        ptContrast = xSerie.GetAttribute("contrast");
                                                        xPtS.SetAttribute("color", rgb.ToString());
                                                    }
                                                    else
                                                    {
                                                        int dicPos = (serieWf - 1) % Layout.dicColors.Count;
                                                        XmlElement xColor = Layout.dicColors[dicPos];

                                                        ptContrast = xColor.HasAttribute("contrast") ? xColor.GetAttribute("contrast") : "";
                                                        rgb = ColorHelpers.ToRgb(xColor.GetAttribute("value").ToColor());
                                                        xPtS.SetAttribute("color", rgb.ToString());
                                                    }
                                                }
                                            }

                                            // A stored contrast string is used when present;
                                            // otherwise the contrast is derived from the fill
                                            // color.
                                            Color contrastColor2 = ptContrast.Length > 0 ? ptContrast.ToColor() : ContrastColor(ColorHelpers.FromRgb(rgb));
                                            string contrastHtml = ColorHelpers.ToHtml(contrastColor2.R, contrastColor2.G, contrastColor2.B);
                                            xPtS.SetAttribute("contrastColor", contrastHtml);
                                        }

                                    }

                                    Series series = seriesParent.Item(numPoint);
                                    Points points = series.Points(System.Type.Missing);
                                    Microsoft.Office.Interop.PowerPoint.Point point = points.Item(c);
                                    ChartFormat chtFor = point.Format;
                                    FillFormat fill = chtFor.Fill;
                                    fill.Visible = MsoTriState.msoTrue;
                                    fill.Solid();
                                    Microsoft.Office.Interop.PowerPoint.ColorFormat colorFormat = fill.ForeColor;
                                    // The fill is overwritten only when a palette exists or the
                                    // chart is new; otherwise the point keeps its current color,
                                    // which is read back below. The non-short-circuit | evaluates
                                    // both sides, with the same result here.
                                    if ((Layout.dicFillColorsPlus.Count != 0 || Layout.dicFillColorsMinus.Count != 0) | createChart)
                                    {
                                        colorFormat.RGB = rgb;
                                    }
                                    // color split
                                    if (numPoint == upPoint)
                                    {
                                        // The first series' color is kept so that the split step
                                        // can paint its point and marker with it.
                                        splitColor = (Layout.dicFillColorsPlus.Count != 0 || Layout.dicFillColorsMinus.Count != 0) | createChart ? rgb : colorFormat.RGB;
                                    }
                                    shpNamePt = point.Name;
                                    rect = new RectangleF((float)point.Left, (float)point.Top, (float)point.Width, (float)point.Height);
                                    // The applied fill color is read back from the point and
                                    // passed to the label as its color value.
                                    black = colorFormat.RGB;
                                    // Released in reverse order of acquisition, before any label
                                    // work starts.
                                    Marshal.ReleaseComObject(colorFormat);
                                    Marshal.ReleaseComObject(fill);
                                    Marshal.ReleaseComObject(chtFor);
                                    Marshal.ReleaseComObject(point);
                                    Marshal.ReleaseComObject(points);
                                    Marshal.ReleaseComObject(series);

                                    // data point labels
                                    bool createLbl = true;
                                    // No label is made for the two points bounding a split, for
                                    // the first point of a column flagged invisible, or for any
                                    // point in a total column.
                                    if (splits.Contains(c))
                                    {
                                        if (numPoint == upPoint || numPoint == downPoint)
                                        {
                                            createLbl = false;
                                        }
                                    }
                                    if (invisible[c - 1] != 0 && numPoint == 1)
                                    {
                                        createLbl = false;
                                    }
                                    if (total[c - 1] != -1)
                                    {
                                        createLbl = false;
                                    }
                                    // case for no value (excel issue) in horiz and vert plots
                                    if (chartType == ChartType.Column && rect.Height == 0 || chartType == ChartType.Bar && rect.Width == 0)
                                    {
                                        createLbl = false;
                                    }
                                    if (createLbl)
                                    {
                                        XmlElement xPt = GetXmlElement(new Point(numPoint, c));
                                        if (xPt != null)
                                        {
                                            string value = xPt.GetAttribute("value");
                                            // Points holding the no-value or min-value marker
                                            // strings get no label.
                                            if (value != WaterfallHelpers.NoValueString() && value != WaterfallHelpers.MinValueString())
                                            {
                                                PtProperty ptPos = new PtProperty(shpNamePt, rect, black);
                                                // create checked lables
                                                if (chkLbls.Contains(shpNamePt))
                                                {
                                                    chkLbls.Remove(shpNamePt);
                                                }
                                                CreatePtLabel(ptPos, new Point(numPoint, c), xPt);
                                            }
                                        }
                                    }
                                }

                                // split
                                if (splits.Contains(c))
                                {

                                    // In a split column, the first series' point is painted with
                                    // splitColor and marked by a 4-point rectangle. The rectangle
                                    // straddles the bottom edge in column charts and the left edge
                                    // in bar charts, hence the offset of 2.
                                    int black = splitColor;

                                    Series series1 = seriesParent.Item(1);  // serie
                                    Points points1 = series1.Points(System.Type.Missing);
                                    Microsoft.Office.Interop.PowerPoint.Point point1 = points1.Item(c);
                                    ChartFormat chtFor1 = point1.Format;
                                    FillFormat fill1 = chtFor1.Fill;
                                    fill1.Visible = MsoTriState.msoTrue;
                                    fill1.Solid();
                                    Microsoft.Office.Interop.PowerPoint.ColorFormat colorFormat1 = fill1.ForeColor;
                                    colorFormat1.RGB = black;
                                    Marshal.ReleaseComObject(colorFormat1);
                                    Marshal.ReleaseComObject(fill1);
                                    Marshal.ReleaseComObject(chtFor1);

                                    // shape
                                    Shape shp = chartType == ChartType.Column ?
                                        pptCht.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, (float)point1.Left, (float)(point1.Top + point1.Height) - 2, (float)point1.Width, 4) :
                                        pptCht.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, (float)(point1.Left - 2), (float)point1.Top, 4, (float)point1.Height);
                                    // The "rendavo_" prefix keeps this marker out of the sweep of
                                    // foreign shapes further down.
                                    shp.Name = "rendavo_wf_dec_" + point1.Name;
                                    fill1 = shp.Fill;
                                    colorFormat1 = fill1.ForeColor;
                                    colorFormat1.RGB = black;
                                    LineFormat lineFormat = shp.Line;
                                    // Zero weight and full transparency hide the marker's outline,
                                    // leaving only its fill.
                                    lineFormat.Weight = 0;
                                    lineFormat.Transparency = 1;

                                    // data point labels
                                    string shpName = point1.Name;
                                    // The split label belongs to the first series' point in this
                                    // column and uses splitColor as its color value.
                                    RectangleF rect = GetPtRect(new Point(1, c));

                                    Marshal.ReleaseComObject(lineFormat);
                                    Marshal.ReleaseComObject(colorFormat1);
                                    Marshal.ReleaseComObject(fill1);
                                    Marshal.ReleaseComObject(shp);
                                    Marshal.ReleaseComObject(point1);
                                    Marshal.ReleaseComObject(points1);
                                    Marshal.ReleaseComObject(series1);

                                    XmlElement xPt = GetXmlElement(new Point(1, c));
                                    PtProperty ptPos = new PtProperty(shpName, rect, black);

                                    if (chkLbls.Contains(shpName))
                                    {
                                        chkLbls.Remove(shpName);
                                    }
                                    CreatePtLabel(ptPos, new Point(1, c), xPt);
                                }

                                // invisible
                                if (invisible[c - 1] != 0 && total[c - 1] == -1)
                                {
                                    Series series1 = seriesParent.Item(1);  // serie invisible
                                    Points points1 = series1.Points(System.Type.Missing);
                                    Microsoft.Office.Interop.PowerPoint.Point point1 = points1.Item(c);
                                    ChartFormat chtFor1 = point1.Format;
                                    FillFormat fill1 = chtFor1.Fill;
                                    LineFormat lnFor1 = chtFor1.Line;
                                    fill1.Visible = MsoTriState.msoFalse;
                                    lnFor1.Visible = MsoTriState.msoFalse;
                                    Marshal.ReleaseComObject(lnFor1);
                                    Marshal.ReleaseComObject(fill1);
                                    Marshal.ReleaseComObject(chtFor1);
                                    Marshal.ReleaseComObject(point1);
                                    Marshal.ReleaseComObject(points1);
                                    Marshal.ReleaseComObject(series1);
                                }
                            }
                            else
                            {
                                // A total column's color comes from the stored total colors, then
                                // the layout's total column color, then #bbbbbb.
                                int colorTotal = -1;
                                bool hasColor = false;
                                try
                                {
                                    // A null array or an index past its end throws, and the
                                    // exception is swallowed, which leaves hasColor false.
                                    hasColor = !string.IsNullOrEmpty(totalColors[c - 1]) ? int.TryParse(totalColors[c - 1], out colorTotal) : false;
                                }
                                catch { }


                                Series series1 = seriesParent.Item(1);  // serie
                                Points points1 = series1.Points(System.Type.Missing);
                                Microsoft.Office.Interop.PowerPoint.Point point1 = points1.Item(c);
                                ChartFormat chtFor1 = point1.Format;
                                FillFormat fill1 = chtFor1.Fill;
                                Microsoft.Office.Interop.PowerPoint.ColorFormat colorFormat1 = fill1.ForeColor;
                                fill1.Visible = MsoTriState.msoTrue;
                                fill1.Solid();
                                // Transparency is reset to 0 so that an earlier hidden or
                                // translucent state does not carry over to the total bar.
                                fill1.Transparency = 0f;
                                colorFormat1.RGB = hasColor ? colorTotal : Layout.xTotalColumnColor.HasAttribute("value") ? ColorHelpers.ToRgb(Layout.xTotalColumnColor.GetAttribute("value").ToColor()) : ColorHelpers.ToRgb("#bbbbbb".ToColor());
                                Marshal.ReleaseComObject(colorFormat1);
                                Marshal.ReleaseComObject(fill1);
                                Marshal.ReleaseComObject(chtFor1);
                                Marshal.ReleaseComObject(point1);
                                Marshal.ReleaseComObject(points1);
                                Marshal.ReleaseComObject(series1);
                            }
                        }
                    }
                    // delete chk lbl
                    foreach (string chk in chkLbls)
                    {
                        Shape shp = GetShape("rendavo_wf_lbl_" + chk, false);
                        if (shp != null)
                        {
                            WaterfallWizard.DeleteAndReleaseShape(shp);
                        }
                    }
                }

                difCagrs = GetDiffArrows("rendavo_wf_cagr_diff_lbl_", true);

                // delete no valid
                Shapes pptChartShps = pptCht.Shapes;
                // Deletes every chart shape whose name lacks the "rendavo_" prefix, walking
                // backwards so deletions do not shift the indices still to be visited.
                for (int i = pptChartShps.Count; i > 0; i--)
                {
                    Shape shp = pptChartShps[i];
                    if (!shp.Name.StartsWith("rendavo_"))
                    {
                        shp.Delete();
                    }
                    Marshal.ReleaseComObject(shp);
                }
                Marshal.ReleaseComObject(pptChartShps);
                TickLabels tcks = xAxis.TickLabels;
                ChartFont font = tcks.Font;
                // The built-in category tick labels are hidden by making them transparent; their
                // font size and name become the defaults for the custom header labels.
                font.Color = Color.Transparent;

                float tcksSize = (float)font.Size;  // default tick labels font
                string tcksFont = font.Name;
                Marshal.ReleaseComObject(font);
                Marshal.ReleaseComObject(tcks);

                // x labels
                if (IsTickLabels(AxisType.Category))
                {
                    // Labels and font sizes are read in document order into arrays sized to
                    // numCols; an extra column element past numCols throws, and the outer catch
                    // logs it.
                    string[] colLabels = new string[numCols];
                    string[] colFontSizes = new string[numCols];
                    XmlElement xColumns = (XmlElement)XmlDocument.SelectSingleNode("/rendavo/waterfall/columns");
                    int columnIndex = 0;
                    foreach (XmlElement xColumn in xColumns.SelectNodes("column"))
                    {
                        colLabels[columnIndex] = xColumn.GetAttribute("label");
                        colFontSizes[columnIndex] = xColumn.GetAttribute("fontSize");
                        columnIndex++;
                    }
                    for (int c = 1; c <= numCols; c++)  // colonne
                    {
                        // An empty or unparsable per-column font size falls back to the tick label
                        // size.
                        float txtsize = FileHelpers.ParseFloat(colFontSizes[c - 1], tcksSize);
                        // headers
                        CreateHeaderLabel(colLabels[c - 1], txtsize, tcksFont, c);
                    }
                }

                // labels dimension
                valuesAxisTickLabelsSize = 0;
                if (IsTickLabels(AxisType.Values))
                {
                    CreateAxisValueLabels();
                }

                // legend update
                if (lPos != LegendPosition.No && !legendRestruct)
                {
                    WaterfallLegend wfLotLegnd = CreateLegendOptimal(lPos);
                    UpdateLegendPosition(wfLotLegnd);
                }

                // arrows level refresh
                if (difLevels.Count > 0)
                {
                    // Each level arrow is re-added at the current point positions. Any old key
                    // that is not among the keys returned by AddLevelDifferenceArrow is deleted,
                    // so arrows whose key changed do not linger.
                    List<string> refreshedLbls = new List<string>();
                    foreach (string lbl in difLevels)
                    {
                        int numCol = GetNumColLevelDiffArrow(lbl);
                        string posLbl = GetLblPosLevelDiffArrow(lbl);

                        LevelStruct levelStructSrc = GetLevelDiffArrowSrc(lbl);
                        LevelStruct levelStructDest = GetLevelDiffArrowDest(lbl);

                        // set x,y coords
                        string keyCol = AddLevelDifferenceArrow(levelStructSrc, levelStructDest, numCol, posLbl);
                        refreshedLbls.Add(keyCol);
                    }
                    foreach (string lbl in difLevels)
                    {
                        if (!refreshedLbls.Contains(lbl))
                        {
                            DeleteDifferenceArrow(lbl, "rendavo_wf_level_diff_");
                        }
                    }
                }

                // arrows range refresh
                if (difRanges.Count > 0)
                {
                    foreach (string lbl in difRanges)
                    {
                        // Range labels are number strings in invariant format, such as "12.5"; a
                        // non-numeric label makes double.Parse throw, which the outer catch logs.
                        double value = double.Parse(lbl, CultureInfo.InvariantCulture.NumberFormat);
                        AddLineValue(value);
                    }
                }
                // The plot area is laid out before the in-plot-area content is measured, because
                // the fitting checks below depend on both.
                UpdatePlotArea();
                UpdateInPlotArea();

                // minmax out plot area
                if (!axisvalueVisibleChanged)
                {
                    PlotArea plotArea = pptCht.PlotArea;
                    float maxCoordAxis = (chartType == ChartType.Column ? (float)plotArea.Height : (float)plotArea.Width);
                    bool outPlotArea = GetOutPlotArea();
                    double firstCol = yAxis.MinimumScale;
                    bool axisChanged = false;
                    if (outPlotArea)
                    {
                        // Content outside the plot area raises the maximum by one major unit while
                        // the minimum stays pinned at its earlier value.
                        yAxis.MaximumScale += yAxis.MajorUnit;
                        yAxis.MinimumScale = firstCol;
                        axisvalueRefresh = true;
                        axisChanged = true;
                    }
                    else
                    {
                        float tack = GetInPlotArea();
                        // Content inside the plot area may take up to 20 percent of its length on
                        // creation and 15 percent on refresh. For example, height 300 with tack 75
                        // is 25 percent; with a range of 100 the new range is 100 × (225/300) ×
                        // 1.1 = 82.5 above the pinned minimum.
                        int maxOccupation = (createChart ? 20 : 15);
                        if (tack / maxCoordAxis * 100 > maxOccupation)
                        {
                            double legnd = (yAxis.MaximumScale - yAxis.MinimumScale);
                            float proportionLegend = ((chartType == ChartType.Column ? (float)plotArea.Height : (float)plotArea.Width) - tack) / maxCoordAxis;
                            double newRange = legnd * proportionLegend * 1.1f;
                            yAxis.MaximumScale = firstCol + newRange;
                            yAxis.MinimumScale = firstCol;
                            axisvalueRefresh = true;
                            axisChanged = true;
                        }
                    }
                    Marshal.ReleaseComObject(plotArea);

                    if (axisChanged)
                    {
                        // The loop cap is three times the current tick count. For example, a range
                        // of 100 with a major unit of 20 gives 5 × 3 = 15 extra steps before the
                        // loop stops regardless.
                        int whileStop = (int)((yAxis.MaximumScale - yAxis.MinimumScale) / yAxis.MajorUnit) * 3;
                        int w = 0;
                        while (true)
                        {
                            UpdateInPlotArea();
                            if (!GetOutPlotArea() || w > whileStop)
                            {
                                break;
                            }
                            yAxis.MaximumScale += yAxis.MajorUnit;
                            yAxis.MinimumScale = firstCol;
                            w++;
                        }
                    }

                    // A negative minimum is either lowered until the content below zero fits, or
                    // recomputed from the space that content needs.
                    if (yAxis.MinimumScale < 0)
                    {
                        if (GetOutPlotAreaDown())
                        {
                            // decrease minimum up to fit in
                            double majorUnitFix = yAxis.MajorUnit;
                            // This loop is capped at the current number of major units.
                            int whileStop = (int)((yAxis.MaximumScale - yAxis.MinimumScale) / yAxis.MajorUnit);
                            axisvalueRefresh = true;
                            int w = 0;
                            while (true)
                            {
                                yAxis.MinimumScale -= majorUnitFix;
                                UpdateInPlotArea();
                                if (!GetOutPlotAreaDown() || w > whileStop)
                                {
                                    break;
                                }
                                w++;
                            }
                            // The major unit captured before the loop is set again, so it stays
                            // fixed after the minimum has moved.
                            yAxis.MajorUnit = majorUnitFix;
                        }
                        else
                        {
                            // update minimum
                            float msht = GetMsht();
                            float limitZero = GetInPlotAreaDown();
                            // The minimum in axis units needed is GetInPlotAreaDown divided by
                            // GetMsht. For example, 60/2 = 30 with a major unit of 20 and a
                            // minimum of -10 gives an increment of 20, and a new minimum of
                            // -ceil(20/20) × 20 = -20.
                            float limitAxis = limitZero / msht;

                            if (limitAxis > yAxis.MajorUnit)
                            {
                                float current = Math.Abs((float)yAxis.MinimumScale);
                                float increment = limitAxis - current;
                                yAxis.MinimumScale = -Math.Ceiling((Math.Abs(increment)) / yAxis.MajorUnit) * yAxis.MajorUnit;
                                axisvalueRefresh = true;
                            }
                        }
                    }
                }
                if (createChart)
                {
                    // update major unit from the value axis settings
                    XmlElement xVAxis = GetAxis(AxisType.Values);
                    // A stored major unit is applied to a new chart only if it yields strictly
                    // between 3 and 16 intervals. For example, a range of 100 accepts 10 (10
                    // intervals) but rejects 50 (2 intervals).
                    if (xVAxis.HasAttribute("majorUnit"))
                    {
                        float majorUnit = FileHelpers.ParseFloat(xVAxis.GetAttribute("majorUnit"), (float)yAxis.MajorUnit);
                        double range = yAxis.MaximumScale - yAxis.MinimumScale;
                        if (range / majorUnit < 16 && range / majorUnit > 3 && yAxis.MajorUnit != majorUnit)
                        {
                            axisvalueRefresh = true;
                            yAxis.MajorUnit = majorUnit;
                        }
                    }
                }
                // The value axis labels are rebuilt once if any step above changed the scale, and
                // the in-plot-area content is then measured again.
                if (axisvalueRefresh && IsTickLabels(AxisType.Values))
                {
                    CreateAxisValueLabels();
                    UpdateInPlotArea();
                }
                // Runs after all scale changes so that labels, titles, lines and borders are
                // placed against the final axis.
                AutoLabelsPositioning();

                // axis labels/title position
                SetAxisLabelAndTitlePosition();

                // plot area lines
                DrawLines();

                // column border
                DrawColumnsBorder();

                // update splits caused by columns resizing
                if (splits.Count > 0)
                {
                    // Split markers are moved again because column sizes may have changed during
                    // the rescaling.
                    UpdateSplitsDec();
                }
            }
            catch (Exception err)
            {
                // The error is logged and the flags are cleared, after which the pass continues to
                // the save and the cleanup below.
                UiHelpers.LogError(err);
                updatingWF = false;
                updatingWFCreateChart = false;
            }
            finally
            {
                // Releases the axes and series in reverse order of acquisition, whether or not the
                // body threw.
                if (yAxis != null)
                {
                    Marshal.ReleaseComObject(yAxis);
                }
                if (xAxis != null)
                {
                    Marshal.ReleaseComObject(xAxis);
                }
                if (chartAxes != null)
                {
                    Marshal.ReleaseComObject(chartAxes);
                }
                if (seriesParent != null)
                {
                    Marshal.ReleaseComObject(seriesParent);
                }
                // The layout change flag is cleared after every pass, including failed ones.
                changedLayout = false;
            }

            // end
            Save();

            if (WaterfallWizard.Overlay != null)
            {
                // The overlay, when present, is redrawn to match the updated chart.
                WaterfallWizard.Overlay.OverlayRefresh();
            }
            if (!createChart)
            {
                Cursor.Current = Cursors.Default;
            }
            // Cleared last so that the flags stay set for the whole pass, including the save and
            // the overlay refresh.
            updatingWF = false;
            updatingWFCreateChart = false;
        }
    }
}
