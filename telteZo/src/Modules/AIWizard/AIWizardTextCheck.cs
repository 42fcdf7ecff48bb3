using System;
using System.Collections;
using System.Runtime.InteropServices;

using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;

using telteZo.Helpers;
using TextFrame2 = Microsoft.Office.Interop.PowerPoint.TextFrame2;

namespace telteZo.Modules.AIWizard
{
    using Presentation = Microsoft.Office.Interop.PowerPoint.Presentation;
    /// <summary>
    /// Reports whether slides, shapes or a selection contain text the assistant can work on,
    /// skipping agenda slides, date, footer and slide-number placeholders, think-cell shapes and
    /// the add-in's timeline and agenda shapes.
    /// </summary>
    public static class AIWizardTextCheck
    {
        /// <summary>
        /// Set only when an empty text range is found, so the caller can insert text there; they
        /// keep the last empty range found and are never reset here.
        /// </summary>
        public static int SlideIndex = -1;
        public static Microsoft.Office.Core.TextRange2 TextRange = null;

        public static ESelectedText CheckAll(bool includeNotes = false)
        {
            return CheckAllTextRanges(PowerPointHelpers.PptApp.ActivePresentation, includeNotes);
        }

        public static ESelectedText CheckSelected(bool includeNotes = false)
        {
            return CheckSelectedTextRanges(includeNotes);
        }

        private static ESelectedText CheckAllTextRanges(Presentation pres, bool includeNotes)
        {
            Slides slides = null;

            try
            {
                ESelectedText seltxt = ESelectedText.None;

                slides = pres.Slides;

                seltxt = CheckTextRanges(slides, includeNotes);

                return seltxt;
            }
            finally
            {
                if (slides != null)
                {
                    Marshal.ReleaseComObject(slides);
                }
            }
        }

        private static ESelectedText CheckSelectedTextRanges(bool includeNotes = false)
        {
            DocumentWindow docWindow = null;
            Selection sel = null;
            SlideRange sldrng = null;
            Slide sld = null;
            ShapeRange shprng = null;
            Shape shp = null;
            ESelectedText seltxt = ESelectedText.None;

            try
            {
                docWindow = PowerPointHelpers.PptApp.ActiveWindow;
                sel = docWindow.Selection;

                sldrng = sel.SlideRange;

                // Only the first slide of the slide range is checked for shape and text
                // selections.
                switch (sel.Type)
                {
                    case PpSelectionType.ppSelectionSlides:

                        seltxt = CheckTextRanges(sldrng, includeNotes);

                        break;

                    case PpSelectionType.ppSelectionShapes:

                        shprng = sel.HasChildShapeRange ? sel.ChildShapeRange : sel.ShapeRange;

                        // COM collections are 1-based, so index 1 is the first slide.
                        sld = sldrng[1];
                        if (IsAgendaSlide(sld))
                        {
                            seltxt = ESelectedText.None;
                            break;
                        }

                        seltxt = CheckTextRanges(sld.SlideIndex, shprng, includeNotes);
                        break;

                    case PpSelectionType.ppSelectionText:

                        Microsoft.Office.Core.TextRange2 txtrng = sel.TextRange2;

                        sld = sldrng[1];
                        if(IsAgendaSlide(sld))
                        {
                            seltxt = ESelectedText.None;
                            break;
                        }

                        shprng = sel.HasChildShapeRange ? sel.ChildShapeRange : sel.ShapeRange;
                        shp = shprng[1];

                        // An empty text selection is treated as a caret position to write at,
                        // while a selection of only whitespace counts as no text.
                        if (txtrng.Text.Length == 0)
                        {
                            // this is a bit of a hack
                            seltxt = ESelectedText.Caret;
                            SlideIndex = sld.SlideIndex;
                            // This range is kept rather than released, because the caller uses it
                            // after this method returns.
                            TextRange = txtrng;
                        }
                        else if (!string.IsNullOrWhiteSpace(txtrng.Text))
                        {
                            seltxt = ESelectedText.AtLeastOne;
                        }
                        else
                        {
                            seltxt = ESelectedText.None;
                        }

                        break;

                    case PpSelectionType.ppSelectionNone:
                    default:

                        seltxt = ESelectedText.None;
                        break;
                }

                return seltxt;
            }
            finally
            {
                if (shp != null)
                {
                    Marshal.ReleaseComObject(shp);
                }
                if (shprng != null)
                {
                    Marshal.ReleaseComObject(shprng);
                }
                if (sld != null)
                {
                    Marshal.ReleaseComObject(sld);
                }
                if (sldrng != null)
                {
                    Marshal.ReleaseComObject(sldrng);
                }
                if (sel != null)
                {
                    Marshal.ReleaseComObject(sel);
                }
                if (docWindow != null)
                {
                    Marshal.ReleaseComObject(docWindow);
                }
            }
        }

