using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using telteZo.Helpers;
using Point = System.Drawing.Point;
using Rectangle = System.Drawing.Rectangle;

namespace telteZo.Modules.WaterfallWizard
{
    public partial class WaterfallOverlay
    {
        /// <summary>
        /// Thread keyboard hook: Delete (key down) raises Delete and is swallowed; every other key
        /// goes on to PowerPoint.
        /// </summary>
        private IntPtr KeyboardHookProc(int nCode, IntPtr wParam, IntPtr lParam)
        {
            if (nCode >= 0 && (lParam.ToInt64() & 0x80000000) == 0 && (Keys)wParam.ToInt64() == Keys.Delete)
            {
                Delete?.Invoke(this, EventArgs.Empty);
                return (IntPtr)1;
            }
            return CallNextHookEx(keyboardHandle, nCode, wParam, lParam);
        }

        private void HookKeyboard()
        {
            if (keyboardHandle == IntPtr.Zero)
                keyboardHandle = SetWindowsHookEx(WH_KEYBOARD, KeyboardHookProcedure, IntPtr.Zero, GetCurrentThreadId());
        }

        private void UnhookKeyboard()
        {
            if (keyboardHandle != IntPtr.Zero && UnhookWindowsHookEx(keyboardHandle))
                keyboardHandle = IntPtr.Zero;
        }

        private float PixelsToPointsX(float pix) => pix / scaleX;

        private float PixelsToPointsY(float pix) => pix / scaleY;

        /// <summary>
        /// Lays both forms over the chart shape with a zoomed 20-pixel border, clipped to the slide
        /// canvas (the screen when it cannot be measured), and takes the window's pixels-per-point
        /// scale.
        /// </summary>
        private void UpdateSizeAndPosition()
        {
            if (Waterfall.Shape == null) return;
            Rectangle limits, shapeRect;
            int border;
            DocumentWindow docWindow = null;
            try
            {
                docWindow = PowerPointHelpers.PptApp.ActiveWindow;
                try
                {
                    limits = PowerPointHelpers.GetSlideCanvas(docWindow);
                }
                catch
                {
                    // Without a measurable slide canvas the overlay is clipped to the screen.
                    limits = Screen.FromHandle(Handle).Bounds;
                }
                scaleX = (docWindow.PointsToScreenPixelsX(1000f) - docWindow.PointsToScreenPixelsX(0f)) / 1000f;
                scaleY = (docWindow.PointsToScreenPixelsY(1000f) - docWindow.PointsToScreenPixelsY(0f)) / 1000f;
                if (scaleX <= 0) scaleX = 1;
                if (scaleY <= 0) scaleY = 1;
                border = UiHelpers.Zoom(20, docWindow.HWND);
                // While the chart is resized by dragging, the tracked rectangle stands for the shape.
                shapeRect = dragForm && dragType != DragType.Move
                    ? PowerPointHelpers.GetShapeRect(docWindow, waterfallShapeRect.X, waterfallShapeRect.Y, waterfallShapeRect.Width, waterfallShapeRect.Height)
                    : PowerPointHelpers.GetShapeRect(docWindow, Waterfall.Shape);
            }
            catch
            {
                return;
            }
            finally
            {
                if (docWindow != null) Marshal.ReleaseComObject(docWindow);
            }
            int x = Math.Max(shapeRect.Left - border, limits.Left);
            int y = Math.Max(shapeRect.Top - border, limits.Top);
            int width = Math.Min(shapeRect.Right + border, limits.Right) - x;
            int height = Math.Min(shapeRect.Bottom + border, limits.Bottom) - y;
            overlay.ShapeRect = shapeRect;
            overlay.Center = shapeRect.Left + shapeRect.Width / 2 - x;
            overlay.Mitte = shapeRect.Top + shapeRect.Height / 2 - y;
            if (width <= 0 || height <= 0) return;
            Location = new Point(x, y);
            ClientSize = new Size(width, height);
            overlay.Location = Location;
            overlay.ClientSize = ClientSize;
        }

