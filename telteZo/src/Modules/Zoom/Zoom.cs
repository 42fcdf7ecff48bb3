/*
 * Draws and maintains zoom connectors in PowerPoint: two tangent lines, or one filled freeform,
 * spanning two shapes that are ellipses, rectangles or one of each, computed from their position,
 * size and rotation. Each link is recorded on both linked shapes in the tag rendavo_zoom_shape as
 * semicolon-separated entries "partnerId,line1Id,line2Id" or "partnerId,formId". The tag
 * rendavo_zoom_shape_id holds the Id a shape had when it was tagged, so a differing value reveals
 * a copy. Execute handles the commands, and PptApp_WindowSelectionChange rescans the slide on each
 * selection to clean links after deletions and rewrite tags after copies. Static lists and
 * dictionaries carry the slide and selection state between these calls, and GetAllShapesProp must
 * fill zoomsAll before GetSelectedShapesProp reads it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Point = System.Drawing.Point;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using telteZo.Core;
using telteZo.Helpers;
using telteZo.Modules.FormatWizard;
using telteZo.Resources;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Application = Microsoft.Office.Interop.PowerPoint.Application;
using ZoomResources = telteZo.Resources.Modules.Zoom.Zoom;

namespace telteZo.Modules.Zoom
{
    using Presentation = Microsoft.Office.Interop.PowerPoint.Presentation;
    public partial class Zoom : Module
    {
        /// <summary>
        /// Resource strings for the module; here they supply the invalid-selection message shown
        /// when the two shapes cannot be joined.
        /// </summary>
        private static CustomizableResourceManager resources = new CustomizableResourceManager(typeof(ZoomResources));

        private static bool initialized = false;

        private static CommandBars cmdbars = null;

        /// <summary>
        /// Chooses what is drawn. Lines adds two separate line shapes and stores three ids per
        /// link; Fill adds one closed freeform and stores two ids per link.
        /// </summary>
        public enum Tangent
        {
            Lines = 1,
            Fill = 2
        }


        #region update

        /// <summary>
        /// Classification of the shape pair by AutoShapeType. No covers any pair with a shape other
        /// than an oval or rectangle, and makes the drawing method show a message and draw nothing.
        /// </summary>
        public enum ShapeTypeTangent
        {
            Ellipses = 1,
            Rectangles = 2,
            EllipseAndRectangle = 3,
            No = 4
        }

        /// <summary>
        /// Segment from (X1, Y1) to (X2, Y2) in slide points. An all-zero value is what the tangent
        /// solvers return to mean that no line was found.
        /// </summary>
        public struct Line2D
        {
            public float X1;
            public float Y1;
            public float X2;
            public float Y2;

            /// <summary>
            /// Doubles from the math helpers are narrowed to float here, which is also the type the
            /// PowerPoint shape calls below take.
            /// </summary>
            public Line2D(double x1, double y1, double x2, double y2)
            {
                X1 = (float) x1;
                Y1 = (float) y1;
                X2 = (float) x2;
                Y2 = (float) y2;
            }
        }

        /// <summary>
        /// Snapshot of a selected zoom shape's position, size and rotation, stored in dicShapeConf
        /// under the shape's Id string.
        /// </summary>
        public struct ShapeConf
        {
            public float Left;
            public float Top;
            public float Width;
            public float Height;
            public float Rotation;

            public ShapeConf(float left, float top, float width, float height, float rotation)
            {
                Left = left;
                Top = top;
                Width = width;
                Height = height;
                Rotation = rotation;
            }
        }

        /// <summary>
        /// Four corner indices from 0 to 3 describing two connecting segments: corner C11 of the
        /// first rectangle to C21 of the second, and C12 to C22. GetSiteLinks returns all -1 when
        /// no pair qualifies.
        /// </summary>
        public struct SiteLinks
        {
            public int C11, C12, C21, C22;

            public SiteLinks(int c11, int c12, int c21, int c22)
            {
                C11 = c11;
                C12 = c12;
                C21 = c21;
                C22 = c22;
            }
        }

        /// <summary>
        /// Pair of corner indices on one rectangle. As a struct it compares by field values, which
        /// lets GetSiteLinks use it as a dictionary key and in List.Contains.
        /// </summary>
        public struct Site
        {
            public int P1, P2;

            public Site(int p1, int p2)
            {
                P1 = p1;
                P2 = p2;
            }
        }

        /// <summary>
        /// Links owned by the selected shapes, each entry "ownerId,partnerId,..." built from the
        /// owner's tag; cleaning and inserting read it to find existing connectors.
        /// </summary>
        private static List<string> zoomsSelectedBasic = new List<string>();
        /// <summary>
        /// Every link on the current slide in the same owner-prefixed form. GetAllShapesProp
        /// appends to it, so callers replace it with a new list first.
        /// </summary>
        private static List<string> zoomsAll = new List<string>();
        /// <summary>
        /// Entries of zoomsAll whose line or fill shape is itself selected, so selecting only a
        /// connector still lets cleaning find the link it belongs to.
        /// </summary>
        private static List<string> zoomsSelectedLinks = new List<string>();

        /// <summary>
        /// Ids of all shapes on the slide at the last scan; its count is compared with the live
        /// shape count to notice that shapes were deleted.
        /// </summary>
        private static List<string> shapeIdsAll = new List<string>();

        /// <summary>
        /// SlideID, as a string, of the slide seen at the last shape or text selection; a deletion
        /// is assumed only while the slide is still the same.
        /// </summary>
        private static string lastSlideId = "";

        /// <summary>
        /// Keyed by the current Id of each selected shape that carries an own-id tag; its keys seed
        /// the identity mappings added to changedZooms for copy handling.
        /// </summary>
        private static Dictionary<string, ShapeConf> dicShapeConf = new Dictionary<string, ShapeConf>();
        /// <summary>
        /// Maps stored own-id to current Id for selected shapes that own links; its values decide
        /// which selected shapes have their link tags rewritten after a copy.
        /// </summary>
        private static Dictionary<string, string> changedBasicZooms = new Dictionary<string, string>();
        /// <summary>
        /// Maps stored own-id to current Id for selected shapes whose stored id differs from their
        /// Id, that is copies; a non-empty map starts the link rewriting in the selection handler.
        /// </summary>
        private static Dictionary<string, string> changedZooms = new Dictionary<string, string>();

        #endregion


        #region overrides

        /// <summary>
        /// Handles the commands InsertZoomLines, InsertZoomFill, CleanZoom and UpdateZoom; any
        /// other id falls through the switch and only reaches the subscription step at the end. The
        /// three editing commands set toUpdate so the caches are rebuilt from the changed tags
        /// afterwards.
        /// </summary>
        public override void Execute(string id, object sender, string tag)
        {
            bool toUpdate = false;

            // When smart zoom is disabled, the selection handler does not run, so the selection
            // state is read here before acting.
            if (Settings.Read("disableSmartZoom", false))
            {
                if (id == "InsertZoomLines" || id == "InsertZoomFill" || id == "CleanZoom")
                {
                    // Replaced rather than cleared, because GetAllShapesProp appends; the full
                    // slide scan must come before the selection scan, which matches selected
                    // connectors against zoomsAll.
                    shapeIdsAll = new List<string>();
                    zoomsAll = new List<string>();
                    GetAllShapesProp();
                    GetSelectedShapesProp();
                }
            }

            switch (id)
            {
                case "InsertZoomLines":
                    InsertCommonTangentsTo2Forms();

                    toUpdate = true;
                    break;
                case "InsertZoomFill":
                    // Same path as the lines command, but with Fill, so one freeform is drawn in
                    // place of two lines.
                    InsertCommonTangentsTo2Forms(Tangent.Fill);

                    toUpdate = true;
                    break;
                case "CleanZoom":
                    // Removes both the links owned by selected shapes and those whose connector is
                    // selected, using the lists filled by the scan above or by the last selection
                    // event.
                    CleanSelectedZoom();

                    toUpdate = true;
                    break;

                case "UpdateZoom":
                    // No cache rebuild follows; UpdateZoom itself returns at once unless smart
                    // zoom is disabled.
                    UpdateZoom();
                    break;
            }

            // After any change, the slide and selection caches are rebuilt from the tags so the
            // next selection event compares against the current state.
            if (toUpdate)
            {
                shapeIdsAll = new List<string>();
                zoomsAll = new List<string>();

                // Same order as before the switch: full slide scan first, then the selection scan
                // that reads zoomsAll.
                GetAllShapesProp();
                GetSelectedShapesProp();
            }

            // Re-subscribes only while smart zoom is on; the selection handler calls the same
            // method on every event as well.
            if (!Settings.Read("disableSmartZoom", false))
            {
                SubscribeCommandBarsOnUpdateIfApplicable();
            }
        }

        /// <summary>
        /// Resets every selection cache and refills them from the active window's selection. When
        /// the selection lies inside a group, the child shapes are scanned rather than the group.
        /// With no shape selection the caches stay empty, and the window and selection objects are
        /// released either way.
        /// </summary>
        private void GetSelectedShapesProp()
        {
            dicShapeConf = new Dictionary<string, ShapeConf>();
            changedBasicZooms = new Dictionary<string, string>();
            changedZooms = new Dictionary<string, string>();
            zoomsSelectedBasic = new List<string>();
            zoomsSelectedLinks = new List<string>();

            var window = PowerPointHelpers.PptApp.ActiveWindow;
            var sel = window.Selection;
            ShapeRange shprng = null;
            if (sel.Type == PpSelectionType.ppSelectionShapes)
            {
                shprng = sel.HasChildShapeRange ? sel.ChildShapeRange : sel.ShapeRange;
                GetSelectedShapesProp(shprng);
            }

            if (shprng != null)
            {
                Marshal.ReleaseComObject(shprng);
            }

            if (sel != null)
            {
                Marshal.ReleaseComObject(sel);
            }

            if (window != null)
            {
                Marshal.ReleaseComObject(window);
            }
        }

        /// <summary>
        /// Runs on each selection change while smart zoom is enabled. An empty selection is checked
        /// for deleted shapes; a shape or text selection rebuilds the caches, rewrites the tags of
        /// copied zoom shapes and deletes copied lines whose partner line was not copied. The
        /// handler ends by re-subscribing and calling UndoFix.
        /// </summary>
        public void PptApp_WindowSelectionChange(Selection sel)
        {
            if (Settings.Read("disableSmartZoom", false))
            {
                return;
            }

            // The previous selection's lists are still intact here, because they are replaced only
            // after this block, so they name the shapes that were selected before the deletion.
            if (sel.Type == PpSelectionType.ppSelectionNone)
            {
                Slide curSlide = null;
                Shapes curShapes = null;
                Presentation activePpt = null;

                try
                {
                    // curSlide is null when the empty selection yields no slide, and then nothing
                    // is cleaned.
                    curSlide = GetCurrentSlide(sel);

                    if (curSlide != null)
                    {
                        var curSlideId = curSlide.SlideID.ToString();

                        curShapes = curSlide.Shapes;
                        // Example: the last scan saw 12 shapes on this slide and the slide now has
                        // 11, so a deletion is assumed.
                        var curCnt = curShapes.Count;

                        // Same slide with fewer shapes than before means something was deleted;
                        // the zoom shapes of the last selection are cleaned and all remaining
                        // zooms on the slide redrawn.
                        if (curSlideId == lastSlideId && curCnt < shapeIdsAll.Count)
                        {
                            if (zoomsSelectedBasic.Count > 0 || zoomsSelectedLinks.Count > 0)
                            {
                                // The previously selected owners are treated as the deleted ones:
                                // their connector shapes are deleted and links to them are removed
                                // from other shapes, then every remaining link on the slide is
                                // redrawn. With only connectors in the last selection, the owner
                                // list is empty and only the redraw runs.
                                CleanSelectedZoom(zoomsSelectedBasic);
                                UpdateAllZoom();
                                // The presentation is fetched only in this branch and released in
                                // the finally block below.
                                activePpt = PowerPointHelpers.PptApp.ActivePresentation;
                                activePpt.RemoveDocumentInformation(PpRemoveDocInfoType.ppRDISlideUpdateInformation);
                            }
                        }
                    }
                }
                finally
                {
                    if (activePpt != null)
                    {
                        Marshal.ReleaseComObject(activePpt);
                    }

                    if (curShapes != null)
                    {
                        Marshal.ReleaseComObject(curShapes);
                    }

                    if (curSlide != null)
                    {
                        Marshal.ReleaseComObject(curSlide);
                    }
                }
            }

            // Replaced for every event type, so a later command sees only the current selection.
            zoomsSelectedBasic = new List<string>();
            zoomsSelectedLinks = new List<string>();

            if (sel.Type == PpSelectionType.ppSelectionShapes || sel.Type == PpSelectionType.ppSelectionText)
            {
                ShapeRange shapesRange = null;
                Slide currentSlide = null;

                try
                {
                    shapesRange = sel.ShapeRange;

                    currentSlide = GetCurrentSlide(sel);
                    // Recorded before the scans so the next empty-selection event compares against
                    // this slide.
                    lastSlideId = currentSlide.SlideID.ToString();
                    shapeIdsAll = new List<string>();
                    zoomsAll = new List<string>();
                    // The full slide scan runs before the selection scan because
                    // GetSelectedShapesProp matches selected connectors against zoomsAll.
                    GetAllShapesProp();

                    dicShapeConf = new Dictionary<string, ShapeConf>();
                    changedBasicZooms = new Dictionary<string, string>();
                    changedZooms = new Dictionary<string, string>();
                    GetSelectedShapesProp(shapesRange);

                    // When copies are detected, unchanged selected shapes are mapped to themselves
                    // so every id in a link can be rewritten.
                    if (changedZooms.Count > 0)
                    {
                        foreach (var key in dicShapeConf.Keys)
                        {
                            // Example: with copies mapped 5→15, an original shape 6 that is also
                            // selected gets 6→6, while copy 15 is skipped because 15 is already a
                            // target value.
                            if (!changedZooms.ContainsKey(key) && !changedZooms.ContainsValue(key))
                            {
                                changedZooms.Add(key, key);
                            }
                        }
                    }

                    try
                    {
                        if (changedZooms.Count > 0)
                        {
                            // ZOOM
                            var lstExceptBasicId = new List<string>();
                            // Each value is the current Id of a selected shape that owns links;
                            // the selection is walked to find the shape with that Id.
                            foreach (var idBasicChange in changedBasicZooms.Values)
                            {
                                foreach (Shape shp in shapesRange)
                                {
                                    Tags tgs = null;
                                    if (shp.Id.ToString() == idBasicChange)
                                    {
                                        tgs = shp.Tags;

                                        var lnks = tgs["rendavo_zoom_shape"].Split(';');
                                        var lnkzm = "";
                                        // Each link in a copied shape's tag is rewritten to the
                                        // new ids; links with any id outside the copied set are
                                        // dropped so the copy does not point at the original's
                                        // lines.
                                        for (var i = 0; i < lnks.Length; i++)
                                        {
                                            var elmlnk = "";
                                            var ids = lnks[i].Split(',');
                                            var anyReplace = true;
                                            if (ids.Length > 1)
                                            {
                                                var lstIds = new List<string>();
                                                // Starts at 1 to skip the partner id, so lstIds
                                                // holds the connector ids: two for a lines link, one
                                                // for a fill, which is why only lines links reach
                                                // the pair check.
                                                for (var j = 1; j < ids.Length; j++)
                                                {
                                                    lstIds.Add(ids[j]);
                                                }

                                                // When only one of a link's two zoom shapes was
                                                // copied, the copied one is marked for deletion
                                                // below, since it cannot form a pair alone.
                                                if (lstIds.Count == 2)
                                                {
                                                    if (changedZooms.ContainsKey(lstIds[0])
                                                        && !changedZooms.ContainsKey(lstIds[1]))
                                                    {
                                                        lstExceptBasicId.Add(changedZooms[lstIds[0]]);
                                                    }

                                                    if (changedZooms.ContainsKey(lstIds[1])
                                                        && !changedZooms.ContainsKey(lstIds[0]))
                                                    {
                                                        lstExceptBasicId.Add(changedZooms[lstIds[1]]);
                                                    }
                                                }

                                                // Every id, partner included, must be in the map;
                                                // the first missing id abandons the whole link, so
                                                // the copy keeps no entry that points at the
                                                // original's shapes.
                                                for (var j = 0; j < ids.Length; j++)
                                                {
                                                    if (changedZooms.ContainsKey(ids[j]))
                                                    {
                                                        ids[j] = changedZooms[ids[j]];
                                                    }
                                                    else
                                                    {
                                                        anyReplace = false;
                                                        break;
                                                    }
                                                }

                                                if (anyReplace)
                                                {
                                                    for (var j = 0; j < ids.Length; j++)
                                                    {
                                                        elmlnk += ids[j];
                                                        if (j < ids.Length - 1)
                                                        {
                                                            elmlnk += ",";
                                                        }
                                                    }

                                                    // Each kept link gets a trailing ';', so a non-empty
                                                    // rewritten tag ends with a separator; the readers
                                                    // skip the empty last entry by their length checks.
                                                    lnkzm = lnkzm + elmlnk + ";";
                                                }
                                            }
                                        }

                                        // The old value was split into lnks before this delete, so
                                        // the rewrite does not depend on the tag still being
                                        // present.
                                        tgs.Delete("rendavo_zoom_shape");
                                        tgs.Add("rendavo_zoom_shape", lnkzm);

                                        if (tgs["rendavo_zoom_shape"].Length == 0 && tgs["rendavo_zoom_shape_id"].Length > 0)
                                        {
                                            tgs.Delete("rendavo_zoom_shape_id");
                                        }
                                    }

                                    if (tgs != null)
                                    {
                                        Marshal.ReleaseComObject(tgs);
                                    }

                                    Marshal.ReleaseComObject(shp);
                                }
                            }

                            var lstLink = new List<Shape>();

                            // Second pass over the selection: connector copies queued in
                            // lstExceptBasicId are collected for deletion, and every other
                            // selected zoom shape gets its own-id tag set to its current Id, so it
                            // is no longer seen as a copy.
                            foreach (Shape shp in shapesRange)
                            {
                                var tgs = shp.Tags;
                                var exitShp = false;
                                if (tgs["rendavo_zoom_shape_id"].Length > 0)
                                {
                                    if (lstExceptBasicId.Contains(shp.Id.ToString()))
                                    {
                                        // Left unreleased here because DeleteAndReleaseShape
                                        // releases it after the loop.
                                        lstLink.Add(shp);
                                        exitShp = true;
                                    }
                                    else if (tgs["rendavo_zoom_shape_id"] != shp.Id.ToString())
                                    {
                                        tgs.Delete("rendavo_zoom_shape_id");
                                        tgs.Add("rendavo_zoom_shape_id", shp.Id.ToString());
                                    }
                                }

                                if (tgs != null)
                                {
                                    Marshal.ReleaseComObject(tgs);
                                }

                                if (shp != null && !exitShp)
                                {
                                    Marshal.ReleaseComObject(shp);
                                }
                            }

                            // Shapes are deleted only after the loop over the range ends, so the
                            // range is not changed while it is being walked.
                            foreach (var shp in lstLink)
                            {
                                // Removed from dicShapeConf so the snapshot does not list a shape
                                // that is about to be deleted.
                                dicShapeConf.Remove(shp.Id.ToString());
                                DeleteAndReleaseShape(shp);
                            }
                        }
                    }
                    catch
                    {
                    }
                }
                catch (Exception ex)
                {
                    // Errors from the slide lookup or the scans are logged; errors in the copy
                    // handling are swallowed by the inner catch instead.
                    UiHelpers.LogError(ex);
                }
                finally
                {
                    if (currentSlide != null)
                    {
                        Marshal.ReleaseComObject(currentSlide);
                    }

                    if (shapesRange != null)
                    {
                        Marshal.ReleaseComObject(shapesRange);
                    }
                }
            }

            // Runs for every event while smart zoom is on, even when the selection held no shapes.
            SubscribeCommandBarsOnUpdateIfApplicable();

            // Inserting shapes inside the selection handler would otherwise make the user press
            // undo twice.
            PowerPointHelpers
                .UndoFix(); // needed to prevent that the insert of shapes makes it necessary to press command+z twice before a new selected shape will take effect
        }

        /// <summary>
        /// Returns the first slide of the selection's slide range, or null when reading the range
        /// or its first item throws. The SlideRange is released in every case; the returned slide
        /// belongs to the caller, who must release it.
        /// </summary>
        private Slide GetCurrentSlide(Selection sel)
        {
            SlideRange currentSlides = null;
            try
            {
                currentSlides = sel.SlideRange;
                return currentSlides[1];
            }
            catch
            {
                return null;
            }
            finally
            {
                if (currentSlides != null)
                {
                    Marshal.ReleaseComObject(currentSlides);
                }
            }
        }

        /// <summary>
        /// Appends the Id of every shape on the first selected slide to shapeIdsAll and every tag
        /// link, prefixed with its owner Id, to zoomsAll, skipping exact duplicates. A failure
        /// part-way is swallowed and leaves whatever was gathered up to that point.
        /// </summary>
        private void GetAllShapesProp()
        {
            DocumentWindow window = null;
            Selection sel = null;
            SlideRange currentSlides = null;
            Slide currentSlide = null;
            Shapes curShapes = null;

            try
            {
                window = PptApp.ActiveWindow;

                sel = window.Selection;
                currentSlides = sel.SlideRange;
                currentSlide = currentSlides[1];
                curShapes = currentSlide.Shapes;

                foreach (Shape sp in curShapes)
                {
                    shapeIdsAll.Add(sp.Id.ToString());
                    var tgs = sp.Tags;

                    if (tgs["rendavo_zoom_shape"].Length > 0)
                    {
                        var lnks = tgs["rendavo_zoom_shape"].Split(';');

                        for (var i = 0; i < lnks.Length; i++)
                        {
                            // Example: shape 5 with tag "6,7,8;9,10" yields "5,6,7,8" and
                            // "5,9,10". A trailing ';' in the tag yields an entry such as "5,"
                            // whose second part is empty.
                            var lnk = sp.Id + "," + lnks[i];

                            if (!zoomsAll.Contains(lnk))
                            {
                                zoomsAll.Add(lnk);
                            }
                        }
                    }

                    Marshal.ReleaseComObject(tgs);
                    Marshal.ReleaseComObject(sp);
                }
            }
            catch
            {
            }
            finally
            {
                ReleaseSlideObjects(curShapes, currentSlide, currentSlides, sel, window);
            }
        }

        /// <summary>
        /// Releases the chain of COM objects taken from the active window, innermost first; any
        /// argument may be null when the lookup failed early.
        /// </summary>
        private void ReleaseSlideObjects(Shapes curShapes, Slide currentSlide, SlideRange currentSlides,
            Selection sel, DocumentWindow window)
        {
            if (curShapes != null)
            {
                Marshal.ReleaseComObject(curShapes);
            }

            if (currentSlide != null)
            {
                Marshal.ReleaseComObject(currentSlide);
            }

            if (currentSlides != null)
            {
                Marshal.ReleaseComObject(currentSlides);
            }

            if (sel != null)
            {
                Marshal.ReleaseComObject(sel);
            }

            if (window != null)
            {
                Marshal.ReleaseComObject(window);
            }
        }

        /// <summary>
        /// Scans the first selected slide and reports false as soon as one shape's own-id tag
        /// differs from its Id, which marks a copy whose tags were not yet rewritten. A failure
        /// while reading the slide is swallowed and leaves the result true.
        /// </summary>
        private bool CanUpdateZoom()
        {
            var upd = true;

            DocumentWindow window = null;
            Selection sel = null;
            SlideRange currentSlides = null;
            Slide currentSlide = null;
            Shapes curShapes = null;

            try
            {
                window = PptApp.ActiveWindow;

                sel = window.Selection;
                currentSlides = sel.SlideRange;
                currentSlide = currentSlides[1];
                curShapes = currentSlide.Shapes;

                foreach (Shape sp in curShapes)
                {
                    shapeIdsAll.Add(sp.Id.ToString());
                    var tgs = sp.Tags;

                    if (tgs["rendavo_zoom_shape_id"].Length > 0)
                    {
                        if (tgs["rendavo_zoom_shape_id"] != sp.Id.ToString())
                        {
                            upd = false;
                            break;
                        }
                    }

                    Marshal.ReleaseComObject(tgs);
                    Marshal.ReleaseComObject(sp);
                }
            }
            catch
            {
            }
            finally
            {
                ReleaseSlideObjects(curShapes, currentSlide, currentSlides, sel, window);
            }

            return upd;
        }

        /// <summary>
        /// Reads each shape of the given range: shapes with an own-id tag fill dicShapeConf,
        /// changedBasicZooms, zoomsSelectedBasic and changedZooms, and selected lines or freeforms
        /// are matched against zoomsAll. The caller resets these collections before calling.
        /// </summary>
        private void GetSelectedShapesProp(ShapeRange shprng)
        {
            foreach (Shape shp in shprng)
            {
                var tgs = shp.Tags;
                if (tgs["rendavo_zoom_shape_id"].Length > 0)
                {
                    // Only shapes that carry an own-id tag are recorded; a stored id differing
                    // from the current Id shows a copy, and changedZooms maps the old id to the
                    // new one.
                    dicShapeConf.Add(shp.Id.ToString(),
                        new ShapeConf(shp.Left, shp.Top, shp.Width, shp.Height, shp.Rotation));

                    var bass = tgs["rendavo_zoom_shape_id"];
                    if (tgs["rendavo_zoom_shape"].Length > 0)
                    {
                        // Example: own-id "5" on shape 15 gives 5→15, and shape 6 whose own-id is
                        // "6" gives 6→6. A second copy of 5, say 25, finds key 5 taken and falls
                        // to the else branch, so it is mapped to itself, 25→25.
                        if (bass != shp.Id.ToString() && !changedBasicZooms.ContainsKey(bass))
                        {
                            changedBasicZooms.Add(bass, shp.Id.ToString());
                        }
                        else if (!changedBasicZooms.ContainsKey(shp.Id.ToString()))
                        {
                            changedBasicZooms.Add(shp.Id.ToString(), shp.Id.ToString());
                        }

                        var lnks = tgs["rendavo_zoom_shape"].Split(';');
                        for (var i = 0; i < lnks.Length; i++)
                        {
                            // Empty entries left by a trailing ';' are skipped here.
                            if (lnks[i].Length > 0)
                            {
                                var lnk = shp.Id + "," + lnks[i];

                                if (!zoomsSelectedBasic.Contains(lnk))
                                {
                                    zoomsSelectedBasic.Add(lnk);
                                }
                            }
                        }
                    }

                    // Recorded whether or not the shape owns links, so copied connector lines are
                    // mapped too; their ids are what the link rewriting looks up.
                    if (bass != shp.Id.ToString() && !changedZooms.ContainsKey(bass))
                    {
                        changedZooms.Add(bass, shp.Id.ToString());
                    }
                }

                // For a selected line or freeform, every link that names it as a zoom line or fill
                // is collected, so cleaning can remove it from its owners.
                if (shp.Type == MsoShapeType.msoFreeform || shp.Type == MsoShapeType.msoLine)
                {
                    // zoomsAll holds the entry of each owner, so one selected line usually
                    // collects two entries, for example "5,6,7,8" and "6,5,7,8".
                    foreach (var lnk in zoomsAll)
                    {
                        var ids = lnk.Split(',');
                        if (ids.Length > 1)
                        {
                            // Entries here are prefixed with the owner id, so 4 parts mean lines
                            // (owner, partner, line1, line2) and 3 mean a fill (owner, partner,
                            // form).
                            var id1 = ids.Length == 4 ? ids[2] : "";
                            var id2 = ids.Length == 4 ? ids[3] : "";
                            var idform = ids.Length == 3 ? ids[2] : "";

                            if (id1 == shp.Id.ToString() || id2 == shp.Id.ToString() || idform == shp.Id.ToString())
                            {
                                if (!zoomsSelectedLinks.Contains(lnk))
                                {
                                    zoomsSelectedLinks.Add(lnk);
                                }
                            }
                        }
                    }
                }

                Marshal.ReleaseComObject(tgs);
                Marshal.ReleaseComObject(shp);
            }
        }

        /// <summary>
        /// Redraws every zoom link on the current slide on request, the path used by the UpdateZoom
        /// command.
        /// </summary>
        private void UpdateZoom()
        {
            // Manual update only applies when smart zoom is off; with it on, the selection handler
            // keeps zooms current.
            if (!Settings.Read("disableSmartZoom", false))
            {
                return;
            }

            // A redraw is skipped if any shape's stored id differs from its Id, because such
            // copied tags would redraw links against the wrong shapes.
            if (CanUpdateZoom())
            {
                UpdateAllZoom();
            }
        }

        /// <summary>
        /// Drawing command: takes the two selected shapes, inside a group when the selection is
        /// there, deletes the connectors of any existing link between exactly these two, and draws
        /// a new one of the requested kind. zoomsSelectedBasic must already describe this
        /// selection, which Execute or the selection handler ensures.
        /// </summary>
        private void InsertCommonTangentsTo2Forms(Tangent tangent = Tangent.Lines)
        {
            // Exactly two shapes must be selected; otherwise nothing is drawn.
            if (!PowerPointHelpers.HasShapeSelection(2, 2, true))
            {
                return;
            }
            
            var window = PowerPointHelpers.PptApp.ActiveWindow;
            var sel = window.Selection;
            var shprng = sel.HasChildShapeRange ? sel.ChildShapeRange : sel.ShapeRange;

            
            UnlockShapeHelpers.Unlock(shprng, () =>
            {
                // Range items are 1-based, so these are the first and second selected shapes;
                // their order is kept unless the ellipse-and-rectangle case swaps them later.
                var shp1 = shprng[1];
                var shp2 = shprng[2];

                // Stored entries are "ownId,partnerId,...", so only an existing link between
                // exactly these two shapes (either order) has its old lines or fill deleted before
                // the new one is drawn.
                foreach (var zm in zoomsSelectedBasic)
                {
                    var elms = zm.Split(',');
                    if (elms.Length > 1)
                    {
                        var id1 = elms[0];
                        var id2 = elms[1];

                        if ((id1 != shp1.Id.ToString() || id2 != shp2.Id.ToString()) &&
                            (id1 != shp2.Id.ToString() || id2 != shp1.Id.ToString()))
                        {
                            continue;
                        }

                        // Passes the first connector id and, for a lines link, the second one; for
                        // a fill entry "owner,partner,form" the second id is empty and matches no
                        // shape.
                        DeleteZooms(shp1, elms[2], elms.Length > 3 ? elms[3] : "");
                    }
                }

                // The old connectors are already deleted, so null lines and form make the drawing
                // step create new shapes and new tag entries.
                InsertCommonTangentsTo2Forms(shp1, shp2, null, null, null, tangent);
            });
            
            Marshal.ReleaseComObject(shprng);
            Marshal.ReleaseComObject(sel);
            Marshal.ReleaseComObject(window);

            PowerPointHelpers
                .UndoFix(); // needed to prevent that the insert of shapes makes it necessary to press command+z twice before a new selected shape will take effect
        }

        /// <summary>
        /// Redraws every link stored on shp1: each entry's partner and connector shapes are looked
        /// up by Id on shp1's slide, connectors that still exist are moved in place, and missing
        /// ones are created anew. Links whose partner is gone are removed from the tag afterwards.
        /// </summary>
        private void UpdateCommonTangentsTo2Forms(Shape shp1)
        {
            if (shp1 != null)
            {
                var tgs = shp1.Tags;

                if (tgs["rendavo_zoom_shape"].Length > 0)
                {
                    Slide sld = shp1.Parent;
                    var shps = sld.Shapes;


                    var lnks = tgs["rendavo_zoom_shape"].Split(';');
                    var lstBrokenZom = new List<int>();
                    for (var i = 0; i < lnks.Length; i++)
                    {
                        Shape shp2 = null;
                        Shape l1 = null;
                        Shape l2 = null;
                        Shape form = null;

                        var ids = lnks[i].Split(',');
                        if (ids.Length > 1)
                        {
                            // Tag entries carry no owner prefix, so ids[0] is the partner; three
                            // parts mean a lines link and two a fill link.
                            var id2 = ids[0];
                            var id3 = ids.Length == 3 ? ids[1] : "";
                            var id4 = ids.Length == 3 ? ids[2] : "";
                            var idform = ids.Length == 2 ? ids[1] : "";

                            // Shapes that match none of the ids are released at once; matched ones
                            // are released after the redraw below.
                            foreach (Shape sp in shps)
                            {
                                if (id2 == sp.Id.ToString())
                                {
                                    shp2 = sp;
                                }
                                else if (id3 == sp.Id.ToString())
                                {
                                    l1 = sp;
                                }
                                else if (id4 == sp.Id.ToString())
                                {
                                    l2 = sp;
                                }
                                else if (idform == sp.Id.ToString())
                                {
                                    form = sp;
                                }
                                else
                                {
                                    Marshal.ReleaseComObject(sp);
                                }
                            }

                            if (shp2 != null)
                            {
                                // The kind comes from the entry length, so a redraw keeps a link
                                // as lines or as fill.
                                var tangent = ids.Length == 3 ? Tangent.Lines : Tangent.Fill;

                                InsertCommonTangentsTo2Forms(shp1, shp2, l1, l2, form, tangent);
                            }
                            else
                            {
                                // Links whose partner no longer exists on the slide are removed
                                // from the tag below, and the own-id tag is cleared if nothing
                                // remains.
                                lstBrokenZom.Add(i);
                            }

                            if (shp2 != null)
                            {
                                Marshal.ReleaseComObject(shp2);
                            }

                            if (l1 != null)
                            {
                                Marshal.ReleaseComObject(l1);
                            }

                            if (l2 != null)
                            {
                                Marshal.ReleaseComObject(l2);
                            }

                            if (form != null)
                            {
                                Marshal.ReleaseComObject(form);
                            }
                        }
                    }


                    Marshal.ReleaseComObject(shps);
                    Marshal.ReleaseComObject(sld);


                    var keptLinks = "";
                    if (lstBrokenZom.Count > 0)
                    {
                        // Example: tag "6,7,8;9,10" with partner 9 missing keeps "6,7,8;", because
                        // the separator is added before it is known that the next entry is
                        // dropped.
                        for (var i = 0; i < lnks.Length; i++)
                        {
                            if (lstBrokenZom.Contains(i))
                            {
                                continue;
                            }

                            keptLinks += lnks[i];
                            if (i < lnks.Length - 1)
                            {
                                keptLinks += ";";
                            }
                        }

                        tgs.Delete("rendavo_zoom_shape");
                        tgs.Add("rendavo_zoom_shape", keptLinks);
                        if (tgs["rendavo_zoom_shape"].Length == 0 && tgs["rendavo_zoom_shape_id"].Length > 0)
                        {
                            tgs.Delete("rendavo_zoom_shape_id");
                        }
                    }

                    Marshal.ReleaseComObject(tgs);
                }
            }
        }

        /// <summary>
        /// Deletes up to two shapes on shp1's slide by Id string; an empty or unknown id matches
        /// nothing. form receives the shape matching zoom1Id and line1 the one matching zoom2Id,
        /// whatever kind of shape each is.
        /// </summary>
        private void DeleteZooms(Shape shp1, string zoom1Id, string zoom2Id)
        {
            Shape form = null;
            Shape line1 = null;

            Slide sld = shp1.Parent;
            var shps = sld.Shapes;

            foreach (Shape sp in shps)
            {
                if (zoom1Id == sp.Id.ToString())
                {
                    form = sp;
                }

                if (zoom2Id == sp.Id.ToString())
                {
                    line1 = sp;
                }
            }

            if (form != null)
            {
                DeleteAndReleaseShape(form);
            }

            form = null;

            if (line1 != null)
            {
                DeleteAndReleaseShape(line1);
            }

            line1 = null;


            Marshal.ReleaseComObject(shps);
            Marshal.ReleaseComObject(sld);
        }

        /// <summary>
        /// Computes two tangent segments between shp1 and shp2, then either moves the given
        /// connector shapes or creates new ones, and records the link on both shapes' tags. Null
        /// for line1 and line2, or for form, requests new shapes; passing existing ones keeps their
        /// Ids, so the tag entries are rewritten with the same values.
        /// </summary>
        private void InsertCommonTangentsTo2Forms(Shape shp1, Shape shp2, Shape line1, Shape line2, Shape form,
            Tangent tangent)
        {
            // AutoShapeType decides which geometry model is used; the geometry itself comes from
            // Left, Top, Width, Height and Rotation.
            var t1 = shp1.AutoShapeType;
            var t2 = shp2.AutoShapeType;

            ShapeTypeTangent shpTypes;
            if (t1 == MsoAutoShapeType.msoShapeOval && t2 == MsoAutoShapeType.msoShapeOval)
            {
                shpTypes = ShapeTypeTangent.Ellipses;
            }
            else if (t1 == MsoAutoShapeType.msoShapeRectangle && t2 == MsoAutoShapeType.msoShapeRectangle)
            {
                shpTypes = ShapeTypeTangent.Rectangles;
            }
            else if ((t1 == MsoAutoShapeType.msoShapeRectangle || t1 == MsoAutoShapeType.msoShapeOval) &&
                     (t2 == MsoAutoShapeType.msoShapeRectangle || t2 == MsoAutoShapeType.msoShapeOval))
            {
                shpTypes = ShapeTypeTangent.EllipseAndRectangle;
            }
            else
            {
                shpTypes = ShapeTypeTangent.No;
            }

            if (shpTypes == ShapeTypeTangent.No)
            {
                UiHelpers.ShowInformation(resources.GetString("HasShapeSelection_InvalidSelection"),
                    FormLocation.NearCursor, false);
                return;
            }


            // Ellipse-and-rectangle is always handled with shp1 as the rectangle and shp2 as the
            // ellipse, so swap the shapes when the ellipse came first.
            if (t1 == MsoAutoShapeType.msoShapeOval && t2 == MsoAutoShapeType.msoShapeRectangle)
            {
                var sh = shp1;
                shp1 = shp2;
                shp2 = sh;
            }


            // Parent is cast to Slide; new connectors are added to this slide's shapes.
            Slide slide = shp1.Parent;
            var shps = slide.Shapes;


            #region calc tangent line

            var line2d1 = new Line2D(0, 0, 0, 0);
            var line2d2 = new Line2D(0, 0, 0, 0);

            // Ellipse tangents are solved in the frame of the first ellipse: the second centre is
            // moved relative to the first and rotated by -ca, and the angle passed is the relative
            // rotation.
            if (shpTypes == ShapeTypeTangent.Ellipses)
            {
                // Semi-axes are half the width and height and the centre is Left plus the half
                // width, with rotation turned from degrees into radians. Example: Width 80 at Left
                // 100 gives ac = 40 and cx = 140.
                var ac = shp1.Width / 2;
                var bc = shp1.Height / 2;
                var cx = shp1.Left + ac;
                var cy = shp1.Top + bc;
                var ca = shp1.Rotation * Math.PI / 180;

                var af = shp2.Width / 2;
                var bf = shp2.Height / 2;
                var fx = shp2.Left + af;
                var fy = shp2.Top + bf;
                var fa = shp2.Rotation * Math.PI / 180;

                List<Line2D> lines = new List<Line2D>();
                // With the first ellipse rotated, the work happens in that ellipse's own frame;
                // without rotation the plain centre differences are already in that frame.
                if (ca != 0)
                {
                    MathHelpers.RotatePoint(cx, cy, -ca);
                    // rf is the second centre relative to the first, expressed in the first
                    // ellipse's unrotated frame; Calculate2Ellipse still receives ca so it can
                    // turn the touch points back.
                    var rf = MathHelpers.RotatePoint(fx - cx, fy - cy, -ca);

                    // A relative angle below 2 degrees is replaced by 2 degrees with the same
                    // sign, because the solver is not used with an exactly zero rotation; the
                    // degenerate case gives no stable roots.
                    if (Math.Abs(fa - ca) >= 2 * Math.PI / 180)
                    {
                        lines = Calculate2Ellipse(ac, bc, cx, cy, ca, af, bf, rf[0], rf[1], fa - ca, shps, tangent);
                    }
                    else
                    {
                        // Example: a relative rotation of -0.5 degrees is passed as -pi/90, which
                        // is -2 degrees.
                        lines = Calculate2Ellipse(ac, bc, cx, cy, ca, af, bf, rf[0], rf[1],
                            (fa - ca < 0 ? -1 : 1) * Math.PI / 90, shps, tangent);
                    }
                }
                else
                {
                    if (Math.Abs(fa) >= 2 * Math.PI / 180)
                    {
                        // Without rotation of the first ellipse, the centre offset is passed as
                        // is.
                        lines = Calculate2Ellipse(ac, bc, cx, cy, ca, af, bf, (fx - cx), (fy - cy), fa, shps, tangent);
                    }
                    else
                    {
                        // Here the substitute is always +2 degrees, since the sign of fa is not
                        // looked at in this branch.
                        lines = Calculate2Ellipse(ac, bc, cx, cy, ca, af, bf, (fx - cx), (fy - cy), 2 * Math.PI / 180,
                            shps, tangent);
                    }
                }

                line2d1 = lines[0];
                line2d2 = lines[1];
            }
            else if (shpTypes == ShapeTypeTangent.Rectangles)
            {
                // Corners are in slide coordinates with rotation applied; GetSiteLinks chooses one
                // corner pair for each connecting line.
                var corners1 = GetShapeCorners(shp1);
                var corners2 = GetShapeCorners(shp2);
                var sites = GetSiteLinks(corners1, corners2);

                // -1 in C11 means no corner pair qualified; both lines then stay all zero.
                if (sites.C11 == -1)
                {
                    line2d1 = new Line2D(0, 0, 0, 0);
                    line2d2 = new Line2D(0, 0, 0, 0);
                }
                else
                {
                    var lines = new List<Line2D>();

                    // Each line runs from a corner of the first rectangle to its matched corner on
                    // the second.
                    lines.Add(new Line2D(corners1[sites.C11].X, corners1[sites.C11].Y, corners2[sites.C21].X,
                        corners2[sites.C21].Y));
                    lines.Add(new Line2D(corners1[sites.C12].X, corners1[sites.C12].Y, corners2[sites.C22].X,
                        corners2[sites.C22].Y));

                    line2d1 = lines[0];
                    line2d2 = lines[1];
                }
            }
            else if (shpTypes == ShapeTypeTangent.EllipseAndRectangle)
            {
                var corners1 = GetShapeCorners(shp1);
                var corners2 = GetShapeCorners(shp2);

                var sitesRect = GetSiteLinks(corners1, corners2);
                // Without a usable corner pair the lines stay all zero and the ellipse is not
                // examined.
                if (sitesRect.C11 == -1)
                {
                    line2d1 = new Line2D(0, 0, 0, 0);
                    line2d2 = new Line2D(0, 0, 0, 0);
                }
                else
                {
                    // ag, bg and the centre describe the ellipse shp2; the rectangle's corners act
                    // as the points the tangents start from.
                    var ag = shp2.Width / 2;
                    var bg = shp2.Height / 2;
                    var cxg = shp2.Left + ag;
                    var cyg = shp2.Top + bg;
                    var cag = shp2.Rotation * Math.PI / 180;

                    // The rectangle corner is treated as an ellipse of radius 1e-14 so the
                    // ellipse-to-ellipse solver gives tangents from that point.
                    const double pointRadius = 1e-14;
                    // A zero ellipse rotation is replaced by 1 degree for the same reason as the 2
                    // degree rule for two ellipses.
                    var fag = cag == 0 ? Math.PI / 180 : cag;

                    var x0 = corners1[sitesRect.C11].X;
                    var y0 = corners1[sitesRect.C11].Y;

                    List<Line2D> lines = new List<Line2D>();
                    List<Line2D> l2d = new List<Line2D>();

                    // Ca is 0 because a point has no orientation; the ellipse centre is passed
                    // relative to the corner, and GetTangentLinePointEllipse adds the corner back.
                    l2d = CalculateRectangleEllipse(pointRadius, pointRadius, x0, y0, 0, ag, bg, cxg - x0, cyg - y0,
                        fag, shps, tangent);

                    // A tangent is kept only if it does not cut through the rectangle and does not
                    // end inside it; if both from this corner fail, one retry uses another corner
                    // chosen by GetSiteLinks with this corner excluded.
                    if (l2d.Count == 2)
                    {
                        if (!LineIntersectsRect(l2d[0], corners1))
                        {
                            lines.Add(l2d[0]);
                        }

                        if (!LineIntersectsRect(l2d[1], corners1))
                        {
                            lines.Add(l2d[1]);
                        }

                        if (lines.Count == 0)
                        {
                            var sitesRetry = GetSiteLinks(corners1, corners2, false, sitesRect.C11);

                            if (sitesRetry.C11 != -1)
                            {
                                sitesRect = sitesRetry;
                                x0 = corners1[sitesRect.C11].X;
                                y0 = corners1[sitesRect.C11].Y;

                                l2d = CalculateRectangleEllipse(pointRadius, pointRadius, x0, y0, 0, ag, bg,
                                    cxg - x0, cyg - y0, fag, shps, tangent);

                                if (!LineIntersectsRect(l2d[0], corners1))
                                {
                                    lines.Add(l2d[0]);
                                }

                                if (!LineIntersectsRect(l2d[1], corners1))
                                {
                                    lines.Add(l2d[1]);
                                }
                            }
                        }
                    }

                    // The second corner repeats the test; ct records how many lines the first
                    // corner gave, so a retry happens only when this corner adds none.
                    x0 = corners1[sitesRect.C12].X;
                    y0 = corners1[sitesRect.C12].Y;

                    l2d = CalculateRectangleEllipse(pointRadius, pointRadius, x0, y0, 0, ag, bg, cxg - x0, cyg - y0,
                        fag, shps, tangent);
                    if (l2d.Count == 2)
                    {
                        var ct = lines.Count;
                        if (!LineIntersectsRect(l2d[0], corners1))
                        {
                            lines.Add(l2d[0]);
                        }

                        if (!LineIntersectsRect(l2d[1], corners1))
                        {
                            lines.Add(l2d[1]);
                        }

                        if (lines.Count == ct)
                        {
                            // This retry replaces sitesRect as a whole, and its C12 is the corner
                            // used for the new attempt.
                            sitesRect = GetSiteLinks(corners1, corners2, false, sitesRect.C12);

                            if (sitesRect.C12 != -1)
                            {
                                x0 = corners1[sitesRect.C12].X;
                                y0 = corners1[sitesRect.C12].Y;

                                l2d = CalculateRectangleEllipse(pointRadius, pointRadius, x0, y0, 0, ag, bg,
                                    cxg - x0, cyg - y0, fag, shps, tangent);

                                if (!LineIntersectsRect(l2d[0], corners1))
                                {
                                    lines.Add(l2d[0]);
                                }

                                if (!LineIntersectsRect(l2d[1], corners1))
                                {
                                    lines.Add(l2d[1]);
                                }
                            }
                        }
                    }

                    // With two lines from each corner, a line from the first pair is matched
                    // against the second pair; if exactly one pair crosses or ends inside the
                    // rectangle, the other two lines are used, unless the largest-perimeter pair
                    // is more than 1.5 times longer.
                    if (lines.Count == 4)
                    {
                        var ll = -1;
                        var rr = -1;
                        var nLines = 0;
                        for (var j = 0; j < 2; j++)
                        {
                            for (var k = 2; k < 4; k++)
                            {
                                if (MathHelpers.LineIntersectsLine(lines[j].X1, lines[j].Y1, lines[j].X2, lines[j].Y2,
                                        lines[k].X1, lines[k].Y1, lines[k].X2, lines[k].Y2) ||
                                    (MathHelpers.IsPointInsideRectangle(new PointF(lines[j].X2, lines[j].Y2),
                                         corners1) &&
                                     MathHelpers.IsPointInsideRectangle(new PointF(lines[k].X2, lines[k].Y2),
                                         corners1)))
                                {
                                    ll = j;
                                    rr = k;

                                    nLines++;
                                }
                            }
                        }

                        // mp is the widest pair among all four lines by GetPerimeter, used both as
                        // fallback and as the comparison value below.
                        var mp = GetMaxPerLines(lines);

                        if (ll != -1 && nLines == 1)
                        {
                            line2d1 = lines[ll == 0 ? 1 : 0];
                            line2d2 = lines[rr == 2 ? 3 : 2];

                            var per = GetPerimeter(line2d1, line2d2);
                            // Example: a widest-pair outline of 300 against 180 for the chosen
                            // pair gives a ratio of about 1.67, above 1.5, so the widest pair
                            // replaces the choice.
                            var ratio = GetPerimeter(mp[0], mp[1]) / per;

                            if (ratio > 1.5)
                            {
                                line2d1 = mp[0];
                                line2d2 = mp[1];
                            }
                        }
                        else
                        {
                            line2d1 = mp[0];
                            line2d2 = mp[1];
                        }
                    }
                    else
                    {
                        // With any count other than four candidates, the widest pair is used
                        // directly.
                        var mp = GetMaxPerLines(lines);
                        line2d1 = mp[0];
                        line2d2 = mp[1];
                    }
                }
            }

            #endregion

            #region draw tangent

            // The same two segments serve both kinds: Lines draws them as separate shapes, Fill
            // joins them into one closed outline.
            if (tangent == Tangent.Lines)
            {
                if (line1 == null)
                {
                    // AddLine takes begin and end points, so a new line keeps the exact direction
                    // of line2d1.
                    line1 = shps.AddLine(line2d1.X1, line2d1.Y1, line2d1.X2, line2d1.Y2);
                    FormatZoom(line1, "ZoomLines");

                    var tgsl1 = line1.Tags;
                    // The new line gets its own Id as own-id tag, so a copy of it can later be
                    // recognised by a mismatch and mapped in changedZooms.
                    tgsl1.Delete("rendavo_zoom_shape_id");
                    tgsl1.Add("rendavo_zoom_shape_id", line1.Id.ToString());

                    Marshal.ReleaseComObject(tgsl1);
                }
                else
                {
                    // An existing line is reset by its bounding box; flips are cleared and then a
                    // horizontal flip is applied when the line runs from lower-left to
                    // upper-right, because Left, Top, Width and Height alone always give a
                    // top-left to bottom-right diagonal.
                    line1.Left = Math.Min(line2d1.X1, line2d1.X2);
                    // Example: line2d1 from (100, 200) to (150, 120) gives Left 100, Top 120,
                    // Width 50 and Height 80; X rises while Y falls, so one horizontal flip turns
                    // the top-left to bottom-right diagonal into the wanted bottom-left to
                    // top-right one.
                    line1.Top = Math.Min(line2d1.Y1, line2d1.Y2);
                    line1.Width = Math.Abs(line2d1.X2 - line2d1.X1);
                    line1.Height = Math.Abs(line2d1.Y2 - line2d1.Y1);

                    if (line1.HorizontalFlip == MsoTriState.msoTrue)
                    {
                        line1.Flip(MsoFlipCmd.msoFlipHorizontal);
                    }

                    if (line1.VerticalFlip == MsoTriState.msoTrue)
                    {
                        line1.Flip(MsoFlipCmd.msoFlipVertical);
                    }

                    if ((line2d1.X1 < line2d1.X2 && line2d1.Y1 > line2d1.Y2)
                        || (line2d1.X1 > line2d1.X2 && line2d1.Y1 < line2d1.Y2))
                    {
                        line1.Flip(MsoFlipCmd.msoFlipHorizontal);
                    }
                }

                if (line2 == null)
                {
                    line2 = shps.AddLine(line2d2.X1, line2d2.Y1, line2d2.X2, line2d2.Y2);
                    FormatZoom(line2, "ZoomLines");

                    var tgsl2 = line2.Tags;
                    tgsl2.Delete("rendavo_zoom_shape_id");
                    tgsl2.Add("rendavo_zoom_shape_id", line2.Id.ToString());

                    Marshal.ReleaseComObject(tgsl2);
                }
                else
                {
                    // Same bounding-box reset and flip rule as for line1.
                    line2.Left = Math.Min(line2d2.X1, line2d2.X2);
                    line2.Top = Math.Min(line2d2.Y1, line2d2.Y2);
                    line2.Width = Math.Abs(line2d2.X2 - line2d2.X1);
                    line2.Height = Math.Abs(line2d2.Y2 - line2d2.Y1);

                    if (line2.HorizontalFlip == MsoTriState.msoTrue)
                    {
                        line2.Flip(MsoFlipCmd.msoFlipHorizontal);
                    }

                    if (line2.VerticalFlip == MsoTriState.msoTrue)
                    {
                        line2.Flip(MsoFlipCmd.msoFlipVertical);
                    }

                    if ((line2d2.X1 < line2d2.X2 && line2d2.Y1 > line2d2.Y2)
                        || (line2d2.X1 > line2d2.X2 && line2d2.Y1 < line2d2.Y2))
                    {
                        line2.Flip(MsoFlipCmd.msoFlipHorizontal);
                    }
                }
            }
            else
            {
                if (form == null)
                {
                    // CreateTangentForm sets a provisional look; the preset or the fallback below
                    // sets the final one.
                    form = CreateTangentForm(line2d1, line2d2, shps);

                    var tgsF = form.Tags;
                    tgsF.Delete("rendavo_zoom_shape_id");
                    tgsF.Add("rendavo_zoom_shape_id", form.Id.ToString());

                    Marshal.ReleaseComObject(tgsF);

                    if (!FormatZoom(form, "ZoomFill"))
                    {
                        // defaults
                        var lnFormF = form.Line;
                        lnFormF.DashStyle = MsoLineDashStyle.msoLineDash;
                        lnFormF.Weight = 0.75f;
                        lnFormF.Visible = MsoTriState.msoFalse;

                        var flFormF = form.Fill;
                        var clrFormF = flFormF.ForeColor;
                        clrFormF.ObjectThemeColor = MsoThemeColorIndex.msoThemeColorAccent2;
                        flFormF.Transparency = .5f;

                        Marshal.ReleaseComObject(clrFormF);
                        Marshal.ReleaseComObject(flFormF);
                        Marshal.ReleaseComObject(lnFormF);
                    }
                }
                else
                {
                    // An existing freeform is moved node by node, so its Id, formatting and tags
                    // are kept.
                    var nodesF = form.Nodes;

                    // Nodes 1 to 5 follow the CreateTangentForm order, with node 5 closing back on
                    // node 1; the crossing test picks the l2 direction that stops the outline from
                    // crossing itself.
                    nodesF.SetPosition(1, line2d1.X1, line2d1.Y1);
                    nodesF.SetPosition(2, line2d1.X2, line2d1.Y2);

                    if (MathHelpers.LineIntersectsLine(line2d1.X2, line2d1.Y2, line2d2.X2, line2d2.Y2, line2d1.X1,
                            line2d1.Y1, line2d2.X1, line2d2.Y1))
                    {
                        nodesF.SetPosition(3, line2d2.X1, line2d2.Y1);
                        nodesF.SetPosition(4, line2d2.X2, line2d2.Y2);
                    }
                    else
                    {
                        nodesF.SetPosition(3, line2d2.X2, line2d2.Y2);
                        nodesF.SetPosition(4, line2d2.X1, line2d2.Y1);
                    }

                    nodesF.SetPosition(5, line2d1.X1, line2d1.Y1);

                    Marshal.ReleaseComObject(nodesF);
                }
            }

            #endregion

            // Both linked shapes go in front so the zoom lines or fill lie behind them.
            shp1.ZOrder(MsoZOrderCmd.msoBringToFront);
            shp2.ZOrder(MsoZOrderCmd.msoBringToFront);

            #region tags

            //shp1
            var tgs = shp1.Tags;

            if (tgs["rendavo_zoom_shape"].Length > 0)
            {
                var fl = false;
                // Each entry begins with the partner's Id, which is what the loop compares against
                // shp2.
                var ids = tgs["rendavo_zoom_shape"].Split(';');

                for (var i = 0; i < ids.Length; i++)
                {
                    var elms = ids[i].Split(',');

                    if (elms.Length > 1)
                    {
                        // An existing link to the same partner is replaced in place, so redrawing
                        // does not append a duplicate entry.
                        if (elms[0] == shp2.Id.ToString())
                        {
                            // The entry's old text is replaced with the new ids; for example
                            // "6,7,8" becomes "6,17,18" when the lines were recreated as shapes 17
                            // and 18.
                            var nVl = line1 != null && line2 != null
                                ? tgs["rendavo_zoom_shape"].Replace(ids[i],
                                    shp2.Id + "," + line1.Id + "," + line2.Id)
                                : tgs["rendavo_zoom_shape"].Replace(ids[i], shp2.Id + "," + form.Id);

                            tgs.Delete("rendavo_zoom_shape");
                            tgs.Add("rendavo_zoom_shape", nVl);

                            fl = true;
                        }
                    }
                }

                if (!fl)
                {
                    var nVl = line1 != null && line2 != null
                        ? tgs["rendavo_zoom_shape"] + ";" + shp2.Id + "," + line1.Id + "," + line2.Id
                        : tgs["rendavo_zoom_shape"] + ";" + shp2.Id + "," + form.Id;

                    tgs.Delete("rendavo_zoom_shape");
                    tgs.Add("rendavo_zoom_shape", nVl);
                }
            }
            else
            {
                // When the tag is empty, the own-id tag is written here as well; shapes that
                // already have links keep their stored id.
                if (line1 != null && line2 != null)
                {
                    // Lines take precedence when both line shapes are set; with neither lines nor
                    // form nothing is written here, while the own-id below is still set.
                    tgs.Add("rendavo_zoom_shape", shp2.Id + "," + line1.Id + "," + line2.Id);
                }
                else if (form != null)
                {
                    tgs.Add("rendavo_zoom_shape", shp2.Id + "," + form.Id);
                }

                tgs.Delete("rendavo_zoom_shape_id");
                tgs.Add("rendavo_zoom_shape_id", shp1.Id.ToString());
            }

            Marshal.ReleaseComObject(tgs);

            //shp2
            tgs = shp2.Tags;
            // The partner gets the mirrored entry, so each link is recorded on both shapes and
            // either one can trigger a redraw.
            if (tgs["rendavo_zoom_shape"].Length > 0)
            {
                // Same replace-or-append rule as for shp1, with shp1's Id as the partner.
                var fl = false;
                var ids = tgs["rendavo_zoom_shape"].Split(';');

                for (var i = 0; i < ids.Length; i++)
                {
                    var elms = ids[i].Split(',');

                    if (elms.Length > 1)
                    {
                        // Compared with shp1's Id, since on this side the entries name shp1 as
                        // partner.
                        if (elms[0] == shp1.Id.ToString())
                        {
                            var nVl = line1 != null && line2 != null
                                ? tgs["rendavo_zoom_shape"].Replace(ids[i],
                                    shp1.Id + "," + line1.Id + "," + line2.Id)
                                : tgs["rendavo_zoom_shape"].Replace(ids[i], shp1.Id + "," + form.Id);

                            tgs.Delete("rendavo_zoom_shape");
                            tgs.Add("rendavo_zoom_shape", nVl);

                            fl = true;
                        }
                    }
                }

                if (!fl)
                {
                    var nVl = line1 != null && line2 != null
                        ? tgs["rendavo_zoom_shape"] + ";" + shp1.Id + "," + line1.Id + "," + line2.Id
                        : tgs["rendavo_zoom_shape"] + ";" + shp1.Id + "," + form.Id;

                    tgs.Delete("rendavo_zoom_shape");
                    tgs.Add("rendavo_zoom_shape", nVl);
                }
            }
            else
            {
                if (line1 != null && line2 != null)
                {
                    tgs.Add("rendavo_zoom_shape", shp1.Id + "," + line1.Id + "," + line2.Id);
                }
                else if (form != null)
                {
                    tgs.Add("rendavo_zoom_shape", shp1.Id + "," + form.Id);
                }

                tgs.Delete("rendavo_zoom_shape_id");
                tgs.Add("rendavo_zoom_shape_id", shp2.Id.ToString());
            }

            if (line1 != null)
            {
                Marshal.ReleaseComObject(line1);
            }

            if (line2 != null)
            {
                Marshal.ReleaseComObject(line2);
            }

            if (form != null)
            {
                Marshal.ReleaseComObject(form);
            }

            Marshal.ReleaseComObject(tgs);

            #endregion

            Marshal.ReleaseComObject(shps);
            Marshal.ReleaseComObject(slide);
        }

        /// <summary>
        /// Finds the common tangents of two ellipses whose centres differ by (Fx, Fy). Each quartic
        /// root from GetTangentAngles is a slope parameter turned into at most one segment by
        /// GetTangentLine2Ellipse, which is given the segments already found so it can avoid
        /// repeats. The result is then reduced towards the two outer tangents.
        /// </summary>
        private List<Line2D> Calculate2Ellipse(double Ac, double Bc, double Cx, double Cy, double Ca, double Af,
            double Bf, double Fx, double Fy, double Fa, Shapes shps, Tangent tangent)
        {
            var xx = new double[4];
            // xx starts as zeros, so when the quartic is not solved the loop below still runs on
            // four zero slopes.
            var nroot = GetTangentAngles(ref xx, Ac, Bc, Cx, Cy, Ca, Af, Bf, Fx, Fy, Fa);

            var crct = true;
            foreach (var x in xx)
            {
                // The string comparison works because a NaN double formats as "NaN" under the
                // current culture; any NaN root marks the solution as not fully correct, and that
                // flag is passed on as root4.
                if ($"{x}" == "NaN")
                {
                    crct = false;
                }
            }

            // With only two real roots, the last slot is cleared, and the third is cleared unless
            // the fourth was clearly positive, so stale array values are not turned into extra
            // tangent lines.
            if (nroot == 2)
            {
                if (xx[3] > 0.001)
                {
                    xx[2] = 0;
                }

                xx[3] = 0;
            }

            var lstLinesTangent = new List<Line2D>();

            foreach (var angle in xx)
            {
                if ($"{angle}" != "NaN")
                {
                    // crct is passed as root4: after any NaN root only the pairings that do not
                    // cross are scored.
                    var tl = GetTangentLine2Ellipse(angle, Ac, Bc, Cx, Cy, Ca, Af, Bf, Fx, Fy, Fa, shps,
                        lstLinesTangent, crct);

                    // An X1 of zero is the "no tangent" result returned by GetTangentLine2Ellipse,
                    // so a real tangent that starts exactly at x = 0 is dropped as well.
                    if (tl.X1 != 0)
                    {
                        lstLinesTangent.Add(new Line2D(tl.X1, tl.Y1, tl.X2, tl.Y2));
                    }
                }
            }

            var lstExcept = new List<int>();
            // With four tangents, any line that crosses another is removed, which leaves the pair
            // that do not cross between the shapes; three tangents are reduced to the pair that
            // encloses the largest perimeter.
            if (lstLinesTangent.Count == 4)
            {
                for (var i = 0; i < 4; i++)
                {
                    for (var j = 0; j < 4; j++)
                    {
                        if (i != j && MathHelpers.LineIntersectsLine(lstLinesTangent[i].X1, lstLinesTangent[i].Y1,
                                lstLinesTangent[i].X2, lstLinesTangent[i].Y2,
                                lstLinesTangent[j].X1, lstLinesTangent[j].Y1,
                                lstLinesTangent[j].X2, lstLinesTangent[j].Y2))
                        {
                            lstExcept.Add(i);
                        }
                    }
                }

                // Removal runs from the highest index down so the earlier indices stay valid while
                // items are removed.
                for (var i = 3; i >= 0; i--)
                {
                    if (lstExcept.Contains(i))
                    {
                        lstLinesTangent.RemoveAt(i);
                    }
                }
            }
            else if (lstLinesTangent.Count == 3)
            {
                // Of three tangents, the pair with the longest closed outline is kept.
                lstLinesTangent = GetMaxPerLines(lstLinesTangent);
            }

            return lstLinesTangent;
        }

        /// <summary>
        /// Finds tangents from a rectangle corner (Cx, Cy) to an ellipse whose centre (Fx, Fy) is
        /// given relative to that corner, with semi-axes Af, Bf and rotation Fa. The two returned
        /// segments both start at the corner.
        /// </summary>
        private List<Line2D> CalculateRectangleEllipse(double Ac, double Bc, double Cx, double Cy, double Ca,
            double Af, double Bf, double Fx, double Fy, double Fa, Shapes shps, Tangent tangent)
        {
            var xxREx = new double[4];

            // The root count is not read; only xxREx[0] and xxREx[1] are used below.
            GetTangentAngles(ref xxREx, Ac, Bc, Cx, Cy, Ca, Af, Bf, Fx, Fy, Fa);

            var lstLinesTangent = new List<Line2D>();

            // The rectangle corner is passed as a tiny ellipse (radius 1e-14), so the same quartic
            // gives tangents from a point; only the first two roots are used.
            if (xxREx.Length >= 2)
            {
                List<Line2D> lstLns = new List<Line2D>();
                for (int i = 0; i < 2; i++)
                {
                    // Each root yields the two segments of that slope parameter from the corner,
                    // so up to four candidates are gathered.
                    List<Line2D> tls = GetTangentLinePointEllipse(xxREx[i], Cx, Cy, Af, Bf, Fx, Fy, Fa, shps);
                    if (tls.Count == 2)
                    {
                        lstLns.Add(tls[0]);
                        lstLns.Add(tls[1]);
                    }
                }

                var at0 = 0.0;
                int l0, l1, l2;
                l0 = l1 = l2 = 0;

                // From the up to four point-to-ellipse tangents, the pair with the widest angle
                // between them is kept, which are the two outer tangents from this corner.
                foreach (var ln0 in lstLns)
                {
                    // i_l1 and l2 are the running indices of the inner and outer loops; l0 and l1
                    // store the indices of the widest pair found so far.
                    int i_l1 = 0;
                    foreach (var ln1 in lstLns)
                    {
                        var angLn = MathHelpers.AngleBetweenLines(ln0.X1, ln0.Y1, ln0.X2, ln0.Y2, ln1.X1, ln1.Y1,
                            ln1.X2, ln1.Y2);
                        if (angLn > at0)
                        {
                            at0 = angLn;
                            l0 = l2;
                            l1 = i_l1;
                        }

                        i_l1 += 1;
                    }

                    l2 += 1;
                }

                lstLinesTangent.Add(lstLns[l0]);
                lstLinesTangent.Add(lstLns[l1]);
            }

            return lstLinesTangent;
        }

        /// <summary>
        /// Fills x with the real roots of a quartic and returns their count from SolveP4. The first
        /// ellipse, with semi-axes Ac and Bc, is taken at the origin and axis-aligned; the second
        /// has semi-axes Af and Bf, centre (Fx, Fy) and rotation Fa.
        /// </summary>
        private int GetTangentAngles(ref double[] x, double Ac, double Bc, double Cx, double Cy, double Ca,
            double Af, double Bf, double Fx, double Fy, double Fa)
        {
            // The coefficients below use the second ellipse's angle Fa, not Ca; the first ellipse
            // is treated as axis-aligned in this frame, because callers pass coordinates already
            // rotated by -Ca.
            var sinCa = Math.Sin(Fa);
            var cosCa = Math.Cos(Fa);

            // A, B, C, D, E and F are the implicit conic of the second ellipse, centred at (Fx,
            // Fy) and rotated by Fa; G to Q eliminate the tangent condition down to a quartic in
            // the slope parameter.
            var A = Af * Af * sinCa * sinCa + Bf * Bf * cosCa * cosCa;
            // Check: with Fa = 0, A = Bf², B = 0 and C = Af², so the conic reads Bf²(x−Fx)² +
            // Af²(y−Fy)² = Af²Bf², the standard ellipse with centre (Fx, Fy).
            var B = 2 * (Bf * Bf - Af * Af) * sinCa * cosCa;
            var C = Af * Af * cosCa * cosCa + Bf * Bf * sinCa * sinCa;
            var D = -2 * A * Fx - B * Fy;
            var E = -B * Fx - 2 * C * Fy;
            var F = A * Fx * Fx + B * Fx * Fy + C * Fy * Fy - Af * Af * Bf * Bf;
            var G = B * B - 4 * A * C;
            var H = 2 * B * D - 4 * A * E;
            var I = 4 * C * D - 2 * B * E;
            var J = D * D - 4 * A * F;
            var K = E * E - 4 * C * F;
            var L = 2 * D * E - 4 * B * F;
            var M = G * G * Math.Pow(Ac, 4) + K * K + 2 * G * K * Ac * Ac - I * I * Ac * Ac;
            var N = 2 * G * L * Ac * Ac + 2 * K * L - 2 * H * I * Ac * Ac;
            var O = 2 * G * G * Ac * Ac * Bc * Bc + L * L + 2 * G * J * Ac * Ac + 2 * G * K * Bc * Bc + 2 * J * K -
                    Ac * Ac * H * H - I * I * Bc * Bc;
            var P = 2 * G * L * Bc * Bc + 2 * J * L - 2 * H * I * Bc * Bc;
            var Q = G * G * Math.Pow(Bc, 4) + 2 * G * J * Bc * Bc - Bc * Bc * H * H + J * J;

            var nx = 0;
            // When the leading coefficient M is zero the quartic cannot be normalised, so no roots
            // are returned and the array keeps its prior values.
            if (M != 0)
            {
                // Dividing by M gives SolveP4 the coefficients of a quartic whose leading
                // coefficient is 1.
                nx = MathHelpers.SolveP4(ref x, N / M, O / M, P / M, Q / M);
            }

            return nx;
        }

        /// <summary>
        /// Turns one slope parameter m into a tangent segment: finds the two points of slope m on
        /// each ellipse, forms the four pairings of a point on the first with a point on the
        /// second, and returns the pairing that best touches the first ellipse.
        /// </summary>
        private Line2D GetTangentLine2Ellipse(double m, double Ac, double Bc, double Cx, double Cy, double Ca,
            double Af, double Bf, double Fx, double Fy, double Fa, Shapes shps, List<Line2D> listLineIs,
            bool root4 = true)
        {
            var xx = new double[2];

            // SolveP2 solves t^2 + a*t + b = 0 here; its roots are tan(theta/2) for the touching
            // points, which is why each angle is recovered as 2*atan(root).
            var nroot = MathHelpers.SolveP2(ref xx, -2 * Ac * m / Bc, -1);
            if (nroot == 2)
            {
                var tx = xx[0];
                var ty = xx[1];
                var tt = 2 * Math.Atan(tx);
                var tp = 2 * Math.Atan(ty);

                var ax = Ac * Math.Cos(tt);
                var by = Bc * Math.Sin(tt);
                var ap = Ac * Math.Cos(tp);
                var bp = Bc * Math.Sin(tp);

                var x0 = ax + Cx;
                var y0 = by + Cy;
                var x1 = ap + Cx;
                var y1 = bp + Cy;

                // Touch points are rotated back by Ca around the first centre; x0, y0, x1 and y1
                // keep the unrotated positions for the LineIntersectEllipseD distance tests, which
                // work in the axis-aligned frame.
                if (Ca != 0)
                {
                    // Touch points are rotated around the origin while still relative to the
                    // centre, and the centre is added afterwards.
                    var ra = MathHelpers.RotatePoint(ax, by, Ca);
                    var rp = MathHelpers.RotatePoint(ap, bp, Ca);
                    ax = ra[0];
                    by = ra[1];
                    ap = rp[0];
                    bp = rp[1];
                }

                ax += Cx;
                by += Cy;
                ap += Cx;
                bp += Cy;

                // Same construction for the rotated second ellipse; the second coefficient is an
                // expression divided by its own negative, so it is -1 while that expression is
                // non-zero, and the two points again lie opposite each other.
                nroot = MathHelpers.SolveP2(ref xx, 2 * Af * (Math.Sin(Fa) - m * Math.Cos(Fa)) /
                                                    (Bf * (Math.Cos(Fa) + m * Math.Sin(Fa))),
                    -(Bf * (Math.Cos(Fa) + m * Math.Sin(Fa))) / (Bf * (Math.Cos(Fa) + m * Math.Sin(Fa))));

                if (nroot == 2)
                {
                    tx = xx[0];
                    ty = xx[1];
                    tt = 2 * Math.Atan(tx);
                    tp = 2 * Math.Atan(ty);

                    // Point of an ellipse rotated by Fa: (Af cos t, Bf sin t) rotated by Fa and
                    // moved to (Fx, Fy).
                    var ex = Af * Math.Cos(Fa) * Math.Cos(tt) - Bf * Math.Sin(Fa) * Math.Sin(tt) + Fx;
                    var ey = Af * Math.Sin(Fa) * Math.Cos(tt) + Bf * Math.Cos(Fa) * Math.Sin(tt) + Fy;
                    var ep = Af * Math.Cos(Fa) * Math.Cos(tp) - Bf * Math.Sin(Fa) * Math.Sin(tp) + Fx;
                    var eq = Af * Math.Sin(Fa) * Math.Cos(tp) + Bf * Math.Cos(Fa) * Math.Sin(tp) + Fy;

                    // x2 to y3 are the unrotated-frame positions used for the distance tests; Fx
                    // and Fy are relative to the first centre, so adding Cx and Cy makes them
                    // absolute.
                    var x2 = ex + Cx;
                    var y2 = ey + Cy;
                    var x3 = ep + Cx;
                    var y3 = eq + Cy;

                    if (Ca != 0)
                    {
                        // Fx and Fy were given in the first ellipse's frame, so rotating by Ca
                        // brings the points back to slide orientation before the centre is added.
                        var re = MathHelpers.RotatePoint(ex, ey, Ca);
                        var rq = MathHelpers.RotatePoint(ep, eq, Ca);
                        ex = re[0];
                        ey = re[1];
                        ep = rq[0];
                        eq = rq[1];
                    }

                    ex += Cx;
                    ey += Cy;
                    ep += Cx;
                    eq += Cy;

                    // The order of pe0 fixes the candidate numbers 1 to 4 that im refers to below.
                    var pe0 = new List<Line2D>();
                    pe0.Add(new Line2D(ax, by, ex, ey));
                    pe0.Add(new Line2D(ap, bp, ep, eq));
                    pe0.Add(new Line2D(ax, by, ep, eq));
                    pe0.Add(new Line2D(ap, bp, ex, ey));

                    List<double> d = new List<double>();

                    // When all four roots are valid, every pairing of touch points is scored;
                    // otherwise only the two pairings that do not cross are scored, so a crossing
                    // candidate cannot be picked.
                    if (root4)
                    {
                        d.Add(MathHelpers.LineIntersectEllipseD(Ac, Bc, Cx, Cy, x0, y0, x2, y2));
                        d.Add(MathHelpers.LineIntersectEllipseD(Ac, Bc, Cx, Cy, x1, y1, x3, y3));
                        d.Add(MathHelpers.LineIntersectEllipseD(Ac, Bc, Cx, Cy, x0, y0, x3, y3));
                        d.Add(MathHelpers.LineIntersectEllipseD(Ac, Bc, Cx, Cy, x1, y1, x2, y2));
                    }
                    else
                    {
                        if (!MathHelpers.LineIntersectsLine(ax, by, ex, ey, ap, bp, ep, eq))
                        {
                            d.Add(MathHelpers.LineIntersectEllipseD(Ac, Bc, Cx, Cy, x0, y0, x2, y2));
                            d.Add(MathHelpers.LineIntersectEllipseD(Ac, Bc, Cx, Cy, x1, y1, x3, y3));
                        }
                        else
                        {
                            d.Add(MathHelpers.LineIntersectEllipseD(Ac, Bc, Cx, Cy, x0, y0, x3, y3));
                            d.Add(MathHelpers.LineIntersectEllipseD(Ac, Bc, Cx, Cy, x1, y1, x2, y2));
                        }
                    }

                    // When earlier tangents exist and two candidates hit the ellipse almost
                    // exactly, the candidate further (in summed squared endpoint distance) from
                    // every earlier line is returned, so the same tangent is not produced twice.
                    if (listLineIs.Count > 0)
                    {
                        var lstLines = new List<int>();
                        for (var i = 0; i < d.Count; i++)
                        {
                            // A distance within 0.0001 counts as touching the first ellipse.
                            if (Math.Abs(d[i]) < 0.0001)
                            {
                                lstLines.Add(i);
                            }
                        }

                        if (lstLines.Count == 2)
                        {
                            // Example: if the first touching candidate's nearest earlier line
                            // scores 4 and the second's scores 900, the second is returned.
                            double perimetMax = 1e+23;
                            var ln = pe0[lstLines[0]];
                            foreach (var ln1 in listLineIs)
                            {
                                float per1 = (ln1.X1 - ln.X1) * (ln1.X1 - ln.X1) + (ln1.Y1 - ln.Y1) * (ln1.Y1 - ln.Y1) +
                                             (ln1.X2 - ln.X2) * (ln1.X2 - ln.X2) + (ln1.Y2 - ln.Y2) * (ln1.Y2 - ln.Y2);
                                if (per1 < perimetMax)
                                {
                                    perimetMax = per1;
                                }
                            }

                            var per2 = 1e+23;
                            ln = pe0[lstLines[1]];
                            foreach (var ln2 in listLineIs)
                            {
                                float per = (ln2.X1 - ln.X1) * (ln2.X1 - ln.X1) + (ln2.Y1 - ln.Y1) * (ln2.Y1 - ln.Y1) +
                                            (ln2.X2 - ln.X2) * (ln2.X2 - ln.X2) + (ln2.Y2 - ln.Y2) * (ln2.Y2 - ln.Y2);
                                if (per < per2)
                                {
                                    per2 = per;
                                }
                            }

                            if (perimetMax < per2)
                            {
                                return pe0[lstLines[1]];
                            }

                            return pe0[lstLines[0]];
                        }
                    }

                    var lstD = new Dictionary<int, double>();
                    // Keys start at 1 so im matches the candidate order in pe0: 1 =
                    // (ax,by)-(ex,ey), 2 = (ap,bp)-(ep,eq), 3 and 4 the cross pairings.
                    for (var i = 1; i <= d.Count; i++)
                    {
                        lstD.Add(i, Math.Abs(d[i - 1]));
                    }

                    // im starts at 1, so with all distances at or above 1e+23 the first candidate
                    // is taken.
                    var im = 1;
                    var mx = 1e+23;

                    foreach (var kvp in lstD.Keys)
                    {
                        if (lstD[kvp] < mx)
                        {
                            mx = lstD[kvp];
                            im = kvp;
                        }
                    }

                    // The chosen pairing is returned only if its companion does not cross it:
                    // candidates 1 and 2 are tested together, as are 3 and 4.
                    if (!MathHelpers.LineIntersectsLine(ax, by, ex, ey, ap, bp, ep, eq))
                    {
                        if (im == 1)
                        {
                            // Segments of 3 points or shorter are rejected, which makes the caller
                            // drop this root through the zero line below.
                            if (MathHelpers.LineLength(ax, by, ex, ey) > 3)
                            {
                                return new Line2D(ax, by, ex, ey);
                            }
                        }
                        else if (im == 2)
                        {
                            if (MathHelpers.LineLength(ap, bp, ep, eq) > 3)
                            {
                                return new Line2D(ap, bp, ep, eq);
                            }
                        }
                    }

                    if (!MathHelpers.LineIntersectsLine(ax, by, ep, eq, ap, bp, ex, ey))
                    {
                        if (im == 3)
                        {
                            if (MathHelpers.LineLength(ax, by, ep, eq) > 3)
                            {
                                return new Line2D(ax, by, ep, eq);
                            }
                        }
                        else if (im == 4)
                        {
                            if (MathHelpers.LineLength(ap, bp, ex, ey) > 3)
                            {
                                return new Line2D(ap, bp, ex, ey);
                            }
                        }
                    }
                }
            }

            // An all-zero line signals "no tangent"; Calculate2Ellipse filters it by X1 == 0.
            return new Line2D(0, 0, 0, 0);
        }

        /// <summary>
        /// Returns the two segments from the point (Cx, Cy) to the points of slope parameter m on
        /// the ellipse, or an empty list when SolveP2 does not report two roots.
        /// </summary>
        private List<Line2D> GetTangentLinePointEllipse(double m, double Cx, double Cy, double Af, double Bf,
            double Fx, double Fy, double Fa, Shapes shps)
        {
            var lstLines = new List<Line2D>();
            var xx = new double[2];
            var x0 = Cx;
            var y0 = Cy;

            // If d is zero (cos(Fa) + m*sin(Fa) == 0), the coefficients become infinite or NaN and
            // no usable roots come back.
            double d = (Bf * (Math.Cos(Fa) + m * Math.Sin(Fa)));
            // As in GetTangentLine2Ellipse, the second coefficient is -1 whenever d is non-zero,
            // so the two touch points lie opposite each other on the ellipse.
            var nroot = MathHelpers.SolveP2(ref xx, 2 * Af * (Math.Sin(Fa) - m * Math.Cos(Fa)) / d,
                -(Bf * (Math.Cos(Fa) + m * Math.Sin(Fa))) / d);
            if (nroot == 2)
            {
                var tx = xx[0];
                var ty = xx[1];
                var tt = 2 * Math.Atan(tx);
                var tp = 2 * Math.Atan(ty);

                var x1 = Af * Math.Cos(Fa) * Math.Cos(tt) - Bf * Math.Sin(Fa) * Math.Sin(tt) + Fx;
                var y1 = Af * Math.Sin(Fa) * Math.Cos(tt) + Bf * Math.Cos(Fa) * Math.Sin(tt) + Fy;
                var x2 = Af * Math.Cos(Fa) * Math.Cos(tp) - Bf * Math.Sin(Fa) * Math.Sin(tp) + Fx;
                var y2 = Af * Math.Sin(Fa) * Math.Cos(tp) + Bf * Math.Cos(Fa) * Math.Sin(tp) + Fy;

                // Touch points are shifted by Cx, Cy because callers give the ellipse centre
                // relative to the corner (cxg - x0); with Cx = 10 and Fx = 40 the centre lands at
                // x = 50.
                x1 += Cx;
                y1 += Cy;
                x2 += Cx;
                y2 += Cy;

                lstLines.Add(new Line2D(x0, y0, x1, y1));
                lstLines.Add(new Line2D(x0, y0, x2, y2));
            }

            return lstLines;
        }

        /// <summary>
        /// Returns the corner indices for the two connecting lines: C11-C21 and C12-C22. All -1
        /// means no pair of corners could be joined without crossing either rectangle.
        /// </summary>
        private SiteLinks GetSiteLinks(List<PointF> corners1, List<PointF> corners2, bool rect = false, int ci = -1)
        {
            // Each Point holds one qualifying corner pair: X is a corner index on the first
            // rectangle, Y on the second.
            var lstSites = new List<Point>();

            // A corner pair qualifies only if the joining segment clears both rectangles and
            // neither corner lies inside the other rectangle; ci excludes one corner of the first
            // rectangle for a retry.
            for (var i = 0; i < 4; i++)
            {
                if (i != ci)
                {
                    for (var j = 0; j < 4; j++)
                    {
                        if (!MathHelpers.LineIntersectsRectangle(new PointF(corners1[i].X, corners1[i].Y),
                                new PointF(corners2[j].X, corners2[j].Y), corners2) &&
                            !MathHelpers.LineIntersectsRectangle(new PointF(corners2[j].X, corners2[j].Y),
                                new PointF(corners1[i].X, corners1[i].Y), corners1) &&
                            !MathHelpers.IsPointInsideRectangle(new PointF(corners1[i].X, corners1[i].Y), corners2) &&
                            !MathHelpers.IsPointInsideRectangle(new PointF(corners2[j].X, corners2[j].Y), corners1))
                        {
                            lstSites.Add(new Point(i, j));
                        }
                    }
                }
            }

            Dictionary<Site, List<Site>> dicSitesComb = new Dictionary<Site, List<Site>>();

            // Two qualifying pairs are combined when they use different corners on each rectangle;
            // keys are corner pairs on the first rectangle and values the matching pairs on the
            // second.
            foreach (var pt1 in lstSites)
            {
                var site11 = pt1.X;
                var site21 = pt1.Y;

                foreach (var pt2 in lstSites)
                {
                    var site12 = pt2.X;
                    var site22 = pt2.Y;

                    if (site11 != site12 && site21 != site22)
                    {
                        // With rect set, both corner pairs must also lie on one side of their
                        // rectangles, as Is1Site decides.
                        if (!rect || Is1Site(site11, site21, site12, site22))
                        {
                            // A pair and its reverse key are stored once, so (0,2) and (2,0) do
                            // not both produce the same candidate lines.
                            if (dicSitesComb.ContainsKey(new Site(site11, site12)))
                            {
                                List<Site> lstS = dicSitesComb[new Site(site11, site12)];
                                if (!lstS.Contains(new Site(site21, site22))
                                    && !lstS.Contains(new Site(site22, site21)))
                                {
                                    dicSitesComb[new Site(site11, site12)].Add(new Site(site21, site22));
                                }
                            }
                            else
                            {
                                if (!dicSitesComb.ContainsKey(new Site(site12, site11)))
                                {
                                    var lstS = new List<Site>();
                                    lstS.Add(new Site(site21, site22));
                                    dicSitesComb.Add(new Site(site11, site12), lstS);
                                }
                            }
                        }
                    }
                }
            }

            var C11 = 0;
            var C12 = 0;
            var C21 = 0;
            var C22 = 0;
            // angle tracks the smallest angle found so far between the two candidate lines, so the
            // pair chosen is the one closest to parallel.
            var angle = float.MaxValue;
            foreach (var site1 in dicSitesComb.Keys)
            {
                foreach (var site2 in dicSitesComb[site1])
                {
                    // Each corner combination is tried straight and then swapped; the version
                    // whose two lines do not cross and whose lines are most nearly parallel is
                    // chosen.
                    if (!MathHelpers.LineIntersectsLine(corners1[site1.P1], corners2[site2.P1], corners1[site1.P2],
                            corners2[site2.P2]))
                    {
                        var anglRes = MathHelpers.AngleBetweenLines(corners1[site1.P1].X, corners1[site1.P1].Y,
                            corners1[site1.P2].X, corners1[site1.P2].Y,
                            corners2[site2.P1].X, corners2[site2.P1].Y, corners2[site2.P2].X, corners2[site2.P2].Y);
                        if (anglRes < angle)
                        {
                            angle = (float) anglRes;

                            C11 = site1.P1;
                            C21 = site2.P1;
                            C12 = site1.P2;
                            C22 = site2.P2;
                        }
                    }
                    else if (!MathHelpers.LineIntersectsLine(corners1[site1.P1], corners2[site2.P2],
                                 corners1[site1.P2], corners2[site2.P1]))
                    {
                        var anglRes = MathHelpers.AngleBetweenLines(corners1[site1.P1].X, corners1[site1.P1].Y,
                            corners1[site1.P2].X, corners1[site1.P2].Y,
                            corners2[site2.P2].X, corners2[site2.P2].Y, corners2[site2.P1].X, corners2[site2.P1].Y);
                        if (anglRes < angle)
                        {
                            angle = (float) anglRes;

                            C11 = site1.P1;
                            C21 = site2.P2;
                            C12 = site1.P2;
                            C22 = site2.P1;
                        }
                    }
                }
            }

            // Ties within 0.001 of the smallest angle are collected, and among them the pair with
            // the shortest total length wins, which picks the nearer sides when several are
            // parallel.
            var lstTwiceSites = new List<SiteLinks>();
            foreach (var site1 in dicSitesComb.Keys)
            {
                foreach (var site2 in dicSitesComb[site1])
                {
                    if (!MathHelpers.LineIntersectsLine(corners1[site1.P1], corners2[site2.P1], corners1[site1.P2],
                            corners2[site2.P2]))
                    {
                        var anglRes = MathHelpers.AngleBetweenLines(corners1[site1.P1].X, corners1[site1.P1].Y,
                            corners1[site1.P2].X, corners1[site1.P2].Y,
                            corners2[site2.P1].X, corners2[site2.P1].Y, corners2[site2.P2].X, corners2[site2.P2].Y);
                        if (Math.Abs(anglRes - angle) < 0.001)
                        {
                            lstTwiceSites.Add(new SiteLinks(site1.P1, site1.P2, site2.P1, site2.P2));
                        }
                    }
                    else if (!MathHelpers.LineIntersectsLine(corners1[site1.P1], corners2[site2.P2], corners1[site1.P2],
                                 corners2[site2.P1]))
                    {
                        var anglRes = MathHelpers.AngleBetweenLines(corners1[site1.P1].X, corners1[site1.P1].Y,
                            corners1[site1.P2].X, corners1[site1.P2].Y,
                            corners2[site2.P2].X, corners2[site2.P2].Y, corners2[site2.P1].X, corners2[site2.P1].Y);
                        if (Math.Abs(anglRes - angle) < 0.001)
                        {
                            lstTwiceSites.Add(new SiteLinks(site1.P1, site1.P2, site2.P2, site2.P1));
                        }
                    }
                }
            }

            // Example: two tied candidates with total lengths 30 + 30 and 80 + 80 give the first
            // one.
            if (lstTwiceSites.Count > 1)
            {
                int iS11 = 0, iS21 = 0, iS12 = 0, iS22 = 0;
                float minPer = float.MaxValue;
                foreach (SiteLinks siteLinks in lstTwiceSites)
                {
                    var per = MathHelpers.LineLength(corners1[siteLinks.C11], corners2[siteLinks.C21])
                              + MathHelpers.LineLength(corners1[siteLinks.C12], corners2[siteLinks.C22]);

                    if (per < minPer)
                    {
                        minPer = per;
                        iS11 = siteLinks.C11;
                        iS21 = siteLinks.C21;
                        iS12 = siteLinks.C12;
                        iS22 = siteLinks.C22;
                    }
                }

                return new SiteLinks(iS11, iS12, iS21, iS22);
            }
            else if (lstTwiceSites.Count == 1)
            {
                // A single tie is the pair already recorded by the first loop.
                return new SiteLinks(C11, C12, C21, C22);
            }

            // No usable pair: either no corner pair qualified or every combination crossed;
            // callers test C11 for -1.
            return new SiteLinks(-1, -1, -1, -1);
        }

        /// <summary>
        /// Returns false when there is no preset or applying it fails, so the caller can fall back
        /// to default formatting.
        /// </summary>
        private bool FormatZoom(Shape shp, string id)
        {
            try
            {
                // GetPreset is asked for the preset id ZoomLines or ZoomFill; a null result ends
                // with false.
                XmlElement xmlLine = FormatWizard.FormatWizard.GetPreset(shp, id, true);

                if (xmlLine == null)
                {
                    return false;
                }

                FormatWizard.FormatWizard.ApplyPreset(shp, xmlLine);

                return true;
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Corners are returned in order top-left, top-right, bottom-right, bottom-left of the
        /// unrotated box, each rotated by the shape's Rotation around its centre; Is1Site and
        /// GetSiteLinks rely on this order.
        /// </summary>
        private List<PointF> GetShapeCorners(Shape shp)
        {
            var lstPts = new List<PointF>();
            // Example: Left 100, Top 50, Width 40 and Height 20 give centre (120, 60) and corner
            // offsets (-20, -10), (20, -10), (20, 10) and (-20, 10), each rotated around the
            // centre.
            double rot = shp.Rotation * Math.PI / 180;
            var center = new PointF(shp.Left + shp.Width / 2, shp.Top + shp.Height / 2);
            lstPts.Add(MathHelpers.RotatePointAroundOrigin(center,
                new PointF((shp.Left - center.X), (shp.Top - center.Y)), rot));
            lstPts.Add(MathHelpers.RotatePointAroundOrigin(center,
                new PointF((shp.Left + shp.Width - center.X), (shp.Top - center.Y)), rot));
            lstPts.Add(MathHelpers.RotatePointAroundOrigin(center,
                new PointF((shp.Left + shp.Width - center.X), (shp.Top + shp.Height - center.Y)), rot));
            lstPts.Add(MathHelpers.RotatePointAroundOrigin(center,
                new PointF((shp.Left - center.X), (shp.Top + shp.Height - center.Y)), rot));

            return lstPts;
        }

        /// <summary>
        /// The polygon follows l1, then l2 in whichever direction keeps the outline from crossing
        /// itself, and closes on l1's start; the node order must match the updates to nodes 1 to 5
        /// in InsertCommonTangentsTo2Forms.
        /// </summary>
        private Shape CreateTangentForm(Line2D l1, Line2D l2, Shapes shps)
        {
            var form0 = new List<PointF>();
            form0.Add(new PointF(l1.X1, l1.Y1));
            form0.Add(new PointF(l1.X2, l1.Y2));
            if (MathHelpers.LineIntersectsLine(l1.X2, l1.Y2, l2.X2, l2.Y2, l1.X1, l1.Y1, l2.X1, l2.Y1))
            {
                form0.Add(new PointF(l2.X1, l2.Y1));
                form0.Add(new PointF(l2.X2, l2.Y2));
                form0.Add(new PointF(l1.X1, l1.Y1));
            }
            else
            {
                form0.Add(new PointF(l2.X2, l2.Y2));
                form0.Add(new PointF(l2.X1, l2.Y1));
                form0.Add(new PointF(l1.X1, l1.Y1));
            }

            // The freeform starts at l1's start point, and each point in form0 then adds a
            // straight corner segment.
            FreeformBuilder fshp = shps.BuildFreeform(MsoEditingType.msoEditingAuto, l1.X1, l1.Y1);

            foreach (var f in form0)
            {
                fshp.AddNodes(MsoSegmentType.msoSegmentLine, MsoEditingType.msoEditingCorner, f.X, f.Y, 0, 0, 0, 0);
            }

            var form = fshp.ConvertToShape();
            var ln = form.Line;
            ln.DashStyle = MsoLineDashStyle.msoLineDash;
            ln.Weight = 0.75f;
            ln.Visible = MsoTriState.msoFalse;
            var fl = form.Fill;
            var fc = fl.ForeColor;
            fc.ObjectThemeColor = MsoThemeColorIndex.msoThemeColorAccent2;
            // Near-full transparency is only the look before FormatZoom runs; the caller applies a
            // preset or 0.5 transparency afterwards.
            fl.Transparency = .99f;

            Marshal.ReleaseComObject(fc);
            Marshal.ReleaseComObject(fl);
            Marshal.ReleaseComObject(ln);

            return form;
        }

        /// <summary>
        /// Uses the same node order as CreateTangentForm, so the value is the length of the closed
        /// outline that would actually be drawn.
        /// </summary>
        private float GetPerimeter(Line2D l1, Line2D l2)
        {
            var form0 = new List<PointF>();
            form0.Add(new PointF(l1.X1, l1.Y1));
            form0.Add(new PointF(l1.X2, l1.Y2));
            if (MathHelpers.LineIntersectsLine(l1.X2, l1.Y2, l2.X2, l2.Y2, l1.X1, l1.Y1, l2.X1, l2.Y1))
            {
                form0.Add(new PointF(l2.X1, l2.Y1));
                form0.Add(new PointF(l2.X2, l2.Y2));
                form0.Add(new PointF(l1.X1, l1.Y1));
            }
            else
            {
                form0.Add(new PointF(l2.X2, l2.Y2));
                form0.Add(new PointF(l2.X1, l2.Y1));
                form0.Add(new PointF(l1.X1, l1.Y1));
            }

            // Example: l1 (0,0)-(10,0) and l2 (0,5)-(10,5) with no crossing reported give nodes
            // (0,0), (10,0), (10,5), (0,5), (0,0) and a perimeter of 10 + 5 + 10 + 5 = 30.
            var per = MathHelpers.LineLength(form0[0], form0[1]);

            for (var f = 2; f < 5; f++)
            {
                per += MathHelpers.LineLength(form0[f - 1], form0[f]);
            }

            return per;
        }

        /// <summary>
        /// Delete and release failures are logged rather than thrown, so one bad shape does not
        /// stop the surrounding loop.
        /// </summary>
        private void DeleteAndReleaseShape(Shape shp)
        {
            // Setting shp to null clears only this parameter; the caller's variable still refers
            // to the released object.
            if (shp != null)
            {
                try
                {
                    shp.Delete();
                }
                catch (Exception ex)
                {
                    UiHelpers.LogError(ex);
                }
                finally
                {
                    try
                    {
                        Marshal.ReleaseComObject(shp);
                    }
                    catch (Exception ex)
                    {
                        UiHelpers.LogError(ex);
                    }

                    shp = null;
                }
            }
        }

        /// <summary>
        /// Owner links are cleaned before connector links; zoomsSelectedLinks was gathered before
        /// the first call changed any tags.
        /// </summary>
        private void CleanSelectedZoom()
        {
            CleanSelectedZoom(zoomsSelectedBasic);

            CleanSelectedZoom(zoomsSelectedLinks, true);
        }

        /// <summary>
        /// With links false, the entries name the selected owner shapes; with links true, the
        /// entries come from selected lines or fills. In both cases the zoom shapes are deleted
        /// first and then the links are removed from the tags.
        /// </summary>
        private void CleanSelectedZoom(List<string> zooms, bool links = false)
        {
            if (zooms.Count == 0)
            {
                return;
            }

            // lstIds gets the owner ids, the first part of each entry, and lstFree the connector
            // ids from the third part on; partners stay in place. Example: "5,6,7,8" gives owner 5
            // and connectors 7 and 8, while shape 6 is kept.
            var lstIds = new List<string>();
            foreach (var z in zooms)
            {
                var ids = z.Split(',');
                if (ids.Length > 1 && !lstIds.Contains(ids[0]))
                {
                    lstIds.Add(ids[0]);
                }
            }

            var lstFree = new List<string>();
            foreach (var z in zooms)
            {
                var ids = z.Split(',');
                for (var i = 2; i < ids.Length; i++)
                {
                    if (!lstFree.Contains(ids[i]))
                    {
                        lstFree.Add(ids[i]);
                    }
                }
            }

            // Connectors are deleted before the tags are rewritten, so the tag pass walks the
            // slide without them.
            DeleteShapes(lstFree);

            DocumentWindow window = null;
            Selection sel = null;
            SlideRange currentSlides = null;
            Slide currentSlide = null;
            Shapes curShapes = null;

            try
            {
                window = PptApp.ActiveWindow;
                sel = window.Selection;
                currentSlides = sel.SlideRange;
                currentSlide = currentSlides[1];
                curShapes = currentSlide.Shapes;
                // tags
                foreach (Shape sp in curShapes)
                {
                    var tgs = sp.Tags;

                    if (tgs["rendavo_zoom_shape"].Length > 0)
                    {
                        var lnks = "";


                        // For owners, every other shape drops its links to the selected shapes,
                        // and the selected shapes' own tags end up empty.
                        if (!links)
                        {
                            // Example, owner mode with lstIds {5}: shape 9 with "5,7,8;6,10" keeps
                            // "6,10", while shape 5 itself is not parsed, so its tag is set empty.
                            if (!lstIds.Contains(sp.Id.ToString()))
                            {
                                var ids = tgs["rendavo_zoom_shape"].Split(';');

                                for (var i = 0; i < ids.Length; i++)
                                {
                                    var elms = ids[i].Split(',');
                                    if (elms.Length > 1)
                                    {
                                        if (!lstIds.Contains(elms[0]))
                                        {
                                            lnks += ids[i];
                                            if (i < ids.Length - 1)
                                            {
                                                lnks += ";";
                                            }
                                        }
                                    }
                                }
                            }

                            tgs.Delete("rendavo_zoom_shape");
                            tgs.Add("rendavo_zoom_shape", lnks);
                        }
                        else
                        {
                            if (lstIds.Contains(sp.Id.ToString()))
                            {
                                var ids = tgs["rendavo_zoom_shape"].Split(';');

                                for (var i = 0; i < ids.Length; i++)
                                {
                                    var elms = ids[i].Split(',');
                                    if (elms.Length > 1)
                                    {
                                        if (!lstIds.Contains(elms[0]))
                                        {
                                            lnks += ids[i];
                                            if (i < ids.Length - 1)
                                            {
                                                lnks += ";";
                                            }
                                        }
                                    }
                                }

                                tgs.Delete("rendavo_zoom_shape");
                                tgs.Add("rendavo_zoom_shape", lnks);
                            }
                        }

                        // A shape with no links left loses its own-id tag so it is no longer
                        // treated as a zoom shape.
                        if (tgs["rendavo_zoom_shape"].Length == 0 && tgs["rendavo_zoom_shape_id"].Length > 0)
                        {
                            tgs.Delete("rendavo_zoom_shape_id");
                        }
                    }

                    Marshal.ReleaseComObject(tgs);
                    Marshal.ReleaseComObject(sp);
                }
            }
            catch
            {
            }
            finally
            {
                ReleaseSlideObjects(curShapes, currentSlide, currentSlides, sel, window);
            }
        }

        /// <summary>
        /// Deletes every shape on the first selected slide whose Id string is in ids; ids that
        /// match nothing are ignored, and a failure is swallowed with the slide objects still
        /// released.
        /// </summary>
        private void DeleteShapes(List<string> ids)
        {
            DocumentWindow window = null;
            Selection sel = null;
            SlideRange currentSlides = null;
            Slide currentSlide = null;
            Shapes curShapes = null;

            try
            {
                window = PptApp.ActiveWindow;
                sel = window.Selection;
                currentSlides = sel.SlideRange;
                currentSlide = currentSlides[1];
                curShapes = currentSlide.Shapes;
                // The slide's shape collection is walked again for each id, so a deletion never
                // happens while the same enumeration continues.
                foreach (var idZoomFree in ids)
                {
                    foreach (Shape sp in curShapes)
                    {
                        if (idZoomFree == sp.Id.ToString())
                        {
                            DeleteAndReleaseShape(sp);
                        }
                        else
                        {
                            Marshal.ReleaseComObject(sp);
                        }
                    }
                }
            }
            catch
            {
            }
            finally
            {
                ReleaseSlideObjects(curShapes, currentSlide, currentSlides, sel, window);
            }
        }

        /// <summary>
        /// Redraws each link found in the tags of the shapes on the first selected slide. Because
        /// both linked shapes store the link, each pair is visited once from each side.
        /// </summary>
        private void UpdateAllZoom()
        {
            DocumentWindow window = null;
            Selection sel = null;
            SlideRange currentSlides = null;
            Slide currentSlide = null;
            Shapes curShapes = null;

            try
            {
                window = PptApp.ActiveWindow;
                sel = window.Selection;
                currentSlides = sel.SlideRange;
                currentSlide = currentSlides[1];
                curShapes = currentSlide.Shapes;

                foreach (Shape sp in curShapes)
                {
                    var tgs = sp.Tags;
                    if (tgs["rendavo_zoom_shape"].Length > 0)
                    {
                        UpdateCommonTangentsTo2Forms(sp);
                    }

                    Marshal.ReleaseComObject(tgs);
                    Marshal.ReleaseComObject(sp);
                }
            }
            catch
            {
            }
            finally
            {
                ReleaseSlideObjects(curShapes, currentSlide, currentSlides, sel, window);
            }
        }

        /// <summary>
        /// Corners are numbered 0 to 3 around the rectangle as built by GetShapeCorners, so indices
        /// differing by one, or 0 and 3, lie on the same side.
        /// </summary>
        private bool Is1Site(int C11, int C21, int C12, int C22)
        {
            // Example: corners (0, 1) and (3, 0) lie on one side, while (0, 2) is a diagonal and
            // fails.
            var fl1s = false;
            var fl2s = false;

            if (C11 == 3 && C12 == 0
                || C11 == 0 && C12 == 3
                || Math.Abs(C12 - C11) == 1)
            {
                fl1s = true;
            }

            if (C21 == 3 && C22 == 0
                || C21 == 0 && C22 == 3
                || Math.Abs(C22 - C21) == 1)
            {
                fl2s = true;
            }

            return fl1s && fl2s;
        }

        /// <summary>
        /// Picks the two lines whose closed outline has the largest perimeter; for fewer than two
        /// lines both entries end up being index 0, and an empty list throws.
        /// </summary>
        private List<Line2D> GetMaxPerLines(List<Line2D> tangentLines)
        {
            List<Line2D> maxPer = new List<Line2D>();

            // pmax starts at 0, so only a positive perimeter replaces the indices; both orders (i,
            // j) and (j, i) are tried, and on ties the first maximum found is kept.
            float pmax = 0;
            int maxFirstIndex = 0;
            int maxSecondIndex = 0;
            for (int i = 0; i < tangentLines.Count; i++)
            {
                for (int j = 0; j < tangentLines.Count; j++)
                {
                    if (i != j)
                    {
                        var per = GetPerimeter(tangentLines[i], tangentLines[j]);
                        if (per > pmax)
                        {
                            pmax = per;
                            maxFirstIndex = i;
                            maxSecondIndex = j;
                        }
                    }
                }
            }

            maxPer.Add(tangentLines[maxFirstIndex]);
            maxPer.Add(tangentLines[maxSecondIndex]);

            return maxPer;
        }

        /// <summary>
        /// Segments from CalculateRectangleEllipse start at the rectangle corner, so only the far
        /// end, X2 and Y2, is tested for lying inside the rectangle.
        /// </summary>
        private bool LineIntersectsRect(Line2D ln, List<PointF> corners)
        {
            if (MathHelpers.LineIntersectsRectangle(new PointF(ln.X1, ln.Y1), new PointF(ln.X2, ln.Y2), corners)
                || MathHelpers.IsPointInsideRectangle(new PointF(ln.X2, ln.Y2), corners))
            {
                return true;
            }

            return false;
        }

        #endregion
    }
}
