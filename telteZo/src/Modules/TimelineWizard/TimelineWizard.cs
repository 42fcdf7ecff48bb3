/*
 * Watches PowerPoint events to recognise timeline groups, meaning groups holding a shape named
 * rendavo_timeline_data whose rendavo_timeline tag is non-empty, and opens a TimelineForm for one.
 * Static fields carry state between handlers. The selection handler stores a pending Timeline and
 * shows the form on the next selection event. CommandBars_OnUpdate re-renders resized timelines
 * and sets sizeChanged so the following selection event is ignored once. Two flags stop each
 * handler from working while the other runs. Grouping commands on timelines are refused, and the
 * form closes on slide change, slide show start or presentation close.
 */
using telteZo.Helpers;
using telteZo.Modules.TimelineWizard.Exceptions;
using Microsoft.Office.Core;
using System;
using Microsoft.Office.Interop.PowerPoint;
using telteZo.Shortcuts;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
using Shapes = Microsoft.Office.Interop.PowerPoint.Shapes;
using ShapeRange = Microsoft.Office.Interop.PowerPoint.ShapeRange;
using GroupShapes = Microsoft.Office.Interop.PowerPoint.GroupShapes;

namespace telteZo.Modules.TimelineWizard
{
    using Presentation = Microsoft.Office.Interop.PowerPoint.Presentation;
    public partial class TimelineWizard : Module
    {
        static bool initialized = false;
        /// <summary>
        /// Held in a static field so the CommandBars object whose OnUpdate event is subscribed
        /// stays referenced.
        /// </summary>
        static CommandBars cmdbars;
        /// <summary>
        /// Set by CommandBars_OnUpdate after it re-renders a resized timeline. The selection
        /// handler consumes it, ignoring exactly one event and clearing the flag.
        /// </summary>
        static bool sizeChanged = false;
        static bool commandBarUpdating = false;
        static bool windowSelectionChanging = false;
        /// <summary>
        /// Pending timeline found by one selection event and handed to a new TimelineForm on the
        /// next. While it is set, CommandBars_OnUpdate does nothing.
        /// </summary>
        static Timeline timeline;

        public static TimelineForm TimelineForm;
        public static bool TimelineSaved;
        /// <summary>
        /// When positive, the next selection with Ctrl or Shift held looks for a group at this
        /// z-order position on the slide. The selection handler resets it to 0 once it has checked
        /// it.
        /// </summary>
        public static int LastTimelineZOrder;
        public static string Version;

        public TimelineWizard()
        {
            // Every construction adds these subscriptions; only the MsoCommand subscription below
            // is limited to the first instance.
            PptApp.WindowSelectionChange += PptApp_WindowSelectionChange;
            PptApp.SlideSelectionChanged += PptApp_SlideSelectionChanged;
            PptApp.SlideShowBegin += PptApp_SlideShowBegin;
            PptApp.PresentationBeforeClose += PptApp_PresentationBeforeClose;
            PptApp.WindowActivate += PptApp_WindowActivate;
            PptApp.PresentationOpen += PptApp_PresentationOpen;
            cmdbars = PptApp.CommandBars;
            cmdbars.OnUpdate += CommandBars_OnUpdate;
            // Created for the ribbon and for each task pane; the refusal is shown once.
            if (!initialized) AddIn.MsoCommand += AddIn_MsoCommandEventHandler;
            initialized = true;
        }

