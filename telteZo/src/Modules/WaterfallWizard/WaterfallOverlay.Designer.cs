using System;
using System.Linq;

namespace telteZo.Modules.WaterfallWizard
{
    partial class WaterfallOverlay
    {
        private void WaterfallOverlay_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            if (!Visible)
            {
                return;
            }

            e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            e.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            e.Graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
            e.Graphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;

            overlay.OverlayPaint(e, dragForm);

            if (dragForm)
            {
                return;
            }

            overlay.PaintEditDataButton(editDataButtonIsOver, editDataButtonToolTip, e);


            if (selectedLabel != null)
            {
                try
                {
                    if (dragType != DragType.Move && !selectedLabel.Name.StartsWith("rendavo_wf_lbl_axisvalue_"))
                    {
                        if (selectedLabel.Name.StartsWith("rendavo_wf_lbl_header_") && selectedHeaders.Count > 1)
                        {
                            foreach (int header in selectedHeaders)
                            {
                                var shape = Waterfall.GetShape("rendavo_wf_lbl_header_" + header, false);

                                if (shape != null)
                                {
                                    overlay.PaintShape(shape, e, true, false);

                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(shape);
                                }
                            }
                        }
                        else if (selectedLabel.Name.StartsWith("rendavo_wf_lbl_total_") && selectedTotalLabels.Count > 1)
                        {
                            foreach (int header in selectedTotalLabels)
                            {
                                var shape = Waterfall.GetShape("rendavo_wf_lbl_total_" + header, false);

                                if (shape != null)
                                {
                                    overlay.PaintShape(shape, e, true, false);

                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(shape);
                                }
                            }
                        }
                        else
                        {
                            if (selectedPoints.Count == 0)
                            {
                                overlay.PaintShape(selectedLabel, e, true, false);
                            }
                            else
                            {
                                overlay.PaintPoints(selectedPoints, true, e);
                            }
                        }
                    }

                    if (dragType == DragType.Move)
                    {
                        PaintRectangle(RectCenter, e);
                        PaintRectangle(RectLeft, e);
                        PaintRectangle(RectTop, e);
                        PaintRectangle(RectRight, e);
                        PaintRectangle(RectBottom, e);
                    }
                }
                catch { }
            }
            else if (selectedLegendRect.Width > 0)
            {
                overlay.PaintRectangle(selectedLegendRect, e, false);

                if (selectedLegendElementsRect.Count > 0)
                {
                    foreach (string key in selectedLegendElementsRect.Keys)
                    {
                        overlay.PaintRectangle(selectedLegendElementsRect[key], e, false);
                    }

                    overlay.PaintPoints(selectedPoints, false, e);
                }

                if (dragTypeLegend == DragType.Move)
                {
                    PaintRectangle(RectLegendLeftTop, e);
                    PaintRectangle(RectLegendLeftCenter, e);
                    PaintRectangle(RectLegendLeftBottom, e);
                    PaintRectangle(RectLegendRightTop, e);
                    PaintRectangle(RectLegendRightCenter, e);
                    PaintRectangle(RectLegendRightBottom, e);
                    PaintRectangle(RectLegendTopLeft, e);
                    PaintRectangle(RectLegendTopCenter, e);
                    PaintRectangle(RectLegendTopRight, e);
                    PaintRectangle(RectLegendBottomLeft, e);
                    PaintRectangle(RectLegendBottomCenter, e);
                    PaintRectangle(RectLegendBottomRight, e);
                }
            }
            else if (selectedTotalLabels.Count > 0)
            {
                foreach (int header in selectedTotalLabels)
                {
                    var shape = Waterfall.GetShape("rendavo_wf_lbl_total_" + header, false);

                    if (shape != null)
                    {
                        overlay.PaintShape(shape, e, true, false);

                        System.Runtime.InteropServices.Marshal.ReleaseComObject(shape);
                    }
                }
            }
            else if (posInAxis || posInDragUnit)
            {
                if (posInAxis)
                {
                    overlay.PaintRectangle(axisRect, e, false);
                }

                var dragPoint = GetDragUnitPoint();

                if (posInDragUnit && dragTypeUnit == DragType.Move)
                {
                    var valueAxis = (Microsoft.Office.Interop.PowerPoint.Axes)Waterfall.pptCht.Axes(System.Type.Missing, Microsoft.Office.Interop.PowerPoint.XlAxisGroup.xlPrimary);
                    var axAxis = valueAxis.Item(Microsoft.Office.Interop.PowerPoint.XlAxisType.xlValue, Microsoft.Office.Interop.PowerPoint.XlAxisGroup.xlPrimary);
                    var majorUnit = WaterfallHelpers.GetMajorUnitStep(axAxis.MajorUnit, 4);
                    var minorUnit = WaterfallHelpers.GetMajorUnitStep(majorUnit, 4);
                    var axisDelta = axAxis.MaximumScale - axAxis.MinimumScale;
                    var unitValue = Helpers.FileHelpers.ParseFloat(Waterfall.GetAxis(AxisType.Values).GetAttribute("majorUnitAuto"), (float)axAxis.MajorUnit);

                    if (majorUnit > unitValue && Math.Abs(majorUnit % unitValue) < 0.00001)
                    {
                        majorUnit = unitValue;
                    }

                    double value = GetLineValue(System.Windows.Forms.Cursor.Position);

                    if (value > axAxis.MaximumScale)
                    {
                        value = axAxis.MaximumScale;
                    }

                    if (value < axAxis.MinimumScale)
                    {
                        value = axAxis.MinimumScale;
                    }

                    System.Runtime.InteropServices.Marshal.ReleaseComObject(axAxis);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(valueAxis);

                    if (value != 0)
                    {
                        if (IsAltDown)
                        {
                            int minorSteps = (int)Math.Round(value / minorUnit);
                            value = minorUnit * minorSteps;
                        }
                        else
                        {
                            int majorSteps = (int)Math.Round(value / majorUnit);
                            value = majorUnit * majorSteps;
                        }

                        if (value != 0 && (axisDelta / Math.Abs(value)) > 16)
                        {
                            value = 0;
                        }
                    }

                    var msht = Waterfall.GetMsht();
                    var axisTop = Waterfall.GetAxisTop();

                    if (Waterfall.chartType == ChartType.Column)
                    {
                        dragPoint.Y = axisTop - (float)value * msht;
                    }
                    else if (Waterfall.chartType == ChartType.Bar)
                    {
                        dragPoint.X = axisTop + (float)value * msht;
                    }

                    newUnit = Math.Abs(value);

                    var xmlMag = (System.Xml.XmlElement)Waterfall.XmlDocument.SelectSingleNode("/rendavo/waterfall");
                    string decimalSeparator = Waterfall.GetDecimalSeparator();
                    string decimalAbsolute = Waterfall.GetDecimalAbsolute();
                    int magnitude = Helpers.FileHelpers.ParseInt(xmlMag.GetAttribute("magnitude"), 0);
                    string scaleText = Waterfall.GeScaleText(value, magnitude, decimalAbsolute, decimalSeparator);

                    overlay.DrawTooltipToCursor(e, scaleText, 8, false);
                }

                if (!posInCategoryAxis || posInDragUnit)
                {
                    float axisTop = Waterfall.GetAxisTop();

                    float x1 = 0;
                    float y1 = 0;

                    if (Waterfall.chartType == ChartType.Column)
                    {
                        x1 = dragPoint.X; y1 = axisTop;
                    }
                    else if (Waterfall.chartType == ChartType.Bar)
                    {
                        x1 = axisTop; y1 = dragPoint.Y;
                    }

                    overlay.PaintLine(x1, y1, dragPoint.X, dragPoint.Y, e, false);

                    int l = WaterfallHelpers.Zoom(20) / 4;
                    var shapePos = Waterfall.GetShapePos();
                    var recBands = new System.Drawing.RectangleF(dragPoint.X + shapePos.X - l / 2, dragPoint.Y + shapePos.Y - l / 2, l, l);

                    overlay.PaintEllipse(recBands, e, posInDragUnit);
                }
            }
            else if (posInCategoryAxisTitle || posInValueAxisTitle)
            {
                if (dragTypeAxisTitle == DragType.Move)
                {
                    PaintRectangle(RectAxisTitleLeftTop, e);
                    PaintRectangle(RectAxisTitleLeftCenter, e);
                    PaintRectangle(RectAxisTitleLeftBottom, e);
                    PaintRectangle(RectAxisTitleBottomLeft, e);
                    PaintRectangle(RectAxisTitleBottomCenter, e);
                    PaintRectangle(RectAxisTitleBottomRight, e);
                }
                else
                {
                    overlay.PaintRectangle(axisTitleRect, e, false);
                }
            }
            else if (selectedPoints.Count > 0 && posInLevelDiffArrow == false)
            {
                overlay.PaintPoints(selectedPoints, contextMenu.Visible || FormatBarVisible(), e);
            }
            else if (selectedTotalDiffArrowDragRect.Width > 0)
            {
                overlay.PaintEllipse(selectedTotalDiffArrowDragRect, e, true);

                if (dragTypeTotalDiffArrow == DragType.Move)
                {
                    var col = 0;
                    var shapePos = Waterfall.GetShapePos();

                    foreach (var numCol in listOnFlor)
                    {
                        var posCol = Waterfall.GetColumnRect(numCol);

                        if (Waterfall.IsPositionInRect(posCol, System.Windows.Forms.Cursor.Position, false))
                        {
                            col = numCol;
                        }

                        var newPosCol = new System.Drawing.RectangleF(posCol.Left + shapePos.X, posCol.Top + shapePos.Y, posCol.Width, posCol.Height);

                        overlay.PaintRectangle(newPosCol, e, true);
                    }

                    foreach (var numCol in totalDiffArrowDragDestRect.Keys)
                    {
                        var posDest = totalDiffArrowDragDestRect[numCol];

                        overlay.PaintEllipse(posDest, e, numCol == col ? true : false);
                    }

                    SetCursor(col > 0 ? System.Windows.Forms.Cursors.Default : System.Windows.Forms.Cursors.SizeAll);
                }
            }
            else if (selectedTotalDiffArrowLabel != null && textForm == null)
            {
                try
                {
                    overlay.PaintShape(selectedTotalDiffArrowLabel, e, true, false);
                }
                catch { }
            }

