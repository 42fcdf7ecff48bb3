using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using telteZo.Core;
using Office = Microsoft.Office.Core;

namespace telteZo.Helpers
{
    public static partial class PowerPointHelpers
    {
        #region "Commands"

        /// <summary>
        /// Runs a built-in PowerPoint command by its idMso, as if its ribbon button was clicked.
        /// </summary>
        public static void ExecuteMso(string idMso)
        {
            Office.CommandBars commandBars = PptApp.CommandBars;
            try
            {
                commandBars.ExecuteMso(idMso);
            }
            finally
            {
                Marshal.ReleaseComObject(commandBars);
            }
        }

        /// <summary>
        /// Whether a built-in toggle command (such as the ruler) is on.
        /// </summary>
        public static bool GetPressedMso(string idMso)
        {
            Office.CommandBars commandBars = PptApp.CommandBars;
            try
            {
                return commandBars.GetPressedMso(idMso);
            }
            finally
            {
                Marshal.ReleaseComObject(commandBars);
            }
        }

        /// <summary>
        /// The icon of a built-in command by its idMso, 32 by 32 pixels; null when Office has none.
        /// </summary>
        public static Bitmap GetImageMso(string idMso)
        {
            Office.CommandBars commandBars = PptApp.CommandBars;
            try
            {
                object picture = commandBars.GetImageMso(idMso, 32, 32);
                if (picture == null) return null;
                Image image = picture as Image ?? PictureConverter.ToImage(picture);
                return image == null ? null : new Bitmap(image);
            }
            catch (COMException)
            {
                return null;
            }
            finally
            {
                Marshal.ReleaseComObject(commandBars);
            }
        }

        /// <summary>
        /// Turns an OLE picture (IPictureDisp) into an Image.
        /// </summary>
        private class PictureConverter : AxHost
        {
            private PictureConverter() : base(string.Empty)
            {
            }

            public static Image ToImage(object pictureDisp) => GetPictureFromIPictureDisp(pictureDisp);
        }

        #endregion

        #region "Windows"

        /// <summary>
        /// The class name of PowerPoint's main window.
        /// </summary>
        public static string GetPowerPointFrameClass() => "PPTFrameClass";

        /// <summary>
        /// The top-level window that contains the given PowerPoint window.
        /// </summary>
        public static IntPtr GetTopLevelPowerPointHWND(int hwnd)
        {
            IntPtr current = (IntPtr)hwnd;
            IntPtr parent = WindowHelpers.GetParent(current);
            while (parent != IntPtr.Zero)
            {
                current = parent;
                parent = WindowHelpers.GetParent(current);
            }
            return current;
        }

        /// <summary>
        /// The size of the slide on screen in pixels, at the window's zoom and DPI.
        /// </summary>
        public static Size GetSlideSizeInPixels(DocumentWindow wnd)
        {
            Presentation pres = null;
            PageSetup pageSetup = null;
            Microsoft.Office.Interop.PowerPoint.View view = null;
            try
            {
                pres = wnd.Presentation;
                pageSetup = pres.PageSetup;
                view = wnd.View;
                float factor = view.Zoom / 100f * UiHelpers.GetDpi((IntPtr)wnd.HWND) / 72f;
                return new Size((int)Math.Round(pageSetup.SlideWidth * factor), (int)Math.Round(pageSetup.SlideHeight * factor));
            }
            finally
            {
                if (view != null) Marshal.ReleaseComObject(view);
                if (pageSetup != null) Marshal.ReleaseComObject(pageSetup);
                if (pres != null) Marshal.ReleaseComObject(pres);
            }
        }

        /// <summary>
        /// Whether the screen position lies on a scroll bar of the active window's slide pane.
        /// </summary>
        public static bool IsPositionInScrollBar(System.Drawing.Point position)
        {
            DocumentWindow docWindow = null;
            var isInScrollBar = false;
            try
            {
                docWindow = PptApp.ActiveWindow;
                var limits = GetSlideCanvas(docWindow);
                var verticalScrollBarWidth = UiHelpers.Zoom(SystemInformation.VerticalScrollBarWidth, docWindow.HWND);
                var horizontalScrollBarHeight = UiHelpers.Zoom(SystemInformation.HorizontalScrollBarHeight, docWindow.HWND);
                var slideSize = GetSlideSizeInPixels(docWindow);
                // A horizontal scroll bar is there only when the slide is taller than the canvas.
                var hasHorizontalScrollBar = limits.Height < slideSize.Height;
                if ((position.X >= limits.Right && position.X <= limits.Right + verticalScrollBarWidth) ||
                    (hasHorizontalScrollBar && position.Y >= limits.Bottom && position.Y <= limits.Bottom + horizontalScrollBarHeight))
                {
                    isInScrollBar = true;
                }
            }
            catch (Exception e) { UiHelpers.LogError(e); }
            finally
            {
                if (docWindow != null) Marshal.ReleaseComObject(docWindow);
            }
            return isInScrollBar;
        }

