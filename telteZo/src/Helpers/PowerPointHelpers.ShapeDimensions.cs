/*
 * Wraps PowerPoint interop calls that read host details and that measure or resize shapes. The
 * version text comes from the running application's product code when one is available, and from
 * the Click-to-Run registry configuration otherwise. The undo limit is read once from the user's
 * PowerPoint options and then cached. Shape bounds are found by grouping a ShapeRange, reading the
 * group's box and ungrouping again; when PowerPoint refuses to group, temporary rectangles take
 * the place of the shapes that cannot be grouped and are removed afterwards. Both range methods
 * replace the caller's ShapeRange through ref, and each COM object obtained is released with
 * Marshal.ReleaseComObject after use.
 */
#region

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Win32;

#endregion

namespace telteZo.Helpers
{
    public static partial class PowerPointHelpers
    {
        /// <summary>
        /// Builds a readable version string. With no running application the registry text is
        /// returned as is. Otherwise two parts of the product code decide the result: the character
        /// at index 20 gives the bitness, and the two characters from index 3 give the major
        /// release. Example: a code with "15" at index 3 and "1" at index 20 gives "Microsoft
        /// PowerPoint 2013 64-Bit, Build " followed by the Build property.
        /// </summary>
        public static string GetPowerPointVersion()
        {
            if (PptApp == null)
            {
                return GetPowerPointVersionFromRegistry();
            }

            // See http://support.microsoft.com/kb/826510
            var pptApp = PptApp.ProductCode;
            // A product code written as a braced GUID has 38 characters. Any other length, or
            // null, means the fixed positions read below cannot be relied on, so the registry text
            // is returned instead.
            if (pptApp == null || pptApp.Length != 38)
            {
                return GetPowerPointVersionFromRegistry();
            }

            var version = PptApp.Build;

            // Any character other than "0" or "1" is kept as the raw character in the output.
            var sBit = pptApp.Substring(20, 1);
            switch (sBit)
            {
                case "0":
                    sBit = "32-Bit";
                    break;
                case "1":
                    sBit = "64-Bit";
                    break;
                default:
                    break;
            }

            var release = pptApp.Substring(3, 2);
            switch (release)
            {
                case "12":
                    release = "2007";
                    break;
                case "14":
                    release = "2010";
                    break;
                case "15":
                    release = "2013";
                    break;
                // For release "16" a non-empty registry string wins. It is returned as the
                // registry text followed by the bitness, without the product prefix or build
                // number. Only an empty registry result falls back to the year label.
                case "16":
                    var officeVersion = GetPowerPointVersionFromRegistry();
                    if (officeVersion != "")
                    {
                        return string.Join(" ", officeVersion, sBit);
                    }
                    else
                    {
                        release = "2016";
                    }

                    break;
                default:
                    // Unknown major releases use PptAppVersion in place of a year.
                    release = PptAppVersion;
                    break;
            }

            return string.Format("Microsoft PowerPoint {0} {1}, Build {2}", release, sBit, version);
        }