        /// <summary>
        /// The frame handle under the pointer: a side (resize) when within the overlay's radius of the
        /// middle of a side, else nothing.
        /// </summary>
        private void SetCursorsDragForm()
        {
            int radius = overlay.Radius > 0 ? overlay.Radius : WaterfallHelpers.Zoom(6);
            Point p = PointToClient(Cursor.Position);
            int center = overlay.Center, mitte = overlay.Mitte;
            int border = WaterfallHelpers.Zoom(10);
            dragType = DragType.None;
            if (Math.Abs(p.Y - mitte) <= radius && Math.Abs(p.X - border) <= radius) dragType = DragType.Left;
            else if (Math.Abs(p.Y - mitte) <= radius && Math.Abs(ClientSize.Width - border - p.X) <= radius) dragType = DragType.Right;
            else if (Math.Abs(p.X - center) <= radius && Math.Abs(p.Y - border) <= radius) dragType = DragType.Up;
            else if (Math.Abs(p.X - center) <= radius && Math.Abs(ClientSize.Height - border - p.Y) <= radius) dragType = DragType.Down;
            SetCursor(dragType == DragType.Left || dragType == DragType.Right ? Cursors.SizeWE
                : dragType == DragType.Up || dragType == DragType.Down ? Cursors.SizeNS : Cursors.Default);
        }

        /// <summary>
        /// Follows the drag from where it began (pixels to points): a move takes the chart shape
        /// along; a resize only tracks the new rectangle (waterfallShapeRect), which the shape takes
        /// on mouse up. The overlay is realigned either way.
        /// </summary>
        private void DragForm()
        {
            float dx = PixelsToPointsX(offset.X), dy = PixelsToPointsY(offset.Y);
            float x = startPositionShape.X, y = startPositionShape.Y, w = Waterfall.Shape.Width, h = Waterfall.Shape.Height;
            switch (dragType)
            {
                case DragType.Left: waterfallShapeRect = new RectangleF(x + dx, y, Math.Max(1, w - dx), h); break;
                case DragType.Right: waterfallShapeRect = new RectangleF(x, y, Math.Max(1, w + dx), h); break;
                case DragType.Up: waterfallShapeRect = new RectangleF(x, y + dy, w, Math.Max(1, h - dy)); break;
                case DragType.Down: waterfallShapeRect = new RectangleF(x, y, w, Math.Max(1, h + dy)); break;
                default:
                    Waterfall.Shape.Left = x + dx;
                    Waterfall.Shape.Top = y + dy;
                    break;
            }
            UpdateSizeAndPosition();
        }

        /// <summary>
        /// Over the legend the left/right edge (within the resize zone) offers a resize, anywhere
        /// else a move.
        /// </summary>
        private void SetCursorsLegend()
        {
            if (dragTypeLegend != DragType.None) return;
            var r = GetScreenRect(PowerPointHelpers.PptApp.ActiveWindow, selectedLegendRect);
            int zone = WaterfallHelpers.Zoom(5);
            var p = Cursor.Position;
            SetCursor(Math.Abs(p.X - r.Left) <= zone || Math.Abs(p.X - r.Right) <= zone ? Cursors.SizeWE : Cursors.SizeAll);
        }

        /// <summary>
        /// The smallest legend (one element a row) and the largest (all elements in one row) that a
        /// resize may reach.
        /// </summary>
        private void GetLegendLimit()
        {
            if (legendeRectList.Count == 0) return;
            float w = legendeRectList.Max(r => r.Width), h = legendeRectList.Max(r => r.Height);
            minSelectedLegendRect = new RectangleF(selectedLegendRect.Left, selectedLegendRect.Top, w, h * legendeRectList.Count);
            maxSelectedLegendRect = new RectangleF(selectedLegendRect.Left, selectedLegendRect.Top, legendeRectList.Sum(r => r.Width), h);
        }

        /// <summary>
        /// Moves the legend rectangle with the pointer, or resizes it within the limits, and takes as
        /// many columns as elements fit into the new width.
        /// </summary>
        private void DragLegend()
        {
            float dx = PixelsToPointsX(offset.X), dy = PixelsToPointsY(offset.Y);
            var s = startSelectedLegendRect;
            if (dragTypeLegend == DragType.Move)
            {
                selectedLegendRect = new RectangleF(s.Left + dx, s.Top + dy, s.Width, s.Height);
                return;
            }
            float width = dragTypeLegend == DragType.Left ? s.Width - dx : s.Width + dx;
            if (maxSelectedLegendRect.Width > 0)
                width = Math.Max(minSelectedLegendRect.Width, Math.Min(maxSelectedLegendRect.Width, width));
            int cols = 0;
            float sum = 0;
            foreach (var r in legendeRectList)
            {
                sum += r.Width;
                if (sum > width) break;
                cols++;
            }
            selectedLegendNumCol = Math.Max(1, cols);
            float left = dragTypeLegend == DragType.Left ? s.Right - width : s.Left;
            selectedLegendRect = new RectangleF(left, s.Top, width, s.Height);
        }

