/*
 * Keeps one PowerPoint custom task pane per document window, stored in dict under the window's
 * HWND, and drives its visibility from PowerPoint application events. Initialize must run first:
 * it stores the host's ICTPFactory, which CreateTaskPane needs, and subscribes the event handlers.
 * WindowDeactivate, SlideShowBegin and WindowActivate share the slideShow, readingView and
 * showAfterReadingView flags. Together they hide a visible pane when a slide show starts without a
 * prior window deactivation, and show it again on the next activation. Panes are removed from dict
 * and deleted when their presentation closes, and COM objects read from PowerPoint are released
 * with Marshal.ReleaseComObject once used.
 */
using telteZo.Resources.TaskPane;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Win32;
using telteZo.Helpers;
using telteZo.Styles;
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Drawing;
using Point = System.Drawing.Point;
using System.Runtime.InteropServices;
using telteZo.Core;

namespace telteZo
{
    public static class TaskPaneManager
    {
        /// <summary>
        /// Gets a value that indicates whether TaskPaneManager has been initialized.
        /// </summary>

        public static bool IsInitialized { get; private set; }

        /// <summary>
        /// Null until Initialize runs; a CreateTaskPane call before that throws a
        /// NullReferenceException inside its try, which the general catch reports before returning
        /// null.
        /// </summary>
        private static ICTPFactory factory;

        /// <summary>
        /// Specifies a factory to customize the creation of CustomTaskPanes.
        /// </summary>
        
        public static ICTPFactory Factory 
        {
            get
            {
                return factory;
            }
        }

        /// <summary>
        /// Takes the host's task pane factory and follows the windows and slide shows of PowerPoint.
        /// </summary>
        public static void Initialize(ICTPFactory ctpFactory)
        {
            // The factory is stored before the handlers are attached, so a WindowActivate that
            // fires right away already finds a factory to create panes with.
            factory = ctpFactory;
            var app = PowerPointHelpers.PptApp;
            app.WindowActivate += PptApp_WindowActivate;
            app.WindowDeactivate += PptApp_WindowDeactivate;
            app.SlideShowBegin += PptApp_SlideShowBegin;
            app.SlideShowEnd += PptApp_SlideShowEnd;
            app.PresentationCloseFinal += PptApp_PresentationCloseFinal;
            IsInitialized = true;
        }

        // check for slideshow
        private static bool slideShow;

        /// <summary>
        /// Clears the deactivation marker once a slide show ends; like every handler here it
        /// ignores preview-mode presentations, so previews never change the shared flags.
        /// </summary>
        private static void PptApp_SlideShowEnd(Presentation Pres)
        {
            if (PowerPointHelpers.IsPreviewMode(Pres))
                return;
            slideShow = false;
        }

        /// <summary>
        /// Records that a document window lost focus; SlideShowBegin reads this to tell a slide
        /// show that follows a deactivation from one that starts without it.
        /// </summary>
        private static void PptApp_WindowDeactivate(Presentation Pres, DocumentWindow wnd)
        {
            if (PowerPointHelpers.IsPreviewMode(wnd))
                return;
            slideShow = true;
        }