        /// <summary>
        /// Reads the Click-to-Run configuration from the 64-bit view of HKEY_LOCAL_MACHINE and
        /// joins the product release ids and the reported client version with a space. Any failure
        /// is swallowed, including a missing key that leaves clickToRun null. The result can
        /// therefore be empty, or hold only the part read before the failure. Trim removes the
        /// separator when one side is empty.
        /// </summary>
        private static string GetPowerPointVersionFromRegistry()
        {
            var productReleaseIds = "";
            var versionNumber = "";
            try
            {
                using (var hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
                {
                    using (
                        var clickToRun =
                            hklm.OpenSubKey(
                                string.Format(@"SOFTWARE\Microsoft\Office\ClickToRun\Configuration")))
                    {
                        // GetValue returns "" when the value is absent, and "as string" yields
                        // null for a non-string value; string.Join treats a null element as empty.
                        productReleaseIds = clickToRun.GetValue(@"ProductReleaseIds", "") as string;
                        versionNumber = clickToRun.GetValue(@"ClientVersionToReport", "") as string;
                    }
                }
            }
            catch
            {
            }

            return string.Join(" ", new string[] {productReleaseIds, versionNumber}).Trim();
        }

        /// <summary>
        /// Returns the undo limit from the current user's PowerPoint Options key; the key path is
        /// built from PptAppVersion. The field numberOfUndos caches the result, and 0 in that field
        /// means the value has not been read yet.
        /// </summary>
        public static int GetNumberOfUndos()
        {
            if (numberOfUndos == 0)
            {
                // Registry.GetValue returns the default 20 when the value is missing, but null
                // when the key itself is missing. A non-integer value also becomes null through
                // "as int?".
                var nUndoRaw =
                    Registry.GetValue(string.Format(
                                          "HKEY_CURRENT_USER\\Software\\Microsoft\\Office\\{0}\\PowerPoint\\Options",
                                          PptAppVersion), "Number of Undos", 20) as int?;
                // In the null case 20 is returned without being cached, so the registry is read
                // again on the next call. A stored value of 0 is likewise never treated as cached.
                if (!nUndoRaw.HasValue)
                {
                    return 20;
                }

                numberOfUndos = nUndoRaw.Value;
            }

            return numberOfUndos;
        }

        /// <summary>
        ///     Zooms the active window to fit
        /// </summary>
        public static void ZoomToFit()
        {
            // Any failure is ignored, for example when there is no active window. The window and
            // view are released either way.
            Microsoft.Office.Interop.PowerPoint.DocumentWindow docWindow = null;
            Microsoft.Office.Interop.PowerPoint.View view = null;
            try
            {
                docWindow = PptApp.ActiveWindow;
                view = docWindow.View;
                view.ZoomToFit = Microsoft.Office.Core.MsoTriState.msoTrue;
            }
            catch
            {
            }
            finally
            {
                if (view != null)
                {
                    Marshal.ReleaseComObject(view);
                }

                if (docWindow != null)
                {
                    Marshal.ReleaseComObject(docWindow);
                }
            }
        }

        /// <summary>
        ///     Forces screen update because secondary window does not get updated when range applied
        /// </summary>
        public static void ForceScreenUpdate()
        {
            // Switches the active window to normal view, activates the second pane, then nudges
            // the zoom one step and back. The zoom ends at its starting value, but PowerPoint has
            // to redraw. Errors are logged, not thrown.
            if (HasActiveWindow(false, true))
            {
                Microsoft.Office.Interop.PowerPoint.DocumentWindow docWindow = null;
                Microsoft.Office.Interop.PowerPoint.Panes panes = null;
                Microsoft.Office.Interop.PowerPoint.Pane pane = null;
                Microsoft.Office.Interop.PowerPoint.View view = null;
                try
                {
                    docWindow = PptApp.ActiveWindow;
                    docWindow.ViewType = Microsoft.Office.Interop.PowerPoint.PpViewType.ppViewNormal;
                    panes = docWindow.Panes;
                    // Panes is indexed from 1, so this is the second pane of the normal view.
                    pane = panes[2];
                    pane.Activate();
                    view = docWindow.View;
                    // The order of the two steps keeps the temporary zoom from rising above 400.
                    // At 400 or more it goes down one and back; below 400 it goes up one and back.
                    if (view.Zoom < 400)
                    {
                        view.Zoom++;
                        view.Zoom--;
                    }
                    else
                    {
                        view.Zoom--;
                        view.Zoom++;
                    }
                }
                catch (Exception e)
                {
                    UiHelpers.LogError(e);
                }
                finally
                {
                    if (view != null)
                    {
                        Marshal.ReleaseComObject(view);
                    }

                    if (pane != null)
                    {
                        Marshal.ReleaseComObject(pane);
                    }

                    if (panes != null)
                    {
                        Marshal.ReleaseComObject(panes);
                    }

                    if (docWindow != null)
                    {
                        Marshal.ReleaseComObject(docWindow);
                    }
                }
            }
        }

        /// <summary>
        /// Converts a decimal length to points. Only the exact lowercase units "cm" and "in" are
        /// converted; "pt", null or any other text returns the value unchanged. Example:
        /// ToPoints(1, "in") returns InchesToPoints(1).
        /// </summary>
        public static decimal ToPoints(decimal value, string unit = "pt")
        {
            switch (unit)
            {
                case "cm":
                    return CentimetersToPoints(value);
                case "in":
                    return InchesToPoints(value);
                default:
                    return value;
            }
        }

        /// <summary>
        /// Float counterpart of the decimal overload, with the same unit rules.
        /// </summary>
        public static float ToPoints(float value, string unit = "pt")
        {
            switch (unit)
            {
                case "cm":
                    return CentimetersToPoints(value);
                case "in":
                    return InchesToPoints(value);
                default:
                    return value;
            }
        }

        /// <summary>
        /// Converts between the units "cm", "pt" and "in". Identical units, unknown units or an
        /// unsupported pair fall through to the final return and give the input back unchanged.
        /// fromUnit must not be null, since Equals is called on it. toUnit is only dereferenced
        /// once fromUnit matches a known unit.
        /// </summary>
        public static decimal ConvertUnit(decimal value, string fromUnit, string toUnit)
        {
            if (fromUnit.Equals("cm"))
            {
                if (toUnit.Equals("pt"))
                {
                    return CentimetersToPoints(value);
                }

                if (toUnit.Equals("in"))
                {
                    return CentimetersToInches(value);
                }
            }
            else if (fromUnit.Equals("pt"))
            {
                if (toUnit.Equals("cm"))
                {
                    return PointsToCentimeters(value);
                }

                if (toUnit.Equals("in"))
                {
                    return PointsToInches(value);
                }
            }
            else if (fromUnit.Equals("in"))
            {
                if (toUnit.Equals("cm"))
                {
                    return InchesToCentimeters(value);
                }

                if (toUnit.Equals("pt"))
                {
                    return InchesToPoints(value);
                }
            }

            return value;
        }

        /// <summary>
        ///     Get AutoShape Angle
        /// </summary>
        /// <param name="shp"></param>
        /// <returns>Angle in Radians</returns>
        public static double GetAngle(Microsoft.Office.Interop.PowerPoint.Shape shp)
        {
            // Derives the angle in radians from the first adjustment value of the shape. For a
            // wide shape the angle is atan(2 * adj1); otherwise adj1 is first scaled by width /
            // height. Example: width 100, height 200 and adj1 of 1 give atan(2 * 1 * 100 / 200) =
            // atan(1). A shape with no adjustments, or any failure, also gives atan(1). The
            // adjustments object is released in every case.
            Microsoft.Office.Interop.PowerPoint.Adjustments adjustments = null;
            try
            {
                var width = shp.Width;
                var height = shp.Height;
                adjustments = shp.Adjustments;
                if (adjustments.Count > 0)
                {
                    var adj1 = adjustments[1];
                    if (width > height)
                    {
                        return Math.Atan(2f * adj1);
                    }

                    return Math.Atan(2f * adj1 * width / height);
                }
            }
            catch
            {
            }
            finally
            {
                if (adjustments != null)
                {
                    Marshal.ReleaseComObject(adjustments);
                }
            }

            return Math.Atan(1d);
        }

        /// <summary>
        ///     Set AutoShape Angle
        /// </summary>
        /// <param name="shp"></param>
        /// <param name="angle">Value in Radians</param>
        public static void SetAngle(Microsoft.Office.Interop.PowerPoint.Shape shp, double angle)
        {
            // Inverse of GetAngle: it solves the same formula for the first adjustment value.
            // Example: width 100, height 200 and angle atan(1) give tan / 2 * 200 / 100 = 1, which
            // GetAngle turns back into atan(1). The shape needs at least one adjustment, and
            // failures are not caught here.
            var width = shp.Width;
            var height = shp.Height;
            if (width > height)
            {
                shp.Adjustments[1] = (float) Math.Tan(angle) / 2;
            }
            else
            {
                shp.Adjustments[1] = (float) Math.Tan(angle) / 2 * height / width;
            }
        }

        /// <summary>
        /// Returns the SlideID of the first slide in the active window's selection. It returns 0
        /// when there is no window, selection, slide range or slide, or when any step throws. Each
        /// COM object is released in reverse order of acquisition. The 0 result pairs with
        /// SelectSlideId, which ignores ids of 0 or less.
        /// </summary>
        public static int GetCurrentSlideId()
        {
            var slideId = 0;
            Microsoft.Office.Interop.PowerPoint.DocumentWindow window = null;
            try
            {
                window = PptApp.ActiveWindow;
            }
            catch
            {
            }

            if (window != null)
            {
                Microsoft.Office.Interop.PowerPoint.Selection selection = null;
                try
                {
                    selection = window.Selection;
                }
                catch
                {
                }

                if (selection != null)
                {
                    SlideRange sldRange = null;
                    try
                    {
                        sldRange = selection.SlideRange;
                    }
                    catch
                    {
                    }

                    if (sldRange != null)
                    {
                        Slide sld = null;
                        try
                        {
                            sld = sldRange[1];
                        }
                        catch
                        {
                        }

                        if (sld != null)
                        {
                            try
                            {
                                slideId = sld.SlideID;
                            }
                            catch
                            {
                            }

                            Marshal.ReleaseComObject(sld);
                        }

                        Marshal.ReleaseComObject(sldRange);
                    }

                    Marshal.ReleaseComObject(selection);
                }

                Marshal.ReleaseComObject(window);
            }

            return slideId;
        }

        /// <summary>
        /// Selects the slide with the given SlideID in the active presentation. Ids of 0 or less
        /// return at once; this covers the 0 that GetCurrentSlideId returns when nothing was found.
        /// A missing presentation, an unknown id or a failing Select is swallowed, and each object
        /// obtained is released.
        /// </summary>
        public static void SelectSlideId(int slideId)
        {
            if (slideId <= 0)
            {
                return;
            }

            Microsoft.Office.Interop.PowerPoint.Presentation prs = null;
            try
            {
                prs = PptApp.ActivePresentation;
            }
            catch
            {
            }

            if (prs != null)
            {
                Slides slds = null;
                try
                {
                    slds = prs.Slides;
                }
                catch
                {
                }

                if (slds != null)
                {
                    Slide sld = null;
                    try
                    {
                        sld = slds.FindBySlideID(slideId);
                    }
                    catch
                    {
                    }

                    if (sld != null)
                    {
                        try
                        {
                            sld.Select();
                        }
                        catch
                        {
                        }

                        Marshal.ReleaseComObject(sld);
                    }

                    Marshal.ReleaseComObject(slds);
                }

                Marshal.ReleaseComObject(prs);
            }
        }

        /// <summary>
        /// Returns the name of the custom layout used by the shape's parent slide. It returns ""
        /// when the parent is not a slide or anything else fails. The finally block releases the
        /// layout and the slide after the return value has been taken.
        /// </summary>
        public static string GetCustomLayoutName(Microsoft.Office.Interop.PowerPoint.Shape shp)
        {
            Slide sld = null;
            CustomLayout lt = null;
            try
            {
                sld = shp.Parent;
                lt = sld.CustomLayout;
                return lt.Name;
            }
            catch
            {
                return "";
            }
            finally
            {
                if (lt != null)
                {
                    Marshal.ReleaseComObject(lt);
                }

                if (sld != null)
                {
                    Marshal.ReleaseComObject(sld);
                }
            }
        }

        /// <summary>
        /// Returns MatchingName when the argument is a CustomLayout. Otherwise, if the object can
        /// be viewed as a Master, it returns that master's Name; failing both, it returns "".
        /// </summary>
        public static string GetCustomLayoutMatchingName(CustomLayout layout)
        {
            var lt = layout as Microsoft.Office.Interop.PowerPoint.CustomLayout;
            var matchingName = "";
            if (lt != null)
            {
                matchingName = lt.MatchingName;
            }
            else
            {
                var sm = (object) layout as Microsoft.Office.Interop.PowerPoint.Master;
                if (sm != null)
                {
                    matchingName = sm.Name;
                }
            }

            return matchingName;
        }

        /// <summary>
        /// Returns the bounding box of all shapes in the range in points (Left, Top, Width,
        /// Height). A single shape is measured directly. Several shapes are grouped, measured and
        /// ungrouped; the caller's range is then released and replaced with the ungrouped range, so
        /// the caller must keep using the variable passed by ref. If grouping throws
        /// UnauthorizedAccessException, the fallback below measures through temporary rectangles.
        /// RectangleF.Empty is returned only if that fallback fails too.
        /// </summary>
        public static RectangleF GetShapeRangeDimensions(ref ShapeRange shprng)
        {
            Microsoft.Office.Interop.PowerPoint.Shape grpshp = null;
            try
            {
                RectangleF dimensions;
                if (shprng.Count == 1)
                {
                    grpshp = shprng[1];

                    dimensions = new RectangleF(grpshp.Left, grpshp.Top, grpshp.Width, grpshp.Height);
                }
                else
                {
                    grpshp = shprng.Group();

                    dimensions = new RectangleF(grpshp.Left, grpshp.Top, grpshp.Width, grpshp.Height);

                    // Make sure a range is not yielder to the originally passed variable, in case the code later revolves around the same range object being passed
                    Marshal.ReleaseComObject(shprng);
                    shprng = grpshp.Ungroup();
                }

                return dimensions;
            }
            catch (UnauthorizedAccessException)
            {
                // Fallback for ranges PowerPoint refuses to group. A shape that is a placeholder,
                // table, chart, diagram or SmartArt, or that carries a non-empty value for the tag
                // checked below, gets a rectangle with the same bounds and z-order; that rectangle
                // is grouped in its place. Other shapes take part as themselves. shapeIds keeps
                // the original ids in range order, and shapeId2TmpShapeId links each original to
                // its rectangle.
                Microsoft.Office.Interop.PowerPoint.Slide sld = null;
                Microsoft.Office.Interop.PowerPoint.Shapes shps = null;
                Microsoft.Office.Interop.PowerPoint.ShapeRange tmpRange = null;
                Microsoft.Office.Interop.PowerPoint.Shape tmpGroup = null;
                try
                {
                    sld = shprng.Parent;
                    shps = sld.Shapes;

                    // Assemble temporary list
                    var nonLockedShapeIds = new List<int>();
                    var shapeIds = new List<int>();
                    var shapeId2TmpShapeId = new Dictionary<int, int>();
                    for (var idx = 1; idx <= shprng.Count; idx++)
                    {
                        Microsoft.Office.Interop.PowerPoint.Shape shp = null;
                        Microsoft.Office.Interop.PowerPoint.Shape tmpShp = null;
                        Microsoft.Office.Interop.PowerPoint.Tags tgs = null;
                        try
                        {
                            // A shape that throws here is logged and left out of the grouped set,
                            // though its id may already have been added to shapeIds.
                            shp = shprng[idx];
                            tgs = shp.Tags;
                            shapeIds.Add(shp.Id);
                            if (shp.Type == Microsoft.Office.Core.MsoShapeType.msoPlaceholder ||
                                shp.Type == Microsoft.Office.Core.MsoShapeType.msoTable ||
                                shp.Type == Microsoft.Office.Core.MsoShapeType.msoChart ||
                                shp.Type == Microsoft.Office.Core.MsoShapeType.msoDiagram ||
                                shp.Type == Microsoft.Office.Core.MsoShapeType.msoSmartArt ||
                                tgs["THINKCELLSHAPEDONOTDELETE"] != "")
                            {
                                tmpShp = shps.AddShape(Microsoft.Office.Core.MsoAutoShapeType.msoShapeRectangle,
                                                       shp.Left, shp.Top, shp.Width, shp.Height);
                                // The rectangle takes the original's z-order position, so its
                                // later position shows where the original belongs after grouping
                                // and ungrouping.
                                SetZOrderPosition(tmpShp, shp.ZOrderPosition);
                                shapeId2TmpShapeId.Add(shp.Id, tmpShp.Id);
                                nonLockedShapeIds.Add(tmpShp.Id);
                            }
                            else
                            {
                                nonLockedShapeIds.Add(shp.Id);
                            }
                        }
                        catch (Exception ex)
                        {
                            UiHelpers.LogError(ex);
                        }
                        finally
                        {
                            if (tgs != null)
                            {
                                Marshal.ReleaseComObject(tgs);
                            }

                            if (tmpShp != null)
                            {
                                Marshal.ReleaseComObject(tmpShp);
                            }

                            if (shp != null)
                            {
                                Marshal.ReleaseComObject(shp);
                            }
                        }
                    }

                    // Create temporary shape range
                    var idxs = new List<int>();
                    // Shapes.Range takes 1-based indexes, so the slide is scanned to turn the
                    // collected ids into indexes. The scan stops as soon as as many indexes as ids
                    // have been found.
                    for (var idx = 1; idx <= shps.Count; idx++)
                    {
                        var shp = shps[idx];
                        if (nonLockedShapeIds.Contains(shp.Id))
                        {
                            idxs.Add(idx);
                        }

                        Marshal.ReleaseComObject(shp);
                        if (idxs.Count == nonLockedShapeIds.Count)
                        {
                            break;
                        }
                    }

                    // The indexes come out in slide order, not in range order.
                    tmpRange = shps.Range(idxs.ToArray());

                    // Group to get dimensions
                    tmpGroup = tmpRange.Group();

                    // Each rectangle shares the bounds of the shape it replaces, so the group box
                    // equals the box of the original range.
                    var dimensions = new RectangleF(tmpGroup.Left, tmpGroup.Top, tmpGroup.Width, tmpGroup.Height);

                    // Delete current group
                    tmpGroup.Ungroup();

                    // Try to restore ZOrderPosition
                    foreach (var pair in shapeId2TmpShapeId)
                    {
                        // For each replaced shape, the slide is scanned for both the original and
                        // its rectangle, and shapes matching neither id are released during the
                        // scan. The original takes the rectangle's current z-order position. The
                        // rectangle is then deleted in the finally block, even if that move
                        // failed.
                        Microsoft.Office.Interop.PowerPoint.Shape shpVal = null;
                        Microsoft.Office.Interop.PowerPoint.Shape tmpShpVal = null;
                        try
                        {
                            // Find values
                            for (var idx = 1; idx <= shps.Count; idx++)
                            {
                                Microsoft.Office.Interop.PowerPoint.Shape shp = null;
                                shp = shps[idx];
                                if (shp.Id == pair.Key)
                                {
                                    shpVal = shp;
                                }
                                else if (shp.Id == pair.Value)
                                {
                                    tmpShpVal = shp;
                                }
                                else
                                {
                                    Marshal.ReleaseComObject(shp);
                                }

                                if (shpVal != null && tmpShpVal != null)
                                {
                                    break;
                                }
                            }

                            if (shpVal != null && tmpShpVal != null)
                            {
                                SetZOrderPosition(shpVal, tmpShpVal.ZOrderPosition);
                            }
                        }
                        catch (Exception ex)
                        {
                            UiHelpers.LogError(ex);
                        }
                        finally
                        {
                            if (tmpShpVal != null)
                            {
                                tmpShpVal.Delete();
                                Marshal.ReleaseComObject(tmpShpVal);
                            }

                            if (shpVal != null)
                            {
                                Marshal.ReleaseComObject(shpVal);
                            }
                        }
                    }

                    // Restore original shape range
                    var originalPosition2IdMap = new Dictionary<int, int>();
                    // Maps each original id still on the slide to its current index, so the
                    // caller's range can be rebuilt from the same shapes.
                    for (var idx = 1; idx <= shps.Count; idx++)
                    {
                        Microsoft.Office.Interop.PowerPoint.Shape shp = null;
                        try
                        {
                            shp = shps[idx];
                            if (shapeIds.Contains(shp.Id))
                            {
                                originalPosition2IdMap.Add(shp.Id, idx);
                            }
                        }
                        catch (Exception ex)
                        {
                            UiHelpers.LogError(ex);
                        }
                        finally
                        {
                            if (shp != null)
                            {
                                Marshal.ReleaseComObject(shp);
                            }
                        }
                    }

                    // Indexes are added in the order of shapeIds, so the new range keeps the order
                    // of the original range. Ids that are no longer found are dropped.
                    var idxs2 = new List<int>();
                    foreach (var id in shapeIds)
                    {
                        if (originalPosition2IdMap.ContainsKey(id))
                        {
                            idxs2.Add(originalPosition2IdMap[id]);
                        }
                    }

                    // Make sure a range is not yielder to the originally passed variable, in case the code later revolves around the same range object being passed
                    Marshal.ReleaseComObject(shprng);
                    shprng = shps.Range(idxs2.ToArray());

                    return dimensions;
                }
                catch (Exception ex)
                {
                    // A failure in the fallback is logged, and the method then returns
                    // RectangleF.Empty.
                    UiHelpers.LogError(ex);
                }
                finally
                {
                    if (tmpGroup != null)
                    {
                        Marshal.ReleaseComObject(tmpGroup);
                    }

                    if (tmpRange != null)
                    {
                        Marshal.ReleaseComObject(tmpRange);
                    }

                    if (shps != null)
                    {
                        Marshal.ReleaseComObject(shps);
                    }

                    if (sld != null)
                    {
                        Marshal.ReleaseComObject(sld);
                    }
                }
            }
            finally
            {
                if (grpshp != null)
                {
                    Marshal.ReleaseComObject(grpshp);
                }
            }

            return RectangleF.Empty;
        }

        /// <summary>
        /// Moves and resizes the range so its bounding box matches dimensions. It uses the same
        /// grouping and temporary-rectangle strategies as GetShapeRangeDimensions and replaces the
        /// caller's range in the same way. An empty range returns without changes, and other
        /// exceptions are logged rather than thrown. With checkShapeAspectRatio, shapes tagged with
        /// a keep-aspect-ratio mode are scaled with the group and then corrected by
        /// RestoreAspectRatios. This applies only to two or more shapes, since the single-shape
        /// path returns before any tags are read.
        /// </summary>
        public static void SetShapeRangeDimensions(ref ShapeRange shprng, RectangleF dimensions,
                                                   bool checkShapeAspectRatio = false)
        {
            List<Microsoft.Office.Interop.PowerPoint.Shape> rngshps = null;
            var restoreAspectRatioShapes = new Dictionary<Microsoft.Office.Interop.PowerPoint.Shape, KeepAspectRatioInfo>();
            Microsoft.Office.Interop.PowerPoint.Shape grpshp = null;
            try
            {
                if (shprng.Count == 0)
                {
                    return;
                }

                // A single shape is moved and sized directly. Its aspect ratio lock is cleared
                // before Width and Height are set, so that setting one side does not rescale the
                // other. The old lock state is put back at the end.
                if (shprng.Count == 1)
                {
                    grpshp = shprng[1];
                    if (grpshp.Left != dimensions.Left)
                    {
                        grpshp.Left = dimensions.Left;
                    }

                    if (grpshp.Top != dimensions.Top)
                    {
                        grpshp.Top = dimensions.Top;
                    }

                    var lar = grpshp.LockAspectRatio;
                    if (grpshp.LockAspectRatio != Microsoft.Office.Core.MsoTriState.msoFalse)
                    {
                        grpshp.LockAspectRatio = Microsoft.Office.Core.MsoTriState.msoFalse;
                    }

                    if (grpshp.Width != dimensions.Width)
                    {
                        grpshp.Width = dimensions.Width;
                    }

                    if (grpshp.Height != dimensions.Height)
                    {
                        grpshp.Height = dimensions.Height;
                    }

                    if (grpshp.LockAspectRatio != lar)
                    {
                        grpshp.LockAspectRatio = lar;
                    }

                    return;
                }

                // Each shape returned by GetAllShapes that has a non-empty keep tag records its
                // mode, with KeepHeight passed to ParseEnum as the fallback. It also records its
                // width-to-height ratio, measured through RotatedShape before the resize. A shape
                // whose tag cannot be read is logged and skipped. All returned shapes are released
                // in the outer finally block.
                if (checkShapeAspectRatio)
                {
                    // Fit to dimension but keep aspect ratio
                    rngshps = GetAllShapes(shprng);
                    foreach (var rngshp in rngshps)
                    {
                        Microsoft.Office.Interop.PowerPoint.Tags tgs = null;
                        try
                        {
                            tgs = rngshp.Tags;
                            var keepAr = tgs["RENDAVO_KEEP_ASPECT_RATIO"];
                            if (!string.IsNullOrWhiteSpace(keepAr))
                            {
                                var mode = FileHelpers.ParseEnum(keepAr, KeepAspectRatioMode.KeepHeight);
                                var rShp = new RotatedShape(rngshp);
                                var ratio = rShp.Width / rShp.Height;
                                restoreAspectRatioShapes.Add(rngshp, new KeepAspectRatioInfo(mode, ratio));
                            }
                        }
                        catch (Exception ex)
                        {
                            UiHelpers.LogError(ex);
                        }
                        finally
                        {
                            if (tgs != null)
                            {
                                Marshal.ReleaseComObject(tgs);
                            }
                        }
                    }
                }

                // The group is moved before it is resized. Ungrouping then yields the same shapes,
                // which replace the caller's range.
                grpshp = shprng.Group();
                if (grpshp.Left != dimensions.Left)
                {
                    grpshp.Left = dimensions.Left;
                }

                if (grpshp.Top != dimensions.Top)
                {
                    grpshp.Top = dimensions.Top;
                }

                if (grpshp.Width != dimensions.Width)
                {
                    grpshp.Width = dimensions.Width;
                }

                if (grpshp.Height != dimensions.Height)
                {
                    grpshp.Height = dimensions.Height;
                }

                // Make sure a range is not yielder to the originally passed variable, in case the code later revolves around the same range object being passed
                Marshal.ReleaseComObject(shprng);
                shprng = grpshp.Ungroup();
            }
            catch (UnauthorizedAccessException)
            {
                // Fallback for when grouping is refused, as in GetShapeRangeDimensions. Here the
                // temporary group is resized, and each original then takes over its rectangle's
                // new bounds and z-order position.
                Microsoft.Office.Interop.PowerPoint.Slide sld = null;
                Microsoft.Office.Interop.PowerPoint.Shapes shps = null;
                Microsoft.Office.Interop.PowerPoint.ShapeRange tmpRange = null;
                Microsoft.Office.Interop.PowerPoint.Shape tmpGroup = null;
                try
                {
                    sld = shprng.Parent;
                    shps = sld.Shapes;

                    // Assemble temporary list
                    var nonLockedShapeIds = new List<int>();
                    var shapeIds = new List<int>();
                    var shapeId2TmpShapeId = new Dictionary<int, int>();
                    for (var idx = 1; idx <= shprng.Count; idx++)
                    {
                        Microsoft.Office.Interop.PowerPoint.Shape shp = null;
                        Microsoft.Office.Interop.PowerPoint.Shape tmpShp = null;
                        Microsoft.Office.Interop.PowerPoint.Tags tgs = null;
                        try
                        {
                            shp = shprng[idx];
                            tgs = shp.Tags;
                            shapeIds.Add(shp.Id);
                            if (shp.Type == Microsoft.Office.Core.MsoShapeType.msoPlaceholder ||
                                shp.Type == Microsoft.Office.Core.MsoShapeType.msoTable ||
                                shp.Type == Microsoft.Office.Core.MsoShapeType.msoChart ||
                                shp.Type == Microsoft.Office.Core.MsoShapeType.msoDiagram ||
                                shp.Type == Microsoft.Office.Core.MsoShapeType.msoSmartArt ||
                                tgs["THINKCELLSHAPEDONOTDELETE"] != "")
                            {
                                tmpShp = shps.AddShape(Microsoft.Office.Core.MsoAutoShapeType.msoShapeRectangle,
                                                       shp.Left, shp.Top, shp.Width, shp.Height);
                                SetZOrderPosition(tmpShp, shp.ZOrderPosition);
                                shapeId2TmpShapeId.Add(shp.Id, tmpShp.Id);
                                nonLockedShapeIds.Add(tmpShp.Id);
                            }
                            else
                            {
                                nonLockedShapeIds.Add(shp.Id);
                            }
                        }
                        catch (Exception ex)
                        {
                            UiHelpers.LogError(ex);
                        }
                        finally
                        {
                            if (tgs != null)
                            {
                                Marshal.ReleaseComObject(tgs);
                            }

                            if (tmpShp != null)
                            {
                                Marshal.ReleaseComObject(tmpShp);
                            }

                            if (shp != null)
                            {
                                Marshal.ReleaseComObject(shp);
                            }
                        }
                    }

                    // Create temporary shape range
                    var idxs = new List<int>();
                    for (var idx = 1; idx <= shps.Count; idx++)
                    {
                        var shp = shps[idx];
                        if (nonLockedShapeIds.Contains(shp.Id))
                        {
                            idxs.Add(idx);
                        }

                        Marshal.ReleaseComObject(shp);
                        if (idxs.Count == nonLockedShapeIds.Count)
                        {
                            break;
                        }
                    }

                    tmpRange = shps.Range(idxs.ToArray());

                    // Group and resize
                    tmpGroup = tmpRange.Group();
                    // Resizing the group scales every member, so each rectangle ends with the
                    // bounds its original should get.
                    if (tmpGroup.Left != dimensions.Left)
                    {
                        tmpGroup.Left = dimensions.Left;
                    }

                    if (tmpGroup.Top != dimensions.Top)
                    {
                        tmpGroup.Top = dimensions.Top;
                    }

                    if (tmpGroup.Width != dimensions.Width)
                    {
                        tmpGroup.Width = dimensions.Width;
                    }

                    if (tmpGroup.Height != dimensions.Height)
                    {
                        tmpGroup.Height = dimensions.Height;
                    }

                    // Delete current group
                    tmpGroup.Ungroup();

                    // Restore original shape from temporary shapes
                    foreach (var pair in shapeId2TmpShapeId)
                    {
                        // The original's aspect lock is cleared while it copies its rectangle's
                        // Left, Top, Width and Height, so both sides can change independently. The
                        // lock is then restored and the z-order position copied. Only after that
                        // is the rectangle deleted in the finally block.
                        Microsoft.Office.Interop.PowerPoint.Shape shpVal = null;
                        Microsoft.Office.Interop.PowerPoint.Shape tmpShpVal = null;
                        try
                        {
                            // Find values
                            for (var idx = 1; idx <= shps.Count; idx++)
                            {
                                Microsoft.Office.Interop.PowerPoint.Shape shp = null;
                                shp = shps[idx];
                                if (shp.Id == pair.Key)
                                {
                                    shpVal = shp;
                                }
                                else if (shp.Id == pair.Value)
                                {
                                    tmpShpVal = shp;
                                }
                                else
                                {
                                    Marshal.ReleaseComObject(shp);
                                }

                                if (shpVal != null && tmpShpVal != null)
                                {
                                    break;
                                }
                            }

                            if (shpVal != null && tmpShpVal != null)
                            {
                                var lar = shpVal.LockAspectRatio;
                                if (shpVal.LockAspectRatio != Microsoft.Office.Core.MsoTriState.msoFalse)
                                {
                                    shpVal.LockAspectRatio = Microsoft.Office.Core.MsoTriState.msoFalse;
                                }

                                if (shpVal.Left != tmpShpVal.Left)
                                {
                                    shpVal.Left = tmpShpVal.Left;
                                }

                                if (shpVal.Top != tmpShpVal.Top)
                                {
                                    shpVal.Top = tmpShpVal.Top;
                                }

                                if (shpVal.Width != tmpShpVal.Width)
                                {
                                    shpVal.Width = tmpShpVal.Width;
                                }

                                if (shpVal.Height != tmpShpVal.Height)
                                {
                                    shpVal.Height = tmpShpVal.Height;
                                }

                                if (shpVal.LockAspectRatio != lar)
                                {
                                    shpVal.LockAspectRatio = lar;
                                }

                                SetZOrderPosition(shpVal, tmpShpVal.ZOrderPosition);
                            }
                        }
                        catch (Exception ex)
                        {
                            UiHelpers.LogError(ex);
                        }
                        finally
                        {
                            if (tmpShpVal != null)
                            {
                                tmpShpVal.Delete();
                                Marshal.ReleaseComObject(tmpShpVal);
                            }

                            if (shpVal != null)
                            {
                                Marshal.ReleaseComObject(shpVal);
                            }
                        }
                    }

                    // Restore original shape range
                    var originalPosition2IdMap = new Dictionary<int, int>();
                    for (var idx = 1; idx <= shps.Count; idx++)
                    {
                        Microsoft.Office.Interop.PowerPoint.Shape shp = null;
                        try
                        {
                            shp = shps[idx];
                            if (shapeIds.Contains(shp.Id))
                            {
                                originalPosition2IdMap.Add(shp.Id, idx);
                            }
                        }
                        catch (Exception ex)
                        {
                            UiHelpers.LogError(ex);
                        }
                        finally
                        {
                            if (shp != null)
                            {
                                Marshal.ReleaseComObject(shp);
                            }
                        }
                    }

                    var idxs2 = new List<int>();
                    foreach (var id in shapeIds)
                    {
                        if (originalPosition2IdMap.ContainsKey(id))
                        {
                            idxs2.Add(originalPosition2IdMap[id]);
                        }
                    }

                    // Make sure a range is not yielder to the originally passed variable, in case the code later revolves around the same range object being passed
                    Marshal.ReleaseComObject(shprng);
                    // As above, the rebuilt range keeps the original order and replaces the
                    // caller's range.
                    shprng = shps.Range(idxs2.ToArray());
                }
                catch (Exception ex)
                {
                    UiHelpers.LogError(ex);
                }
                finally
                {
                    if (tmpGroup != null)
                    {
                        Marshal.ReleaseComObject(tmpGroup);
                    }

                    if (tmpRange != null)
                    {
                        Marshal.ReleaseComObject(tmpRange);
                    }

                    if (shps != null)
                    {
                        Marshal.ReleaseComObject(shps);
                    }

                    if (sld != null)
                    {
                        Marshal.ReleaseComObject(sld);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any other error from the direct grouping paths is logged and not rethrown.
                UiHelpers.LogError(ex);
            }
            finally
            {
                if (grpshp != null)
                {
                    Marshal.ReleaseComObject(grpshp);
                }

                // Runs even after the early returns or an error, so any recorded shapes are
                // corrected. The collected shapes are the dictionary keys, so they are released
                // only after this call.
                RestoreAspectRatios(restoreAspectRatioShapes);

                if (rngshps != null)
                {
                    foreach (var rngshp in rngshps)
                    {
                        Marshal.ReleaseComObject(rngshp);
                    }
                }
            }
        }

        /// <summary>
        /// Corrects each recorded shape after a group resize, measuring through RotatedShape.
        /// KeepWidth recomputes the height from the current width and the saved ratio, then shifts
        /// Top so the vertical centre stays in place. KeepHeight does the same for the width and
        /// Left. Any other mode leaves the size unchanged. A failing shape is logged, and the
        /// remaining shapes are still processed.
        /// </summary>
        private static void RestoreAspectRatios(Dictionary<Microsoft.Office.Interop.PowerPoint.Shape, KeepAspectRatioInfo> restoreAspectRatioShapes)
        {
            // Restore aspect ratios
            foreach (var rngshp in restoreAspectRatioShapes.Keys)
            {
                try
                {
                    // The lock is cleared only when it is msoTrue, so that setting one side does
                    // not rescale the other; it is put back afterwards.
                    var lar = rngshp.LockAspectRatio;
                    if (lar == Microsoft.Office.Core.MsoTriState.msoTrue)
                    {
                        rngshp.LockAspectRatio = Microsoft.Office.Core.MsoTriState.msoFalse;
                    }

                    var rShp = new RotatedShape(rngshp);
                    var rai = restoreAspectRatioShapes[rngshp];
                    switch (rai.Mode)
                    {
                        case KeepAspectRatioMode.KeepWidth:
                            // Example: width 100, ratio 2 and height 80 give a height of 50. Top
                            // then grows by (80 - 50) / 2 = 15, which keeps the centre in place.
                            var originalHeight = rShp.Height;
                            rShp.Height = rShp.Width / rai.Ratio;
                            rShp.Top -= (rShp.Height - originalHeight) / 2;
                            break;
                        case KeepAspectRatioMode.KeepHeight:
                            // Example: height 60, ratio 2 and width 100 give a width of 120. Left
                            // then drops by (120 - 100) / 2 = 10.
                            var originalWidth = rShp.Width;
                            rShp.Width = rShp.Height * rai.Ratio;
                            rShp.Left -= (rShp.Width - originalWidth) / 2;
                            break;
                    }

                    if (rngshp.LockAspectRatio != lar)
                    {
                        rngshp.LockAspectRatio = lar;
                    }
                }
                catch (Exception ex)
                {
                    UiHelpers.LogError(ex);
                }
            }
        }
    }
}
