/*
 * Measures, moves and resizes a PowerPoint shape range as one block, using the bounding box of its
 * visible shapes as reported by RotatedShape. Every getter and setter enumerates the range afresh
 * and releases each enumerated Shape COM reference after use, so no per-shape state is kept
 * between calls. Setters first read the current box through the getters, then either shift each
 * visible shape by a delta or scale its size and its offset from the box's edge by a ratio. Hidden
 * shapes are neither measured nor moved.
 */
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using telteZo.Helpers;
using System.Runtime.InteropServices;

namespace telteZo.Modules.ImportWizard
{
    public class PowerPointShapeRange
    {
        public float Left
        {
            get
            {
                // The result is the smallest left edge among visible shapes; if none is visible it
                // stays float.MaxValue.
                float left = float.MaxValue;
                foreach (Shape shp in ShapeRange)
                {
                    if (shp.Visible == MsoTriState.msoTrue)
                    {
                        RotatedShape rotShp = new RotatedShape(shp);
                        if (rotShp.Left < left)
                            left = rotShp.Left;
                    };
                    Marshal.ReleaseComObject(shp);
                };
                return left;
            }
            set
            {
                float oldLeft = Left;
                float delLeft = value - oldLeft;
                // Shifting every shape by the same delta keeps their relative positions: shapes at
                // 100 and 150 with Left set to 80 get a delta of -20 and move to 80 and 130.
                if (delLeft == 0) return;
                foreach (Shape shp in ShapeRange)
                {
                    if (shp.Visible == MsoTriState.msoTrue)
                    {
                        RotatedShape rotShp = new RotatedShape(shp);
                        rotShp.Left += delLeft;
                    };
                    Marshal.ReleaseComObject(shp);
                };
            }
        }
        public float Top
        {
            get
            {
                float top = float.MaxValue;
                foreach (Shape shp in ShapeRange)
                {
                    if (shp.Visible == MsoTriState.msoTrue)
                    {
                        RotatedShape rotShp = new RotatedShape(shp);
                        if (rotShp.Top < top)
                            top = rotShp.Top;
                    };
                    Marshal.ReleaseComObject(shp);
                };
                return top;
            }
            set
            {
                float oldTop = Top;
                float delTop = value - oldTop;
                if (delTop == 0) return;
                foreach (Shape shp in ShapeRange)
                {
                    if (shp.Visible == MsoTriState.msoTrue)
                    {
                        RotatedShape rotShp = new RotatedShape(shp);
                        rotShp.Top += delTop;
                    };
                    Marshal.ReleaseComObject(shp);
                };
            }
        }
        public float Width
        {
            get
            {
                float left = float.MaxValue, right = float.MinValue;
                foreach (Shape shp in ShapeRange)
                {
                    if (shp.Visible == MsoTriState.msoTrue)
                    {
                        RotatedShape rotShp = new RotatedShape(shp);
                        if (rotShp.Left < left)
                            left = rotShp.Left;
                        if (rotShp.Right > right)
                            right = rotShp.Right;
                    };
                    Marshal.ReleaseComObject(shp);
                };
                // With no visible shape this subtracts float.MaxValue from float.MinValue, which
                // is not a usable width.
                return right - left;
            }
            set
            {
                float oldLeft = Left;
                float oldWidth = Width;
                // A zero width returns early so the ratio never divides by zero; a ratio of
                // exactly 1 would change nothing, so it returns too.
                if (oldWidth == 0) return;
                float ratio = value / oldWidth;
                if (ratio == 1) return;
                foreach (Shape shp in ShapeRange)
                {
                    if (shp.Visible == MsoTriState.msoTrue)
                    {
                        RotatedShape rotShp = new RotatedShape(shp);
                        // Groups that contain a freeform keep their size; only their position is
                        // scaled.
                        if (!GroupWithFreeform(shp))
                        {
                            // The aspect lock is cleared around the resize so that changing the
                            // width does not also change the height, then restored to its earlier
                            // state.
                            MsoTriState lockRatio = shp.LockAspectRatio;
                            if (lockRatio == MsoTriState.msoTrue) shp.LockAspectRatio = MsoTriState.msoFalse;
                            rotShp.Width *= ratio;
                            if (lockRatio == MsoTriState.msoTrue) shp.LockAspectRatio = MsoTriState.msoTrue;
                        }
                        // Offsets from the old left edge scale by the same ratio: with oldLeft
                        // 100, oldWidth 200 and a new width of 300 the ratio is 1.5, so a shape at
                        // left 200 with width 40 becomes width 60 at left 250.
                        rotShp.Left = oldLeft + (rotShp.Left - oldLeft) * ratio;
                    };
                    Marshal.ReleaseComObject(shp);
                };
            }
        }
        public float Height
        {
            get
            {
                float top = float.MaxValue, bottom = float.MinValue;
                foreach (Shape shp in ShapeRange)
                {
                    if (shp.Visible == MsoTriState.msoTrue)
                    {
                        RotatedShape rotShp = new RotatedShape(shp);
                        if (rotShp.Top < top)
                            top = rotShp.Top;
                        if (rotShp.Bottom > bottom)
                            bottom = rotShp.Bottom;
                    };
                    Marshal.ReleaseComObject(shp);
                };
                return bottom - top;
            }
            set
            {
                float oldTop = Top;
                float oldHeight = Height;
                // Mirrors the Width setter on the vertical axis: heights and offsets from the old
                // top edge scale by the ratio, with the same early returns for zero height and an
                // unchanged ratio.
                if (oldHeight == 0) return;
                float ratio = value / oldHeight;
                if (ratio == 1) return;
                foreach (Shape shp in ShapeRange)
                {
                    if (shp.Visible == MsoTriState.msoTrue)
                    {
                        RotatedShape rotShp = new RotatedShape(shp);
                        if (!GroupWithFreeform(shp))
                        {
                            MsoTriState lockRatio = shp.LockAspectRatio;
                            if (lockRatio == MsoTriState.msoTrue) shp.LockAspectRatio = MsoTriState.msoFalse;
                            rotShp.Height *= ratio;
                            if (lockRatio == MsoTriState.msoTrue) shp.LockAspectRatio = MsoTriState.msoTrue;
                        }
                        rotShp.Top = oldTop + (rotShp.Top - oldTop) * ratio;
                    };
                    Marshal.ReleaseComObject(shp);
                };
            }
        }

        public PowerPointShapeRange(ShapeRange shprng)
        {
            // The wrapped range is kept for every later call, and this class never releases it.
            ShapeRange = shprng;
        }

        public ShapeRange ShapeRange { get; private set; }

        /// <summary>
        /// Returns true only for a group shape that has at least one freeform item. The scan stops
        /// at the first freeform and releases each item it examined.
        /// </summary>
        public bool GroupWithFreeform(Shape shp)
        {
            if (shp.Type == MsoShapeType.msoGroup)
            {
                bool freeform = false;
                foreach (Shape si in PowerPointHelpers.GetGroupItems(shp))
                {
                    if (si.Type == MsoShapeType.msoFreeform)
                        freeform = true;
                    Marshal.ReleaseComObject(si);
                    if (freeform) break;
                };
                if (freeform) return true;
            };
            return false;
        }
    }
}