        /// <summary>
        /// Stops at the first slide whose shapes give any result other than None, so a Caret on an
        /// earlier slide wins over text on a later one.
        /// </summary>
        private static ESelectedText CheckTextRanges(IEnumerable sldrng, bool includeNotes)
        {
            ESelectedText seltxt = ESelectedText.None;

            foreach (Microsoft.Office.Interop.PowerPoint.Slide sld in sldrng)
            {
                if (!IsAgendaSlide(sld))
                {
                    seltxt = CheckTextRanges(sld.SlideIndex, sld.Shapes, includeNotes);

                    if (seltxt != ESelectedText.None)
                    {
                        Marshal.ReleaseComObject(sld);
                        break;
                    }
                    Marshal.ReleaseComObject(sld);
                }
            }

            return seltxt;
        }

        private static bool IsAgendaSlide(Microsoft.Office.Interop.PowerPoint.Slide slide)
        {
            bool isAgendaWizardSlide = false;

            Tags tags = null;

            try
            {
                // A slide whose Tags cannot be read is treated as not being an agenda slide.
                try
                {
                    tags = slide.Tags;
                }
                catch
                {
                }

                if (tags != null)
                {
                    for (int jj = 1; jj <= tags.Count; jj++)
                    {
                        string tagname = slide.Tags.Name(jj);
                        string tagvalue = slide.Tags.Value(jj);

                        // Any tag whose name starts with this prefix marks the slide as created by
                        // the add-in; the comparison is case-sensitive here, unlike the shape
                        // checks.
                        if (tagname.StartsWith("RENDAVO_SLIDEID"))
                        {
                            isAgendaWizardSlide = true;

                            break;
                        }
                    }
                }
            }
            finally
            {
                if (tags != null)
                {
                    Marshal.ReleaseComObject(tags);
                }
            }

            return isAgendaWizardSlide;
        }

        private static ESelectedText CheckTextRanges(int slideIndex, Shapes shps, bool includeNotes)
        {
            ESelectedText seltxt = ESelectedText.None;

            // Unlike the selection overload, this loop only stops on real text; a Caret result is
            // overwritten by the shapes that follow, so the returned value is that of the last
            // shape unless text was found.
            foreach (Shape shp in shps)
            {
                seltxt = CheckTextRanges(slideIndex, shp, shp, null, includeNotes);

                if (seltxt == ESelectedText.AtLeastOne)
                {
                    Marshal.ReleaseComObject(shp);
                    break;
                }
                Marshal.ReleaseComObject(shp);
            }

            return seltxt;
        }

        private static ESelectedText CheckTextRanges(int slideIndex, ShapeRange shprng, bool includeNotes)
        {
            ESelectedText seltxt = ESelectedText.None;

            foreach (Shape shp in shprng)
            {
                seltxt = CheckTextRanges(slideIndex, shp, shp, null, includeNotes);

                // For a shape selection any non-None result, including Caret, ends the search.
                if (seltxt != ESelectedText.None)
                {
                    Marshal.ReleaseComObject(shp);
                    break;
                }
                Marshal.ReleaseComObject(shp);
            }

            return seltxt;
        }

        /// <summary>
        /// Handles groups recursively, tables cell by cell and plain text frames; topShp and
        /// tableOffset are carried along but not read here.
        /// </summary>
        private static ESelectedText CheckTextRanges(int slideIndex, Shape topShp, Shape shp, Tuple<float, float> tableOffset, bool includeNotes)
        {
            if (IsShapeGenerallyIgnored(shp)) { return ESelectedText.None; }

            ESelectedText seltxt = ESelectedText.None;

            if (PowerPointHelpers.IsGroup(shp))
            {
                foreach (Shape shpItem in PowerPointHelpers.GetGroupItems(shp))
                {
                    seltxt = CheckTextRanges(slideIndex, topShp, shpItem, tableOffset, includeNotes);
                    if (seltxt != ESelectedText.None)
                    {
                        Marshal.ReleaseComObject(shpItem);
                        break;
                    }
                    Marshal.ReleaseComObject(shpItem);
                }
            }
            else if (PowerPointHelpers.IsTable(shp))
            {
                Table table = null;
                try
                {
                    table = shp.Table;
                    seltxt = CheckTextRanges(slideIndex, shp, table);
                }
                finally
                {
                    if (table != null)
                    {
                        Marshal.ReleaseComObject(table);
                    }
                }
            }
            else if (shp.HasTextFrame == MsoTriState.msoTrue)
            {
                TextFrame2 txtfrm = null;
                TextRange2 txtrng = null;
                try
                {
                    txtfrm = shp.TextFrame2;
                    txtrng = txtfrm.TextRange;
                    if (txtrng.Text.Length == 0)
                    {
                        // this is a bit of a hack
                        seltxt = ESelectedText.Caret;
                        SlideIndex = slideIndex;
                        // Not released in the finally below: the range must stay usable through
                        // this static field.
                        TextRange = txtrng;
                    }
                    else
                    {
                        if (!string.IsNullOrWhiteSpace(txtrng.Text))
                        {
                            seltxt = ESelectedText.AtLeastOne;
                        }
                        else
                        {
                            seltxt = ESelectedText.None;
                        }
                    }
                }
                finally
                {
                    if (txtrng != null)
                    {
                        Marshal.ReleaseComObject(txtrng);
                    }
                    if (txtfrm != null)
                    {
                        Marshal.ReleaseComObject(txtfrm);
                    }
                }
            }

            return seltxt;
        }

