/*
 * Helpers for a PowerPoint add-in that talk to the running PowerPoint instance through COM interop
 * and position WinForms dialogs on screen. The guard methods check for an active window or
 * presentation, whether it is read-only because of SharePoint or rights management, which view is
 * shown, and whether anything is selected. Each can show a localized message when the check fails.
 * Most of them release every COM object they fetch themselves, but never one handed in by the
 * caller. The positioning methods choose between the slide edge, the task pane, an explicit point
 * and centering, and fall back to CenterForm.
 */
using telteZo.Core;
using telteZo.Resources;
using System;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DO = Microsoft.Office.Core;
using PP = Microsoft.Office.Interop.PowerPoint;
using System.Runtime.InteropServices;

namespace telteZo.Helpers
{
    public static partial class PowerPointHelpers
    {
        #region Überschriften lesen
        //Parent des Objekts zurückgeben, bis das gesuchte Objekt gefunden ist
        public static T FindAncestor<T>(dynamic obj)
        {
            // Walks up the Parent chain until an object of type T is found. Intermediate objects
            // are released as they are passed, but the caller's own obj is not released. The
            // object returned is not released either, so the caller owns it. If reading Parent
            // throws, the result is default(T).
            dynamic current = obj;
            while (!(current is T) && MemberExists(current, "Parent"))
            {
                dynamic previous = current;
                try
                {
                    current = current.Parent;
                }
                catch
                {
                    return default(T);
                }
                finally
                {
                    // Skips releasing the starting object, because the caller still holds it, and
                    // skips null parents.
                    if (previous != null && previous != obj)
                        Marshal.ReleaseComObject(previous);
                }
            }
            // If the chain runs out of Parent members before reaching a T, null is returned.
            return current is T ? current : null;
        }

        //Überschriften und Untertitel einer Präsentation auslesen
        public static string[] GetPresentationTitleAndSubtitle(PP.Presentation pptx)
        {
            string presentationTitle = null, presentationSubtitle = null;
            // COM collections are 1-based, so index 1 below is the first slide. With no slides,
            // both result entries stay null.
            PP.Slides slides = pptx.Slides;

            if (slides.Count > 0)
            {
                PP.Slide slide = slides[1];
                PP.Shapes sps = slide.Shapes;
                PP.Placeholders pcs = sps.Placeholders;
                foreach (PP.Shape pc in pcs)
                {
                    if (pc.HasTextFrame == DO.MsoTriState.msoTrue)
                    {
                        PP.TextFrame tf = pc.TextFrame;
                        if (tf.HasText == DO.MsoTriState.msoTrue)
                        {
                            PP.TextRange tr = tf.TextRange;
                            PP.PlaceholderFormat phf = pc.PlaceholderFormat;
                            // Collapses runs of whitespace, line breaks included, into one space,
                            // so "Annual\r\n  Report " becomes "Annual Report".
                            string s = Regex.Replace(tr.Text, @"\s+", " ").Trim();
                            // If several placeholders of the same kind have text, the last one
                            // visited wins.
                            switch (phf.Type)
                            {
                                case PP.PpPlaceholderType.ppPlaceholderTitle:
                                case PP.PpPlaceholderType.ppPlaceholderCenterTitle:
                                case PP.PpPlaceholderType.ppPlaceholderVerticalTitle:
                                    presentationTitle = s;
                                    break;
                                case PP.PpPlaceholderType.ppPlaceholderSubtitle:
                                    presentationSubtitle = s;
                                    break;
                            }
                            Marshal.ReleaseComObject(phf);
                            Marshal.ReleaseComObject(tr);
                        }
                        Marshal.ReleaseComObject(tf);
                    }
                    Marshal.ReleaseComObject(pc);
                    // Stops scanning once both values are found. Every COM object fetched so far
                    // has already been released by this point.
                    if (presentationTitle != null && presentationSubtitle != null)
                        break;
                }
                Marshal.ReleaseComObject(pcs);
                Marshal.ReleaseComObject(sps);
                Marshal.ReleaseComObject(slide);
            }
            Marshal.ReleaseComObject(slides);
            // Always returns two elements, title first and subtitle second. Either may be null.
            return new string[] { presentationTitle, presentationSubtitle };
        }
        #endregion

