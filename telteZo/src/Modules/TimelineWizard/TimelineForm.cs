/*
 * Keeps an editing window over a PowerPoint timeline shape and a separate overlay window that
 * receives the mouse events and draws all highlights. The constructor inspects and migrates the
 * timeline before anything is shown. Show then hooks monitors on the active PowerPoint document
 * window, so that scrolling, moving, backstage and activation changes reposition, hide or restore
 * both windows, and a click elsewhere in the document closes the form. Selection lists, the
 * hovered object, mouseDown and dragForm are shared state that the mouse handlers set and
 * Overlay_Paint reads on every repaint. A keyboard hook is installed and removed as PowerPoint or
 * the form gains or loses activation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using Point = System.Drawing.Point;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Office.Interop.PowerPoint;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.Utils;
using DevExpress.XtraLayout;
using telteZo.Helpers;
using telteZo.Monitors;
using telteZo.Resources;
using telteZo.Styles;
using telteZo.Resources.Modules.TimelineWizard;
using telteZo.Modules.TimelineWizard.Settings;
using Microsoft.Office.Core;
using System.Xml;

namespace telteZo.Modules.TimelineWizard
{
    public partial class TimelineForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// String sources for menu, wizard and settings texts; resourcesTW supplies the two
        /// headings of the milestone warning built at the end of the constructor.
        /// </summary>
        private CustomizableResourceManager resourcesCM = new CustomizableResourceManager(typeof(TimelineFormContextMenu));
        private CustomizableResourceManager resourcesTW = new CustomizableResourceManager(typeof(Resources.Modules.TimelineWizard.TimelineWizard));
        private CustomizableResourceManager resourcesST = new CustomizableResourceManager(typeof(Resources.Modules.TimelineWizard.TimelineSettingsForm));

        /// <summary>
        /// Assigned once in the constructor; every handler below works on this same instance.
        /// </summary>
        public Timeline Timeline { get; private set; }

        /// <summary>
        /// Subscribed to TimelineForm_Delete and TimelineForm_Insert in Show and detached again in
        /// Dispose.
        /// </summary>
        private event EventHandler Delete;
        private event EventHandler Insert;

        /// <summary>
        /// Window that actually receives mouse input and paints; it is sized to the form in
        /// TimelineForm_Shown, resized with it around backstage, and closed in
        /// TimelineForm_FormClosed.
        /// </summary>
        private TimelineFormOverlay overlay = new TimelineFormOverlay();

        private Dictionary<string, int> rowLayersStart = new Dictionary<string, int>();
        private Dictionary<string, float> rowHeightsStart = new Dictionary<string, float>();

        /// <summary>
        /// Passed as the origin to every Highlight.OnPaint call in Overlay_Paint.
        /// </summary>
        private Point offset = Point.Empty;
        private DragType dragType = DragType.None;

        private float scaleX = 1;
        private float scaleY = 1;

        /// <summary>
        /// Each of these compares ModifierKeys for equality, so it is true only when that single
        /// modifier is held: with Ctrl and Shift both down, IsCtrlDown is false.
        /// </summary>
        private bool IsShiftDown => Control.ModifierKeys == Keys.Shift;
        private bool IsCtrlDown => Control.ModifierKeys == Keys.Control;
        private bool IsAltDown => Control.ModifierKeys == Keys.Alt;
        /// <summary>
        /// Captured in the constructor from the slide that is current when the form is created.
        /// </summary>
        public int CurrentSlideId { get; private set; }

        /// <summary>
        /// Painted on every overlay repaint; dynamic objects in it are flagged IsSelected, and rows
        /// get IsSrc set from IsMoveRow before their highlight is drawn.
        /// </summary>
        private List<TimelineObject> selectedObjects = new List<TimelineObject>();
        /// <summary>
        /// Drawn with their source highlight only while Ctrl alone is held.
        /// </summary>
        private List<TimelineDynamicObject> copyedDynamicObjects = new List<TimelineDynamicObject>();
        private List<TimelineRow> copyedRows = new List<TimelineRow>();

        private Rectangle dragBoxFromMouseDown = Rectangle.Empty;
        private TimelineObject deselectedObject;

        private bool blnClose = true;
        private float minObjectPositionX;
        private float maxObjectPositionX;
        private bool dragLimitDefine;

        /// <summary>
        /// currentObject is the object under the cursor; Overlay_Paint draws its hover highlight
        /// only while no mouse button is down.
        /// </summary>
        private TimelineObject currentObject, currentObjectExact;

        private TimelineItem selectedTimelineItem;
        private TimelineRow selectedTimelineRow;
        private TimelineCalendar selectedTimelineCalendar;
        private TimelineColumn selectedTimelineColumn;
        private TimelineShade selectedTimelineShade;
        
        private bool labelSelected;

        private bool areDynamicObjectsVisible = true;

        /// <summary>
        /// While true, Overlay_Paint stops after the overlay's own painting and skips the settings
        /// button and all highlights.
        /// </summary>
        private bool dragForm;
        private bool dragFormSelected;
        private RectangleF timelineShapeRect;
        private Rectangle timelineFormStart;
        private PointF startPositionShape;

        private MdiClassMonitor mdiClassMonitor;
        private MdiClientMonitor mdiClientMonitor;
        private PptMonitor pptMonitor;

        /// <summary>
        /// Checked in Overlay_Paint: hover highlights are suppressed while down, and the row
        /// divider is drawn only while down.
        /// </summary>
        private bool mouseDown;
        private Point startPosition;

        private int[] mouseWheelValues = {10, 25, 33, 50, 66, 75, 100, 121, 125, 150, 200, 300, 400};

        private ContextMenuStrip contextMenu;
        private ToolStripMenuItem colorMenu;
        private ToolStripMenuItem intervalColorMenu;
        private ToolStripMenuItem rowColorMenu;
        private Point contextMenuPos;
        private ToolStripMenuItem shapeMenu;
        private ToolStripMenuItem deleteItem;
        private ToolStripMenuItem deleteLabel;
        private ToolStripMenuItem deleteShade;
        private ToolStripMenuItem deleteShadeLabel;
        private ToolStripMenuItem insertRowMenu;
        private List<ToolStripSeparator> separators;
        private List<ToolStripSeparator> separatorsItem;
        private List<ToolStripSeparator> separatorsShade;
        private ToolStripSeparator separatorInsertItemShade;

        private List<XmlElement> shapes;
        private List<String> datePositionsInLabel;
        private List<String> dateFormatsInLabel;

        private ContextMenuStrip contextMenuColumns;
        private ContextMenuStrip contextMenuNoObjectSelected;

        private TimelineSetTextForm textForm;
        private Settings.TimelineSettingsForm tls;

        /// <summary>
        /// Win32 hook functions used by HookKeyboard and UnhookKeyboard; the keyboard hook is bound
        /// to the current thread through GetCurrentThreadId.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern IntPtr SetWindowsHookEx(int idHook, HookProc lpfn, IntPtr hMod, uint dwThreadId);

        [DllImport("user32.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern IntPtr CallNextHookEx(IntPtr hhk, int nCode, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool UnhookWindowsHookEx(IntPtr hhk);

        [DllImport("kernel32")]
        private static extern uint GetCurrentThreadId();

        [DllImport("user32")]
        private static extern short GetAsyncKeyState(Keys vKey);

        private TimelineDynamicObjectPropertyForm dynObjForm;
        private TimelineImportForm importForm;

        /// <summary>
        /// Passed to PaintSettingsButton so the button is drawn in its hover state.
        /// </summary>
        private bool settingsButtonIsOver;

        private int minWidth;
        private int minHeight;
        private int scrollH;
        private int scrollV;
        private int scrollHR;
        private int scrollVB;
        /// <summary>
        /// Set when the document window reports a capture change and cleared by the next scroll or
        /// left click; while set, a scroll repositions the windows but does not make them visible
        /// again.
        /// </summary>
        private bool captureChanged;
        private TimelineColor currentTimelineColor;
        private CultureInfo currentCulture;
        private bool locked;
        private IContainer components;

        public TimelineForm(Timeline timeline)
        {
            Timeline = timeline;

            // Both migration logs start empty, so the warning at the end of the constructor lists
            // only what this opening changed.
            Timeline.adaptOldVersion = "";
            Timeline.hideInNewVersion = "";

            // The thread switches to per-monitor-aware V2 before InitializeComponent, so the
            // form's controls are created under that awareness; the previous context is kept in
            // resetContext and restored first thing in Dispose.
            resetContext = telteZo.Helpers.DpiHelpers.SetThreadDpiAwarenessContext(telteZo.Helpers.DpiHelpers.DPI_AWARENESS_CONTEXT_PER_MONITOR_AWARE_V2);

            InitializeComponent();

            // Near-zero opacity keeps this window present but practically invisible; what the user
            // sees of the editor is drawn on the overlay.
            Opacity = 0.01;

            Shown += TimelineForm_Shown;
            FormClosed += TimelineForm_FormClosed;

            // A timeline without rows gets one, so the code below always has at least one row to
            // lay out.
            if (Timeline.Rows.Count == 0)
            {
                AddRow();
            }

            CurrentSlideId = PowerPointHelpers.GetCurrentSlideId();

            // The delegate is kept in a field so the garbage collector cannot collect it while the
            // native hook still calls it.
            KeyboardHookProcedure = new HookProc(KeyboardHookProc);
            HookKeyboard();

            // Floor of 4 for the minimum shape width: a DayWidth of 10 gives 10, a DayWidth of 2
            // gives 4.
            minShapeWidth = Math.Max(Timeline.DayWidth, 4);

            bool arrangePeriod = false;
            bool timelineLayoutResetNecessary = true;

            Microsoft.Office.Interop.PowerPoint.GroupShapes shapes = null;
            try
            {
                // Each shape's COM wrapper is released in the inner finally, and the collection in
                // the outer one, even when reading a name throws.
                shapes = timeline.Shape.GroupItems;
                bool readingShapesAfterCanvas = false;
                foreach (Microsoft.Office.Interop.PowerPoint.Shape shape in shapes)
                {
                    try
                    {

                        // Shapes before the canvas are walked first. An rendavo_ shape before the
                        // canvas is accepted, while any foreign shape, or a second canvas, marks
                        // the period layer for rearranging.
                        if (!readingShapesAfterCanvas && shape.Name == "rendavo_timeline_canvas")
                        {
                            readingShapesAfterCanvas = true;
                        }
                        else if (!shape.Name.StartsWith("rendavo_") || readingShapesAfterCanvas && shape.Name == "rendavo_timeline_canvas")
                        {
                            arrangePeriod = true;
                        }

                        // A single rendavo_period_ shape anywhere in the group is enough to keep the
                        // stored layout. With none, the layout is reset below.
                        if (shape.Name.StartsWith("rendavo_period_"))
                        {
                            timelineLayoutResetNecessary = false;
                        }

                        // Once a rearrangement is needed and a period shape has been found, no
                        // later shape can change either flag, so the scan stops. Example: for a
                        // group of rendavo_period_1, rendavo_timeline_canvas and a foreign shape,
                        // the first keeps the layout, the canvas starts the after-canvas phase,
                        // the third sets arrangePeriod, and the loop breaks.
                        if (arrangePeriod && !timelineLayoutResetNecessary)
                        {
                            break;
                        }
                    }
                    catch (Exception ex)
                    {
                        UiHelpers.LogError(ex);
                    }
                    finally
                    {
                        Marshal.ReleaseComObject(shape);
                    }
                }
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
            finally
            {
                if (shapes != null)
                {
                    Marshal.ReleaseComObject(shapes);
                }
            }

            // The layout is reset to the layout the timeline already references, by its own Id.
            if (timelineLayoutResetNecessary)
            {
                Timeline.ResetLayout(Timeline.Layout.Id);
            }

            // A legacy weekend type is converted into explicit WeekendDays and then removed, so on
            // the next opening this block is skipped.
            bool oldWeekendType = Timeline.Settings.Calendar.OldWeekendType;
            if (oldWeekendType)
            {
                Timeline.Settings.Calendar.WeekendDays = TimelineHelpers.GetWeekendDaysFromWeekendType(Timeline.Settings.Calendar.WeekendType);
                Timeline.Settings.Calendar.RemoveOldWeekendType();
            }

            // A full Update runs only when the shape scan or the weekend migration changed
            // something; otherwise only the rows are refreshed.
            if (arrangePeriod || timelineLayoutResetNecessary || oldWeekendType)
            {
                Timeline.Update();
            }
            else
            {
                Timeline.UpdateRows(true, false, false);
            }
            

            #region update to version 1.0.21.226

            // Milestone migration runs only while TimelineWizard.Version is empty.
            if(TimelineWizard.Version == "")
            {
                // Items are taken in Start order, so the log lines appear chronologically.
                foreach(var itm in Timeline.Items.Where(i => i.VisibleOld).OrderBy(i => i.Start))
                {
                    if(itm.Milestone)
                    {
                        // Right milestones, and hidden Left milestones, are handled here; the
                        // Replace calls change only the text of a Start whose ToString contains
                        // 00:00:00, and the format of that text follows the current culture.
                        if(itm.MilestonePosition == MilestonePosition.Right || (itm.MilestonePosition == MilestonePosition.Left && !itm.Visible))
                        {
                            string dateAdapted = itm.MilestonePosition == MilestonePosition.Right 
                                ? itm.Start.ToString().Replace("00:00:00", "23:59")
                                : itm.Start.ToString().Replace("00:00:00", "00:00");
                            string dateOld = itm.Start.ToString().Replace("00:00:00", "12:00");

                            // A visible Right milestone becomes Center and is logged as moved from
                            // the end-of-day time to noon; a hidden one is set back to Right and
                            // logged as hidden instead.
                            if(itm.MilestonePosition == MilestonePosition.Right)
                            {
                                itm.MilestonePosition = MilestonePosition.Center;
                                if(!itm.Visible)
                                {
                                    itm.MilestonePosition = MilestonePosition.Right;

                                    // The Contains checks keep two milestones on the same date
                                    // from adding the same log line twice.
                                    if (!Timeline.hideInNewVersion.Contains(dateAdapted))
                                        Timeline.hideInNewVersion += dateAdapted + "\r\n";
                                }
                                else
                                {
                                    string strLog = dateAdapted + " -> " + dateOld;
                                    if (!Timeline.adaptOldVersion.Contains(strLog))
                                        Timeline.adaptOldVersion += dateAdapted + " -> " + dateOld + "\r\n";
                                }
                            }    
                            else if (!Timeline.hideInNewVersion.Contains(dateAdapted))
                                Timeline.hideInNewVersion += dateAdapted + "\r\n";
                        }
                        else if(itm.MilestonePosition == MilestonePosition.Center && !itm.Visible)
                        {
                            // Hidden Center milestones are logged with the unmodified Start text.
                            string date = itm.Start.ToString();

                            if (!Timeline.hideInNewVersion.Contains(date))
                                Timeline.hideInNewVersion += date + "\r\n";       
                        }
                    }
                }
            }

            #endregion

            // The menus are built after the migration, once rows and settings are in their final
            // state.
            CreateContextMenu();
            CreateSettingsContextMenu();
            CreateNoObjectSelectedContextMenu();

            currentCulture = UiHelpers.CurrentCulture;

            Cursor.Current = Cursors.Default;

            Refresh();

            PowerPointHelpers.UndoFix();

            // When any milestone was adjusted or hidden, the timeline is redrawn, the combined log
            // is shown as a warning near the cursor, and the timeline is then saved.
            if (Timeline.adaptOldVersion.Length > 0 || Timeline.hideInNewVersion.Length > 0)
            {
                string writeLog = "";

                if(Timeline.adaptOldVersion.Length > 0)
                {
                    writeLog += resourcesTW.GetString("AdjustMilestoneDatesOldVersion") + "\r\n" + Timeline.adaptOldVersion;
                }
                if(Timeline.hideInNewVersion.Length > 0)
                {
                    writeLog += resourcesTW.GetString("HideMilestoneInNewVersion") + "\r\n" + Timeline.hideInNewVersion;
                }

                Timeline.Update();
                UiHelpers.ShowWarning(writeLog, FormLocation.NearCursor);
                Timeline.Save(true);
            }
        }

        /// <summary>
        /// Binds the form to the active PowerPoint document window and makes both windows visible;
        /// the window's COM wrapper is released in finally even if a monitor fails to start.
        /// </summary>
        public void Show()
        {
            Microsoft.Office.Interop.PowerPoint.DocumentWindow window = null;
            try
            {
                window = PowerPointHelpers.PptApp.ActiveWindow;
                int hwnd = window.HWND;

                mdiClassMonitor = new MdiClassMonitor(hwnd);
                mdiClassMonitor.Scroll += MdiClassMonitor_Scroll;
                mdiClassMonitor.LButtonDown += MdiClassMonitor_LButtonDown;
                mdiClassMonitor.CaptureChanged += MdiClassMonitor_CaptureChanged;

                mdiClientMonitor = new MdiClientMonitor(hwnd);
                // MdiGetActive is routed to the scroll handler, so an activation change in the MDI
                // client repositions and re-shows the windows just as a scroll does.
                mdiClientMonitor.MdiGetActive += MdiClassMonitor_Scroll;

                pptMonitor = new PptMonitor(this);
                pptMonitor.Move += PptMonitor_Move;
                pptMonitor.ChangePosition += PptMonitor_ChangePosition;
                pptMonitor.BackstageOpen += PptMonitor_BackstageOpen;
                pptMonitor.BackstageClose += PptMonitor_BackstageClose;
                pptMonitor.Activate += PptMonitor_Activate;
                pptMonitor.Deactivate += PptMonitor_Deactivate;

                Delete += TimelineForm_Delete;
                Insert += TimelineForm_Insert;

                // The overlay's mouse events go to the form's own handlers, so input on the
                // overlay acts on the form; MouseHover reuses the MouseEnter handler.
                overlay.MouseDoubleClick += TimelineForm_MouseDoubleClick;
                overlay.MouseMove += TimelineForm_MouseMove;
                overlay.MouseDown += TimelineForm_MouseDown;
                overlay.MouseUp += TimelineForm_MouseUp;
                overlay.MouseEnter += TimelineForm_MouseEnter;
                overlay.MouseLeave += TimelineForm_MouseLeave;
                overlay.MouseHover += TimelineForm_MouseEnter;

                overlay.MouseWheel += TimelineForm_MouseWheel;

                overlay.Paint += Overlay_Paint;

                Visible = true;
                overlay.Visible = true;

                base.Show();

                // Called after base.Show, so any style dialog opens with the timeline editor
                // already on screen.
                StyleSelectorInitialize();
            }
            finally
            {
                if (window != null)
                {
                    Marshal.ReleaseComObject(window);
                }
            }
        }

        /// <summary>
        /// Opens the StyleSelector dialog only when a style is applied, the timeline has no
        /// KeepStyle flag, and the applied style's Id differs from the timeline's StyleId.
        /// </summary>
        public void StyleSelectorInitialize()
        {
            Style appliedStyle = StyleManager.GetStyle(false);

            if (appliedStyle != null)
            {                                                                                                             
                bool KeepStyle = Timeline.KeepStyle;                                                                      // check if timeline has flag for KeepStyle
                bool DifferentStyles = appliedStyle.Id != Timeline.StyleId;                                               // two styles available: ID of applied Style different from ID stored in timeline

                if (!KeepStyle && DifferentStyles)                                                                        // if there is a different style and no keepStyle flag: set style
                {
                    using (StyleSelector frm = new StyleSelector(Timeline))
                    {
                        frm.Initialize(Timeline.StyleName, appliedStyle.Name);
                        Point formLocation = TimelineHelpers.GetDialogLocation(Timeline.Shape, frm);
                        // The dialog's bottom edge sits 10 pixels above the computed location:
                        // with a location Y of 500 and a dialog height of 200, its top is at 290.
                        PowerPointHelpers.GlueFormToPosition(frm, new Point(formLocation.X, formLocation.Y - frm.Height - 10));
                        frm.ShowDialog(PowerPointHelpers.IWin32Window());

                    }
                }
            }     
        }

        /// <summary>
        /// Skipped in the designer; at run time the form takes the size and position of the
        /// timeline shape before its first display.
        /// </summary>
        private void TimelineForm_Load(object sender, EventArgs e)
        {
            if (LicenseManager.UsageMode == LicenseUsageMode.Designtime)
                return;

            UpdateSizeAndPosition();
        }

        private void TimelineForm_Shown(object sender, EventArgs e)
        {
            Visible = true;
            overlay.Visible = true;
            // The overlay is given the form's size so its mouse area matches the form.
            overlay.Size = Size;
        }

        /// <summary>
        /// Closes the overlay, releases the timeline's COM objects, and clears the wizard's static
        /// reference to this form.
        /// </summary>
        private void TimelineForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            overlay.Close();
            Timeline.ReleaseComObjects(false);
            TimelineWizard.TimelineForm = null;
        }

        /// <summary>
        /// Painting order matters: the overlay's base drawing, then the settings button, copied
        /// sources while Ctrl is held, the selection, and finally the hover highlight on top.
        /// </summary>
        private void Overlay_Paint(object sender, PaintEventArgs e)
        {
            overlay.OverlayPaint(e, dragForm);

            if (dragForm)
            {
                return;
            }

            overlay.PaintSettingsButton(settingsButtonIsOver, e);
            
            if (IsCtrlDown)
                foreach (TimelineDynamicObject copiedObject in copyedDynamicObjects)
                {
                    // IsSrc is raised only for the duration of the paint call, so the copied
                    // object's normal state is left unchanged.
                    copiedObject.IsSrc = true;
                    copiedObject.Highlight.OnPaint(overlay, offset, e);
                    copiedObject.IsSrc = false;
                }

            // Computed once per paint and reused for both the selected rows and the hovered row.
            var isMoveRow = IsMoveRow();
            foreach (TimelineObject selectedObject in selectedObjects)
            {
                if (selectedObject is TimelineDynamicObject)
                    ((TimelineDynamicObject)selectedObject).IsSelected = true;

                if (selectedObject is TimelineRow)
                    ((TimelineRow)selectedObject).IsSrc = isMoveRow;

                selectedObject.Highlight.OnPaint(overlay, offset, e);

                // Shades and global milestone items also draw their label's highlight when they
                // carry text; && binds tighter than ||, so the MilestoneGlobal test applies to
                // items only.
                if (selectedObject is TimelineShade || selectedObject is TimelineItem && ((TimelineItem)selectedObject).MilestoneGlobal)
                {
                    if(((TimelineDynamicObject)selectedObject).HasText)
                        ((TimelineDynamicObject)selectedObject).TimelineDynObjLabel.Highlight.OnPaint(overlay, offset, e);
                }

                // A selected label whose item is a global milestone or is moving also draws the
                // item's highlight; otherwise the label's own highlight is drawn a second time.
                if(selectedObject is TimelineLabel)
                {
                    TimelineItem item = ((TimelineLabel)selectedObject).TimelineItem;
                    if(!item.MilestoneGlobal && !item.IsMove)
                        selectedObject.Highlight.OnPaint(overlay, offset, e);
                    else
                        item.Highlight.OnPaint(overlay, offset, e);
                }
            }

            if (currentObject != null)
            {
                if (currentObject is TimelineItem || currentObject is TimelineLabel || currentObject is TimelineShadeLabel)
                {
                    if (!mouseDown)
                    {
                        // A hovered item outside the selection is flagged unselected first, so it
                        // is drawn in its hover style rather than in a selected style left over
                        // from earlier.
                        if(currentObject is TimelineItem)
                            if(!selectedObjects.Contains(currentObject))
                                ((TimelineItem)currentObject).IsSelected = false;

                        currentObject.Highlight.OnPaint(overlay, offset, e);

                        // Items with Repeat above zero also highlight every repeat instance
                        // returned by GetRepeatItems.
                        if (currentObject is TimelineItem && ((TimelineItem)currentObject).Repeat > 0)
                        {
                            foreach (TimelineItem itm in GetRepeatItems((TimelineItem)currentObject))
                                itm.Highlight.OnPaint(overlay, offset, e);
                        }
                    }
                }
                else if (currentObject is TimelineRow)
                {
                    // While selected rows are dragged in move mode, a TimelineRowDivider between
                    // the hovered row and the row nearest above it is drawn instead of the row.
                    if(IsSelectedRowObjects() && mouseDown && isMoveRow)
                    {
                        var row = (TimelineRow)currentObject;
                        var upperDivider = new TimelineRowDivider(row, row.NearAbove);
                        upperDivider.Highlight.OnPaint(overlay, offset, e);
                    }
                    else if(selectedObjects.Count == 0 && CursorInRowRight() && !isMoveRow)
                        currentObject.Highlight.OnPaint(overlay, offset, e);
                }
            }
        }

        /// <summary>
        /// The keyboard hook exists only while PowerPoint or this form is active: it is removed on
        /// closing and on PowerPoint deactivation, and reinstalled by either activation handler
        /// below.
        /// </summary>
        private void TimelineForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            UnhookKeyboard();
        }

        private void PptMonitor_Deactivate(object sender, EventArgs e)
        {
            UnhookKeyboard();
        }

        private void PptMonitor_Activate(object sender, EventArgs e)
        {
            HookKeyboard();
        }

        private void TimelineForm_Activated(object sender, EventArgs e)
        {
            HookKeyboard();
        }

        /// <summary>
        /// Places the form, and then the overlay, in the z-order relative to the window returned
        /// for PowerPoint's main window handle, then realigns both with the shape; a failure
        /// placing the overlay is ignored so the realignment still runs.
        /// </summary>
        private void PptMonitor_ChangePosition(object sender, EventArgs e)
        {
            var previousWindow = WindowHelpers.GetNextWindow((IntPtr)PowerPointHelpers.PptApp.HWND);

            if ((int)previousWindow > 0)
            {
                WindowHelpers.SetWindowPos(Handle, previousWindow);
                try
                {
                    WindowHelpers.SetWindowPos(overlay.Handle, previousWindow);
                }
                catch
                {
                }
            }

            UpdateSizeAndPosition();
        }

        /// <summary>
        /// Moves of the document window are followed only while the form is visible; a hidden form
        /// is realigned when the next scroll or backstage close shows it again.
        /// </summary>
        private void PptMonitor_Move(object sender, EventArgs e)
        {
            if (Visible)
            {
                UpdateSizeAndPosition();
            }
        }

        /// <summary>
        /// While backstage is open, position changes are ignored and both windows are hidden and
        /// shrunk to zero, with the client size kept in backupSize; BackstageClose relies on that
        /// saved size to restore them.
        /// </summary>
        private void PptMonitor_BackstageOpen(object sender, EventArgs e)
        {
            pptMonitor.ChangePosition -= PptMonitor_ChangePosition;

            Visible = false;
            overlay.Visible = false;
            backupSize = ClientSize;
            ClientSize = new Size(0, 0);
            overlay.ClientSize = new Size(0, 0);
        }

        private void PptMonitor_BackstageClose(object sender, EventArgs e)
        {
            pptMonitor.ChangePosition += PptMonitor_ChangePosition;

            ClientSize = backupSize;
            overlay.ClientSize = backupSize;
            Visible = true;
            overlay.Visible = true;
            overlay.Refresh();
        }

        /// <summary>
        /// Every scroll realigns the windows; they are shown again only if no capture change came
        /// in since the last scroll or click, and the flag is cleared either way.
        /// </summary>
        private void MdiClassMonitor_Scroll(object sender, EventArgs e)
        {
            UpdateSizeAndPosition();

            if (!captureChanged)
            {
                overlay.Visible = true;
                Visible = true;
            }

            captureChanged = false;
        }

        /// <summary>
        /// A left click in the document window outside the ruler and the scroll bars ends editing:
        /// the shape's z-order is stored for the wizard and the form closes. A click in the ruler
        /// with the horizontal-resize cursor showing realigns the form instead.
        /// </summary>
        private void MdiClassMonitor_LButtonDown(object sender, EventArgs e)
        {
            if (Visible)
            {
                bool isPositionInRuler = IsPositionInRuler(Cursor.Position);

                if (!isPositionInRuler && !IsPositionInScrollBar(Cursor.Position))
                {
                    try
                    {
                        TimelineWizard.LastTimelineZOrder = Timeline.Shape.ZOrderPosition;
                    }
                    catch (Exception ex)
                    {
                        UiHelpers.LogError(ex);
                    }

                    Close();
                }

                if (isPositionInRuler && Cursor.Current == Cursors.SizeWE)
                {
                    UpdateSizeAndPosition();
                }
            }

            captureChanged = false;
        }

        private void MdiClassMonitor_CaptureChanged(object sender, EventArgs e)
        {
            captureChanged = true;
        }

        /// <summary>
        /// Restores the thread's previous DPI context, then detaches every monitor handler before
        /// disposing that monitor; errors here are logged so components and the base form are still
        /// disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                DpiHelpers.SetThreadDpiAwarenessContext(resetContext);

                if (mdiClassMonitor != null)
                {
                    mdiClassMonitor.Scroll -= MdiClassMonitor_Scroll;
                    mdiClassMonitor.LButtonDown -= MdiClassMonitor_LButtonDown;
                    mdiClassMonitor.CaptureChanged -= MdiClassMonitor_CaptureChanged;
                    mdiClassMonitor.Dispose();
                }

                if (mdiClientMonitor != null)
                {
                    mdiClientMonitor.MdiGetActive -= MdiClassMonitor_Scroll;
                    mdiClientMonitor.Dispose();
                }

                if (Delete != null)
                {
                    Delete -= TimelineForm_Delete;
                }

                if (Insert != null)
                {
                    Insert -= TimelineForm_Insert;
                }

                if (pptMonitor != null)
                {
                    pptMonitor.Move -= PptMonitor_Move;
                    pptMonitor.ChangePosition -= PptMonitor_ChangePosition;
                    pptMonitor.BackstageOpen -= PptMonitor_BackstageOpen;
                    pptMonitor.BackstageClose -= PptMonitor_BackstageClose;
                    pptMonitor.Activate -= PptMonitor_Activate;
                    pptMonitor.Deactivate -= PptMonitor_Deactivate;
                    pptMonitor.Dispose();
                }
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }

            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Together with WS_EX_NOACTIVATE below, showing and clicking this form does not take
        /// activation away from PowerPoint.
        /// </summary>
        protected override bool ShowWithoutActivation
        {
            get { return true; }
        }

        protected override CreateParams CreateParams
        {
            get
            {
                var param = base.CreateParams;
                param.ExStyle |= 0x08000000; // WS_EX_NOACTIVATE
                return param;
            }
        }

        protected override void DefWndProc(ref Message m)
        {
            // The mouse-activation message is answered with no-activate, so a click on the form is
            // processed without activating it.
            if (m.Msg == 0x21)
            {
                m.Result = (IntPtr)3; //MA_NOACTIVATE
            }
            else
            {
                base.DefWndProc(ref m);
            }
        }

        private const int WH_KEYBOARD = 2;
        private const int WM_SETCURSOR = 0x20;

        private const int WM_DPICHANGED = 0x02E0;
        private HookProc KeyboardHookProcedure;
        private IntPtr keyboardHandle;

        private telteZo.Helpers.DpiHelpers.DPI_AWARENESS_CONTEXT resetContext;
        private Size backupSize;

        delegate IntPtr HookProc(int nCode, IntPtr wParam, IntPtr lParam);

        [DllImport("kernel32.dll")]
        public static extern IntPtr LoadLibrary(string dllToLoad);

        [DllImport("user32.dll")]
        public static extern IntPtr LoadCursor(IntPtr hInstance, ushort lpCursorName);

        [DllImport("user32.dll")]
        public static extern int SetCursor(IntPtr cursor);

        /// <summary>
        /// Cursor prepared once per form through GetCopyCursor.
        /// </summary>
        Cursor copyCursor = GetCopyCursor();

        /// <summary>
        /// Overwritten in the constructor from the timeline's DayWidth.
        /// </summary>
        private float minShapeWidth = 1;
        private Cursor currentCursor = Cursors.Default;

        /// <summary>
        /// When SetSpecialCursor reports a special case, WM_SETCURSOR is answered with
        /// currentCursor and a result of 1, which bypasses the default cursor handling.
        /// </summary>
        protected override void WndProc(ref Message m)
        {

            if (m.Msg == WM_SETCURSOR && SetSpecialCursor())
            {
                SetCursor(currentCursor.Handle);
                m.Result = new IntPtr(1);
                return;
            }

            // With none of the child dialogs open, the keyboard hook is removed whenever the
            // focused window is a control that has a parent.
            if (textForm == null && tls == null && dynObjForm == null && importForm == null)
            {
                Control c = null;
                IntPtr focus = GetFocus();

                if (focus != IntPtr.Zero)
                    c = Control.FromHandle(focus);

                if (c != null && c.Parent != null)
                {
                    UnhookKeyboard();
                }
            }

            base.WndProc(ref m);
        }

        /// <summary>
        /// Returns the window with keyboard focus in the calling thread's message queue, or zero
        /// when there is none.
        /// </summary>
        [DllImport("user32.dll", CallingConvention = CallingConvention.Winapi, CharSet = CharSet.Auto, ExactSpelling = true)]
        internal static extern IntPtr GetFocus();
    }
}
