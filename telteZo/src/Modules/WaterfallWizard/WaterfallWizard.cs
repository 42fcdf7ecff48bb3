/*
 * A module that attaches an editing overlay to waterfall charts in PowerPoint and creates new ones
 * from commands. Selection events and command-bar updates look for a chart shape named
 * "rendavo_waterfall". When one is found, a Waterfall is built over that shape and a
 * WaterfallOverlay form is shown on top, and the click that selected the chart is then replayed
 * into the overlay. Execute builds new charts that run either up or down. The current waterfall
 * and its overlay are static and shared by all handlers. Slide changes, slide show start and
 * presentation close each close the overlay if the chart's Excel data can be closed.
 */
using DevExpress.XtraLayout.Resizing;
using telteZo.Core;
using telteZo.Helpers;
using telteZo.Modules.WaterfallWizard.Exceptions;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Excel;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Application = Microsoft.Office.Interop.PowerPoint.Application;

namespace telteZo.Modules.WaterfallWizard
{
    using Presentation = Microsoft.Office.Interop.PowerPoint.Presentation;
    public partial class WaterfallWizard : Module
    {
        #region Constants

        /// <summary>
        /// These are Win32 mouse message ids. ShowOverlay sends the left-button down and up pair
        /// through SendMouseClick to replay a click.
        /// </summary>
        const int WM_LBUTTON_DOWN = 0x0201; //Left mousebutton down
        const int WM_LBUTTON_UP = 0x0202;   //Left mousebutton up
        const int WM_RBUTTON_DOWN = 0x0204;   //Right mousebuttondown
        const int WM_RBUTTON_UP = 0x0205;   //Right mousebuttonup

        #endregion
        #region Statics+Fields

        static bool initialized;
        /// <summary>
        /// The one waterfall currently being edited. It is replaced each time an overlay is opened,
        /// and Execute checks it before running a command.
        /// </summary>
        private static Waterfall waterfall;
        /// <summary>
        /// The overlay form for the current waterfall, or null when none is open. CloseOverlay
        /// closes it and clears this field.
        /// </summary>
        public static WaterfallOverlay Overlay;

        /// <summary>
        /// While true, Execute ignores every command.
        /// </summary>
        public static bool worksheetChange = false;
        /// <summary>
        /// The SlideID of the slide most recently selected. The selection handler compares it with
        /// the slide the overlay belongs to.
        /// </summary>
        public static int currentSlideId = 1;
        public static bool writeInExcel = false;
        static CommandBars cmdbars;
        public static bool worksheetEdit = false;

        /// <summary>
        /// Controls the tag reload at the end of CommandBars_OnUpdate: only while it is true is the
        /// waterfall XML refreshed from the shape's tag.
        /// </summary>
        public static bool WaterfallSaved;
        /// <summary>
        /// Serializes the command bodies in Execute, so only one waterfall build runs at a time.
        /// </summary>
        private static readonly object locker = new object();

        /// <summary>
        /// Set to true just before the replayed mouse click is sent to the overlay.
        /// </summary>
        public static bool ppMouseClick = false;

        #endregion
        #region Methods
        /// <summary>
        /// Sends a message synchronously to a window. This module uses it to deliver the replayed
        /// mouse messages to the overlay's handle.
        /// </summary>
        [DllImport("user32.dll")]
        static extern IntPtr SendMessage(IntPtr hWnd, Int32 wMsg, Int32 wParam, IntPtr lParam);

