/*
 * Represents a circular indicator built from a background oval, an arc and a circle oval grouped
 * together, with Percent mapped to the arc's second adjustment angle and Size to the group's
 * square side. The shape constructor recovers the percent from an existing group's arc, and the
 * parameterless one creates the three shapes, groups them and applies defaults. Update writes the
 * angle, hides the arc at zero and resizes the group about its centre. Setters call it only on
 * change, and the disposed flag stops it after Dispose releases the COM references.
 */
using System;
using telteZo.Modules.SmartElements.Forms;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Marshal = System.Runtime.InteropServices.Marshal;
using telteZo.Helpers;

namespace telteZo.Modules.SmartElements.Elements
{
    public class HarveyBallSmartElement : SmartElement
    {
        /// <summary>
        /// Set by Dispose so that Update returns without touching released shapes.
        /// </summary>
        private bool disposed;
        private Shape arc;
        private Shape background;
        private Shape circle;
        /// <summary>
        /// Adjustments of the arc; index 2 holds the angle that Update writes.
        /// </summary>
        private Adjustments adjustments;

        private int percent;

        public HarveyBallSmartElement(Shape shp) : base(shp, false)
        {
            FormType = typeof(HarveyBallSmartElementsBar);
            if (shp.Type == MsoShapeType.msoGroup)
            {
                foreach (Shape item in PowerPointHelpers.GetGroupItems(shp))
                {
                    // Members are accepted only with the expected name and shape type; anything
                    // else is released because no field keeps it.
                    if(item.Name == "arc" && item.Type == MsoShapeType.msoAutoShape && item.AutoShapeType == MsoAutoShapeType.msoShapeArc)
                    {
                        arc = item;
                        adjustments = arc.Adjustments;
                    } else if (item.Name == "circle" && item.AutoShapeType == MsoAutoShapeType.msoShapeOval)
                    {
                        circle = item;
                    } else if (item.Name == "background" && item.AutoShapeType == MsoAutoShapeType.msoShapeOval)
                    {
                        background = item;
                    } else
                    {
                        Marshal.ReleaseComObject(item);
                    }
                }
                // A hidden arc means 0, which matches Update hiding the arc at zero.
                if (arc != null && arc.Visible == MsoTriState.msoFalse)
                {
                    percent = 0;
                }
                else if (adjustments != null)
                {
                    // Exact quarter angles are matched first, within 0.1 degree.
                    float degrees = adjustments[2];
                    if (Math.Abs(degrees - 0f) < 0.1f)
                    {
                        percent = 25;
                    }
                    else if (Math.Abs(degrees - 90f) < 0.1f)
                    {
                        percent = 50;
                    }
                    else if (Math.Abs(degrees - 180f) < 0.1f)
                    {
                        percent = 75;
                    }
                    else if (Math.Abs(degrees + 90f) < 0.1f)
                    {
                        percent = 100;
                    }
                    else
                    {
                        // Inverse of Update's formula. Example: -150 degrees gives (30 / 360 -
                        // 0.25) * 100 = -16.67, rounded to -17, then wrapped to 83.
                        percent = (int)Math.Round((((degrees + 180) / 360f) - 0.25) * 100);
                        if (percent < 0)
                        {
                            percent = percent + 100;
                        }
                    }
                }
                else
                {
                    // -1 marks a group where no arc adjustments were found.
                    percent = -1;
                }
                // The size is taken from the group's height.
                size = Shape.Height;
            }
        }

        public HarveyBallSmartElement() : base()
        {
            background = SlideShapes.AddShape(MsoAutoShapeType.msoShapeOval, x, y, w, h);
            background.Name = "background";
            DisableAutoSize(background);

            // The arc starts in the top-right quarter at half the width and height.
            arc = SlideShapes.AddShape(MsoAutoShapeType.msoShapeArc, x + (w / 2), y, w / 2, h / 2);
            arc.Name = "arc";
            adjustments = arc.Adjustments;
            DisableAutoSize(arc);

            circle = SlideShapes.AddShape(MsoAutoShapeType.msoShapeOval, x, y, w, h);
            circle.Name = "circle";
            DisableAutoSize(circle);

            // 25 makes Update write an angle of 0 degrees.
            percent = 25;
            size = h;

            CreateGroup(true, new [] { background, arc, circle });

            Update();
            Format();
            SaveXml();
        }

        public int Percent
        {
            get
            {
                return percent;
            }
            set
            {
                if(value != percent)
                {
                    percent = value;
                    Update();
                }
            }
        }

        private void Update()
        {
            if (disposed)
            {
                return;
            }
            if(Shape == null)
            {
                return;
            }
            try
            {
                if (percent == 0)
                {
                    arc.Visible = MsoTriState.msoFalse;
                }
                else
                {
                    // Angle = (percent / 100 + 0.25) * 360 - 180: 25 gives 0, 50 gives 90, 75
                    // gives 180, and 100 gives 270.
                    adjustments[2] = (float) (((percent / 100.0) + 0.25) * 360 - 180);
                    arc.Visible = MsoTriState.msoTrue;
                }
                // Keeps the group centred. A 40 pt group resized to 30 moves left and top by 5.
                // The aspect lock is lifted so both sides can be set, then restored.
                float adjustment = (Shape.Height - size) / 2;
                Shape.Left += adjustment;
                Shape.Top += adjustment;
                Shape.LockAspectRatio = MsoTriState.msoFalse;
                Shape.Height = size;
                Shape.Width = size;
                Shape.LockAspectRatio = MsoTriState.msoTrue;
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
        }

        private float size;
        public float Size
        {
            get
            {
                return size;
            }
            set
            {
                if (value != size)
                {
                    size = value;
                    Update();
                }
            }
        }

        /// <summary>
        /// Releases all four COM references, ignoring errors, without deleting any shape;
        /// base.Dispose runs last.
        /// </summary>
        public override void Dispose()
        {
            disposed = true;
            if (background != null)
            {
                try
                {
                    Marshal.ReleaseComObject(background);
                }
                catch
                {
                }
                finally
                {
                    background = null;
                }
            }
            if (arc != null)
            {
                try
                {
                    Marshal.ReleaseComObject(arc);
                }
                catch
                {
                }
                finally
                {
                    arc = null;
                }
            }
            if (circle != null)
            {
                try
                {
                    Marshal.ReleaseComObject(circle);
                }
                catch
                {
                }
                finally
                {
                    circle = null;
                }
            }
            if (adjustments != null)
            {
                try
                {
                    Marshal.ReleaseComObject(adjustments);
                }
                catch
                {
                }
                finally
                {
                    adjustments = null;
                }
            }
            base.Dispose();
        }
    }
}