            if (selectedTotalDiffArrowName.Length > 0 && selectedDiffLabels.Count <= 1)
            {
                var ext = Waterfall.GetExt(selectedTotalDiffArrowName);
                var shapes = Waterfall.pptCht.Shapes;

                for (var i = shapes.Count; i > 0; i--)
                {
                    var shape = shapes[i];

                    if (shape.Name.StartsWith("rendavo_wf_total_diff_") && shape.Name.Contains("_" + ext))
                    {
                        overlay.PaintShape(shape, e, true, false);
                    }

                    System.Runtime.InteropServices.Marshal.ReleaseComObject(shape);
                }

                System.Runtime.InteropServices.Marshal.ReleaseComObject(shapes);

                var totalDiffLine1Rect = GetTotalDragRects(selectedTotalDiffArrowName);

                foreach (var ind in totalDiffLine1Rect.Keys)
                {
                    var rect = totalDiffLine1Rect[ind];

                    overlay.PaintEllipse(rect, e, false);
                }

                if (selectedTotalDiffArrowDragRect.Width > 0)
                {
                    overlay.PaintEllipse(selectedTotalDiffArrowDragRect, e, true);
                }
            }
            else if (selectedCagrDiffArrowDragRect.Width > 0)
            {
                overlay.PaintEllipse(selectedCagrDiffArrowDragRect, e, true);

                if (dragTypeCagrDiffArrow == DragType.Move)
                {
                    var col = 0;
                    var shapePos = Waterfall.GetShapePos();

                    foreach (var numCol in listOnFlor)
                    {
                        var posCol = Waterfall.GetColumnRect(numCol);

                        if (Waterfall.IsPositionInRect(posCol, System.Windows.Forms.Cursor.Position, false))
                        {
                            col = numCol;
                        }

                        var newPosCol = new System.Drawing.RectangleF(posCol.Left + shapePos.X, posCol.Top + shapePos.Y, posCol.Width, posCol.Height);

                        overlay.PaintRectangle(newPosCol, e, true);
                    }

                    foreach (var numCol in cagrDiffArrowDragDestRect.Keys)
                    {
                        var posDest = cagrDiffArrowDragDestRect[numCol];

                        overlay.PaintEllipse(posDest, e, numCol == col ? true : false);
                    }

                    SetCursor(col > 0 ? System.Windows.Forms.Cursors.Default : System.Windows.Forms.Cursors.SizeAll);
                }
            }
            else if (selectedCagrDiffArrowLabel != null && textForm == null)
            {
                try
                {
                    overlay.PaintShape(selectedCagrDiffArrowLabel, e, true, false);
                }
                catch { }
            }