        private static void PptApp_WindowActivate(Microsoft.Office.Interop.PowerPoint.Presentation Pres, DocumentWindow Wn)
        {
            CommandBarsOnUpdateEvent();
        }
        public static void PptApp_PresentationOpen(Presentation Pres)
        {
            CommandBarsOnUpdateEvent();
        }
        /// <summary>
        /// Runs when the user moves to another slide while the overlay belongs to a different
        /// slide. If the chart's Excel data can be closed, the overlay is closed. Otherwise the
        /// overlay stays, its progress panel is hidden and PowerPoint is sent back to the overlay's
        /// slide.
        /// </summary>
        private void PptApp_SlideSelectionChanged(SlideRange sldRange)
        {
            Microsoft.Office.Interop.PowerPoint.Slide slide = null;
            try
            {

                // The event is ignored unless PowerPoint is in one of the views these flags
                // accept.
                if (!PowerPointHelpers.IsView(false, true, false, false, false, true, false, true, false, true, true))
                    return;
                // Only the first slide of the range is used. PowerPoint collections are indexed
                // from 1.
                slide = sldRange[1];
                if (slide != null)
                {
                    currentSlideId = slide.SlideID;
                    if (Overlay != null && currentSlideId != Overlay.CurrentSlideId)
                    {
                        Overlay.CloseContextMenu();

                        if (Overlay.Waterfall.CloseExcelFromPP(true))
                            Overlay.Close();
                        else
                        {
                            Overlay.ProgressPanelVisible(false);
                            PowerPointHelpers.SelectSlideId(Overlay.CurrentSlideId);
                        }

                    }
                }
            }
            catch (Exception e)
            {
                telteZo.Helpers.UiHelpers.LogError(e);
            }
            finally
            {
                // The slide taken from the range is a separate COM reference, so it is released
                // here even when an exception was logged.
                if (slide != null) Marshal.ReleaseComObject(slide);
            }
        }
        /// <summary>
        /// A slide show hides the editing view, so the overlay is closed when the Excel data can be
        /// closed. Otherwise only the progress panel is hidden.
        /// </summary>
        private void PptApp_SlideShowBegin(SlideShowWindow Wn)
        {
            if (Overlay != null)
            {
                if (Overlay.Waterfall.CloseExcelFromPP(true))
                {
                    Overlay.Close();
                }
                else
                {
                    Overlay.ProgressPanelVisible(false);
                }
            }
        }
        /// <summary>
        /// Uses the same close-or-hide pattern before the presentation closes. Cancel is never set,
        /// so the close always goes ahead.
        /// </summary>
        private void PptApp_PresentationBeforeClose(Microsoft.Office.Interop.PowerPoint.Presentation Pres, ref bool Cancel)
        {
            if (Overlay != null)
            {
                if (Overlay.Waterfall.CloseExcelFromPP(true))
                {
                    Overlay.Close();
                }
                else
                {
                    Overlay.ProgressPanelVisible(false);
                }
            }

        }
        /// <summary>
        /// Reacts only when exactly one shape, or text inside one shape, is selected. The cursor
        /// position and the pressed button are read first, so they describe the click that made the
        /// selection. ShowOverlay then decides whether the shape is a waterfall chart.
        /// </summary>
        public static void PptApp_WindowSelectionChange(Microsoft.Office.Interop.PowerPoint.Selection Sel)
        {
            if (Sel != null)
            {
                if (Sel.Type == PpSelectionType.ppSelectionShapes || Sel.Type == PpSelectionType.ppSelectionText)
                {
                    Microsoft.Office.Interop.PowerPoint.ShapeRange sr = null;
                    Microsoft.Office.Interop.PowerPoint.SlideRange slrs = null;
                    Microsoft.Office.Interop.PowerPoint.Slide slr = null;
                    Microsoft.Office.Interop.PowerPoint.Shape s = null;
                    Microsoft.Office.Interop.PowerPoint.Shapes shps = null;

                    try
                    {

                        sr = Sel.ShapeRange;
                        if (sr.Count == 1)
                        {
                            // With this code so it leaves light table when moving powerpoint object to new location
                            //https://stackoverflow.com/questions/17086794/c-sharp-get-mouse-position-in-toplevel-window-in-pixels/17087484
                            System.Drawing.Point mousePos = MouseHelpers.GetMousePosition();
                            System.Windows.Forms.MouseButtons mouseButton = MouseHelpers.GetMouseButton();

                            s = sr[1];
                            ShowOverlay(s, mousePos, mouseButton);

                        }
                    }
                    catch (Exception e)
                    {
                        telteZo.Helpers.UiHelpers.LogError(e);
                    }
                    finally
                    {
                        if (shps != null) Marshal.ReleaseComObject(shps);
                        if (slr != null) Marshal.ReleaseComObject(slr);
                        if (slrs != null) Marshal.ReleaseComObject(slrs);
                        // The shape is not released if it is the object the current waterfall now
                        // holds as its Shape. Releasing it would break the reference that
                        // ShowOverlay handed to the Waterfall.
                        if (s != null && (waterfall == null || s != waterfall.Shape)) Marshal.ReleaseComObject(s);
                        if (sr != null) Marshal.ReleaseComObject(sr);
                    }
                }
            }
        }
        private static void ShowOverlay(Microsoft.Office.Interop.PowerPoint.Shape shp, System.Drawing.Point position, System.Windows.Forms.MouseButtons button)
        {
            if (shp != null)
            {
                // Only a shape that has the waterfall name and is also a chart opens the overlay.
                // Any other shape is ignored.
                if (shp.Name == "rendavo_waterfall" && PowerPointHelpers.IsChart(shp))
                {
                    Microsoft.Office.Interop.PowerPoint.DocumentWindow dw = null;
                    Microsoft.Office.Interop.PowerPoint.Selection sel = null;

                    try
                    {
                        dw = PowerPointHelpers.PptApp.ActiveWindow;
                        sel = dw.Selection;
                        // PowerPoint's selection is cleared, with a short pause, before the
                        // waterfall is built over the shape.
                        sel.Unselect();
                        Thread.Sleep(50);
                        waterfall = new Waterfall(shp);
                        // Any existing overlay is closed before the new one is assigned, so at
                        // most one overlay is open at a time.
                        CloseOverlay();
                        Overlay = new WaterfallOverlay(waterfall);
                        Overlay.Show();
                        // Escape is sent once the overlay is shown. DoEvents then handles the
                        // pending messages before the click is replayed.
                        SendKeys.SendWait("{ESC}");
                        System.Windows.Forms.Application.DoEvents();
                        ppMouseClick = true;
                        // Replays the original click at the same screen point as a down and up
                        // pair sent to the overlay, so the overlay receives the click that
                        // selected the chart.
                        SendMouseClick(position.X, position.Y, WM_LBUTTON_DOWN);
                        SendMouseClick(position.X, position.Y, WM_LBUTTON_UP);
                    }
                    catch (Exception e)
                    {
                        telteZo.Helpers.UiHelpers.LogError(e);
                    }
                    finally
                    {
                        if (sel != null) Marshal.ReleaseComObject(sel);
                        if (dw != null) Marshal.ReleaseComObject(dw);
                    }
                }
            }
        }
        private static void SendMouseClick(int x, int y, int wm)
        {
            // Packs the point into lParam as the low word X and high word Y, as mouse messages
            // expect; for X 300 and Y 200 this gives (200 << 16) | 300 = 13107500. Screen
            // coordinates are converted to the overlay's client area first.
            System.Drawing.Point p = Overlay.PointToClient(new System.Drawing.Point(x, y));
            // The masks keep each coordinate to 16 bits, so a point left of or above the overlay
            // still packs: a client X of -1 becomes 0xFFFF. SendMouseClick needs Overlay to be
            // non-null, because it uses the overlay's handle and coordinates.
            int l = ((p.Y & 0xFFFF) << 16) | (p.X & 0xFFFF);
            SendMessage(Overlay.Handle, wm, 1, (IntPtr)l); // wParam = 1 identifies as mouse
        }
        /// <summary>
        /// Handles the case where the selection reports shapes or text but its range is empty. The
        /// cursor is then tested against every waterfall chart on the slide, and the first chart
        /// found under it gets the overlay.
        /// </summary>
        private static void CommandBars_OnUpdate()
        {
            // Returns at once while PowerPoint is not visible.
            if (!PowerPointHelpers.IsVisible)
                return;
            Microsoft.Office.Interop.PowerPoint.DocumentWindow dw = null;
            Microsoft.Office.Interop.PowerPoint.Selection sel = null;
            Microsoft.Office.Interop.PowerPoint.Shapes shps = null;
            Microsoft.Office.Interop.PowerPoint.Slide slr = null;
            Microsoft.Office.Interop.PowerPoint.SlideRange slrs = null;
            Microsoft.Office.Interop.PowerPoint.ShapeRange sr = null;

            try
            {
                dw = PowerPointHelpers.PptApp.ActiveWindow;
                sel = dw.Selection;
                if (sel.Type == PpSelectionType.ppSelectionShapes || sel.Type == PpSelectionType.ppSelectionText)
                {
                    sr = sel.ShapeRange;
                    if (sr.Count == 0)
                    {
                        System.Drawing.Point mousePos = MouseHelpers.GetMousePosition();
                        System.Windows.Forms.MouseButtons mouseButton = MouseHelpers.GetMouseButton();


                        slrs = sel.SlideRange;
                        slr = slrs[1];
                        shps = slr.Shapes;


                        // Walks the shapes from the highest index down, so the front-most chart
                        // under the cursor is found first.
                        for (int h = shps.Count; h >= 1; h--)
                        {
                            Microsoft.Office.Interop.PowerPoint.Shape shp = null;
                            try
                            {
                                shp = shps[h];

                                if (shp.Name == "rendavo_waterfall" && PowerPointHelpers.IsChart(shp))
                                {
                                    // Shape positions are in points, so each edge is converted to
                                    // screen pixels before comparing with the cursor. For example,
                                    // left 100 pt and width 200 pt give the span between
                                    // PointsToScreenPixelsX(100) and PointsToScreenPixelsX(300).
                                    int shpLeft = dw.PointsToScreenPixelsX(shp.Left);
                                    int shpRight = dw.PointsToScreenPixelsX(shp.Left + shp.Width);
                                    if (mousePos.X >= shpLeft && mousePos.X <= shpRight)
                                    {
                                        int shpTop = dw.PointsToScreenPixelsY(shp.Top);
                                        int shpBottom = dw.PointsToScreenPixelsY(shp.Top + shp.Height);
                                        if (mousePos.Y >= shpTop && mousePos.Y <= shpBottom)
                                        {
                                            // This return skips releasing shp, which the new
                                            // Waterfall now holds. The finally block below still
                                            // releases the collections and the window.
                                            ShowOverlay(shp, mousePos, mouseButton);
                                            return;
                                        }
                                    }
                                }
                                // A shape that did not match is released at once. Otherwise a
                                // slide with many shapes would keep one COM reference per shape
                                // until the end.
                                Marshal.ReleaseComObject(shp);
                            }
                            catch (Exception e)
                            {
                                telteZo.Helpers.UiHelpers.LogError(e);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                telteZo.Helpers.UiHelpers.LogError(e);
            }
            finally
            {
                if (shps != null) Marshal.ReleaseComObject(shps);
                if (slr != null) Marshal.ReleaseComObject(slr);
                if (slrs != null) Marshal.ReleaseComObject(slrs);
                if (sr != null) Marshal.ReleaseComObject(sr);
                if (dw != null) Marshal.ReleaseComObject(dw);
            }
            try
            {
                // After the hit test, if an overlay is open and the waterfall has been saved, the
                // waterfall XML is reloaded from the shape's tag whenever the tag text differs
                // from the text the overlay holds.
                if (Overlay != null && WaterfallSaved && waterfall != null)
                {
                    Tags tags = null;
                    try
                    {
                        if (waterfall.Shape != null)
                        {
                            tags = waterfall.Shape.Tags;

                            if (Overlay.Waterfall.Tag != null && tags != null && tags["rendavo_waterfall"] != Overlay.Waterfall.Tag)
                            {
                                Overlay.Waterfall.Tag = tags["rendavo_waterfall"];
                                // Keeps the shared static XmlDocument in step with the tag value
                                // just read.
                                Waterfall.XmlDocument.LoadXml(Overlay.Waterfall.Tag);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        telteZo.Helpers.UiHelpers.LogError(e);
                    }
                    finally
                    {
                        if (tags != null) Marshal.ReleaseComObject(tags);
                    }
                }
            }
            catch { }

        }
        #endregion
        public override void Execute(string id, object sender, string tag)
        {
            if (waterfall != null)
            {
                // Commands are ignored while a waterfall update or worksheet change is in
                // progress. They are also ignored while the chart's Excel workbook is visible; if
                // reading that visibility fails, the workbook counts as not visible.
                if (worksheetChange || waterfall.updatingWF || waterfall.updating)
                    return;
                Microsoft.Office.Interop.PowerPoint.ChartData cd = null;
                Workbook wb = null;
                Microsoft.Office.Interop.Excel.Application xcl = null;
                bool visible = false;

                try
                {
                    cd = Waterfall.pptCht.ChartData;
                    wb = cd.Workbook;
                    xcl = wb.Application;
                    visible = xcl.Visible;
                }
                catch { }
                finally
                {
                    // Releases the COM references in reverse order of acquisition, from the Excel
                    // application back to the chart data.
                    if (xcl != null)
                        Marshal.ReleaseComObject(xcl);
                    if (wb != null)
                        Marshal.ReleaseComObject(wb);
                    if (cd != null)
                        Marshal.ReleaseComObject(cd);
                }
                if (visible)
                    return;
            }

            lock (locker)
            {
                try
                {
                    switch (id)
                    {
                        // Both build commands close any open overlay first and then construct a
                        // new waterfall in the given direction. An overlay is shown only if
                        // construction set the static pptCht chart.
                        case "BuildUp":
                            if (PowerPointHelpers.HasActiveWindow(true, true))
                            {
                                CloseOverlay();
                                waterfall = new Waterfall(ChartBuild.Up);
                                if (Waterfall.pptCht != null)
                                {
                                    Overlay = new WaterfallOverlay(waterfall);
                                    Overlay.Show();
                                }
                            }
                            break;
                        case "BuildDown":
                            if (PowerPointHelpers.HasActiveWindow(true, true))
                            {
                                CloseOverlay();
                                waterfall = new Waterfall(ChartBuild.Down);
                                if (Waterfall.pptCht != null)
                                {
                                    Overlay = new WaterfallOverlay(waterfall);
                                    Overlay.Show();
                                }
                            }
                            break;
                    }
                }
                catch (WaterfallNotConfiguredException)
                {
                    // An unconfigured waterfall is reported to the user near the cursor instead of
                    // being logged.
                    UiHelpers.ShowInformation(ResourceManager.GetString("Execute_WaterfallNotConfigured"), FormLocation.NearCursor);
                }
                catch (Exception e)
                {
                    UiHelpers.LogError(e);
                }
            }
        }
        /// <summary>
        /// The field is cleared in finally, even if Close throws, so an overlay that failed to
        /// close is never used again.
        /// </summary>
        public static void CloseOverlay()
        {
            if (Overlay != null)
            {
                try
                {
                    Overlay.Close();
                }
                catch (Exception e)
                {
                    telteZo.Helpers.UiHelpers.LogError(e);
                }
                finally
                {
                    Overlay = null;
                }
            }
        }
        /// <summary>
        /// Deletes the shape and then releases its COM reference. The release is attempted even if
        /// the delete fails, and each failure is logged separately.
        /// </summary>
        public static void DeleteAndReleaseShape(Microsoft.Office.Interop.PowerPoint.Shape shp)
        {
            if (shp != null)
            {
                try
                {
                    shp.Delete();
                }
                catch (Exception e)
                {
                    telteZo.Helpers.UiHelpers.LogError(e);
                }
                finally
                {
                    try
                    {
                        Marshal.ReleaseComObject(shp);
                    }
                    catch (Exception e)
                    {
                        telteZo.Helpers.UiHelpers.LogError(e);
                    }
                }
            }
        }
        /// <summary>
        /// Always sets reset to false, whatever the command id.
        /// </summary>
        public override void ResetFocus(string id, ref bool reset)
        {
            reset = false;
        }
    }
}
