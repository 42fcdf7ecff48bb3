/*
 * Aligns and resizes selected PowerPoint shapes relative to a reference shape. AlignAngles copies
 * the angle of the last selected shape onto every other selected process arrow, including arrows
 * inside groups. AdjustPentagonHeader moves the five nodes of a freeform so its outline follows a
 * pentagon's edges. AlignToProcessArrow resizes the other selected shapes to the body length of
 * the one pentagon or chevron. The remaining commands open dialogs. Edits run inside
 * UnlockShapeHelpers.Unlock, and each COM object is released after use.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using telteZo.Forms;
using telteZo.Helpers;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
using ShapeRange = Microsoft.Office.Interop.PowerPoint.ShapeRange;
using ShapeNodes = Microsoft.Office.Interop.PowerPoint.ShapeNodes;
using Adjustments = Microsoft.Office.Interop.PowerPoint.Adjustments;

namespace telteZo.Modules.AlignShape
{
    public class AlignShape : Module
    {
        /// <summary>
        /// An id that matches no case does nothing.
        /// </summary>
        public override void Execute(string id, object sender, string tag)
        {
            switch (id)
            {
                case "AlignAngles":
                    AlignAngles();
                    break;
                case "AlignProcessChain":
                    AlignProcessChain();
                    break;
                case "AdjustPentagonHeader":
                    AdjustPentagonHeader();
                    break;
                case "AlignBlockArrow":
                    AlignBlockArrow();
                    break;
                case "AlignRectangleRadius":
                    AlignRectangleRadius();
                    break;
                case "AlignToProcessArrow":
                    AlignToProcessArrow();
                    break;
            }
        }

        private void AlignAngles()
        {
            if (!PowerPointHelpers.HasProcessArrowSelection()) return;

            DocumentWindow win = PptApp.ActiveWindow;
            Selection sel = win.Selection;
            // When the selection is inside a group, the child range is used so the command works
            // on the grouped shapes themselves.
            ShapeRange shpRng = sel.HasChildShapeRange ? sel.ChildShapeRange : sel.ShapeRange;
            // COM ranges are 1-based, so index Count is the last shape selected, and the loop
            // below stops before it. For example, with four shapes selected, shapes 1 to 3 take
            // the angle of shape 4.
            Shape sourceShp = shpRng[shpRng.Count];
            double refAngle = PowerPointHelpers.GetAngle(sourceShp);

            for (int i = 1; i < shpRng.Count; i++)
            {
                Shape shp = shpRng[i];

                // A group is opened up, and only its members that are process arrows get the
                // angle. Other shapes are left as they are.
                if (shp.Type == MsoShapeType.msoGroup)
                {
                    foreach (Shape s in PowerPointHelpers.GetGroupItems(shp))
                    {
                        if (PowerPointHelpers.IsProcessArrow(s)) PowerPointHelpers.SetAngle(s, refAngle);
                        Marshal.ReleaseComObject(s);
                    }
                }
                else
                {
                    if (PowerPointHelpers.IsProcessArrow(shp)) PowerPointHelpers.SetAngle(shp, refAngle);
                }

                Marshal.ReleaseComObject(shp);
            }

            Marshal.ReleaseComObject(sourceShp);
            Marshal.ReleaseComObject(shpRng);
            Marshal.ReleaseComObject(sel);
            Marshal.ReleaseComObject(win);
        }

        private void AlignProcessChain()
        {
            if (!PowerPointHelpers.HasProcessArrowSelection()) return;

            // The dialog is shown inside Unlock. Unlike the other commands, no shape range is
            // passed.
            UnlockShapeHelpers.Unlock(() =>
            {
                AlignProcessChainForm frm = new AlignProcessChainForm();
                PowerPointHelpers.GlueFormToTaskPane(frm);
                frm.ShowDialog();
                frm.Dispose();
            });
        }

        private void AdjustPentagonHeader()
        {
            if (!PowerPointHelpers.HasShapeSelection(2, 2)) return;

            DocumentWindow win = PptApp.ActiveWindow;
            Selection sel = win.Selection;
            ShapeRange shpRng = sel.HasChildShapeRange ? sel.ChildShapeRange : sel.ShapeRange;

            UnlockShapeHelpers.Unlock(shpRng, () =>
            {
                Shape shp1 = shpRng[1], shp2 = shpRng[2];
                bool success = false;

                // A match needs one freeform that is not a primitive and has exactly five nodes,
                // plus one pentagon autoshape, in either selection order. If reading Nodes throws,
                // the empty catch leaves success false.
                if (shp1.Type == MsoShapeType.msoFreeform && shp2.Type == MsoShapeType.msoAutoShape)
                {
                    if (shp1.AutoShapeType == MsoAutoShapeType.msoShapeNotPrimitive && shp2.AutoShapeType == MsoAutoShapeType.msoShapePentagon)
                    {
                        try
                        {
                            if (shp1.Nodes.Count == 5) success = true;
                        }
                        catch { }
                    }
                }
                else if (shp1.Type == MsoShapeType.msoAutoShape && shp2.Type == MsoShapeType.msoFreeform)
                {
                    if (shp2.AutoShapeType == MsoAutoShapeType.msoShapeNotPrimitive && shp1.AutoShapeType == MsoAutoShapeType.msoShapePentagon)
                    {
                        try
                        {
                            if (shp2.Nodes.Count == 5) success = true;
                        }
                        catch { }
                    }
                }

                if (!success) UiHelpers.ShowInformation(ResourceManager.GetString("AdjustPentagonHeader_InvalidSelectionWarning"), FormLocation.NearCursor, false);
                else
                {
                    // The freeform is adjusted to the pentagon
                    Shape freeShp, pentShp;
                    // Works out which shape is the freeform, so the code below does not depend on
                    // selection order.
                    if (shp1.Type == MsoShapeType.msoFreeform)
                    {
                        freeShp = shp1;
                        pentShp = shp2;
                    }
                    else
                    {
                        freeShp = shp2;
                        pentShp = shp1;
                    }

                    // Get remaining parameters
                    float pentBottomY = freeShp.Top + freeShp.Height;
                    float rectWidth;
                    // rectWidth is the first adjustment times the pentagon's shorter side. For
                    // example, a pentagon 200 wide and 100 high with an adjustment of 0.5 gives
                    // 50.
                    if (pentShp.Height > pentShp.Width) rectWidth = pentShp.Adjustments[1] * pentShp.Width;
                    else rectWidth = pentShp.Adjustments[1] * pentShp.Height;

                    // For example, with the pentagon's top at 0, its height 100, the freeform's
                    // bottom at 40 and rectWidth 50, the result is 50 × (1 − 2 × 40 / 100) = 10. A
                    // bottom at the pentagon's mid-height gives 0.
                    float pentHeight = rectWidth * (1 - 2 * (pentBottomY - pentShp.Top) / pentShp.Height);

                    // Set the freeform node positions
                    if (pentShp.Rotation % 180 != 0)
                    {
                        UiHelpers.ShowInformation(ResourceManager.GetString("AdjustPentagonHeader_PentagonNotUprightWarning"), FormLocation.NearCursor, false);
                    }
                    else
                    {
                        // Determine whether the pentagon should be aligned to the left or to the right, defaults to left
                        string alignTo;
                        // At 0 degrees an unflipped pentagon aligns left and a flipped one aligns
                        // right. At 180 degrees this is reversed.
                        if (pentShp.Rotation % 360 == 0) alignTo = pentShp.HorizontalFlip == MsoTriState.msoTrue ? "right" : "left";
                        else alignTo = pentShp.HorizontalFlip == MsoTriState.msoTrue ? "left" : "right";

                        // Rotation and flips will interfere with the node positions
                        freeShp.Rotation = 0;
                        if (freeShp.HorizontalFlip == MsoTriState.msoTrue) freeShp.Flip(MsoFlipCmd.msoFlipHorizontal);
                        if (freeShp.VerticalFlip == MsoTriState.msoTrue) freeShp.Flip(MsoFlipCmd.msoFlipVertical);

                        ShapeNodes nodes = freeShp.Nodes;

                        // Node 5 repeats node 1 to close the outline. On the left case, node 2
                        // sits rectWidth in from the pentagon's right edge, node 3 sits pentHeight
                        // in at the freeform's bottom, and the right case mirrors this.
                        switch (alignTo)
                        {
                            case "left":
                                nodes.SetPosition(1, pentShp.Left, pentShp.Top);
                                nodes.SetPosition(2, pentShp.Left + pentShp.Width - rectWidth, pentShp.Top);
                                nodes.SetPosition(3, pentShp.Left + pentShp.Width - pentHeight, pentBottomY);
                                nodes.SetPosition(4, pentShp.Left, pentBottomY);
                                nodes.SetPosition(5, pentShp.Left, pentShp.Top);
                                break;
                            case "right":
                                nodes.SetPosition(1, pentShp.Left + rectWidth, pentShp.Top);
                                nodes.SetPosition(2, pentShp.Left + pentShp.Width, pentShp.Top);
                                nodes.SetPosition(3, pentShp.Left + pentShp.Width, pentBottomY);
                                nodes.SetPosition(4, pentShp.Left + pentHeight, pentBottomY);
                                nodes.SetPosition(5, pentShp.Left + rectWidth, pentShp.Top);
                                break;
                        }

                        Marshal.ReleaseComObject(nodes);
                    }

                    // The selected shapes are released through both the shp and freeShp/pentShp
                    // names.
                    Marshal.ReleaseComObject(pentShp);
                    Marshal.ReleaseComObject(freeShp);
                }

                Marshal.ReleaseComObject(shp2);
                Marshal.ReleaseComObject(shp1);
            });

            // The range, selection and window are released only after Unlock has run the lambda.
            Marshal.ReleaseComObject(shpRng);
            Marshal.ReleaseComObject(sel);
            Marshal.ReleaseComObject(win);
        }

        private void AlignBlockArrow()
        {
            if (!PowerPointHelpers.HasBlockArrowSelection(1)) return;

            AlignBlockArrowForm frm = new AlignBlockArrowForm();
            PowerPointHelpers.GlueFormToTaskPane(frm);
            frm.ShowDialog();
            frm.Dispose();
        }

        private void AlignRectangleRadius()
        {
            if (!PowerPointHelpers.HasRoundedRectangleSelection()) return;

            AlignRectangleRadiusForm frm = new AlignRectangleRadiusForm();
            PowerPointHelpers.GlueFormToTaskPane(frm);
            frm.ShowDialog();
            frm.Dispose();
        }

        private void AlignToProcessArrow()
        {
            if (!PowerPointHelpers.HasShapeSelection(2)) return;

            // The references are declared outside try so finally can release whatever was
            // obtained. The empty catch swallows any failure.
            DocumentWindow win = null;
            Selection sel = null;
            ShapeRange shpRng = null;
            Shape proShp = null;
            Adjustments adjs = null;

            try
            {
                win = PptApp.ActiveWindow;
                sel = win.Selection;
                shpRng = sel.HasChildShapeRange ? sel.ChildShapeRange : sel.ShapeRange;

                UnlockShapeHelpers.Unlock(shpRng, () =>
                {
                    #region evaluate selection
                    // Because you can only have one element that is length adjustable
                    foreach(Shape shp in shpRng)
                    {
                        // Any shape whose rotation is not a multiple of 90 cancels the whole
                        // command. The return leaves only the lambda, and finally still runs.
                        if (shp.Rotation % 90 != 0)
                        {
                            UiHelpers.ShowInformation(ResourceManager.GetString("AlignToProcessArrow_InvalidRotation"), FormLocation.NearCursor, false);
                            Marshal.ReleaseComObject(shp);
                            return;
                        }

                        // The first pentagon or chevron becomes proShp and is kept. A second one
                        // cancels the command with the same message used when none is found.
                        if (shp.AutoShapeType == MsoAutoShapeType.msoShapePentagon || shp.AutoShapeType == MsoAutoShapeType.msoShapeChevron)
                        {
                            if (proShp != null)
                            {
                                UiHelpers.ShowInformation(ResourceManager.GetString("AlignToProcessArrow_InvalidSelection"), FormLocation.NearCursor, false);
                                Marshal.ReleaseComObject(shp);
                                return;
                            }
                            else proShp = shp;
                        }
                        else Marshal.ReleaseComObject(shp);
                    }

                    // When no process arrow found
                    if (proShp == null)
                    {
                        UiHelpers.ShowInformation(ResourceManager.GetString("AlignToProcessArrow_InvalidSelection"), FormLocation.NearCursor, false);
                        return;
                    }
                    #endregion

                    #region make shape adjustments
                    RotatedShape proRotShp = new RotatedShape(proShp);
                    adjs = proShp.Adjustments;
                    // If the arrow is wider than high, the length is Width − Height × adj: 300
                    // wide, 60 high and adj 0.5 give 270. Otherwise it is Width − Height × adj ×
                    // Width / Height: 60 wide, 300 high and adj 0.5 give 30.
                    float newLength = proShp.Width > proShp.Height ? proShp.Width - proShp.Height * adjs[1] : proShp.Width - proShp.Height * adjs[1] * proShp.Width / proShp.Height;
                    #endregion

                    #region modify other shapes
                    foreach(Shape shp in shpRng)
                    {
                        // Skips the process arrow itself by comparing references.
                        if (shp != proShp)
                        {
                            RotatedShape rotShp = new RotatedShape(shp);

                            // Rotation and flip choose the edge to match. At 0 degrees unflipped
                            // (or 180 flipped), the width is set and the left edges are aligned.
                            // At 0 flipped (or 180 unflipped), the width is set and the right
                            // edges are aligned. At 90 and 270, the height is set instead and the
                            // top or bottom edges are aligned.
                            if ((proRotShp.Rotation % 360 == 0 && proRotShp.HorizontalFlip == MsoTriState.msoFalse) ||
                                (proRotShp.Rotation % 360 == 180 && proRotShp.HorizontalFlip == MsoTriState.msoTrue))
                            {
                                rotShp.Width = newLength;
                                rotShp.Left = proRotShp.Left;
                            }
                            else if ((proRotShp.Rotation%360 == 0 && proRotShp.HorizontalFlip == MsoTriState.msoTrue) ||
                                (proRotShp.Rotation%360 == 180 && proRotShp.HorizontalFlip == MsoTriState.msoFalse))
                            {
                                rotShp.Width = newLength;
                                rotShp.Left = proRotShp.Right - rotShp.Width;
                            }
                            else if ((proRotShp.Rotation % 360 == 90 && proRotShp.HorizontalFlip == MsoTriState.msoFalse) ||
                                (proRotShp.Rotation % 360 == 270 && proRotShp.HorizontalFlip == MsoTriState.msoTrue))
                            {
                                rotShp.Height = newLength;
                                rotShp.Top = proRotShp.Top;
                            }
                            else if ((proRotShp.Rotation % 360 == 90 && proRotShp.HorizontalFlip == MsoTriState.msoTrue) ||
                                (proRotShp.Rotation % 360 == 270 && proRotShp.HorizontalFlip == MsoTriState.msoFalse))
                            {
                                rotShp.Height = newLength;
                                rotShp.Top = proRotShp.Bottom - rotShp.Height;
                            }

                            // The other shapes are released here. proShp is released in the
                            // finally block.
                            Marshal.ReleaseComObject(shp);
                        }
                    }
                    #endregion
                });
            }
            catch { }
            finally
            {
                // Releases in reverse order of acquisition, and skips any reference that was never
                // assigned.
                if (adjs != null) Marshal.ReleaseComObject(adjs);
                if (proShp != null) Marshal.ReleaseComObject(proShp);
                if (shpRng != null) Marshal.ReleaseComObject(shpRng);
                if (sel != null) Marshal.ReleaseComObject(sel);
                if (win != null) Marshal.ReleaseComObject(win);
            }
        }
    }
}
