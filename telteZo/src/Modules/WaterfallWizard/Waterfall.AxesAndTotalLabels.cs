/*
 * Sizes and positions the axis labelling of a PowerPoint waterfall chart, and places a total label
 * over each column. Category tick labels and value tick labels are separate named text shapes, so
 * GetAxesRand measures them together with the native axis titles to size the axis band.
 * SetAxisLabelAndTitlePosition then moves those shapes and the titles to match the plot area,
 * using column centres taken from ptPropertys. AddTotalLabel reads the waterfall XML and picks the
 * series point at the end of a column's stack, then hands it to CreateTotalLabel. CreateTotalLabel
 * creates or reuses a named rectangle, writes the text into it and into the column's XML, and
 * places it beside the bar. COM objects obtained along the way are released with
 * Marshal.ReleaseComObject, mostly in finally blocks.
 */
using telteZo.Helpers;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Xml;
using Point = Microsoft.Office.Interop.PowerPoint.Point;
using TextFrame2 = Microsoft.Office.Interop.PowerPoint.TextFrame2;

namespace telteZo.Modules.WaterfallWizard
{
    public partial class Waterfall
    {
        /// <summary>
        /// Returns a rectangle at the origin whose Width and Height give the space the axes need.
        /// In Column charts the height comes from the category side and the width from the value
        /// side; in Bar charts the two sides swap. If any step throws, the error is logged and an
        /// empty rectangle is returned.
        /// </summary>
        public RectangleF GetAxesRand()
        {
            RectangleF ret = new RectangleF();
            Axes axes = null;
            Axis axisCategory = null;
            Axis axisValues = null;
            try
            {
                axes = pptCht.Axes();
                axisCategory = axes.Item(XlAxisType.xlCategory); //xlCategory
                axisValues = axes.Item(XlAxisType.xlValue);      //xlValue

                // Category tick labels are header shapes, so their size is the largest header
                // extent; it is 0 when tick labels are switched off.
                float categoryAxisTickLabelsSize = IsTickLabels(AxisType.Category) ? GetCategoryTickLabelsSize() : 0;
                
                RectangleF axisCategoryTitleRect = new RectangleF();
                RectangleF axisValuesTitleRect = new RectangleF();
                if (axisCategory.HasTitle)
                {
                    var axisTitle = axisCategory.AxisTitle;
                    axisCategoryTitleRect = new RectangleF((float)axisTitle.Left,(float)axisTitle.Top,(float)axisTitle.Width,(float)axisTitle.Height);
                    Marshal.ReleaseComObject(axisTitle);
                }
                if (axisValues.HasTitle)
                {
                    var axisTitle = axisValues.AxisTitle;
                    axisValuesTitleRect = new RectangleF((float)axisTitle.Left, (float)axisTitle.Top, (float)axisTitle.Width, (float)axisTitle.Height);
                    Marshal.ReleaseComObject(axisTitle);
                }
                // zoom is the gap between two adjacent pieces and is added only when both are
                // present. Example for a Column chart: header height 20 and title height 15 give a
                // height of 35 + zoom.
                int zoom = WaterfallHelpers.Zoom(4);
                float width, height;
                if (chartType == ChartType.Column)
                {
                    height = categoryAxisTickLabelsSize + axisCategoryTitleRect.Height;
                    if (categoryAxisTickLabelsSize > 0 && axisCategoryTitleRect.Height > 0) height += zoom;
                    width = valuesAxisTickLabelsSize + axisValuesTitleRect.Width;
                    if (valuesAxisTickLabelsSize > 0 && axisValuesTitleRect.Width > 0) width += zoom;
                    // Value tick labels always get an extra 2*zoom on top of the title gap.
                    // Example: a label size of 30 and a title width of 12 give a width of 42 +
                    // 3*zoom.
                    if (valuesAxisTickLabelsSize > 0) width += (zoom * 2);
                }
                else
                {
                    width = categoryAxisTickLabelsSize + axisCategoryTitleRect.Width;
                    if (categoryAxisTickLabelsSize>0 && axisCategoryTitleRect.Width>0) width += zoom;
                    float valuesAxisTickLabelsFontSize = 0;
                    if (IsTickLabels(AxisType.Values))
                    {
                        TickLabels objAxisLabels = axisValues.TickLabels;
                        ChartFont objAxesTextFont = objAxisLabels.Font;
                        valuesAxisTickLabelsFontSize = (float)objAxesTextFont.Size;
                        Marshal.ReleaseComObject(objAxesTextFont);
                        Marshal.ReleaseComObject(objAxisLabels);
                    }
                    // In Bar charts the value tick labels sit in one row below the plot, so the
                    // row height is estimated from the font size plus one. A 10 pt font adds
                    // Zoom(11). With no tick labels, Zoom(1) is still counted.
                    height = WaterfallHelpers.Zoom((int)valuesAxisTickLabelsFontSize + 1) + axisValuesTitleRect.Height;
                    if (valuesAxisTickLabelsFontSize > 0 && axisValuesTitleRect.Height > 0) height += zoom;
                    if (valuesAxisTickLabelsFontSize > 0) height += (zoom * 2);
                }

                ret = new RectangleF(0, 0, width, height);
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
            finally
            {
                // Releasing these in finally frees the axis handles even when the body throws part
                // way through.
                if (axisCategory != null) Marshal.ReleaseComObject(axisCategory);
                if (axisValues != null) Marshal.ReleaseComObject(axisValues);
                if (axes != null) Marshal.ReleaseComObject(axes);
            }
            return ret;
        }

        /// <summary>
        /// Moves header shapes, value label shapes and the native axis titles so they line up with
        /// the plot area, the chart area and a left-hand legend. Errors are logged and swallowed,
        /// so a failure leaves the later items where they were.
        /// </summary>
        private void SetAxisLabelAndTitlePosition()
        {
            Axes axes = null;
            Axis axisCategory = null;
            Axis axisValues = null;
            ChartArea chartArea = null;
            try
            {
                chartArea = pptCht.ChartArea;
                axes = pptCht.Axes();
                axisCategory = axes.Item(XlAxisType.xlCategory); //xlCategory
                axisValues = axes.Item(XlAxisType.xlValue);      //xlValue

                #region compute positions and tick labels sizes
                var legendPos = GetLegendPosition();
                RectangleF legendRect = GetLegendRect();
                // With a legend on the left, items anchored to the chart area's left edge are
                // shifted right by the legend width plus a gap.
                bool leftLegend = legendPos == LegendPosition.Left || legendPos == LegendPosition.LeftTop || legendPos == LegendPosition.LeftBottom;
                // mshtZoom works as the points-per-unit scale that turns a data value into an
                // offset from axesTickLabelPos.
                float mshtZoom = GetMsht();

                Microsoft.Office.Interop.PowerPoint.PlotArea objPlotArea = pptCht.PlotArea;
                RectangleF rectPlotArea = new RectangleF((float)objPlotArea.Left, (float)objPlotArea.Top, (float)objPlotArea.Width, (float)objPlotArea.Height);
                float axesLeft = (float)objPlotArea.InsideLeft;
                float axesWidth = (float)objPlotArea.InsideWidth;
                float axesTop = (float)objPlotArea.InsideTop;
                float axesHeight = (float)objPlotArea.InsideHeight;
                int zoom = WaterfallHelpers.Zoom(4);
                // The plot area's inside bounds are copied into locals first, so the COM object
                // can be released at once.
                Marshal.ReleaseComObject(objPlotArea);
                float axesTickLabelPos = GetAxisTop();
                int zoomx2 = WaterfallHelpers.Zoom(4);

                float categoryAxisTickLabelsSize = IsTickLabels(AxisType.Category) ? GetCategoryTickLabelsSize() : 0;
                float valuesTickLabelsFontSize = 0;
                if (IsTickLabels(AxisType.Values))
                {
                    TickLabels objAxisLabels = axisValues.TickLabels;
                    ChartFont objAxesTextFont = objAxisLabels.Font;
                    valuesTickLabelsFontSize = (float)objAxesTextFont.Size;
                    Marshal.ReleaseComObject(objAxesTextFont);
                    Marshal.ReleaseComObject(objAxisLabels);
                }
                
                int pad = WaterfallHelpers.Zoom(8);

                // positions[c-1] holds the centre of column c along the category direction, taken
                // from the rectangle of point index 1 in ptPropertys. Columns that are missing
                // there stay at 0 and are filled in below.
                float[] positions = new float[numCols];
                float colWidth = chartType == ChartType.Column ? axesWidth / numCols : axesHeight / numCols;
                foreach (int col in ptPropertys.Keys)
                {
                    RectangleF rectPoint = ptPropertys[col][1].Rect;
                    float newPos = chartType == ChartType.Column ? rectPoint.Left + rectPoint.Width / 2 : rectPoint.Top + rectPoint.Height / 2;
                    positions[col - 1] = (float)(newPos);
                }
                for (int c = 0; c < numCols; ++c)
                {
                    if (positions[c] == 0)
                    {
                        // Fallback with even spacing. Column example: axesLeft 50, axesWidth 400
                        // and 4 columns give colWidth 100, so c=1 gives 50+100+50+zoom. In Bar
                        // charts the count starts at the bottom, so column 1 is the lowest.
                        positions[c] = chartType == ChartType.Column ? axesLeft + colWidth * c + colWidth / 2 + zoom : axesTop + axesHeight - colWidth * c - colWidth / 2 + zoom;
                    }
                }
                float axisCategoryTitleSize = 0;
                if (axisCategory.HasTitle)
                {
                    var axisTitle = axisCategory.AxisTitle;
                    axisCategoryTitleSize = chartType == ChartType.Column ? (float)axisTitle.Height : (float)axisTitle.Width;
                    Marshal.ReleaseComObject(axisTitle);
                }
                if (axisValues.HasTitle)
                {
                    var axisTitle = axisValues.AxisTitle;
                    float axisValuesTitleSize = chartType == ChartType.Column ? (float)axisTitle.Width : (float)axisTitle.Height;
                    Marshal.ReleaseComObject(axisTitle);
                }
                #endregion

                var shapes = pptCht.Shapes;
                // Shapes is 1-based. The number after each name prefix is read as a 1-based column
                // or value index; a suffix that is not an integer throws, and the outer catch then
                // stops the layout.
                for (int i = shapes.Count; i > 0; --i)
                {
                    var shape = shapes[i];
                    if (shape.Name.StartsWith("rendavo_wf_lbl_header_"))
                    {
                        int col = int.Parse(shape.Name.Substring("rendavo_wf_lbl_header_".Length));
                        if (chartType == ChartType.Column)
                        {
                            
                            // Column charts: each header sits pad below the top of the category
                            // axis, centred on its column.
                            shape.SetTop((float)(axisCategory.Top + pad));
                            shape.SetLeft(positions[col-1] - shape.Width / 2);
                        }
                        else
                        {
                            // Bar charts: headers are right-aligned so they end at the chart's
                            // left edge plus the title size, the widest header and pad. They are
                            // centred vertically on their bar.
                            shape.SetLeft((float)chartArea.Left + axisCategoryTitleSize + categoryAxisTickLabelsSize - shape.Width + pad);
                            if (leftLegend) shape.SetLeft(shape.Left + (legendRect.Width+zoomx2));
                            shape.SetTop(positions[col - 1] - shape.Height / 2);
                        }
                    }
                    else if (shape.Name.StartsWith("rendavo_wf_lbl_axisvalue_"))
                    {
                        int pt = int.Parse(shape.Name.Substring("rendavo_wf_lbl_axisvalue_".Length));
                        if (chartType == ChartType.Column)
                        {
                            // The value label is centred on axesTickLabelPos minus mshtZoom*value.
                            // Example: position 300, scale 2 and value 50 put its centre at 200. A
                            // shared fixed width keeps every label right-aligned pad left of the
                            // value axis.
                            shape.SetTop(axesTickLabelPos - mshtZoom * (float)values[pt] - shape.Height / 2);
                            shape.SetWidth(valuesAxisTickLabelsSize);
                            shape.SetLeft((float)axisValues.Left - shape.Width - pad);
                        }
                        else
                        {
                            // Bar charts: labels sit 1.5*pad below the top of the value axis,
                            // using integer arithmetic (a pad of 7 gives 10). They are centred at
                            // axesTickLabelPos plus the scaled value.
                            shape.SetTop((float)(axisValues.Top + pad * 3 / 2));
                            shape.SetLeft(axesTickLabelPos + mshtZoom * (float)values[pt] - shape.Width / 2);
                        }
                    }
                    // Each shape from the indexer is released inside the loop, so no reference
                    // builds up across iterations.
                    Marshal.ReleaseComObject(shape);
                }
                Marshal.ReleaseComObject(shapes);

                #region AxisTitle
                
                // The stored title position is first passed through ReverseAxisTitlePosition. The
                // flag is true when the axis is horizontal and false when it is vertical. Values
                // that match none of the branches leave that coordinate unchanged.
                if (axisCategory.HasTitle)
                {
                    var _axisTitle = axisCategory.AxisTitle;
                    var axisCategoryPositionAttr = GetAxisTitlePosition(AxisType.Category);
                    if (chartType == ChartType.Column)
                    {
                        axisCategoryPositionAttr = ReverseAxisTitlePosition(AxisType.Category, axisCategoryPositionAttr, true);
                        _axisTitle.Top = axisCategory.Top + categoryAxisTickLabelsSize + pad;
                        // pad/2 is integer division; for example, a pad of 8 adds 4 more when
                        // header labels are present.
                        if (categoryAxisTickLabelsSize > 0) _axisTitle.Top += pad / 2;
                        if (axisCategoryPositionAttr == AxisTitlePosition.Bottom) _axisTitle.Left = axisCategory.Left + axisCategory.Width / 2 - _axisTitle.Width / 2;
                        else if (axisCategoryPositionAttr == AxisTitlePosition.BottomLeft) _axisTitle.Left = axisCategory.Left;
                        else if (axisCategoryPositionAttr == AxisTitlePosition.BottomRight) _axisTitle.Left = axisCategory.Left + axisCategory.Width - _axisTitle.Width;
                    }
                    else
                    {
                        // In Bar charts the category axis is vertical. Its title goes at the chart
                        // area's left edge, past any left legend, and is aligned against the
                        // axis's vertical extent.
                        axisCategoryPositionAttr = ReverseAxisTitlePosition(AxisType.Category, axisCategoryPositionAttr, false);
                        _axisTitle.Left = (float)chartArea.Left;
                        if (leftLegend) _axisTitle.Left += legendRect.Width + zoomx2;
                        if (axisCategoryPositionAttr == AxisTitlePosition.Left) _axisTitle.Top = axisCategory.Top + axisCategory.Height / 2 - _axisTitle.Height / 2;
                        else if (axisCategoryPositionAttr == AxisTitlePosition.LeftTop) _axisTitle.Top = axisCategory.Top;
                        else if (axisCategoryPositionAttr == AxisTitlePosition.LeftBottom) _axisTitle.Top = axisCategory.Top + axisCategory.Height - _axisTitle.Height;
                    }
                    Marshal.ReleaseComObject(_axisTitle);
                }

                // The value axis title mirrors the category title: on the left in Column charts
                // and below the axis in Bar charts.
                if (axisValues.HasTitle)
                {
                    var _axisTitle = axisValues.AxisTitle;
                    var axisValuesPositionAttr = GetAxisTitlePosition(AxisType.Values);
                    if (chartType == ChartType.Column)
                    {
                        axisValuesPositionAttr = ReverseAxisTitlePosition(AxisType.Values, axisValuesPositionAttr, false);
                        _axisTitle.Left = chartArea.Left;
                        if (leftLegend) _axisTitle.Left += legendRect.Width + zoomx2;
                        if (axisValuesPositionAttr == AxisTitlePosition.Left) _axisTitle.Top = axisValues.Top + axisValues.Height / 2 - _axisTitle.Height / 2;
                        else if (axisValuesPositionAttr == AxisTitlePosition.LeftTop) _axisTitle.Top = axisValues.Top;
                        else if (axisValuesPositionAttr == AxisTitlePosition.LeftBottom) _axisTitle.Top = axisValues.Top + axisValues.Height - _axisTitle.Height;
                    }
                    else
                    {
                        axisValuesPositionAttr = ReverseAxisTitlePosition(AxisType.Values, axisValuesPositionAttr, true);
                        // The font size in points stands in for the height of the tick-label row,
                        // as in GetAxesRand.
                        _axisTitle.Top = axisValues.Top + valuesTickLabelsFontSize + pad;
                        if (valuesTickLabelsFontSize > 0) _axisTitle.Top += pad / 2;
                        if (axisValuesPositionAttr == AxisTitlePosition.Bottom) _axisTitle.Left = axisValues.Left + axisValues.Width / 2 - _axisTitle.Width / 2;
                        else if (axisValuesPositionAttr == AxisTitlePosition.BottomLeft) _axisTitle.Left = axisValues.Left;
                        else if (axisValuesPositionAttr == AxisTitlePosition.BottomRight) _axisTitle.Left = axisValues.Left + axisValues.Width - _axisTitle.Width;
                    }
                    Marshal.ReleaseComObject(_axisTitle);
                }
                #endregion
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
            finally
            {
                if (chartArea != null) Marshal.ReleaseComObject(chartArea);
                if (axisValues != null) Marshal.ReleaseComObject(axisValues);
                if (axisCategory != null) Marshal.ReleaseComObject(axisCategory);
                if (axes != null) Marshal.ReleaseComObject(axes);
            }
        }

        /// <summary>
        /// Returns the largest header height (Column) or width (Bar) over columns 1..numCols.
        /// Missing headers are skipped, and the result is 0 when none exist. Example: heights 12,
        /// 18 and 15 give 18.
        /// </summary>
        private float GetCategoryTickLabelsSize()
        {
            float ret = 0;
            for (int c = 1; c <= numCols; ++c)
            {
                var headerShape = GetShape($"rendavo_wf_lbl_header_{c}", false);
                if (headerShape != null)
                {
                    var cur = chartType == ChartType.Column ? headerShape.Height : headerShape.Width;
                    if (ret < cur) ret = cur;
                    Marshal.ReleaseComObject(headerShape);
                }
            }
            return ret;
        }

        /// <summary>
        /// j is the 1-based column. If a total label shape for j already exists, the method returns
        /// without updating it.
        /// </summary>
        public void AddTotalLabel(int j)
        {
            var shape = GetShape($"rendavo_wf_lbl_total_{j}", false);
            if (shape != null)
            {
                Marshal.ReleaseComObject(shape);
                return;
            }

            XmlElement xWaterfall = (XmlElement)XmlDocument.SelectSingleNode("/rendavo/waterfall");
            XmlElement xColumns = (XmlElement)xWaterfall.SelectSingleNode("columns");
            // With these attributes removed, CreateTotalLabel reads an empty string, which
            // defaults to visible.
            if (xColumns.HasAttribute("totalLabelsVisible")) xColumns.RemoveAttribute("totalLabelsVisible");
            int magnitude = xWaterfall.GetAttribute("magnitude").ParseInt(0);
            var xColumns2 = xWaterfall.SelectNodes("columns/column");
            XmlElement xColumn = null;
            if (xColumns2 != null)
            {
                // numCols is reset from the XML. An out-of-range j makes the indexer yield null,
                // so the method returns below.
                numCols = xColumns2.Count;
                if (numCols > 0)
                {
                    xColumn = xColumns2[j-1] as XmlElement;
                    if (xColumn != null && xColumn.HasAttribute("totalLabelVisible")) xColumn.RemoveAttribute("totalLabelVisible");
                }
            }
            if (xColumn == null) return;

            string decimalSeparator = GetDecimalSeparator();
            string decimalAbsolute = GetDecimalAbsolute();

            SeriesCollection scs = pptCht.SeriesCollection();
            var ptsLinkedToColumn = links[j];
            int ptIndex = 0;
            // When total[j-1] is -1, both the sign and the displayed value come from sumtotal;
            // otherwise they come from currents.
            bool isPositive = total[j - 1] == -1 ? sumtotal[j - 1] >= 0 : currents[j - 1] >= 0;
            // This picks which linked series holds the stack end. A positive column uses the first
            // series, or the second when invisible is negative. A negative column uses the last
            // series, or the one before it when invisible is positive. Example: 3 linked series, a
            // negative column and invisible 5 give index 1.
            if (isPositive)
            {
                ptIndex = 0;
                //if invisible[j] < 0 -> 1
                //if invisible[j] >=0 -> 0 
                if (invisible[j - 1] < 0) ptIndex = 1;
            }
            else
            {
                ptIndex = ptsLinkedToColumn.Count - 1;
                //if invisible[j] <= 0 -> ptIndex-1
                //if invisible[j] > 0 -> ptIndex 
                if (invisible[j - 1] > 0) ptIndex = ptsLinkedToColumn.Count - 2;
            }
            // Any total value other than -1 forces the first linked series, overriding the choice
            // above.
            if (total[j - 1] != -1) ptIndex = 0;
            Series sc = scs.Item(ptsLinkedToColumn[ptIndex]);
            Points pts = sc.Points();
            Point pt = pts.Item(j);
            // The label anchor is the outer end of the bar. For positive values that is the top
            // (Column) or the right edge (Bar). For negative values it is the bottom or the left
            // edge.
            double posLabel = isPositive ? pt.Top : pt.Top + pt.Height;
            if (chartType == ChartType.Bar) posLabel = isPositive ? pt.Left + pt.Width : pt.Left;
            double value = total[j - 1] == -1 ? sumtotal[j - 1] : currents[j - 1];
            // No label shape is created when the value prints as the no-value marker.
            if (value.ToString() != WaterfallHelpers.NoValueString())
            {
                string text = GeScaleText(value, magnitude, decimalAbsolute, decimalSeparator);
                text = "<block>" + text + "</block>";
                text = WaterfallHelpers.FormatText(text, Layout.xTotalLabelsFont);
                float fs = Layout.xTotalLabelsFont != null ? Layout.xTotalLabelsFont.GetAttribute("size").ParseFloat(10) : 10;
                CreateTotalLabel(pt, xColumn, text, fs, posLabel, isPositive ? 1 : -1, j);
            }
            Marshal.ReleaseComObject(pt);
            Marshal.ReleaseComObject(pts);
            Marshal.ReleaseComObject(sc);
            Marshal.ReleaseComObject(scs);
        }

        /// <summary>
        /// For every point of every series, turns data labels on and then deletes them. A point
        /// that fails is logged and the loop moves to the next point. A failure while fetching a
        /// series or its points skips only that series.
        /// </summary>
        private void DeleteDataLabels(SeriesCollection sc)
        {
            for (int i = 1; i <= sc.Count; ++i)
            {
                Series s = null;
                Points pts = null;
                try
                {
                    s = sc.Item(i);
                    pts = s.Points();
                    for (int j = 1; j <= pts.Count; ++j)
                    {
                        Point pt = null;
                        DataLabel dl = null;
                        try
                        {
                            pt = pts.Item(j);
                            pt.ApplyDataLabels();
                            dl = pt.DataLabel;
                            if (dl != null) dl.Delete();
                        }
                        catch (Exception ex)
                        {
                            UiHelpers.LogError(ex);
                        }
                        finally
                        {
                            if (dl != null) Marshal.ReleaseComObject(dl);
                            if (pt != null) Marshal.ReleaseComObject(pt);
                        }
                    }
                }
                catch (Exception ex)
                {
                    UiHelpers.LogError(ex);
                }
                finally
                {
                    if (pts != null) Marshal.ReleaseComObject(pts);
                    if (s != null) Marshal.ReleaseComObject(s);
                }
            }
        }

        /// <summary>
        /// y is the anchor along the value direction, and posLabel is the sign (+1 or -1) from
        /// AddTotalLabel. x is the centre of the point across the category direction. The method
        /// returns early when totalLabelsVisible parses as false.
        /// </summary>
        private void CreateTotalLabel(Point pt, XmlElement xColumn, string text, float fontSize, double y, int posLabel, int col)
        {
            var xWaterfall = (XmlElement)XmlDocument.SelectSingleNode("/rendavo/waterfall");
            XmlElement xCol = (XmlElement)xWaterfall.SelectSingleNode("columns");
            string totalLabelsVisible = xCol.GetAttribute("totalLabelsVisible");
            bool totalVisible = totalLabelsVisible.ParseBool(true);
            if (!totalVisible) return;
            double x = pt.Left + pt.Width / 2;
            if (chartType == ChartType.Bar) x = pt.Top + pt.Height / 2;
            Shape shLabel = null;
            TextFrame2 textFrame = null;
            Microsoft.Office.Core.TextRange2 textRange = null;
            Microsoft.Office.Core.Font2 objTextFont = null;
            try
            {
                shLabel = GetShape($"rendavo_wf_lbl_total_{col}", false);
                bool isNew = false;
                if (shLabel == null)
                {
                    // A new label starts off-slide and small, then gets its column name so that
                    // GetShape and AddTotalLabel find it later.
                    shLabel = pptCht.Shapes.AddShape(Microsoft.Office.Core.MsoAutoShapeType.msoShapeRectangle, -10, -10, 10, 10);
                    shLabel.Name = $"rendavo_wf_lbl_total_{col}";
                    isNew = true;
                }
                // Font, colour and alignment are reapplied only for a new shape or after a layout
                // change or reset; otherwise the existing formatting is left as it is.
                if (isNew || changedLayout || resetLayout)
                {
                    string color = "", fontName = "";
                    if (Layout.xTotalLabelsFont != null)
                    {
                        if (Layout.xTotalLabelsFont.HasAttribute("name")) fontName = Layout.xTotalLabelsFont.GetAttribute("name");
                        if (Layout.xTotalLabelsFont.HasAttribute("color")) color = Layout.xTotalLabelsFont.GetAttribute("color");
                        // The layout's size overrides the fontSize argument, with 10 as the
                        // default.
                        fontSize = Layout.xTotalLabelsFont.GetAttribute("size").ParseFloat(10);
                    }
                    FormatLabel(shLabel, fontSize, fontName, color, null, Microsoft.Office.Core.MsoParagraphAlignment.msoAlignCenter, 0.2f);
                    if (resetLayout)
                    {
                        var tp = GetTextProprty(Layout.xTotalLabelsFont);
                        if (tp != null) text = FormatText(text, tp);
                    }
                }
                textFrame = shLabel.TextFrame2;
                textRange = textFrame.TextRange;
                objTextFont = textRange.Font;
                // The size is written only when it differs from the current one.
                if (objTextFont.Size != fontSize)
                    objTextFont.Size = fontSize;

                // The old text is cleared, the formatted text and its size are stored on the
                // column's XML, and then the HTML is pasted into the emptied range.
                textRange.Delete();
                xColumn.SetAttribute("totalLabel", text);
                xColumn.SetAttribute("totalLabelFontSize", fontSize.ToString());
                HtmlHelpers.PasteHtmlToShape(text, textRange);

                if (chartType == ChartType.Column)
                {
                    // Column charts: the label is centred on x and ends 2 pt above y for positive
                    // values, or starts 2 pt below y for negative ones. Example: y 100 and height
                    // 14 give a top of 84.
                    shLabel.SetLeft((float)x - (float)(shLabel.Width / 2));
                    shLabel.SetTop(posLabel > 0 ?
                        (float)y - (float)shLabel.Height - 2 :
                        (float)y + 2);
                }
                else
                {
                    // Bar charts: a negative label ends 2 pt left of y; otherwise it starts 2 pt
                    // right of y.
                    shLabel.SetTop((float)x - (float)(shLabel.Height / 2));
                    shLabel.SetLeft(posLabel < 0 ?
                        (float)y - (float)shLabel.Width - 2 :
                        (float)y + 2);
                }
                // Bringing the label to the front keeps the series shapes from covering it.
                shLabel.ZOrder(Microsoft.Office.Core.MsoZOrderCmd.msoBringToFront);
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
            finally
            {
                if (objTextFont != null) Marshal.ReleaseComObject(objTextFont);
                if (textRange != null) Marshal.ReleaseComObject(textRange);
                if (textFrame != null) Marshal.ReleaseComObject(textFrame);
                if (shLabel != null) Marshal.ReleaseComObject(shLabel);
            }
            // The overlay is refreshed even after a logged error, but not after the early return
            // for hidden labels.
            if (WaterfallWizard.Overlay != null) WaterfallWizard.Overlay.OverlayRefresh();
        }
    }
}
