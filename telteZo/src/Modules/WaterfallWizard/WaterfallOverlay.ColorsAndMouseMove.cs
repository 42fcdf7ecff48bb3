/*
 * Handles colour changes and mouse-move dragging on the waterfall chart overlay form. Picking a
 * colour paints the selected points, writes the matching result colours into the waterfall XML,
 * saves, rebuilds the legend and then strips slide update information from PowerPoint. Choosing a
 * colour scheme clears the per-point colours in the XML before the chart is rebuilt. The
 * mouse-move handler reads selection state held on the form (selected label, legend, arrows, unit,
 * form drag). It turns the first drag movement into a drag mode, and the drag helpers carry out
 * later moves. Cursor changes go through SetCursor so the chosen cursor is also kept in
 * currentCursor.
 */
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Web.WebView2.Core;
using PdfSharp.Drawing;
using telteZo;
using telteZo.Helpers;
using static telteZo.Helpers.DpiHelpers;
using telteZo.Properties;
using static telteZo.Modules.WaterfallWizard.Waterfall;
using System.Runtime.InteropServices;
using Point = System.Drawing.Point;

namespace telteZo.Modules.WaterfallWizard {
    public partial class WaterfallOverlay : Form {
        /// <summary>
        /// Builds the dialog's starting colour. It uses chartPoint's own colour when chartPoint.X
        /// is non-zero, and otherwise the layout palette colour for currentSerie, replaced by a
        /// stored result colour if there is one. The dialog runs inside a system-aware DPI context,
        /// and an empty colour from it means nothing is changed.
        /// </summary>
        private void ColorPicker_Click(object sender, EventArgs e) {
            Color currentColor, color;
            LegendPosition legendePosition;
            using (new DPIContextBlock(DPI_AWARENESS_CONTEXT_SYSTEM_AWARE)) {
                currentColor = Color.White;
                if (chartPoint.X != 0) {
                    currentColor = Waterfall.GetPtProperty(chartPoint).Color.FromRgb();
                } else {
                    // Series numbers are 1-based and wrap around the palette; with four palette
                    // entries, series 5 gives (5 - 1) % 4 = 0, the first colour.
                    int index = (currentSerie - 1) % Waterfall.Layout.dicColors.Count;
                    int intColor = ColorHelpers.ToRgb(WaterfallHelpers.ToColor(Waterfall.Layout.dicColors[index].GetAttribute("value")));
                    WaterfallColor storedColor = this.Waterfall.GetResultColorFromXml(currentSerie, false);
                    string resultColor = (storedColor != null) ? storedColor.Value : "";
                    // The stored result colour replaces the palette colour only when it is present
                    // and parses as an integer RGB value.
                    if (!string.IsNullOrEmpty(resultColor)) {
                        int value = -1;
                        if (int.TryParse(resultColor, out value)) {
                            intColor = value;
                        }
                    }
                    currentColor = intColor.FromRgb();
                }
                color = WaterfallHelpers.ShowColorDialog(currentColor);
            }
            if (color == Color.Empty) {
                return;
            }
            // Order matters: the colour goes onto the selected points first, then the XML result
            // colours are synced, and the waterfall is saved before the legend is rebuilt.
            this.Waterfall.SetColor(color, selectedPoints);
            SetResultColorInXml();
            this.Waterfall.Save();
            legendePosition = this.Waterfall.GetLegendPosition();
            if (legendePosition != LegendPosition.No) {
                this.Waterfall.UpdateLegend(legendePosition);
            }

            var pptApplication = PowerPointHelpers.PptApp;
            Microsoft.Office.Interop.PowerPoint.Presentation pptPresentation = pptApplication.ActivePresentation;
            // Removes slide update information from the active presentation, then releases the
            // Presentation COM reference taken here before calling UndoFix.
            pptPresentation.RemoveDocumentInformation(Microsoft.Office.Interop.PowerPoint.PpRemoveDocInfoType.ppRDISlideUpdateInformation);
            Marshal.ReleaseComObject(pptPresentation);
            PowerPointHelpers.UndoFix();
        }

