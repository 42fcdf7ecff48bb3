/*
 * Wraps a PowerPoint shape so that callers can read and set the axis-aligned box that encloses the
 * shape as it appears after rotation, rather than the unrotated frame that PowerPoint stores.
 * Every getter derives its value from GetRotatedRectangle, which rotates the shape's four corners
 * about its centre and takes their extremes. The Left and Top setters shift the stored position by
 * the gap between the requested and current box edges. The Width and Height setters pick an
 * unrotated size that yields the requested box size, then move the box's top-left corner back to
 * where it was.
 */
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Core;
using System;
using System.Drawing;
using System.Linq;
using System.Drawing.Drawing2D;

namespace telteZo
{
    public class RotatedShape
    {

        public Shape Shape { get; private set; }
        /// <summary>
        /// Recomputed from the live shape on every read, so each getter and setter sees the shape's
        /// current size, position and rotation.
        /// </summary>
        public RectangleF Rotated
        {
            get
            {
                return GetRotatedRectangle(Shape.Left, Shape.Top, Shape.Width, Shape.Height, Shape.Rotation);
            }
        }
        public float Left
        {
            get
            {
                return Rotated.Left;
            }
            set
            {
                // Rotating about the centre does not change how far the box sits from the stored
                // frame, so moving the frame by the gap moves the box by the same amount. For
                // example, with Shape.Left 100, box left 80 and value 50, Shape.Left becomes 70
                // and the box left becomes 50.
                Shape.Left = value + Shape.Left - Rotated.Left;
            }
        }
        public float Right
        {
            get
            {
                return Rotated.Right;
            }
        }
        public float Top
        {
            get
            {
                return Rotated.Top;
            }
            set
            {
                // Same offset rule as Left, applied to the vertical axis.
                Shape.Top = value + Shape.Top - Rotated.Top;
            }
        }
        public float Bottom
        {
            get
            {
                return Rotated.Bottom;
            }
        }
        public float Width
        {
            get
            {
                return Rotated.Width;
            }
            set
            {
                // Only the exact angles 0, 90, 180 and 270 match a case below; any other multiple
                // of 90, such as 360, leaves the shape unchanged.
                if (Shape.Rotation % 90 == 0)
                {
                    switch ((int)Shape.Rotation)
                    {
                        case 0:
                            Shape.Width = value;
                            break;
                        // At 90 and 270 degrees the visible width is the unrotated Height, so the
                        // setter changes Height for those angles.
                        case 90:
                            Shape.Left += value - Shape.Height;
                            Shape.Height = value;
                            break;
                        case 180:
                            Shape.Left += value - Shape.Width;
                            Shape.Width = value;
                            break;
                        case 270:
                            Shape.Height = value;
                            break;
                    }
                }
                else
                {
                    // With the aspect ratio locked, setting Width also scales Height by the same
                    // factor, which is what the formulas below assume.
                    MsoTriState lar = Shape.LockAspectRatio;
                    Shape.LockAspectRatio = MsoTriState.msoTrue;
                    // Saves the box's top-left corner, because resizing about the centre moves it;
                    // it is restored after resizing.
                    float l = Left;
                    float t = Top;
                    if (Shape.Rotation > 270)
                    {
                        double alpha = (360 - Shape.Rotation) * Math.PI / 180;
                        // The box width is W·cos α + H·sin α, and both sides scale by value / box
                        // width. Solving for the new W gives this line. For example, at 30° with W
                        // 100 and H 50 the box width is 111.6; a value of 223.2 gives scale 2 and
                        // a new Width of 200.
                        double scale = value / Rotated.Width;
                        Shape.Width = (float)((value - Shape.Height * scale * Math.Sin(alpha)) / Math.Cos(alpha));
                    }
                    else if (Shape.Rotation > 180)
                    {
                        // Between 180° and 270°, measuring α from 270° swaps the roles of sin and
                        // cos, so the box width is W·sin α + H·cos α.
                        double alpha = (270 - Shape.Rotation) * Math.PI / 180;
                        double scale = value / Rotated.Width;
                        Shape.Width = (float)((value - Shape.Height * scale * Math.Cos(alpha)) / Math.Sin(alpha));
                    }
                    else if (Shape.Rotation > 90)
                    {
                        double alpha = (180 - Shape.Rotation) * Math.PI / 180;
                        double scale = value / Rotated.Width;
                        Shape.Width = (float)((value - Shape.Height * scale * Math.Sin(alpha)) / Math.Cos(alpha));
                    }
                    else
                    {
                        double alpha = Shape.Rotation * Math.PI / 180;
                        double scale = value / Rotated.Width;
                        Shape.Width = (float)((value - Shape.Height * scale * Math.Sin(alpha)) / Math.Cos(alpha));
                    }
                    Left = l;
                    Top = t;
                    // Restores the caller's lock setting, writing it only when it differs from the
                    // saved value.
                    if (Shape.LockAspectRatio != lar) Shape.LockAspectRatio = lar;
                }
            }
        }