        /// <summary>
        /// For the three grouping command ids, checks each selected shape. The first group that
        /// contains a rendavo_timeline_data shape triggers the GroupingNotSupported message, sets
        /// cancel and stops. Other ids, non-shape selections and any COM failure leave cancel
        /// unchanged.
        /// </summary>
        void AddIn_MsoCommandEventHandler(object sender, string id, ref bool cancel)
        {
            if (id == "ObjectsGroup" || id == "ObjectsUngroup" || id == "ObjectsRegroup")
            {
                DocumentWindow win = null;
                Selection sel = null;
                ShapeRange shps = null; ;
                try
                {
                    win = PptApp.ActiveWindow;
                    sel = win.Selection;
                    if (sel.Type == PpSelectionType.ppSelectionShapes)
                    {
                        shps = sel.ShapeRange;
                        foreach (Microsoft.Office.Interop.PowerPoint.Shape shp in shps)
                        {
                            GroupShapes shpGrps = null;
                            Microsoft.Office.Interop.PowerPoint.Shape shpData = null;

                            try
                            {
                                if (shp.Type == MsoShapeType.msoGroup)
                                {
                                    shpGrps = shp.GroupItems;
                                    // The indexer throws when the group has no shape of this name;
                                    // the inner empty catch then moves on to the next shape.
                                    shpData = shpGrps["rendavo_timeline_data"];

                                    UiHelpers.ShowInformation(ResourceManager.GetString("GroupingNotSupported"));
                                    cancel = true;
                                    // Returning here still runs both finally blocks, releasing
                                    // this shape's objects and then the range, selection and
                                    // window.
                                    return;
                                }
                            }
                            catch { }
                            finally
                            {
                                if (shpData != null) Marshal.ReleaseComObject(shpData);
                                if (shpGrps != null) Marshal.ReleaseComObject(shpGrps);

                                // Every enumerated shape is released, whether it was a group or
                                // not.
                                Marshal.ReleaseComObject(shp);
                            }
                        }
                    }
                }
                catch { }
                finally
                {
                    if (shps != null) Marshal.ReleaseComObject(shps);
                    if (sel != null) Marshal.ReleaseComObject(sel);
                    if (win != null) Marshal.ReleaseComObject(win);
                }
            }
        }

