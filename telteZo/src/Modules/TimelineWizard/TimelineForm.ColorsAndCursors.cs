/*
 * Handles the timeline editor's delete and insert keys, its context-menu actions for colour, shape
 * type and label dates, and the mouse-cursor hit testing and dragging of timeline objects over the
 * PowerPoint slide. Menu handlers read their choice from the clicked item's Tag, apply it to each
 * matching object in selectedObjects, re-layout with UpdateRows or UpdateItems, and then call
 * Timeline.Save(true). The cursor methods convert object edges to screen pixels, pick a dragType
 * and set a matching cursor. DragDynamicObjects then uses that dragType, the current cursor and
 * the pixel offset to move or resize the selection. The locked flag, currentObject and the
 * selection fields are state shared by all of these.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

using Microsoft.Office.Interop.PowerPoint;

using telteZo.Helpers;
using telteZo.Modules.TimelineWizard.Settings;
using telteZo.Resources;

using static telteZo.Helpers.DpiHelpers;


namespace telteZo.Modules.TimelineWizard
{
  public partial class TimelineForm : Form
  {
    /// <summary>
    /// Pixel tolerance around an object's left or right edge. Hovering within it selects an edge
    /// resize instead of a move: with an edge at x=500, a cursor at 503 resizes and one at 505
    /// moves.
    /// </summary>
    private const int mouseDownDistance = 4;


    /// <summary>
    /// Chooses what to delete from the selection, in this order: items and shades together, then
    /// items, shades, rows and a lone label. With none of these it offers to delete the whole
    /// timeline shape and close the form.
    /// </summary>
    private void TimelineForm_Delete(object sender, EventArgs e)
    {
      // Does nothing while any child form is open, so the model does not change under an open
      // editor.
      if (textForm != null || tls != null || dynObjForm != null || importForm != null)
      {
        return;
      }

      if (locked)
      {
        return;
      }

      // Set before any work and cleared at the end, so a repeated key event arriving meanwhile is
      // ignored by the check above.
      locked = true;
      // The deletions and the confirmation question run inside a DPIContextBlock using the
      // system-aware context, and the scope ends with the using block.
      using (new DPIContextBlock(DPI_AWARENESS_CONTEXT_SYSTEM_AWARE))
      {
        if (IsSelectedItemObjects() && IsSelectedShadeObjects())
        {
          DeleteSelectedItemsAndShades();
        }
        else if (IsSelectedItemObjects())
        {
          // When the focus is on a label, only the label text is cleared and the items themselves
          // stay.
          if (!labelSelected) DeleteSelectedItems();
          else DeleteSelectedLabelText();
        }
        else if (IsSelectedShadeObjects())
        {
          if (!labelSelected) DeleteSelectedShades();
          else DeleteSelectedLabelText();
        }
        else if (IsSelectedRowObjects())
        {
          DeleteSelectedRows();
        }
        else if (IsSelectedLabelObject())
        {
          DeleteSelectedLabelText();
        }
        else
        {
          // Button2 (Cancel) is the default, so pressing Enter on this question does not delete
          // the timeline.
          DialogResult res = UiHelpers.AskQuestion(resourcesCM.GetString("ConfirmDeleteTimeline"),
                                                   MessageBoxButtons.OKCancel, MessageBoxDefaultButton.Button2,
                                                   FormLocation.NearCursor, MessageBoxIcon.Question);
          if (res == DialogResult.OK)
          {
            // If deleting the shape fails, the error is only logged and the form still closes.
            try
            {
              Timeline.Shape.Delete();
            }
            catch (Exception error)
            {
              UiHelpers.LogError(error);
            }
            Close();
            // Returning here skips the unlock and the save below, because the timeline shape has
            // just been deleted and the form closed.
            return;
          }
        }
      }

      // Reached by every branch except a confirmed whole-timeline delete, including a cancelled
      // confirmation, so the timeline is saved even then.
      locked = false;
      Timeline.Save(true);
    }

    /// <summary>
    /// A single selected row gets InsertRow; any other selection, or none, falls back to AddRow.
    /// The same child-form and locked guards as Delete apply.
    /// </summary>
    private void TimelineForm_Insert(object sender, EventArgs e)
    {
      if (textForm != null || tls != null || dynObjForm != null || importForm != null)
      {
        return;
      }

      if (locked)
      {
        return;
      }

      locked = true;
      if (IsSelectedRowObjects() && selectedObjects.Count == 1)
      {
        InsertRow();
      }
      else
      {
        AddRow();
      }

      locked = false;
      // The overlay is redrawn so the new row shows before the save.
      overlay.Refresh();
      Timeline.Save(true);
    }

    private void Color_Click(object sender, EventArgs e)
    {
      // A menu entry whose Tag is not a TimelineColor yields null. For items, SetItemsColor treats
      // null as "restore default colours". Shades and rows receive the null as is.
      TimelineColor color = (sender as ToolStripMenuItem).Tag as TimelineColor;
      SetObjectColor(color);
      // The context menu is closed explicitly after a colour is chosen.
      contextMenu.Close();
      Timeline.Save(true);
    }

    private void ColorPicker_Click(object sender, EventArgs e)
    {
      Color selectedColor;
      using (new DPIContextBlock(DPI_AWARENESS_CONTEXT_SYSTEM_AWARE))
      {
        // The dialog starts from currentTimelineColor, which the DropDownOpening handlers below
        // set from the object the menu was opened on.
        selectedColor = TimelineHelpers.ShowColorDialog(currentTimelineColor.Color);
      }
      // Color.Empty is treated as no choice, so nothing changes and nothing is saved.
      if (selectedColor == Color.Empty) return;
      SetObjectColor(new TimelineColor(selectedColor));
      Timeline.Save(true);
    }

    /// <summary>
    /// The type of currentObject decides which setter runs, but each setter recolours every object
    /// of its own type in selectedObjects. Both rows and texts route to SetRowsColor, which only
    /// changes the TimelineRow entries.
    /// </summary>
    private void SetObjectColor(TimelineColor color)
    {
      if (currentObject is TimelineItem)
      {
        SetItemsColor(color);
      }
      else if (currentObject is TimelineShade)
      {
        SetShadesColor(color);
      }
      else if (currentObject is TimelineRow || currentObject is TimelineText)
      {
        SetRowsColor(color);
      }
    }

    /// <summary>
    /// With a colour given, each selected item except brace-shaped ones takes it. With null, every
    /// selected item, braces included, gets a new TimelineColor built from its own GetDefaultColor.
    /// SetColor follows each assignment so the change reaches the item's shape.
    /// </summary>
    private void SetItemsColor(TimelineColor color)
    {
      if (color != null)
      {
        foreach (TimelineObject o in selectedObjects)
        {
          if (o is TimelineItem && (o as TimelineItem).ShapeType != ShapeType.Brace)
          {
            TimelineItem item = (TimelineItem)o;
            item.Color = color;
            item.SetColor();
          }
        }
      }
      else
      {
        foreach (TimelineObject o in selectedObjects)
        {
          if (o is TimelineItem)
          {
            TimelineItem item = (TimelineItem)o;
            item.Color = new TimelineColor((o as TimelineItem).GetDefaultColor());
            item.SetColor();
          }
        }
      }
    }

    /// <summary>
    /// Assigns the same colour instance to each selected shade, null included, and has SetColor
    /// apply it.
    /// </summary>
    private void SetShadesColor(TimelineColor color)
    {
      foreach (TimelineObject o in selectedObjects)
      {
        if (o is TimelineShade)
        {
          TimelineShade shade = (TimelineShade)o;
          shade.Color = color;
          shade.SetColor();
        }
      }
    }

    /// <summary>
    /// Only selected TimelineRow objects are changed; any other selected objects are skipped.
    /// </summary>
    private void SetRowsColor(TimelineColor color)
    {
      foreach (TimelineObject o in selectedObjects)
      {
        if (o is TimelineRow)
        {
          TimelineRow row = (TimelineRow)o;
          row.Color = color;
          row.SetColor();
        }
      }
    }

    private void Shape_Click(object sender, EventArgs e)
    {
      // Each shape menu item carries an XmlElement in its Tag. A missing or unparsable "type"
      // attribute becomes 1 through ParseInt's fallback.
      XmlElement shape = (sender as ToolStripMenuItem).Tag as XmlElement;
      ShapeType type = (ShapeType)FileHelpers.ParseInt(shape.GetAttribute("type"), 1);
      int autoShapeType = FileHelpers.ParseInt(shape.GetAttribute("autoShapeType"), 1);
      bool milestone = TimelineHelpers.Milestone(type);
      bool milestoneLine = TimelineHelpers.MilestoneLine(type);
      // Both flags are read before any ShapeType changes, because the test after the loop compares
      // the old selection against the new type.
      bool selectedBraceObjects = IsSelectedBraceObjects();
      bool selectedLineGlobalObjects = IsSelectedLineGlobalObjects();

      if (currentObject is TimelineItem)
      {
        try
        {
          foreach (TimelineObject item in selectedObjects)
          {
            if (item is TimelineItem)
            {
              TimelineItem timelineItem = (TimelineItem)item;
              // Items that are global milestone lines accept only another milestone-line type.
              // Other items accept a type only within their own category: milestone types for
              // milestones and non-milestone types for timespans. A milestone therefore never
              // becomes a span.
              if (timelineItem.MilestoneLineGlobal == true)
              {
                if (milestoneLine) timelineItem.ShapeType = type;
              }
              else if ((milestone && timelineItem.Milestone) || (!milestone && timelineItem.Timespan))
              {
                timelineItem.ShapeType = type;
              }
            }
          }
        }
        catch { }
      }

      // Switching the selection into or out of Brace or LineGlobal triggers the full UpdateRows
      // pass; other changes only need UpdateItems. For example, if a brace was selected and Brace
      // is chosen again, true equals true and UpdateItems runs.
      if (selectedBraceObjects != (type == ShapeType.Brace) ||
          selectedLineGlobalObjects != (type == ShapeType.LineGlobal))
      {
        UpdateRows(true, false);
      }
      else
      {
        UpdateItems();
      }

      Timeline.Save(true);
    }

    private void Properties_Click(object sender, EventArgs e)
    {
      OpenPropertiesDialog();
    }

    private void DatePosInLabel_Click(object sender, EventArgs e)
    {
      // The Tag holds the label date position as an int. It is written to every selected dynamic
      // object, or to the single item or shade that owns the clicked label.
      int pos = (int)(sender as ToolStripMenuItem).Tag;

      if (currentObject is TimelineDynamicObject)
      {
        try
        {
          foreach (TimelineObject o in selectedObjects)
          {
            (o as TimelineDynamicObject).LabelUseDate = pos;
          }
        }
        catch { }
      }
      else if (currentObject is TimelineLabel)
      {
        TimelineItem item = (currentObject as TimelineLabel).TimelineItem;
        TimelineItem parent = item;
        // A repeated item stores the setting on the item whose Id equals its RepeatId, so all
        // repeats share one value. Find returns null when no such item exists.
        if (item.Repeated)
        {
          parent = Timeline.Items.Find(i => i.Id == (item.RepeatId));
        }
        parent.LabelUseDate = pos;
      }
      else if (currentObject is TimelineShadeLabel)
      {
        (currentObject as TimelineShadeLabel).TimelineShade.LabelUseDate = pos;
      }

      // Labels are rebuilt by re-laying out the rows, so the new position shows before saving.
      UpdateRows(true, false);

      Timeline.Save(true);
    }

    private void DateFormatInLabel_Click(object sender, EventArgs e)
    {
      // Same routing as DatePosInLabel_Click, but it sets DateFormat. A repeated item's label
      // again writes to the item named by RepeatId.
      int format = (int)(sender as ToolStripMenuItem).Tag;

      if (currentObject is TimelineDynamicObject)
      {
        try
        {
          foreach (TimelineObject o in selectedObjects)
          {
            (o as TimelineDynamicObject).DateFormat = format;
          }
        }
        catch { }
      }
      else if (currentObject is TimelineLabel)
      {
        TimelineItem labelItem = (currentObject as TimelineLabel).TimelineItem;
        TimelineItem parent = labelItem;
        if (labelItem.Repeated)
        {
          parent = Timeline.Items.Find(i => i.Id == (labelItem.RepeatId));
        }
        parent.DateFormat = format;
      }
      else if (currentObject is TimelineShadeLabel)
      {
        (currentObject as TimelineShadeLabel).TimelineShade.DateFormat = format;
      }

      UpdateRows(true, false);

      Timeline.Save(true);
    }

    private void DeleteItem_Click(object sender, EventArgs e)
    {
      // A label counts as well, because deleting the selected items also removes the labels they
      // own.
      if (currentObject is TimelineItem || currentObject is TimelineLabel)
      {
        DeleteSelectedItems();
        Timeline.Save(true);
      }
    }

    private void DeleteShade_Click(object sender, EventArgs e)
    {
      if (currentObject is TimelineShade)
      {
        DeleteSelectedShades();
        Timeline.Save(true);
      }
    }

    private void DeleteLabel_Click(object sender, EventArgs e)
    {
      // Unlike the other delete handlers, this one calls no Timeline.Save here.
      DeleteSelectedLabelText();
    }

    private void IntervalColorMenu_DropDownOpening(object sender, EventArgs e)
    {
      // Only acts when a shade is selected. It records the shade's colour for the colour picker
      // and builds the menu from the layout's shade palette plus its custom colours, passing the
      // shade's default as the default entry. On failure it logs the error and closes the whole
      // context menu.
      if (selectedTimelineShade != null)
      {
        try
        {
          currentTimelineColor = selectedTimelineShade.Color;
          TimelineColor defaultColor = new TimelineColor(selectedTimelineShade.GetDefaultColor());

          CreateContextMenuColorItems(intervalColorMenu, Timeline.Layout.ShadesColors,
                                      Timeline.Layout.ShadesColorsCustom, defaultColor);
        }
        catch (Exception error)
        {
          UiHelpers.LogError(error);
          contextMenu.Close();
        }
      }
    }

    private void ColorMenu_DropDownOpening(object sender, EventArgs e)
    {
      // Same as the interval menu, but it uses the item palette (Colors and ColorsCustom) and the
      // selected item's own default colour.
      if (selectedTimelineItem != null)
      {
        try
        {
          currentTimelineColor = selectedTimelineItem.Color;
          TimelineColor defaultColor = null;
          ShapeType type = selectedTimelineItem.ShapeType;

          defaultColor = new TimelineColor(selectedTimelineItem.GetDefaultColor());

          CreateContextMenuColorItems(colorMenu, Timeline.Layout.Colors, Timeline.Layout.ColorsCustom, defaultColor);
        }
        catch (Exception error)
        {
          UiHelpers.LogError(error);
          contextMenu.Close();
        }
      }
    }

    private void RowColorMenu_DropDownOpening(object sender, EventArgs e)
    {
      if (selectedTimelineRow != null)
      {
        try
        {
          currentTimelineColor = selectedTimelineRow.Color;
          TimelineColor defaultColor = null;

          // The row default comes from the foreColor attribute of the RowShades "./fill" element.
          // If either is absent, defaultColor stays null when it reaches
          // CreateContextMenuColorItems.
          XmlElement fill = Timeline.Layout.RowShades.SelectSingleNode("./fill") as XmlElement;
          if (fill != null && fill.HasAttribute("foreColor"))
          {
            defaultColor = new TimelineColor(fill.GetAttribute("foreColor"));
          }

          CreateContextMenuColorItems(rowColorMenu, Timeline.Layout.ShadesColors, Timeline.Layout.ShadesColorsCustom, defaultColor);
        }
        catch (Exception error)
        {
          UiHelpers.LogError(error);
          contextMenu.Close();
        }
      }
    }

    /// <summary>
    /// Works out the current object's left and right screen-pixel edges, sets dragType to Left,
    /// Right or Move from the cursor's distance to them, and chooses the cursor. It leaves the
    /// cursor alone while it is Cross, the cursor DragDynamicObjects needs for edge resizing.
    /// </summary>
    private void SetSizeWECursor()
    {
      if (Cursor.Current == Cursors.Cross) return;

      int leftPos = 0;
      int rightPos = 0;
      DocumentWindow docW = null;

      try
      {
        // The ActiveWindow COM object is released in finally on every path, including the early
        // return from catch.
        docW = PowerPointHelpers.PptApp.ActiveWindow;
        if (currentObject is TimelineShadeLabel)
        {
          TimelineShade shade = (currentObject as TimelineShadeLabel).TimelineShade;
          leftPos = docW.PointsToScreenPixelsX(shade.Shape.Left);
          rightPos = docW.PointsToScreenPixelsX(shade.Shape.Left + shade.Shape.Width);
        }
        else if (currentObject is TimelineLabel && (currentObject as TimelineLabel).TimelineItem.MilestoneGlobal)
        {
          TimelineItem item = (currentObject as TimelineLabel).TimelineItem;
          RectangleF textRect = item.TimelineDynObjLabel.TextRect;
          Rectangle labelRect = TimelineHelpers.GetLabelRect(docW, textRect);

          leftPos = labelRect.Left;
          rightPos = labelRect.Left + labelRect.Width;
        }
        else
        {
          // Uses the shape's edges when there is one. With only an indicator, both edges are the
          // indicator's left, giving a zero-width target. With neither, both stay 0.
          TimelineDynamicObject tdo = (TimelineDynamicObject)currentObject;
          if (tdo.Shape != null)
          {
            leftPos = docW.PointsToScreenPixelsX(tdo.Shape.Left);
            rightPos = docW.PointsToScreenPixelsX(tdo.Shape.Left + tdo.Shape.Width);
          }
          else if (tdo.Indicator != null)
          {
            leftPos = docW.PointsToScreenPixelsX(tdo.Indicator.Left);
            rightPos = leftPos;
          }
        }
      }
      catch
      {
        // Any failure, such as currentObject not being a TimelineDynamicObject, leaves dragType
        // and the cursor as they were.
        return;
      }
      finally
      {
        if (docW != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(docW);
      }

      dragType = DragType.Move;
      // Edge resizing is offered only for non-items or timespan items, and never for labels. While
      // the button is held, no edge is chosen. The Right test runs second, so it wins on narrow
      // objects: with edges 500 and 506 and the cursor at 503, both tests pass and the result is
      // Right.
      if (!(currentObject is TimelineItem) || (currentObject as TimelineItem).Timespan)
      {
        if (!(currentObject is TimelineLabel))
        {
          if (Math.Abs(Cursor.Position.X - leftPos) <= mouseDownDistance && !mouseDown)
          {
            dragType = DragType.Left;
          }
          if (Math.Abs(rightPos - Cursor.Position.X) <= mouseDownDistance && !mouseDown)
          {
            dragType = DragType.Right;
          }
        }
      }
      if (dragType != DragType.Move)
      {
        SetCursor(Cursors.SizeWE);
        return;
      }

      // A move shows the copy cursor while Ctrl is held, otherwise SizeAll. This only happens when
      // the exact object under the cursor is dynamic; otherwise the cursor is not changed.
      if (currentObjectExact != null && currentObjectExact is TimelineDynamicObject)
      {
        SetCursor(IsCtrlDown ? copyCursor : Cursors.SizeAll);
      }
    }

    /// <summary>
    /// Same edge test for the selected calendar column, with edges at its Left and at Left plus the
    /// CalendarColumn width. Unlike SetSizeWECursor, a move resets the cursor to Default.
    /// </summary>
    private void SetSizeWECursorCalendar()
    {
      if (Cursor.Current == Cursors.Cross) return;

      int actualPos, zielPos;
      DocumentWindow docW = null;

      try
      {
        docW = PowerPointHelpers.PptApp.ActiveWindow;
        actualPos = docW.PointsToScreenPixelsX(selectedTimelineCalendar.Left);
        zielPos = docW.PointsToScreenPixelsX(selectedTimelineCalendar.Left + selectedTimelineCalendar.Timeline.CalendarColumn.Width);
      }
      catch
      {
        return;
      }
      finally
      {
        if (docW != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(docW);
      }

      dragType = DragType.Move;
      if (Math.Abs(Cursor.Position.X - actualPos) <= mouseDownDistance && !mouseDown)
      {
        dragType = DragType.Left;
      }
      if (Math.Abs(zielPos - Cursor.Position.X) <= mouseDownDistance && !mouseDown)
      {
        dragType = DragType.Right;
      }

      if (dragType != DragType.Move)
      {
        SetCursor(Cursors.SizeWE);
        return;
      }
      else
      {
        SetCursor(Cursors.Default);
        return;
      }
    }

    private void SetCursorsDragForm()
    {
      // Handle centres are inset from the overlay edges by half of a zoomed 20-pixel size. If
      // ZoomedValue(20) returns 20, the left handle sits 10 px inside overlay.Left, and the right
      // one 30 px inside overlay.Right because a second size is also subtracted.
      int cursorPointerSize = ZoomedValue(20);
      int cursorPointerSize2 = ZoomedValue(20);

      int X = Cursor.Position.X;
      int Y = Cursor.Position.Y;

      int left = overlay.Left + cursorPointerSize / 2;
      int right = overlay.Right - cursorPointerSize / 2 - cursorPointerSize2;
      int top = overlay.Top + cursorPointerSize / 2;
      int bottom = overlay.Bottom - cursorPointerSize / 2;

      int radius = overlay.Radius;
      int mitte = overlay.Top + overlay.Mitte;
      int center = overlay.Left + overlay.Center;

      // The tests below run in sequence and later hits overwrite earlier ones, so a corner handle
      // wins over the side handles it overlaps. Each hit area is a square of half-width radius
      // around the handle, and each handle is tested only when its border flag allows it.
      dragType = DragType.None;

      int dist1;
      int distY = Math.Abs(Y - mitte);
      int distX;
      if (overlay.LeftInBorders)
      {
        distX = Math.Abs(X - left);
        if (distX <= radius && distY <= radius)
        {
          dragType = DragType.Left;
          SetCursor(Cursors.SizeWE);
        }
      }

      if (overlay.RightInBorders)
      {
        distX = Math.Abs(right - X);
        if (distX <= radius && distY <= radius)
        {
          dragType = DragType.Right;
          SetCursor(Cursors.SizeWE);
        }
      }

      distX = Math.Abs(X - center);
      if (overlay.TopInBorders)
      {
        dist1 = Math.Abs(Y - top);
        if (distX <= radius && dist1 <= radius)
        {
          dragType = DragType.Up;
          SetCursor(Cursors.SizeNS);
        }
      }

      if (overlay.BottomInBorders)
      {
        dist1 = Math.Abs(bottom - Y);
        if (distX <= radius && dist1 <= radius)
        {
          dragType = DragType.Down;
          SetCursor(Cursors.SizeNS);
        }
      }

      if (overlay.LeftInBorders && overlay.TopInBorders)
      {
        dist1 = Math.Abs(Y - top);
        distX = Math.Abs(X - left);
        if (distX <= radius && dist1 <= radius)
        {
          dragType = DragType.NWSELeftTop;
          SetCursor(Cursors.SizeNWSE);
        }
      }

      if (overlay.RightInBorders && overlay.BottomInBorders)
      {
        dist1 = Math.Abs(Y - bottom);
        distX = Math.Abs(X - right);
        if (distX <= radius && dist1 <= radius)
        {
          dragType = DragType.NWSERightBottom;
          SetCursor(Cursors.SizeNWSE);
        }
      }

      if (overlay.TopInBorders && overlay.RightInBorders)
      {
        dist1 = Math.Abs(Y - top);
        distX = Math.Abs(X - right);
        if (distX <= radius && dist1 <= radius)
        {
          dragType = DragType.NESWRightTop;
          SetCursor(Cursors.SizeNESW);
        }
      }

      if (overlay.LeftInBorders && overlay.BottomInBorders)
      {
        dist1 = Math.Abs(Y - bottom);
        distX = Math.Abs(X - left);
        if (distX <= radius && dist1 <= radius)
        {
          dragType = DragType.NESWLeftBottom;
          SetCursor(Cursors.SizeNESW);
        }
      }

      // With no handle hit, a cursor within radius of an enabled edge line, and inside the overlay
      // box grown by radius, starts a move with the SizeAll cursor. Otherwise dragType stays None
      // and the cursor is not changed.
      if (dragType == DragType.None)
      {
        if (X >= left - radius && X <= right + radius &&
            Y >= top - radius && Y <= bottom + radius)
        {
          int distX1 = Math.Abs(X - left);
          int distX2 = Math.Abs(X - right);
          int distY1 = Math.Abs(Y - top);
          int distY2 = Math.Abs(Y - bottom);

          if ((distX1 <= radius && overlay.LeftInBorders) ||
              (distX2 <= radius && overlay.RightInBorders) ||
              (distY1 <= radius && overlay.TopInBorders) ||
              (distY2 <= radius && overlay.BottomInBorders))
          {
            dragType = DragType.Move;
            SetCursor(Cursors.SizeAll);
          }
        }
      }
    }

    private void DragDynamicObjects()
    {
      try
      {
        // The accumulated pixel offset is converted to slide points. The object o is the selected
        // item, or the selected shade when no item is selected. The right limit is the nearer of
        // the calendar column's right edge and the timeline's right edge.
        float offsetX = PixelsToPointsX(offset.X);
        float offsetY = PixelsToPointsY(offset.Y);
        float newOffsetX = 0;
        TimelineDynamicObject o = (selectedTimelineItem == null ? (TimelineDynamicObject)selectedTimelineShade : selectedTimelineItem);
        float horizontalRightBorder = Math.Min(Timeline.CalendarColumn.Right, Timeline.Left + Timeline.TimelineWidth);

        switch (dragType)
        {
          case DragType.Left:
            {
              // Left resizing needs the Cross cursor. The stored start is first clamped to the
              // calendar column. Width is min(end, column right) − start − offset, floored at
              // minShapeWidth. Left and dates move only while the raw width exceeds the minimum.
              // For example, start 100, end 200, offset 60 and minimum 10 give width 40 at left
              // 160. An offset of 95 gives width 10 and leaves left unchanged.
              if (Cursor.Current == Cursors.Cross)
              {
                if (o.StartPosition.X < Timeline.CalendarColumn.Left)
                {
                  o.StartPosition = new PointF(Timeline.CalendarColumn.Left, o.Shape.Top);
                }
                if (IsPosInCalendarColumn(o.StartPosition.X + offsetX + minShapeWidth))
                {
                  float shapeRight = Math.Min(o.EndPosition.X, Timeline.CalendarColumn.Right);
                  float newWidth = shapeRight - o.StartPosition.X - offsetX;
                  o.Shape.Width = Math.Max(newWidth, minShapeWidth);
                  if (newWidth > minShapeWidth)
                  {
                    o.Shape.Left = o.StartPosition.X + offsetX;
                    UpdateDateTimeOfObject(o, dragType, offsetX);
                  }
                  // A shade with text keeps its brace the same width as the shape and re-centres
                  // the label on the brace's middle. The brace's left follows only when the
                  // shape's left moved.
                  if (o is TimelineShade && (o as TimelineShade).HasText)
                  {
                    TimelineShade shadeWithText = (o as TimelineShade);
                    shadeWithText.ShapeBrace.Width = o.Shape.Width;
                    shadeWithText.TimelineDynObjLabel.TextRect = TextRectToCenter(shadeWithText.TimelineDynObjLabel.TextRect, shadeWithText.ShapeBrace.Left + (shadeWithText.ShapeBrace.Width / 2));
                    if (newWidth > minShapeWidth) shadeWithText.ShapeBrace.Left = o.Shape.Left;
                  }
                }
              }
              break;
            }
          case DragType.Right:
            {
              // Right resizing clamps the stored end to the column's right edge. The width is end
              // + offset − max(start, column left). For example, start 100, end 200 and offset 30
              // give 130. Dates update only above minShapeWidth.
              if (Cursor.Current == Cursors.Cross)
              {
                if (o.EndPosition.X > Timeline.CalendarColumn.Right)
                {
                  o.EndPosition = new PointF(Timeline.CalendarColumn.Right, (o.Shape.Top + o.Shape.Height));
                }
                if (IsPosInCalendarColumn(o.EndPosition.X + offsetX))
                {
                  float newWidth = o.EndPosition.X + offsetX - Math.Max(o.StartPosition.X, Timeline.CalendarColumn.Left);
                  o.Shape.Width = Math.Max(newWidth, minShapeWidth);
                  if (newWidth > minShapeWidth) UpdateDateTimeOfObject(o, dragType, offsetX);
                  if (o is TimelineShade && (o as TimelineShade).HasText)
                  {
                    TimelineShade shadeWithText = (o as TimelineShade);
                    shadeWithText.ShapeBrace.Width = o.Shape.Width;
                    shadeWithText.TimelineDynObjLabel.TextRect = TextRectToCenter(shadeWithText.TimelineDynObjLabel.TextRect, shadeWithText.ShapeBrace.Left + (shadeWithText.ShapeBrace.Width / 2));
                  }
                }
              }
              break;
            }
          case DragType.Move:
            {
              // Moving needs a selection, the SizeAll or copy cursor, and dragLimitDefine, which
              // marks minObjectPositionX and maxObjectPositionX as ready. If the leftmost object
              // would cross the column's left edge, the offset is cut to reach it exactly: min
              // 120, column left 100 and offset −50 give −20. The right side works the same way,
              // and every object uses the same offset so spacing is kept.
              if (selectedObjects.Count > 0 &&
                  (Cursor.Current == Cursors.SizeAll || Cursor.Current == copyCursor) &&
                  dragLimitDefine)
              {
                bool offsetFit = true;
                if (minObjectPositionX + offsetX < Timeline.CalendarColumn.Left && offsetX < 0)
                {
                  offsetFit = false;
                  newOffsetX = Timeline.CalendarColumn.Left - minObjectPositionX;
                }
                if (maxObjectPositionX + offsetX > horizontalRightBorder && offsetX > 0)
                {
                  offsetFit = false;
                  newOffsetX = horizontalRightBorder - maxObjectPositionX;
                }

                foreach (TimelineObject o1 in selectedObjects)
                {
                  bool recalcGlobal = false;
                  TimelineDynamicObject tdo = (TimelineDynamicObject)o1;
                  // Only visible items with a shape move vertically. When their vertical midpoint
                  // still falls in a row they follow offsetY. Otherwise they snap to the nearest
                  // rows: the first row's top, or, past the last row, that row's top.
                  if (o1 is TimelineItem && tdo.Visible && tdo.Shape != null)
                  {
                    float height = tdo.EndPosition.Y - tdo.StartPosition.Y;
                    if (GetRowForPos(tdo.StartPosition.Y + height / 2 + offsetY) != null)
                    {
                      tdo.Shape.Top = tdo.StartPosition.Y + offsetY;
                    }
                    else
                    {
                      TimelineRow row1 = GetNearerRowForPos(tdo.StartPosition.Y + offsetY);
                      TimelineRow row2 = GetNearerRowForPos(tdo.EndPosition.Y + offsetY);

                      if (row1 != null && row2 != null)
                      {
                        if (row1 == Timeline.Rows.First() && Timeline.Rows.Count > 1)
                        {
                          tdo.Shape.Top = row1.Top;
                        }
                        else if (row2 == Timeline.Rows.Last())
                        {
                          float rowBorderWidth = Timeline.BottomBorderWeight;
                          // A milestone line past the last row may drop below that row's bottom,
                          // offset by half the bottom border weight, which is what makes it
                          // global.
                          tdo.Shape.Top = tdo.MilestoneLine ? Math.Min(tdo.StartPosition.Y + offsetY, Timeline.Rows.Last().Bottom) + rowBorderWidth / 2f : row2.Top;
                        }
                      }
                    }

                    // MilestoneLineGlobal is recomputed from the new top. recalcGlobal is true
                    // only when the item has just become global, and it asks for a full
                    // UpdateLabel further down.
                    if (tdo.MilestoneLine)
                    {
                      bool globalTest = tdo.MilestoneLineGlobal;
                      tdo.MilestoneLineGlobal = tdo.Shape.Top + tdo.Shape.Height > Timeline.Rows.Last().Bottom;
                      recalcGlobal = (!globalTest && tdo.MilestoneLineGlobal);
                    }
                  }

                  // Dates are updated from the clamped offset before the shape is placed;
                  // milestones are also re-centred first.
                  if (tdo.Milestone) tdo.MilestonePosition = MilestonePosition.Center;

                  float newOffsetSize = offsetFit ? offsetX : newOffsetX;
                  UpdateDateTimeOfObject(tdo, dragType, newOffsetSize);

                  if (tdo.Visible && (tdo.Shape != null || tdo.Indicator != null))
                  {
                    if (tdo.Shape != null)
                    {
                      // A LeftBreak pins the left edge to the column and a RightBreak pins the
                      // right edge to horizontalRightBorder. The width is then the right position
                      // minus the new left.
                      tdo.Shape.Left = tdo.LeftBreak ? Timeline.CalendarColumn.Left : (tdo.StartPosition.X + newOffsetSize);
                      float newWidth = tdo.RightBreak ? horizontalRightBorder : (tdo.EndPosition.X + newOffsetSize);
                      newWidth -= tdo.Shape.Left;
                      // Repeated objects that reach the settings' start or end collapse to zero
                      // width. Those reaching the end are also parked at the right border.
                      if (tdo.Repeat > 0)
                      {
                        if (tdo.End >= Timeline.Settings.End) tdo.Shape.Left = horizontalRightBorder;
                        if (tdo.Start <= Timeline.Settings.Start || tdo.End >= Timeline.Settings.End) newWidth = 0;
                      }
                      tdo.Shape.Width = newWidth;
                      if (o1 is TimelineItem)
                      {
                        TimelineItem item = (TimelineItem)o1;
                        if (item.MilestoneLine)
                        {
                          item.MilestoneLineGlobal = item.Shape.Top + item.Shape.Height > Timeline.Rows.Last().Bottom;
                          // The milestone's indicator is placed at the shape's horizontal centre.
                          item.Indicator.Left = item.StartPosition.X + newOffsetSize + item.Shape.Width / 2;
                        }
                        // A global milestone with text gets its label centred under the indicator
                        // and set at the shape's bottom, unless recalcGlobal asks for a full
                        // UpdateLabel. Any other item gets an empty text rectangle.
                        if (item.MilestoneGlobal && tdo.HasText)
                        {
                          if (recalcGlobal)
                          {
                            item.UpdateLabel();
                          }
                          else
                          {
                            RectangleF textRect = TextRectToCenter(item.TimelineDynObjLabel.TextRect, item.Indicator.Left);
                            item.TimelineDynObjLabel.TextRect = new RectangleF(textRect.Left, (item.Shape.Top + item.Shape.Height), textRect.Width, textRect.Height);
                          }
                        }
                        else
                        {
                          item.TimelineDynObjLabel.TextRect = new RectangleF();
                        }
                      }
                      else if (o1 is TimelineShade && (o1 as TimelineShade).HasText)
                      {
                        TimelineShade shadeWithText = (o1 as TimelineShade);
                        shadeWithText.ShapeBrace.Left = tdo.Shape.Left;
                        shadeWithText.ShapeBrace.Width = tdo.Shape.Width;
                        shadeWithText.TimelineDynObjLabel.TextRect = TextRectToCenter(shadeWithText.TimelineDynObjLabel.TextRect, shadeWithText.ShapeBrace.Left + (shadeWithText.ShapeBrace.Width / 2));
                      }
                    }
                    else if (tdo.Indicator != null)
                    {
                      tdo.Indicator.Left = tdo.IndicatorStartPosition.X + newOffsetSize;
                    }
                  }
                  else if (tdo.Milestone && tdo.Repeat > 0)
                  {
                    if (tdo.ShapeType != ShapeType.LineGlobal)
                    {
                      float yPos = o.Shape.Top;
                      float width = o.Shape.Width;
                      float height = o.Height;
                      (tdo as TimelineItem).ItemRect = new RectangleF(tdo.StartPosition.X + newOffsetSize, yPos, width, height);
                    }
                    if (tdo.MilestoneLine)
                    {
                      (tdo as TimelineItem).MilestoneLineGlobal = o.MilestoneLineGlobal;
                      float indYPos = o.Indicator.Top;
                      float indHeight = o.Indicator.Height;
                      (tdo as TimelineItem).ItemIndicatorRect = new RectangleF(tdo.IndicatorStartPosition.X + newOffsetSize, indYPos, 0, indHeight);
                      if (o.MilestoneGlobal && o.HasText)
                      {
                        (tdo as TimelineItem).TimelineDynObjLabel.TextRect = TextRectToCenter((o as TimelineItem).TimelineDynObjLabel.TextRect, (tdo as TimelineItem).ItemIndicatorRect.Left);
                      }
                      else
                      {
                        (tdo as TimelineItem).TimelineDynObjLabel.TextRect = new RectangleF();
                      }
                    }
                  }
                }
              }
              break;
            }
        }
      }
      catch (Exception error)
      {
        // Errors are logged and the drag step is dropped; the next mouse event starts a new step.
        UiHelpers.LogError(error);
      }
    }
  }
}