        #region Aktuelles Fenster und aktuelle Präsentation
        //Kann in eingeschränktem Modus laufen (z.B. nur prüfen, ob überhaupt ein aktives Fenster existiert etc.)
        public static bool HasActiveWindow(bool showInfo = true, bool checkSharePointOrPermissionReadOnly = true)
        {
            PP.DocumentWindow dw = null;
            try
            {
                dw = PptApp.ActiveWindow;
                // Reading ViewType only probes whether the window is usable. If it throws, there
                // is treated as being no active window.
                PP.PpViewType viewType = dw.ViewType;
            }
            catch
            {
                if (showInfo)
                    UiHelpers.ShowInformation(resources.GetString("HasActiveWindow_NoActiveWindow"));
                return false;
            }
            finally
            {
                if (dw != null)
                    Marshal.ReleaseComObject(dw);
            }
            // Optionally rejects presentations that are read-only through SharePoint or rights
            // management.
            if (checkSharePointOrPermissionReadOnly)
            {
                PP.Presentation pptx = null;
                try
                {
                    pptx = PptApp.ActivePresentation;
                    if (IsSharePointOrPermissionReadOnly(pptx))
                    {
                        if (showInfo)
                            UiHelpers.ShowInformation(resources.GetString("HasActiveWindow_ActiveWindowReadOnly"));
                        return false;
                    }
                }
                catch (Exception ex)
                {
                    // Unexpected failures here are logged rather than shown, and return false even
                    // when showInfo is true.
                    UiHelpers.LogError(ex);
                    return false;
                }
                finally
                {
                    if (pptx != null)
                        Marshal.ReleaseComObject(pptx);
                }
            }
            return true;
        }

        public static bool HasActivePresentation(bool showInfo = true, bool checkSharePointReadOnly = true)
        {
            bool sharePointReadOnly = false;
            PP.Presentation pptx = null;
            try
            {
                pptx = PptApp.ActivePresentation;
                // The read-only state is always computed, but it only matters when
                // checkSharePointReadOnly is set. Any exception while fetching the presentation
                // counts as having no active presentation.
                sharePointReadOnly = IsSharePointOrPermissionReadOnly(pptx);
            }
            catch
            {
                if (showInfo)
                    UiHelpers.ShowInformation(resources.GetString("HasActiveWindow_NoActivePresentation"));
                return false;
            }
            finally
            {
                if (pptx != null)
                    Marshal.ReleaseComObject(pptx);
            }
            if (checkSharePointReadOnly && sharePointReadOnly)
            {
                if (showInfo)
                    UiHelpers.ShowInformation(resources.GetString("HasActiveWindow_ActiveWindowReadOnly"));
                return false;
            }
            return true;
        }

        public static bool IsView(bool handoutMaster, bool normalSlide, bool normalMaster, bool notesMaster, bool notesPage, bool outline,
            bool printPreview, bool slide, bool slideMaster, bool slideSorter, bool showInfo)
        {
            // Also applies the default read-only check, so a read-only presentation fails here,
            // with its own message.
            if (!HasActiveWindow(showInfo))
                return false;
            PP.DocumentWindow dw = PptApp.ActiveWindow;
            bool valid = false;
            // valid starts false, so the flag matching the current view decides the result. View
            // types not listed here leave it false.
            switch (dw.ViewType)
            {
                case PP.PpViewType.ppViewHandoutMaster:
                    valid |= handoutMaster;
                    break;
                case PP.PpViewType.ppViewNormal:
                    PP.Panes panes = dw.Panes;
                    // A normal view with exactly two panes is counted as the master case
                    // (normalMaster). Any other pane count is counted as a normal slide
                    // (normalSlide).
                    valid |= (panes.Count == 2 ? normalMaster : normalSlide);
                    Marshal.ReleaseComObject(panes);
                    break;
                case PP.PpViewType.ppViewNotesMaster:
                    valid |= notesMaster;
                    break;
                case PP.PpViewType.ppViewNotesPage:
                    valid |= notesPage;
                    break;
                case PP.PpViewType.ppViewOutline:
                    valid |= outline;
                    break;
                case PP.PpViewType.ppViewPrintPreview:
                    valid |= printPreview;
                    break;
                case PP.PpViewType.ppViewSlide:
                    valid |= slide;
                    break;
                case PP.PpViewType.ppViewSlideMaster:
                    valid |= slideMaster;
                    break;
                case PP.PpViewType.ppViewSlideSorter:
                    valid |= slideSorter;
                    break;
            }
            Marshal.ReleaseComObject(dw);
            if (!valid)
            {
                if (showInfo)
                    UiHelpers.ShowInformation(resources.GetString("IsView_InvalidView"));
                return false;
            }
            return true;
        }

