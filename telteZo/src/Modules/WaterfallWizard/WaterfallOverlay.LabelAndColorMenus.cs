/*
 * Handles the waterfall overlay's context-menu actions: toggling gridlines, adding and deleting
 * data labels and total labels, clearing axis labels, switching between stacked column and stacked
 * bar charts, and building the color, layout and axis dropdowns. Most actions follow one order:
 * change the "/rendavo/waterfall" XML of Waterfall, call Waterfall.Save, then update the
 * PowerPoint chart through COM or through Waterfall.UpdateWaterfall or AutoLabelsPositioning, and
 * finally redraw the overlay. The selection fields (selectedPoints, selectedTotalLabels,
 * selectedLabel, selectedHeaders) are read by the actions and usually reset to empty or null
 * afterwards. COM objects taken from the chart are released in finally blocks, children before
 * parents.
 */
#region using

using DevExpress.Utils;
using telteZo.Helpers;
using telteZo.Resources;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Web;
using System.Windows.Forms;
using System.Xml;
using Application = Microsoft.Office.Interop.PowerPoint.Application;
using Chart = Microsoft.Office.Interop.PowerPoint.Chart;
using ContextMenu = System.Windows.Forms.ContextMenu;
using DataTable = System.Data.DataTable;
using Point = System.Drawing.Point;
using MsoTriState = Microsoft.Office.Core.MsoTriState;
using XlChartType = Microsoft.Office.Core.XlChartType;


#endregion using

#region Ignore Resharper

// ReSharper disable EmptyGeneralCatchClause
// ReSharper disable InconsistentNaming
// ReSharper disable ConvertPropertyToExpressionBody
// ReSharper disable MemberCanBePrivate.Local
// ReSharper disable FieldCanBeMadeReadOnly.Local

#endregion Ignore Resharper