        /// <summary>
        /// The places a moved label may take around its column segment (ptRect): above, below, left,
        /// right, and centred when the text fits into the segment's width.
        /// </summary>
        private void CalculatePossibleRects(bool fitTextH)
        {
            float w = selectedLabel.Width, h = selectedLabel.Height;
            float cx = ptRect.Left + ptRect.Width / 2, cy = ptRect.Top + ptRect.Height / 2;
            RectTop = new RectangleF(cx - w / 2, ptRect.Top - h, w, h);
            RectBottom = new RectangleF(cx - w / 2, ptRect.Bottom, w, h);
            RectLeft = new RectangleF(ptRect.Left - w, cy - h / 2, w, h);
            RectRight = new RectangleF(ptRect.Right, cy - h / 2, w, h);
            RectCenter = fitTextH ? new RectangleF(cx - w / 2, cy - h / 2, w, h) : RectangleF.Empty;
        }

        /// <summary>Whether the label's text is no wider than its column segment.</summary>
        private bool FitTextH(TextRange2 textRange) => textRange.BoundWidth <= ptRect.Width;

        /// <summary>Sets an axis title from label markup: plain text, bold/italic/underline from its tags.</summary>
        private void SetAxisTitleText(AxisTitle axisTitle, string text)
        {
            axisTitle.Text = text.HtmlToPlainText();
            var font = axisTitle.Font;
            font.Bold = text.Contains("<b>");
            font.Italic = text.Contains("<i>");
            font.Underline = text.Contains("<u>") ? 2 : -4142;
            Marshal.ReleaseComObject(font);
        }

        private CurrentTextProperty GetPtLabelTextProperty()
        {
            var xPoint = Waterfall.GetXmlElement(chartPoint);
            var text = WaterfallHelpers.FormatText(xPoint?.GetAttribute("label") ?? "", Waterfall.Layout.xChartLabelsFont);
            return new CurrentTextProperty(text, Waterfall.GetChartLabelFontSize(xPoint), FileHelpers.ParseInt(xPoint?.GetAttribute("numberFormat"), 1));
        }

        private CurrentTextProperty GetTotalLabelTextProperty() => GetTotalLabelTextProperty(selectedTotalLabels.Count > 0 ? selectedTotalLabels[0] : 1);

        /// <summary>The total label of column col (1-based) with its font size.</summary>
        private CurrentTextProperty GetTotalLabelTextProperty(int col)
        {
            var xColumn = Waterfall.XmlDocument.SelectNodes("/rendavo/waterfall/columns/column")[col - 1] as XmlElement;
            var xFont = Waterfall.Layout.xTotalLabelsFont;
            float size = FileHelpers.ParseFloat(xFont?.GetAttribute("size"), 10);
            size = FileHelpers.ParseFloat(xColumn?.GetAttribute("totalLabelFontSize"), size);
            return new CurrentTextProperty(WaterfallHelpers.FormatText(xColumn?.GetAttribute("totalLabel") ?? "", xFont), size);
        }

        /// <summary>The first selected header (category) label.</summary>
        private CurrentTextProperty GetAxisLabelTextProperty()
        {
            int col = selectedHeaders.Count > 0 ? selectedHeaders[0] : 1;
            var xColumn = Waterfall.XmlDocument.SelectNodes("/rendavo/waterfall/columns/column")[col - 1] as XmlElement;
            var xFont = Waterfall.Layout.xAxisCategoryFont;
            float size = FileHelpers.ParseFloat(xFont?.GetAttribute("size"), 10);
            return new CurrentTextProperty(WaterfallHelpers.FormatText(xColumn?.GetAttribute("label") ?? "", xFont), size);
        }