        /// <summary>
        /// Any failure while reading the placeholder type, name or tags is swallowed and the shape
        /// is then judged by the checks that remain.
        /// </summary>
        private static bool IsShapeGenerallyIgnored(Shape shp)
        {
            if (PowerPointHelpers.IsThinkCellShape(shp)) { return true; }

            // ignore placeholders
            PlaceholderFormat phFmt = null;
            try
            {
                if (shp.Type == MsoShapeType.msoPlaceholder)
                {
                    phFmt = shp.PlaceholderFormat;
                    if (phFmt.Type == PpPlaceholderType.ppPlaceholderDate ||
                        phFmt.Type == PpPlaceholderType.ppPlaceholderFooter ||
                        phFmt.Type == PpPlaceholderType.ppPlaceholderSlideNumber)
                    {
                        return true;
                    }
                }
            }
            catch
            {
            }
            finally
            {
                if (phFmt != null)
                {
                    Marshal.ReleaseComObject(phFmt);
                }
            }

            string shpName = string.Empty;
            try
            {
                shpName = shp.Name;
            }
            catch
            {
            }

            // Upper-casing first makes the name prefix check case-insensitive.
            if (shpName.ToUpper().StartsWith("RENDAVO_TIMELINE", StringComparison.Ordinal)) { return true; }

            // ignore our metadata
            bool isEe4pShape = false;
            Tags tags = null;
            try
            {
                // Tags whose names start with the agenda or timeline prefix mark shapes the
                // assistant must not edit.
                tags = shp.Tags;

                for (int jj = 1; jj <= tags.Count; jj++)
                {
                    string tagname = tags.Name(jj);
                    string tagvalue = tags.Value(jj);
                    if (tagname.ToUpper().StartsWith("RENDAVO_AGENDAWIZARD", StringComparison.Ordinal))
                    {
                        isEe4pShape = true;
                        break;
                    }
                    else if (tagname.ToUpper().StartsWith("RENDAVO_TIMELINE", StringComparison.Ordinal))
                    {
                        isEe4pShape = true;
                        break;
                    }
                }
            }
            catch
            {
            }
            finally
            {
                if (tags != null)
                {
                    Marshal.ReleaseComObject(tags);
                }
            }

            return isEe4pShape;
        }

        /// <summary>
        /// Checks only the selected cells when any cell is selected, and every cell when none is.
        /// </summary>
        private static ESelectedText CheckTextRanges(int slideIndex, Shape topShp, Table table)
        {
            Rows tableRows = null;
            Columns tableCols = null;
            Cell tableCell = null;
            Shape shp = null;
            Tuple<float, float> tableOffset = null;
            ESelectedText seltxt = ESelectedText.None;
            Shape tableShp = null;

            try
            {
                tableShp = (Shape)table.Parent;
                tableOffset = new Tuple<float, float>(tableShp.Left, tableShp.Top);
                tableRows = table.Rows;
                tableCols = table.Columns;
                // The array is 0-based while table rows and columns are 1-based, hence the minus
                // one on each index.
                bool[,] seltxts = new bool[tableRows.Count, tableCols.Count];
                // Despite its name this flag is true only while no cell is selected, switching the
                // second pass to check every cell.
                bool atleastone = true;

                for (int rr = 1; rr <= tableRows.Count; rr++)
                {
                    for (int cc = 1; cc <= tableCols.Count; cc++)
                    {
                        tableCell = table.Cell(rr, cc);
                        seltxts[rr - 1, cc - 1] = tableCell.Selected;

                        if (seltxts[rr - 1, cc - 1])
                        {
                            atleastone = false;
                        }
                    }
                }

                for (int rr = 1; rr <= tableRows.Count; rr++)
                {
                    for (int cc = 1; cc <= tableCols.Count; cc++)
                    {
                        if (seltxts[rr - 1, cc - 1] || atleastone)
                        {
                            tableCell = table.Cell(rr, cc);
                            shp = tableCell.Shape;
                            // Notes are never checked for table cells.
                            seltxt = CheckTextRanges(slideIndex, topShp, shp, tableOffset, false);
                            if (seltxt != ESelectedText.None)
                            {
                                break;
                            }
                        }
                    }
                    if (seltxt != ESelectedText.None)
                    {
                        break;
                    }
                }

            }
            finally
            {
                if (shp != null)
                {
                    Marshal.ReleaseComObject(shp);
                }
                if (tableCell != null)
                {
                    Marshal.ReleaseComObject(tableCell);
                }
                if (tableCols != null)
                {
                    Marshal.ReleaseComObject(tableCols);
                }
                if (tableRows != null)
                {
                    Marshal.ReleaseComObject(tableRows);
                }
                if (tableShp != null)
                {
                    Marshal.ReleaseComObject(tableShp);
                }
            }

            return seltxt;
        }
    }
}