namespace telteZo.Modules.WaterfallWizard
{
    using Presentation = Microsoft.Office.Interop.PowerPoint.Presentation;
    public partial class WaterfallOverlay : Form
    {
        /// <summary>
        /// Toggles the major or minor gridlines of one axis, chosen by the clicked item's Tag. The
        /// XML attribute is flipped and saved first. The chart line is then shown or hidden from
        /// the value read back after the save.
        /// </summary>
        private void Gridlines_Click(object sender, EventArgs e)
        {
            string gridlinesVal = (string)(sender as ToolStripMenuItem).Tag; // Major or Minor
            // posInCategoryAxis selects the horizontal attribute pair when true and the vertical
            // pair when false.
            string gridlinesAttributeName = posInCategoryAxis ? "gridlinesHorizontalMayor" : "gridlinesVerticalMayor";
            string gridlinesMinorAttributeName = posInCategoryAxis ? "gridlinesHorizontalMinor" : "gridlinesVerticalMinor";
            XmlElement xWaterfall = (XmlElement)Waterfall.XmlDocument.SelectSingleNode("/rendavo/waterfall");
            // Both states are read before any change so each can be flipped. Zero, a missing or
            // an unparsable value means hidden; any other value counts as shown.
            Gridlines previousGridlinesStatus = (Gridlines)FileHelpers.ParseInt(xWaterfall.GetAttribute(gridlinesAttributeName), 0);
            Gridlines previousGridlinesMinorStatus = (Gridlines)FileHelpers.ParseInt(xWaterfall.GetAttribute(gridlinesMinorAttributeName), 0);
            // A Tag other than "Major" or "Minor" leaves both attributes unchanged, but Save and
            // the chart step below still run.
            if (gridlinesVal == "Major")
            {
                // This is a toggle: hidden becomes "1", and every other value becomes "0".
                xWaterfall.SetAttribute(gridlinesAttributeName, previousGridlinesStatus == 0 ? "1" : "0");
            }
            else if (gridlinesVal == "Minor")
            {
                xWaterfall.SetAttribute(gridlinesMinorAttributeName, previousGridlinesMinorStatus == 0 ? "1" : "0");
            }

            Waterfall.Save();
            // The states are read again after the save, so the chart follows the stored value
            // rather than the one computed above.
            Gridlines currentGridlinesStatus = (Gridlines)FileHelpers.ParseInt(xWaterfall.GetAttribute(gridlinesAttributeName), 0);
            Gridlines currentGridlinesMinorStatus = (Gridlines)FileHelpers.ParseInt(xWaterfall.GetAttribute(gridlinesMinorAttributeName), 0);

            
            Axes powerPointAxes = null;
            Axis categoryAxis = null;
            Microsoft.Office.Interop.PowerPoint.Gridlines majorGridlines = null;
            Microsoft.Office.Interop.PowerPoint.ChartFormat format = null;
            Microsoft.Office.Interop.PowerPoint.LineFormat line = null;

            XmlElement xmlGridlines = null;

            // The chart is changed only when the axis already has gridlines of that kind;
            // otherwise only the XML toggle takes effect. Exceptions are swallowed, and the saved
            // XML change stays in place.
            try
            {
                
                powerPointAxes = Waterfall.pptCht.Axes(Type.Missing, XlAxisGroup.xlPrimary);
                // Despite its name, categoryAxis holds the value axis when posInCategoryAxis is
                // false.
                categoryAxis = posInCategoryAxis ? powerPointAxes.Item(XlAxisType.xlCategory, XlAxisGroup.xlPrimary) : powerPointAxes.Item(XlAxisType.xlValue, XlAxisGroup.xlPrimary);

                if (gridlinesVal == "Major")
                {
                    if (categoryAxis.HasMajorGridlines && categoryAxis.MajorGridlines != null)
                    {
                        majorGridlines = categoryAxis.MajorGridlines;
                        format = majorGridlines.Format;
                        line = format.Line;
                        if (currentGridlinesStatus == 0) // Hide
                        {
                            line.Visible = MsoTriState.msoFalse;
                        }
                        else // Show
                        {
                            line.Visible = MsoTriState.msoTrue;
                            // When the line is shown, any stored gridline formatting is applied
                            // again; with no such XML, only visibility is set.
                            xmlGridlines = Waterfall.GetGridlinesXml(posInCategoryAxis ? AxisType.Category : AxisType.Values, telteZo.Modules.WaterfallWizard.Gridlines.Major);
                            if (xmlGridlines != null)
                            {
                                FormatHelpers.FormatLineVisible(line, xmlGridlines);
                                // The line is released and nulled here so that the finally block
                                // does not release it a second time.
                                Marshal.ReleaseComObject(line);
                                line = null;
                            }
                        }
                    }
                }
                if (gridlinesVal == "Minor")
                {
                    if (categoryAxis.HasMinorGridlines && categoryAxis.MinorGridlines != null)
                    {
                        // The minor gridlines object is kept in majorGridlines so that the same
                        // finally block releases it.
                        majorGridlines = categoryAxis.MinorGridlines;
                        format = majorGridlines.Format;
                        line = format.Line;
                        if (currentGridlinesMinorStatus == 0) // Hide Minor
                        {
                            line.Visible = MsoTriState.msoFalse;
                        }
                        else // Show Minor
                        {
                            line.Visible = MsoTriState.msoTrue;
                            xmlGridlines = Waterfall.GetGridlinesXml(posInCategoryAxis ? AxisType.Category : AxisType.Values, telteZo.Modules.WaterfallWizard.Gridlines.Minor);
                            if (xmlGridlines != null)
                            {
                                FormatHelpers.FormatLineVisible(line, xmlGridlines);
                                Marshal.ReleaseComObject(line);
                                line = null;
                            }
                        }
                    }
                }
            }
            catch { }
            finally
            {
                // Release runs from the innermost object outward, line first and axes collection
                // last.
                if (line != null) Marshal.ReleaseComObject(line);
                if (format != null) Marshal.ReleaseComObject(format);
                if (majorGridlines != null) Marshal.ReleaseComObject(majorGridlines);
                if (categoryAxis != null) Marshal.ReleaseComObject(categoryAxis);
                if (powerPointAxes != null) Marshal.ReleaseComObject(powerPointAxes);
            }
        }

       
        /// <summary>
        /// Removes the label of each selected point, saves, reruns automatic label positioning,
        /// clears the selection and redraws. An empty selection returns before any save.
        /// </summary>
        private void DeleteLabels()
        {
            if (selectedPoints.Count == 0) return;
            foreach (Point currentSelectedPoint in selectedPoints)
            {
                Waterfall.DeleteLabel(currentSelectedPoint);
            }

            Waterfall.Save();
            Waterfall.AutoLabelsPositioning();
            // A fresh empty list leaves the overlay nothing to highlight on its next paint.
            selectedPoints = new List<Point>();
            overlay.Refresh();
        }
        private void AddLabels_Click()
        {
            AddLabels(false);
        }
        private void AddAllLabels_Click()
        {
            AddLabels(true);
        }
        /// <summary>
        /// Adds a label for each selected point, or for every valid chart point when all is true.
        /// chartLabelsVisible is set in memory before the empty-selection check, and only a Save
        /// writes it to storage.
        /// </summary>
        private void AddLabels(Boolean all = false)
        {
            XmlElement xData = (XmlElement)((XmlElement)Waterfall.XmlDocument.SelectSingleNode("/rendavo/waterfall")).SelectSingleNode("data");
            xData.SetAttribute("chartLabelsVisible", "1");

            if (all)
            {
                // With all set, the current selection is replaced, not merged, by every valid
                // chart point.
                selectedPoints = Waterfall.GetAllValidChartPoints();
            }

            if (selectedPoints.Count == 0) return;
            foreach (Point currentSelectedPoint in selectedPoints)
            {
                Waterfall.AddLabel(currentSelectedPoint);
            }

            Waterfall.Save();
            Waterfall.AutoLabelsPositioning();
            selectedPoints = new List<Point>();
            // Unlike DeleteLabels, this path also closes the context menu.
            contextMenu.Close();
            overlay.Refresh();
        }
        /// <summary>
        /// Opens the text dialog for a total label next to the label shape. On OK it stores the
        /// text and font size on the matching column element.
        /// </summary>
        private void TotalLabelsEditMenu_Click(object sender, EventArgs e)
        {
            // Only total labels are handled here. Their name ends in a 1-based column number, so
            // "rendavo_wf_lbl_total_3" refers to column 3.
            if (selectedLabel == null || !selectedLabel.Name.StartsWith("rendavo_wf_lbl_total_")) return;
            // This parse runs before the try block, so a suffix that is not a number is not
            // handled by the catch below.
            int totalSeriesIndex = int.Parse(selectedLabel.Name.Substring("rendavo_wf_lbl_total_".Length));
            try
            {
                // The keyboard hook is removed while the modal dialog is open. It is restored in
                // the finally block whatever the outcome.
                UnhookKeyboard();
                XmlElement xWaterfall = (XmlElement)Waterfall.XmlDocument.SelectSingleNode("/rendavo/waterfall");
                // The magnitude, decimal separator and absolute-decimal setting are passed so the
                // dialog can format the value; a missing magnitude goes through
                // FileHelpers.ParseInt.
                int currentMagnitude = FileHelpers.ParseInt(xWaterfall.GetAttribute("magnitude"));
                string currentDecimalSeparator = Waterfall.GetDecimalSeparator();
                string currentDecimalAbsolute = Waterfall.GetDecimalAbsolute();
                textForm = new WaterfallSetTextForm(GetTotalLabelTextProperty(totalSeriesIndex), 
                                                        LabelType.ChartTotal, 
                                                        currentDecimalSeparator, 
                                                        currentMagnitude, 
                                                        currentDecimalAbsolute,
                                                        "");
                // The dialog location is computed from the label's rectangle and then moved 3
                // pixels lower.
                Point p = WaterfallHelpers.GetDialogLocation(new RectangleF(selectedLabel.Left, selectedLabel.Top, selectedLabel.Width, selectedLabel.Height), textForm);
                PowerPointHelpers.GlueFormToPosition(textForm, new Point(p.X, p.Y + 3));
                if (textForm.ShowDialog(PowerPointHelpers.IWin32Window()) == DialogResult.OK)
                {
                    try
                    {
                        // The 1-based suffix maps to the 0-based node list, so label suffix 3
                        // edits the third column element, at index 2.
                        XmlElement xColumn = xWaterfall.SelectNodes("columns/column")[totalSeriesIndex - 1] as XmlElement;

                        xColumn.SetAttribute("totalLabel", textForm.TextRes);
                        xColumn.SetAttribute("totalLabelFontSize", textForm.FontRes.ToString());
                        // Clearing the total-label selection removes its highlight on the refresh
                        // that follows.
                        selectedTotalLabels = new List<Int32>();

                        overlay.Refresh();
                    }
                    catch(Exception exc1)
                    {
                        UiHelpers.LogError(exc1);
                    }


                    // Save runs after OK even if updating the column threw, in which case the
                    // error has already been logged.
                    Waterfall.Save();

                }
            }
            catch (Exception exc)
            {
                UiHelpers.LogError(exc);
            }
            finally
            {
                HookKeyboard();
                if (textForm != null)
                {
                    textForm.Dispose();
                    textForm = null;
                }

                // selectedLabel is a COM shape. It is released and nulled on every path, so later
                // handlers see null, and the waterfall is then regenerated whether the dialog was
                // confirmed or cancelled.
                if (selectedLabel != null)
                {
                
                    Marshal.ReleaseComObject(selectedLabel);
                    selectedLabel = null;
                }
            }


            // Update Waterfall
            Waterfall.UpdateWaterfall();

        }
        /// <summary>
        /// Explicitly selected total labels take priority. Otherwise the Y of each selected point
        /// is used as the column index, so point (2, 4) deletes the total label of column 4. No
        /// Save is called here before the waterfall is regenerated.
        /// </summary>
        private void DeleteTotalLabels()
        {
            if (selectedTotalLabels.Count > 0)
            {
                foreach(Int32 columnIndex in selectedTotalLabels)
                {
                    Waterfall.DeleteTotalLabel(columnIndex, true);
                }
                
            }
            else
            {
                foreach (Point point in selectedPoints)
                {
                    Waterfall.DeleteTotalLabel(point.Y, true);
                }
            }

            selectedTotalLabels = new List<int>();
            Waterfall.UpdateWaterfall();
            overlay.Refresh();
        }
        /// <summary>
        /// Adds a total label to every column from 1 to numCols. With numCols at 0, none is added,
        /// but Save and the update still run.
        /// </summary>
        private void TotalLabelsAdd_Click()
        {
            for (int nCol = 1; nCol <= Waterfall.numCols; nCol++)
            {
                Waterfall.AddTotalLabel(nCol);
            }
            
            Waterfall.Save();
            Waterfall.UpdateWaterfall();
            contextMenu.Close();
        }

