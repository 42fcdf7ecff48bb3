/*
 * Adds slide-navigation history, zoom stepping, view toggles, shape hiding and master-shape hiding
 * to PowerPoint, and warns before saving when shapes are still hidden. Slide selection events
 * record slide IDs on two stacks, and GoBackward and GoForward move IDs between those stacks.
 * HideShapes and ToggleMasterShapes mark what they hide with tags. The before-save handler,
 * GetSlideNumbersWithHiddenShapes, UnhideShapes and HasHiddenMasterShapes read those tags later.
 * Execute routes command ids to these actions, and almost every COM object the code obtains is
 * released explicitly with Marshal.ReleaseComObject.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using telteZo.Controls;
using telteZo.Core;
using telteZo.Helpers;
using telteZo.Modules.Presentation;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;

namespace telteZo.Modules.Navigator
{
    using Presentation = Microsoft.Office.Interop.PowerPoint.Presentation;
    using TextFrame2 = Microsoft.Office.Interop.PowerPoint.TextFrame2;
    using View = Microsoft.Office.Interop.PowerPoint.View;

    /// <summary>
    /// Navigator module.
    /// </summary>
    public class Navigator : Module
    {
        #region Members

        /// <summary>
        /// Back history as SlideIDs, with the most recently left slide on top. IDs are used instead
        /// of indices because they stay valid when slides are reordered; GoBackward resolves them
        /// with FindBySlideID and drops the IDs of slides that no longer exist.
        /// </summary>
        private System.Collections.Stack previousSlides = new System.Collections.Stack();
        /// <summary>
        /// Forward history, filled by GoBackward and emptied by every selection change the history
        /// buttons did not cause, and by window activation.
        /// </summary>
        private System.Collections.Stack nextSlides = new System.Collections.Stack();

        /// <summary>
        /// Set just before GoBackward or GoForward select a slide, so that the
        /// SlideSelectionChanged event this raises leaves both stacks alone; the handler clears the
        /// flag when it sees it.
        /// </summary>
        private bool selectionChangedByHistoryButton = false;
        /// <summary>
        /// When false, the before-save handler returns at once and shows no hidden-shape warnings.
        /// </summary>
        public static bool ShowHiddenShapesWarning = true;

        /// <summary>
        /// SlideID of the slide last reported by a selection change; 0 means none has been seen,
        /// and then nothing is pushed onto the history stacks.
        /// </summary>
        int currentSlideId = 0;

        /// <summary>
        /// Maps the full pattern string given to GoToNextShape to the 1-based position of the shape
        /// it last selected, counted in slide order. It is static, so every Navigator instance
        /// shares the cycling position.
        /// </summary>
        static Dictionary<string, int> lastShapeIndices = new Dictionary<string, int>();

        #endregion

        /// <summary>
        /// Static guard: the application-level AfterNewPresentation and PresentationBeforeSave
        /// handlers are attached only by the first instance, while every instance attaches its own
        /// selection and window handlers.
        /// </summary>
        private static bool initialized;

        public Navigator()
        {
            PptApp.SlideSelectionChanged += PptApp_SlideSelectionChanged;
            PptApp.WindowActivate += PptApp_WindowActivate;
            // Later instances stop here, so the first instance's handlers, and its TaskPane, serve
            // the new-presentation and before-save events.
            if (initialized) return;
            initialized = true;
            PptApp.AfterNewPresentation += PptApp_AfterNewPresentation;
            PptApp.PresentationBeforeSave += Navigator_PresentationBeforeSave;
        }

        #region Event Handlers

        /// <summary>
        /// Applies the saved first-slide-number setting to each new presentation without showing a
        /// dialog.
        /// </summary>
        private void PptApp_AfterNewPresentation(Presentation Pres)
        {
            SetFirstSlideNumber(Pres, false);
        }

        /// <summary>
        /// Does the same non-interactive first-slide-number step, taking the presentation from the
        /// event arguments.
        /// </summary>
        private void Presentation_AfterNewPresentation(object sender, PresentationEventArgs e)
        {
            SetFirstSlideNumber(e.NewPresentation, false);
        }

        /// <summary>
        /// Can stop a save: when the user answers No to either warning, Cancel is set to true. The
        /// early returns skip all prompts for hidden or automated sessions, auto-save, read-only
        /// documents, presentations not tied to this task pane, and users who opted out. Errors are
        /// only logged, so a failure never blocks the save.
        /// </summary>
        private void Navigator_PresentationBeforeSave(Presentation Pres, ref bool Cancel)
        {
            // Shared by both dialogs; if the box is ticked in either one, the finally block stores
            // the opt-out, even when the save is cancelled or an exception occurs.
            bool doNotPromptAgain = false;
            Tags tags = null;

            try
            {
                if (!ShowHiddenShapesWarning) return;

                // The visible state is compared as int; when the application window is not
                // visible, no dialog is shown.
                if ((int)PptApp.Visible == (int)(MsoTriState.msoFalse))
                    return;

                if (PowerPointHelpers.IsAutoSaveOn(Pres))
                    return;

                if (PowerPointHelpers.IsSharePointOrPermissionReadOnly(Pres))
                    return;

                // Only the instance whose task pane belongs to the saved presentation may prompt.
                if (!TaskPaneManager.TaskPaneBelongsToPresentation(TaskPane, Pres))
                    return;

                // The same key is written as a literal in the finally block, so the two must stay
                // identical.
                const string DoNotPromptAgainKey = "noHiddenShapesWarning";

                // Default false: prompt unless the user has opted out earlier.
                if (Settings.Read(DoNotPromptAgainKey, false))
                    return;

                // Check for hidden slides / shapes
                string slideNumbers = GetSlideNumbersWithHiddenShapes(Pres);
                // A non-null result lists slide numbers, for example "3, 7", formatted into the
                // resource text. Button2 makes No the default answer. Scanning also clears the
                // slide-level markers it inspects, so the next save rescans only slides marked
                // again since.
                if (slideNumbers != null
                    && UiHelpers.ShowMessageBoxWithCheck(
                        string.Format(ResourceManager.GetString("PresentationBeforeSave_HiddenShapesWarning"), slideNumbers),
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question,
                        MessageBoxDefaultButton.Button2,
                        ResourceManager.GetString("PresentationBeforeSave_HiddenShapesWarningCheck"),
                        ref doNotPromptAgain) == DialogResult.No)
                {
                    // Returning here skips the master-shape check once the save is already
                    // cancelled.
                    Cancel = true;
                    return;
                }

                // Check for hidden master shapes
                tags = Pres.Tags;
                // ToggleMasterShapes sets this presentation tag while master shapes are hidden and
                // deletes it when they are shown again.
                bool showHiddenMasterShapes = !string.IsNullOrWhiteSpace(tags["rendavo_hidden_master_shapes"]);
                // If the tag is set but no tagged master shape is still hidden, the stale tag is
                // removed without asking, and a failed delete is ignored. Only when hidden tagged
                // shapes really exist is the second question shown.
                if (showHiddenMasterShapes && !HasHiddenMasterShapes(Pres))
                {
                    // clean up
                    try
                    {
                        tags.Delete("rendavo_hidden_master_shapes");
                    }
                    catch { }
                }
                else if (showHiddenMasterShapes
                    && UiHelpers.ShowMessageBoxWithCheck(
                        ResourceManager.GetString("PresentationBeforeSave_HiddenMasterShapesWarning"), MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question, MessageBoxDefaultButton.Button2, ResourceManager.GetString("PresentationBeforeSave_HiddenShapesWarningCheck"),
                        ref doNotPromptAgain) == DialogResult.No)
                {
                    // Answering No to the master-shape warning aborts the save as well.
                    Cancel = true;
                }
            }
            catch (Exception ex)
            {
                // Errors are logged, not rethrown, and Cancel stays as set so far, so the save
                // usually goes ahead.
                UiHelpers.LogError(ex);
            }
            finally
            {
                if (doNotPromptAgain)
                    Settings.Write("noHiddenShapesWarning", true);

                // Tags is read only after the early returns, so it can still be null here.
                if (tags != null)
                    Marshal.ReleaseComObject(tags);
            }
        }

        /// <summary>
        /// Gets the slide numbers with hidden shapes.
        /// </summary>
        /// <param name="pres">The presentation.</param>
        /// <returns>null if no hidden shape was found; a comma-separated string with slide numbers otherwise.</returns>
        public static string GetSlideNumbersWithHiddenShapes(Presentation pres)
        {
            // Only slides tagged rendavo_hiddenShapes = "1" have their shapes scanned. The first
            // top-level shape tagged rendavo_hiddenShape = "1" adds the slide's SlideNumber, and
            // the scan moves on to the next slide. Per-shape and per-slide exceptions are
            // swallowed, so one failing object does not end the scan.
            var slideNumbers = new List<int>();

            Slides slides = null;
            try
            {
                slides = pres.Slides;
                foreach (Slide slide in slides)
                {
                    Tags tags = null;
                    Shapes shapes = null;

                    try
                    {
                        tags = slide.Tags;
                        if (tags["rendavo_hiddenShapes"] == "1")
                        {
                            shapes = slide.Shapes;
                            foreach (Shape shape in shapes)
                            {
                                Tags shapeTags = null;
                                try
                                {
                                    shapeTags = shape.Tags;
                                    if (shapeTags["rendavo_hiddenShape"] == "1")
                                    {
                                        slideNumbers.Add(slide.SlideNumber);
                                        // Leaving the loop still runs the finally block below, so
                                        // this shape is released as well.
                                        break;
                                    }
                                }
                                catch { }
                                finally
                                {
                                    if (shapeTags != null)
                                        Marshal.ReleaseComObject(shapeTags);

                                    Marshal.ReleaseComObject(shape);
                                }
                            }

                            // clean up
                            tags.Delete("rendavo_hiddenShapes");
                        }
                    }
                    catch { }
                    finally
                    {
                        if (shapes != null)
                            Marshal.ReleaseComObject(shapes);

                        if (tags != null)
                            Marshal.ReleaseComObject(tags);

                        Marshal.ReleaseComObject(slide);
                    }
                }
            }
            catch { }
            finally
            {
                if (slides != null)
                    Marshal.ReleaseComObject(slides);
            }

            // Example: hits on slides 2 and 5 give "2, 5"; with no hits the result is null, which
            // the caller treats as nothing to warn about.
            if (slideNumbers.Count > 0)
                return string.Join(", ", slideNumbers);

            return null;
        }
        
        /// <summary>
        /// Gets the slide numbers with hidden shapes.
        /// </summary>
        /// <param name="sldrng">The slide range to look in.</param>
        /// <returns>null if no hidden shape was found; a comma-separated string with slide numbers otherwise.</returns>
        public static string GetSlideNumbersWithHiddenShapes(SlideRange sldrng)
        {
            // Unlike the Presentation overload, this checks only the slide-level marker, never
            // looks at shapes, and leaves the marker in place. A slide whose tag read fails is
            // skipped.
            var slideNumbers = new List<int>();
            try
            {
                foreach (Slide slide in sldrng)
                {
                    Tags tags = null;

                    try
                    {
                        tags = slide.Tags;
                        if (tags["rendavo_hiddenShapes"].Equals("1"))
                            slideNumbers.Add(slide.SlideNumber);
                    }
                    catch { }
                    finally
                    {
                        if (tags != null)
                            Marshal.ReleaseComObject(tags);

                        Marshal.ReleaseComObject(slide);
                    }
                }
            }
            catch { }

            if (slideNumbers.Count > 0)
                return string.Join(", ", slideNumbers);

            return null;
        }

        /// <summary>
        /// Maintains the browser-like history. A user-driven change pushes the previous slide onto
        /// the back stack (unless it is already on top) and clears the forward stack. A change
        /// caused by the history buttons only updates currentSlideId. Example: viewing ID 256, the
        /// user picks 260: back top becomes 256, forward empties, current becomes 260.
        /// </summary>
        private void PptApp_SlideSelectionChanged(SlideRange SldRange)
        {
            try
            {
                // Selection changes in views this helper rejects do not touch the history.
                if (!PowerPointHelpers.IsView(false, true, false, false, false, true, false, true, false, true, false))
                    return;

                // Consumes the flag set by GoBackward or GoForward, so their own selection does
                // not rewrite the stacks.
                if (selectionChangedByHistoryButton)
                    selectionChangedByHistoryButton = false;
                else
                {
                    if (currentSlideId > 0)
                        PushIfNotOnTop(previousSlides, currentSlideId);

                    nextSlides.Clear();
                }

                // With several slides selected, the first one in the range becomes the current
                // slide.
                if (SldRange != null && SldRange.Count > 0)
                {
                    var slide = SldRange[1];
                    currentSlideId = slide.SlideID;
                    // Only the slide's ID is kept, so the COM slide object can be released at
                    // once.
                    Marshal.ReleaseComObject(slide);
                }
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
        }

        /// <summary>
        /// Window activation empties both stacks, so history never carries over between windows.
        /// currentSlideId is kept, so the next user selection pushes the slide last seen before
        /// activation.
        /// </summary>
        private void PptApp_WindowActivate(Presentation pres, DocumentWindow wnd)
        {
            previousSlides.Clear();
            nextSlides.Clear();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Routes command ids to actions; ids not listed do nothing. sender and tag are not read
        /// here.
        /// </summary>
        public override void Execute(string id, object sender, string tag)
        {
            switch (id)
            {
                case "ZoomIn":
                    Zoom(true);
                    break;

                case "ZoomOut":
                    Zoom(false);
                    break;

                case "ZoomToFit":
                    ZoomToFit();
                    break;

                case "ToggleFullScreen":
                    ToggleFullScreen();
                    break;

                case "ToggleNotesView":
                    ToggleNotesView();
                    break;

                case "ToggleMasterShapes":
                    ToggleMasterShapes();
                    break;

                case "ToggleSlideNumbers":
                    ToggleSlideNumbers();
                    break;

                case "GoBackward":
                    GoBackward();
                    break;

                case "GoForward":
                    GoForward();
                    break;

                case "GoToSlide":
                    GoToSlide();
                    break;

                case "GoToNextInvalidLayout":
                    // The anchored regex matches only shapes whose name is exactly
                    // rendavoInvalidLayout.
                    GoToNextShape("^rendavoInvalidLayout$");
                    break;

                case "HideShapes":
                    HideShapes();
                    break;

                case "UnhideShapes":
                    UnhideShapes();
                    break;

                case "SetFirstSlideNumber":
                    SetFirstSlideNumber();
                    break;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Decides from the active pane's view type, not the window's, and switches the whole
        /// window between notes page and normal view.
        /// </summary>
        private void ToggleNotesView()
        {
            if (!PowerPointHelpers.HasActiveWindow(true, true))
                return;

            DocumentWindow wnd = null;
            Pane pane = null;
            try
            {
                wnd = PowerPointHelpers.PptApp.ActiveWindow;
                pane = wnd.ActivePane;
                var viewType = wnd.ViewType;

                if (pane.ViewType == PpViewType.ppViewNotesPage)
                    wnd.ViewType = PpViewType.ppViewNormal;
                else
                    wnd.ViewType = PpViewType.ppViewNotesPage;
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
            finally
            {
                if (pane != null) Marshal.ReleaseComObject(pane);
                if (wnd != null) Marshal.ReleaseComObject(wnd);
            }
        }

        /// <summary>
        /// Before sending the keystroke, it sets the task pane's visibility from the
        /// ribbon-to-status-bar height ratio, using integer division: 140/20 = 7 hides the pane,
        /// while 99/20 = 4 shows it. Without a current task pane, only the keystroke is sent. No
        /// catch is present, so exceptions reach the caller after the finally releases.
        /// </summary>
        private void ToggleFullScreen()
        {
            CommandBars bars = null;
            CommandBar ribbon = null;
            CommandBar statusBar = null;

            try
            {
                var tp = TaskPaneManager.GetCurrentTaskPane();
                if (tp != null)
                {
                    bars = PowerPointHelpers.PptApp.CommandBars;
                    ribbon = bars["Ribbon"];
                    statusBar = bars["Status Bar"];
                    tp.CustomTaskPane.Visible = (ribbon.Height / statusBar.Height) < 5;
                }

                // Send the keystroke for the "Full Screen"/"Exit Full Screen" feature:
                SendKeys.Send("^{F1}");
            }
            finally
            {
                if (statusBar != null) Marshal.ReleaseComObject(statusBar);
                if (ribbon != null) Marshal.ReleaseComObject(ribbon);
                if (bars != null) Marshal.ReleaseComObject(bars);
            }
        }

        private void ZoomToFit()
        {
            PowerPointHelpers.ZoomToFit();
        }

        /// <summary>
        /// Zoom changes in steps, snapping to multiples of the step. At or above 100% the step is
        /// the zoomIn setting (default 100); below that it is the zoomOut setting (default 25). The
        /// result is clamped to 10–400, and every error is swallowed.
        /// </summary>
        private void Zoom(bool zoomIn)
        {
            DocumentWindow wnd = null;
            View view = null;
            try
            {
                wnd = PowerPointHelpers.PptApp.ActiveWindow;
                view = wnd.View;
                int zoom = view.Zoom;

                int zoomStep;
                // Zooming in from exactly 100 already uses the large step, while zooming out from
                // 100 uses the small one, so 100 → 200 but 100 → 75.
                if ((zoom >= 100 && zoomIn) || (zoom > 100 && !zoomIn))
                    zoomStep = Settings.Read("zoomIn", 100);
                else
                    zoomStep = Settings.Read("zoomOut", 25);

                if (zoomIn)
                {
                    // The decimal cast keeps the fraction so Floor can snap. Example: 66 in steps
                    // of 25 gives floor(2.64 + 1) = 3, so 75; 100 in steps of 100 gives 200.
                    zoom = ((int)Math.Floor((decimal)zoom / zoomStep + 1)) * zoomStep;
                    if (zoom > 400)
                        zoom = 400;
                }
                else
                {
                    // Example: 200 in steps of 100 gives ceil(2 − 1) = 1, so 100; 60 in steps of
                    // 25 gives ceil(1.4) = 2, so 50.
                    zoom = ((int)Math.Ceiling((decimal)zoom / zoomStep - 1)) * zoomStep;
                    if (zoom < 10)
                        zoom = 10;
                }

                view.Zoom = zoom;
            }
            catch { }
            finally
            {
                if (view != null)
                    Marshal.ReleaseComObject(view);

                if (wnd != null)
                    Marshal.ReleaseComObject(wnd);
            }
        }

        /// <summary>
        /// Flips master-shape hiding for the whole presentation. The presentation tag records the
        /// state: no tag means shapes are shown, so this call hides them. If the tag cannot be
        /// changed, the user is told the document is read-only and no shape is touched. Otherwise
        /// each design's slide master and every item in its CustomLayouts collection are passed to
        /// the Shapes overload.
        /// </summary>
        private void ToggleMasterShapes()
        {
            if (!PowerPointHelpers.HasActivePresentation(true, true))
                return;

            var pptx = PowerPointHelpers.PptApp.ActivePresentation;

            var docProperties = pptx.Tags;
            bool readOnly = false;
            // An empty or missing tag means shapes are currently shown, so on = hide now.
            bool on = string.IsNullOrWhiteSpace(docProperties["rendavo_hidden_master_shapes"]);
            if (on)
            {
                try
                {
                    docProperties.Add("rendavo_hidden_master_shapes", "1");
                }
                catch
                {
                    readOnly = true;
                }
            }
            else
            {
                try
                {
                    docProperties.Delete("rendavo_hidden_master_shapes");
                }
                catch
                {
                    readOnly = true;
                }
            }
            Marshal.ReleaseComObject(docProperties);

            // A failed Add or Delete is the only thing that sets readOnly; shapes are then left as
            // they were.
            if (readOnly)
            {
                UiHelpers.ShowInformation(ResourceManager.GetString("ToggleMasterShapes_ReadOnly"), FormLocation.NearCursor, false);
            }
            else
            {
                Designs designs = pptx.Designs;
                foreach (Design design in designs)
                {
                    Master master = design.SlideMaster;
                    Shapes shps;

                    // slide master shapes
                    shps = master.Shapes;
                    ToggleMasterShapes(shps, on);
                    Marshal.ReleaseComObject(shps);

                    // custom layout shapes
                    foreach (var layout in master.CustomLayouts)
                    {
                        // Items in CustomLayouts are handled as either CustomLayout or Master;
                        // anything else is skipped without release.
                        CustomLayout customLayout = layout as CustomLayout;
                        if (customLayout != null)
                        {
                            shps = customLayout.Shapes;
                            ToggleMasterShapes(shps, on);
                            Marshal.ReleaseComObject(shps);
                            Marshal.ReleaseComObject(customLayout);
                        }
                        else
                        {
                            var subMaster = layout as Master;
                            if (subMaster != null)
                            {
                                shps = subMaster.Shapes;
                                ToggleMasterShapes(shps, on);
                                Marshal.ReleaseComObject(shps);
                                Marshal.ReleaseComObject(subMaster);
                            }
                        }
                    }

                    Marshal.ReleaseComObject(master);
                    Marshal.ReleaseComObject(design);
                }
                Marshal.ReleaseComObject(designs);
            }
            Marshal.ReleaseComObject(pptx);
        }

        /// <summary>
        /// When hiding, every visible shape that is not a line and not a page number is tagged and
        /// hidden. When showing, only shapes that are hidden and carry that tag are made visible
        /// again, so shapes the user hid separately stay hidden.
        /// </summary>
        private void ToggleMasterShapes(Shapes shps, bool on)
        {
            foreach (Shape shp in shps)
            {
                var tags = shp.Tags;
                // Lines are never hidden, and shapes already invisible are left untagged, so they
                // are not unhidden later.
                if (on && shp.Visible == MsoTriState.msoTrue && shp.Type != MsoShapeType.msoLine)
                {
                    // do not hide page numbers
                    bool isPageNumber = false;
                    if (shp.HasTextFrame == MsoTriState.msoTrue)
                    {
                        TextFrame2 tf2 = shp.TextFrame2;
                        if (tf2.HasText == MsoTriState.msoTrue)
                        {
                            TextRange2 rng = tf2.TextRange;
                            // Text is trimmed before the page-number test; the second argument is
                            // passed as true.
                            if (PowerPointHelpers.IsPageNumber(rng.Text.Trim(), true))
                                isPageNumber = true;

                            Marshal.ReleaseComObject(rng);
                        }
                        Marshal.ReleaseComObject(tf2);
                    }
                    if (!isPageNumber)
                    {
                        // The tag is added before hiding; the show branch relies on it to
                        // recognise shapes this code hid.
                        tags.Add("rendavo_hidden_master_shape", "1");
                        shp.Visible = MsoTriState.msoFalse;
                    }
                }
                else if (!on && (int)shp.Visible == (int)(MsoTriState.msoFalse) && tags["rendavo_hidden_master_shape"] == "1")
                {
                    tags.Delete("rendavo_hidden_master_shape");
                    shp.Visible = MsoTriState.msoTrue;
                }
                Marshal.ReleaseComObject(tags);
                Marshal.ReleaseComObject(shp);
            }
        }

        /// <summary>
        /// Checks whether there are any hidden master shapes present
        /// </summary>
        /// <param name="pptx">Presentation to check</param>
        /// <returns>True - there are hidden master shapes; false - no hidden master shapes</returns>
        private bool HasHiddenMasterShapes(Presentation pptx)
        {
            // Walks the same slide masters and layouts as ToggleMasterShapes and returns true at
            // the first shape that is both hidden and tagged. A return inside the loops still runs
            // every enclosing finally block, so everything obtained is released. Any exception is
            // swallowed; if nothing is found, the result is false.
            Designs designs = null;
            try
            {
                designs = pptx.Designs;
                foreach (Design design in designs)
                {
                    Master master = null;
                    Shapes shps = null;
                    try
                    {
                        // slide master shapes
                        master = design.SlideMaster;

                        shps = master.Shapes;
                        if (HasHiddenMasterShapes(shps))
                            return true;

                        // custom layout shapes
                        foreach (object layout in master.CustomLayouts)
                        {
                            Shapes subShps = null;

                            try
                            {
                                CustomLayout customLayout = layout as CustomLayout;
                                if (customLayout != null)
                                {
                                    subShps = customLayout.Shapes;
                                    if (HasHiddenMasterShapes(subShps))
                                        return true;
                                }
                                else
                                {
                                    var subMaster = layout as Master;
                                    if (subMaster != null)
                                    {
                                        subShps = subMaster.Shapes;
                                        if (HasHiddenMasterShapes(subShps))
                                            return true;
                                    }
                                }
                            }
                            catch { }
                            finally
                            {
                                if (subShps != null)
                                    Marshal.ReleaseComObject(subShps);

                                // Each layout item is released here whether it was a CustomLayout,
                                // a Master or neither.
                                Marshal.ReleaseComObject(layout);
                            }
                        }
                    }
                    catch { }
                    finally
                    {
                        if (shps != null)
                            Marshal.ReleaseComObject(shps);

                        if (master != null)
                            Marshal.ReleaseComObject(master);

                        Marshal.ReleaseComObject(design);
                    }
                }
            }
            catch { }
            finally
            {
                if (designs != null)
                    Marshal.ReleaseComObject(designs);
            }

            return false;
        }

        /// <summary>
        /// True as soon as one shape in the collection is invisible and tagged
        /// rendavo_hidden_master_shape = "1". Shapes whose properties throw count as not hidden.
        /// </summary>
        private bool HasHiddenMasterShapes(Shapes shps)
        {
            foreach (Shape shp in shps)
            {
                Tags tags = null;
                try
                {
                    tags = shp.Tags;
                    if (shp.Visible == MsoTriState.msoFalse && tags["rendavo_hidden_master_shape"] == "1")
                        return true;
                }
                catch { }
                finally
                {
                    if (tags != null)
                        Marshal.ReleaseComObject(tags);

                    Marshal.ReleaseComObject(shp);
                }
            }
            return false;
        }

        /// <summary>
        /// Toggles slide number placeholders visibility.
        /// </summary>
        /// <remarks>
        /// Since there are no VBA object model methods to enumerate / identify slide number placeholders,
        /// the function checks if any shape is of the <see cref="MsoShapeType.msoPlaceholder"/> type, 
        /// and if its <see cref="PlaceholderFormat.Type"/> property equals <see cref="PpPlaceholderType.ppPlaceholderSlideNumber"/>.
        /// If no slide number placeholder is found, then a new one is inserted,
        /// in which case no valid text can be inserted (the slide number appears instead).
        /// In that case the slide number placeholder is identified by the text, and its visibility is toggled.
        /// </remarks>
        private void ToggleSlideNumbers()
        {
            if (!PowerPointHelpers.HasActivePresentation(true, true))
                return;

            Presentation pptx = null;
            try
            {
                pptx = PowerPointHelpers.PptApp.ActivePresentation;
                // Each design's slide master Shapes collection is handled first, then the Shapes
                // of every layout under it.
                foreach (Design design in pptx.Designs)
                {
                    Master master = design.SlideMaster;
                    Shapes shps = master.Shapes;

                    // slide master shapes
                    ToggleSlideNumbers(shps);

                    // custom layout shapes
                    foreach (dynamic layout in master.CustomLayouts)
                    {
                        shps = layout.Shapes;
                        ToggleSlideNumbers(shps);
                        Marshal.ReleaseComObject(shps);
                        Marshal.ReleaseComObject(layout);
                    }

                    Marshal.ReleaseComObject(design);
                }
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
            finally
            {
                if (pptx != null)
                    Marshal.ReleaseComObject(pptx);
            }
        }

        /// <summary>
        /// Toggles at most one shape per collection. The three steps below stop at the first
        /// success, and the chosen shape's Visible flips between true and false.
        /// </summary>
        private void ToggleSlideNumbers(Shapes shps)
        {
            // First step: look for slide number placeholders
            Shape shape = null;
            foreach (Shape shp in shps)
            {
                PlaceholderFormat placeholder = null;

                try
                {
                    if (shp.Type == MsoShapeType.msoPlaceholder)
                    {
                        placeholder = shp.PlaceholderFormat;
                        if (placeholder.Type == PpPlaceholderType.ppPlaceholderSlideNumber)
                        {
                            // The matched shape is kept for the toggle step, so the finally block
                            // below does not release it.
                            shape = shp;
                            break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    UiHelpers.LogError(ex);
                }
                finally
                {
                    if (placeholder != null)
                        Marshal.ReleaseComObject(placeholder);

                    // Non-matching shapes are released at once; this check relies on shape still
                    // being null for them.
                    if (shape == null)
                        Marshal.ReleaseComObject(shp);
                }
            }

            string slideNumberText = null;

            if (shape == null)
            {
                // Second step: add new slide number placeholder (which doesn't work) and find empty textbox
                TextFrame2 tf2 = null;
                TextRange2 rng2 = null;
                try
                {
                    // Zero-sized placeholder used only to read the slide number text that
                    // PowerPoint puts into it.
                    shape = shps.AddPlaceholder(PpPlaceholderType.ppPlaceholderSlideNumber, 0f, 0f, 0f, 0f);
                    if (shape.HasTextFrame == MsoTriState.msoTrue)
                    {
                        tf2 = shape.TextFrame2;
                        if (tf2.HasText == MsoTriState.msoTrue)
                        {
                            rng2 = tf2.TextRange;
                            slideNumberText = rng2.Text;
                        }
                    }
                }
                catch (Exception ex)
                {
                    UiHelpers.LogError(ex);
                }
                finally
                {
                    if (rng2 != null)
                        Marshal.ReleaseComObject(rng2);

                    if (tf2 != null)
                        Marshal.ReleaseComObject(tf2);

                    // Delete newly inserted shape
                    if (shape != null)
                    {
                        // The probe placeholder is always removed, even when reading its text
                        // failed, and shape is reset so the search below starts empty.
                        shape.Delete();
                        Marshal.ReleaseComObject(shape);
                        shape = null;
                    }
                }

                // Third step: use found slide number text to find another slide number placeholder, e.g. in slide layout
                if (slideNumberText != null)
                {
                    foreach (Shape shp in shps)
                    {
                        tf2 = null;
                        rng2 = null;

                        try
                        {
                            if (shp.HasTextFrame == MsoTriState.msoTrue)
                            {
                                tf2 = shp.TextFrame2;
                                if (tf2.HasText == MsoTriState.msoTrue)
                                {
                                    rng2 = tf2.TextRange;
                                    // Substring match: the first shape whose text contains the
                                    // probe text is taken, even if it holds other text as well.
                                    if (rng2.Text.Contains(slideNumberText))
                                    {
                                        shape = shp;
                                        break;
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            UiHelpers.LogError(ex);
                        }
                        finally
                        {
                            if (rng2 != null)
                                Marshal.ReleaseComObject(rng2);

                            if (tf2 != null)
                                Marshal.ReleaseComObject(tf2);

                            if (shape == null && shp != null)
                                Marshal.ReleaseComObject(shp);
                        }
                    }
                }
            }

            // Now toggle visibility of the shape
            if (shape != null)
            {
                // Any value other than msoTrue, such as msoFalse, counts as hidden and becomes
                // visible.
                shape.Visible = shape.Visible == MsoTriState.msoTrue
                    ? MsoTriState.msoFalse
                    : MsoTriState.msoTrue;

                Marshal.ReleaseComObject(shape);
            }
        }

        /// <summary>
        /// Moves one step back: the current slide goes onto the forward stack, then IDs are popped
        /// until one still resolves to a slide. IDs of deleted slides are dropped on the way.
        /// Nothing happens without an active presentation or with an empty back stack.
        /// </summary>
        private void GoBackward()
        {
            if (PowerPointHelpers.HasActivePresentation(true, false) && previousSlides.Count > 0)
            {
                var pptx = PowerPointHelpers.PptApp.ActivePresentation;
                var slides = pptx.Slides;

                // Select the target slide
                selectionChangedByHistoryButton = true;
                if (currentSlideId > 0)
                    nextSlides.Push(currentSlideId);

                Slide slide = null;
                while (previousSlides.Count > 0)
                {
                    int slideId = (int)previousSlides.Pop();
                    try
                    {
                        // FindBySlideID throws for an unknown ID; continue then tries the next
                        // older ID.
                        slide = slides.FindBySlideID(slideId);
                    }
                    catch { continue; }

                    break; // found a slide: break
                }
                if (slide != null)
                {
                    slide.Select();
                    Marshal.ReleaseComObject(slide);
                }

                Marshal.ReleaseComObject(slides);
                Marshal.ReleaseComObject(pptx);
            }
        }

        /// <summary>
        /// Mirror of GoBackward: the current slide goes onto the back stack, and forward IDs are
        /// popped until one still exists.
        /// </summary>
        private void GoForward()
        {
            if (PowerPointHelpers.HasActivePresentation(true, false) && nextSlides.Count > 0)
            {
                var pptx = PowerPointHelpers.PptApp.ActivePresentation;
                var slides = pptx.Slides;

                // Select the target slide
                selectionChangedByHistoryButton = true;
                if (currentSlideId > 0)
                    previousSlides.Push(currentSlideId);

                Slide slide = null;
                while (nextSlides.Count > 0)
                {
                    int slideId = (int)nextSlides.Pop();
                    try
                    {
                        slide = slides.FindBySlideID(slideId);
                    }
                    catch { continue; }

                    break;
                }
                if (slide != null)
                {
                    slide.Select();
                    Marshal.ReleaseComObject(slide);
                }

                Marshal.ReleaseComObject(slides);
                Marshal.ReleaseComObject(pptx);
            }
        }

        /// <summary>
        /// Treats the task pane text as a slide number as displayed, which is offset by the
        /// presentation's first slide number. Non-numeric input does nothing.
        /// </summary>
        private void GoToSlide()
        {
            if (PowerPointHelpers.HasActivePresentation(true, false))
            {
                var pptx = PowerPointHelpers.PptApp.ActivePresentation;
                var pageSetup = pptx.PageSetup;
                var slides = pptx.Slides;

                // Get target slide number
                var txt = (TaskPaneTextEdit)FindControl("GoToSlide", null);
                int slideNumber;
                if (int.TryParse(txt.Text, out slideNumber))
                {
                    // Check if required slide number is valid, i.e. within range of slides in presentation and normalize if neccessary
                    int slideIndex = slideNumber - pageSetup.FirstSlideNumber + 1;
                    int maxSlides = slides.Count;
                    // Clamps to 1..Count, so −3 selects the first slide and 999 the last. With no
                    // slides Count is 0, the result is 0, and the check below skips selection.
                    slideIndex = Math.Min(Math.Max(1, slideIndex), maxSlides);

                    // Select target slide
                    if (slideIndex > 0)
                    {
                        Slide slide = slides[slideIndex];
                        slide.Select();
                        Marshal.ReleaseComObject(slide);
                    }
                }

                Marshal.ReleaseComObject(slides);
                Marshal.ReleaseComObject(pageSetup);
                Marshal.ReleaseComObject(pptx);
            }
        }

        /// <summary>
        /// The argument is a '|'-separated list. Parts containing '¦' are tagName¦value pairs;
        /// other parts are regexes tested against shape names. Each call selects the next visible
        /// top-level shape that matches, in slide and shape order, and wraps around to the first
        /// match once the end is reached. Example with three matches: successive calls select 1, 2,
        /// 3, then 1 again.
        /// </summary>
        public static void GoToNextShape(string tag)
        {
            if (!PowerPointHelpers.HasActivePresentation(true, true))
                return;

            // 0 means no earlier selection for this exact pattern string, so the first match is
            // chosen.
            int lastIndex = lastShapeIndices.ContainsKey(tag) ? lastShapeIndices[tag] : 0;
            var tags = tag.Split('|');
            var names = new List<string>();
            var tagValues = new Dictionary<string, string>();
            foreach (var t in tags)
            {
                if (t.Contains("¦"))
                {
                    var kv = t.Split('¦');
                    // Parts with more than one '¦' are ignored.
                    if (kv.Length == 2)
                        tagValues.Add(kv[0], kv[1]);
                }
                else
                    names.Add(t);
            }

            int index = 0;
            Shape shpToSelect = null;
            Shape lastShp = null;
            Presentation pptx = null;
            DocumentWindow wnd = null;
            View view = null;
            Slides slides = null;

            try
            {
                pptx = PowerPointHelpers.PptApp.ActivePresentation;
                wnd = PowerPointHelpers.PptApp.ActiveWindow;
                view = wnd.View;
                slides = pptx.Slides;

                foreach (Slide slide in slides)
                {
                    var shps = slide.Shapes;
                    foreach (Shape shp in shps)
                    {
                        // Invisible shapes are neither matched nor counted, so hiding a shape
                        // shifts the positions of the later ones.
                        if (shp.Visible == MsoTriState.msoTrue)
                        {
                            bool applies = false;
                            // Regex.IsMatch finds partial matches unless the pattern is anchored;
                            // any one name pattern is enough.
                            applies = names.Any(n => Regex.IsMatch(shp.Name, n));
                            if (!applies)
                            {
                                var tgs = shp.Tags;
                                // Tags are read only when no name pattern matched; any one
                                // matching tag pair is enough.
                                applies = tagValues.Any(kvp => tgs[kvp.Key] == kvp.Value);
                                Marshal.ReleaseComObject(tgs);
                            }

                            if (applies)
                            {
                                index++;

                                // Assigned once, so it holds the first matching shape, the
                                // wrap-around target, and is kept unreleased for that reason.
                                if (lastShp == null)
                                    lastShp = shp;

                                // The match right after the remembered position is the one to
                                // select; lastIndex then advances to its position.
                                if ((index == lastIndex + 1))
                                {
                                    shpToSelect = shp;
                                    lastIndex++;
                                }
                                else if (shp != lastShp)
                                    Marshal.ReleaseComObject(shp);
                            }
                            else
                                Marshal.ReleaseComObject(shp);

                            // Stops the search once the target is found, leaving later shapes and
                            // slides unread.
                            if (shpToSelect != null)
                                break;
                        }
                        else
                            Marshal.ReleaseComObject(shp);
                    }
                    Marshal.ReleaseComObject(shps);
                    Marshal.ReleaseComObject(slide);

                    if (shpToSelect != null)
                        break;
                }

                // Reset if required
                if (shpToSelect == null)
                {
                    shpToSelect = lastShp;
                    lastIndex = 1;
                }
                
                // Select shape
                if (shpToSelect != null)
                {
                    if (view.Type != PpViewType.ppViewNormal)
                    {
                        // In a view other than normal, this built-in command is run and DoEvents
                        // processes pending messages before GotoSlide and Select run.
                        PowerPointHelpers.ExecuteMso("ViewThumbnailViewPowerPoint");

                        System.Windows.Forms.Application.DoEvents();
                    }

                    // The shape's Parent is taken as its Slide so the view can move to that slide
                    // before the shape is selected.
                    Slide slide = shpToSelect.Parent;
                    view.GotoSlide(slide.SlideIndex);
                    Marshal.ReleaseComObject(slide);

                    shpToSelect.Select(MsoTriState.msoTrue);
                }
            }
            catch (Exception ex)
            {
                UiHelpers.ReportError(ex, EventLogEntryType.Warning);
            }
            finally
            {
                if (lastShp != null)
                    Marshal.ReleaseComObject(lastShp);

                // The first match can also be the one selected; skipping it here avoids releasing
                // the same object twice.
                if (shpToSelect != null && shpToSelect != lastShp)
                    Marshal.ReleaseComObject(shpToSelect);

                if (slides != null)
                    Marshal.ReleaseComObject(slides);

                if (view != null)
                    Marshal.ReleaseComObject(view);

                if (wnd != null)
                    Marshal.ReleaseComObject(wnd);

                if (pptx != null)
                    Marshal.ReleaseComObject(pptx);
            }

            // Set remembered index
            if (lastIndex > 0)
            {
                if (lastShapeIndices.ContainsKey(tag))
                    lastShapeIndices[tag] = lastIndex;
                else
                    lastShapeIndices.Add(tag, lastIndex);
            }
        }

        /// <summary>
        /// Hides every selected shape, using the child range when shapes inside a group are
        /// selected. Each shape is tagged so UnhideShapes can restore it, and only the first
        /// selected slide gets the slide marker that GetSlideNumbersWithHiddenShapes looks for.
        /// </summary>
        private void HideShapes()
        {
            if (!PowerPointHelpers.IsView(false, true, false, false, false, false, false, true, false, false, true))
                return;

            // At least one shape must be selected.
            if (PowerPointHelpers.HasShapeSelection(1, int.MaxValue, true))
            {
                var wnd = PowerPointHelpers.PptApp.ActiveWindow;
                var sel = wnd.Selection;
                var slideRange = sel.SlideRange;
                var shapeRange = (sel.HasChildShapeRange) ? sel.ChildShapeRange : sel.ShapeRange;

                Slide firstSlide = slideRange[1];
                Tags tags = firstSlide.Tags;
                tags.Add("rendavo_hiddenShapes", "1"); // mark slide as having hidden shapes, so we only need to look in those slides when showing them
                foreach (Shape shp in shapeRange)
                {
                    shp.Visible = MsoTriState.msoFalse;
                    Tags shpTags = shp.Tags;
                    shpTags.Add("rendavo_hiddenShape", "1"); // mark shape as being hidden, so we can restore it to its original state
                    Marshal.ReleaseComObject(shpTags);
                }
                Marshal.ReleaseComObject(tags);
                Marshal.ReleaseComObject(firstSlide);
                Marshal.ReleaseComObject(shapeRange);
                Marshal.ReleaseComObject(slideRange);
                Marshal.ReleaseComObject(sel);
                Marshal.ReleaseComObject(wnd);
            }
        }

        /// <summary>
        /// Restores shapes hidden by HideShapes on every selected slide: tagged top-level shapes
        /// and tagged items inside groups become visible, and their tags and each slide's marker
        /// are deleted. COM errors with the listed code are not reported.
        /// </summary>
        private void UnhideShapes()
        {
            if (!PowerPointHelpers.HasActiveWindow(true, true))
                return;

            var wnd = PowerPointHelpers.PptApp.ActiveWindow;
            var sel = wnd.Selection;

            try
            {
                var sldrng = sel.SlideRange;
                if (sldrng != null && sldrng.Count > 0)
                {
                    // Walk through selected slides
                    foreach (Slide slide in sldrng)
                    {
                        var tags = slide.Tags;

                        // Reset marker
                        tags.Delete("rendavo_hiddenShapes");

                        var shps = slide.Shapes;
                        foreach (Shape shp in shps)
                        {
                            var shpTags = shp.Tags;
                            if (shpTags["rendavo_hiddenShape"] == "1")
                            {
                                shp.Visible = MsoTriState.msoTrue;

                                // Reset marker
                                shpTags.Delete("rendavo_hiddenShape");
                            }
                            Marshal.ReleaseComObject(shpTags);

                            // Hidden shapes can be within a group, having a group as a whole visible
                            if (shp.Type == MsoShapeType.msoGroup)
                            {
                                // Group items are checked even when the group itself was never
                                // tagged, since a hidden item can sit inside a visible group.
                                foreach (Shape shape in PowerPointHelpers.GetGroupItems(shp))
                                {
                                    var tgs = shape.Tags;
                                    if (tgs["rendavo_hiddenShape"] == "1")
                                    {
                                        shape.Visible = MsoTriState.msoTrue;
                                        // Reset marker
                                        tgs.Delete("rendavo_hiddenShape");
                                    }
                                    Marshal.ReleaseComObject(tgs);
                                    Marshal.ReleaseComObject(shape);
                                }
                            }

                            Marshal.ReleaseComObject(shp);
                        }
                        Marshal.ReleaseComObject(shps);
                        Marshal.ReleaseComObject(tags);
                        Marshal.ReleaseComObject(slide);
                    }
                }
                Marshal.ReleaseComObject(sldrng);
            }
            catch (System.Runtime.InteropServices.COMException e)
            {
                // Only this one error code is silent; other COM errors are reported as warnings,
                // and sel and wnd are still released below.
                if (e.ErrorCode != -2147188160) // e.g. not on slide view
                    UiHelpers.ReportError(e, EventLogEntryType.Warning);
            }

            Marshal.ReleaseComObject(sel);
            Marshal.ReleaseComObject(wnd);
        }

        /// <summary>
        /// Prevents consecutive duplicates: if 256 is already on top, pushing 256 again does
        /// nothing. Equals compares the boxed int values.
        /// </summary>
        private void PushIfNotOnTop(Stack stack, int slideID)
        {
            if (stack.Count == 0 || (stack.Count > 0 && !stack.Peek().Equals(slideID)))
                stack.Push(slideID);
        }

        /// <summary>
        /// Command version: asks the user for the first slide number of the active presentation.
        /// </summary>
        private void SetFirstSlideNumber()
        {
            if (!PowerPointHelpers.HasActivePresentation(true, true))
                return;

            Presentation pptx = null;
            try
            {
                pptx = PowerPointHelpers.PptApp.ActivePresentation;

                SetFirstSlideNumber(pptx, true);
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
            finally
            {
                if (pptx != null)
                    Marshal.ReleaseComObject(pptx);
            }
        }

        /// <summary>
        /// Interactive mode opens a dialog preset with the current first slide number and writes
        /// the value back only on OK. Otherwise it reads the setFirstSlideNumber setting, where the
        /// default −1 means no setting and leaves page setup alone, while 0 or more is applied.
        /// Errors are logged.
        /// </summary>
        private static void SetFirstSlideNumber(Presentation pptx, bool interactive)
        {
            PageSetup pageSetup = null;
            try
            {
                pageSetup = pptx.PageSetup;
                if (interactive)
                {
                    using (var frm = new SetFirstSlideNumberForm(pageSetup.FirstSlideNumber))
                    {
                        if (frm.ShowDialog(PowerPointHelpers.IWin32Window()) == DialogResult.OK)
                            pageSetup.FirstSlideNumber = frm.FirstSlideNumber;
                    }
                }
                else
                {
                    // read saved setting
                    int firstSlideNumber = Settings.Read("setFirstSlideNumber", -1);
                    if (firstSlideNumber >= 0)
                        pageSetup.FirstSlideNumber = firstSlideNumber;
                }
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
            finally
            {
                if (pageSetup != null)
                    Marshal.ReleaseComObject(pageSetup);
            }
        }

        #endregion
    }
}