        /// <summary>
        /// Sorts the selected points by the total entry of their column. A point whose total[Y - 1]
        /// is -1 adds its series, found from X and Y, to seriesList. Any other point adds its
        /// 1-based column Y to pointsList, and both lists skip duplicates.
        /// </summary>
        private void SetResultColorInXml() {
            // Series list used when selected points is total.
            // Points list used when selected point is other than total part 
            // ( it doesn't mean that all the points are used, some serie can not have been modified).
            List<int> seriesList = new List<int>();
            List<int> pointsList = new List<int>();
            foreach (Point point in selectedPoints) {
                int serie = Waterfall.GetSerieWf(point.X, point.Y);

                if (Waterfall.total[point.Y - 1] == -1) {
                    if (!seriesList.Contains(serie)) {
                        seriesList.Add(serie);
                    }
                } else {
                    if (!pointsList.Contains(point.Y)) {
                        pointsList.Add(point.Y);
                    }
                }
            }

            // Each collected series gets its result colour written back together with its
            // contrast, but only when that colour is present and parses as an integer.
            foreach (int serie in seriesList) {
                WaterfallColor colorObj = Waterfall.GetResultColorFromXml(serie, true);
                string resultColor = (colorObj != null) ? colorObj.Value : "";
                if (!string.IsNullOrEmpty(resultColor)) {
                    int color = -1;
                    if (int.TryParse(resultColor, out color)) {
                        Waterfall.SetSerieColorInXml(serie, color, colorObj.Contrast);
                    }
                }
            }

            // Any number of points of the other kind leads to a single total-colour update from
            // the columns colour; an empty or non-numeric value leaves the XML unchanged.
            if (pointsList.Count > 0) {
                string resultColor = Waterfall.GetColumnsColorFromXml();
                if (!string.IsNullOrEmpty(resultColor)) {
                    int color = -1;
                    if (int.TryParse(resultColor, out color)) {
                        Waterfall.SetTotalColorInXml(color);
                    }
                }
            }

        }

        /// <summary>
        /// Applies the WaterfallColor stored in the clicked menu item's Tag to the tick label font
        /// of the primary category axis. Each COM object in the chain is released in reverse order
        /// of acquisition.
        /// </summary>
        private void Color_CategoryAxis_Click(object sender, EventArgs e) {
            var itemSelected = ((ToolStripMenuItem)sender);
            var item = itemSelected.Tag as WaterfallColor;
            Axes axes = Waterfall.pptCht.Axes(System.Type.Missing, XlAxisGroup.xlPrimary);
            Axis axis = axes.Item(XlAxisType.xlCategory, XlAxisGroup.xlPrimary);
            var tickLabels = axis.TickLabels;
            var tickFont = tickLabels.Font;
            tickFont.Color = item.Color;
            Marshal.ReleaseComObject(tickFont);
            Marshal.ReleaseComObject(tickLabels);
            Marshal.ReleaseComObject(axis);
            Marshal.ReleaseComObject(axes);
        }

        private void ColorSchemes_Click(object sender, EventArgs e) {
            // The menu item's Tag carries the scheme id, which is applied to the layout and
            // recorded on the waterfall root element as colorschemeId.
            string selectedItem = ((ToolStripMenuItem)sender).Tag as string;
            Waterfall.Layout.SetColorScheme(selectedItem);
            var rootNode = (XmlElement)Waterfall.XmlDocument.SelectSingleNode("/rendavo/waterfall");
            rootNode.SetAttribute("colorschemeId", selectedItem);
            var seriesNode = rootNode.SelectNodes("data/series");
            int totalSeries = seriesNode.Count;
            // Clears the colour override and contrast colour of each point in every series so the
            // new scheme shows through. XmlNodeList indexing returns null past the end, so the
            // null check skips series that have fewer points than numCols.
            for (int i = 0, len = Waterfall.numCols; i < len; i++) {
                for (int j = 0; j < totalSeries; j++) {
                    var serieNode = (((XmlElement)seriesNode[j]).SelectNodes("point")[i] as XmlElement);

                    if (serieNode != null) {
                        serieNode.SetAttribute("color", "");
                        serieNode.RemoveAttribute("contrastColor");
                    }
                }
            }
            // changedColorscheme is set only around this update and reset right after, so it reads
            // true during UpdateWaterfall and false at other times.
            this.Waterfall.changedColorscheme = true;
            this.Waterfall.UpdateWaterfall(update: true);
            this.Waterfall.changedColorscheme = false;
        }