        /// <summary>
        /// Clears the label of each selected header column, or of every column when selectedHeaders
        /// is empty. When Excel is visible, the matching sheet cell is also emptied.
        /// </summary>
        private void DeleteAxisLabels()
        {
            if (selectedLabel == null) return;

            ChartData chartData = null;
            Microsoft.Office.Interop.Excel._Workbook workBook = null;
            Microsoft.Office.Interop.Excel.Application excelApp = null;
            Microsoft.Office.Interop.Excel.Sheets workSheets = null;
            Boolean visible = false;

            try
            {
                // Get Chart sheet
                chartData = Waterfall.pptCht.ChartData;

                workBook = chartData.Workbook;

                excelApp = workBook.Application;

                // Excel's visibility is read once. It decides whether cells are written and
                // whether the workbook is closed at the end. worksheetChange stays true during the
                // writes and is cleared in the finally block.
                visible = excelApp.Visible;

                if (visible)
                {
                    WaterfallWizard.worksheetChange = true;
                }

                workSheets = workBook.Worksheets;

                XmlNodeList xColumns = ((XmlElement)Waterfall.XmlDocument.SelectSingleNode("/rendavo/waterfall")).SelectNodes("columns/column");
                if (xColumns != null)
                {
                    int columnsCount = xColumns.Count;
                    if (columnsCount > 0)
                    {
                        for (int columnIndex = 1; columnIndex <= columnsCount; columnIndex++)
                        {
                            // With selectedHeaders {2} and four columns, only column 2 is cleared.
                            if (selectedHeaders.Count == 0 || selectedHeaders.Contains(columnIndex))
                            {
                                // Save runs once for each cleared column, inside the loop.
                                XmlElement xColumn = xColumns[columnIndex - 1] as XmlElement;
                                // Write modifications to .xml
                                xColumn.SetAttribute("label", "");

                                // Save modifications to .xml
                                Waterfall.Save();

                                // Write modifications into spreadsheet
                                if (visible)
                                {
                                    // The cell is in row 1, one column to the right of the column
                                    // index, so column 2 clears sheet column 3.
                                    WriteInExcel(workSheets, "", 1, columnIndex + 1);
                                }

                            }
                        }

                    }
                }
            }
            catch { }
            finally
            {
                if(workSheets != null) Marshal.ReleaseComObject(workSheets);
                if(excelApp != null) Marshal.ReleaseComObject(excelApp);
                // The workbook is closed only when Excel was hidden at the start; a visible
                // workbook is left open.
                if (workBook != null)
                {
                    if (!visible)
                    {
                        workBook.Close(Type.Missing, Type.Missing, Type.Missing);
                    }
                    Marshal.ReleaseComObject(workBook);
                }
                if(chartData != null) Marshal.ReleaseComObject(chartData);

                // The flag is reset on every path, including after an error.
                WaterfallWizard.worksheetChange = false;
            }

            
            // Release label
            Marshal.ReleaseComObject(selectedLabel);
            // Nulling the field makes other handlers that check selectedLabel for null return
            // early.
            selectedLabel = null;

            // Update Waterfall
            Waterfall.UpdateWaterfall();

            // Update overlay display
            overlay.Refresh();

            // Change cursor inmediately
            this.SetCursor(Cursors.Default);

        }
        /// <summary>
        /// Removes the legend, regenerates the chart and clears the overlay highlights.
        /// </summary>
        private void DeleteLegend_Click(object sender, EventArgs e)
        {
            Waterfall.DeleteLegend();
            Waterfall.UpdateWaterfall();
            this.NoHighlights();
        }