        public float Height
        {
            get
            {
                return Rotated.Height;
            }
            set
            {
                // Mirrors the Width setter. At 90 and 270 degrees the visible height is the
                // unrotated Width. Off those angles, the box height is W·sin α + H·cos α in the
                // first quadrant, solved here for the new Height.
                if (Shape.Rotation % 90 == 0)
                {
                    switch ((int)Shape.Rotation)
                    {
                        case 0:
                            Shape.Height = value;
                            break;
                        case 90:
                            Shape.Width = value;
                            break;
                        case 180:
                            Shape.Top += value - Shape.Height;
                            Shape.Height = value;
                            break;
                        case 270:
                            Shape.Top += value - Shape.Width;
                            Shape.Width = value;
                            break;
                    }
                }
                else
                {
                    MsoTriState lar = Shape.LockAspectRatio;
                    Shape.LockAspectRatio = MsoTriState.msoTrue;
                    float l = Left;
                    float t = Top;
                    if (Shape.Rotation > 270)
                    {
                        double alpha = (360 - Shape.Rotation) * Math.PI / 180;
                        double scale = value / Rotated.Height;
                        Shape.Height = (float)((value - Shape.Width * scale * Math.Sin(alpha)) / Math.Cos(alpha));
                    }
                    else if (Shape.Rotation > 180)
                    {
                        double alpha = (270 - Shape.Rotation) * Math.PI / 180;
                        double scale = value / Rotated.Height;
                        Shape.Height = (float)((value - Shape.Width * scale * Math.Cos(alpha)) / Math.Sin(alpha));
                    }
                    else if (Shape.Rotation > 90)
                    {
                        double alpha = (180 - Shape.Rotation) * Math.PI / 180;
                        double scale = value / Rotated.Height;
                        Shape.Height = (float)((value - Shape.Width * scale * Math.Sin(alpha)) / Math.Cos(alpha));
                    }
                    else
                    {
                        double alpha = Shape.Rotation * Math.PI / 180;
                        double scale = value / Rotated.Height;
                        Shape.Height = (float)((value - Shape.Width * scale * Math.Sin(alpha)) / Math.Cos(alpha));
                    }
                    Left = l;
                    Top = t;
                    if (Shape.LockAspectRatio != lar) Shape.LockAspectRatio = lar;
                }
            }
        }

        public float Rotation
        {
            get
            {
                return Shape.Rotation;
            }
        }

        /// <summary>
        /// Rotation converted from degrees to radians.
        /// </summary>
        public double Alpha
        {
            get
            {
                return Shape.Rotation / 180 * Math.PI;
            }
        }

        public MsoTriState HorizontalFlip
        {
            get
            {
                return Shape.HorizontalFlip;
            }
        }

        public MsoTriState VerticalFlip
        {
            get
            {
                return Shape.VerticalFlip;
            }
        }

        public RotatedShape(Shape shape)
        {
            Shape = shape;
        }

        /// <summary>
        /// Returns the bounds of the l, t, w, h frame after rotating it r degrees about its centre.
        /// For example, a 100×50 frame at (0,0) rotated 90° yields a 50×100 box at (25,−25).
        /// </summary>
        public static RectangleF GetRotatedRectangle(float l, float t, float w, float h, float r)
        {
            PointF[] corners = new PointF[]
            {
                new PointF(l, t),
                new PointF(l+w, t),
                new PointF(l+w, t+h),
                new PointF(l, t+h)
            };

            PointF center = new PointF(l + w / 2, t + h / 2);

            Matrix m = new Matrix();
            // RotateAt turns points about the given centre, so the frame spins in place rather
            // than about the origin.
            m.RotateAt(r, center);
            m.TransformPoints(corners);

            // The extremes of the four rotated corners give the smallest axis-aligned box that
            // encloses them.
            float minX = corners.Min(p => p.X);
            float minY = corners.Min(p => p.Y);
            float maxX = corners.Max(p => p.X);
            float maxY = corners.Max(p => p.Y);

            return new RectangleF(minX, minY, maxX - minX, maxY - minY);
        }
    }
}