            if (selectedCagrDiffArrowName.Length > 0 && selectedCagrDiffLabels.Count <= 1)
            {
                var shapePos = Waterfall.GetShapePos();
                int l = WaterfallHelpers.Zoom(20) / 4;
                var ext = Waterfall.GetExt(selectedCagrDiffArrowName);
                bool multiplicityCondition = true;
                var shapes = Waterfall.pptCht.Shapes;

                for (var i = shapes.Count; i > 0; i--)
                {
                    var shape = shapes[i];

                    if (shape.Name.Contains("_" + ext))
                    {
                        if (shape.Name.StartsWith("rendavo_wf_cagr_diff_lbl_") && shape.Name.Contains("_" + ext))
                        {
                            overlay.PaintShape(shape, e, true, false);
                        }
                        else if (shape.Name.StartsWith("rendavo_wf_cagr_diff_line1_") && shape.Name.Contains("_" + ext))
                        {
                            var ids = ext.Split('_');
                            var colDeparture = int.Parse(ids[1]);
                            var colArrival = int.Parse(ids[2]);

                            var raw = Waterfall.GetColumnsLocationRaw();
                            var colLocation = Waterfall.GetColumnsLocation();

                            float x1 = 0, x2 = 0, y1 = 0, y2 = 0;
                            var x1Orig = colLocation[colDeparture].Up;
                            var x2Orig = colLocation[colArrival].Up;

                            var x1Aux = shape.Left;
                            var x2Aux = shape.Left + shape.Width;
                            var y1Aux = shape.Top;
                            var y2Aux = shape.Top + shape.Height;

                            if (Waterfall.chartType == ChartType.Column)
                            {
                                x1 = colDeparture < colArrival ? x1Aux : x2Aux;
                                x2 = colDeparture > colArrival ? x1Aux : x2Aux;
                                y1 = raw[colDeparture].Up < raw[colArrival].Up ? y1Aux : y2Aux;
                                y2 = raw[colDeparture].Up > raw[colArrival].Up ? y1Aux : y2Aux;
                                multiplicityCondition = (colArrival > colDeparture && y1 > y2) || (colArrival < colDeparture && y1 < y2);
                            }
                            else if (Waterfall.chartType == ChartType.Bar)
                            {
                                y1 = colDeparture < colArrival ? y2Aux : y1Aux;
                                y2 = colDeparture > colArrival ? y2Aux : y1Aux;
                                x1 = raw[colDeparture].Up < raw[colArrival].Up ? x1Aux : x2Aux;
                                x2 = raw[colDeparture].Up > raw[colArrival].Up ? x1Aux : x2Aux;
                                multiplicityCondition = (colArrival > colDeparture && x1 < x2) || (colArrival < colDeparture && x1 > x2);
                            }

                            if (Waterfall.chartType == ChartType.Column)
                            {
                                overlay.PaintLine(x1, y1, x1, x1Orig, e, false);
                                overlay.PaintLine(x2, y2, x2, x2Orig, e, false);

                                var recBands1 = new System.Drawing.RectangleF(x1 + shapePos.X - l / 2, x1Orig + shapePos.Y - l, l, l);
                                overlay.PaintEllipse(recBands1, e, false);

                                recBands1 = new System.Drawing.RectangleF(x2 + shapePos.X - l / 2, x2Orig + shapePos.Y - l, l, l);
                                overlay.PaintEllipse(recBands1, e, false);
                            }
                            else
                            {
                                overlay.PaintLine(x1, y1, x1Orig, y1, e, false);
                                overlay.PaintLine(x2, y2, x2Orig, y2, e, false);

                                var recBands = new System.Drawing.RectangleF(x1Orig + shapePos.X, y1 + shapePos.Y - l / 2, l, l);
                                overlay.PaintEllipse(recBands, e, false);

                                recBands = new System.Drawing.RectangleF(x2Orig + shapePos.X, y2 + shapePos.Y - l / 2, l, l);
                                overlay.PaintEllipse(recBands, e, false);
                            }
                        }
                    }

                    System.Runtime.InteropServices.Marshal.ReleaseComObject(shape);
                }

                System.Runtime.InteropServices.Marshal.ReleaseComObject(shapes);

                var line4 = Waterfall.GetShape("rendavo_wf_cagr_diff_line4_" + ext, false);
                var line5 = Waterfall.GetShape("rendavo_wf_cagr_diff_line5_" + ext, false);

                if (line4 != null && line5 != null)
                {
                    overlay.PaintShape(line4, e, multiplicityCondition, false);
                    overlay.PaintShape(line5, e, multiplicityCondition, false);
                }
            }