        /// <summary>
        /// Removes the stored labelPosition from every point of every series in columns 0 to
        /// numCols - 1, then lets automatic positioning place the labels again.
        /// </summary>
        private void LabelsAutoPosition_Click()
        {
            XmlElement xWaterfall = (XmlElement)Waterfall.XmlDocument.SelectSingleNode("/rendavo/waterfall");
            var xColumns = xWaterfall.SelectNodes("columns/column");
            var xData = xWaterfall.SelectNodes("data/series");
            int seriesCount = xData.Count;
            for (int indexCol = 0; indexCol < Waterfall.numCols; indexCol++)
            {
                for (int serieIndex = 0; serieIndex < seriesCount; serieIndex++)
                {
                    XmlElement xPoint =
                        ((XmlElement)xData[serieIndex])
                            .SelectNodes("point")[indexCol] as XmlElement;
                    // XmlNodeList returns null for an index past its end, so a series with fewer
                    // points than numCols is skipped for those columns.
                    if (xPoint != null) xPoint.RemoveAttribute("labelPosition");
                }
            }
            Waterfall.Save();
            Waterfall.AutoLabelsPositioning();
        }

        private void EditDataMenu_Click(object sender, EventArgs e)
        {
            this.NoHighlights();
            Waterfall.EditData();
        }
        /// <summary>
        /// Clears manual label positions, flips the chart between stacked column and stacked bar,
        /// turns the axis titles, deletes the diff shapes and regenerates the waterfall.
        /// </summary>
        private void ChangeChartTypeMenu_Click(object sender, EventArgs e)
        {
            // Delete all positions
            var chartPoints = Waterfall.GetAllValidChartPoints();
            foreach (Point p in chartPoints)
            {
                XmlElement pointXml = Waterfall.GetXmlElement(p);
                if (pointXml != null) pointXml.RemoveAttribute("labelPosition");
            }
            this.NoHighlights();

            // Only a stacked column chart becomes a stacked bar chart; every other type, stacked
            // bar included, becomes a stacked column chart.
            Waterfall.pptCht.ChartType = Waterfall.pptCht.ChartType == XlChartType.xlColumnStacked ? XlChartType.xlBarStacked : XlChartType.xlColumnStacked;

            // Update Title Axis and Values Axis orientation
            Axes powerPointAxes = null;
            Axis categoryAxis = null;
            Axis valueAxis = null;
            Microsoft.Office.Interop.PowerPoint.AxisTitle categoryAxisTitle= null;
            Microsoft.Office.Interop.PowerPoint.AxisTitle valueAxisTitle = null;

            try
            {
                powerPointAxes = Waterfall.pptCht.Axes(Type.Missing, XlAxisGroup.xlPrimary);
                categoryAxis = (Axis)powerPointAxes.Item(XlAxisType.xlCategory, XlAxisGroup.xlPrimary);
                valueAxis = (Axis)powerPointAxes.Item(XlAxisType.xlValue, XlAxisGroup.xlPrimary);

                if (categoryAxis.HasTitle)
                {
                    categoryAxisTitle = categoryAxis.AxisTitle;
                    // The orientation is chosen from the new chart type. In a column chart the
                    // category title is horizontal and the value title upward, and in a bar chart
                    // these are swapped because the axes change sides.
                    categoryAxisTitle.Orientation = (XlOrientation)(Waterfall.pptCht.ChartType == XlChartType.xlColumnStacked ? XlOrientation.xlHorizontal : XlOrientation.xlUpward);
                }
                if (valueAxis.HasTitle)
                {
                    valueAxisTitle = valueAxis.AxisTitle;
                    valueAxisTitle.Orientation = (XlOrientation)(Waterfall.pptCht.ChartType == XlChartType.xlColumnStacked ? XlOrientation.xlUpward : XlOrientation.xlHorizontal);
                }
            }
            catch (Exception exc)
            {
                UiHelpers.LogError(exc);
            }
            finally
            {
                if(valueAxisTitle != null) Marshal.ReleaseComObject(valueAxisTitle);
                if(categoryAxisTitle != null) Marshal.ReleaseComObject(categoryAxisTitle);
                if(valueAxis != null) Marshal.ReleaseComObject(valueAxis);
                if(categoryAxis != null) Marshal.ReleaseComObject(categoryAxis);
                if(powerPointAxes != null) Marshal.ReleaseComObject(powerPointAxes);
            }

            // delete level diff, total diff and cagr diff shapes
            Waterfall.DeleteChartShapes("rendavo_wf_level_diff_", true);
            Waterfall.DeleteChartShapes("rendavo_wf_total_diff_", true);
            Waterfall.DeleteChartShapes("rendavo_wf_cagr_diff_", true);



            // Update Waterfall
            Waterfall.UpdateWaterfall();
            // Slide update information is removed from the active presentation, which is then
            // released before UndoFix runs.
            Presentation pres = PowerPointHelpers.PptApp.ActivePresentation;
            pres.RemoveDocumentInformation(PpRemoveDocInfoType.ppRDISlideUpdateInformation);
            Marshal.ReleaseComObject(pres);
            contextMenu.Close();

            PowerPointHelpers.UndoFix();
        }
        /// <summary>
        /// Builds the color dropdown for the point in chartPoint, using its current color for the
        /// picker swatch.
        /// </summary>
        private void ColorMenu_Opening(object sender, EventArgs e)
        {
            var colorDropdown = sender as ToolStripDropDownMenu;
            var color = ColorHelpers.FromRgb(Waterfall.GetPtProperty(chartPoint).Color);
            CreateContextMenuColorItems(colorDropdown, color);
        }
        /// <summary>
        /// Finds the color of the selected legend series and then builds the dropdown. The series
        /// number is parsed from the element ID's suffix, and the default palette color is picked
        /// cyclically: with 5 palette colors, series 7 gives (7 - 1) % 5 = 1, the second color.
        /// </summary>
        private void SeriesColorMenu_DropDownOpening(object sender, EventArgs e)
        {
            var colorDropdown = sender as ToolStripDropDownMenu;

            int rgb = 0;
            foreach (String elementId in selectedLegendElementsRect.Keys)
            {
                // currentSerie is a field that this loop overwrites. When several legend elements
                // are selected, the last key enumerated decides the color.
                int.TryParse(elementId.Substring("rendavo_waterfall_legend_Color_".Length), out currentSerie);
                var colorIndex = (currentSerie - 1) % Waterfall.Layout.dicColors.Count;
                rgb = ColorHelpers.ToRgb(WaterfallHelpers.ToColor(Waterfall.Layout.dicColors[colorIndex].GetAttribute("value")));

                WaterfallColor resultColor = Waterfall.GetResultColorFromXml(currentSerie);
                // A stored custom color replaces the palette default only when its value parses as
                // an integer.
                String currentSerieColorValue = resultColor != null ? resultColor.Value : "";
                if (!string.IsNullOrEmpty(currentSerieColorValue))
                {
                    int customColorRgb = -1;
                    if (int.TryParse(currentSerieColorValue, out customColorRgb))
                    {
                        rgb = customColorRgb;
                    }
                }
            }

            var color = ColorHelpers.FromRgb(rgb);
            // The selection becomes the points of the series, so the chosen color applies to all
            // of them.
            selectedPoints = GetSeriePoints();
            CreateContextMenuColorItems(colorDropdown, color);
        }