        private void PptApp_SlideSelectionChanged(SlideRange SldRange)
        {
            try
            {
                if (!PowerPointHelpers.IsView(false, true, false, false, false, true, false, true, false, true, false))
                    return;

                int id2 = PowerPointHelpers.GetCurrentSlideId();

                if (TimelineForm != null)
                {
                    // The form belongs to one slide; moving to a different slide id closes it.
                    int id1 = PowerPointHelpers.GetCurrentSlideId();
                    if (id1 != TimelineForm.CurrentSlideId)
                    {
                        TimelineForm.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
        }

        private void PptApp_SlideShowBegin(SlideShowWindow Wn)
        {
            if (TimelineForm != null)
            {
                TimelineForm.Close();
            }
        }

        /// <summary>
        /// Closes any open form before the presentation goes away.
        /// </summary>
        private void PptApp_PresentationBeforeClose(Presentation Pres, ref bool Cancel)
        {
            if (TimelineForm != null)
            {
                TimelineForm.Close();
            }
        }

        /// <summary>
        /// Activating a window or opening a presentation runs the same resize check as a command
        /// bar update.
        /// </summary>
        static void PptApp_WindowActivate(Presentation Pres, DocumentWindow Wn)
        {
            CommandBars_OnUpdate();
        }

        public static void PptApp_PresentationOpen(Presentation Pres)
        {
            CommandBars_OnUpdate();
        }

        /// <summary>
        /// Creates a new Timeline after the view and active-presentation checks; a presentation
        /// with no slides returns without a message. TimelineNotConfiguredException becomes an
        /// information message and TimelineException an error. Other exceptions propagate after the
        /// COM objects are released.
        /// </summary>
        public override void Execute(string id, object sender, string tag)
        {
            if (!PowerPointHelpers.IsView(false, true, false, false, false, false, false, true, false, false, true))
                return;

            if (!PowerPointHelpers.HasActivePresentation(showInfo: true))
                return;

            Presentation pres = null;
            Slides slds = null;
            DocumentWindow win = null;
            Pane panCurrent = null;
            Panes pans = null;
            Pane panThumbnails = null;
            try
            {
                pres = PowerPointHelpers.PptApp.ActivePresentation;
                slds = pres.Slides;
                if (slds.Count == 0) return;

                win = PowerPointHelpers.PptApp.ActiveWindow;
                panCurrent = win.ActivePane;
                // In Normal view with the thumbnail pane active, the second pane is activated
                // before the Timeline is constructed.
                if (win.ViewType == PpViewType.ppViewNormal && panCurrent.ViewType == PpViewType.ppViewThumbnails)
                {
                    pans = win.Panes;
                    panThumbnails = pans[2];
                    panThumbnails.Activate();
                }

                Timeline timeline = new Timeline();
            }
            catch (TimelineNotConfiguredException)
            {
                UiHelpers.ShowInformation(ResourceManager.GetString("Execute_TimelineNotConfigured"));
            }
            catch (TimelineException)
            {
                UiHelpers.ShowError(ResourceManager.GetString("Execute_CouldNotCreateTimeline"));
            }
            finally
            {
                // Released in reverse order of acquisition, including on the early return for an
                // empty presentation.
                if (panThumbnails != null) Marshal.ReleaseComObject(panThumbnails);
                if (pans != null) Marshal.ReleaseComObject(pans);
                if (panCurrent != null) Marshal.ReleaseComObject(panCurrent);
                if (win != null) Marshal.ReleaseComObject(win);
                if (slds != null) Marshal.ReleaseComObject(slds);
                if (pres != null) Marshal.ReleaseComObject(pres);
            }
        }

        public static void PptApp_WindowSelectionChange(Selection Sel)
        {
            if (!PowerPointHelpers.IsVisible)
            {
                return;
            }

            // CommandBars_OnUpdate changes the selection itself, and events raised while it runs
            // are ignored.
            if (commandBarUpdating)
            {
                return;
            }

            if (sizeChanged)
            {
                sizeChanged = false;
                return;
            }

            windowSelectionChanging = true;
            try
            {
                // Second stage: an earlier call stored the timeline and unselected its group. This
                // event opens the form and clears the field, so the next event starts fresh.
                if (timeline != null)
                {
                    TimelineForm = new TimelineForm(timeline);
                    TimelineForm.Show();
                    timeline = null;

                    return;
                }

                Microsoft.Office.Interop.PowerPoint.ShapeRange shpsRange = null;
                Microsoft.Office.Interop.PowerPoint.Shape shpTimeline = null;
                Microsoft.Office.Interop.PowerPoint.GroupShapes shpGrps = null;
                Microsoft.Office.Interop.PowerPoint.Tags timTags = null;
                Microsoft.Office.Interop.PowerPoint.Shape shp = null;
                if (LastTimelineZOrder > 0)
                {
                    ShapeRange shps = null;
                    Slide sld = null;
                    Shapes shpsSld = null;
                    try
                    {
                        // With Ctrl or Shift held, the group at LastTimelineZOrder is selected,
                        // replacing the selection, and the previously selected shapes are then
                        // added back, so the result holds both. When a match is found, the
                        // timeline lookup below is skipped.
                        if (Sel.Type == PpSelectionType.ppSelectionShapes || Sel.Type == PpSelectionType.ppSelectionText)
                        {
                            if(ShortcutManager.CtrlDown || ShortcutManager.ShiftDown)
                            { 
                                shps = Sel.ShapeRange;
                                if (shps.Count > 0)
                                {
                                    sld = shps.Parent;
                                    shpsSld = sld.Shapes;
                                    // Each slide shape is compared and released in turn; the first
                                    // group whose ZOrderPosition matches ends the loop.
                                    foreach (Shape shp1 in shpsSld)
                                    {
                                        if (shp1.Type == MsoShapeType.msoGroup && shp1.ZOrderPosition == LastTimelineZOrder)
                                        {
                                            shp1.Select(MsoTriState.msoTrue);
                                            Marshal.ReleaseComObject(shp1);
                                            shps.Select(MsoTriState.msoFalse);
                                            return;
                                        }
                                        Marshal.ReleaseComObject(shp1);
                                    }
                                }
                            }
                        }
                    }
                    catch { }
                    finally
                    {
                        // Cleared whether or not a match was found, so the stored position applies
                        // to one selection event only.
                        LastTimelineZOrder = 0;
                        if (shpsSld != null) Marshal.ReleaseComObject(shpsSld);
                        if (sld != null) Marshal.ReleaseComObject(sld);
                        if (shps != null) Marshal.ReleaseComObject(shps);
                    }
                }

                shpsRange = null;
                shpTimeline = null;
                shpGrps = null;
                timTags = null;
                shp = null;
                try
                {
                    if (Sel.Type == PpSelectionType.ppSelectionShapes || Sel.Type == PpSelectionType.ppSelectionText)
                    {
                        shpsRange = Sel.ShapeRange;
                        // Only a selection of exactly one shape can open a timeline; the COM range
                        // indexer below is 1-based.
                        if (shpsRange.Count == 1)
                        {
                            shp = shpsRange[1];
                            if (shp.Type == MsoShapeType.msoGroup)
                            {
                                shpGrps = shp.GroupItems;
                                // Groups without this child throw here and fall into the empty
                                // catch, so they are ignored.
                                shpTimeline = shpGrps["rendavo_timeline_data"];
                                timTags = shpTimeline.Tags;

                                if (timTags["rendavo_timeline"].Length > 0)
                                {
                                    // Unselects the group and keeps the Timeline pending; the form
                                    // is opened by the next selection event.
                                    Sel.Unselect();
                                    timeline = new Timeline(shp);
                                }
                            }
                        }
                    }
                }
                catch { }
                finally
                {
                    // The selected group is kept alive when the pending Timeline exposes this same
                    // object as its Shape; otherwise it is released with the rest.
                    if(shp != null && (timeline == null || shp != timeline.Shape)) Marshal.ReleaseComObject(shp);
                    if (timTags != null) Marshal.ReleaseComObject(timTags);
                    if (shpTimeline != null) Marshal.ReleaseComObject(shpTimeline);
                    if (shpGrps != null) Marshal.ReleaseComObject(shpGrps);
                    if (shpsRange != null) Marshal.ReleaseComObject(shpsRange);
                }
            }
            finally
            {
                // Cleared in the outer finally so early returns do not leave CommandBars_OnUpdate
                // blocked.
                windowSelectionChanging = false;
            }
        }

        static void CommandBars_OnUpdate()
        {
            if (!PowerPointHelpers.IsVisible)
            {
                return;
            }

            // Does nothing while the selection handler runs or a timeline is waiting to be shown.
            if (windowSelectionChanging || timeline != null)
            {
                return;
            }

            // A flag left from an earlier update that no selection event consumed is dropped here.
            sizeChanged = false;

            if (TimelineForm != null && TimelineForm.Timeline != null)
            {
                try
                {
                    // Only probes the form's shape: if reading its Type throws, the form is closed
                    // with TimelineSaved set to false.
                    MsoShapeType shpType = TimelineForm.Timeline.Shape.Type;
                }
                catch
                {
                    TimelineSaved = false;
                    TimelineForm.Close();
                }
            }

            commandBarUpdating = true;
            try
            {
                // With a saved form open, the update only compares the rendavo_timeline tag on the
                // data shape with the Timeline's stored Tag. It closes the form when they differ
                // and returns without the resize scan. A null stored Tag skips the comparison.
                if (TimelineForm != null && TimelineSaved)
                {
                    Microsoft.Office.Interop.PowerPoint.Tags tags = null;
                    try
                    {
                        tags = TimelineForm.Timeline.Data.Tags;
                        if (TimelineForm.Timeline.Tag != null && tags["rendavo_timeline"] != TimelineForm.Timeline.Tag)
                        {
                            TimelineSaved = false;
                            TimelineForm.Close();
                        }
                    }
                    catch { }
                    finally
                    {
                        if (tags != null) Marshal.ReleaseComObject(tags);
                    }
                    return;
                }

                DocumentWindow win = null;
                Selection sel = null;
                ShapeRange shps = null; ;
                try
                {
                    win = PowerPointHelpers.PptApp.ActiveWindow;
                    sel = win.Selection;
                    if (sel.Type == PpSelectionType.ppSelectionShapes)
                    {
                        // When the selection is inside a group, its child shapes are scanned
                        // instead of the top-level shapes.
                        shps = sel.HasChildShapeRange ? sel.ChildShapeRange : sel.ShapeRange;

                        // Collects every scanned shape, with a re-rendered timeline's new Shape in
                        // place of the old group, for reselection after a resize.
                        System.Collections.Generic.List<Microsoft.Office.Interop.PowerPoint.Shape> unselectTimelines = new System.Collections.Generic.List<Microsoft.Office.Interop.PowerPoint.Shape>();
                        foreach (Microsoft.Office.Interop.PowerPoint.Shape shp in shps)
                        {
                            GroupShapes shpGrps = null;
                            Microsoft.Office.Interop.PowerPoint.Shape shpData = null;
                            Microsoft.Office.Interop.PowerPoint.Tags tags = null;
                            Microsoft.Office.Interop.PowerPoint.Shape sel2add = null;

                            try
                            {
                                sel2add = shp;
                                if (shp.Type == MsoShapeType.msoGroup)
                                {
                                    shpGrps = shp.GroupItems;
                                    shpData = shpGrps["rendavo_timeline_data"];
                                    tags = shpData.Tags;

                                    if (tags["rendavo_timeline"].Length > 0)
                                    {
                                        // float.MinValue is passed as the fallback and then
                                        // treated as no stored size; both values must differ from
                                        // it before sizes are compared.
                                        float width = FileHelpers.ParseFloat(tags["rendavo_timeline_width"], float.MinValue);
                                        float height = FileHelpers.ParseFloat(tags["rendavo_timeline_height"], float.MinValue);

                                        if (width != float.MinValue && height != float.MinValue)
                                        {
                                            // Tolerance is 0.1 in each dimension: with a stored
                                            // width of 300, a shape width of 300.05 leaves the
                                            // timeline alone, while 300.5 rebuilds it.
                                            if (Math.Abs(shp.Width - width) > 0.1 || Math.Abs(shp.Height - height) > 0.1)
                                            {
                                                // Rebuilds the timeline from the group, updates and
                                                // saves it, then takes the Timeline's Shape for
                                                // reselection.
                                                Timeline newTimeline = new Timeline(shp);
                                                newTimeline.Update();
                                                newTimeline.Save();
                                                sel2add = newTimeline.Shape;

                                                // Makes the next selection event that reaches the
                                                // sizeChanged check in the selection handler return
                                                // early once.
                                                sizeChanged = true;
                                            }
                                        }
                                    }
                                }
                            }
                            catch { }
                            finally
                            {
                                // Added in finally, so shapes whose checks threw or that are not
                                // timelines are reselected too.
                                unselectTimelines.Add(sel2add);
                                if (tags != null) Marshal.ReleaseComObject(tags);
                                if (shpData != null) Marshal.ReleaseComObject(shpData);
                                if (shpGrps != null) Marshal.ReleaseComObject(shpGrps);
                            }
                        }

                        if (sizeChanged)
                        {
                            // Clears the selection and adds each collected shape back one by one,
                            // since msoFalse extends the selection rather than replacing it.
                            sel.Unselect();
                            foreach (var shp0 in unselectTimelines)
                            {
                                shp0.Select(MsoTriState.msoFalse);
                                Marshal.ReleaseComObject(shp0);
                            }
                        }
                    }   
                }
                catch { }
                finally
                {
                    if (shps != null) Marshal.ReleaseComObject(shps);
                    if (sel != null) Marshal.ReleaseComObject(sel);
                    if (win != null) Marshal.ReleaseComObject(win);
                }
            }
            finally
            {
                // Reset in finally so selection events are processed again even after an early
                // return.
                commandBarUpdating = false;
            }
        }

        /// <summary>
        /// Deletes the shape and then releases it, logging a failure in either step. A failed
        /// delete still reaches the release, and a null shape is ignored.
        /// </summary>
        public static void DeleteAndReleaseShape(Microsoft.Office.Interop.PowerPoint.Shape shp)
        {
            if (shp != null)
            {
                try
                {
                    shp.Delete();
                }
                catch (System.Exception e)
                {
                    UiHelpers.LogError(e);
                }
                finally
                {
                    try
                    {
                        Marshal.ReleaseComObject(shp);
                    }
                    catch (System.Exception e)
                    {
                        UiHelpers.LogError(e);
                    }
                }
            }
        }
    }
}