            if (selectedCagrDiffArrowDragRect.Width > 0)
            {
                overlay.PaintEllipse(selectedCagrDiffArrowDragRect, e, true);
            }
            else if (selectedLineValueArrowLabel != null && textForm == null)
            {
                try
                {
                    overlay.PaintShape(selectedLineValueArrowLabel, e, true, false);
                }
                catch { }
            }

            if (selectedLineValueArrowName.Length > 0 && selectedLineValueLabels.Count <= 1)
            {
                var ext = Waterfall.GetExt(selectedLineValueArrowName);
                var shapes = Waterfall.pptCht.Shapes;

                for (var i = shapes.Count; i > 0; i--)
                {
                    var shape = shapes[i];

                    if (shape.Name.StartsWith("rendavo_wf_range_value_") && shape.Name.Contains("_" + ext))
                    {
                        overlay.PaintShape(shape, e, true, dragTypeLineValueArrow == DragType.Move);

                        if (dragTypeLineValueArrow == DragType.Move)
                        {
                            var value = GetLineValue(System.Windows.Forms.Cursor.Position);
                            var valueAxis = (Microsoft.Office.Interop.PowerPoint.Axes)Waterfall.pptCht.Axes(System.Type.Missing, Microsoft.Office.Interop.PowerPoint.XlAxisGroup.xlPrimary);
                            var axAxis = valueAxis.Item(Microsoft.Office.Interop.PowerPoint.XlAxisType.xlValue, Microsoft.Office.Interop.PowerPoint.XlAxisGroup.xlPrimary);

                            if (value <= axAxis.MaximumScale && value >= axAxis.MinimumScale)
                            {
                                var valueStep = WaterfallHelpers.GetValueStep(Waterfall.chartType);

                                int stepCount = (int)Math.Round(value / valueStep);
                                value = (float)(valueStep * stepCount);

                                var xmlMag = (System.Xml.XmlElement)Waterfall.XmlDocument.SelectSingleNode("/rendavo/waterfall");

                                string decimalSeparator = Waterfall.GetDecimalSeparator();
                                string decimalAbsolute = Waterfall.GetDecimalAbsolute();
                                int magnitude = Helpers.FileHelpers.ParseInt(xmlMag.GetAttribute("magnitude"), 0);
                                string scaleText = Waterfall.GeScaleText(value, magnitude, decimalAbsolute, decimalSeparator);

                                overlay.DrawTooltipToCursor(e, scaleText, 8, true);

                                var plotArea = Waterfall.pptCht.PlotArea;
                                var plotAreaRect = new System.Drawing.RectangleF((float)plotArea.Left, (float)plotArea.Top, (float)plotArea.Width, (float)plotArea.Height);

                                overlay.DrawLineToCursor(e, plotAreaRect);

                                System.Runtime.InteropServices.Marshal.ReleaseComObject(plotArea);
                            }

                            System.Runtime.InteropServices.Marshal.ReleaseComObject(axAxis);
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(valueAxis);
                        }
                    }

                    System.Runtime.InteropServices.Marshal.ReleaseComObject(shape);
                }

                System.Runtime.InteropServices.Marshal.ReleaseComObject(shapes);
            }