        /// <summary>
        /// Rebuilds the dropdown from scratch with four possible parts: the layout's colors, the
        /// total column color if there is one, the full palette in separated groups, and the color
        /// picker.
        /// </summary>
        private void CreateContextMenuColorItems(ToolStripDropDownMenu colorDropdown, Color inColor)
        {
            try
            {
                // The result is discarded. If this zoom call throws, the method returns and the
                // dropdown keeps its earlier items.
                UiHelpers.Zoom(4, this.Handle);
            }
            catch
            {
                return;
            }

            // When the colors list is null or empty, the palette XML of the current style is
            // loaded and LoadPaletteFromXml is called before the list is read below.
            if (colors == null || colors.Count == 0)
            {
                xmlDocColorPalette = FileHelpers.LoadXmlDocumentInCurrentStyle("ColorPalette.xml");
                LoadPaletteFromXml();
            }

            colorDropdown.Items.Clear();
            // One icon size, scaled by UiHelpers.Zoom from 12 for this window, is used for every
            // swatch.
            int size = UiHelpers.Zoom(12, this.Handle);

            for (int j = 0; j < Waterfall.Layout.dicColors.Count; j++)
            {
                XmlElement xColor = Waterfall.Layout.dicColors[j];
                var rgb = xColor.GetAttribute("value");

                Color colorInColorDropdown = WaterfallHelpers.ToColor(rgb);
                // The contrast color comes from the "contrast" attribute when present. Otherwise
                // it is computed with ContrastColor and turned into HTML form.
                string contrastColor = xColor.HasAttribute("contrast")
                    ? xColor.GetAttribute("contrast")
                    : "";
                if (contrastColor.Length == 0)
                {
                    contrastColor = ColorHelpers.ToHtml(Waterfall.ContrastColor(colorInColorDropdown));
                }

                var description = XmlHelpers.GetAttributeInCurrentCulture(xColor, "name");


                var mi = new ToolStripMenuItem();
                // Color_Click reads the WaterfallColor in the Tag. Only these layout items get a
                // Description; the total and palette items do not.
                mi.Tag = new WaterfallColor(rgb, contrastColor);
                ((WaterfallColor)mi.Tag).Description = description;
                mi.Click += Color_Click;
                mi.Text = description;
                mi.Image = WaterfallHelpers.CreateZoomedImage(size, colorInColorDropdown);
                colorDropdown.Items.Add(mi);
            }

            // The total column color is added only when its element exists and has a value. Its
            // contrast is always computed.
            if (Waterfall.Layout.xTotalColumnColor != null)
            {
                if (Waterfall.Layout.xTotalColumnColor.HasAttribute("value"))
                {
                    var xColor = Waterfall.Layout.xTotalColumnColor;
                    var rgb = xColor.GetAttribute("value");

                    Color color = WaterfallHelpers.ToColor(rgb);
                    string contrastColor = ColorHelpers.ToHtml(Waterfall.ContrastColor(color));

                    var description = XmlHelpers.GetAttributeInCurrentCulture(xColor, "name");

                    var mi = new ToolStripMenuItem();
                    mi.Tag = new WaterfallColor(rgb, contrastColor);
                    mi.Click += Color_Click;
                    mi.Text = description;
                    mi.Image = WaterfallHelpers.CreateZoomedImage(size, color);
                    colorDropdown.Items.Add(mi);
                }
            }

            // Decide whether to show all palette colors and the color picker for the chosen colorscheme
            bool showAllColors = true;
            // Both options default to true when no scheme's id matches the waterfall's
            // colorschemeId, or when an attribute is missing or fails ParseBool. The first
            // matching scheme is used.
            bool showColorPickerOption = true;
            string currentColorSchemeId =
                ((XmlElement)Waterfall.XmlDocument.SelectSingleNode("/rendavo/waterfall")).GetAttribute(
                    "colorschemeId");
            var xColorSchemes = Waterfall.Layout.xColorschemes.SelectNodes("colorscheme");
            foreach (XmlElement xColorScheme in xColorSchemes)
            {
                if (xColorScheme.GetAttribute("id") == currentColorSchemeId)
                {
                    showAllColors = FileHelpers.ParseBool(xColorScheme.GetAttribute("showAllColors"), true);
                    showColorPickerOption = FileHelpers.ParseBool(xColorScheme.GetAttribute("showPicker"), true);
                    break;
                }
            }

            if (showAllColors)
            {
                
                ToolStripSeparator ts = new ToolStripSeparator();
                colorDropdown.Items.Add(ts);
                
                // One separator has already been added, so the BeginGroup of the first palette
                // entry does not add another. Groups A and B produce a separator, A's items, a
                // separator, then B's items.
                bool isFirst = true;
                foreach (var color in colors)
                {
                    if (color.BeginGroup)
                    {
                        if (!isFirst)
                        {
                            ts = new ToolStripSeparator();
                            colorDropdown.Items.Add(ts);
                        }
                    }
                    isFirst = false;

                    Color theColor;
                    string value = color.Value;
                    var mi = new ToolStripMenuItem();
                    mi.Tag = new WaterfallColor(value, color.Contrast);
                    mi.Click += Color_Click;
                    mi.Text = color.Description;
                    
                    // The swatch color comes from a WaterfallColor built from the value with no
                    // contrast.
                    theColor = new WaterfallColor(value, "").Color;

                    mi.Image = WaterfallHelpers.CreateZoomedImage(size, theColor);
                    colorDropdown.Items.Add(mi);
                }
            }


            // Color picker
            if (showColorPickerOption)
            {
                colorDropdown.Items.Add(new System.Windows.Forms.ToolStripSeparator());
                var mi = new ToolStripMenuItem();
                // The picker's Tag holds white, while its swatch shows inColor, the current color
                // passed in.
                mi.Tag = new WaterfallColor(Color.White.ToString(), "");
                mi.Text = resources.GetString("ColorPicker_Text");

                mi.Image = WaterfallHelpers.CreateZoomedImage(size, inColor);
                mi.Click += ColorPicker_Click;
                colorDropdown.Items.Add(mi);
            }
        }