        private static void PptApp_SlideShowBegin(SlideShowWindow wnd)
        {
            if (PowerPointHelpers.IsPreviewMode(wnd))
                return;
            // No deactivation came before this slide show, so it is handled as reading view: the
            // pane of the last activated window, if visible, is hidden and flagged to reappear on
            // the next WindowActivate.
            if (!slideShow)
            {
                readingView = true;
                if (dict.TryGetValue(activeHwnd, out CustomTaskPane ctp))
                {
                    try
                    {
                        if (ctp.Visible)
                        {
                            ctp.Visible = false;
                            showAfterReadingView = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        UiHelpers.LogError(ex);
                    }
                }
            }
            // Reset in every case so the next slide show is judged only by deactivations that
            // happen after this one.
            slideShow = false;
        }

        private static void PptApp_WindowActivate(Presentation pres, DocumentWindow wnd)
        {
            try
            {
                if (PowerPointHelpers.IsPreviewMode(wnd))
                    return;
                // Refreshes the pane of whatever PowerPoint now reports as the active window; the
                // color bar is shown only when the alwaysShowColorBar setting is on and
                // StyleManager returns a style.
                var taskPane = GetCurrentTaskPane();
                if (taskPane != null)
                {
                    if (!taskPane.ColorBar.Visible && Settings.Read("alwaysShowColorBar", false) && StyleManager.GetStyle(false) != null)
                    {
                        taskPane.ColorBar.Show();                        
                    }
                    Modules.ColorTools.ColorTools.UpdateColorStrips(taskPane, wnd.HWND);
                }
                // SlideShowBegin uses activeHwnd to find the pane to hide, so it must hold the
                // last activated non-preview window.
                activeHwnd = wnd.HWND;
                slideShow = false;
                // Restores a pane hidden by reading view; ShowTaskPane creates one if the window
                // has none.
                if (showAfterReadingView)
                {
                    ShowTaskPane(wnd);
                    showAfterReadingView = false;
                }
                // Auto-creates a pane for a window that has none yet, unless this activation ends
                // a reading view or the taskPaneAutoShow setting (default true) is off;
                // readingView is cleared afterwards so only this one activation is skipped.
                if (!readingView && !dict.ContainsKey(activeHwnd) && Settings.Read("taskPaneAutoShow", true))
                {
                    ShowTaskPane(wnd);
                }
                readingView = false;
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
        }

        /// <summary>
        /// Shows the TaskPane, if it is currently in a hidden state.
        /// </summary>
        
        public static void ShowTaskPane(DocumentWindow wnd)
        {             
            // The pane is looked up through the currently active window rather than through wnd;
            // wnd is used only when a new pane has to be created.
            TaskPane taskPane = GetCurrentTaskPane();
            if (taskPane != null)
            {
                try
                {
                    taskPane.CustomTaskPane.Visible = true;
                }
                catch (Exception ex)
                {
                    UiHelpers.LogError(ex);
                }
            }
            else
            {
                CreateTaskPane(wnd, true);
            }
        }

        /// <summary>
        /// Gets the Taskpane for the active presentation window.
        /// </summary>
        /// <returns>Returns the active taskpane.</returns>
        
        public static TaskPane GetCurrentTaskPane()
        {
            // The HWND is read and the window's COM reference released at once, since only the
            // handle is needed as the key into dict; null is returned when there is no active
            // window or no pane was created for it.
            if (PowerPointHelpers.HasActiveWindow(false, false))
            {
                var wnd = PowerPointHelpers.PptApp.ActiveWindow;
                int hwnd = wnd.HWND;
                Marshal.ReleaseComObject(wnd);
                
                if (dict.TryGetValue(hwnd, out CustomTaskPane ctp))
                {
                    return ctp.ContentControl;
                }
            }

            return null;
        }

        /// <summary>
        /// Provides the location of the TaskPane in screen coordinates.
        /// </summary>
        
        public static Point GetCurrentTaskPaneLocation()
        {
            var taskPane = GetCurrentTaskPane();
            if (taskPane != null)
            {
                // Point.Empty is the pane's own top-left corner, converted here to screen
                // coordinates.
                return taskPane.PointToScreen(Point.Empty);
            }
            return Point.Empty;
        }

        /// <summary>
        /// Rebuilds all TaskPanes.
        /// </summary>
        
        public static void Invalidate()
        {
            // this approach keeps the TaskPanes but rebuilds each element
            try
            {
                // Each pane is rebuilt in its own try so one failing pane does not stop the rest;
                // the outer catch covers a failure of the enumeration itself and ends silently.
                foreach (var ctp in dict.Values)
                {
                    try
                    {
                        TaskPane taskPane = (TaskPane)ctp.ContentControl;
                        taskPane.Rebuild();
                    }
                    catch (Exception ex)
                    {
                        UiHelpers.LogError(ex);
                    }
                }
            }
            catch
            {
                return;
            }
        }

        /// <summary>
        /// Rebuilds the ColorBar of the current TaskPane.
        /// </summary>
        
        public static void InvalidateCurrentColorBar()
        {
            // Does nothing when the active window has no pane.
            TaskPane taskPane = GetCurrentTaskPane();
            if (taskPane != null)
            {
                taskPane.InvalidateColorBar();
            }
        }
        
        /// <summary>
        /// Creates a new TaskPane for the specified DocumentWindow.
        /// </summary>
        /// <returns>The new TaskPane.</returns>
        
        public static TaskPane CreateTaskPane(DocumentWindow wnd, bool visible = true)
        {
            try
            {
                // Creates the pane through the host factory for wnd, then registers it under the
                // window handle; TryAdd keeps any existing entry for the same handle.
                CustomTaskPane ctp = factory.CreateCTP("telteZo.TaskPane", "EE", wnd);
                dict.TryAdd(wnd.HWND, ctp);
                TaskPane taskPane = ctp.ContentControl;
                // The content control gets back-references to its CustomTaskPane and window handle
                // before the pane is sized, locked against dock changes and finally made visible.
                taskPane.CustomTaskPane = ctp;
                taskPane.WindowHandle = wnd.HWND;
                ctp.Width = taskPane.TaskPaneWidth;
                ctp.DockPositionRestrict = MsoCTPDockPositionRestrict.msoCTPDockPositionRestrictNoChange;
                ctp.Visible = visible;
                return taskPane;
            }
            catch (COMException ex) when (ex.ErrorCode == -2147467259 && !OsHelpers.IsDefaultUACLevel())
            {
                // Reached only for this one COM error code while OsHelpers reports a non-default
                // UAC level, so the user sees a UAC hint instead of an error report; any other
                // failure is reported as a warning, and both paths return null.
                UiHelpers.LogError(ex);
                UiHelpers.ShowError(telteZo.Resources.TaskPane.TaskPaneManager.CreateTaskPane_CheckUACLevel, FormLocation.NearCursor);
            }
            catch (Exception ex)
            {
                UiHelpers.ReportError(ex, EventLogEntryType.Warning);
            }

            return null;
        }

        // monitor for open presentations
        private static void PptApp_PresentationCloseFinal(Presentation pres)
        {
            // On final close every window of the presentation has its pane removed from dict and
            // deleted, and each window and the Windows collection are released.
            if (PowerPointHelpers.IsPreviewMode(pres))
                return;

            DocumentWindows docWNDs = null;
            try
            {
                // Reading Windows can throw for a presentation that is already gone; docWNDs then
                // stays null and no cleanup is attempted.
                docWNDs = pres.Windows;
            }
            catch
            {
                // pres might not exist anymore
            }

            if (docWNDs != null)
            {
                try
                {
                    foreach (DocumentWindow docWND in docWNDs)
                    {
                        // TryRemove runs first, so the handle no longer maps to the pane whether
                        // or not the deletion below succeeds.
                        if (dict.TryRemove(docWND.HWND, out CustomTaskPane ctp))
                        {
                            DeleteTaskPane(ctp);
                        }
                        Marshal.ReleaseComObject(docWND);
                    }
                }
                catch
                {
                    // no window found
                }
                Marshal.ReleaseComObject(docWNDs);
            }
        }
        
        /// <summary>
        /// Deletes the specified TaskPane.
        /// </summary>
        
        public static void DeleteTaskPane(CustomTaskPane ctp)
        {
            // Calls DisposeModules on the content control through dynamic binding, then deletes
            // the pane, swallowing any failure; the finally releases the COM reference in every
            // case. Removing the entry from dict is left to the caller.
            try
            {
                ((dynamic)ctp.ContentControl).DisposeModules();
                ctp.Delete();
            }
            catch { }
            finally
            {
                try
                {
                    Marshal.ReleaseComObject(ctp);
                }
                catch { }
            }
        }

        /// <summary>
        /// Deletes all TaskPanes.
        /// </summary>
        
        public static void DeleteAllTaskPanes()
        {
            try
            {
                // Deletes the pane of every entry; the entries themselves are left in dict.
                foreach (CustomTaskPane ctp in dict.Values)
                {
                    DeleteTaskPane(ctp);
                }
            }
            catch { }
        }

        /// <summary>
        /// Checks whether a presentation currently has an active instance of the specified TaskPane.
        /// </summary>
        
        public static bool TaskPaneBelongsToPresentation(TaskPane TaskPane, Presentation Pres)
        {
            // Scans every window of Pres and sets belongs when that window's pane content equals
            // TaskPane under ==. The loop keeps going after a match so each window is released. On
            // an exception, including a null Pres, the error is logged and the value found so far
            // is returned.
            bool belongs = false;
            try
            {
                var windows = Pres.Windows;
                foreach (DocumentWindow wnd in windows)
                {
                    if (dict.TryGetValue(wnd.HWND, out CustomTaskPane ctp))
                    {
                        if (((dynamic)ctp.ContentControl) == TaskPane)
                        {
                            belongs = true;
                        }
                    }
                    Marshal.ReleaseComObject(wnd);
                }
                Marshal.ReleaseComObject(windows);
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
            return belongs;
        }

        /// <summary>
        /// Maps a document window's HWND to its pane; public, and shared by all the methods here.
        /// </summary>
        public static ConcurrentDictionary<int, CustomTaskPane> dict = new ConcurrentDictionary<int, CustomTaskPane>();

        private static int activeHwnd;
        /// <summary>
        /// Set when reading view hid a pane; WindowActivate shows that pane again and clears the
        /// flag.
        /// </summary>
        private static bool showAfterReadingView;
        /// <summary>
        /// True from a reading-view SlideShowBegin until the next WindowActivate, which uses it to
        /// suppress auto-creation once.
        /// </summary>
        private static bool readingView;

        /// <summary>
        /// Toggles the currently active TaskPane between a visible and a hidden state.
        /// </summary>
        
        public static void ToggleTaskPane()
        {            
            DocumentWindow window = null;
            try
            {
                // ActiveWindow throws when no window is open; the general catch below swallows
                // that, window stays null and the no-active-window message is shown.
                window = PowerPointHelpers.PptApp.ActiveWindow;
                // we must access some properties of the window to trigger an expected exception
                var viewType = window.ViewType;
            }
            catch (COMException ex) when (window != null && ex.ErrorCode == -2147188160)
            {
                // can happen if slideshow is paused with black screen
                UiHelpers.ShowInformation(telteZo.Resources.TaskPane.TaskPaneManager.ToggleTaskPane_ReadOnly, FormLocation.NearCursor, false);
                Marshal.ReleaseComObject(window);
                return;
            }
            catch
            {
                // do not show any error messages
            }

            // Without a pane for the active window one is created visible, otherwise its
            // visibility flips; ResetTaskPaneWidth then runs unless creation returned null.
            if (window != null)
            {
                var taskPane = GetCurrentTaskPane();
                if (taskPane == null)
                {
                    taskPane = CreateTaskPane(window);
                }
                else
                {
                    taskPane.CustomTaskPane.Visible = !taskPane.CustomTaskPane.Visible;
                }

                if (taskPane != null)
                {
                    try
                    {
                        taskPane.ResetTaskPaneWidth();
                    }
                    catch
                    {
                        // no valid window
                    }
                }

                // Released only after the pane work, because CreateTaskPane still reads
                // window.HWND.
                Marshal.ReleaseComObject(window);
            }
            else
            {
                UiHelpers.ShowInformation(telteZo.Resources.TaskPane.TaskPaneManager.ToggleTaskPane_NoActiveWindow, FormLocation.NearCursor, false);
            }
        }
    }
}
