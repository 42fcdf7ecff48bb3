/*
 * Applies overlay context-menu edits to a waterfall chart. It builds the axis-title and
 * color-scheme submenus, and it applies bold, italic and underline flags, font size and number
 * format to point labels, total labels, difference-arrow labels, axis labels, axis titles and the
 * legend. Most update methods first write attributes under /rendavo/waterfall in
 * Waterfall.XmlDocument. They then call Waterfall methods to redraw the chart, save, repaint the
 * overlay and call PowerPointHelpers.UndoFix. They read selection fields shared across the partial
 * class, such as selectedPoints, selectedTotalLabels, selectedDiffLabels, selectedHeaders and
 * selectedLegendElementsRect. Chart COM objects are held in locals and released in finally blocks,
 * in reverse order of acquisition.
 */
using DevExpress.XtraEditors;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using telteZo.Helpers;
using telteZo.Resources;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using static telteZo.Modules.WaterfallWizard.WaterfallWizard;
using Point = System.Drawing.Point;
using TextFrame2 = Microsoft.Office.Interop.PowerPoint.TextFrame2;

namespace telteZo.Modules.WaterfallWizard
{
    public partial class WaterfallOverlay : Form
    {

        #region Axis triggered actions

        /// <summary>
        /// Rebuilds the axis-title submenu each time it opens, with one item per AxisType value.
        /// Items for Category and Values get localized text and are checked when that primary axis
        /// already has a title. Any other enum value keeps its raw name as its text and stays
        /// unchecked. Chart interop errors are caught, so the menu still opens, possibly with fewer
        /// items.
        /// </summary>
        private void AxisTitleMenu_DropDownOpening(object sender, EventArgs e)
        {
            ToolStripMenuItem mnp = sender as ToolStripMenuItem;
            // Opening this submenu starts with empty point and total-label selections.
            selectedPoints = new List<Point>();
            selectedTotalLabels = new List<int>();
            Axes axes = null;
            Axis axisX = null;
            Axis axisY = null;
            try
            {
                // Each COM object goes into a local declared before the try, so the finally block
                // can release whatever was obtained before a failure.
                axes = Waterfall.pptCht.Axes(Type.Missing, XlAxisGroup.xlPrimary);
                axisX = axes.Item(XlAxisType.xlCategory, XlAxisGroup.xlPrimary);
                axisY = axes.Item(XlAxisType.xlValue, XlAxisGroup.xlPrimary);

                bool catAxisTitle = axisX.HasTitle;
                // Clearing first keeps repeated openings from adding duplicate items.
                mnp.DropDownItems.Clear();
                foreach (AxisType foo in Enum.GetValues(typeof(AxisType)))
                {
                    ToolStripMenuItem itm = new ToolStripMenuItem();
                    // Tag and Name keep the raw enum name, while Text may be replaced by a
                    // localized string below.
                    itm.Tag = foo.ToString();
                    itm.Name = foo.ToString();
                    itm.Text = foo.ToString();
                    if (foo.ToString() == "Category")
                    {
                        itm.Text = resources.GetString("CM_CategoryAxis");
                        itm.CheckState = catAxisTitle ? CheckState.Checked : CheckState.Unchecked;
                    }
                    else if (foo.ToString() == "Values")
                    {
                        itm.Text = resources.GetString("CM_ValuesAxis");
                        itm.CheckState = axisY.HasTitle ? CheckState.Checked : CheckState.Unchecked;
                    }
                    itm.Click += AxisTitle_Click;
                    mnp.DropDownItems.Add(itm);
                }
            }
            catch
            {
            }
            finally
            {
                // Released in reverse order of acquisition: value axis, category axis, then the
                // Axes collection.
                if (axisY != null) Marshal.ReleaseComObject(axisY);
                if (axisX != null) Marshal.ReleaseComObject(axisX);
                if (axes != null) Marshal.ReleaseComObject(axes);
            }
        }

        #endregion

        /// <summary>
        /// Clears the point and total-label selections and repaints the overlay before the global
        /// menu shows, so no selection highlight stays drawn.
        /// </summary>
        private void GlobalMenu_DropDownOpening(object sender, EventArgs e)
        {
            selectedPoints = new List<Point>();
            selectedTotalLabels = new List<int>();
            overlay.Refresh();
        }

        #region Color schemes