        /// <summary>
        /// The point and total-label selections are cleared before the color-scheme submenu is
        /// built from the waterfall's series colors.
        /// </summary>
        private void ColorSchemesMenu_DropDownOpening(object sender, EventArgs e)
        {
            selectedPoints = new List<Point>();
            selectedTotalLabels = new List<Int32>();

            var colorSchemeMenu = sender as ToolStripMenuItem;
            CreateContextMenuColorSchemes(colorSchemeMenu, Waterfall.seriesColors);
        }
        /// <summary>
        /// Lists the layouts of the presentation-style XML and checks the current one. It adds a
        /// reset item tagged "ResetLayout", which the same Layouts_Click handler receives.
        /// </summary>
        private void LayoutsMenu_DropDownOpening(object sender, EventArgs e)
        {
            selectedPoints = new List<Point>();
            selectedTotalLabels = new List<Int32>();

            var layoutMenu = sender as ToolStripMenuItem;
            layoutMenu.DropDownItems.Clear();

            Dictionary<string, string> dicLayouts = new Dictionary<string, string>();
            var xLayouts = Waterfall.XmlDocumentInPresentationStyle.SelectNodes("/rendavo/layouts/layout");
            foreach (XmlElement xLayout in xLayouts)
            {
                var id = xLayout.GetAttribute("id");
                var name = xLayout.GetAttribute("name");
                // Dictionary.Add throws on a duplicate layout id, which stops the menu from being
                // built.
                dicLayouts.Add(id, name);
            }

            foreach (String key in dicLayouts.Keys)
            {
                var mi = new ToolStripMenuItem();
                mi.Tag = key;
                mi.Click += Layouts_Click;
                mi.Text = dicLayouts[key];
                // An item is checked only when its id equals Waterfall.Layout.Id exactly.
                mi.CheckState = Waterfall.Layout.Id == key ? CheckState.Checked : CheckState.Unchecked;
                layoutMenu.DropDownItems.Add(mi);
            }

            var s1 = new ToolStripSeparator();
            s1.Name = "layoutSeparator";
            layoutMenu.DropDownItems.Add(s1);

            var mi2 = new ToolStripMenuItem();
            mi2.Tag = "ResetLayout";
            mi2.Click += Layouts_Click;
            mi2.Text = resources.GetString("CM_ResetLayout");
            layoutMenu.DropDownItems.Add(mi2);
        }
        /// <summary>
        /// Builds one item for each AxisType value. Category and Values get localized text and a
        /// check mark from whether their axis line is visible; any other value keeps its enum name.
        /// Errors are swallowed, and if reading the axes fails, the earlier items stay because they
        /// are cleared only afterwards.
        /// </summary>
        private void AxisMenu_DropDownOpening(object sender, EventArgs e)
        {
            var axisMenu = sender as ToolStripMenuItem;
            selectedPoints = new List<Point>();
            selectedTotalLabels = new List<Int32>();

            Axes powerPointAxes = null;
            Axis categoryAxis = null;
            Axis valueAxis = null;

            try
            {
                powerPointAxes = Waterfall.pptCht.Axes(Type.Missing, XlAxisGroup.xlPrimary);
                categoryAxis = powerPointAxes.Item(XlAxisType.xlCategory, XlAxisGroup.xlPrimary);
                valueAxis = powerPointAxes.Item(XlAxisType.xlValue, XlAxisGroup.xlPrimary);
                var catFormat = categoryAxis.Format;
                var catLine = catFormat.Line;
                // Only msoTrue counts as visible; any other state leaves the item unchecked.
                bool catAxisCheck = catLine.Visible == MsoTriState.msoTrue;
                Marshal.ReleaseComObject(catLine);
                Marshal.ReleaseComObject(catFormat);
                var valFormat = valueAxis.Format;
                var valLine = valFormat.Line;
                bool valAxisCheck = valLine.Visible == MsoTriState.msoTrue;
                Marshal.ReleaseComObject(valLine);
                Marshal.ReleaseComObject(valFormat);

                axisMenu.DropDownItems.Clear();

                foreach (AxisType axisType in Enum.GetValues(typeof(AxisType)))
                {
                    var mi = new ToolStripMenuItem();
                    mi.Tag = axisType.ToString();
                    mi.Name = axisType.ToString();
                    mi.Text = axisType.ToString();
                    if (axisType.ToString() == "Category")
                    {
                        mi.Text = resources.GetString("CM_CategoryAxis");
                        mi.CheckState = catAxisCheck ? CheckState.Checked : CheckState.Unchecked;
                    }
                    else if (axisType.ToString() == "Values")
                    {
                        mi.Text = resources.GetString("CM_ValuesAxis");
                        mi.CheckState = valAxisCheck ? CheckState.Checked : CheckState.Unchecked;
                    }
                    mi.Click += Axis_Click;
                    axisMenu.DropDownItems.Add(mi);
                }
            }
            catch { }
            finally
            {
                if (valueAxis != null) Marshal.ReleaseComObject(valueAxis);
                if (categoryAxis != null) Marshal.ReleaseComObject(categoryAxis);
                if (powerPointAxes != null) Marshal.ReleaseComObject(powerPointAxes);
            }
        }
    }
}