            if (selectedLevelDiffArrowName.Length > 0 && selectedDiffLabels.Count <= 1)
            {
                var shapePos = Waterfall.GetShapePos();
                int l = WaterfallHelpers.Zoom(20) / 4;
                var shapes = Waterfall.pptCht.Shapes;

                for (var i = shapes.Count; i > 0; i--)
                {
                    var shape = shapes[i];

                    if (shape.Name.StartsWith("rendavo_wf_level_diff_") && shape.Name.Contains(selectedLevelDiffArrowIndexes))
                    {
                        overlay.PaintShape(shape, e, true, false);

                        if (selectedLevelDiffArrowDragRect.Width == 0)
                        {
                            if (shape.Name.StartsWith("rendavo_wf_level_diff_line2") || shape.Name.StartsWith("rendavo_wf_level_diff_line3"))
                            {
                                for (var col = 1; col <= Waterfall.numCols; col++)
                                {
                                    var posCol = Waterfall.GetColumnRect(col);
                                    float border = 0;
                                    System.Drawing.RectangleF recBands = new System.Drawing.RectangleF();

                                    if (Waterfall.chartType == ChartType.Column)
                                    {
                                        var left = shape.Left;
                                        var right = shape.Left + shape.Width;

                                        if (left > posCol.Left && left < posCol.Left + posCol.Width)
                                        {
                                            border = left;
                                        }
                                        else if (right > posCol.Left && right < posCol.Left + posCol.Width)
                                        {
                                            border = right;
                                        }

                                        recBands = new System.Drawing.RectangleF(border + shapePos.X - l / 2, shape.Top + shapePos.Y - l / 2, l, l);
                                    }
                                    else
                                    {
                                        var top = shape.Top;
                                        var bottom = shape.Top + shape.Height;

                                        if (top > posCol.Top && top < posCol.Top + posCol.Height)
                                        {
                                            border = top;
                                        }
                                        else if (bottom > posCol.Top && bottom < posCol.Top + posCol.Height)
                                        {
                                            border = bottom;
                                        }

                                        recBands = new System.Drawing.RectangleF(shape.Left + shapePos.X - l / 2, border + shapePos.Y - l / 2, l, l);
                                    }

                                    if (border > 0)
                                    {
                                        overlay.PaintEllipse(recBands, e, false);
                                    }
                                }
                            }
                        }
                    }

                    System.Runtime.InteropServices.Marshal.ReleaseComObject(shape);
                }

                System.Runtime.InteropServices.Marshal.ReleaseComObject(shapes);

                if (selectedLevelDiffArrowDragRect.Width > 0)
                {
                    bool isOver = false;

                    if (dragTypeLevelDiffArrow == DragType.Move)
                    {
                        LevelStruct nearest = null;
                        float dist = float.MaxValue;

                        foreach (LevelStruct ls in levelDiffArrowDragDestRect.Keys)
                        {
                            var posDest = levelDiffArrowDragDestRect[ls];
                            var posDest2 = new System.Drawing.RectangleF(posDest.Left - 2, posDest.Top - 2, posDest.Width + 4, posDest.Height + 4);

                            if (Waterfall.IsPositionInRect(posDest2, System.Windows.Forms.Cursor.Position, true))
                            {
                                var distNew = Waterfall.GetDist(posDest, System.Windows.Forms.Cursor.Position, true);

                                if (distNew < dist)
                                {
                                    dist = distNew;
                                    nearest = ls;
                                }
                            }
                        }

                        foreach (LevelStruct ls in levelDiffArrowDragDestRect.Keys)
                        {
                            var posDest = levelDiffArrowDragDestRect[ls];

                            if ((object)ls == (object)nearest)
                            {
                                overlay.PaintEllipse(posDest, e, true);
                                isOver = true;
                            }
                            else
                            {
                                overlay.PaintEllipse(posDest, e, false);
                            }
                        }

                        SetCursor(isOver ? System.Windows.Forms.Cursors.Default : System.Windows.Forms.Cursors.SizeAll);
                    }

                    overlay.PaintEllipse(selectedLevelDiffArrowDragRect, e, true);
                }

                if (selectedLevelDiffArrowLabel != null && textForm == null)
                {
                    if (dragTypeLevelDiffArrowLabel == DragType.Move)
                    {
                        foreach (var c in levelDiffArrowLabelDragDestRect.Keys)
                        {
                            var rectRaw = levelDiffArrowLabelDragDestRect[c];

                            PaintRectangle(rectRaw, e);
                        }

                        foreach (var ext in levelDiffArrowLabelDragDestRectM.Keys)
                        {
                            var rectRaw = levelDiffArrowLabelDragDestRectM[ext];

                            PaintRectangle(rectRaw, e);
                        }
                    }
                }

                if (selectedLevelDiffArrowArrow != null && textForm == null)
                {
                    if (dragTypeLevelDiffArrowArrow == DragType.Move)
                    {
                        foreach (var c in levelDiffArrowLabelDragDestRect.Keys)
                        {
                            var rectRaw = levelDiffArrowLabelDragDestRect[c];

                            PaintRectangle(rectRaw, e);
                        }
                    }
                }
            }

