/*
 * Commits the drag or click that ends when the mouse button is released over an overlay form drawn
 * on a PowerPoint waterfall chart, and resets the selection and drag state afterwards. The MouseUp
 * handler tests each kind of drag in a fixed sequence: data label, legend, axis title, total and
 * CAGR difference arrows, line value arrow, level difference arrows and their labels, the
 * value-axis unit, and the whole chart shape. Where the pointer actually moved, it writes the
 * change to the chart's XML attributes and PowerPoint shapes, then saves and redraws. All blocks
 * share the offset field, which is read by the blocks and reset to zero once after them.
 * UnselectControls releases the held COM shape references and empties the hit-test state, and
 * NoHighlights builds on it to clear every selection. The remaining handlers keep context-menu
 * drop-downs open while an embedded format bar has a popup open or, for the general label menus,
 * when an item was clicked.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Xml;
using Microsoft.Office.Interop.PowerPoint;

using telteZo.Helpers;
using talraNex;
using PowerPointShape = Microsoft.Office.Interop.PowerPoint.Shape;
using Point = System.Drawing.Point;
using Microsoft.Office.Core;


namespace telteZo.Modules.WaterfallWizard
{
    public partial class WaterfallOverlay : Form
    {

        /// <summary>
        /// Every block below is guarded by its own selection field, so a single release can pass
        /// through several of them. An offset of zero means a plain click, which in most blocks
        /// discards or keeps the selection without changing the chart.
        /// </summary>
        private void WaterfallOverlay_MouseUp(object sender, MouseEventArgs e)
        {
            // Cleared first on every release so that no drag box from this press carries over to
            // the next one.
            dragBoxFromMouseDown = Rectangle.Empty;
            if (selectedLabel != null)
            {
                
                // A label released without moving keeps its selection, and the chart is left
                // unchanged.
                if (offset.X != 0 || offset.Y != 0)
                {
                    // Only shapes whose name starts with this prefix are repositioned; a moved
                    // label with any other name keeps its selection.
                    if (selectedLabel.Name.StartsWith("rendavo_wf_lbl_S"))
                    {
                        // TextPosition.No means the pointer is over none of the candidate slots,
                        // so the label is not moved and no attribute is written.
                        TextPosition newTextPosition = GetPossibleLabelForPos();
                        if(newTextPosition != TextPosition.No)
                        {
                            // The shape is moved first. The slot is then stored as the enum's
                            // integer value rather than its name. After that come DeleteLine, Save
                            // and the automatic label layout, in this order.
                            DragLabel(selectedLabel, newTextPosition);

                            Waterfall.GetXmlElement(selectedLabel).SetAttribute("labelPosition", ((int)newTextPosition).ToString());
                            Waterfall.DeleteLine();
                            Waterfall.Save();
                            Waterfall.AutoLabelsPositioning();
                        }

                        // The COM reference is released whether or not a slot was found, so the
                        // label selection always ends after a moved drag.
                        Marshal.ReleaseComObject(selectedLabel);
                        selectedLabel = null;
                    }
                }
            }

            // There is no offset check here, so a selected legend with an active drag type is
            // processed even on a plain click.
            if (selectedLegendRect.Width > 0 && dragTypeLegend != DragType.None)
            {

                selectedPoints = new List<Point>();
                if(dragTypeLegend == DragType.Move)
                {
                    
                    
                    // A move rebuilds the legend only when the pointer lands on a legend slot
                    // different from the current one; No, or the same slot, changes nothing.
                    LegendPosition newLegendPosition = GetPossibleLegendForPos();
                    if (newLegendPosition != LegendPosition.No && newLegendPosition != selectedLegendPosition)
                    {
                        // move it
                        WaterfallLegend legend = Waterfall.CreateLegendOptimal(newLegendPosition);
                        // The legend from CreateLegendOptimal is handed to UpdateLegendPosition
                        // before the chart is rebuilt. Only the two legend paths in this handler
                        // pass true as the third argument to UpdateWaterfall; every other rebuild
                        // here passes false for all three.
                        Waterfall.UpdateLegendPosition(legend);

                        Waterfall.UpdateWaterfall(false, false, true);
                        
                    }

                }
                else
                {
                    // resize it
                    WaterfallLegend legend = Waterfall.CreateLegend(selectedLegendPosition, selectedLegendNumCol, selectedLegendNumElem);
                    // Any drag type other than Move is treated as a resize. It rebuilds the legend
                    // at the selected position with the selected column and element counts, even
                    // when the pointer did not move.
                    Waterfall.UpdateLegendPosition(legend);

                    Waterfall.UpdateWaterfall(false, false, true);


                    
                }


                // Emptying the rectangle ends the legend drag, so this block does not run again on
                // the next release.
                selectedLegendRect = new RectangleF();
                
               
            }


            // A title released without moving keeps axisTitleRect and its position flags. Its drag
            // type is still reset by the general reset at the end of the handler.
            if (axisTitleRect.Width > 0)
            {
                if (offset.X != 0 || offset.Y != 0)
                {
                    if (dragTypeAxisTitle == DragType.Move)
                    {
                        UpdateAxisTitleInPos();

                        axisTitleRect = new RectangleF();

                        // Both flags are cleared because the title has just been placed, whichever
                        // axis it belonged to.
                        posInCategoryAxisTitle = false;
                        posInValueAxisTitle = false;
                    }
                }
            }

            if (selectedTotalDiffArrowDragRect.Width > 0)
            {
                // A click without movement throws away the drag rectangle and the candidate
                // destination rectangles, and leaves the chart untouched.
                if(offset.X == 0 && offset.Y == 0)
                {
                    selectedTotalDiffArrowDragRect = new RectangleF();
                    totalDiffArrowDragDestRect = new Dictionary<int, RectangleF>();
                }
                else
                {
                    // newName stays empty unless an arrow was actually recreated. Only a non-empty
                    // newName leads to the save and rebuild below.
                    string newName = "";
                    if ( dragTypeTotalDiffArrow == DragType.Move && selectedTotalDiffArrowName.Length > 0)
                    {
                        PointF pos = Waterfall.GetShapePos();
                        // The Y of the chart point is compared with column numbers parsed from the
                        // arrow name and passed on as a column, so it is used as a column number
                        // here. A Y of 0 skips the move entirely.
                        chartPoint = Waterfall.GetChartPointInPosition(Cursor.Position, pos);

                        if (chartPoint.Y != 0)
                        {
                            // A drop onto a column that is not in listOnFlor is ignored, and the
                            // arrow stays where it was.
                            if (listOnFlor.Contains(chartPoint.Y))
                            {

                                // For total arrows the suffix is two numbers joined by an
                                // underscore, for example "2_5".
                                string ext = Waterfall.GetExt(selectedTotalDiffArrowName);
                                XmlElement diffArrow = Waterfall.GetDiffArrowXml(ext);

                                // The XML element is looked up before DeleteDifferenceArrow. The
                                // same reference is renamed afterwards, so the element found under
                                // the old name is the one that carries the new name.
                                Waterfall.DeleteDifferenceArrow(ext, "rendavo_wf_total_diff_");

                                string[] splittedName = ext.Split(new char[] { '_' });
                                // Int32.Parse throws if either part is not an integer, so the
                                // suffix must start with two numeric fields; "2_5" gives cp1 = 2
                                // and cp2 = 5.
                                int cp1 = Int32.Parse(splittedName[0]);
                                int cp2 = Int32.Parse(splittedName[1]);

                                // posInTotalDiffArrowLine tells which end was grabbed. A value of
                                // 3 replaces the second number and 1 replaces the first. Dropping
                                // the grabbed end onto the other end's column swaps the direction:
                                // for "2_5" with end 3 dropped on column 2, the arrow becomes
                                // "5_2".
                                if ((posInTotalDiffArrowLine == 3 && chartPoint.Y == cp1) || (posInTotalDiffArrowLine == 1 && chartPoint.Y == cp2))
                                {
                                    ext = cp2 + "_" + cp1;
                                    if (diffArrow != null)
                                    {
                                        diffArrow.SetAttribute("name", ext);
                                    }
                                    Waterfall.AddTotalDifferenceArrow(cp2, cp1);

                                }
                                else
                                {

                                    // Second end moved: "2_5" dropped on column 7 becomes "2_7".
                                    if (posInTotalDiffArrowLine == 3)
                                    {
                                        ext = cp1 + "_" + chartPoint.Y;
                                        if (diffArrow != null)
                                        {
                                            diffArrow.SetAttribute("name", ext);
                                        }
                                        Waterfall.AddTotalDifferenceArrow(cp1, chartPoint.Y);
                                    }

                                    // First end moved: "2_5" dropped on column 4 becomes "4_5".
                                    if (posInTotalDiffArrowLine == 1)
                                    {
                                        ext = chartPoint.Y + "_" + cp2;
                                        if (diffArrow != null)
                                        {
                                            diffArrow.SetAttribute("name", ext);
                                        }
                                        Waterfall.AddTotalDifferenceArrow(chartPoint.Y, cp2);

                                    }

                                }

                                // A non-empty name marks that the chart changed and must be saved
                                // and rebuilt.
                                newName = ext;
                            }

                        }

                        selectedTotalDiffArrowName = "";

                    }

                    // The drag type is reset after any moved release, whether or not an arrow was
                    // recreated.
                    dragTypeTotalDiffArrow = DragType.None;

                    // NoHighlights also zeroes selectedTotalDiffArrowDragRect through
                    // UnselectControls, which ends this drag for good.
                    NoHighlights();
                    if (!string.IsNullOrEmpty(newName))
                    {
                        Waterfall.Save();
                        Waterfall.UpdateWaterfall(false, false, false);
                        overlay.Refresh();
                    }
                }


            }


            // Works like the total-arrow block, but the names carry a "cagr_" prefix and the
            // arrows are recreated through AddCagrDifferenceArrow.
            if (selectedCagrDiffArrowDragRect.Width > 0)
            {
                if (offset.X == 0 && offset.Y == 0)
                {
                    selectedCagrDiffArrowDragRect = new RectangleF();
                    cagrDiffArrowDragDestRect = new Dictionary<int, RectangleF>();
                }
                else
                {
                    string newName = "";
                    // selectedCagrDiffArrowName is not cleared inside this branch; the
                    // NoHighlights call further down empties it.
                    if (dragTypeCagrDiffArrow == DragType.Move && selectedCagrDiffArrowName.Length > 0)
                    {
                        PointF pos = Waterfall.GetShapePos();
                        chartPoint = Waterfall.GetChartPointInPosition(Cursor.Position, pos);

                        if (chartPoint.Y != 0)
                        {
                            
                            
                            
                            if (listOnFlor.Contains(chartPoint.Y))
                            {

                                string ext = Waterfall.GetExt(selectedCagrDiffArrowName);
                                XmlElement diffArrow = Waterfall.GetDiffArrowXml(ext);

                                Waterfall.DeleteDifferenceArrow(ext, "rendavo_wf_cagr_diff_");

                                string[] splittedName = ext.Split(new char[] { '_' });
                                // Index 0 is the "cagr" prefix, so the column numbers sit at
                                // indexes 1 and 2; "cagr_2_5" gives cp1 = 2 and cp2 = 5.
                                int cp1 = Int32.Parse(splittedName[1]);
                                int cp2 = Int32.Parse(splittedName[2]);

                                // Same swap rule as for total arrows: for "cagr_2_5" with end 1
                                // dropped on column 5, the arrow becomes "cagr_5_2".
                                if ((posInCagrDiffArrowLine == 3 && chartPoint.Y == cp1) || (posInCagrDiffArrowLine == 1 && chartPoint.Y == cp2))
                                {
                                    ext = "cagr_" + cp2 + "_" + cp1;
                                    if (diffArrow != null)
                                    {
                                        diffArrow.SetAttribute("name", ext);
                                    }
                                    Waterfall.AddCagrDifferenceArrow(cp2, cp1);
                                
                                }
                                else
                                {

                                    if (posInCagrDiffArrowLine == 3)
                                    {
                                        ext = "cagr_" + cp1 + "_" + chartPoint.Y;
                                        if (diffArrow != null)
                                        {
                                            diffArrow.SetAttribute("name", ext);
                                        }
                                        Waterfall.AddCagrDifferenceArrow(cp1, chartPoint.Y);
                                    }

                                    if (posInCagrDiffArrowLine == 1)
                                    {
                                        ext = "cagr_" + chartPoint.Y + "_" + cp2;
                                        if (diffArrow != null)
                                        {
                                            diffArrow.SetAttribute("name", ext);
                                        }
                                        Waterfall.AddCagrDifferenceArrow(chartPoint.Y, cp2);

                                    }

                                }

                                newName = ext;
                            }

                        }

                    }

                    dragTypeCagrDiffArrow = DragType.None;

                    NoHighlights();
                    if (!string.IsNullOrEmpty(newName))
                    {
                        Waterfall.Save();
                        Waterfall.UpdateWaterfall(false, false, false);
                        overlay.Refresh();
                    }
                }


            }

            // A positive Width or a positive Height is enough to count as active here, whereas the
            // other arrow blocks test Width only.
            if (selectedLineValueArrowDragRect.Width > 0 || selectedLineValueArrowDragRect.Height > 0)
            {


                // A release without movement keeps the line value arrow selected and changes
                // nothing.
                if (offset.X != 0 || offset.Y != 0)
                {

                    if (dragTypeLineValueArrow == DragType.Move && selectedLineValueArrowName.Length > 0)
                    {
                        selectedPos = new Point(Cursor.Position.X, Cursor.Position.Y);
                        // The name suffix is the current value as text. It is compared below with
                        // the new value formatted the same way to detect a no-op.
                        string lastValue = Waterfall.GetExt(selectedLineValueArrowName);

                        XmlElement valueLine = Waterfall.GetDiffArrowXml(lastValue);

                        // The pointer value is snapped to the nearest multiple of the chart type's
                        // step. For example, 12.7 with a step of 0.5 gives 25.4, which rounds to
                        // 25, so the value becomes 12.5. Math.Round rounds halves to even, so
                        // 12.75 gives 25.5, then 26, and the value becomes 13.0.
                        float value = GetLineValue(selectedPos);
                        double valueStep = WaterfallHelpers.GetValueStep(Waterfall.chartType);
                        int truncValue = (int)Math.Round(value / valueStep);
                        value = (float)(valueStep * truncValue);


                        // Fixed four decimals with the invariant culture: 12.5 becomes "12.5000"
                        // on every system locale, matching the stored suffix when the value is
                        // unchanged.
                        string newValue = value.ToString("F4", System.Globalization.CultureInfo.InvariantCulture);

                        // If the snapped value equals the old one, the arrow is neither deleted
                        // nor re-added.
                        if (newValue.Length > 0 && newValue != lastValue)
                        {

                            if (valueLine != null)
                            {
                                valueLine.SetAttribute("name", newValue);
                            }
                            // This call passes only the value, unlike the other arrow kinds, which
                            // also pass a name prefix.
                            Waterfall.DeleteDifferenceArrow(lastValue);
                            Waterfall.AddLineValue(value);
                            
                        }


                    }

                    // The drag state is reset after every moved release, whether or not the value
                    // changed.
                    dragTypeLineValueArrow = DragType.None;

                    selectedLineValueArrowDragRect = new RectangleF(0, 0, 0, 0);
                    if (selectedLineValueArrowLabel != null)
                    {
                        // The label's COM reference is released before the field is nulled, so it
                        // is not kept alive past the drag.
                        Marshal.ReleaseComObject(selectedLineValueArrowLabel);
                        selectedLineValueArrowLabel = null;
                    }

                    selectedLineValueArrowName = "";



                    // Save and Refresh run whenever the pointer moved, even if the value snapped
                    // back to the old one. This block makes no UpdateWaterfall call.
                    Waterfall.Save();
                    overlay.Refresh();
                }



            }

            // A click without movement drops the drag rectangle and the candidate level rectangles
            // here, which makes the next block's Width test fail.
            if (selectedLevelDiffArrowDragRect.Width > 0 && offset.X == 0 && offset.Y == 0)
            {
                selectedLevelDiffArrowDragRect = new RectangleF();
                levelDiffArrowDragDestRect = new Dictionary<LevelStruct, RectangleF>();
            }

            if ((selectedLevelDiffArrowDragRect.Width > 0))
            {
                if (offset.X != 0 || offset.Y != 0)
                {


                    if (dragTypeLevelDiffArrow == DragType.Move)
                    {
                        LevelStruct newLevel = null;
                        // -1 marks that no candidate level has been found yet.
                        float minDist = -1;
                        foreach (LevelStruct lvl in levelDiffArrowDragDestRect.Keys)
                        {
                            RectangleF levelRect = levelDiffArrowDragDestRect[lvl];
                            
                            // The hit area is grown by 2 on each side, so (10,10,20,5) becomes
                            // (8,8,24,9), while the distance is measured against the original
                            // rectangle. When the pointer lies inside several grown rectangles,
                            // the nearest level wins.
                            RectangleF rectExpandedLevel = new RectangleF(levelRect.Left - 2, levelRect.Top - 2, levelRect.Width + 4, levelRect.Height + 4);
                            if (Waterfall.IsPositionInRect(rectExpandedLevel, Cursor.Position, true))
                            {
                                float dist = Waterfall.GetDist(levelRect, Cursor.Position, true);
                                if (minDist == -1 || dist < minDist)
                                {
                                    minDist = dist;
                                    newLevel = lvl;
                                }
                            }
                        }

                        // If no level is near the pointer, nothing is deleted and all level-arrow
                        // drag fields are left as they are.
                        if (newLevel != null)
                        {
                            // The column count and label position are read from the current arrow
                            // before it is deleted, so they carry over to the rebuilt arrow.
                            int numColumn = Waterfall.GetNumColLevelDiffArrow(selectedLevelDiffArrowIndexes);
                            string lblPos = Waterfall.GetLblPosLevelDiffArrow(selectedLevelDiffArrowIndexes);

                            XmlElement diffArrow = Waterfall.GetDiffArrowXml(selectedLevelDiffArrowIndexes);
                            Waterfall.DeleteDifferenceArrow(selectedLevelDiffArrowIndexes, "rendavo_wf_level_diff_");

                            

                            string name = "";
                            // True means the destination end was dragged. If the new level sits
                            // within 0.1 of the source's coordinate, the ends swap: the old
                            // destination becomes the source and the new level becomes the
                            // destination. Otherwise only the destination is replaced.
                            if (selectedLevelDiffArrowDest)
                            {
                                LevelStruct src = Waterfall.GetLevelDiffArrowSrc(selectedLevelDiffArrowIndexes);
                                LevelStruct dest = Waterfall.GetLevelDiffArrowDest(selectedLevelDiffArrowIndexes);

                                if (Math.Abs(Waterfall.GetLevelDiffArrowCoord(src) - Waterfall.GetLevelDiffArrowCoord(newLevel)) < 0.1)
                                {
                                    src = dest;
                                    dest = newLevel;
                                }
                                else
                                    dest = newLevel;

                                // The element is renamed twice: first with the name
                                // GetLevelDiffArrowExt computes, then with the name
                                // AddLevelDifferenceArrow returns, and that second name is the one
                                // kept.
                                name = Waterfall.GetLevelDiffArrowExt(src, dest, numColumn, lblPos);
                                if (diffArrow != null)
                                {
                                    diffArrow.SetAttribute("name", name);
                                }

                                name = Waterfall.AddLevelDifferenceArrow(src, dest, numColumn, lblPos);

                                if (diffArrow != null)
                                {
                                    diffArrow.SetAttribute("name", name);
                                }
                            }
                            else
                            {

                                // The source end was dragged. A new level within 0.1 of the
                                // destination's coordinate swaps the ends; otherwise only the
                                // source is replaced.
                                LevelStruct dest = Waterfall.GetLevelDiffArrowDest(selectedLevelDiffArrowIndexes);
                                LevelStruct src = Waterfall.GetLevelDiffArrowSrc(selectedLevelDiffArrowIndexes);
                                
                                if (Math.Abs(Waterfall.GetLevelDiffArrowCoord(dest) - Waterfall.GetLevelDiffArrowCoord(newLevel)) < 0.1)
                                {
                                    dest = src;
                                    src = newLevel;
                                }
                                else
                                    src = newLevel;

                                name = Waterfall.GetLevelDiffArrowExt(src, dest, numColumn, lblPos);
                                if (diffArrow != null)
                                {
                                    diffArrow.SetAttribute("name", name);
                                }

                                name = Waterfall.AddLevelDifferenceArrow(src, dest, numColumn, lblPos);
                                if (diffArrow != null)
                                {
                                    diffArrow.SetAttribute("name", name);
                                }
                            }


                            // The drag state is cleared only when a level was found and the arrow
                            // was rebuilt.
                            selectedPoints = new List<Point>();
                            dragTypeLevelDiffArrow = DragType.None;
                            selectedLevelDiffArrowDragRect = new RectangleF();
                            levelDiffArrowDragDestRect = new Dictionary<LevelStruct, RectangleF>();

                            if (selectedLevelDiffArrowLabel != null)
                            {
                                Marshal.ReleaseComObject(selectedLevelDiffArrowLabel);
                                selectedLevelDiffArrowLabel = null;
                            }

                            Waterfall.Save();
                            Waterfall.UpdateWaterfall(false, false, false);
                            overlay.Refresh();

                            // After the rebuild, the selection is pointed at the new name and its
                            // label shape is fetched again, so the moved arrow stays selected
                            // under its new name.
                            selectedLevelDiffArrowIndexes = name;
                            selectedLevelDiffArrowLabel = Waterfall.GetShape("rendavo_wf_level_diff_lbl_" + name, false);
                        }
                    }
                }
            }

            // Handles dragging an existing level arrow's label or arrow onto another column or
            // another label position.
            if (selectedLevelDiffArrowName.Length > 0)
            {
                if (selectedLevelDiffArrowLabel != null || selectedLevelDiffArrowArrow != null)
                {
                    if (offset.X != 0 || offset.Y != 0)
                    {

                        if (dragTypeLevelDiffArrowLabel == DragType.Move || dragTypeLevelDiffArrowArrow == DragType.Move)
                        {
                            

                            string ext = Waterfall.GetExt(selectedLevelDiffArrowName);
                            XmlElement diffArrow = Waterfall.GetDiffArrowXml(ext);
                            LevelStruct src = Waterfall.GetLevelDiffArrowSrc(ext);
                            LevelStruct dest = Waterfall.GetLevelDiffArrowDest(ext);
                            int numColumn = Waterfall.GetNumColLevelDiffArrow(ext);
                            string lblPos = Waterfall.GetLblPosLevelDiffArrow(selectedLevelDiffArrowIndexes);

                            // The arrow is rebuilt with the column of any candidate rectangle that
                            // holds the pointer. If none holds it, nothing is deleted or re-added
                            // in this loop.
                            foreach (int numCol in levelDiffArrowLabelDragDestRect.Keys)
                            {
                                RectangleF rectCenter = levelDiffArrowLabelDragDestRect[numCol];
                                if (Waterfall.IsPositionInRect(rectCenter, Cursor.Position, true))
                                {
                                    
                                    Waterfall.DeleteDifferenceArrow(ext, "rendavo_wf_level_diff_");

                                    
                                    string name = Waterfall.GetLevelDiffArrowExt(src, dest, numCol, lblPos);
                                    if (diffArrow != null)
                                    {
                                        diffArrow.SetAttribute("name", name);
                                    }

                                    name = Waterfall.AddLevelDifferenceArrow(src, dest, numCol, lblPos);

                                    if (diffArrow != null)
                                    {
                                        diffArrow.SetAttribute("name", name);
                                    }
                                }



                            }

                            // Label position candidates, keyed by the position string, are tested
                            // only while a label is selected.
                            if (selectedLevelDiffArrowLabel != null)
                            {
                                foreach (string lblPosTmp in levelDiffArrowLabelDragDestRectM.Keys)
                                {
                                    RectangleF rectCenter = levelDiffArrowLabelDragDestRectM[lblPosTmp];
                                    if (Waterfall.IsPositionInRect(rectCenter, Cursor.Position, true))
                                    {
                                        Waterfall.DeleteDifferenceArrow(ext, "rendavo_wf_level_diff_");

                                        // The column count is kept and only the label position
                                        // changes to the one under the pointer.
                                        string name = Waterfall.GetLevelDiffArrowExt(src, dest, numColumn, lblPosTmp);
                                        if (diffArrow != null)
                                        {
                                            diffArrow.SetAttribute("name", name);
                                        }

                                        name = Waterfall.AddLevelDifferenceArrow(src, dest, numColumn, lblPosTmp);

                                        if (diffArrow != null)
                                        {
                                            diffArrow.SetAttribute("name", name);
                                        }
                                    }

                                }
                            }

                            

                            // Both drag types and the column candidates are reset after any moved
                            // release of the label or arrow, whether or not a target was hit.
                            dragTypeLevelDiffArrowLabel = DragType.None;
                            dragTypeLevelDiffArrowArrow = DragType.None;

                            levelDiffArrowLabelDragDestRect = new Dictionary<int, RectangleF>();

                            if (selectedLevelDiffArrowLabel != null)
                            {
                                Marshal.ReleaseComObject(selectedLevelDiffArrowLabel);
                                selectedLevelDiffArrowLabel = null;
                            }
                            if (selectedLevelDiffArrowArrow != null)
                            {
                                Marshal.ReleaseComObject(selectedLevelDiffArrowArrow);
                                selectedLevelDiffArrowArrow = null;
                            }


                            // Save, rebuild and redraw run even if the pointer landed on no
                            // candidate. The chart shape is then selected in PowerPoint.
                            Waterfall.Save();
                            Waterfall.UpdateWaterfall(false, false, false);
                            overlay.Refresh();
                            Waterfall.Shape.Select();

                        }
                    }
                }
            }
            // The value-axis unit drag applies newUnit to the primary value axis, or restores the
            // automatic unit when newUnit is 0.
            if (posInDragUnit)
            {
                if (offset.X != 0 || offset.Y != 0)
                {
                    if(dragTypeUnit == DragType.Move)
                    {
                        // The axes and axis are COM objects and are released at the end of this
                        // block.
                        Axes axes = Waterfall.pptCht.Axes(Type.Missing, XlAxisGroup.xlPrimary);
                        Axis axis = axes.Item(XlAxisType.xlValue, XlAxisGroup.xlPrimary);

                        if (newUnit != 0)
                        {
                            bool unitChanged = false;

                            // A unit is accepted only if it gives fewer than 16 intervals. For a 0
                            // to 100 axis, a unit of 5 gives 20 and is ignored, while 10 gives 10
                            // and is applied.
                            if ((axis.MaximumScale - axis.MinimumScale) / newUnit < 16)
                            {
                                if (axis.MajorUnit != newUnit)
                                {
                                    unitChanged = true;
                                }

                                axis.MajorUnit = newUnit;
                                XmlElement valueAxis = Waterfall.GetAxis(AxisType.Values);
                                valueAxis.SetAttribute("majorUnit", newUnit.ToString());

                                // A negative minimum is pushed down to a whole number of units,
                                // starting from the stored "minimumScaleAuto" value parsed with
                                // the current minimum as the second argument. For example, -23
                                // with a unit of 10 gives ceiling 2.3, which is 3, so the minimum
                                // becomes -30.
                                if(axis.MinimumScale < 0)
                                {
                                    double valUnit = Math.Ceiling(Math.Abs(FileHelpers.ParseFloat(valueAxis.GetAttribute("minimumScaleAuto"), (float)axis.MinimumScale)) / newUnit) * newUnit;
                                    axis.MinimumScale = -valUnit;
                                }
                                

                            }

                            // The unit drag ends after every moved release, including when the
                            // unit was rejected by the interval check.
                            dragTypeUnit = DragType.None;
                            posInDragUnit = false;

                            // The value-axis label shapes are removed and the chart is rebuilt
                            // only when the unit really differs from the old one.
                            if (unitChanged)
                            {
                                NoHighlights();
                                Waterfall.DeleteChartShapes("rendavo_wf_lbl_axisvalue_");
                                Waterfall.UpdateWaterfall(false, false, false);
                            }
                        }
                        else if(!axis.MajorUnitIsAuto)
                        {
                            // A zero unit restores automatic mode, but only if the axis is not
                            // already automatic; otherwise nothing happens.
                            axis.MajorUnitIsAuto = true;
                            NoHighlights();
                            Waterfall.DeleteChartShapes("rendavo_wf_lbl_axisvalue_");

                            XmlElement valueAxis = Waterfall.GetAxis(AxisType.Values);
                            // The automatic unit stored in "majorUnitAuto" is used, and the fixed
                            // "majorUnit" attribute is removed from the XML.
                            float majorUnit = FileHelpers.ParseFloat(valueAxis.GetAttribute("majorUnitAuto"), (float)axis.MajorUnit);

                            valueAxis.RemoveAttribute("majorUnit");

                            if(axis.MinimumScale < 0)
                            {
                                // Same rounding of a negative minimum as above, using the
                                // automatic unit instead of newUnit.
                                double valUnit = Math.Ceiling((double)(Math.Abs(FileHelpers.ParseFloat(valueAxis.GetAttribute("minimumScaleAuto"), (float)axis.MinimumScale)) / majorUnit)) * majorUnit;
                                 axis.MinimumScale = -valUnit;
                            }
                           
                            axis.MajorUnit = majorUnit;
                            Waterfall.UpdateWaterfall(false, false, false);
                        }

                        // The axis is released before the collection it came from.
                        Marshal.ReleaseComObject(axis);
                        Marshal.ReleaseComObject(axes);
                    }
                }

                
            }

            // Reset after every block that reads it, so the next press starts from no movement.
            offset = new Point(0, 0);


            // Finishes a move or resize of the whole chart shape.
            if (dragForm)
            {
                dragForm = false;
                dragFormSelected = false;
                if (dragType != DragType.Move)
                {
                    // go to back to old rect after resize
                    Waterfall.Shape.Left = waterfallShapeRect.X;
                    Waterfall.Shape.Width = waterfallShapeRect.Width;
                    Waterfall.Shape.Top = waterfallShapeRect.Y;
                    Waterfall.Shape.Height = waterfallShapeRect.Height;



                }
                // UpdateSizeAndPosition and the rebuild run for both moves and resizes.
                UpdateSizeAndPosition();


                Waterfall.UpdateWaterfall(false, false, false);
            }




            // These resets apply to every release. The other drag types are reset only inside
            // their own blocks or through NoHighlights.
            mouseDown = false;
            dragType = DragType.None;
            dragTypeLegend = DragType.None;
            dragTypeAxisTitle = DragType.None;
            SetCursor(Cursors.Default);
            overlay.Refresh();
            PowerPointHelpers.UndoFix();



        }

        /// <summary>
        /// Releases every held COM shape reference and sets it to null, so a second call does
        /// nothing more. Hit flags are set to false, drag rectangles and destination maps are
        /// replaced with empty new instances rather than null, and the end indicators are set to 0.
        /// The selected arrow names are not touched here.
        /// </summary>
        private void UnselectControls()
        {

            if (selectedLabel != null)
            {
                Marshal.ReleaseComObject(selectedLabel);
                selectedLabel = null;
            }



            if (selectedTotalDiffArrow != null)
            {
                Marshal.ReleaseComObject(selectedTotalDiffArrow);
                selectedTotalDiffArrow = null;
            }

            if (selectedTotalDiffArrowLabel != null)
            {
                Marshal.ReleaseComObject(selectedTotalDiffArrowLabel);
                selectedTotalDiffArrowLabel = null;
            }

            if (selectedCagrDiffArrow != null)
            {
                Marshal.ReleaseComObject(selectedCagrDiffArrow);
                selectedCagrDiffArrow = null;
            }

            if (selectedCagrDiffArrowLabel != null)
            {
                Marshal.ReleaseComObject(selectedCagrDiffArrowLabel);
                selectedCagrDiffArrowLabel = null;
            }

            if (selectedLineValueArrow != null)
            {
                Marshal.ReleaseComObject(selectedLineValueArrow);
                selectedLineValueArrow = null;
            }

            if (selectedLineValueArrowLabel != null)
            {
                Marshal.ReleaseComObject(selectedLineValueArrowLabel);
                selectedLineValueArrowLabel = null;
            }


            if (selectedLevelDiffArrowLabel != null)
            {
                Marshal.ReleaseComObject(selectedLevelDiffArrowLabel);
                selectedLevelDiffArrowLabel = null;
            }

            if (selectedLevelDiffArrowArrow != null)
            {
                Marshal.ReleaseComObject(selectedLevelDiffArrowArrow);
                selectedLevelDiffArrowArrow = null;
            }



            posInTotalDiffArrow = false;
            posInTotalDiffArrowLabel = false;
            posInCagrDiffArrow = false;
            posInCagrDiffArrowLabel = false;
            posInLineValueArrow = false;
            posInLineValueArrowLabel = false;
            posInLevelDiffArrow = false;
            posInLevelDiffArrowLabel = false;
            posInLevelDiffArrowArrow = false;

            // Empty rectangles make the Width tests in MouseUp false, so none of the arrow blocks
            // run until a new drag is set up.
            selectedTotalDiffArrowDragRect = new RectangleF();

            totalDiffArrowDragDestRect = new Dictionary<int, RectangleF>();

            selectedCagrDiffArrowDragRect = new RectangleF();

            selectedLineValueArrowDragRect = new RectangleF();

            cagrDiffArrowDragDestRect = new Dictionary<int, RectangleF>();

            selectedLevelDiffArrowDragRect = new RectangleF();
            levelDiffArrowDragDestRect = new Dictionary<LevelStruct, RectangleF>();
            levelDiffArrowLabelDragDestRect = new Dictionary<int, RectangleF>();
            levelDiffArrowLabelDragDestRectM = new Dictionary<string, RectangleF>();

            posInTotalDiffArrowLine = 0;
            posInCagrDiffArrowLine = 0;
        }
        /// <summary>
        /// Calls UnselectControls, then clears every selection list, the legend rectangle, the axis
        /// position flags and the selected arrow names. MouseUp calls it to end arrow drags and
        /// value-axis unit changes.
        /// </summary>
        public void NoHighlights()
        {

            UnselectControls();

            selectedPoints = new List<Point>();
            selectedTotalLabels = new List<int>();
            selectedDiffLabels = new List<string>();
            selectedCagrDiffLabels = new List<string>();
            selectedLineValueLabels = new List<string>();
            selectedLegendRect = new RectangleF();

            posInAxis = false;
            posInCategoryAxisTitle = false;
            posInValueAxisTitle = false;
            posInDragUnit = false;

            selectedTotalDiffArrowName = "";
            selectedCagrDiffArrowName = "";
            selectedLevelDiffArrowName = "";
            selectedLineValueArrowName = "";



        }

        /// <summary>
        /// Closes all eight context menus unconditionally, with no null checks, so each must exist
        /// before this is called.
        /// </summary>
        public void CloseContextMenu()
        {
            contextMenu.Close();
            seriesContextMenu.Close();
            totalLabelsContextMenu.Close();
            diffArrowsContextMenu.Close();
            legendContextMenu.Close();
            axisTitleContextMenu.Close();
            axisLabelsContextMenu.Close();
            axisContextMenu.Close();
        }

        /// <summary>
        /// Maps the slot to one of five precomputed rectangles and moves the shape's top-left
        /// corner there; its size is not changed. Any other value leaves the rectangle empty and
        /// would put the label at 0,0, but MouseUp filters out TextPosition.No before calling this.
        /// </summary>
        private void DragLabel(PowerPointShape label, TextPosition textPosition)
        {
            RectangleF newLabelRect = new RectangleF();

            switch (textPosition)
            {
                case TextPosition.Top:
                    newLabelRect = RectTop;
                    break;
                case TextPosition.Left:
                    newLabelRect = RectLeft;
                    break;
                case TextPosition.Right:
                    newLabelRect = RectRight;
                    break;
                case TextPosition.Bottom:
                    newLabelRect = RectBottom;
                    break;
                case TextPosition.Center:
                    newLabelRect = RectCenter;
                    break;
            }
            label.Left = newLabelRect.Left;
            label.Top = newLabelRect.Top;
        }

        /// <summary>
        /// The handler body is empty, so a double-click does nothing here beyond the normal mouse
        /// events.
        /// </summary>
        private void WaterfallOverlay_MouseDoubleClick(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// Both general label bars are checked with itemClicked set to true, so clicking a menu
        /// item does not close the drop-down. Either check can cancel the close, and neither one
        /// undoes the other's cancel.
        /// </summary>
        private void ToolStripGlobalDropDown_Closing(object sender, ToolStripDropDownClosingEventArgs e)
        {

            if (formatBarItemGeneralLabels != null && formatBarItemGeneralLabels.Control != null)
                FormatBarNoClosing((FormatBar)formatBarItemGeneralLabels.Control, e, true);

            if (formatBarItemGeneralTotalLabels != null && formatBarItemGeneralTotalLabels.Control != null)
                FormatBarNoClosing((FormatBar)formatBarItemGeneralTotalLabels.Control, e, true);
        }
        /// <summary>
        /// Series bar: itemClicked stays false, so only an open popup keeps this drop-down open.
        /// </summary>
        private void ToolStripSeriesDropDown_Closing(object sender, ToolStripDropDownClosingEventArgs e)
        {
            if (formatBarItemSeries != null && formatBarItemSeries.Control != null)
                FormatBarNoClosing((FormatBar)formatBarItemSeries.Control, e);

        }

        /// <summary>
        /// Cancels the close when an item click is allowed to keep the menu open, or when the bar's
        /// popup is open. It never sets Cancel to false, so it can only prevent closing.
        /// </summary>
        private void FormatBarNoClosing(FormatBar formatBar, ToolStripDropDownClosingEventArgs e, bool itemClicked = false)
        {
            if (itemClicked && e.CloseReason == ToolStripDropDownCloseReason.ItemClicked)
                e.Cancel = true;
            else if (formatBar.IsPopupOpen())
                e.Cancel = true;

        }

        /// <summary>
        /// Returns true as soon as any of the eight listed format bar controls is visible, and
        /// false otherwise.
        /// </summary>
        private bool FormatBarVisible()
        {
            if (formatBarItemSeries != null && formatBarItemSeries.Control != null && formatBarItemSeries.Control.Visible)
                return true;

            if (formatBarItemTotalLabels != null && formatBarItemTotalLabels.Control != null && formatBarItemTotalLabels.Control.Visible)
                return true;

            if (formatBarItemAxisLabels != null && formatBarItemAxisLabels.Control != null && formatBarItemAxisLabels.Control.Visible)
                return true;

            if (formatBarItemAxisTitle != null && formatBarItemAxisTitle.Control != null && formatBarItemAxisTitle.Control.Visible)
                return true;

            if (formatBarItemInAxisLabels != null && formatBarItemInAxisLabels.Control != null && formatBarItemInAxisLabels.Control.Visible)
                return true;

            if (formatBarItemInAxisTitle != null && formatBarItemInAxisTitle.Control != null && formatBarItemInAxisTitle.Control.Visible)
                return true;

            if (formatBarItemDiffArrows != null && formatBarItemDiffArrows.Control != null && formatBarItemDiffArrows.Control.Visible)
                return true;

            if (formatBarItemLegend != null && formatBarItemLegend.Control != null && formatBarItemLegend.Control.Visible)
                return true;


            return false;
        }

        /// <summary>
        /// Each closing handler checks that the item and its control are non-null before casting
        /// the control to FormatBar.
        /// </summary>
        private void ToolStripTotalLabelsDropDown_Closing(object sender, ToolStripDropDownClosingEventArgs e)
        {

            if (formatBarItemTotalLabels != null && formatBarItemTotalLabels.Control != null)
                FormatBarNoClosing((FormatBar)formatBarItemTotalLabels.Control, e);
        }

        private void ToolStripAxisLabelsDropDown_Closing(object sender, ToolStripDropDownClosingEventArgs e)
        {

            if (formatBarItemAxisLabels != null && formatBarItemAxisLabels.Control != null)
                FormatBarNoClosing((FormatBar)formatBarItemAxisLabels.Control, e);
        }
        private void ToolStripAxisTitleDropDown_Closing(object sender, ToolStripDropDownClosingEventArgs e)
        {

            if (formatBarItemAxisTitle != null && formatBarItemAxisTitle.Control != null)
                FormatBarNoClosing((FormatBar)formatBarItemAxisTitle.Control, e);
        }

        /// <summary>
        /// The axis drop-down holds two bars, and either one's open popup keeps it open.
        /// </summary>
        private void ToolStripAxisDropDown_Closing(object sender, ToolStripDropDownClosingEventArgs e)
        {
            if (formatBarItemInAxisLabels != null && formatBarItemInAxisLabels.Control != null)
                FormatBarNoClosing((FormatBar)formatBarItemInAxisLabels.Control, e);

            if (formatBarItemInAxisTitle != null && formatBarItemInAxisTitle.Control != null)
                FormatBarNoClosing((FormatBar)formatBarItemInAxisTitle.Control, e);
        }

        private void ToolStripDiffArrowsDropDown_Closing(object sender, ToolStripDropDownClosingEventArgs e)
        {

            if (formatBarItemDiffArrows != null && formatBarItemDiffArrows.Control != null)
                FormatBarNoClosing((FormatBar)formatBarItemDiffArrows.Control, e);
        }

        private void ToolStripLegendDropDown_Closing(object sender, ToolStripDropDownClosingEventArgs e)
        {
            if (formatBarItemLegend != null && formatBarItemLegend.Control != null)
                FormatBarNoClosing((FormatBar)formatBarItemLegend.Control, e);

        }

        /// <summary>
        /// Uses the same rule as the general drop-down for the general labels bar, with item clicks
        /// kept from closing the menu.
        /// </summary>
        private void LabelsGeneralMenu_DropDownClosing(object sender, ToolStripDropDownClosingEventArgs e)
        {
            if (formatBarItemGeneralLabels != null && formatBarItemGeneralLabels.Control != null)
                FormatBarNoClosing((FormatBar)formatBarItemGeneralLabels.Control, e, true);
        }


    }
}