        //SharePoint oder Rechte-Management
        public static bool IsSharePointOrPermissionReadOnly()
        {
            PP.Presentation pptx = null;
            try
            {
                pptx = PptApp.ActivePresentation;
                // Any failure, including having no active presentation, yields false, not
                // read-only.
                return IsSharePointOrPermissionReadOnly(pptx);
            }
            catch
            {
                return false;
            }
            finally
            {
                if (pptx != null)
                    Marshal.ReleaseComObject(pptx);
            }
        }

        public static bool IsSharePointOrPermissionReadOnly(PP.Presentation pptx)
        {
            if (IsSharePointReadOnly(pptx))
                return true;
            // Passes showInfo false, so this combined check shows no message. Callers show their
            // own.
            if (IsPermissionReadOnly(pptx, false))
                return true;
            return false;
        }

        //Nur Rechte-Management (u.a. Permission)
        public static bool IsPermissionReadOnly(bool showInfo = true)
        {
            // Passing null makes the overload below use the active presentation and release it
            // afterwards.
            return IsPermissionReadOnly(null, showInfo);
        }

        public static bool IsPermissionReadOnly(PP.Presentation pptx, bool showInfo)
        {
            PP.Presentation pres = null;
            DO.Permission permission = null;
            DO.UserPermission userPermission = null;
            try
            {
                if (pptx != null)
                    pres = pptx;
                else
                    pres = PptApp.ActivePresentation;
                permission = pres.Permission;

                // Only a presentation with rights management enabled and exactly one user
                // permission entry is evaluated. Anything else is not reported as read-only.
                if (permission.Enabled && permission.Count == 1)
                {
                    userPermission = permission[1];
                    DO.MsoPermission mp = (DO.MsoPermission)userPermission.Permission;
                    // Read-only unless the granted flags include full control or the combined
                    // value 47.
                    if (!mp.HasFlag(DO.MsoPermission.msoPermissionFullControl) && !mp.HasFlag((DO.MsoPermission)47))
                    {
                        if (showInfo)
                            UiHelpers.ShowInformation(resources.GetString("IsPermissionReadOnly_Protected"));
                        return true;
                    }
                }
            }
            catch
            { }
            finally
            {
                if (userPermission != null)
                    Marshal.ReleaseComObject(userPermission);
                if (permission != null)
                    Marshal.ReleaseComObject(permission);
                // Releases the presentation only when this method fetched it itself. A caller's
                // object is left alone.
                if (pptx == null && pres != null)
                    Marshal.ReleaseComObject(pres);
            }
            return false;
        }

        public static bool IsSharePointReadOnly(PP.Presentation pptx)
        {
            PP.Tags tags = null;
            try
            {
                // Reading Tags and InMergeMode serves only as a probe. If either access throws,
                // the presentation is treated as SharePoint read-only.
                tags = pptx.Tags;
                bool b = pptx.InMergeMode;
            }
            catch
            {
                return true;
            }
            finally
            {
                if (tags != null)
                    Marshal.ReleaseComObject(tags);
            }
            return false;
        }
        #endregion

        #region Positionierung von Formularen
        //Zentrierung (bei Überschneidung am Fenster des Programms statt dem des Bildschirms)
        public static void CenterForm(Form form)
        {
            if (form == null)
                return;

            //Auf manuelle Positionierung umstellen
            form.StartPosition = FormStartPosition.Manual;

            var handle = MainWindowHandle;

            //Wenn die Handle gültig sind...
            RECT windowRect; Screen screen;
            // Uses the main window's rectangle when a handle exists and GetWindowRect succeeds.
            // Otherwise it falls back to the primary screen.
            if (handle != IntPtr.Zero && WindowHelpers.GetWindowRect(handle, out windowRect))
            {
                //...Bildschirm ermitteln, anhand der Koordinaten rechnen und Werte tauschen
                screen = GetCurrentScreen();
                Rectangle windowsRect = new Rectangle(windowRect.Left, windowRect.Top, windowRect.Right - windowRect.Left, windowRect.Bottom - windowRect.Top);
                // Clips the window to the working area of the current screen, so a window partly
                // off-screen still centers the form on its visible part.
                windowsRect.Intersect(screen.WorkingArea);

                // Centers horizontally and puts the top at 45% of the free height, slightly above
                // center. Example: left 100, right 1100, width 400 gives x = 400. Top 0, bottom
                // 1000, height 200 gives y = (0 + 1000 - 200) * 0.45 = 360.
                form.Location = new Point((windowsRect.Left + windowsRect.Right - form.Width) / 2,
                    (int)((windowsRect.Top + windowsRect.Bottom - form.Height) * .45));
            }
            //Ansonsten anhand der Clientgröße des Bildschirms rechnen (hier den Hauptbildschirm nehmen)
            else
            {
                screen = Screen.PrimaryScreen;
                // The offset uses Bounds.Left/Top with WorkingArea sizes, so a taskbar at the top
                // or left is not subtracted from the position.
                form.Location = new Point(screen.Bounds.Left + (screen.WorkingArea.Width - form.Width) / 2,
                    screen.Bounds.Top + (int)((screen.WorkingArea.Height - form.Height) * .45));
            }
        }