            foreach (var ext in selectedDiffLabels)
            {
                var shape = Waterfall.GetShape("rendavo_wf_total_diff_lbl_" + ext, false);

                if (shape == null)
                {
                    shape = Waterfall.GetShape("rendavo_wf_level_diff_lbl_" + ext, false);
                }

                if (shape != null)
                {
                    overlay.PaintShape(shape, e, true, false);

                    System.Runtime.InteropServices.Marshal.ReleaseComObject(shape);
                }
            }

            foreach (var ext in selectedCagrDiffLabels)
            {
                var shape = Waterfall.GetShape("rendavo_wf_cagr_diff_lbl_" + ext, false);

                if (shape != null)
                {
                    overlay.PaintShape(shape, e, true, false);

                    System.Runtime.InteropServices.Marshal.ReleaseComObject(shape);
                    shape = null;
                }
            }

            foreach (var ext in selectedLineValueLabels)
            {
                var shape = Waterfall.GetShape("rendavo_wf_range_value_lbl_" + ext, false);

                if (shape != null)
                {
                    overlay.PaintShape(shape, e, true, false);

                    System.Runtime.InteropServices.Marshal.ReleaseComObject(shape);
                    shape = null;
                }
            }
        }

        public void PaintRectangle(System.Drawing.RectangleF rect, System.Windows.Forms.PaintEventArgs e)
        {
            bool isOver = Waterfall.IsPositionInRect(rect, System.Windows.Forms.Cursor.Position, true);

            overlay.PaintRectangle(rect, e, !isOver);
        }

