/*
 * Provides the selection queries, keyboard handling and placement logic for a borderless form that
 * sits over a timeline shape on the active PowerPoint slide. The selection helpers all read the
 * shared selectedObjects list, and the keyboard hook and mouse code act on it through
 * SelectedObjectsClear and SelectedObjectsAdd. UpdateRows and UpdateItems refresh the timeline,
 * then resize the form with UpdateSizeAndPosition and rebuild any repeat selection. HookKeyboard
 * installs a thread keyboard hook that routes keys to KeyboardHookProc, and UnhookKeyboard removes
 * it. Every method that reads the active DocumentWindow releases that COM object in a finally
 * block.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Point = System.Drawing.Point;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using telteZo.Helpers;
using PPShape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace telteZo.Modules.TimelineWizard
{
    public partial class TimelineForm : Form
    {
        /// <summary>
        /// True when any selected object has the same runtime type as currentObject, with all
        /// TimelineDynamicObject subtypes counted as one type. currentObject must be non-null
        /// whenever the selection is non-empty, because GetType is called on it.
        /// </summary>
        private bool IsSelectedCurrentTypeObjects()
        {
            return selectedObjects.Any(selectedObject => selectedObject.GetType() == currentObject.GetType() ||
                                              (selectedObject is TimelineDynamicObject && currentObject is TimelineDynamicObject));
        }

        private bool IsSelectedDynamicObjects()
        {
            return selectedObjects.Any(selectedObject => selectedObject is TimelineDynamicObject);
        }

        private bool IsSelectedCalendarObject()
        {
            return selectedObjects.Any(selectedObject => selectedObject is TimelineCalendar);
        }

        private bool IsMoveDynamicObject()
        {
            return selectedObjects.Any(selectedObject => selectedObject is TimelineDynamicObject && ((TimelineDynamicObject) selectedObject).IsMove);
        }

        private bool IsMoveLabel()
        {
            return selectedObjects.Any(selectedObject => selectedObject is TimelineLabel && ((TimelineLabel) selectedObject).IsMove);
        }

        private bool IsMoveRow()
        {
            return selectedObjects.Any(selectedObject => selectedObject is TimelineRow && ((TimelineRow) selectedObject).IsMove);
        }

        private bool IsLabelInSelectedItems()
        {
            return selectedObjects.Any(selectedObject => selectedObject is TimelineItem && ((TimelineItem) selectedObject).HasText);
        }

        private bool IsLabelInSelectedShades()
        {
            return selectedObjects.Any(selectedObject => selectedObject is TimelineShade && ((TimelineShade) selectedObject).HasText);
        }

        private bool IsMoveCalendar()
        {
            return selectedObjects.Any(selectedObject => selectedObject is TimelineCalendar && ((TimelineCalendar) selectedObject).IsMove);
        }

        /// <summary>
        /// Returns true when every selected TimelineItem has the given ShapeType. Other object
        /// types are ignored, so an empty selection or one with no items also returns true.
        /// </summary>
        private bool IsEquallyTypeItems(ShapeType type)
        {
            return !selectedObjects.Any(selectedObject => selectedObject is TimelineItem && (((TimelineItem) selectedObject).ShapeType != type));
        }

        /// <summary>
        /// Toggles every selected object between shown and hidden: the new visibility is the
        /// opposite of areDynamicObjectsVisible.
        /// </summary>
        private void ChangeDynamicObjectsVisible()
        {
            try
            {
                var visibility = areDynamicObjectsVisible ? MsoTriState.msoFalse : MsoTriState.msoTrue;
                foreach (var selectedObject in selectedObjects)
                {
                    // The cast expects every selected object to be a TimelineDynamicObject, so an
                    // exception here ends the loop.
                    var dynamicObject = (TimelineDynamicObject) selectedObject;
                    if (dynamicObject.Shape != null)
                    {
                        dynamicObject.Shape.Visible = visibility;
                    }
                    // Items also carry an Indicator and shades a ShapeBrace, and these are hidden
                    // or shown together with the main shape.
                    if (selectedObject is TimelineItem)
                    {
                        if (dynamicObject.Indicator != null)
                        {
                            dynamicObject.Indicator.Visible = visibility;
                        }
                    }
                    else if (selectedObject is TimelineShade && ((TimelineShade) selectedObject).ShapeBrace != null)
                    {
                        ((TimelineShade) selectedObject).ShapeBrace.Visible = visibility;
                    }
                }
                // The flag flips only after all objects have been handled, so it stays unchanged
                // when an exception jumps to the catch.
                areDynamicObjectsVisible = !areDynamicObjectsVisible;
            }
            catch { }
        }

        /// <summary>
        /// Hit-tests the cursor against the settings button at the overlay's top-left corner, with
        /// inclusive edges. When the overlay reports LeftInBorders or TopInBorders, the button
        /// moves in by one button size. For example, with Zoom(20)=20, overlay.Left=100 and
        /// LeftInBorders, the button spans x 120 to 140.
        /// </summary>
        private bool MouseIsOverSettingsButton()
        {
            var buttonSize = TimelineHelpers.Zoom(20);
            var left = overlay.Left + (overlay.LeftInBorders ? buttonSize : 0);
            var top = overlay.Top + (overlay.TopInBorders ? buttonSize : 0);
            var settingsSize = TimelineHelpers.Zoom(20);
            var start = new Point(left, top);
            var end = new Point(start.X + settingsSize, start.Y + settingsSize);
            return Cursor.Position.X >= start.X && Cursor.Position.X <= end.X &&
                   Cursor.Position.Y >= start.Y && Cursor.Position.Y <= end.Y;
        }

        /// <summary>
        /// Repaints the overlay only when the hover state changes, so that moving inside or outside
        /// the button does not redraw on every mouse move.
        /// </summary>
        private void SettingsButtonMouseMove()
        {
            var isOver = MouseIsOverSettingsButton();
            if (settingsButtonIsOver != isOver)
            {
                overlay.Refresh();
            }
            settingsButtonIsOver = isOver;
        }

        /// <summary>
        /// Order matters here: the rows are recomputed first, then the form is fitted to the new
        /// shape bounds, and then the repeat group is re-selected against the updated items.
        /// </summary>
        private void UpdateRows(bool calculate = false, bool separatorsCountChanged = false)
        {
            Timeline.UpdateRows(calculate, separatorsCountChanged, true);
            UpdateSizeAndPosition();
            SelectRepeatedItems();
        }

        private void UpdateItems()
        {
            Timeline.UpdateItems();
            SelectRepeatedItems();
        }

        /// <summary>
        /// When either check passes, selectedObjects[0] is taken either as the item itself or as a
        /// label whose TimelineItem is used. The selection is then widened to that item's whole
        /// repeat group.
        /// </summary>
        private void SelectRepeatedItems()
        {
            if (!IsSelectedRepeatObjects() && !IsSelectedItemLabelObject())
            {
                return;
            }
            var item = IsSelectedRepeatObjects() ? (TimelineItem)selectedObjects[0] : ((TimelineLabel)selectedObjects[0]).TimelineItem;
            SelectRepeatedItems(item);
        }

        /// <summary>
        /// Replaces the selection with the base item and all its repeats, ordered by Start. When
        /// Repeat is zero or negative, the selection is left unchanged.
        /// </summary>
        private void SelectRepeatedItems(TimelineItem item)
        {
            if (item.Repeat <= 0)
            {
                return;
            }
            var repeatedItems = GetRepeatItems(item);
            SelectedObjectsClear();
            foreach (var repeatedItem in repeatedItems)
            {
                SelectedObjectsAdd(repeatedItem);
            }
        }

        /// <summary>
        /// Clears the list and also resets the single-object selection fields. The copy lists are
        /// not touched here, which is why Ctrl+A clears copyedDynamicObjects separately.
        /// </summary>
        private void SelectedObjectsClear()
        {
            selectedObjects.Clear();
            selectedTimelineItem = null;
            selectedTimelineRow = null;
            selectedTimelineCalendar = null;
            selectedTimelineColumn = null;
            selectedTimelineShade = null;
        }

        private void SelectedObjectsAdd(TimelineObject timelineObject)
        {
            selectedObjects.Add(timelineObject);
        }

        /// <summary>
        /// A removed object is also dropped from the copy lists, so it is no longer carried along
        /// by a later copy.
        /// </summary>
        private void SelectedObjectsRemove(TimelineObject timelineObject)
        {
            selectedObjects.Remove(timelineObject);
            if (timelineObject is TimelineDynamicObject) copyedDynamicObjects.Remove((TimelineDynamicObject) timelineObject);
            if (timelineObject is TimelineRow) copyedRows.Remove((TimelineRow) timelineObject);
        }

        internal static Cursor GetCopyCursor()
        {
            // Builds a cursor from resource id 3 in ole32.dll, loaded through the native
            // LoadLibrary and LoadCursor calls.
            return new Cursor(LoadCursor(LoadLibrary("ole32.dll"), 3));
        }

        /// <summary>
        /// An empty dragBoxFromMouseDown means no drag start is pending. Otherwise, dragging begins
        /// only once the pointer leaves that box around the press point.
        /// </summary>
        private bool CanDrag(MouseEventArgs e)
        {
            return dragBoxFromMouseDown != Rectangle.Empty && !dragBoxFromMouseDown.Contains(e.X, e.Y);
        }

        /// <summary>
        /// Runs as the WH_KEYBOARD hook callback: wParam holds the virtual-key code and lParam
        /// holds the keystroke flags. Returning 1 stops a key from reaching the window, while
        /// CallNextHookEx lets it go on.
        /// </summary>
        private IntPtr KeyboardHookProc(int nCode, IntPtr wParam, IntPtr lParam)
        {
            uint lParamUint, wParamUint;
            // On 64-bit processes the pointers are converted through Int64; on 32-bit processes
            // they are cast directly to uint.
            if (IntPtr.Size == 8) //64-bit
            {
                lParamUint = Convert.ToUInt32(lParam.ToInt64());
                wParamUint = Convert.ToUInt32(wParam.ToInt64());
            }
            else
            {
                lParamUint = (uint) lParam;
                wParamUint = (uint) wParam;
            }

            if (nCode >= 0)
            {
                // Bit 31 of lParam is the transition state, and it is clear while the key is being
                // pressed.
                if ((lParamUint & 0x80000000) == 0x00000000)  // Key down
                {
                    var key = (Keys) wParamUint;
                    // Delete and Insert only raise the form's events and are swallowed, so
                    // PowerPoint does not act on the slide itself.
                    if (key == Keys.Delete)
                    {
                        if (Delete != null) Delete(this, new EventArgs());
                        return (IntPtr) 1;
                    }
                    if (key == Keys.Insert)
                    {
                        if (Insert != null) Insert(this, new EventArgs());
                        return (IntPtr) 1;
                    }
                    // Ctrl+A selects the visible non-repeat items (Repeat == 0) in Start order,
                    // then the visible shades in Start order. Repeat copies are left out so that
                    // each series is represented by its base item.
                    if (key == Keys.A && IsCtrlDown)
                    {
                        SelectedObjectsClear();
                        copyedDynamicObjects.Clear();
                        foreach (var item in Timeline.Items.Where(i => i.Visible && i.Repeat == 0).OrderBy(i => i.Start))
                        {
                            SelectedObjectsAdd(item);
                        }
                        foreach (var shade in Timeline.Shades.Where(i => i.Visible).OrderBy(i => i.Start))
                        {
                            SelectedObjectsAdd(shade);
                        }
                        overlay.Refresh();
                        return (IntPtr) 1;
                    }

                    // The Ctrl+C, X, Z and S branches do not return early, so these keys still
                    // fall through to CallNextHookEx and reach PowerPoint. Cut and undo also close
                    // the form, because the timeline shape changes underneath it.
                    if (key == Keys.C && IsCtrlDown)
                    {
                        Timeline.Shape.Copy();
                    }
                    else if (key == Keys.X && IsCtrlDown)
                    {
                        Timeline.Shape.Cut();
                        Close();
                    }
                    else if (key == Keys.Z && IsCtrlDown)
                    {
                        Close();
                    }
                    else if (key == Keys.S && IsCtrlDown)
                    {
                        // Focus is moved to the document window first so that the Save command
                        // runs against the presentation rather than this form.
                        DocumentWindow dw = null;
                        try
                        {
                            dw = PowerPointHelpers.PptApp.ActiveWindow;
                            WindowHelpers.SetFocus((IntPtr)dw.HWND);
                            PowerPointHelpers.ExecuteMso("Save");
                        }
                        catch (Exception e)
                        {
                            UiHelpers.LogError(e);
                        }
                        finally
                        {
                            if (dw != null) Marshal.ReleaseComObject(dw);    
                        }
                    }
                }
                else
                {
                    // A Ctrl key-up while the copy cursor is showing ends copy mode: the cursor
                    // goes back to the move cursor of whatever is being dragged, and the overlay
                    // repaints.
                    if (wParamUint == 0x11 && !IsCtrlDown && Cursor.Current == copyCursor) //Control key up
                    {
                        if (IsMoveDynamicObject())
                        {
                            SetCursor(Cursors.SizeAll);
                        }
                        else if (IsMoveRow())
                        {
                            SetCursor(Cursors.SizeNS);
                        }
                        overlay.Refresh();
                    }
                }
                return CallNextHookEx(keyboardHandle, nCode, wParam, lParam);
            }
            return (IntPtr) 1;
        }

        /// <summary>
        /// Fits the form and overlay to the timeline shape plus a zoomed border on each side,
        /// clamped to the slide canvas, with room kept for a scroll bar on the right. For example,
        /// with shape left 100, top 50, size 400x200 and border 20, the form starts at x=80, y=30
        /// and is 440x240. If limits.Left is 90 and limits.Right is 1000, x becomes 90 and the
        /// width becomes min(520, 1000) - 90 = 430.
        /// </summary>
        private void UpdateSizeAndPosition()
        {
            if (Timeline.Shape == null) return;
            Rectangle limits, shapeRect;
            int border, scrollBarSize;
            DocumentWindow docWindow = null;
            try
            {
                docWindow = PowerPointHelpers.PptApp.ActiveWindow;
                limits = PowerPointHelpers.GetSlideCanvas(docWindow);
                SetScale(docWindow);
                border = UiHelpers.Zoom(20, docWindow.HWND);
                // While the form is being resized by dragging, the stored timelineShapeRect is
                // used, because the live shape has not been updated yet.
                if (dragForm && dragType != DragType.Move)
                {
                    shapeRect = PowerPointHelpers.GetShapeRect(docWindow, timelineShapeRect.X, timelineShapeRect.Y,
                                                               timelineShapeRect.Width, timelineShapeRect.Height);
                }
                else
                {
                    shapeRect = PowerPointHelpers.GetShapeRect(docWindow, Timeline.Shape);
                }
                scrollBarSize = UiHelpers.Zoom(20, docWindow.HWND);
            }
            catch
            {
                // If any COM call fails, the form keeps its previous size and position.
                return;
            }
            finally
            {
                if (docWindow != null) Marshal.ReleaseComObject(docWindow);
            }
            var width = shapeRect.Width + 2 * border;
            var height = shapeRect.Height + 2 * border;
            var x = shapeRect.Left - border;
            var y = shapeRect.Top - border;
            // Both centres are taken before clamping, so the overlay's Center and Mitte stay
            // relative to the unclamped shape. In the example above, Center is 300 - 90 = 210.
            var center = x + width / 2;
            var mitte = y + height / 2;

            if (x <= limits.Left)
            {
                x = limits.Left;
                width = Math.Min(shapeRect.Right + border, limits.Right) - x;
            }

            if (x + width + scrollBarSize > limits.Right)
            {
                width = limits.Right - x - scrollBarSize;
            }

            if (y < limits.Top)
            {
                y = limits.Top;
                height = Math.Min(shapeRect.Bottom + border, limits.Bottom) - y;
            }

            if (y + height > limits.Bottom)
            {
                height = limits.Bottom - y;
            }
            overlay.ShapeRect = shapeRect;
            overlay.Center = center - x;
            overlay.Mitte = mitte - y;

            // Location and ClientSize are assigned only when they differ, which avoids needless
            // moves and resizes of the window.
            if (Location.X != x || Location.Y != y)
            {
                Location = new Point(x, y);
            }
            overlay.Location = new Point(x, y);

            // The client width adds scrollBarSize back on top of the clamped content width.
            if (ClientSize.Width != width + scrollBarSize || ClientSize.Height != height)
            {
                ClientSize = new Size(width + scrollBarSize, height);
            }
            overlay.ClientSize = ClientSize;
            overlay.Radius = border / 4;
            offset = Point.Empty;
            overlay.Refresh();
        }

        /// <summary>
        /// Reports whether a screen point lies on PowerPoint's ruler. Within 6 pixels of the
        /// ruler's left edge it counts only while the SizeWE cursor is showing. Otherwise, with the
        /// ruler visible, the point must fall inside the left ruler strip or the top ruler strip.
        /// </summary>
        private bool IsPositionInRuler(Point position)
        {
            DocumentWindow docWindow = null;
            var isInRuler = false;
            try
            {
                docWindow = PowerPointHelpers.PptApp.ActiveWindow;
                var limits = PowerPointHelpers.GetSlideCanvas(docWindow);
                var rulerWidth = PowerPointHelpers.IsRulerVisible() ? UiHelpers.Zoom(29, docWindow.HWND) : 0;
                var rulerHeight = PowerPointHelpers.IsRulerVisible() ? UiHelpers.Zoom(29, docWindow.HWND) : 0;
                var tolerance = 6;
                var leftXPos = limits.Left - rulerWidth;
                var rightXPos = limits.Left;
                if (position.X >= leftXPos - tolerance && position.X <= leftXPos + tolerance &&
                    Cursor.Current == Cursors.SizeWE)
                {
                    isInRuler = true;
                }
                else if (PowerPointHelpers.IsRulerVisible() && (
                    (position.X >= leftXPos && position.X <= rightXPos) ||  // left border
                    (position.Y >= limits.Top - rulerHeight && position.Y <= limits.Top)))  // top border
                {
                    isInRuler = true;
                }
            }
            catch (Exception e) { UiHelpers.LogError(e); }
            finally
            {
                if (docWindow != null) Marshal.ReleaseComObject(docWindow);
            }
            return isInRuler;
        }

        /// <summary>
        /// Reports whether a point lies in the vertical scroll bar strip right of the canvas, or in
        /// the horizontal strip below it. The horizontal strip counts only when the canvas is
        /// shorter than the slide in pixels. On failure the method returns false.
        /// </summary>
        private bool IsPositionInScrollBar(Point position)
        {
            DocumentWindow docWindow = null;
            var isInScrollBar = false;
            try
            {
                docWindow = PowerPointHelpers.PptApp.ActiveWindow;
                var limits = PowerPointHelpers.GetSlideCanvas(docWindow);
                var verticalScrollBarWidth = UiHelpers.Zoom(SystemInformation.VerticalScrollBarWidth, docWindow.HWND);
                var horizontalScrollBarHeight = UiHelpers.Zoom(SystemInformation.HorizontalScrollBarHeight, docWindow.HWND);
                var slideSize = PowerPointHelpers.GetSlideSizeInPixels(docWindow);
                var hasHorizontalScrollBar = limits.Height < slideSize.Height;
                if (
                    // vertical scroll bar
                    (position.X >= limits.Right && position.X <= limits.Right + verticalScrollBarWidth) ||
                    // horizontal scroll bar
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
        /// Stores the cursor in currentCursor as well as setting it, so other handlers can restore
        /// it later.
        /// </summary>
        private void SetCursor(Cursor cursor)
        {
            currentCursor = cursor;
            Cursor.Current = cursor;
        }

        /// <summary>
        /// Because &amp;&amp; binds tighter than ||, this is true in any of four cases. The first
        /// is a non-null currentObject of the listed kinds, where a shade counts only if it is
        /// selected, or a selected row that is moving. The others are no current object while a
        /// drag is active, the Cross cursor, or a selected row under the SizeNS cursor.
        /// </summary>
        private bool SetSpecialCursor()
        {
            return currentObject != null && (currentObject is TimelineItem || currentObject is TimelineLabel ||
                                             currentObject is TimelineCalendar ||
                                             (currentObject is TimelineShade && selectedObjects.Contains(currentObject)) ||
                                             currentObject is TimelineShadeLabel || currentObject is TimelineText ||
                                             (selectedTimelineRow != null && selectedTimelineRow.IsMove)) ||
                   currentObject == null && dragType != DragType.None ||
                   Cursor.Current == Cursors.Cross ||
                   selectedTimelineRow != null && Cursor.Current == Cursors.SizeNS;
        }

        /// <summary>
        /// The handle is zeroed only after a successful unhook, so a failed attempt can be retried
        /// and HookKeyboard will not install a second hook.
        /// </summary>
        private void UnhookKeyboard()
        {
            if (keyboardHandle != IntPtr.Zero)
            {
                if (UnhookWindowsHookEx(keyboardHandle))
                {
                    keyboardHandle = IntPtr.Zero;
                }
            }
        }

        /// <summary>
        /// The hook is thread-local: it uses the current thread id and no module handle, so it only
        /// sees keys sent to this UI thread.
        /// </summary>
        private void HookKeyboard()
        {
            if (keyboardHandle == IntPtr.Zero) //Hook not installed yet
            {
                keyboardHandle = SetWindowsHookEx(
                    2, //WH_KEYBOARD
                    KeyboardHookProcedure,
                    (IntPtr)0,
                    GetCurrentThreadId()
                    );
            }
        }

        /// <summary>
        /// Converts a pixel value by the document window's zoom. If the window cannot be read, the
        /// unscaled value is returned.
        /// </summary>
        private int ZoomedValue(int value)
        {
            var zoomValue = value;
            DocumentWindow docWindow = null;
            try
            {
                docWindow = PowerPointHelpers.PptApp.ActiveWindow;
                zoomValue = UiHelpers.Zoom(value, docWindow.HWND);
            }
            catch (Exception e) { UiHelpers.LogError(e); }
            finally
            {
                if (docWindow != null) Marshal.ReleaseComObject(docWindow);    
            }
            return zoomValue;
        }

        /// <summary>
        /// True when the cursor is more than a zoomed 15 pixels to the right of the timeline
        /// shape's right edge, which is converted from slide points to screen pixels. On failure
        /// the method returns false.
        /// </summary>
        private bool CursorInRowRight()
        {
            var cursorInRowRight = false;
            DocumentWindow docWindow = null;
            try
            {
                docWindow = PowerPointHelpers.PptApp.ActiveWindow;
                var pptRight = docWindow.PointsToScreenPixelsX(Timeline.Shape.Left + Timeline.Shape.Width) +
                               UiHelpers.Zoom(15, docWindow.HWND);
                cursorInRowRight = Cursor.Position.X > pptRight;
            }
            catch (Exception e) { UiHelpers.LogError(e); }
            finally
            {
                if (docWindow != null) Marshal.ReleaseComObject(docWindow);    
            }
            return cursorInRowRight;
        }

        /// <summary>
        /// Finds the series base, which is the item itself or the item whose Id matches its
        /// RepeatId. It then returns the dated milestones that are either the base or repeats of
        /// it, ordered by Start. The list is empty if the base is missing.
        /// </summary>
        private List<TimelineItem> GetRepeatItems(TimelineItem currentItem)
        {
            var itemBase = !currentItem.Repeated ? currentItem : Timeline.Items.Find(i => i.Id == currentItem.RepeatId);
            if (itemBase == null) return new List<TimelineItem>();
            return Timeline.Items.Where(i => i.Start != DateTime.MinValue && i.Milestone && (
                (i.Repeated && i.RepeatId == itemBase.Id) || i.Id == itemBase.Id)).OrderBy(i => i.Start).ToList();
        }

        /// <summary>
        /// Centres a text rectangle on textCenter, then shifts it back inside the calendar column.
        /// For example, with width 40, centre 10 and column 0 to 200, left is -10, correctX is -10
        /// and the result starts at 0. When the text is wider than the column, the left correction
        /// is applied because it is checked last.
        /// </summary>
        private RectangleF TextRectToCenter(RectangleF textRect, float textCenter)
        {
            var left = textCenter - textRect.Width / 2;
            var right = textCenter + textRect.Width / 2;
            float correctX = 0;
            if (right > Timeline.CalendarColumn.Right)
            {
                correctX = right - Timeline.CalendarColumn.Right;
            }
            if (left < Timeline.CalendarColumn.Left) {
                correctX = left - Timeline.CalendarColumn.Left;
            }
            return new RectangleF(left - correctX, textRect.Top, textRect.Width, textRect.Height);
        }

        /// <summary>
        /// Sets up a borderless, double-buffered window kept out of the taskbar, with manual start
        /// position so that UpdateSizeAndPosition controls placement. MouseHover is wired to the
        /// same handler as MouseEnter.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            // 
            // TimelineForm
            // 
            AutoScaleMode = AutoScaleMode.None;
            BackColor = Color.White;
            ClientSize = new Size(284, 258);
            DoubleBuffered = true;
            FormBorderStyle = FormBorderStyle.None;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "TimelineForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            Text = "TimelineForm";
            Activated += TimelineForm_Activated;
            FormClosing += TimelineForm_FormClosing;
            Load += TimelineForm_Load;
            MouseDoubleClick += TimelineForm_MouseDoubleClick;
            MouseDown += TimelineForm_MouseDown;
            MouseEnter += TimelineForm_MouseEnter;
            MouseLeave += TimelineForm_MouseLeave;
            MouseHover += TimelineForm_MouseEnter;
            MouseMove += TimelineForm_MouseMove;
            MouseUp += TimelineForm_MouseUp;
            MouseWheel += TimelineForm_MouseWheel;
            ResumeLayout(false);
        }
    }
}