        //Am aktuellen Taskpane ausrichten (wie QuickAccess), alternativ Präsentationsfenster
        public static void GlueFormToTaskPane(Form form)
        {
            //Andere Position aus den Einstellungen lesen
            if (Core.Settings.Read<bool>("glueFormToSlide", false))
            {
                PP.DocumentWindow pwin = null;
                PP.Presentation ppres = null;
                PP.PageSetup ppgse = null;
                try
                {
                    pwin = PptApp.ActiveWindow;
                    ppres = PptApp.ActivePresentation;
                    ppgse = ppres.PageSetup;
                    // Converts the slide's right edge from points to screen pixels, then places
                    // the form 5 pixels inside that edge and 5 pixels below the window's point
                    // zero.
                    int ppw = pwin.PointsToScreenPixelsX(ppgse.SlideWidth);
                    int ppt = pwin.PointsToScreenPixelsY(0);

                    form.StartPosition = FormStartPosition.Manual;
                    form.Location = new Point(ppw - form.Width - 5, ppt + 5);
                    // Returns only on success. Any failure falls through to the task pane logic
                    // below.
                    return;
                }
                catch
                {
                    //Im Zweifelsfall mit dem bewährten Verfahren weitermachen...
                }
                finally
                {
                    if (ppgse != null)
                        Marshal.ReleaseComObject(ppgse);
                    if (ppres != null)
                        Marshal.ReleaseComObject(ppres);
                    if (pwin != null)
                        Marshal.ReleaseComObject(pwin);
                }
            }

            //Wenn in PowerPoint kein Taskpane vorhanden ist, gibt es eine leere Position
            Point pnt = TaskPaneManager.GetCurrentTaskPaneLocation();
            // An empty point means no task pane is shown, so the form is centered instead.
            if (pnt.IsEmpty)
            {
                CenterForm(form);
                return;
            }

            //Position ermitteln (mit konstantem, skaliertem Rand)
            int margin = UiHelpers.Zoom(13, form.Handle);
            Screen screen = GetCurrentScreen();
            // x and y are computed relative to the screen origin. The form's right edge sits
            // margin pixels left of the task pane, and it is vertically centered on the mouse
            // cursor. Example: pane at X 1500 on a screen at 0, form width 300 gives x = 1500 -
            // 300 - 13 = 1187.
            int x = pnt.X - screen.Bounds.Left - form.Width - margin;
            int y = System.Windows.Forms.Cursor.Position.Y - screen.Bounds.Top - form.Height / 2;
            // Pulls the form up so its bottom does not go past the working area height.
            if (y + form.Height > screen.WorkingArea.Height)
                y = screen.WorkingArea.Height - form.Height;
            // Negative coordinates are replaced by the margin rather than by zero. The bottom
            // clamp runs first, so a form taller than the working area ends up at the top margin.
            if (x < 0) x = margin;
            if (y < 0) y = margin;

            form.StartPosition = FormStartPosition.Manual;
            // Converts the screen-relative coordinates back to absolute desktop coordinates.
            form.Location = new Point(screen.Bounds.Left + x, screen.Bounds.Top + y);
        }

        //An einer bestimmten Position positionieren
        public static void GlueFormToPosition(Form form, Point position)
        {
            // Point.Empty is (0,0), so an exact top-left position of 0,0 cannot be requested. It
            // centers the form instead.
            if (position.IsEmpty)
            {
                CenterForm(form);
                return;
            }
            form.StartPosition = FormStartPosition.Manual;
            form.Location = new Point(position.X, position.Y);
        }
        #endregion

        #region Selektion
        //Hat der Anwender etwas in der Präsentation ausgewählt?
        public static bool HasSelection(bool showInfo)
        {
            // The active-window check includes the read-only test, so a read-only presentation
            // counts as having no selection.
            if (!HasActiveWindow(showInfo))
                return false;
            // A selection of type ppSelectionNone is treated the same as having no selection
            // object.
            if (PptApp.ActiveWindow.Selection != null && PptApp.ActiveWindow.Selection.Type != PP.PpSelectionType.ppSelectionNone)
                return true;
            if (showInfo)
                UiHelpers.ShowInformation(resources.GetString("HasSelection_NothingSelected"));
            return false;
        }
        #endregion
    }

}