        private System.Collections.Generic.List<System.Drawing.Point> GetSeriePoints()
        {
            var points = Waterfall.GetTotalPoints();

            return Waterfall.GetSeriePoints(currentSerie).Where(i => !points.Contains(i.Y)).ToList();
        }

        private System.Collections.Generic.List<System.Drawing.Point> GetMultiplicityPoints()
        {
            var recorrectedPoints = new System.Collections.Generic.List<System.Drawing.Point>();

            var points = Waterfall.GetTotalPoints();

            if (currentSerieStart > 0 && currentSerieEnd > 0 && multiplicity)
            {
                for (var serie = currentSerieStart; serie <= currentSerieEnd; serie++)
                {
                    var serieElements = Waterfall.GetSeriePoints(serie).Where(i => i.Y >= currentPointStart && i.Y <= currentPointEnd && !points.Contains(i.Y)).ToList();

                    foreach (var serieElement in serieElements)
                    {
                        if (serieElement.X == 1)
                        {
                            if (Waterfall.invisible[serieElement.Y - 1] == 0)
                            {
                                recorrectedPoints.Add(serieElement);
                            }
                        }
                        else
                        {
                            recorrectedPoints.Add(serieElement);
                        }
                    }
                }
            }

            return recorrectedPoints;
        }

        private void Color_Click(object sender, System.EventArgs e)
        {
            var color = (sender as System.Windows.Forms.ToolStripMenuItem).Tag as WaterfallColor;

            Waterfall.SetColor(color.Color, selectedPoints, color.Contrast);

            Waterfall.Save();

            SetResultColorInXml();

            contextMenu.Close();

            Waterfall.Save();

            var pos = Waterfall.GetLegendPosition();

            if (pos != LegendPosition.No)
            {
                Waterfall.UpdateLegend(pos);
            }
        }
    }

}
