using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Management;
using System.Windows.Forms;
using System.Reflection;
using System.Windows;
using System.Runtime.InteropServices;
using System.Text;
using System.ServiceProcess;
using System.Drawing;
using DevExpress.Utils.Html;
using DevExpress.XtraEditors;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using NamedPipeWrapper;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using telteZo.Properties;
using telteZo.Resources;
using System.Media;
namespace telteZo.Helpers
{
    /// <summary>
    /// Contains static helper methods to manage PowerPoint.
    /// </summary>
    public static partial class PowerPointHelpers
    {
        #region Private Fields

        #endregion
        #region Public Methods

        /// <summary>
        /// Runs a macro in the specified PPTM file.
        /// </summary>
        /// <param name="pptm">The name of the macro enabled file including absolute path.</param>
        /// <param name="command">The macro to run including namespace.</param>
        /// <param name="silent">Set to <c>true</c> to not display error messages.</param>
        /// <returns><c>true</c> unless an error occurred.</returns>
        public static bool RunMacro(string pptm, string command, bool silent = false)
        {
            // avoid macro security
            MsoAutomationSecurity security = 0;
            // Security is 0 until read here, and the finally block restores it only when it is
            // non-zero, so a failed read never overwrites the user's setting.
            try
            {
                security = PptApp.AutomationSecurity;
                // Low security lets the macro file open and run without a prompt or a block.
                PptApp.AutomationSecurity = MsoAutomationSecurity.msoAutomationSecurityLow;
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }

            // Run expects the file name only, without the path, as the prefix of the macro name.
            string pptmName = Alphaleonis.Win32.Filesystem.Path.GetFileName(pptm);

            Presentations presentations = null;
            Presentation p = null;
            try
            {
                presentations = PptApp.Presentations;
                // The arguments are the file, read-only, untitled and with-window flags; passing
                // msoFalse for the window flag opens the file without a visible window.
                p = presentations.Open(pptm, MsoTriState.msoFalse, MsoTriState.msoFalse, MsoTriState.msoFalse);

                // Run takes a by-ref argument array, so one missing value is passed when the macro
                // needs no parameters.
                object[] args = { Type.Missing };
                // The qualified name has the form "File.pptm!Module.Macro".
                PptApp.Run(pptmName + "!" + command, ref args);
                return true;
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
                if (!silent)
                {
                    // The message shows whether or not logging worked, unless the caller asked for
                    // silence.
                    UiHelpers.ShowError(string.Format(resources.GetString("RunMacro_Error"), command, pptmName), FormLocation.NearCursor);
                }
                return false;
            }
            finally
            {
                // The file is closed and its COM objects released even when the macro throws, so
                // no hidden copy stays open.
                if (p != null)
                {
                    p.Close();
                    Marshal.ReleaseComObject(p);
                }
                if (presentations != null)
                {
                    Marshal.ReleaseComObject(presentations);
                }

                // restore macro security
                if (security != 0)
                {
                    try
                    {
                        PptApp.AutomationSecurity = security;
                    }
                    catch (Exception ex)
                    {
                        UiHelpers.LogError(ex);
                    }
                }
            }
        }

        /// <summary>
        /// Does a brute-force focus reset of the PowerPoint window.
        /// </summary>
        public static void ResetFocus()
        {
            if (PptApp != null)
            {
                IntPtr pptHwnd = (IntPtr)PptApp.HWND;
                // Bringing the desktop forward first makes the second call a real change of
                // foreground window, so Windows applies it even when PowerPoint already looked
                // active.
                WindowHelpers.SetForegroundWindow(WindowHelpers.GetDesktopWindow());
                WindowHelpers.SetForegroundWindow(pptHwnd);
            }
        }

        /// <summary>
        /// Returns <c>true</c> if the current selection consists only of block arrows of minimum number specified in 
        /// <paramref name="minBlockArrows"/>.
        /// </summary>
        /// <param name="minBlockArrows">Specifies the minimum required number of block arrows in the selection.</param>
        /// <param name="showInfo">Set to <c>true</c> to display info messages.</param>
        public static bool HasBlockArrowSelection(int minBlockArrows, bool showInfo = true)
        {
            // No active window means no selection to inspect; the caller's showInfo decides
            // whether that is reported.
            if (!HasActiveWindow(showInfo, true))
            {
                return false;
            }

            // Only the lower bound on the shape count matters here; int.MaxValue leaves the upper
            // bound open.
            if (HasShapeSelection(minBlockArrows, int.MaxValue, false))
            {
                DocumentWindow wnd = PptApp.ActiveWindow;
                PowerPoint.Selection sel = wnd.Selection;

                // When shapes inside a group are selected, the child range holds them; otherwise
                // the top-level range is used.
                PowerPoint.ShapeRange shpRange = sel.HasChildShapeRange ? sel.ChildShapeRange : sel.ShapeRange;
                int blockArrowCount = 0;

                foreach (PowerPoint.Shape shp in shpRange)
                {
                    // Block arrows inside a group count toward the total, but a group itself never
                    // counts.
                    if (shp.Type == MsoShapeType.msoGroup)
                    {
                        // search a group
                        foreach (PowerPoint.Shape shp2 in GetGroupItems(shp))
                        {
                            if (IsBlockArrow(shp2))
                            {
                                blockArrowCount++;
                            }
                        }
                    }
                    else
                    {
                        if (IsBlockArrow(shp))
                        {
                            blockArrowCount++;
                        }
                    }

                    Marshal.ReleaseComObject(shp);
                }

                // Only the last selected shape is relevant for which shape is the master or not.
                PowerPoint.Shape lastShape = shpRange[shpRange.Count];
                bool isBlockArrow = IsBlockArrow(lastShape) && lastShape.Type != MsoShapeType.msoGroup;
                Marshal.ReleaseComObject(lastShape);

                Marshal.ReleaseComObject(shpRange);
                Marshal.ReleaseComObject(sel);
                Marshal.ReleaseComObject(wnd);

                if (!isBlockArrow)
                {
                    // This message is shown whatever showInfo says.
                    UiHelpers.ShowInformation(resources.GetString("HasBlockArrowSelection_InvalidMaster"), FormLocation.NearCursor, false);
                    return false;
                }

                // With groups expanded, the count can exceed the number of selected shapes, so a
                // single group holding two arrows can satisfy a minimum of two.
                if (blockArrowCount < minBlockArrows)
                {
                    if (showInfo)
                    {
                        UiHelpers.ShowInformation(string.Format(resources.GetString("HasBlockArrowSelection_SelectAtLeast"), minBlockArrows), FormLocation.NearCursor, false);
                    }
                    return false;
                }
                return true;
            }
            else
            {
                if (showInfo)
                {
                    UiHelpers.ShowInformation(string.Format(resources.GetString("HasBlockArrowSelection_SelectAtLeast"), minBlockArrows), FormLocation.NearCursor, false);
                }
                return false;
            }
        }

