/*
 * Overwrites the text of shapes in the current PowerPoint selection with a given string. The
 * public Iterate reads the active window's selection and, depending on its type, hands a slide
 * range, a shape range or a single shape to private overloads. Every path ends in the Shape
 * overload, which descends into table cells and group members and sets each text frame's text.
 * Each COM object it obtains is released with Marshal.ReleaseComObject in a finally block.
 * Per-shape errors are logged through UiHelpers.LogError, so one failing shape does not stop the
 * others.
 */
using System;
using Microsoft.Office.Interop.PowerPoint;
using System.Runtime.InteropServices;
using telteZo.Helpers;
using MsoTriState = Microsoft.Office.Core.MsoTriState;
using MsoShapeType = Microsoft.Office.Core.MsoShapeType;

namespace telteZo.Modules.ExpertTools
{
    public static class DeleteOrReplaceAllTextsIterator
    {
        /// <summary>
        /// Only slide, shape and text selections are handled; any other selection type, such as
        /// none, returns without changes.
        /// </summary>
        public static void Iterate(string text, bool includeEmpty)
        {
            // All COM references start as null before the try, so the finally block can release
            // whichever of them were acquired before an exception.
            DocumentWindow activeWindow = null;
            Selection selection = null;
            ShapeRange shapeRange = null;
            SlideRange slideRange = null;
            Shape shape = null;
            Table table = null;
            Rows rows = null;
            Columns cols = null;

            try
            {
                activeWindow = PowerPointHelpers.PptApp.ActiveWindow;
                selection = activeWindow.Selection;
                if (selection.Type == PpSelectionType.ppSelectionSlides)
                {
                    // For slide selections every shape on every selected slide is processed, not
                    // just selected shapes.
                    slideRange = selection.SlideRange;
                    Iterate(slideRange, text, includeEmpty);
                }
                else if (selection.Type == PpSelectionType.ppSelectionShapes)
                {
                    // When the selection is inside a group, ChildShapeRange holds the selected
                    // members, so only those are changed rather than the whole group.
                    if (selection.HasChildShapeRange)
                        shapeRange = selection.ChildShapeRange;
                    else
                        shapeRange = selection.ShapeRange;
                    Iterate(shapeRange, text, includeEmpty);
                }
                else if (selection.Type == PpSelectionType.ppSelectionText)
                {
                    if (selection.HasChildShapeRange)
                        shapeRange = selection.ChildShapeRange;
                    else
                        shapeRange = selection.ShapeRange;

                    // COM collections are 1-based; for a text selection only the first shape of
                    // the range is processed.
                    shape = shapeRange[1];
                    // When the text cursor is inside a table, only the cells that report Selected
                    // are changed, and the others keep their text.
                    if (shape.HasTable == MsoTriState.msoTrue)
                    {
                        table = shape.Table;
                        rows = table.Rows;
                        cols = table.Columns;
                        for (var r = 1; r <= rows.Count; r++)
                        {
                            for (var c = 1; c <= cols.Count; c++)
                            {
                                Cell cell = null;
                                Shape cellShape = null;
                                // Each cell has its own try, so a failure on one cell is logged
                                // and the loop moves on to the next cell.
                                try
                                {
                                    cell = table.Cell(r, c);
                                    if (cell.Selected)
                                    {
                                        cellShape = cell.Shape;
                                        // Passing true for tableCell skips the group branch of the
                                        // Shape overload for the cell's shape.
                                        Iterate(cellShape, text, includeEmpty, true);
                                    }
                                }
                                catch (Exception e)
                                {
                                    UiHelpers.LogError(e);
                                }
                                finally
                                {
                                    if (cellShape != null)
                                        Marshal.ReleaseComObject(cellShape);
                                    if (cell != null)
                                        Marshal.ReleaseComObject(cell);
                                }
                            }
                        }
                    }
                    else
                    {
                        Iterate(shape, text, includeEmpty);
                    }
                }
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
            finally
            {
                // References are released roughly in reverse order of acquisition, from table
                // parts back to the window.
                if (cols != null)
                    Marshal.ReleaseComObject(cols);
                if (rows != null)
                    Marshal.ReleaseComObject(rows);
                if (table != null)
                    Marshal.ReleaseComObject(table);
                if (shape != null)
                    Marshal.ReleaseComObject(shape);
                if (slideRange != null)
                    Marshal.ReleaseComObject(slideRange);
                if (shapeRange != null)
                    Marshal.ReleaseComObject(shapeRange);
                if (selection != null)
                    Marshal.ReleaseComObject(selection);
                if (activeWindow != null)
                    Marshal.ReleaseComObject(activeWindow);
            }
        }

        /// <summary>
        /// Each slide produced by the enumerator is released in the finally block, even when
        /// reading its Shapes collection throws.
        /// </summary>
        private static void Iterate(SlideRange sldrng, string text, bool includeEmpty)
        {
            foreach (Slide sld in sldrng)
            {
                Shapes shapes = null;
                try
                {
                    shapes = sld.Shapes;
                    foreach (Shape shape in shapes)
                    {
                        try
                        {
                            Iterate(shape, text, includeEmpty);
                        }
                        catch (Exception e)
                        {
                            UiHelpers.LogError(e);
                        }
                        finally
                        {
                            // Each enumerated shape is released after processing, whether or not
                            // Iterate threw.
                            Marshal.ReleaseComObject(shape);
                        }
                    }
                }
                catch (Exception e)
                {
                    UiHelpers.LogError(e);
                }
                finally
                {
                    if (shapes != null)
                        Marshal.ReleaseComObject(shapes);
                    Marshal.ReleaseComObject(sld);
                }
            }
        }

        /// <summary>
        /// Each shape in the range is processed and released independently, with exceptions logged
        /// per shape.
        /// </summary>
        private static void Iterate(ShapeRange shprng, string text, bool includeEmpty)
        {
            foreach (Shape shape in shprng)
            {
                try
                {
                    Iterate(shape, text, includeEmpty);
                }
                catch (Exception e)
                {
                    UiHelpers.LogError(e);
                }
                finally
                {
                    Marshal.ReleaseComObject(shape);
                }
            }
        }

        /// <summary>
        /// Checks run in a fixed order: tables first, then groups (skipped when tableCell is true),
        /// then text frames. Shapes matching none of these are left unchanged.
        /// </summary>
        private static void Iterate(Shape shp, string text, bool includeEmpty, bool tableCell = false)
        {
            if (PowerPointHelpers.IsTable(shp))
            {
                Table table = null;
                // do we have a selection of cells within the table
                bool cellSelection = false;
                // The first pass only decides whether any cell is selected. The second pass then
                // changes either the selected cells or, when none is selected, every cell.
                try
                {
                    table = shp.Table;
                    for (var r = 1; r <= table.Rows.Count; r++)
                    {
                        for (var c = 1; c <= table.Columns.Count; c++)
                        {
                            Cell cell = null;
                            try
                            {
                                cell = table.Cell(r, c);
                                // Once a selected cell is found, cellSelection stays true and the
                                // break below leaves the column loop.
                                if (cell.Selected)
                                    cellSelection = true;
                            }
                            finally
                            {
                                if (cell != null)
                                    Marshal.ReleaseComObject(cell);
                            }

                            if (cellSelection)
                                break;
                        }
                    }

                    for (var r = 1; r <= table.Rows.Count; r++)
                    {
                        for (var c = 1; c <= table.Columns.Count; c++)
                        {
                            Cell cell = null;
                            Shape cellShape = null;
                            try
                            {
                                cell = table.Cell(r, c);
                                // Example: in a 2x2 table with only cell (1,2) selected, only that
                                // cell's text is replaced. With no cell selected, all four cells
                                // are replaced.
                                if (!cellSelection || cell.Selected)
                                {
                                    cellShape = cell.Shape;
                                    // The cell's shape goes back through this overload with
                                    // tableCell true, so it reaches the text-frame branch.
                                    Iterate(cellShape, text, includeEmpty, true);
                                }
                            }
                            finally
                            {
                                if (cellShape != null)
                                    Marshal.ReleaseComObject(cellShape);
                                if (cell != null)
                                    Marshal.ReleaseComObject(cell);
                            }
                        }
                    }
                }
                finally
                {
                    if (table != null)
                        Marshal.ReleaseComObject(table);
                }
            }
            else if (!tableCell && shp.Type == MsoShapeType.msoGroup)
            {
                // Each group member is recursed into with tableCell false, so tables and groups
                // nested inside the group are handled too, and each member is released after its
                // call.
                foreach (Shape shape in PowerPointHelpers.GetGroupItems(shp))
                {
                    Iterate(shape, text, includeEmpty);
                    Marshal.ReleaseComObject(shape);
                }
            }
            else if (shp.HasTextFrame == MsoTriState.msoTrue)
            {
                TextFrame2 textFrame = null;
                Microsoft.Office.Core.TextRange2 textRange = null;
                try
                {
                    // TextFrame2 and TextRange2 are the Office core text objects; assigning Text
                    // replaces the whole content of the frame.
                    textFrame = shp.TextFrame2;
                    textRange = textFrame.TextRange;
                    // With includeEmpty false, frames whose text is null, empty or only whitespace
                    // are skipped. For example, a frame holding "  " is left alone, while "Hi"
                    // becomes the new text.
                    if (includeEmpty || !string.IsNullOrWhiteSpace(textRange.Text))
                        textRange.Text = text;
                }
                finally
                {
                    if (textRange != null)
                        Marshal.ReleaseComObject(textRange);
                    if (textFrame != null)
                        Marshal.ReleaseComObject(textFrame);
                }
            }
        }
    }
}