        /// <summary>
        /// Nothing is tracked without a chart shape. The else-if chain picks one target in priority
        /// order: draggable label, legend, idle hover, axis title, total and CAGR difference
        /// arrows, line value arrow, level difference arrow parts, then the unit marker. For most
        /// targets, the first move with CanDrag true only switches the target's drag type from None
        /// to Move.
        /// </summary>
        private void WaterfallOverlay_MouseMove(object sender, MouseEventArgs e) {
            if (Waterfall.Shape == null) {
                return;
            }
            // offset is measured in screen coordinates, from startPosition to the current cursor
            // position.
            this.offset = new Point(Cursor.Position.X - startPosition.X, Cursor.Position.Y - startPosition.Y);
            SettingsButtonMouseMove();

            if (selectedLabel != null && CanDrag(e)) {
                // permitir arrastrar si el label no es de total o de tipo header
                if (!selectedLabel.Name.StartsWith("rendavo_wf_lbl_total_") && !selectedLabel.Name.StartsWith("rendavo_wf_lbl_header_")) {
                    SetCursor(Cursors.SizeAll);
                    dragType = DragType.Move;
                    overlay.Refresh();
                }
            } else if (selectedLegendRect.Width > 0) {
                SetCursorsLegend();
                if (CanDrag(e)) {
                    // The first drag frame only arms legend moving. A later frame, while
                    // isLegendVisible is still true, takes one snapshot of the legend layout:
                    // element count, column count, a rectangle for each element from 1 to
                    // NumElements, and then its limits.
                    if (dragTypeLegend == DragType.None) {
                        dragTypeLegend = DragType.Move;
                        SetCursor(Cursors.SizeAll);
                    } else if (this.isLegendVisible) {
                        var posLegend = this.Waterfall.GetLegendPosition();
                        var legendaConfig = this.Waterfall.GetLegendStruct(posLegend);
                        this.selectedLegendNumElem = legendaConfig.NumElements;
                        this.selectedLegendNumCol = legendaConfig.NumColumns;
                        this.legendeRectList = new List<RectangleF>();
                        for (int j = 1; j <= selectedLegendNumElem; j++) {
                            RectangleF rect = this.Waterfall.GetLegendRect(posLegend, j, selectedLegendNumElem);
                            legendeRectList.Add(rect);
                        }
                        this.GetLegendLimit();
                        this.isLegendVisible = false;
                    }
                    // Any legend drag type other than Move shows a cross cursor, and the legend is
                    // dragged and repainted on every frame.
                    SetCursor(dragTypeLegend == DragType.Move ? Cursors.SizeAll : Cursors.Cross);
                    DragLegend();
                    overlay.Refresh();
                }
            } else if (selectedLabel == null && selectedLegendRect.Width == 0 && !mouseDown) {
                try {
                    SetCursorsDragForm();
                } catch {
                }
            } else if (axisTitleRect.Width > 0) {
                if (CanDrag(e) && dragTypeAxisTitle == DragType.None) {
                    dragTypeAxisTitle = DragType.Move;
                    SetCursor(Cursors.SizeAll);
                }
            } else if (selectedTotalDiffArrowDragRect.Width > 0 && posInTotalDiffArrowLine > 0) {
                if (CanDrag(e) && dragTypeTotalDiffArrow == DragType.None) {
                    dragTypeTotalDiffArrow = DragType.Move;
                }
            } else if (selectedCagrDiffArrowDragRect.Width > 0 && posInCagrDiffArrowLine > 0) {
                if (CanDrag(e) && dragTypeCagrDiffArrow == DragType.None) {
                    dragTypeCagrDiffArrow = DragType.Move;
                }
            } else if (selectedLineValueArrowDragRect.Width > 0 || selectedLineValueArrowDragRect.Height > 0) {
                if (CanDrag(e) && dragTypeLineValueArrow == DragType.None) {
                    dragTypeLineValueArrow = DragType.Move;
                    // Shows a north-south resize cursor for column charts and a west-east one for
                    // other chart types, the same rule used for the unit marker below.
                    SetCursor(Waterfall.chartType == ChartType.Column ? Cursors.SizeNS : Cursors.SizeWE);
                }
            } else if (selectedLevelDiffArrowDragRect.Width > 0 && posInLevelDiffArrow) {
                if (CanDrag(e) && dragTypeLevelDiffArrow == DragType.None) {
                    dragTypeLevelDiffArrow = DragType.Move;
                    SetCursor(Cursors.SizeAll);
                }
            } else if (selectedLevelDiffArrowLabel != null && posInLevelDiffArrowLabel) {
                if (CanDrag(e) && dragTypeLevelDiffArrowLabel == DragType.None) {
                    dragTypeLevelDiffArrowLabel = DragType.Move;
                    SetCursor(Cursors.SizeAll);
                }
            } else if (selectedLevelDiffArrowArrow != null && posInLevelDiffArrowArrow) {
                if (CanDrag(e) && dragTypeLevelDiffArrowArrow == DragType.None) {
                    dragTypeLevelDiffArrowArrow = DragType.Move;
                    SetCursor(Cursors.SizeAll);
                }
            } else if (posInDragUnit) {
                if (CanDrag(e) && dragTypeUnit == DragType.None) {
                    dragTypeUnit = DragType.Move;
                    SetCursor(Waterfall.chartType == ChartType.Column ? Cursors.SizeNS : Cursors.SizeWE);
                }
            }
            // Form dragging runs apart from the chain above. On the first drag frame it records
            // the shape's position and size and the form's bounds as the start values for
            // DragForm.
            if (dragFormSelected && Waterfall.Shape != null) {
                if (CanDrag(e)) {
                    if (!dragForm) {
                        waterfallShapeRect = new RectangleF(Waterfall.Shape.Left, Waterfall.Shape.Top, Waterfall.Shape.Width, Waterfall.Shape.Height);
                        waterfallFormStart = new Rectangle(this.Left, this.Top, this.Width, this.Height);
                    }
                    dragForm = true;
                    SetCursor(dragType == DragType.Move ? Cursors.SizeAll : Cursors.Cross);
                    DragForm();
                }
            }
            // Repaints after every move, so branches that already refreshed repaint twice.
            overlay.Refresh();
        }

        /// <summary>
        /// Keeps the cursor in currentCursor as well as applying it through Cursor.Current.
        /// </summary>
        private void SetCursor(Cursor cursor) {
            currentCursor = cursor;
            Cursor.Current = cursor;
        }
    }
}