        /// <summary>
        /// Returns true if the specified shape is a block arrow.
        /// </summary>
        /// <param name="shp">A shape object.</param>
        public static bool IsBlockArrow(Microsoft.Office.Interop.PowerPoint.Shape shp)
        {
            // Only these eight autoshape types count; curved, bent and callout arrows are not
            // block arrows here.
            if ((shp.AutoShapeType == MsoAutoShapeType.msoShapeRightArrow) ||
                (shp.AutoShapeType == MsoAutoShapeType.msoShapeLeftArrow) ||
                (shp.AutoShapeType == MsoAutoShapeType.msoShapeUpArrow) ||
                (shp.AutoShapeType == MsoAutoShapeType.msoShapeDownArrow) ||
                (shp.AutoShapeType == MsoAutoShapeType.msoShapeLeftRightArrow) ||
                (shp.AutoShapeType == MsoAutoShapeType.msoShapeUpDownArrow) ||
                (shp.AutoShapeType == MsoAutoShapeType.msoShapeStripedRightArrow) ||
                (shp.AutoShapeType == MsoAutoShapeType.msoShapeNotchedRightArrow))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Returns <c>true</c> if the specified shape is a pentagon header; else <c>false</c>.
        /// </summary>
        /// <param name="shp">The shape to check.</param>
        public static bool IsPentagonHeader(Microsoft.Office.Interop.PowerPoint.Shape shp)
        {
            // Only freeform shapes with no autoshape type can be headers; the pentagon autoshape
            // itself is rejected here.
            if (shp.Type == MsoShapeType.msoFreeform && shp.AutoShapeType == MsoAutoShapeType.msoShapeNotPrimitive)
            {
                PowerPoint.ShapeNodes nodes = null;
                PowerPoint.ShapeNode nd = null;
                try
                {
                    nodes = shp.Nodes;
                    int nodeCount = nodes.Count;
                    // Between 5 and 13 nodes: five straight corners at the least, or corners mixed
                    // with curve nodes at the most.
                    if (nodeCount > 4 && nodeCount < 14)
                    {
                        // first check out if this is really a pentagon
                        List<PointF> corners = new List<PointF>();
                        int countBezierPoints = 0;
                        for (int i = 1; i <= nodeCount; i++)
                        {
                            nd = nodes[i];
                            // Each straight segment node adds its first point as a corner.
                            if (nd.SegmentType == MsoSegmentType.msoSegmentLine)
                            {
                                float[,] points = nd.Points;
                                corners.Add(new PointF(points[1, 1], points[1, 2]));
                            }
                            else if (nd.SegmentType == MsoSegmentType.msoSegmentCurve)
                            {
                                // Curve segments come as three nodes per corner; only the third of
                                // each run is taken as the corner point.
                                if (countBezierPoints < 2)
                                {
                                    countBezierPoints++;
                                }
                                else
                                {
                                    // there is one Bezier point per corner
                                    countBezierPoints = 0;
                                    float[,] points = nd.Points;
                                    corners.Add(new PointF(points[1, 1], points[1, 2]));
                                }
                            }
                            Marshal.ReleaseComObject(nd);
                        }
                        int rightAnglesCount = 0;
                        // A header has exactly five corners; any other count leaves the
                        // right-angle count at zero and returns false.
                        if (corners.Count == 5)
                        {
                            // should have the same starting and ending points
                            if (Math.Abs(corners[0].X - corners[4].X) < 0.1f)
                            {
                                // should have all right angles
                                if (Math.Abs(corners[0].X - corners[4].X) < 0.1f)
                                {
                                    for (int i = 1; i < 5; i++)
                                    {
                                        int currentIndex = i;
                                        int lastIndex = (i + 1) % 4;
                                        int preLastIndex = (i + 2) % 4;
                                        Vector currentPoint = new Vector(corners[currentIndex].X - corners[lastIndex].X, corners[currentIndex].Y - corners[lastIndex].Y);
                                        Vector lastPoint = new Vector(corners[lastIndex].X - corners[preLastIndex].X, corners[lastIndex].Y - corners[preLastIndex].Y);
                                        // AngleBetween gives a signed angle in degrees, so only
                                        // turns within 1 degree of +90 count.
                                        if (Math.Abs(Vector.AngleBetween(currentPoint, lastPoint) - 90) < 1)
                                        {
                                            rightAnglesCount++;
                                        }
                                    }
                                }
                            }
                        }
                        // Exactly two right angles are required; a rectangle-like outline with
                        // more is not a header.
                        return rightAnglesCount == 2;
                    }
                }
                catch
                {
                }
                finally
                {
                    // Release failures are ignored so the finally block can never throw over the
                    // result.
                    if (nodes != null)
                    {
                        // we need to:
                        // 1. Release node object
                        // 2. Release ShapeNodes object
                        try
                        {
                            Marshal.ReleaseComObject(nodes);
                        }
                        catch
                        {
                        }

                    }
                    if (nd != null)
                    {
                        try
                        {
                            Marshal.ReleaseComObject(nd);
                        }
                        catch
                        {
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the pentagon header that exactly fits onto given pentagon. 
        /// If multiple pentagon headers fit onto the pentagon it is unspecified which one is returned. 
        /// If no header fits, <c>null</c> is returned.
        /// </summary>
        /// <returns>The header shape or null.</returns>
        /// <param name="pentagon">The pentagon.</param>
        public static Microsoft.Office.Interop.PowerPoint.Shape FindPentagonHeader(Microsoft.Office.Interop.PowerPoint.Shape pentagon)
        {
            // Stays null when the pentagon does not sit directly on a slide or no header matches.
            Microsoft.Office.Interop.PowerPoint.Shape pentagonHeaderCand = null;

            // Parent is a Slide only for shapes placed directly on a slide; for other parents the
            // cast gives null and nothing is searched.
            Microsoft.Office.Interop.PowerPoint.Slide slide = pentagon.Parent as Microsoft.Office.Interop.PowerPoint.Slide;

            if (slide != null)
            {
                Microsoft.Office.Interop.PowerPoint.Shapes shps = slide.Shapes;

                foreach (Microsoft.Office.Interop.PowerPoint.Shape shp in shps)
                {
                    // Group members are searched as well, so a header inside a group can be found.
                    if (shp.Type == MsoShapeType.msoGroup)
                    {
                        // shape is group
                        foreach (Microsoft.Office.Interop.PowerPoint.Shape shp2 in GetGroupItems(shp))
                        {
                            if (IsPentagonHeader(shp2))
                            {
                                if (HeaderBelongsToPentagon(shp2, pentagon))
                                {
                                    // The matching shape is returned unreleased; the caller owns
                                    // it from here.
                                    pentagonHeaderCand = shp2;
                                    break;
                                }
                            }
                            Marshal.ReleaseComObject(shp2);
                        }

                        // The search ends at the first match, which makes the choice among several
                        // fitting headers depend on slide order.
                        if (pentagonHeaderCand != null)
                        {
                            Marshal.ReleaseComObject(shp);
                            break;
                        }
                    }
                    else
                    {
                        if (IsPentagonHeader(shp))
                        {
                            if (HeaderBelongsToPentagon(shp, pentagon))
                            {
                                // Returned unreleased, as the caller takes ownership.
                                pentagonHeaderCand = shp;
                                break;
                            }
                        }
                        Marshal.ReleaseComObject(shp);
                    }
                }
                Marshal.ReleaseComObject(shps);
                Marshal.ReleaseComObject(slide);
            }

            return pentagonHeaderCand;
        }

        /// <summary>
        /// Fixes the pentagon header to fit exactly onto the closest pentagon found.
        /// </summary>
        /// <param name="header">The shape to fix.</param>
        public static void FixPentagonHeader(Microsoft.Office.Interop.PowerPoint.Shape header)
        {
            // Only headers placed directly on a slide are searched; for other parents nothing
            // happens.
            Microsoft.Office.Interop.PowerPoint.Slide slide = header.Parent as Microsoft.Office.Interop.PowerPoint.Slide;

            if (slide != null)
            {
                Microsoft.Office.Interop.PowerPoint.Shapes shps = slide.Shapes;

                foreach (Microsoft.Office.Interop.PowerPoint.Shape shp in shps)
                {
                    if (shp.Type == MsoShapeType.msoGroup)
                    {
                        // shape is group
                        bool found = false;
                        // Each group member is tried, and the search stops at the first shape the
                        // helper reports as matching.
                        foreach (Microsoft.Office.Interop.PowerPoint.Shape shp2 in GetGroupItems(shp))
                        {
                            found = FixPentagonHeader(header, shp2);
                            if (found)
                            {
                                Marshal.ReleaseComObject(shp2);
                                break;
                            }
                            else
                            {
                                Marshal.ReleaseComObject(shp2);
                            }
                        }

                        if (found)
                        {
                            Marshal.ReleaseComObject(shp);
                            break;
                        }
                    }
                    else
                    {
                        if (FixPentagonHeader(header, shp))
                        {
                            Marshal.ReleaseComObject(shp);
                            break;
                        }
                        else
                        {
                            Marshal.ReleaseComObject(shp);
                        }
                    }
                }
                Marshal.ReleaseComObject(shps);
                Marshal.ReleaseComObject(slide);
            }
        }

        /// <summary>
        /// Asserts that the given header will be fixed correctly if the closest pentagon in the current slide is deleted.
        /// </summary>
        /// <returns><c>true</c> if the pentagon belongs to the header.</returns>
        private static bool HeaderBelongsToPentagon(Microsoft.Office.Interop.PowerPoint.Shape header, Microsoft.Office.Interop.PowerPoint.Shape pentagon)
        {
            // on which side of the header should be the pentagon?
            string direction;
            // An unrotated pentagon points right unless flipped, so its flat end, where the header
            // sits, is on the left; a rotation of 180 swaps the sides.
            if (pentagon.Rotation % 360 == 0)
            {
                // not rotated
                direction = pentagon.HorizontalFlip == MsoTriState.msoTrue ? "right" : "left";
            }
            else
            {
                // rotated
                direction = pentagon.HorizontalFlip == MsoTriState.msoTrue ? "left" : "right";
            }

            // The header matches when its top and its flat-side edge lie within 3 points of the
            // pentagon's; for "right" the right edges are compared, e.g. header 100+50 and
            // pentagon 90+60 both give 150.
            return ((direction == "left" && Math.Abs(header.Left - pentagon.Left) < 3) ||
                (direction == "right" && Math.Abs(header.Left + header.Width - pentagon.Left - pentagon.Width) < 3)) &&
                (Math.Abs(header.Top - pentagon.Top) < 3);
        }

        /// <summary>
        /// Fixes given pentagon header in case it belongs to the given shape.
        /// </summary>
        private static bool FixPentagonHeader(Microsoft.Office.Interop.PowerPoint.Shape header, Microsoft.Office.Interop.PowerPoint.Shape shp)
        {
            // Only pentagon autoshapes that are unrotated or turned by 180 are handled, because
            // the node maths below works in unrotated coordinates.
            if (shp.Type == MsoShapeType.msoAutoShape && shp.AutoShapeType == MsoAutoShapeType.msoShapePentagon &&
                        (shp.Rotation % 180 == 0 && HeaderBelongsToPentagon(header, shp)))
            {
                // Despite the name, this holds the largest Y coordinate of the header's nodes,
                // i.e. its bottom edge.
                float pentagonXMax = float.MinValue;

                PowerPoint.ShapeNodes nodes = header.Nodes;

                // delete excess nodes
                for (int i = nodes.Count; i > 0; i--)
                {
                    PowerPoint.ShapeNode nd = nodes[i];
                    pentagonXMax = Math.Max(pentagonXMax, nd.Points[1, 2]);
                    Marshal.ReleaseComObject(nd);
                    if (i > 2)
                    {
                        try
                        {
                            // A node that cannot be deleted is skipped; the trim at the end
                            // removes leftovers.
                            nodes.Delete(i);
                        }
                        catch
                        {
                        }
                    }
                }

                // at this point the nodes collection should have just two nodes
                // these two nodes define the header rectangle before fixing it

                float indentX;
                // The indent scales with the shorter side, e.g. an adjustment of 0.5 on a 200 by
                // 40 pentagon gives 20.
                if (shp.Height > shp.Width)
                {
                    // vertical pentagon
                    indentX = shp.Adjustments[1] * shp.Width;
                }
                else
                {
                    // horizontal pentagon
                    indentX = shp.Adjustments[1] * shp.Height;
                }
                // The tip narrows linearly toward the middle of the pentagon, e.g. indent 20,
                // height 100, top 0 and header bottom 25 gives 20 × (1 − 0.5) = 10.
                float adjustWidth = indentX * (1 - 2 * (pentagonXMax - shp.Top) / shp.Height);

                string direction;
                if (shp.Rotation % 360 == 0)
                {
                    // not rotated
                    direction = shp.HorizontalFlip == MsoTriState.msoTrue ? "right" : "left";
                }
                else
                {
                    // rotated
                    direction = shp.HorizontalFlip == MsoTriState.msoTrue ? "left" : "right";
                }

                float top = shp.Top;
                float left = shp.Left;
                float width = shp.Width;

                // change node coordinates so that the shape will fit the pentagon
                switch (direction)
                {
                    case "left":
                        nodes.Insert(2, MsoSegmentType.msoSegmentLine, MsoEditingType.msoEditingCorner, left + width - adjustWidth, pentagonXMax, 0, 0, 0, 0);
                        nodes.Insert(3, MsoSegmentType.msoSegmentLine, MsoEditingType.msoEditingCorner, left, pentagonXMax, 0, 0, 0, 0);
                        nodes.Insert(4, MsoSegmentType.msoSegmentLine, MsoEditingType.msoEditingCorner, left, top, 0, 0, 0, 0);
                        nodes.SetPosition(2, left + width - indentX, top);
                        nodes.SetPosition(1, left, top);
                        break;
                    case "right":
                        nodes.Insert(2, MsoSegmentType.msoSegmentLine, MsoEditingType.msoEditingCorner, left + width, pentagonXMax, 0, 0, 0, 0);
                        nodes.Insert(3, MsoSegmentType.msoSegmentLine, MsoEditingType.msoEditingCorner, left + adjustWidth, pentagonXMax, 0, 0, 0, 0);
                        nodes.Insert(4, MsoSegmentType.msoSegmentLine, MsoEditingType.msoEditingCorner, left + indentX, top, 0, 0, 0, 0);
                        nodes.SetPosition(2, left + width, top);
                        nodes.SetPosition(1, left + indentX, top);
                        break;
                }

                // delete potentially created excess nodes
                for (int i = nodes.Count; i > 5; i--)
                {
                    nodes.Delete(i);
                }

                Marshal.ReleaseComObject(nodes);
            }
            return false;
        }

        /// <summary>
        /// Returns <c>true</c> if the current selection consists only of process arrows of minimum number specified in 
        /// <paramref name="minProcessArrows"/>.
        /// </summary>
        /// <param name="minProcessArrows">Specifies the minimum required number of process arrows in the selection.</param>
        /// <param name="showInfo">Set to <c>true</c> to display info messages.</param>
        public static bool HasProcessArrowSelection(int minProcessArrows = 1, bool showInfo = true)
        {
            if (!HasActiveWindow(showInfo, true))
            {
                return false;
            }

            // As with block arrows, the lower bound is the minimum and the upper bound is left
            // open.
            if (HasShapeSelection(minProcessArrows, int.MaxValue, false))
            {
                DocumentWindow wnd = PptApp.ActiveWindow;
                PowerPoint.Selection sel = wnd.Selection;

                PowerPoint.ShapeRange shpRange = sel.HasChildShapeRange ? sel.ChildShapeRange : sel.ShapeRange;
                int processArrowCount = 0;

                foreach (PowerPoint.Shape shp in shpRange)
                {
                    // Process arrows inside a group count, but the group itself does not.
                    if (shp.Type == MsoShapeType.msoGroup)
                    {
                        // search a group
                        foreach (PowerPoint.Shape shp2 in GetGroupItems(shp))
                        {
                            if (IsProcessArrow(shp2))
                            {
                                processArrowCount++;
                            }
                        }
                    }
                    else
                    {
                        if (IsProcessArrow(shp))
                        {
                            processArrowCount++;
                        }
                    }

                    Marshal.ReleaseComObject(shp);
                }

                // Only the last selected shape is relevant for which shape is the master or not.
                PowerPoint.Shape lastShape = shpRange[shpRange.Count];
                bool isProcessArrow = IsProcessArrow(lastShape) && lastShape.Type != MsoShapeType.msoGroup;
                Marshal.ReleaseComObject(lastShape);

                Marshal.ReleaseComObject(shpRange);
                Marshal.ReleaseComObject(sel);
                Marshal.ReleaseComObject(wnd);

                if (!isProcessArrow)
                {
                    // Shown regardless of showInfo.
                    UiHelpers.ShowInformation(resources.GetString("HasProcessArrowSelection_InvalidMaster"), FormLocation.NearCursor, false);
                    return false;
                }

                if (processArrowCount < minProcessArrows)
                {
                    if (showInfo)
                    {
                        UiHelpers.ShowInformation(string.Format(resources.GetString("HasProcessArrowSelection_SelectAtLeast"), minProcessArrows), FormLocation.NearCursor, false);
                    }
                    return false;
                }
                return true;
            }
            else
            {
                if (showInfo)
                {
                    UiHelpers.ShowInformation(string.Format(resources.GetString("HasProcessArrowSelection_SelectAtLeast"), minProcessArrows), FormLocation.NearCursor, false);
                }
                return false;
            }
        }

        /// <summary>
        /// Returns true if the specified shape is a process arrow.
        /// </summary>
        /// <param name="shp">A shape object.</param>
        public static bool IsProcessArrow(Microsoft.Office.Interop.PowerPoint.Shape shp)
        {
            // Pentagons and chevrons are the only process arrows; the check reads only the
            // autoshape type.
            if ((shp.AutoShapeType == MsoAutoShapeType.msoShapePentagon) ||
                (shp.AutoShapeType == MsoAutoShapeType.msoShapeChevron))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Returns <c>true</c> if specified shape is an elbow arrow.
        /// </summary>
        public static bool IsElbowConnector(Microsoft.Office.Interop.PowerPoint.Shape shp)
        {
            Microsoft.Office.Interop.PowerPoint.Adjustments adj = null;
            Microsoft.Office.Interop.PowerPoint.ConnectorFormat cformat = null;

            try
            {
                // Reading these properties throws for some shape kinds, which the catch turns into
                // false.
                adj = shp.Adjustments;
                cformat = shp.ConnectorFormat;

                // An elbow connector counts only when it has at least one adjustment handle.
                return shp.Connector == MsoTriState.msoTrue && cformat.Type == MsoConnectorType.msoConnectorElbow && adj.Count > 0;
            }
            catch
            {
                return false;
            }
            finally
            {
                if (cformat != null)
                {
                    try
                    {
                        Marshal.ReleaseComObject(cformat);
                    }
                    catch
                    {
                    }
                }
                if (adj != null)
                {
                    try
                    {
                        Marshal.ReleaseComObject(adj);
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the shape is a group.
        /// </summary>
        /// <returns><c>true</c> if the shape is a group, else <c>false</c>.</returns>
        /// <param name="shp">Shape.</param>
        public static bool IsGroup(Microsoft.Office.Interop.PowerPoint.Shape shp)
        {
            try
            {
                // Some shapes throw when Type is read; those count as not a group.
                return shp.Type == MsoShapeType.msoGroup;
            }
            catch
            {
                // unknown
            }
            return false;
        }

        /// <summary>
        /// Gets a value indicating whether the shape is a placeholder for an object that indicates the title or subtitle of the slide.
        /// </summary>
        /// <returns><c>true</c> if the shape is a title placeholder, else <c>false</c>.</returns>
        /// <param name="shp">Shape.</param>
        public static bool IsTitlePlaceholder(Microsoft.Office.Interop.PowerPoint.Shape shp)
        {
            Microsoft.Office.Interop.PowerPoint.PlaceholderFormat plh = null;
            try
            {
                // Shapes that are not placeholders throw here, which ends up as false.
                plh = shp.PlaceholderFormat;
                // Title, centred title and vertical title all count; subtitle placeholders do not.
                if (plh.Type == Microsoft.Office.Interop.PowerPoint.PpPlaceholderType.ppPlaceholderTitle ||
                    plh.Type == Microsoft.Office.Interop.PowerPoint.PpPlaceholderType.ppPlaceholderCenterTitle ||
                    plh.Type == Microsoft.Office.Interop.PowerPoint.PpPlaceholderType.ppPlaceholderVerticalTitle)
                {
                    return true;
                }
            }
            catch
            {
                // unknown
            }
            finally
            {
                if (plh != null)
                {
                    Marshal.ReleaseComObject(plh);
                }
            }
            return false;
        }

        /// <summary>
        /// Determines whether the shape has a text frame.
        /// </summary>
        /// <returns><c>true</c> if the shape has a text frame; else <c>false</c>.</returns>
        public static bool HasTextFrame(Microsoft.Office.Interop.PowerPoint.Shape shp)
        {
            try
            {
                // A failure to read the property counts as no text frame.
                return shp.HasTextFrame == MsoTriState.msoTrue;
            }
            catch
            {
                // unknown
            }
            return false;
        }

        /// <summary>
        /// returns <c>true</c> is the current selection consists of rounded rectangles only.
        /// </summary>
        /// <param name="showInfo">Set to <c>true</c> to display info messages.</param>
        public static bool HasRoundedRectangleSelection(bool showInfo = true)
        {
            if (!HasActiveWindow(true, true))
            {
                return false;
            }

            // At least one shape must be selected; there is no upper limit.
            if (HasShapeSelection(1, int.MaxValue, false))
            {
                DocumentWindow wnd = PptApp.ActiveWindow;
                PowerPoint.Selection sel = wnd.Selection;

                PowerPoint.ShapeRange shpRange = sel.HasChildShapeRange ? sel.ChildShapeRange : sel.ShapeRange;
                int roundedCount = 0;

                foreach (PowerPoint.Shape shp in shpRange)
                {
                    if (shp.Type == MsoShapeType.msoGroup)
                    {
                        // search a group
                        foreach (PowerPoint.Shape shp2 in GetGroupItems(shp))
                        {
                            if (IsRoundedRectangle(shp2))
                            {
                                roundedCount++;
                            }
                        }
                    }
                    else
                    {
                        if (IsRoundedRectangle(shp))
                        {
                            roundedCount++;
                        }
                    }

                    Marshal.ReleaseComObject(shp);
                }

                // Only the last selected shape is relevant for which shape is the master or not.
                PowerPoint.Shape lastShape = shpRange[shpRange.Count];
                bool isRoundedRectangle = IsRoundedRectangle(lastShape) && lastShape.Type != MsoShapeType.msoGroup;
                Marshal.ReleaseComObject(lastShape);

                Marshal.ReleaseComObject(shpRange);
                Marshal.ReleaseComObject(sel);
                Marshal.ReleaseComObject(wnd);

                if (!isRoundedRectangle)
                {
                    // Shown regardless of showInfo.
                    UiHelpers.ShowInformation(resources.GetString("HasRoundedRectangleSelection_InvalidMaster"), FormLocation.NearCursor, false);
                    return false;
                }

                if (roundedCount < 1)
                {
                    if (showInfo)
                    {
                        UiHelpers.ShowInformation(resources.GetString("HasRoundedRectangleSelection_InvalidSelection"), FormLocation.NearCursor, false);
                    }
                    return false;
                }
                return true;
            }
            else
            {
                if (showInfo)
                {
                    UiHelpers.ShowInformation(resources.GetString("HasRoundedRectangleSelection_InvalidSelection"), FormLocation.NearCursor, false);
                }
                return false;
            }
        }

        /// <summary>
        /// Determines whether the specified shape is a rounded rectangle.
        /// </summary>
        /// <returns><c>true</c> if the shape is a rounded rectangle; otherwise, <c>false</c>.</returns>
        public static bool IsRoundedRectangle(Microsoft.Office.Interop.PowerPoint.Shape shp)
        {
            if (shp.AutoShapeType == MsoAutoShapeType.msoShapeRoundedRectangle ||
                (shp.AutoShapeType >= MsoAutoShapeType.msoShapeRound1Rectangle && shp.AutoShapeType <= MsoAutoShapeType.msoShapeSnip2DiagRectangle))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Converts centimeters to points.
        /// </summary>
        /// <param name="cm">The value in centimeters.</param>
        /// <returns>The value in points.</returns>
        public static double CentimetersToPoints(double cm)
        {
            // 72 points per inch and 2.54 cm per inch, so 2.54 cm gives 72 points and 1 cm about
            // 28.35.
            return cm * 72 / 2.54;
        }

        /// <summary>
        /// Converts centimeters to points.
        /// </summary>
        /// <param name="cm">The value in centimeters.</param>
        /// <returns>The value in points.</returns>
        public static float CentimetersToPoints(float cm)
        {
            return cm * 72f / 2.54f;
        }

        /// <summary>
        /// Converts centimeters to points.
        /// </summary>
        /// <param name="cm">The value in centimeters.</param>
        /// <returns>The value in points.</returns>
        public static decimal CentimetersToPoints(decimal cm)
        {
            return cm * 72M / 2.54M;
        }

        /// <summary>
        /// Converts centimeters to points.
        /// </summary>
        /// <param name="cm">The string value in centimeters.</param>
        /// <param name="invariantCulture">Set to <c>true</c> to use invariant culture for our storage string</param>
        /// <returns>The string value in points.</returns>
        public static string CentimetersToPoints(string cm, bool invariantCulture = true)
        {
            if (invariantCulture)
            {
                // Parsing throws for null or non-numeric text; the invariant path reads and writes
                // "." as decimal separator whatever the user's locale.
                return CentimetersToPoints(float.Parse(cm, CultureInfo.InvariantCulture)).ToString(CultureInfo.InvariantCulture);
            }
            // The current culture is used for both parsing and output, so "1,5" means 1.5 on a
            // German system.
            return CentimetersToPoints(float.Parse(cm)).ToString();
        }

        /// <summary>
        /// Converts centimeters to inches.
        /// </summary>
        /// <param name="cm">The value in centimeters.</param>
        /// <returns>The value in inches.</returns>
        public static double CentimetersToInches(double cm)
        {
            return cm / 2.54;
        }

        /// <summary>
        /// Converts centimeters to inches.
        /// </summary>
        /// <param name="cm">The value in centimeters.</param>
        /// <returns>The value in inches.</returns>
        public static float CentimetersToInches(float cm)
        {
            return cm / 2.54f;
        }

        /// <summary>
        /// Converts centimeters to inches.
        /// </summary>
        /// <param name="cm">The value in centimeters.</param>
        /// <returns>The value in inches.</returns>
        public static decimal CentimetersToInches(decimal cm)
        {
            return cm / 2.54M;
        }

        /// <summary>
        /// Converts centimeters to inches.
        /// </summary>
        /// <param name="cm">The string value in centimeters.</param>
        /// <param name="invariantCulture">Set to <c>true</c> to use invariant culture for our storage string</param>
        /// <returns>The string value in inches.</returns>
        public static string CentimetersToInches(string cm, bool invariantCulture = true)
        {
            if (invariantCulture)
            {
                return CentimetersToInches(float.Parse(cm, CultureInfo.InvariantCulture)).ToString(CultureInfo.InvariantCulture);
            }
            return CentimetersToInches(float.Parse(cm)).ToString();
        }

        /// <summary>
        /// Converts points to centimeters.
        /// </summary>
        /// <param name="pt">The value in points.</param>
        /// <returns>The value in centimeters.</returns>
        public static double PointsToCentimeters(double pt)
        {
            return pt / 72 * 2.54;
        }

        /// <summary>
        /// Converts points to centimeters.
        /// </summary>
        /// <param name="pt">The value in points.</param>
        /// <returns>The value in centimeters.</returns>
        public static float PointsToCentimeters(float pt)
        {
            return pt / 72f * 2.54f;
        }

        /// <summary>
        /// Converts points to centimeters.
        /// </summary>
        /// <param name="pt">The value in points.</param>
        /// <returns>The value in centimeters.</returns>
        public static decimal PointsToCentimeters(decimal pt)
        {
            return pt / 72M * 2.54M;
        }

        /// <summary>
        /// Converts points to centimeters.
        /// </summary>
        /// <param name="pt">The string value in points.</param>
        /// <param name="invariantCulture">Set to <c>true</c> to use invariant culture for our storage string</param>
        /// <returns>The string value in centimeters.</returns>
        public static string PointsToCentimeters(string pt, bool invariantCulture = true)
        {
            if (invariantCulture)
            {
                return PointsToCentimeters(float.Parse(pt, CultureInfo.InvariantCulture)).ToString(CultureInfo.InvariantCulture);
            }
            return PointsToCentimeters(float.Parse(pt)).ToString();
        }

        /// <summary>
        /// Converts points to fractional centimeters.
        /// </summary>
        /// <param name="pt">The value in points.</param>
        /// <param name="fraction">The fraction.</param>
        /// <returns>Returns the value of points rounded to fractional cm in points.</returns>
        /// <remarks>Example for fraction 10: The points value is converted to cm and then rounded to one decimal place before it is converted back to points and returned.</remarks>
        public static float PointsToFractionalCentimeters(float pt, int fraction)
        {
            // Rounds to the nearest 1/fraction cm with Math.Round's default round-half-to-even,
            // e.g. 30 pt is 1.058 cm, becomes 1.1 cm and returns about 31.18 pt. A fraction of
            // zero divides by zero.
            return CentimetersToPoints((float)Math.Round(PointsToCentimeters(pt) * fraction) / fraction);
        }

        /// <summary>
        /// Converts points to inches.
        /// </summary>
        /// <param name="pt">The value in points.</param>
        /// <returns>The value in inches.</returns>
        public static double PointsToInches(double pt)
        {
            return pt / 72;
        }

        /// <summary>
        /// Converts points to inches.
        /// </summary>
        /// <param name="pt">The value in points.</param>
        /// <returns>The value in inches.</returns>
        public static float PointsToInches(float pt)
        {
            return pt / 72f;
        }

        /// <summary>
        /// Converts points to inches.
        /// </summary>
        /// <param name="pt">The value in points.</param>
        /// <returns>The value in inches.</returns>
        public static decimal PointsToInches(decimal pt)
        {
            return pt / 72M;
        }

        /// <summary>
        /// Converts points to inches.
        /// </summary>
        /// <param name="pt">The value in points.</param>
        /// <param name="invariantCulture">Set to <c>true</c> to use invariant culture for our storage string</param>
        /// <returns>The string value in inches.</returns>
        public static string PointsToInches(string pt, bool invariantCulture = true)
        {
            if (invariantCulture)
            {
                return PointsToInches(float.Parse(pt, CultureInfo.InvariantCulture)).ToString(CultureInfo.InvariantCulture);
            }
            return PointsToInches(float.Parse(pt)).ToString();
        }

        /// <summary>
        /// Converts inches to centimeters.
        /// </summary>
        /// <param name="inch">The value in inches.</param>
        /// <returns>The value in centimeters.</returns>
        public static double InchesToCentimeters(double inch)
        {
            return inch * 2.54;
        }

        /// <summary>
        /// Converts inches to centimeters.
        /// </summary>
        /// <param name="inch">The value in inches.</param>
        /// <returns>The value in centimeters.</returns>
        public static float InchesToCentimeters(float inch)
        {
            return inch * 2.54f;
        }

        /// <summary>
        /// Converts inches to centimeters.
        /// </summary>
        /// <param name="inch">The value in inches.</param>
        /// <returns>The value in centimeters.</returns>
        public static decimal InchesToCentimeters(decimal inch)
        {
            return inch * 2.54M;
        }

        /// <summary>
        /// Converts inches to centimeters.
        /// </summary>
        /// <param name="inch">The string value in inches.</param>
        /// <param name="invariantCulture">Set to <c>true</c> to use invariant culture for our storage string</param>
        /// <returns>The string value in centimeters.</returns>
        public static string InchesToCentimeters(string inch, bool invariantCulture = true)
        {
            if (invariantCulture)
            {
                return InchesToCentimeters(float.Parse(inch, CultureInfo.InvariantCulture)).ToString(CultureInfo.InvariantCulture);
            }
            return InchesToCentimeters(float.Parse(inch)).ToString();
        }

        /// <summary>
        /// Converts inches to points.
        /// </summary>
        /// <param name="inch">The value in inches.</param>
        /// <returns>The value in points.</returns>
        public static double InchesToPoints(double inch)
        {
            return inch * 72;
        }

        /// <summary>
        /// Converts inches to points.
        /// </summary>
        /// <param name="inch">The value in inches.</param>
        /// <returns>The value in points.</returns>
        public static float InchesToPoints(float inch)
        {
            return inch * 72f;
        }

        /// <summary>
        /// Converts inches to points.
        /// </summary>
        /// <param name="inch">The value in inches.</param>
        /// <returns>The value in points.</returns>
        public static decimal InchesToPoints(decimal inch)
        {
            return inch * 72M;
        }

        /// <summary>
        /// Converts inches to points.
        /// </summary>
        /// <param name="inch">The string value in inches.</param>
        /// <param name="invariantCulture">Set to <c>true</c> to use invariant culture for our storage string</param>
        /// <returns>The string value in points.</returns>
        public static string InchesToPoints(string inch, bool invariantCulture = true)
        {
            if (invariantCulture)
            {
                return InchesToPoints(float.Parse(inch, CultureInfo.InvariantCulture)).ToString(CultureInfo.InvariantCulture);
            }
            return InchesToPoints(float.Parse(inch)).ToString();
        }

        /// <summary>
        /// Adds two numbers.
        /// </summary>
        /// <param name="number1">The first number.</param>
        /// <param name="number2">The second number.</param>
        /// <param name="invariantCulture">Set to <c>true</c> to use invariant culture for our storage string</param>
        /// <returns>The sum of both numbers.</returns>
        public static string Add(string number1, string number2, bool invariantCulture = true)
        {
            if (invariantCulture)
            {
                // Both numbers are parsed as double, so the sum carries double precision, not the
                // float precision of the converters.
                return (double.Parse(number1, CultureInfo.InvariantCulture) + double.Parse(number2, CultureInfo.InvariantCulture)).ToString(CultureInfo.InvariantCulture);
            }
            return (double.Parse(number1) + double.Parse(number2)).ToString();
        }

        /// <summary>
        /// Gets the Office user name from registry.
        /// </summary>
        /// <returns>User name if present; else <see cref="string.Empty"/>.</returns>
        public static string GetOfficeUserName()
        {
            try
            {
                // GetValue returns null when the key is missing, so ToString throws and the catch
                // returns an empty string; a missing value under an existing key gives the default
                // "".
                return Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\Software\\Microsoft\\Office\\Common\\UserInfo", "UserName", "").ToString();
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Gets the Office user initials from registry.
        /// </summary>
        /// <returns>User intials if present; else <see cref="string.Empty"/>.</returns>
        public static string GetOfficeUserInitials()
        {
            try
            {
                // A missing key ends in the catch and an empty string, as for the user name.
                return Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\Software\\Microsoft\\Office\\Common\\UserInfo", "UserInitials", "").ToString();
            }
            catch
            {
                return "";
            }
        }
        #endregion
    }
}