        /// <summary>
        /// Whether the presentation is shown in a window (code can open presentations without one).
        /// </summary>
        public static bool IsPresentationVisible(Presentation pres)
        {
            return HasWindows(pres);
        }

        #endregion

        #region "Clipboard"

        /// <summary>
        /// Pastes, trying again while PowerPoint reports the clipboard as not ready. True when a
        /// paste succeeded within the attempts; other errors pass on.
        /// </summary>
        public static bool TryPaste(Action paste, int attempts = 10, int delay = 100)
        {
            return TryPaste(() => { paste(); return true; }, out bool _, attempts, delay);
        }

        /// <summary>
        /// Pastes and hands back what the paste returned (for example the pasted ShapeRange).
        /// </summary>
        public static bool TryPaste<T>(Func<T> paste, out T result, int attempts = 10, int delay = 100)
        {
            result = default(T);
            for (int attempt = 1; attempt <= attempts; attempt++)
            {
                try
                {
                    result = paste();
                    return true;
                }
                catch (COMException ex)
                {
                    if (attempt == attempts)
                    {
                        UiHelpers.LogError(ex);
                        return false;
                    }
                    Thread.Sleep(delay);
                    System.Windows.Forms.Application.DoEvents();
                }
            }
            return false;
        }

        #endregion

        #region "Shapes"

        /// <summary>
        /// The members of a group shape; an empty list for any other shape. The caller releases
        /// them.
        /// </summary>
        public static List<Shape> GetGroupItems(Shape shp)
        {
            List<Shape> items = new List<Shape>();
            if (shp.Type != Office.MsoShapeType.msoGroup) return items;

            GroupShapes groupItems = shp.GroupItems;
            try
            {
                for (int i = 1; i <= groupItems.Count; i++) items.Add(groupItems[i]);
            }
            finally
            {
                Marshal.ReleaseComObject(groupItems);
            }
            return items;
        }

        /// <summary>
        /// Every shape of the collection, each group followed by its members. The caller releases
        /// them.
        /// </summary>
        public static List<Shape> GetAllShapes(this Shapes shapes)
        {
            List<Shape> all = new List<Shape>();
            foreach (Shape shp in shapes) AddWithGroupItems(all, shp);
            return all;
        }

        public static List<Shape> GetAllShapes(ShapeRange shapes)
        {
            List<Shape> all = new List<Shape>();
            foreach (Shape shp in shapes) AddWithGroupItems(all, shp);
            return all;
        }

        private static void AddWithGroupItems(List<Shape> all, Shape shp)
        {
            all.Add(shp);
            all.AddRange(GetGroupItems(shp));
        }

        /// <summary>
        /// Moves the shape to the given z-order position (1 is the back), one step at a time.
        /// </summary>
        public static void SetZOrderPosition(this Shape shp, int position)
        {
            int last = -1;
            while (shp.ZOrderPosition != position && shp.ZOrderPosition != last)
            {
                last = shp.ZOrderPosition;
                shp.ZOrder(shp.ZOrderPosition > position ? Office.MsoZOrderCmd.msoSendBackward : Office.MsoZOrderCmd.msoBringForward);
            }
        }

        /// <summary>
        /// Moves the shapes of the range so that the backmost of them takes the given position,
        /// keeping their order among themselves.
        /// </summary>
        public static void SetZOrderPosition(this ShapeRange shapes, int position)
        {
            List<Shape> ordered = shapes.Cast<Shape>().OrderBy(s => s.ZOrderPosition).ToList();
            for (int i = 0; i < ordered.Count; i++)
            {
                SetZOrderPosition(ordered[i], position + i);
                Marshal.ReleaseComObject(ordered[i]);
            }
        }