        /// <summary>
        /// Adds one item per color-scheme id in seriesColors. The item's text is the name attribute
        /// of the colorscheme element in Waterfall.Layout.xColorschemes whose id matches. If
        /// several match, the last one wins. If none matches, the text stays empty. The item's
        /// image is drawn from that scheme's color list.
        /// </summary>
        private void CreateContextMenuColorSchemes(ToolStripMenuItem colorMenu, Dictionary<string, List<Color>> seriesColors)
        {
            colorMenu.DropDownItems.Clear();
            // Icon size is 12 passed through UiHelpers.Zoom with this form's handle, so the swatch
            // scales with the window.
            int wi = UiHelpers.Zoom(12, this.Handle);

            foreach (var item in seriesColors.Keys)
            {
                string title = "";
                // The scheme list is queried again for every key. The inner loop scans all nodes
                // and does not stop at the first match.
                XmlNodeList schemes = Waterfall.Layout.xColorschemes.SelectNodes("colorscheme");
                foreach (var sh in schemes)
                {
                    XmlElement colorscheme = (XmlElement)sh;
                    if (colorscheme.GetAttribute("id") == item)
                    {
                        title = colorscheme.GetAttribute("name");
                    }
                }
                ToolStripMenuItem itm = new ToolStripMenuItem();
                itm.Tag = item;
                itm.Click += ColorSchemes_Click;
                itm.Text = title;
                itm.Image = WaterfallHelpers.CreateZoomedImage(wi, seriesColors[item]);
                colorMenu.DropDownItems.Add(itm);
            }
        }

        #endregion

        #region p&p window

        /// <summary>
        /// Dragging starts only when all of these hold: a drag box was recorded, the pointer has
        /// left that box, the mouse is still pressed, and WaterfallWizard.ppMouseClick is false.
        /// For example, a move that stays inside the box returns false even with the button held
        /// down.
        /// </summary>
        private bool CanDrag(MouseEventArgs e)
        {
            return dragBoxFromMouseDown != Rectangle.Empty && !dragBoxFromMouseDown.Contains(e.X, e.Y) && mouseDown && !WaterfallWizard.ppMouseClick;
        }

        #endregion

        #region Edits on WaterfallOverlay

        #region Labels

