/*
 * Runs the overlay's context-menu commands for a waterfall chart: showing, editing and rotating
 * axis titles, reversing difference arrows, routing delete items, and editing column header
 * labels. The commands read and write settings in the Waterfall XML, change the PowerPoint chart
 * through COM objects released in finally blocks, and then call Waterfall.Save and
 * Waterfall.UpdateWaterfall as needed. The editing commands unhook the keyboard while a modal
 * WaterfallSetTextForm is open and rehook it afterwards. They also reset shared hit-test state
 * such as posInCategoryAxisTitle, posInValueAxisTitle, axisTitleRect and selectedLabel before
 * refreshing the overlay. Header label text is copied into the chart's embedded workbook through
 * WriteInExcel, which sets the writeInExcel flag while it writes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;
using Microsoft.Office.Interop.PowerPoint;
using telteZo.Helpers;
using Application = Microsoft.Office.Interop.Excel.Application;
using Workbook = Microsoft.Office.Interop.Excel.Workbook;
using static telteZo.Modules.WaterfallWizard.WaterfallWizard;

namespace telteZo.Modules.WaterfallWizard
{
    public partial class WaterfallOverlay : System.Windows.Forms.Form
    {
        #region SetAxisTitle
        /// <summary>
        /// Toggles the title of the primary category or value axis. When the title is turned on,
        /// the layout font is applied first. The text then comes from the saved axis element's
        /// "title" attribute, with an optional "titleFontSize", or else from the layout's default
        /// "text" attribute read in the current culture, or "" when that attribute is absent. Any
        /// exception is swallowed, and the highlight reset and redraw after the finally block still
        /// run.
        /// </summary>
        private void AxisTitleShow(AxisType axisType)
        {
            Axes axes = null;
            Axis axis = null;
            try
            {
                axes = Waterfall.pptCht.Axes(Type.Missing, XlAxisGroup.xlPrimary);

                axis = axisType == AxisType.Category ?
                             axes.Item(XlAxisType.xlCategory, XlAxisGroup.xlPrimary) as Axis :
                             axes.Item(XlAxisType.xlValue, XlAxisGroup.xlPrimary) as Axis;

                // Inverting HasTitle lets one menu command both show and hide the title;
                // formatting is applied only on the show path.
                axis.HasTitle = !axis.HasTitle;
                if (axis.HasTitle)
                {
                    AxisTitle axisTitle = axis.AxisTitle;
                    ChartFont font = axisTitle.Font;

                    XmlElement xAxisElemTitleFont = axisType == AxisType.Category ? Waterfall.Layout.xAxisCategoryTitleFont : Waterfall.Layout.xAxisValuesTitleFont;
                    
                    // The layout font is applied before the saved size, so a stored titleFontSize
                    // overrides the layout's size.
                    WaterfallHelpers.FormatFont(font, xAxisElemTitleFont, Waterfall.Shape);

                    XmlElement xAxisElemTitle = axisType == AxisType.Category ? Waterfall.GetAxis(AxisType.Category) : Waterfall.GetAxis(AxisType.Values);
                    if (xAxisElemTitle != null && xAxisElemTitle.HasAttribute("title"))
                    {
                        // Gets tag saved
                        // Sets axis label text
                        SetAxisTitleText(axisTitle, xAxisElemTitle.GetAttribute("title"));

                        // Sets font size
                        if (xAxisElemTitle.HasAttribute("titleFontSize"))
                        {
                            var fontSize = xAxisElemTitle.GetAttribute("titleFontSize").ParseFloat();
                            if (font.Size != fontSize) font.Size = fontSize;
                        }
                    }
                    else // Takes default label
                    {
                        // No saved title exists for this axis, so the layout's default title
                        // element supplies the text.
                        XmlElement xAxisElemTitleDef = axisType == AxisType.Category ? Waterfall.Layout.xAxisCategoryTitle : Waterfall.Layout.xAxisValuesTitle;

                        string text = (xAxisElemTitleDef.HasAttribute("text")) ? xAxisElemTitleDef.GetAttributeInCurrentCulture("text") : "";
                        // Sets axis label text
                        SetAxisTitleText(axisTitle, text);
                    }

                    System.Runtime.InteropServices.Marshal.ReleaseComObject(font);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(axisTitle);
                }
            }
            catch { }
            finally
            {
                if (axis != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(axis);
                if (axes != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(axes);
            }
            // Reached whether or not the try block succeeded, because the catch above swallows
            // every exception.
            NoHighlights();
            Waterfall.UpdateWaterfall();
        }

        /// <summary>
        /// Opens the text dialog 3 pixels below the location computed from axisTitleRect. On OK it
        /// stores the text and font size on the axis XML element, saves, and applies them to the
        /// chart title. It measures the title before and after the change to decide whether a full
        /// redraw is needed.
        /// </summary>
        private void SetAxisTitleMenu_Click(object sender, EventArgs e)
        {
            Axes axes = null;
            Axis axis = null;
            AxisTitle axisTitle = null;
            ChartFont font = null;
            try
            {
                UnhookKeyboard();
                textForm = new WaterfallSetTextForm(GetAxisTitleTextProperty(), LabelType.AxisTitle);
                var p = WaterfallHelpers.GetDialogLocation(axisTitleRect, textForm);
                PowerPointHelpers.GlueFormToPosition(textForm, new System.Drawing.Point(p.X, p.Y + 3));
                if (textForm.ShowDialog(PowerPointHelpers.IWin32Window()) == System.Windows.Forms.DialogResult.OK)
                {
                    try
                    {
                        axes = Waterfall.pptCht.Axes(Type.Missing, XlAxisGroup.xlPrimary);
                        // Only a hit on the category axis title selects the category axis; every
                        // other case edits the value axis title.
                        AxisType axisType = posInCategoryAxisTitle ? AxisType.Category : AxisType.Values;

                        axis = axisType == AxisType.Category ?
                                 axes.Item(XlAxisType.xlCategory, XlAxisGroup.xlPrimary) as Axis :
                                 axes.Item(XlAxisType.xlValue, XlAxisGroup.xlPrimary) as Axis;

                        axisTitle = axis.AxisTitle;
                        font = axisTitle.Font;
                        XmlElement xAxisElem = Waterfall.GetAxis(axisType, true);

                        // Any earlier "text" attribute is dropped, so the text lives only in
                        // "title" and "titleFontSize", which AxisTitleShow reads back.
                        if (xAxisElem.HasAttribute("text"))
                        {
                            xAxisElem.RemoveAttribute("text");
                        }
                        xAxisElem.SetAttribute("title", textForm.TextRes);
                        xAxisElem.SetAttribute("titleFontSize", textForm.FontRes.ToString());

                        // The title position is read before the text and font change, so
                        // UpdateAxisTitleInPos can put the resized title back in place.
                        AxisTitlePosition axisTitlePosition = Waterfall.GetAxisTitlePosition(axisType);

                        Waterfall.Save();

                        // For a column chart's value axis the title's width is measured; in every
                        // other case its height is measured. The same measure is taken again after
                        // the new font size and text are applied.
                        double sizeBefore = Waterfall.chartType == ChartType.Column && axisType == AxisType.Values ?
                                            axisTitle.Width :
                                            axisTitle.Height;

                        font.Size = textForm.FontRes;
                        SetAxisTitleText(axisTitle, textForm.TextRes);

                        double sizeAfter = Waterfall.chartType == ChartType.Column && axisType == AxisType.Values ?
                                           axisTitle.Width :
                                           axisTitle.Height;

                        // selectedPoints is replaced with an empty list before the title is
                        // repositioned.
                        selectedPoints = new List<System.Drawing.Point>();
                        UpdateAxisTitleInPos(axis, axisTitlePosition);

                        // The chart is redrawn only when the measured extent changed. An edit that
                        // leaves the width or height equal skips this redraw.
                        if (sizeBefore != sizeAfter)
                        {
                            Waterfall.UpdateWaterfall();
                        }
                    }
                    catch (Exception ex)
                    {
                        UiHelpers.LogError(ex);
                    }
                }
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
            finally
            {
                // Runs on OK, on Cancel and on failure alike. It restores the keyboard hook,
                // disposes the dialog, releases whichever COM objects were obtained and clears the
                // axis-title hit state.
                HookKeyboard();
                if (textForm != null) { textForm.Dispose(); textForm = null; }
                if (font != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(font);
                if (axisTitle != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(axisTitle);
                if (axis != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(axis);
                if (axes != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(axes);
                posInCategoryAxisTitle = false;
                posInValueAxisTitle = false;
                axisTitleRect = new RectangleF();
                overlay.Refresh();
            }
        }

        /// <summary>
        /// Flips the axis title orientation. The value axis is used when the chart is
        /// xlColumnStacked, and the category axis for any other chart type. UpdateWaterfall also
        /// runs after the finally block, even when the try block failed.
        /// </summary>
        private void AxisTitleOrientationMenu_Click(object sender, EventArgs e)
        {
            Axes axes = null;
            Axis axis = null;
            AxisTitle axisTitle = null;
            try
            {
                axes = Waterfall.pptCht.Axes(Type.Missing, XlAxisGroup.xlPrimary);

                axis = Waterfall.pptCht.ChartType == Microsoft.Office.Core.XlChartType.xlColumnStacked ?
                            axes.Item(XlAxisType.xlValue, XlAxisGroup.xlPrimary) as Axis :
                            axes.Item(XlAxisType.xlCategory, XlAxisGroup.xlPrimary) as Axis;

                axisTitle = axis.AxisTitle;

                // Orientation comes back as an object and is cast before comparing. xlUpward
                // becomes xlHorizontal, and any other value becomes xlUpward.
                axisTitle.Orientation = (XlOrientation)axisTitle.Orientation == XlOrientation.xlUpward ?
                                            XlOrientation.xlHorizontal :
                                            XlOrientation.xlUpward;
                Waterfall.UpdateWaterfall();
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
            finally
            {
                if (axisTitle != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(axisTitle);
                if (axis != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(axis);
                if (axes != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(axes);
                posInCategoryAxisTitle = false;
                posInValueAxisTitle = false;
                axisTitleRect = new RectangleF();
                overlay.Refresh();
            }
            Waterfall.UpdateWaterfall();
        }
        #endregion

        #region DifferenceArrowD&D
        /// <summary>
        /// Reverses the selected difference arrow. The selections are checked in the order total,
        /// CAGR, level, and only the first one with a name is reversed. The old shapes are deleted
        /// by prefix, and the arrow's XML element is renamed in place rather than recreated. The
        /// arrow is then added again with its endpoints swapped.
        /// </summary>
        private void ArrowDifferenceReverseMenu_Click(object sender, EventArgs e)
        {
            if (selectedTotalDiffArrowName.Length > 0)
            {
                var totalDiffArrowName = Waterfall.GetExt(selectedTotalDiffArrowName);
                var diffArrow = Waterfall.GetDiffArrowXml(totalDiffArrowName);

                Waterfall.DeleteDifferenceArrow(totalDiffArrowName, "rendavo_wf_total_diff_");

                // The total arrow's extension holds two indexes, for example "2_5". That gives
                // first 2 and second 5, the new name "5_2", and AddTotalDifferenceArrow(5, 2).
                var indexes = totalDiffArrowName.Split('_');
                var first = int.Parse(indexes[0]);
                var second = int.Parse(indexes[1]);

                totalDiffArrowName = second.ToString() + "_" + first.ToString();
                if (diffArrow != null) diffArrow.SetAttribute("name", totalDiffArrowName);

                Waterfall.AddTotalDifferenceArrow(second, first);

                // Clearing the name and drag type ends the total-arrow selection, so a later click
                // starts fresh.
                selectedTotalDiffArrowName = "";
                dragTypeTotalDiffArrow = DragType.None;
            }
            else if (selectedCagrDiffArrowName.Length > 0)
            {
                var cagrDiffArrowName = Waterfall.GetExt(selectedCagrDiffArrowName);
                var diffArrow = Waterfall.GetDiffArrowXml(cagrDiffArrowName);

                Waterfall.DeleteDifferenceArrow(cagrDiffArrowName, "rendavo_wf_cagr_diff_");

                // The CAGR extension carries a "cagr" prefix before the indexes, so they sit at
                // positions 1 and 2. For example "cagr_1_4" becomes "cagr_4_1" and calls
                // AddCagrDifferenceArrow(4, 1).
                var indexes = cagrDiffArrowName.Split('_');
                var first = int.Parse(indexes[1]);
                var second = int.Parse(indexes[2]);

                cagrDiffArrowName = "cagr_" + second.ToString() + "_" + first.ToString();
                if (diffArrow != null) diffArrow.SetAttribute("name", cagrDiffArrowName);

                Waterfall.AddCagrDifferenceArrow(second, first);

                selectedCagrDiffArrowName = "";
                dragTypeCagrDiffArrow = DragType.None;
            }
            else if (selectedLevelDiffArrowName.Length > 0)
            {
                var levelDiffArrowExt = Waterfall.GetExt(selectedLevelDiffArrowName);
                var diffArrow = Waterfall.GetDiffArrowXml(levelDiffArrowExt);
                // The column number and label position of the selected level arrow are read before
                // it is deleted, and are passed on unchanged to the reversed arrow.
                var numColumn = Waterfall.GetNumColLevelDiffArrow(selectedLevelDiffArrowIndexes);
                var selectedLblPosition = Waterfall.GetLblPosLevelDiffArrow(selectedLevelDiffArrowIndexes);

                Waterfall.DeleteDifferenceArrow(selectedLevelDiffArrowIndexes, "rendavo_wf_level_diff_");

                LevelStruct src = Waterfall.GetLevelDiffArrowSrc(selectedLevelDiffArrowIndexes);
                LevelStruct dest = Waterfall.GetLevelDiffArrowDest(selectedLevelDiffArrowIndexes);

                // Swapping the endpoints reverses the arrow's direction. AddLevelDifferenceArrow
                // returns the new extension, which becomes the XML element's name.
                var temp = src;
                src = dest;
                dest = temp;

                levelDiffArrowExt = Waterfall.AddLevelDifferenceArrow(src, dest, numColumn, selectedLblPosition);

                if (diffArrow != null) diffArrow.SetAttribute("name", levelDiffArrowExt);

                dragTypeLevelDiffArrow = DragType.None;
                // Clears the level-arrow drag state and drop-target rectangles, and releases and
                // nulls the selected label's COM reference.
                selectedLevelDiffArrowDragRect = new RectangleF();

                levelDiffArrowDragDestRect = new Dictionary<LevelStruct, RectangleF>();

                if (selectedLevelDiffArrowLabel != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(selectedLevelDiffArrowLabel);
                    selectedLevelDiffArrowLabel = null;
                }
            }

            // Runs even when nothing was selected, so the save and redraw always happen.
            NoHighlights();
            Waterfall.Save();
            Waterfall.UpdateWaterfall();
            overlay.Refresh();
        }
        #endregion
        /// <summary>
        /// All three delete menu items forward their sender and arguments unchanged to
        /// Waterfall_Delete.
        /// </summary>
        private void AxisLabelDeleteMenu_Click(object sender, EventArgs e)
        {
            Waterfall_Delete(sender, e);
        }

        private void ArrowDifferenceDeleteMenu_Click(object sender, EventArgs e)
        {
            Waterfall_Delete(sender, e);
        }

        private void AxisTitleDeleteMenu_Click(object sender, EventArgs e)
        {
            Waterfall_Delete(sender, e);
        }

        /// <summary>
        /// Edits a column header label through the text dialog, storing the text and font size on
        /// the matching column element and copying the text into the workbook. It does nothing
        /// while Shift or Ctrl is held, or when the selection is not a header label.
        /// </summary>
        private void SetAxisLabelMenu_Click(object sender, EventArgs e)
        {
            if (IsShiftDown || IsCtrlDown)
            {
                return;
            }

            // These early returns occur before the try block, so they leave selectedLabel and the
            // keyboard hook untouched.
            if (selectedLabel == null || !selectedLabel.Name.StartsWith("rendavo_wf_lbl_header_")) return;

            try
            {
                UnhookKeyboard();
                // The column number is the one-based suffix after the header prefix, e.g.
                // "rendavo_wf_lbl_header_3" gives 3, which selects the third column node through
                // index 2.
                var number = int.Parse(selectedLabel.Name.Substring("rendavo_wf_lbl_header_".Length));

                // A number beyond the column count makes SelectNodes return null, and the
                // resulting exception is caught and logged below.
                XmlElement xWaterfallColumnElement = (Waterfall.XmlDocument.SelectSingleNode("/rendavo/waterfall") as XmlElement).SelectNodes("columns/column")[number - 1] as XmlElement;
                // The old label and font size are kept so they can be compared after the dialog
                // closes.
                string label = xWaterfallColumnElement.GetAttribute("label");
                string fontSize = xWaterfallColumnElement.GetAttribute("fontSize");

                textForm = new WaterfallSetTextForm(GetAxisLabelTextProperty(), LabelType.AxisLabel);
                var p = WaterfallHelpers.GetDialogLocation(new RectangleF(selectedLabel.Left, selectedLabel.Top, selectedLabel.Width, selectedLabel.Height), textForm);
                PowerPointHelpers.GlueFormToPosition(textForm, new System.Drawing.Point(p.X, p.Y + 3));
                if (textForm.ShowDialog(PowerPointHelpers.IWin32Window()) == System.Windows.Forms.DialogResult.OK)
                {
                    try
                    {
                        xWaterfallColumnElement.SetAttribute("label", textForm.TextRes);
                        xWaterfallColumnElement.SetAttribute("fontSize", textForm.FontRes.ToString());
                        Waterfall.Save();

                        // The header goes to row 1, one column to the right of its number. For
                        // example, header 3 is written to cell (1, 4).
                        WriteInExcel(textForm.TextRes, 1, number + 1);

                        // Labels are compared as plain text, so a change only in markup with the
                        // same font size does not trigger this redraw.
                        if (label.HtmlToPlainText() != textForm.TextRes.HtmlToPlainText() || fontSize != textForm.FontRes.ToString())
                        {
                            Waterfall.UpdateWaterfall();
                        }
                    }
                    catch (Exception ex)
                    {
                        UiHelpers.LogError(ex);
                    }
                }
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
            finally
            {
                HookKeyboard();
                if (textForm != null) { textForm.Dispose(); textForm = null; }
                // Releasing and nulling selectedLabel here means every completed invocation
                // consumes the selection.
                if (selectedLabel != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(selectedLabel);
                    selectedLabel = null;
                }

                posInCategoryAxisTitle = false;
                posInValueAxisTitle = false;
                axisTitleRect = new RectangleF();
                overlay.Refresh();
            }
            Waterfall.UpdateWaterfall();
        }

        /// <summary>
        /// Copies the plain text of text into cell (i, j) of the "rendavo_waterfall_input" sheet,
        /// but only when the chart data's Excel application is visible. Failures are swallowed. The
        /// finally block releases the COM objects, closes the workbook if the application was not
        /// visible, and clears writeInExcel.
        /// </summary>
        public void WriteInExcel(string text, int i, int j)
        {
            ChartData chartData = null;
            Workbook workbook = null;
            Application app = null;
            Microsoft.Office.Interop.Excel.Sheets worksheets = null;
            bool isVisible = false;
            try
            {
                chartData = Waterfall.pptCht.ChartData;
                workbook = chartData.Workbook;
                app = workbook.Application;

                // Visibility decides both whether anything is written and whether the workbook is
                // closed afterwards.
                isVisible = app.Visible;

                if (isVisible)
                {
                    writeInExcel = true;

                    worksheets = workbook.Worksheets;

                    foreach (Microsoft.Office.Interop.Excel.Worksheet worksheet in worksheets)
                    {
                        if (worksheet.Name == "rendavo_waterfall_input")
                        {
                            Microsoft.Office.Interop.Excel.Range usedRange = worksheet.Cells[i, j];

                            // Value2 is compared with object.Equals, so a cell holding the number
                            // 2020 does not equal the text "2020" and is overwritten with the
                            // string.
                            if (!object.Equals((object)usedRange.Value2, text.HtmlToPlainText()))
                            {
                                usedRange.Value2 = text.HtmlToPlainText();
                            }
                            
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(usedRange);
                        }
                        // Each enumerated worksheet is released, whether or not it matched the
                        // sheet name.
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(worksheet);
                    }
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(worksheets);
                }
            }
            catch
            { 
            }
            finally
            {
                if (app != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(app);

                if (workbook != null)
                {
                    // Only a workbook whose application was not already visible is closed, so a
                    // workbook the user has open stays open.
                    if (!isVisible)
                        workbook.Close();
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(workbook);
                }
                if (chartData != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(chartData);
                writeInExcel = false;
            }
        }

        /// <summary>
        /// Does the same cell write on a Sheets collection supplied by the caller. It releases each
        /// worksheet but not the collection, and it has no try block, so exceptions reach the
        /// caller.
        /// </summary>
        public void WriteInExcel(Microsoft.Office.Interop.Excel.Sheets worksheets, string text, int i, int j)
        {
            writeInExcel = true;
            foreach (Microsoft.Office.Interop.Excel.Worksheet worksheet in worksheets)
            {
                if (worksheet.Name == "rendavo_waterfall_input")
                {
                    Microsoft.Office.Interop.Excel.Range usedRange = worksheet.Cells[i, j];

                    if (!object.Equals((object)usedRange.Value2, text.HtmlToPlainText()))
                    {
                        usedRange.Value2 = text.HtmlToPlainText();
                    }

                    System.Runtime.InteropServices.Marshal.ReleaseComObject(usedRange);
                }
                System.Runtime.InteropServices.Marshal.ReleaseComObject(worksheet);
            }
            writeInExcel = false;
        }
    }
}