        /// <summary>
        /// Rotates the shape; false when this kind of shape can't be rotated.
        /// </summary>
        public static bool TryRotateShape(Shape shp, float rotation)
        {
            try
            {
                if (shp.Rotation != rotation) shp.Rotation = rotation;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Adds the text box the multiplied captions are copied from: no fill, no line, text
        /// growing with its content.
        /// </summary>
        public static Shape AddMasterTextBox(Shapes shps)
        {
            Shape txt = shps.AddTextbox(Office.MsoTextOrientation.msoTextOrientationHorizontal, 0f, 0f, 100f, 20f);
            TextFrame2 tf = txt.TextFrame2;
            tf.WordWrap = Office.MsoTriState.msoFalse;
            tf.AutoSize = Office.MsoAutoSize.msoAutoSizeShapeToFitText;
            Marshal.ReleaseComObject(tf);
            return txt;
        }

        /// <summary>
        /// Deletes the title placeholder of the slide, if it has one.
        /// </summary>
        public static void DeleteTitle(Shapes shapes)
        {
            if (shapes.HasTitle != Office.MsoTriState.msoTrue) return;
            Shape title = shapes.Title;
            title.Delete();
            Marshal.ReleaseComObject(title);
        }

        /// <summary>
        /// The first placeholder whose position and size are within epsilon points of the ones
        /// given; null when none is.
        /// </summary>
        public static Shape FindPlaceholder(Shapes shps, float left, float top, float width, float height, float epsilon)
        {
            Placeholders placeholders = shps.Placeholders;
            try
            {
                foreach (Shape ph in placeholders)
                {
                    if (Math.Abs(ph.Left - left) <= epsilon && Math.Abs(ph.Top - top) <= epsilon &&
                        Math.Abs(ph.Width - width) <= epsilon && Math.Abs(ph.Height - height) <= epsilon)
                    {
                        return ph;
                    }
                    Marshal.ReleaseComObject(ph);
                }
                return null;
            }
            finally
            {
                Marshal.ReleaseComObject(placeholders);
            }
        }

        /// <summary>
        /// Reads a list of placeholder types, by number or name, separated by commas, semicolons
        /// or blanks. Unknown entries are skipped.
        /// </summary>
        public static List<PpPlaceholderType> ParsePlaceholderTypes(string types)
        {
            List<PpPlaceholderType> result = new List<PpPlaceholderType>();
            if (string.IsNullOrWhiteSpace(types)) return result;

            foreach (string part in types.Split(new[] { ',', ';', ' ', '|' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (Enum.TryParse(part.Trim(), true, out PpPlaceholderType type) && !result.Contains(type)) result.Add(type);
            }
            return result;
        }

        /// <summary>
        /// Builds a freeform from a contour: the first entry is the start {x, y}; each further
        /// entry is {segment type, x, y} or {segment type, x1, y1, x2, y2, x3, y3} for a curve, and a
        /// plain {x, y} later on is a straight line to that point.
        /// </summary>
        public static Shape CreateFreeForm(Shapes shapes, List<float[]> contour)
        {
            float[] start = contour[0];
            FreeformBuilder builder = shapes.BuildFreeform(Office.MsoEditingType.msoEditingAuto, start[0], start[1]);
            try
            {
                foreach (float[] node in contour.Skip(1))
                {
                    if (node.Length == 2)
                        builder.AddNodes(Office.MsoSegmentType.msoSegmentLine, Office.MsoEditingType.msoEditingAuto, node[0], node[1]);
                    else if (node.Length == 3)
                        builder.AddNodes((Office.MsoSegmentType)(int)node[0], Office.MsoEditingType.msoEditingAuto, node[1], node[2]);
                    else
                        builder.AddNodes((Office.MsoSegmentType)(int)node[0], Office.MsoEditingType.msoEditingCorner, node[1], node[2], node[3], node[4], node[5], node[6]);
                }
                return builder.ConvertToShape();
            }
            finally
            {
                Marshal.ReleaseComObject(builder);
            }
        }

        /// <summary>
        /// Builds a freeform from its serialized outline (see ImageHelpers.ParseFreeform).
        /// </summary>
        public static Shape DeserializeFreeform(Shapes shapes, string serialized)
        {
            List<Tuple<char, PointF[]>> segments = ImageHelpers.ParseFreeform(serialized);
            PointF start = segments[0].Item2[0];
            FreeformBuilder builder = shapes.BuildFreeform(Office.MsoEditingType.msoEditingAuto, start.X, start.Y);
            try
            {
                foreach (Tuple<char, PointF[]> segment in segments.Skip(1))
                {
                    PointF[] p = segment.Item2;
                    switch (segment.Item1)
                    {
                        case 'M':
                        case 'L':
                            builder.AddNodes(Office.MsoSegmentType.msoSegmentLine, Office.MsoEditingType.msoEditingAuto, p[0].X, p[0].Y);
                            break;
                        case 'C':
                            builder.AddNodes(Office.MsoSegmentType.msoSegmentCurve, Office.MsoEditingType.msoEditingCorner, p[0].X, p[0].Y, p[1].X, p[1].Y, p[2].X, p[2].Y);
                            break;
                        case 'Z':
                            builder.AddNodes(Office.MsoSegmentType.msoSegmentLine, Office.MsoEditingType.msoEditingAuto, start.X, start.Y);
                            break;
                    }
                }
                return builder.ConvertToShape();
            }
            finally
            {
                Marshal.ReleaseComObject(builder);
            }
        }

        #endregion

        #region "Pictures"

        /// <summary>
        /// Crops a picture to a frame given as "width;height;left;top;offsetX;offsetY" in points:
        /// the frame is where the picture shows on the slide, the offsets move the picture
        /// within it. With fit, the picture is scaled to cover the frame keeping its aspect ratio;
        /// otherwise it keeps its size. An empty crop only fits the picture to its current frame.
        /// </summary>
        public static void CropImage(this Shape shp, string crop, bool fit)
        {
            PictureFormat pictureFormat = shp.PictureFormat;
            Office.Crop c = pictureFormat.Crop;
            try
            {
                float[] v = (crop ?? "").Split(';').Select(s => FileHelpers.ParseFloat(s, 0f)).ToArray();
                float width = v.Length > 0 && v[0] > 0 ? v[0] : c.ShapeWidth;
                float height = v.Length > 1 && v[1] > 0 ? v[1] : c.ShapeHeight;
                float left = v.Length > 2 && !string.IsNullOrWhiteSpace(crop) ? v[2] : c.ShapeLeft;
                float top = v.Length > 3 && !string.IsNullOrWhiteSpace(crop) ? v[3] : c.ShapeTop;

                if (fit)
                {
                    float scale = Math.Max(width / c.PictureWidth, height / c.PictureHeight);
                    c.PictureWidth *= scale;
                    c.PictureHeight *= scale;
                }
                c.ShapeWidth = width;
                c.ShapeHeight = height;
                c.ShapeLeft = left;
                c.ShapeTop = top;
                c.PictureOffsetX = v.Length > 4 ? v[4] : 0f;
                c.PictureOffsetY = v.Length > 5 ? v[5] : 0f;
            }
            finally
            {
                Marshal.ReleaseComObject(c);
                Marshal.ReleaseComObject(pictureFormat);
            }
        }

        /// <summary>
        /// The crop of each picture placeholder, kept by slide ID between Backup and Restore.
        /// </summary>
        private static readonly Dictionary<int, Dictionary<int, float[]>> placeholderCroppings = new Dictionary<int, Dictionary<int, float[]>>();

        /// <summary>
        /// Remembers the crop of the slide's pictures in placeholders, since a layout change
        /// resets it.
        /// </summary>
        public static void BackupPlaceholderCropping(Slide slide)
        {
            Dictionary<int, float[]> croppings = new Dictionary<int, float[]>();
            Shapes shapes = slide.Shapes;
            foreach (Shape shp in shapes)
            {
                try
                {
                    if (shp.Type == Office.MsoShapeType.msoPlaceholder && shp.PlaceholderFormat.ContainedType == Office.MsoShapeType.msoPicture)
                    {
                        PictureFormat pictureFormat = shp.PictureFormat;
                        Office.Crop c = pictureFormat.Crop;
                        croppings[shp.Id] = new[] { c.ShapeLeft, c.ShapeTop, c.ShapeWidth, c.ShapeHeight, c.PictureWidth, c.PictureHeight, c.PictureOffsetX, c.PictureOffsetY };
                        Marshal.ReleaseComObject(c);
                        Marshal.ReleaseComObject(pictureFormat);
                    }
                }
                catch (Exception ex)
                {
                    UiHelpers.LogError(ex);
                }
                finally
                {
                    Marshal.ReleaseComObject(shp);
                }
            }
            Marshal.ReleaseComObject(shapes);
            placeholderCroppings[slide.SlideID] = croppings;
        }

        /// <summary>
        /// Puts back the crop remembered by BackupPlaceholderCropping and forgets it.
        /// </summary>
        public static void RestorePlaceholderCropping(Slide slide)
        {
            if (!placeholderCroppings.TryGetValue(slide.SlideID, out Dictionary<int, float[]> croppings)) return;
            placeholderCroppings.Remove(slide.SlideID);

            Shapes shapes = slide.Shapes;
            foreach (Shape shp in shapes)
            {
                try
                {
                    if (croppings.TryGetValue(shp.Id, out float[] v))
                    {
                        PictureFormat pictureFormat = shp.PictureFormat;
                        Office.Crop c = pictureFormat.Crop;
                        c.PictureWidth = v[4];
                        c.PictureHeight = v[5];
                        c.ShapeLeft = v[0];
                        c.ShapeTop = v[1];
                        c.ShapeWidth = v[2];
                        c.ShapeHeight = v[3];
                        c.PictureOffsetX = v[6];
                        c.PictureOffsetY = v[7];
                        Marshal.ReleaseComObject(c);
                        Marshal.ReleaseComObject(pictureFormat);
                    }
                }
                catch (Exception ex)
                {
                    UiHelpers.LogError(ex);
                }
                finally
                {
                    Marshal.ReleaseComObject(shp);
                }
            }
            Marshal.ReleaseComObject(shapes);
        }

        #endregion

        #region "Text"

        /// <summary>
        /// The text of the shape's text frame; empty when it has none.
        /// </summary>
        public static string GetText(Shape shp)
        {
            if (shp.HasTextFrame != Office.MsoTriState.msoTrue) return string.Empty;

            TextFrame2 tf = shp.TextFrame2;
            try
            {
                if (tf.HasText != Office.MsoTriState.msoTrue) return string.Empty;
                Office.TextRange2 tr = tf.TextRange;
                string text = tr.Text;
                Marshal.ReleaseComObject(tr);
                return text;
            }
            finally
            {
                Marshal.ReleaseComObject(tf);
            }
        }

        /// <summary>
        /// All text on the slide (groups and tables included), one shape per line.
        /// </summary>
        public static string GetFullText(Slide slide)
        {
            Shapes shapes = slide.Shapes;
            try
            {
                return GetFullText(shapes.Cast<Shape>());
            }
            finally
            {
                Marshal.ReleaseComObject(shapes);
            }
        }

        /// <summary>
        /// All text of the shapes (groups and tables included), one shape per line.
        /// </summary>
        public static string GetFullText(ShapeRange shapes)
        {
            return GetFullText(shapes.Cast<Shape>());
        }

        private static string GetFullText(IEnumerable<Shape> shapes)
        {
            StringBuilder sb = new StringBuilder();
            foreach (Shape shp in shapes)
            {
                try
                {
                    AppendText(sb, shp);
                }
                finally
                {
                    Marshal.ReleaseComObject(shp);
                }
            }
            return sb.ToString().Trim();
        }

        private static void AppendText(StringBuilder sb, Shape shp)
        {
            if (shp.Type == Office.MsoShapeType.msoGroup)
            {
                foreach (Shape item in GetGroupItems(shp))
                {
                    AppendText(sb, item);
                    Marshal.ReleaseComObject(item);
                }
            }
            else if (shp.HasTable == Office.MsoTriState.msoTrue)
            {
                Table tbl = shp.Table;
                for (int r = 1; r <= tbl.Rows.Count; r++)
                {
                    for (int c = 1; c <= tbl.Columns.Count; c++)
                    {
                        Cell cell = tbl.Cell(r, c);
                        Shape cellShape = cell.Shape;
                        AppendText(sb, cellShape);
                        Marshal.ReleaseComObject(cellShape);
                        Marshal.ReleaseComObject(cell);
                    }
                }
                Marshal.ReleaseComObject(tbl);
            }
            else
            {
                string text = GetText(shp);
                if (!string.IsNullOrWhiteSpace(text)) sb.AppendLine(text.Replace('\r', ' ').Replace('\v', ' ').Trim());
            }
        }

        /// <summary>
        /// The old-style TextRange over the same characters as the TextRange2.
        /// </summary>
        public static TextRange GetTextRange(Office.TextRange2 tr2)
        {
            Shape shp = FindAncestor<Shape>(tr2);
            TextFrame tf = shp.TextFrame;
            TextRange all = tf.TextRange;
            try
            {
                return all.Characters(tr2.Start, tr2.Length);
            }
            finally
            {
                Marshal.ReleaseComObject(all);
                Marshal.ReleaseComObject(tf);
                Marshal.ReleaseComObject(shp);
            }
        }

        /// <summary>
        /// The whole text of the text frame the selection is in; null when it is in none.
        /// </summary>
        public static Office.TextRange2 GetSelectedTextRange2(Selection sel)
        {
            try
            {
                Office.TextRange2 selected = sel.TextRange2;
                TextFrame2 frame = FindAncestor<TextFrame2>(selected);
                Marshal.ReleaseComObject(selected);
                if (frame == null) return null;
                Office.TextRange2 all = frame.TextRange;
                Marshal.ReleaseComObject(frame);
                return all;
            }
            catch (COMException)
            {
                return null;
            }
        }

        /// <summary>
        /// The paragraph that holds the cursor position tr; null when it can't be found.
        /// </summary>
        public static Office.TextRange2 GetParagraphAtCursor(Selection sel, Office.TextRange2 tr)
        {
            Office.TextRange2 all = GetSelectedTextRange2(sel);
            if (all == null) return null;
            try
            {
                // Paragraphs end with \r; the cursor's paragraph is one more than the breaks before it.
                string text = all.Text;
                int before = Math.Max(0, Math.Min(text.Length, tr.Start - all.Start));
                int index = text.Take(before).Count(ch => ch == '\r') + 1;
                return all.get_Paragraphs(index, 1);
            }
            catch (COMException)
            {
                return null;
            }
            finally
            {
                Marshal.ReleaseComObject(all);
            }
        }

        /// <summary>
        /// Whether a text is a page number: digits, optionally (when allowDecorations) with a short
        /// word before them, dashes around them or a total after them ("Page 3", "- 3 -", "3/12",
        /// "3 of 12"). A master or layout shows the number as "‹#›".
        /// </summary>
        public static bool IsPageNumber(string text, bool allowDecorations)
        {
            if (string.IsNullOrWhiteSpace(text)) return false;
            text = text.Trim();
            if (Regex.IsMatch(text, @"^(\d+|‹#›)$")) return true;
            if (!allowDecorations) return false;

            return Regex.IsMatch(text, @"^(\p{L}{1,10}\.?\s*)?[-–]?\s*(\d+|‹#›)\s*[-–]?(\s*(/|\p{L}{1,5})\s*\d+)?$");
        }

        #endregion

        #region "Selection"

        /// <summary>
        /// The selected shapes as a grid [row, column], rows found by their vertical centres. Null
        /// when fewer than two shapes are selected or the rows have unequal lengths. Rows run top
        /// to bottom and columns left to right, with or without sort. The caller releases the shapes.
        /// </summary>
        public static Shape[,] GetSelectedShapeMatrix(bool sort)
        {
            DocumentWindow window = null;
            Selection selection = null;
            ShapeRange range = null;
            try
            {
                window = PptApp.ActiveWindow;
                selection = window.Selection;
                if (selection.Type != PpSelectionType.ppSelectionShapes) return null;
                range = selection.HasChildShapeRange ? selection.ChildShapeRange : selection.ShapeRange;
                List<Shape> shapes = range.Cast<Shape>().ToList();
                if (shapes.Count < 2)
                {
                    shapes.ForEach(s => Marshal.ReleaseComObject(s));
                    return null;
                }

                List<List<Shape>> rows = new List<List<Shape>>();
                foreach (Shape shp in shapes)
                {
                    float centre = shp.Top + shp.Height / 2;
                    List<Shape> row = rows.FirstOrDefault(r => Math.Abs(r[0].Top + r[0].Height / 2 - centre) < Math.Min(r[0].Height, shp.Height) / 2);
                    if (row == null) rows.Add(row = new List<Shape>());
                    row.Add(shp);
                }

                if (rows.Any(r => r.Count != rows[0].Count))
                {
                    shapes.ForEach(s => Marshal.ReleaseComObject(s));
                    return null;
                }

                // Always in place order: Swap moves the shapes, in selection order, onto these places.
                rows = rows.OrderBy(r => r.Min(s => s.Top)).Select(r => r.OrderBy(s => s.Left).ToList()).ToList();

                Shape[,] matrix = new Shape[rows.Count, rows[0].Count];
                for (int r = 0; r < rows.Count; r++)
                {
                    for (int c = 0; c < rows[r].Count; c++) matrix[r, c] = rows[r][c];
                }
                return matrix;
            }
            finally
            {
                if (range != null) Marshal.ReleaseComObject(range);
                if (selection != null) Marshal.ReleaseComObject(selection);
                if (window != null) Marshal.ReleaseComObject(window);
            }
        }

        #endregion

        #region "Slides and files"

        /// <summary>
        /// Replaces the notes text of the target slide with the one of the source slide.
        /// </summary>
        public static void CopyNotesPage(Slide source, Slide target)
        {
            if (source.HasNotesPage != Office.MsoTriState.msoTrue) return;

            Office.TextRange2 sourceText = GetNotesText(source);
            Office.TextRange2 targetText = GetNotesText(target);
            try
            {
                if (sourceText == null || targetText == null) return;
                targetText.Delete();
                if (sourceText.Length == 0) return;

                ClipboardHelpers.PreserveClipboard(() =>
                {
                    sourceText.Copy();
                    ClipboardHelpers.WaitForClipboard();
                    TryPaste(() => targetText.Paste());
                });
            }
            finally
            {
                if (sourceText != null) Marshal.ReleaseComObject(sourceText);
                if (targetText != null) Marshal.ReleaseComObject(targetText);
            }
        }

        /// <summary>
        /// The text of the notes body placeholder (the second placeholder of the notes page).
        /// </summary>
        private static Office.TextRange2 GetNotesText(Slide slide)
        {
            SlideRange notesPage = slide.NotesPage;
            Slide notes = notesPage[1];
            Shapes shapes = notes.Shapes;
            Placeholders placeholders = shapes.Placeholders;
            try
            {
                if (placeholders.Count < 2) return null;
                Shape body = placeholders[2];
                TextFrame2 tf = body.TextFrame2;
                Office.TextRange2 tr = tf.TextRange;
                Marshal.ReleaseComObject(tf);
                Marshal.ReleaseComObject(body);
                return tr;
            }
            finally
            {
                Marshal.ReleaseComObject(placeholders);
                Marshal.ReleaseComObject(shapes);
                Marshal.ReleaseComObject(notes);
                Marshal.ReleaseComObject(notesPage);
            }
        }

        /// <summary>
        /// Makes the slide's footer, slide number and date follow its master again.
        /// </summary>
        public static void ResetHeadersFooters(Slide slide)
        {
            Master master = slide.Master;
            HeadersFooters masterHf = master.HeadersFooters;
            HeadersFooters slideHf = slide.HeadersFooters;
            try
            {
                HeaderFooter masterFooter = masterHf.Footer, slideFooter = slideHf.Footer;
                slideFooter.Visible = masterFooter.Visible;
                if (masterFooter.Visible == Office.MsoTriState.msoTrue) slideFooter.Text = masterFooter.Text;
                slideHf.SlideNumber.Visible = masterHf.SlideNumber.Visible;
                slideHf.DateAndTime.Visible = masterHf.DateAndTime.Visible;
                Marshal.ReleaseComObject(slideFooter);
                Marshal.ReleaseComObject(masterFooter);
            }
            catch (Exception ex)
            {
                // layouts without these placeholders
                UiHelpers.LogError(ex);
            }
            finally
            {
                Marshal.ReleaseComObject(slideHf);
                Marshal.ReleaseComObject(masterHf);
                Marshal.ReleaseComObject(master);
            }
        }

        /// <summary>
        /// Saves a copy of the presentation, marked as a save from code so the save handlers leave
        /// it alone.
        /// </summary>
        public static void SaveCopyAs(Presentation pres, string fileName, PpSaveAsFileType fileType = PpSaveAsFileType.ppSaveAsDefault,
            Office.MsoTriState embedTrueTypeFonts = Office.MsoTriState.msoTriStateMixed, Office.MsoTriState readOnlyRecommended = Office.MsoTriState.msoFalse)
        {
            bool savingFromCode = SavingFromCode;
            SavingFromCode = true;
            try
            {
                if (readOnlyRecommended == Office.MsoTriState.msoTrue)
                {
                    // only PowerPoint versions with SaveCopyAs2 can mark the copy read-only recommended
                    pres.GetType().InvokeMember("SaveCopyAs2", BindingFlags.InvokeMethod, null, pres,
                        new object[] { fileName, fileType, embedTrueTypeFonts, readOnlyRecommended });
                }
                else
                {
                    pres.SaveCopyAs(fileName, fileType, embedTrueTypeFonts);
                }
            }
            finally
            {
                SavingFromCode = savingFromCode;
            }
        }

        /// <summary>
        /// Writes the slide alone into a new file: a copy of its presentation reduced to that
        /// slide, and to the given shapes when there are any. Without headerFooter, the footer,
        /// slide number and date are taken off the slide.
        /// </summary>
        public static void ExtractSlide(Slide slide, string fileName, ShapeRange shapes, bool headerFooter)
        {
            Presentation pres = (Presentation)slide.Parent;
            string temp = Path.Combine(Paths.CreateTransientFolder(), Path.GetFileName(fileName));
            HashSet<int> keepShapes = shapes == null ? null : new HashSet<int>(shapes.Cast<Shape>().Select(s => { int id = s.Id; Marshal.ReleaseComObject(s); return id; }));
            int slideId = slide.SlideID;
            Presentation copy = null;
            try
            {
                SaveCopyAs(pres, temp);
                Presentations presentations = PptApp.Presentations;
                copy = presentations.Open(temp, Office.MsoTriState.msoFalse, Office.MsoTriState.msoFalse, Office.MsoTriState.msoFalse);
                Marshal.ReleaseComObject(presentations);

                Slides slides = copy.Slides;
                for (int i = slides.Count; i >= 1; i--)
                {
                    Slide s = slides[i];
                    if (s.SlideID != slideId) s.Delete();
                    else
                    {
                        Shapes slideShapes = s.Shapes;
                        for (int j = slideShapes.Count; j >= 1; j--)
                        {
                            Shape shp = slideShapes[j];
                            if ((keepShapes != null && !keepShapes.Contains(shp.Id)) || (!headerFooter && IsHeaderFooter(shp))) shp.Delete();
                            Marshal.ReleaseComObject(shp);
                        }
                        Marshal.ReleaseComObject(slideShapes);
                    }
                    Marshal.ReleaseComObject(s);
                }
                Marshal.ReleaseComObject(slides);

                SavingFromCode = true;
                copy.SaveAs(fileName);
            }
            finally
            {
                SavingFromCode = false;
                if (copy != null)
                {
                    copy.Close();
                    Marshal.ReleaseComObject(copy);
                }
                Marshal.ReleaseComObject(pres);
                try { File.Delete(temp); } catch (IOException) { }
            }
        }

        private static bool IsHeaderFooter(Shape shp)
        {
            if (shp.Type != Office.MsoShapeType.msoPlaceholder) return false;
            PlaceholderFormat format = shp.PlaceholderFormat;
            PpPlaceholderType type = format.Type;
            Marshal.ReleaseComObject(format);
            return type == PpPlaceholderType.ppPlaceholderFooter || type == PpPlaceholderType.ppPlaceholderSlideNumber || type == PpPlaceholderType.ppPlaceholderDate;
        }

        /// <summary>
        /// Takes the file off PowerPoint's list of disabled items, so it can be opened again;
        /// true when it was on the list.
        /// </summary>
        public static bool DeleteFromDisabledItems(string fullPath)
        {
            bool removed = false;
            string keyPath = string.Format(CultureInfo.InvariantCulture, @"Software\Microsoft\Office\{0}\PowerPoint\Resiliency\DisabledItems", PptApp.Version);
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(keyPath, true))
            {
                if (key == null) return false;
                foreach (string name in key.GetValueNames())
                {
                    // Each value is a binary record holding the file path in UTF-16.
                    if (key.GetValue(name) is byte[] data &&
                        Encoding.Unicode.GetString(data).IndexOf(fullPath, StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        key.DeleteValue(name);
                        removed = true;
                    }
                }
            }
            return removed;
        }

        #endregion

        #region "Other"

        /// <summary>
        /// Frees COM wrappers no longer used, so PowerPoint can let go of the objects behind them.
        /// </summary>
        public static void CollectGarbage()
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }

        /// <summary>
        /// Whether the object has a property of that name (COM objects included).
        /// </summary>
        public static bool MemberExists(object obj, string name)
        {
            if (obj == null) return false;
            if (obj.GetType().GetProperty(name) != null) return true;
            return TypeDescriptor.GetProperties(obj).Find(name, false) != null;
        }

        #endregion
    }
}