        /// <summary>
        /// Opens the text dialog for the label of chartPoint. If the user confirms, it writes the
        /// label text, font size and optional number format into that point's XML element, then
        /// reapplies the label and repositions the labels. The keyboard hook is removed while the
        /// modal dialog runs and is restored in finally, whatever the outcome.
        /// </summary>
        private void LabelsEditMenu_Click(object sender, EventArgs e)
        {
            try
            {
                UnhookKeyboard();
                // Magnitude comes from the waterfall root's magnitude attribute, with 0 as the
                // ParseInt fallback argument.
                int magni = FileHelpers.ParseInt(((XmlElement)Waterfall.XmlDocument.SelectSingleNode("/rendavo/waterfall")).GetAttribute("magnitude"), 0);
                string decSep = Waterfall.GetDecimalSeparator();
                string decAbs = Waterfall.GetDecimalAbsolute();
                string decPercen = Waterfall.GetDecimalsPercent();
                // The first three characters of the percent-decimals string are dropped and the
                // rest is appended to "N". For example, a string "abc2" gives "N2". A string
                // shorter than three characters throws here, and the outer catch logs it.
                string numberFormat = "N" + decPercen.Substring(3);
                textForm = new WaterfallSetTextForm(GetPtLabelTextProperty(), LabelType.ChartPoint, decSep, magni, decAbs, numberFormat);
                // The dialog is placed relative to the label's rectangle, then glued 3 pixels
                // lower than that position.
                Point p = WaterfallHelpers.GetDialogLocation(Waterfall.GetLabelRectForChartPoint(chartPoint), textForm);
                PowerPointHelpers.GlueFormToPosition(textForm, new Point(p.X, p.Y + 3));
                if (textForm.ShowDialog(PowerPointHelpers.IWin32Window()) == DialogResult.OK)
                {
                    try
                    {
                        XmlElement xep = Waterfall.GetXmlElement(chartPoint);
                        xep.SetAttribute("label", textForm.TextRes);
                        xep.SetAttribute("fontSize", textForm.FontRes.ToString());
                        // A PlusRes of zero or less leaves any existing numberFormat attribute
                        // unchanged.
                        if (textForm.PlusRes > 0)
                        {
                            xep.SetAttribute("numberFormat", textForm.PlusRes.ToString());
                        }
                        Waterfall.SetLabelText(chartPoint, xep);
                        // Labels are repositioned after the text is set, because new text or a new
                        // font size can change the label's size.
                        Waterfall.AutoLabelsPositioning();
                        selectedPoints = new List<Point>();
                        overlay.Refresh();
                    }
                    catch (Exception ex)
                    {
                        // A failure while applying the edit is only logged; the save below still
                        // runs.
                        UiHelpers.LogError(ex);
                    }

                    Waterfall.Save();
                }
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
            finally
            {
                // Cleanup runs on every path. It restores the hook, disposes the dialog and clears
                // the field. It also releases selectedLabel and sets it to null, so later code
                // cannot reuse the released COM object.
                HookKeyboard();
                if (textForm != null)
                {
                    textForm.Dispose();
                    textForm = null;
                }
                if (selectedLabel != null)
                {
                    Marshal.ReleaseComObject(selectedLabel);
                    selectedLabel = null;
                }
            }
        }

        #endregion

        #region PtLabels

        /// <summary>
        /// Applies a text property built from the b, l and u flags to every point in
        /// selectedPoints. Points without an XML element are skipped. The prop value decides what
        /// else is written. Plus writes numberFormat, but only when plusRes is positive. FontSize
        /// writes fontSize. Only these two cases trigger automatic label repositioning, since they
        /// can change label size.
        /// </summary>
        public void UpdatePtLabels(bool b, bool l, bool u, float fontRes, int plusRes, SelectionProperty prop)
        {
            this.SetCursor(Cursors.WaitCursor);
            // The property is named "textFormat" and carries the three flags. The bullet type is
            // None and the remaining flags are false. The other update methods build it the same
            // way.
            TextProperty tp = new TextProperty("textFormat", b, l, u, BulletType.None, false, false, false);
            foreach (Point currPoint in selectedPoints)
            {
                XmlElement xep = Waterfall.GetXmlElement(currPoint);
                if (xep != null)
                {
                    if (plusRes > 0 && prop == SelectionProperty.Plus)
                    {
                        xep.SetAttribute("numberFormat", plusRes.ToString());
                    }
                    if (prop == SelectionProperty.FontSize)
                    {
                        xep.SetAttribute("fontSize", fontRes.ToString());
                    }
                    Waterfall.SetLabelFormat(currPoint, xep, tp);
                }
            }
            if (prop == SelectionProperty.FontSize || prop == SelectionProperty.Plus)
            {
                Waterfall.AutoLabelsPositioning();
            }
            Waterfall.Save();
            overlay.Refresh();
            // UndoFix is called last, after the save and repaint. Each update method in this class
            // ends the same way.
            PowerPointHelpers.UndoFix();
            this.SetCursor(Cursors.Default);
        }

        /// <summary>
        /// Reapplies the label format to every valid chart point that has an XML element. Unlike
        /// UpdatePtLabels, it passes a null text property and writes no attributes itself.
        /// </summary>
        public void UpdatePtLabelsFormat()
        {
            this.SetCursor(Cursors.WaitCursor);
            List<Point> rectChartPoints = Waterfall.GetAllValidChartPoints();
            foreach (Point currPoint in rectChartPoints)
            {
                XmlElement xep = Waterfall.GetXmlElement(currPoint);
                if (xep != null)
                {
                    Waterfall.SetLabelFormat(currPoint, xep, null);
                }
            }
            Waterfall.Save();
            overlay.Refresh();
            PowerPointHelpers.UndoFix();
            this.SetCursor(Cursors.Default);
        }

        #endregion

        #region TotalLabels

        /// <summary>
        /// selectedTotalLabels holds 1-based column positions, so position 1 maps to columns[0].
        /// Only FontSize writes totalLabelFontSize, and only FontSize triggers a full chart update.
        /// The update runs after Save. The text property is applied to each selected total label in
        /// every case. If the document has no columns, nothing is applied, but Save and UndoFix
        /// still run.
        /// </summary>
        public void UpdateTotalLabels(bool b, bool l, bool u, float fontRes, SelectionProperty prop)
        {
            this.SetCursor(Cursors.WaitCursor);
            TextProperty tp = new TextProperty("textFormat", b, l, u, BulletType.None, false, false, false);
            XmlNodeList columns = ((XmlElement)Waterfall.XmlDocument.SelectSingleNode("/rendavo/waterfall")).SelectNodes("columns/column");
            if (columns != null && columns.Count > 0)
            {
                foreach (int pos in selectedTotalLabels)
                {
                    XmlElement xec = columns[pos - 1] as XmlElement;
                    if (prop == SelectionProperty.FontSize)
                    {
                        xec.SetAttribute("totalLabelFontSize", fontRes.ToString());
                    }
                    Waterfall.SetTotalLabel(pos, xec, tp);
                }
            }
            Waterfall.Save();
            if (prop == SelectionProperty.FontSize)
            {
                Waterfall.UpdateWaterfall(false, false, false);
            }
            PowerPointHelpers.UndoFix();
            this.SetCursor(Cursors.Default);
        }

        /// <summary>
        /// Recomputes the total label of every column using the current decimal separator,
        /// magnitude and absolute-decimals setting. Columns are passed with 1-based positions,
        /// matching UpdateTotalLabels.
        /// </summary>
        public void UpdateTotalLabelsFormat()
        {
            this.SetCursor(Cursors.WaitCursor);
            XmlElement root = (XmlElement)Waterfall.XmlDocument.SelectSingleNode("/rendavo/waterfall");
            string decSep = Waterfall.GetDecimalSeparator();
            int magni = FileHelpers.ParseInt(root.GetAttribute("magnitude"), 0);
            string decAbs = Waterfall.GetDecimalAbsolute();
            XmlNodeList columns = root.SelectNodes("columns/column");
            if (columns != null)
            {
                int numberOfColumns = columns.Count;
                if (numberOfColumns > 0)
                {
                    for (int i = 1; i <= numberOfColumns; i++)
                    {
                        XmlElement xec = columns[i - 1] as XmlElement;
                        Waterfall.SetTotalLabelFormat(i, xec, decSep, magni, decAbs);
                    }
                }
            }
            Waterfall.Save();
            PowerPointHelpers.UndoFix();
            this.SetCursor(Cursors.Default);
        }

        #endregion

        #region Diff arrows
        /// <summary>
        /// Resolves the current selection into diff-label names for the given arrow layout. Level
        /// and Total names are derived from selectedDiffLabels through Waterfall. Cagr and
        /// LineValue use their own selection lists directly. A layout outside these four cases
        /// leaves the list empty. With no names, the method returns before the cursor is changed or
        /// anything is saved.
        /// </summary>
        public void UpdateDiffArrowsLabels(bool b, bool l, bool u, float fontRes, int plusRes, LayoutDiffArrow layoutDiffArrow, SelectionProperty prop)
        {
            List<string> diffLabels = new List<string>();
            switch (layoutDiffArrow)
            {
                case LayoutDiffArrow.Level:
                    diffLabels = Waterfall.GetLevelDiffLabels(selectedDiffLabels);
                    break;
                case LayoutDiffArrow.Total:
                    diffLabels = Waterfall.GetTotalDiffLabels(selectedDiffLabels);
                    break;
                case LayoutDiffArrow.Cagr:
                    diffLabels = selectedCagrDiffLabels;
                    break;
                case LayoutDiffArrow.LineValue:
                    diffLabels = selectedLineValueLabels;
                    break;
            }

            if (diffLabels.Count == 0)
            {
                return;
            }
            this.SetCursor(Cursors.WaitCursor);
            TextProperty tp = new TextProperty("textFormat", b, l, u, BulletType.None, false, false, false);
            // The formatted string is computed once and written as the label attribute of every
            // selected arrow.
            string txt = Waterfall.FormatText("textFormat", tp);
            XmlElement root = (XmlElement)Waterfall.XmlDocument.SelectSingleNode("/rendavo/waterfall");
            XmlElement diffsRes = (XmlElement)root.SelectSingleNode("./diffArrows");
            // The diffArrows container is created on first use, so later per-arrow lookups and
            // additions have a parent.
            if (diffsRes == null)
            {
                diffsRes = Waterfall.XmlDocument.CreateElement("diffArrows");
                root.AppendChild(diffsRes);
            }
            foreach (string item in diffLabels)
            {
                XmlElement xep = Waterfall.GetDiffArrowXml(item);
                // An arrow with no stored element gets a new diff element, named by the assignment
                // just below.
                if (xep == null)
                {
                    xep = Waterfall.XmlDocument.CreateElement("diff");
                    diffsRes.AppendChild(xep);
                }
                xep.SetAttribute("name", item);
                if (prop == SelectionProperty.FontSize)
                {
                    xep.SetAttribute("fontSize", fontRes.ToString());
                }
                if (plusRes > 0 && prop == SelectionProperty.Plus)
                {
                    xep.SetAttribute("numberFormat", plusRes.ToString());
                }
                xep.SetAttribute("label", txt);

            }
            Waterfall.Save();
            // FontSize and Plus changes rebuild the whole chart. Any other change only reformats
            // the text of the affected labels.
            if (prop == SelectionProperty.FontSize || prop == SelectionProperty.Plus)
            {
                // when changing fonts and autofit - we need to recalc/recreate the chart
                diffArrowsContextMenu.Close(); // saves new diffarrows position
                Waterfall.UpdateWaterfall(false, false, false);
            }
            else
            {
                UpdateDiffArrowsLabelsFormat(layoutDiffArrow, false);
            }
            overlay.Refresh();
            PowerPointHelpers.UndoFix();
            this.SetCursor(Cursors.Default);
        }

        /// <summary>
        /// Rewrites the text shapes of diff-arrow labels. Shape names are the layout's prefix plus
        /// the label name. With changeCulture true, the method covers every arrow found for that
        /// prefix. Otherwise it covers only the current selection. Nonzero FormatResAbs and
        /// FormatResPercent are saved as per-arrow decimal counts. LineValue arrows never receive
        /// decimalsPercent.
        /// </summary>
        public void UpdateDiffArrowsLabelsFormat(LayoutDiffArrow layoutDiffArrow, bool changeCulture, int FormatResAbs = 0, int FormatResPercent = 0)
        {
            this.SetCursor(Cursors.WaitCursor);
            XmlElement root = (XmlElement)Waterfall.XmlDocument.SelectSingleNode("/rendavo/waterfall");
            XmlElement layoutDiffSettings = Waterfall.Layout.GetLayoutDiff(layoutDiffArrow);

            int numberFormat = 0;
            string prefix = "";
            List<string> listChangeNameLabels = new List<string>();

            switch (layoutDiffArrow)
            {
                case LayoutDiffArrow.Level:
                    prefix = "rendavo_wf_level_diff_lbl_";
                    // Level and Total take their default numberFormat from the layout's diff
                    // settings, falling back to 2. Cagr is fixed at 2 and LineValue at 1.
                    numberFormat = layoutDiffSettings == null ? 2 : FileHelpers.ParseInt(layoutDiffSettings.GetAttribute("numberFormat"), 2);
                    listChangeNameLabels = changeCulture ? Waterfall.GetDiffArrows("rendavo_wf_level_diff_lbl_", true) : Waterfall.GetLevelDiffLabels(selectedDiffLabels);
                    break;
                case LayoutDiffArrow.Total:
                    prefix = "rendavo_wf_total_diff_lbl_";
                    numberFormat = layoutDiffSettings == null ? 2 : FileHelpers.ParseInt(layoutDiffSettings.GetAttribute("numberFormat"), 2);
                    listChangeNameLabels = changeCulture ? Waterfall.GetDiffArrows("rendavo_wf_total_diff_lbl_", true) : Waterfall.GetTotalDiffLabels(selectedDiffLabels);
                    break;
                case LayoutDiffArrow.Cagr:
                    prefix = "rendavo_wf_cagr_diff_lbl_";
                    numberFormat = 2;
                    listChangeNameLabels = changeCulture ? Waterfall.GetDiffArrows("rendavo_wf_cagr_diff_lbl_", true) : selectedCagrDiffLabels;
                    break;
                case LayoutDiffArrow.LineValue:
                    prefix = "rendavo_wf_range_value_lbl_";
                    numberFormat = 1;
                    listChangeNameLabels = changeCulture ? Waterfall.GetDiffArrows("rendavo_wf_range_value_lbl_", true) : selectedLineValueLabels;
                    break;
            }
            foreach (string item in listChangeNameLabels)
            {
                XmlElement xep = Waterfall.GetDiffArrowXml(item);
                // An arrow's own numberFormat overrides the default. The override is stored in the
                // shared variable, so it also applies to later arrows in this loop that lack the
                // attribute.
                if (xep.HasAttribute("numberFormat"))
                {
                    numberFormat = FileHelpers.ParseInt(xep.GetAttribute("numberFormat"), numberFormat);
                }
                if (FormatResAbs != 0)
                {
                    xep.SetAttribute("decimalsAbsolute", FormatResAbs.ToString());
                }
                if (FormatResPercent != 0 && layoutDiffArrow != LayoutDiffArrow.LineValue)
                {
                    xep.SetAttribute("decimalsPercent", FormatResPercent.ToString());
                }
                Shape shp = null;
                TextFrame2 tf2 = null;
                TextRange2 tr2 = null;
                try
                {
                    shp = Waterfall.GetShape(prefix + item, false);
                    // A missing shape skips the arrow. The finally block still runs but has
                    // nothing to release.
                    if (shp == null) continue;
                    tf2 = shp.TextFrame2;
                    tr2 = tf2.TextRange;
                    string lablabel = xep.GetAttribute("label");
                    string labvalue = xep.GetAttribute("value");
                    string labprocent = xep.GetAttribute("procent");
                    // The stored value must use invariant formatting; for example, "1234.5" parses
                    // to 1234.5. An empty or malformed value throws, the catch below logs it, and
                    // that shape keeps its old text.
                    double value = double.Parse(labvalue, System.Globalization.CultureInfo.InvariantCulture);
                    double procent = 0;
                    // An empty procent gives 0. An unparsable one is ignored and also leaves 0.
                    if (labprocent.Length > 0)
                    {
                        try
                        {
                            procent = double.Parse(labprocent, System.Globalization.CultureInfo.InvariantCulture);
                        }
                        catch
                        {
                        }
                    }
                    string labeltext = Waterfall.GetLabelTextPlusFormatted(xep, xep.GetAttribute("label"), value, procent, layoutDiffSettings, Waterfall.Layout.xLabelsFormat, xep, numberFormat);
                    // The formatted text is pasted as HTML into the shape's text range, replacing
                    // its previous content.
                    HtmlHelpers.PasteHtmlToShape(labeltext, tr2);
                }
                catch (Exception ex)
                {
                    UiHelpers.LogError(ex);
                }
                finally
                {
                    // The text range, text frame and shape are released in reverse order of
                    // acquisition, including after a skip or a failure.
                    if (tr2 != null) Marshal.ReleaseComObject(tr2);
                    if (tf2 != null) Marshal.ReleaseComObject(tf2);
                    if (shp != null) Marshal.ReleaseComObject(shp);
                }
            }
            Waterfall.Save();
            overlay.Refresh();
            PowerPointHelpers.UndoFix();
            this.SetCursor(Cursors.Default);
        }
        #endregion

        #region AxisLabels
        /// <summary>
        /// Sets the bold, italic and underline flags on the tick-label font of the chosen primary
        /// axis. For the category axis, font size and per-column formats follow selectedHeaders.
        /// For the value axis, every tick label is formatted. Errors from the chart are swallowed.
        /// A FontSize change then clears highlights, closes the menu and rebuilds the chart.
        /// </summary>
        public void UpdateAxisLabels(AxisType axisType, bool b, bool l, bool u, float fontRes, SelectionProperty selectionProperty)
        {
            this.SetCursor(Cursors.WaitCursor);
            TextProperty textProperty = new TextProperty("textFormat", b, l, u, BulletType.None, false, false, false);
            Axes axes = null;
            Axis axis = null;
            TickLabels tickLabels = null;
            ChartFont chartFont = null;
            try
            {
                axes = Waterfall.pptCht.Axes(Type.Missing, XlAxisGroup.xlPrimary);
                axis = axisType == AxisType.Category ? axes.Item(XlAxisType.xlCategory, XlAxisGroup.xlPrimary) : axes.Item(XlAxisType.xlValue, XlAxisGroup.xlPrimary);
                tickLabels = axis.TickLabels;
                chartFont = tickLabels.Font;
                chartFont.Bold = textProperty.Bold ? MsoTriState.msoTrue : MsoTriState.msoFalse;
                chartFont.Italic = textProperty.Italic ? MsoTriState.msoTrue : MsoTriState.msoFalse;
                chartFont.Underline = textProperty.Underline ? XlUnderlineStyle.xlUnderlineStyleSingle : XlUnderlineStyle.xlUnderlineStyleNone;
                if (axisType == AxisType.Category)
                {
                    try
                    {
                        XmlNodeList columns = ((XmlElement)Waterfall.XmlDocument.SelectSingleNode("/rendavo/waterfall")).SelectNodes("columns/column");
                        if (columns != null)
                        {
                            int numberOfColumns = columns.Count;
                            // The chart-wide tick font size changes only when no headers are
                            // selected or all of them are. Otherwise, only the selected columns
                            // get the new size through SetAxisLabelFormat.
                            if (selectedHeaders.Count == 0 || selectedHeaders.Count == numberOfColumns)
                            {
                                chartFont.Size = fontRes;
                            }
                            if (numberOfColumns > 0)
                            {
                                for (int pos = 1; pos <= numberOfColumns; pos++)
                                {
                                    // Header positions are 1-based. An empty selection means every
                                    // column.
                                    if (selectedHeaders.Count == 0 || selectedHeaders.Contains(pos))
                                    {
                                        XmlElement xec = columns[pos - 1] as XmlElement;
                                        Waterfall.SetAxisLabelFormat(pos, xec, textProperty, fontRes, selectionProperty);
                                    }
                                }
                            }
                            Waterfall.Save();
                        }
                    }
                    catch
                    {
                    }
                    finally
                    {
                        // worksheetChange is reset after the category-axis work, even when that
                        // work throws.
                        worksheetChange = false;
                    }
                }
                else
                {
                    chartFont.Size = fontRes;
                    double unit = axis.MajorUnit;
                    // The number of tick steps is truncated to an integer. For example, min 0, max
                    // 100 and major unit 20 give 5, so positions 0 to 5 cover all six labels.
                    int max = (int)((axis.MaximumScale - axis.MinimumScale) / unit);
                    for (int pos = 0; pos <= max; pos++)
                    {
                        Waterfall.SetValueAxisLabelFormat(pos, textProperty, fontRes, selectionProperty);
                    }
                }
            }
            catch
            {
            }
            finally
            {
                if (chartFont != null) Marshal.ReleaseComObject(chartFont);
                if (tickLabels != null) Marshal.ReleaseComObject(tickLabels);
                if (axis != null) Marshal.ReleaseComObject(axis);
                if (axes != null) Marshal.ReleaseComObject(axes);
            }

            if (selectionProperty == SelectionProperty.FontSize)
            {
                NoHighlights();
                CloseContextMenu();
                Waterfall.UpdateWaterfall(false, false, false);
            }
            overlay.Refresh();
            PowerPointHelpers.UndoFix();
            this.SetCursor(Cursors.Default);
        }

        #endregion

        #region AxisTitle

        /// <summary>
        /// Formats the title of the primary axis picked by the posInCategoryAxisTitle and
        /// posInCategoryAxis flags. If either flag is set, the category axis is used; otherwise the
        /// value axis. The font is set on the chart title, and the formatted text and font size are
        /// stored in the axis XML element. Any older text attribute is removed in favor of title.
        /// Errors from the chart are swallowed.
        /// </summary>
        public void UpdateAxisTitle(bool b, bool l, bool u, float fontRes, SelectionProperty prop)
        {
            this.SetCursor(Cursors.WaitCursor);
            TextProperty tp = new TextProperty("textFormat", b, l, u, BulletType.None, false, false, false);
            Axes axes = null;
            Axis axis = null;
            AxisTitle axisTitle = null;
            ChartFont cf = null;
            try
            {
                axes = Waterfall.pptCht.Axes(Type.Missing, XlAxisGroup.xlPrimary);
                AxisType axisType = posInCategoryAxisTitle || posInCategoryAxis ? AxisType.Category : AxisType.Values;
                axis = axisType == AxisType.Category ? axes.Item(XlAxisType.xlCategory, XlAxisGroup.xlPrimary) : axes.Item(XlAxisType.xlValue, XlAxisGroup.xlPrimary);
                axisTitle = axis.AxisTitle;
                cf = axisTitle.Font;
                cf.Bold = tp.Bold ? MsoTriState.msoTrue : MsoTriState.msoFalse;
                cf.Italic = tp.Italic ? MsoTriState.msoTrue : MsoTriState.msoFalse;
                cf.Underline = tp.Underline ? XlUnderlineStyle.xlUnderlineStyleSingle : XlUnderlineStyle.xlUnderlineStyleNone;
                cf.Size = fontRes;
                // The formatted string is built from the title's current chart text, so the
                // visible wording is kept and only its formatting changes.
                string txt = Waterfall.FormatText(axisTitle.Text, tp);
                XmlElement axres = Waterfall.GetAxis(axisType, true);
                if (axres.HasAttribute("text"))
                {
                    axres.RemoveAttribute("text");
                }
                axres.SetAttribute("title", txt);
                axres.SetAttribute("titleFontSize", fontRes.ToString());
                // The XML is saved before the formatted text is written back to the chart title.
                Waterfall.Save();
                SetAxisTitleText(axisTitle, txt);
                selectedPoints = new List<Point>();
            }
            catch
            {
            }
            finally
            {
                if (cf != null) Marshal.ReleaseComObject(cf);
                if (axisTitle != null) Marshal.ReleaseComObject(axisTitle);
                if (axis != null) Marshal.ReleaseComObject(axis);
                if (axes != null) Marshal.ReleaseComObject(axes);
            }

            // Only a font-size change needs a full rebuild, because the title's size affects the
            // chart layout.
            if (prop == SelectionProperty.FontSize)
            {
                NoHighlights();
                CloseContextMenu();
                Waterfall.UpdateWaterfall(false, false, false);
            }
            overlay.Refresh();
            PowerPointHelpers.UndoFix();
            this.SetCursor(Cursors.Default);
        }

        #endregion

        #region Legend
        /// <summary>
        /// Writes the font size to the data element's legendFontSize and reformats the label of
        /// each series that has one. A failure here is logged, and the save still runs. A FontSize
        /// change rebuilds the legend at its current position and then the chart. It also re-reads
        /// the legend rectangle and re-targets the selected legend entry. Other changes reformat
        /// the legend text in place.
        /// </summary>
        public void UpdateLegend(bool b, bool l, bool u, float fontRes, SelectionProperty prop)
        {
            this.SetCursor(Cursors.WaitCursor);
            TextProperty tp = new TextProperty("textFormat", b, l, u, BulletType.None, false, false, false);
            try
            {
                XmlElement root = (XmlElement)Waterfall.XmlDocument.SelectSingleNode("/rendavo/waterfall");
                XmlElement data = (XmlElement)root.SelectSingleNode("data");
                // The font size is written whatever prop is, so the caller must always pass the
                // current size.
                data.SetAttribute("legendFontSize", fontRes.ToString());
                XmlNodeList series = data.SelectNodes("series");
                int cnt = series.Count;
                for (int i = 0; i < cnt; i++)
                {
                    XmlElement serie = series[i] as XmlElement;
                    if (serie.HasAttribute("label"))
                    {
                        string sLabel = serie.GetAttribute("label");
                        serie.SetAttribute("label", Waterfall.FormatText(sLabel, tp));
                    }
                }
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
            Waterfall.Save();
            if (prop == SelectionProperty.FontSize)
            {
                NoHighlights();
                CloseContextMenu();
                Waterfall.UpdateLegend(Waterfall.GetLegendPosition());
                Waterfall.UpdateWaterfall(false, false, false);
                selectedLegendRect = Waterfall.GetLegendRect();

                // The selection is narrowed to one entry, and its rectangle is re-read from the
                // rebuilt legend map, because the rebuild can move entries.
                if (selectedLegendElementsRect.Count > 0)
                {
                    Dictionary<string, RectangleF> items = Waterfall.GetLegendMap();
                    string name = "";
                    // The loop leaves name set to the last key enumerated. With a single selected
                    // entry, that is the entry itself.
                    foreach (var item in selectedLegendElementsRect.Keys)
                    {
                        name = item;
                    }
                    selectedLegendElementsRect.Clear();
                    selectedLegendElementsRect.Add(name, items[name]);
                }
            }
            else
            {
                Waterfall.FormatLegendText(tp);
            }
            overlay.Refresh();
            PowerPointHelpers.UndoFix();
            this.SetCursor(Cursors.Default);
        }

        #endregion

        #endregion

    }
}
