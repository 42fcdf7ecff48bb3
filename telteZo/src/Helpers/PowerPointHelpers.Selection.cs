/*
 * Answers questions about what the user has selected in the active PowerPoint window (shapes,
 * text, slides, tables and their cells, charts, SmartArt) so callers can decide whether a command
 * may run. Most checks first call HasActiveWindow and, when showInfo is set, show a resource
 * string describing the selection they need. COM objects obtained along the way are mostly
 * released with Marshal.ReleaseComObject, usually in finally blocks. Objects handed back to
 * callers (selection ranges, a table cell, designs) are not released here, so the caller owns
 * them. The file also holds helpers for shape tags, matching a layout by name, finding and
 * deleting unused designs, a registry check for VBAOff, and starting a new undo entry.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Win32;
using telteZo.Resources;

namespace telteZo.Helpers
{
    public static partial class PowerPointHelpers
    {
        /// <summary>
        /// Returns true when TryGetSelection yields any range, whether shape, child shape or slide.
        /// The range is only probed, so it is released right away in the finally block. When
        /// nothing is found, the "nothing selected" message appears only if showInfo is set.
        /// </summary>
        public static bool TryHasSelection(bool showInfo)
        {
            if (!HasActiveWindow(showInfo))
                return false;

            object oSel = null;
            try
            {
                oSel = TryGetSelection(false);
                if (oSel != null)
                    return true;
            }
            finally
            {
                if (oSel != null)
                    Marshal.ReleaseComObject(oSel);
            }

            if (showInfo)
                UiHelpers.ShowInformation(resources.GetString("HasSelection_NothingSelected"));

            return false;
        }

        /// <summary>
        /// Returns the selection's ShapeRange, or its ChildShapeRange when allowChildShapeRange is
        /// set and the selection has one. If that throws, it falls back to SlideRange, and it
        /// returns null when that also fails or when the presentation has no slides. The caller
        /// must release the returned object.
        /// </summary>
        public static object TryGetSelection(bool allowChildShapeRange)
        {
            Presentation presentation = null;
            Slides slides = null;
            DocumentWindow dw = null;
            Selection sel = null;
            try
            {
                presentation = PptApp.ActivePresentation;
                slides = presentation.Slides;
                if (slides.Count == 0) return null;
                dw = PptApp.ActiveWindow;
                sel = dw.Selection;
                // When the selection type is none, the view is switched to slide view and back to
                // the same view. After that, the same sel object is still used for the ranges read
                // below.
                if (sel.Type == PpSelectionType.ppSelectionNone)
                {
                    // try reset the selection
                    switch (dw.ViewType)
                    {
                        case PpViewType.ppViewNormal: dw.ViewType = PpViewType.ppViewSlide; dw.ViewType = PpViewType.ppViewNormal; break;
                        case PpViewType.ppViewSlideSorter: dw.ViewType = PpViewType.ppViewSlide; dw.ViewType = PpViewType.ppViewSlideSorter; break;
                    }
                }
                // This expression is evaluated before the finally block runs, so the returned
                // range is a separate COM object that survives the release of sel.
                return (allowChildShapeRange && sel.HasChildShapeRange) ? sel.ChildShapeRange : sel.ShapeRange;
            }
            catch
            {
                try
                {
                    // Reached when the shape ranges throw, for example on a slide-only selection.
                    // If the failure happened before sel was assigned, this line throws as well,
                    // and the method returns null.
                    return sel.SlideRange; // fallback: get slide range
                }
                catch
                {
                }
                return null;
            }
            finally
            {
                if (sel != null)
                    Marshal.ReleaseComObject(sel);
                if (dw != null)
                    Marshal.ReleaseComObject(dw);
                if (slides != null)
                    Marshal.ReleaseComObject(slides);
                if (presentation != null)
                    Marshal.ReleaseComObject(presentation);
            }
        }

        /// <summary>
        /// The check counts shapes in the child shape range when one exists, otherwise in the
        /// top-level ShapeRange. Any COM failure, such as having no shapes selected, counts as a
        /// mismatch, so the method returns false.
        /// </summary>
        public static bool HasShapeSelection(int minShapes = 1, int maxShapes = int.MaxValue, bool showInfo = true)
        {
            if (!HasActiveWindow(showInfo))
                return false;

            DocumentWindow w = null;
            Selection sel = null;
            ShapeRange shapes = null;
            try
            {
                w = PptApp.ActiveWindow;
                sel = w.Selection;
                shapes = sel.HasChildShapeRange ? sel.ChildShapeRange : sel.ShapeRange;
                int iShapesCount = shapes.Count;
                if (iShapesCount >= minShapes && iShapesCount <= maxShapes)
                {
                    return true;
                }
            }
            catch
            {
            }
            finally
            {
                if (shapes != null)
                    Marshal.ReleaseComObject(shapes);
                if (sel != null)
                    Marshal.ReleaseComObject(sel);
                if (w != null)
                    Marshal.ReleaseComObject(w);
            }

            if (showInfo)
            {
                // The message depends on the bounds. With min 2 and max int.MaxValue it is "at
                // least 2". With min 1 and max 1 it is "exactly 1". With min 1 and max 3 it is
                // "between 1 and 3". The MaxValue test comes first, so min and max both set to
                // MaxValue still gives the "at least" wording.
                if (maxShapes == Int32.MaxValue)
                    UiHelpers.ShowInformation(string.Format(resources.GetString("HasShapeSelection_SelectAtLeast"), minShapes));
                else if (minShapes == maxShapes)
                    UiHelpers.ShowInformation(string.Format(resources.GetString("HasShapeSelection_SelectExactly"), minShapes));
                else
                    UiHelpers.ShowInformation(string.Format(resources.GetString("HasShapeSelection_SelectBetween"), minShapes, maxShapes));
            }
            return false;
        }

        /// <summary>
        /// The inner checks are called with showInfo false, so at most one combined message is
        /// shown, and only if neither kind of selection exists.
        /// </summary>
        public static bool HasShapeOrTextSelection(bool showInfo = true)
        {
            if (!HasActiveWindow(showInfo))
                return false;
            else if (HasShapeSelection(1, Int32.MaxValue, false) || HasTextSelection(false))
                return true;

            if (showInfo)
                UiHelpers.ShowInformation(resources.GetString("HasShapeOrTextSelection_InvalidSelection"));
            return false;
        }


        /// <summary>
        /// Returns true when the selection is SmartArt, or is a placeholder whose contained type is
        /// SmartArt. The information message is shown exactly when the result is true, so callers
        /// use a true result to reject the selection. Failures leave the result false, and no
        /// message is shown then.
        /// </summary>
        public static bool HasSmartArtSelection()
        {
            bool bIsSmartArt = false;
            DocumentWindow w = null;
            Selection sel = null;
            ShapeRange sr = null;
            PlaceholderFormat pf = null;
            try
            {
                w = PptApp.ActiveWindow;
                sel = w.Selection;
                if (sel != null)
                {
                    // Both conditions must hold: a shape-type selection that also reports a child
                    // shape range. Only then is the top-level ShapeRange inspected.
                    if (sel.Type == PpSelectionType.ppSelectionShapes && sel.HasChildShapeRange)
                    {
                        sr = sel.ShapeRange;
                        if (sr.Type == MsoShapeType.msoSmartArt)
                        {
                            bIsSmartArt = true;
                        }
                        else if (sr.Type == MsoShapeType.msoPlaceholder)
                        {
                            pf = sr.PlaceholderFormat;
                            if (pf.ContainedType == MsoShapeType.msoSmartArt)
                                bIsSmartArt = true;
                        }
                    }
                }
            }
            catch
            {
            }
            finally
            {
                if (pf != null)
                    Marshal.ReleaseComObject(pf);
                if (sr != null)
                    Marshal.ReleaseComObject(sr);
                if (sel != null)
                    Marshal.ReleaseComObject(sel);
                if (w != null)
                    Marshal.ReleaseComObject(w);
            }

            if (bIsSmartArt)
                UiHelpers.ShowInformation(resources.GetString("HasSmartArtSelection_InvalidSelection"));

            return bIsSmartArt;
        }



        /// <summary>
        /// Scans the table row by row, using the 1-based indexes COM expects, and stops at the
        /// first selected cell. An exception on one cell is swallowed and the scan moves on. An
        /// exception reading Rows or Columns ends the scan with false.
        /// </summary>
        public static bool HasCellSelection(Table tbl)
        {
            Rows rows = null;
            Columns cols = null;
            try
            {
                rows = tbl.Rows;
                cols = tbl.Columns;
                for (int i = 1; i <= rows.Count; i++)
                {
                    for (int j = 1; j <= cols.Count; j++)
                    {
                        Cell cl = null;
                        try
                        {
                            cl = tbl.Cell(i, j);
                            if (cl.Selected)
                                return true;
                        }
                        catch
                        {
                        }
                        finally
                        {
                            if (cl != null)
                                Marshal.ReleaseComObject(cl);
                        }
                    }
                }
            }
            catch
            {
            }
            finally
            {
                if (cols != null)
                    Marshal.ReleaseComObject(cols);
                if (rows != null)
                    Marshal.ReleaseComObject(rows);
            }
            return false;
        }
        /// <summary>
        /// Builds a zero-based [row, column] map of the cell Selected flags; cell (i, j) in COM
        /// lands at [i-1, j-1]. There is no catch here, so any COM failure reaches the caller once
        /// Rows and Columns have been released.
        /// </summary>
        public static bool[,] GetCellSelection(Table tbl)
        {
            Rows rows = null;
            Columns cols = null;
            try
            {
                rows = tbl.Rows;
                cols = tbl.Columns;
                bool[,] selectedCells = new bool[rows.Count,cols.Count];
                int iSelectedCells = 0;
                for (int i = 1; i <= rows.Count; i++)
                {
                    for (int j = 1; j <= cols.Count; j++)
                    {
                        Cell cl = null;
                        try
                        {
                            cl = tbl.Cell(i, j);
                            selectedCells[i - 1, j - 1] = cl.Selected;
                            if (cl.Selected)
                                iSelectedCells++;
                        }
                        finally
                        {
                            if (cl != null)
                                Marshal.ReleaseComObject(cl);
                        }
                    }
                }
                // For a 2x3 table with no cell selected, all six entries become true. Callers
                // therefore treat "no selection" the same as "whole table".
                if (iSelectedCells == 0) // nothing selected, so select all
                {
                    for (int i = 1; i <= rows.Count; i++)
                    {
                        for (int j = 1; j <= cols.Count; j++)
                        {
                            selectedCells[i - 1, j - 1] = true;
                        }
                    }
                }
                return selectedCells;
            }
            finally
            {
                if (cols != null)
                    Marshal.ReleaseComObject(cols);
                if (rows != null)
                    Marshal.ReleaseComObject(rows);
            }
        }

        /// <summary>
        /// Inspects the top-level ShapeRange's HasTable flag. Any exception, such as a selection
        /// without shapes, leaves the result false. The message appears only when showInfo is set
        /// and no table was found.
        /// </summary>
        public static bool HasTableSelection(bool showInfo)
        {
            bool bHasTable = false;
            DocumentWindow w = null;
            Selection sel = null;
            ShapeRange sr = null;
            try
            {
                w = PptApp.ActiveWindow;
                sel = w.Selection;
                if (sel != null)
                {
                    sr = sel.ShapeRange;
                    if (sr.HasTable == MsoTriState.msoTrue)
                    {
                        bHasTable = true;
                    }
                }
            }
            catch
            {
            }
            finally
            {
                if (sr != null)
                    Marshal.ReleaseComObject(sr);
                if (sel != null)
                    Marshal.ReleaseComObject(sel);
                if (w != null)
                    Marshal.ReleaseComObject(w);
            }

            if (showInfo && !bHasTable)
                UiHelpers.ShowInformation(resources.GetString("HasTableSelection_InvalidSelection"));

            return bHasTable;
        }

        /// <summary>
        /// Accepts a slide selection whose count lies in the range [minSlides, maxSlides], but only
        /// after the IsView check passes with the flag pattern given here. The window and selection
        /// are read outside the try, so failures there reach the caller.
        /// </summary>
        public static bool HasSlideSelection(int minSlides = 1, int maxSlides = int.MaxValue, bool showInfo = true)
        {
            if (!HasActiveWindow(showInfo))
                return false;

            if (!IsView(false, true, false, false, false, false, false, true, false, true, showInfo))
                return false;

            DocumentWindow w = PptApp.ActiveWindow;
            Selection sel = w.Selection;
            SlideRange sr = null;
            try
            {
                sr = sel.SlideRange;
                int iSlidesCount = sr.Count;
                // On success, all three COM objects are released before returning. The failure
                // path further down releases only sel and w.
                if (iSlidesCount >= minSlides && iSlidesCount <= maxSlides)
                {
                    Marshal.ReleaseComObject(sr);
                    Marshal.ReleaseComObject(sel);
                    Marshal.ReleaseComObject(w);
                    return true;
                }
            }
            catch
            { }

            if (showInfo)
            {
                // The message wording follows the same rules as in HasShapeSelection: "at least"
                // when maxSlides is MaxValue, "exactly" when the bounds are equal, and "between"
                // otherwise.
                if (maxSlides == Int32.MaxValue)
                    UiHelpers.ShowInformation(string.Format(resources.GetString("HasSlideSelection_SelectAtLeast"), minSlides));
                else if (minSlides == maxSlides)
                    UiHelpers.ShowInformation(string.Format(resources.GetString("HasSlideSelection_SelectExactly"), minSlides));
                else
                    UiHelpers.ShowInformation(string.Format(resources.GetString("HasSlideSelection_SelectBetween"), minSlides, maxSlides));
            }
            Marshal.ReleaseComObject(sel);
            Marshal.ReleaseComObject(w);
            return false;
        }

        /// <summary>
        /// Only the first shape of the selection is tested for the chart type. A failure getting
        /// the shape range or that shape leaves the result false. The window and its selection are
        /// read outside the try, so failures there reach the caller.
        /// </summary>
        public static bool HasChartSelection()
        {
            bool isChart = false;
            DocumentWindow w = PptApp.ActiveWindow;
            Selection sel = w.Selection;
            ShapeRange shapes = null;
            Shape shape = null;
            try
            {
                shapes = sel.ShapeRange;
                shape = shapes[1];
                isChart = shape.Type == MsoShapeType.msoChart;
            }
            catch
            {
            }
            finally
            {
                if (shape != null)
                {
                    try { Marshal.ReleaseComObject(shape); } catch { }
                }
                if (shapes != null)
                {
                    try { Marshal.ReleaseComObject(shapes); } catch { }
                }
            }

            Marshal.ReleaseComObject(sel);
            Marshal.ReleaseComObject(w);

            return isChart;
        }

        /// <summary>
        /// iTextLen stays -1 unless the selection type is text. A caret inside a text box gives a
        /// length of 0, which still counts as a text selection when minLength is 0. COM failures
        /// are logged, and the method then falls through to the "no text" outcome.
        /// </summary>
        public static bool HasTextSelection(bool showInfo = false, int minLength = 0, int maxLength = 2147483647)
        {
            if (!HasActiveWindow(showInfo))
                return false;

            DocumentWindow w = null;
            Selection sel = null;
            TextRange text = null;
            int iTextLen = -1;
            try
            {
                w = PptApp.ActiveWindow;
                sel = w.Selection;
                if (sel.Type == PpSelectionType.ppSelectionText)
                {
                    text = sel.TextRange;
                    iTextLen = text.Length;
                }
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
            finally
            {
                if (text != null)
                    Marshal.ReleaseComObject(text);
                if (sel != null)
                    Marshal.ReleaseComObject(sel);
                if (w != null)
                    Marshal.ReleaseComObject(w);
            }

            if (iTextLen != -1) // there is text selected
            {
                // Branch order decides the message. For example, with min 0, max 10 and a length
                // of 12, the MaxValue test fails and the min-is-zero test matches, so the message
                // is "up to 10". With min 0 and max 0, the "up to 0" wording also wins over
                // "exactly".
                if (iTextLen < minLength || iTextLen > maxLength)
                {
                    if (maxLength == Int32.MaxValue)
                    {
                        if (showInfo)
                            UiHelpers.ShowInformation(string.Format(resources.GetString("HasTextSelection_SelectAtLeast"), minLength));
                    }
                    else if (minLength == 0)
                    {
                        if (showInfo)
                            UiHelpers.ShowInformation(string.Format(resources.GetString("HasTextSelection_SelectUpTo"), maxLength));
                    }
                    else if (minLength == maxLength)
                    {
                        if (showInfo)
                            UiHelpers.ShowInformation(string.Format(resources.GetString("HasTextSelection_SelectExactly"), minLength));
                    }
                    else
                    {
                        if (showInfo)
                            UiHelpers.ShowInformation(string.Format(resources.GetString("HasTextSelection_SelectBetween"), minLength, maxLength));
                    }
                    return false;
                }
                else // text is correct length
                    return true;
            }

            // no text is selected
            if (showInfo)
                UiHelpers.ShowInformation(resources.GetString("HasTextSelection_NoTextSelected"));
            return false;
        }


        /// <summary>
        /// Scores every layout by its Levenshtein distance to name and returns the name with the
        /// lowest score. OrderBy is stable, so on a tie the layout enumerated first wins. An empty
        /// collection makes First throw before any layout keys are released.
        /// </summary>
        public static string GetCustomLayoutBestMatch(CustomLayouts cls, string name)
        {
            var clsLevenshtein = new Dictionary<CustomLayout, int>();
            foreach (CustomLayout cl in cls)
            {
                clsLevenshtein.Add(cl, StringHelpers.LevenshteinDistance(name, cl.Name));
            }
            string sBest = clsLevenshtein.OrderBy(kvp => kvp.Value).First().Key.Name;
            // The dictionary keys are the only references to the enumerated layouts, so they are
            // released here after the best name has been copied out as a string.
            foreach (var key in clsLevenshtein.Keys)
            {
                Marshal.ReleaseComObject(key);
            }
            return sBest;
        }



        /// <summary>
        /// Returns the tag value read through the shape's Tags indexer. It returns null when
        /// reading the tags throws, because sValue is never assigned.
        /// </summary>
        public static string GetTag(Shape shp, string name)
        {
            Tags t = null;
            string sValue = null;
            try
            {
                t = shp.Tags;
                return t[name];
            }
            catch
            {
            }
            finally
            {
                if (t != null)
                    Marshal.ReleaseComObject(t);
            }
            return sValue;
        }

		/// <summary>
		/// Any exception while reading HasTable is treated as "not a table".
		/// </summary>
		public static bool IsTable(Shape shp)
		{
			try
			{
				return shp.HasTable == MsoTriState.msoTrue;
			}
			catch { }
			return false;
		}

        /// <summary>
        /// Any exception while reading HasChart is treated as "not a chart".
        /// </summary>
        public static bool IsChart(Shape shp)
        {
            try
            {
                return shp.HasChart == MsoTriState.msoTrue;
            }
            catch { }
            return false;
        }


        /// <summary>
        /// Returns true when reading this one fixed tag name gives anything other than an empty
        /// string. Failures reading the tags return false.
        /// </summary>
        public static bool IsThinkCellShape(Shape shp)
        {
            Tags t = null;
            try
            {
                t = shp.Tags;
                if (t["THINKCELLSHAPEDONOTDELETE"] != "")
                    return true;
            }
            catch
            { }
            finally
            {
                if (t != null)
                    Marshal.ReleaseComObject(t);
            }
            return false;
        }

        /// <summary>
        /// Only selections of exactly one shape can match; the child shape range is preferred when
        /// it exists. The single shape is then passed to IsThinkCellShape.
        /// </summary>
        public static bool IsThinkCellTextSelection(Selection sel)
        {
            ShapeRange shapes = null;
            Shape shp = null;
            try
            {
                shapes = sel.HasChildShapeRange ? sel.ChildShapeRange : sel.ShapeRange;
                if (shapes.Count == 1)
                {
                    shp = shapes[1];
                    if (IsThinkCellShape(shp))
                        return true;
                }
            }
            catch
            { }
            finally
            {
                if (shp != null)
                    Marshal.ReleaseComObject(shp);
                if (shapes != null)
                    Marshal.ReleaseComObject(shapes);
            }

            return false;
        }

        /// <summary>
        /// Walks the cells in row-major order and returns the first selected one, without releasing
        /// it; the caller must release it. Cells that are not selected are released as the loop
        /// passes them. There is no try here, so COM failures reach the caller.
        /// </summary>
        public static Cell GetCurrentCell(Table table)
        {
            Cell cell = null;
            Rows rows = table.Rows;
            Columns cols = table.Columns;
            bool bFound = false;
            for (int i = 1; i <= rows.Count; i++)
            {
                for (int j = 1; j <= cols.Count; j++)
                {
                    cell = table.Cell(i, j);
                    if (cell.Selected)
                    {
                        bFound = true;
                        // This break leaves only the inner loop, so bFound is needed to stop the
                        // outer loop and keep the selected cell in the cell variable.
                        break;
                    }
                    Marshal.ReleaseComObject(cell);
                }
                if (bFound)
                    break;
            }
            Marshal.ReleaseComObject(rows);
            Marshal.ReleaseComObject(cols);
            return cell;
        }


        /// <summary>
        /// Returns the designs that no slide references. The slides are enumerated again for each
        /// design, and the scan stops at the first slide whose Design compares equal. Designs in
        /// the returned list are not released here; RemoveDesigns releases them after deleting
        /// them.
        /// </summary>
        public static List<Design> GetUnusedDesigns()
        {
            List<Design> unusedDesigns = new List<Design>();
            Presentation presentation = PptApp.ActivePresentation;
            Designs designs = presentation.Designs;
            Slides slides = presentation.Slides;
            foreach (Design design in designs)
            {
                bool bUsed = false;
                foreach (Slide slide in slides)
                {
                    if (slide.Design == design)
                    {
                        bUsed = true;
                        break;
                    }
                    Marshal.ReleaseComObject(slide);
                }
                if (!bUsed)
                    unusedDesigns.Add(design);
                else
                    Marshal.ReleaseComObject(design);
            }
            Marshal.ReleaseComObject(slides);
            Marshal.ReleaseComObject(designs);
            Marshal.ReleaseComObject(presentation);
            return unusedDesigns;
        }


        /// <summary>
        /// Deletes from the end of the list toward the start, releasing each design after its
        /// Delete call. A COMException ends the loop, so designs at lower indexes stay undeleted
        /// and unreleased. Only COM errors with a code other than the one tested here are reported,
        /// as warnings.
        /// </summary>
        public static void RemoveDesigns(List<Design> unusedDesigns)
        {
            try
            {
                for (int di = unusedDesigns.Count - 1; di >= 0; di--)
                {
                    Design design = unusedDesigns[di];
                    design.Delete();
                    Marshal.ReleaseComObject(design);
                }
            }
            catch (COMException ex)
            {
                if (ex.ErrorCode != -2147188160)
                    UiHelpers.ReportError(ex, EventLogEntryType.Warning);
            }
        }

        /// <summary>
        /// True only when PptApp.Visible is msoTrue. Any exception while reading it gives false.
        /// </summary>
        public static bool IsVisible 
        { 
            get 
            {
                bool bHasActiveWindow = false;
                try
                {
                    bHasActiveWindow = PptApp.Visible == MsoTriState.msoTrue;
                }
                catch { }
                return bHasActiveWindow;
            }
        }

        /// <summary>
        /// Returns true when any of three registry locations sets VBAOff to 1: the machine policy
        /// key, the machine key, or the user key, each built from PptAppVersion. A missing key
        /// gives null and a missing value gives the default 0, so neither case counts. Exceptions
        /// are logged and the method returns false. The warning is suppressed when silent is set.
        /// </summary>
        public static bool IsVBAOff(bool silent = false)
        {
            try
            {
                string progID = PptAppVersion;
                if ((Registry.GetValue("HKEY_LOCAL_MACHINE\\Software\\Policies\\Microsoft\\Office\\" + progID + "\\Common", "VBAOff", 0) as int?) == 1
                || (Registry.GetValue("HKEY_LOCAL_MACHINE\\Software\\Microsoft\\Office\\" + progID + "\\Common", "VBAOff", 0) as int?) == 1
                || (Registry.GetValue("HKEY_CURRENT_USER\\Software\\Microsoft\\Office\\" + progID + "\\Common", "VBAOff", 0) as int?) == 1
                )
                {
                    if (!silent)
                        UiHelpers.ShowWarning(Resources.Helpers.PowerPointHelpers.IsVBAOff_Warning, FormLocation.NearCursor);
                    return true;
                }
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
            return false;
        }


        /// <summary>
        /// Does nothing when PptApp is null; otherwise it starts a new undo entry in PowerPoint.
        /// </summary>
        public static void UndoFix()
        {
            // if you do something long in a macro, it will mess up the Undo function (Ctrl-Z) afterwards, unless you use this trick
            if (PptApp != null)
                PptApp.StartNewUndoEntry();
        }
    }
}