        /// <summary>The title of the axis under the pointer, as stored or as the layout gives it.</summary>
        private CurrentTextProperty GetAxisTitleTextProperty()
        {
            var axisType = posInCategoryAxisTitle || posInCategoryAxis ? AxisType.Category : AxisType.Values;
            var xAxis = Waterfall.GetAxis(axisType);
            var xDefault = axisType == AxisType.Category ? Waterfall.Layout.xAxisCategoryTitle : Waterfall.Layout.xAxisValuesTitle;
            var xFont = axisType == AxisType.Category ? Waterfall.Layout.xAxisCategoryTitleFont : Waterfall.Layout.xAxisValuesTitleFont;
            string text = xAxis != null && xAxis.HasAttribute("title") ? xAxis.GetAttribute("title") : WaterfallHelpers.FormatText(xDefault?.GetAttributeInCurrentCulture("text") ?? "", xFont);
            float size = FileHelpers.ParseFloat(xFont?.GetAttribute("size"), 10);
            size = FileHelpers.ParseFloat(xAxis?.GetAttribute("titleFontSize"), size);
            return new CurrentTextProperty(text, size);
        }

        /// <summary>The tick labels of the axis under the pointer: B/I/U from the chart font.</summary>
        private CurrentTextProperty GetAxisTextProperty()
        {
            var axisType = posInCategoryAxis ? AxisType.Category : AxisType.Values;
            var tp = Waterfall.GetAxisTextProperty(axisType);
            var text = (tp.Bold ? "<b>" : "") + (tp.Italic ? "<i>" : "") + (tp.Underline ? "<u>" : "") + tp.Text;
            var xFont = axisType == AxisType.Category ? Waterfall.Layout.xAxisCategoryFont : Waterfall.Layout.xAxisValuesFont;
            return new CurrentTextProperty(text, FileHelpers.ParseFloat(xFont?.GetAttribute("size"), 10));
        }

        /// <summary>The legend font with the size stored for the legend.</summary>
        private CurrentTextProperty GetLegendTextProperty()
        {
            var xFont = Waterfall.Layout.xLegendFont;
            var xData = (XmlElement)Waterfall.XmlDocument.SelectSingleNode("/rendavo/waterfall/data");
            float size = FileHelpers.ParseFloat(xFont?.GetAttribute("size"), 16);
            size = FileHelpers.ParseFloat(xData?.GetAttribute("legendFontSize"), size);
            return new CurrentTextProperty(WaterfallHelpers.FormatText("formatText", xFont), size);
        }

        /// <summary>
        /// Edits the text of the selected legend entry: the series label in the XML and in the chart
        /// workbook, then redraws the legend.
        /// </summary>
        private void SetSeriesText_Click(object sender, EventArgs e)
        {
            const string prefix = "rendavo_waterfall_legend_Text_";
            var key = selectedLegendElementsRect.Keys.FirstOrDefault(k => k.StartsWith(prefix));
            if (key == null || !int.TryParse(key.Substring(prefix.Length), out int serie)) return;
            var xSeries = Waterfall.XmlDocument.SelectNodes("/rendavo/waterfall/data/series")[serie - 1] as XmlElement;
            if (xSeries == null) return;
            try
            {
                UnhookKeyboard();
                var property = GetLegendTextProperty();
                textForm = new WaterfallSetTextForm(new CurrentTextProperty(xSeries.GetAttribute("label"), property.FontSize), LabelType.LegendSerie);
                var p = WaterfallHelpers.GetDialogLocation(selectedLegendElementsRect[key], textForm);
                PowerPointHelpers.GlueFormToPosition(textForm, new Point(p.X, p.Y + 3));
                if (textForm.ShowDialog(PowerPointHelpers.IWin32Window()) == DialogResult.OK)
                {
                    xSeries.SetAttribute("label", textForm.TextRes);
                    Waterfall.Save();
                    WriteInExcel(textForm.TextRes, serie + 1, 1);
                    Waterfall.UpdateWaterfall(legendRestruct: true);
                    NoHighlights();
                }
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
            finally
            {
                HookKeyboard();
                if (textForm != null)
                {
                    textForm.Dispose();
                    textForm = null;
                }
            }
        }
    }
}
