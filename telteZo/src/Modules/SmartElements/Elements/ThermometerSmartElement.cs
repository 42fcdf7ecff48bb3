/*
 * Draws a thermometer as a PowerPoint group of four named shapes: a bulb outline called reservoir,
 * a rectangle called scale, a filled bar and a foreground outline. The level is kept in the
 * percent field. It is shown by setting the bar's height to that share of the scale's height, or
 * by hiding the bar at 0. An existing group is read back into percent once at construction; after
 * that only the Percent setter changes it, and each change runs Update.
 */
using System;
using Microsoft.Office.Core;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using telteZo.Helpers;
using telteZo.Modules.SmartElements.Forms;

namespace telteZo.Modules.SmartElements.Elements
{
    public class ThermometerSmartElement : SmartElement
    {
        /// <summary>
        /// Set by Dispose. Update checks it and does nothing once the parts have been released.
        /// </summary>
        private int percent;
        private bool disposed;

        private PowerPoint.Shape reservoir;
        private PowerPoint.Shape scale;
        private PowerPoint.Shape bar;
        private PowerPoint.Shape foreground;

        /// <summary>
        /// Assigning the current value does nothing, so Update runs only on an actual change.
        /// </summary>
        public int Percent
        {
            get { return percent; }
            set
            {
                if (value != percent)
                {
                    percent = value;
                    Update();
                }
            }
        }



        /// <summary>
        /// Wraps an existing group, matching members by name and releasing the rest. The level is
        /// recovered as bar height over scale height, so a 12-high bar in a 48-high scale gives 25.
        /// A hidden bar gives 0 and missing parts give -1. A shape that is not a group leaves
        /// percent at 0 and skips Update.
        /// </summary>
        public ThermometerSmartElement(PowerPoint.Shape shp) : base(shp, false)
        {
            FormType = typeof(ThermometerSmartElementsBar);

            if (shp.Type == MsoShapeType.msoGroup)
            {
                foreach (PowerPoint.Shape shape in PowerPointHelpers.GetGroupItems(shp))
                {
                    if (shape.Name == "bar")
                        bar = shape;
                    else if (shape.Name == "scale")
                        scale = shape;
                    else if (shape.Name == "foreground")
                        foreground = shape;
                    else if (shape.Name == "reservoir")
                        reservoir = shape;
                    else
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(shape);
                }

                if (scale != null && bar != null)
                {
                    if (bar.Visible == MsoTriState.msoTrue)
                    {
                        percent = (int) Math.Round(bar.Height/scale.Height*100);
                    }
                    else
                    {
                        percent = 0;
                    }
                }
                else
                {
                    percent = -1;
                }

                Update();
            }
        }

        /// <summary>
        /// Builds a new thermometer from coordinates in points, then moves and sizes the group to
        /// the base class's x, y and w. The reservoir outline starts at the scale's bottom edge (y
        /// 48) and curves into a bulb 14.17 wide reaching down to y 63.78. The foreground traces
        /// the same bulb but continues up to y 0, so it outlines the scale and bulb together.
        /// </summary>
        public ThermometerSmartElement()
        {
            // Reservoir
            PowerPoint.FreeformBuilder reservoirBuilder = SlideShapes.BuildFreeform(MsoEditingType.msoEditingAuto, 3.543307f, 48f);
            reservoirBuilder.AddNodes(MsoSegmentType.msoSegmentLine, MsoEditingType.msoEditingCorner, 10.62992f, 48f, 0f, 0f, 0f, 0f);
            reservoirBuilder.AddNodes(MsoSegmentType.msoSegmentLine, MsoEditingType.msoEditingCorner, 10.62992f, 50.69236f, 0f, 0f, 0f, 0f);
            reservoirBuilder.AddNodes(MsoSegmentType.msoSegmentCurve, MsoEditingType.msoEditingSmooth, 12.77528f, 51.82354f, 14.17323f, 54.09496f, 14.17323f, 56.69291f);
            reservoirBuilder.AddNodes(MsoSegmentType.msoSegmentCurve, MsoEditingType.msoEditingSmooth, 14.17323f, 60.60677f, 11.00047f, 63.77953f, 7.086614f, 63.77953f);
            reservoirBuilder.AddNodes(MsoSegmentType.msoSegmentCurve, MsoEditingType.msoEditingSmooth, 3.172756f, 63.77953f, 0f, 60.60677f, 0f, 56.69291f);
            reservoirBuilder.AddNodes(MsoSegmentType.msoSegmentCurve, MsoEditingType.msoEditingCorner, 0f, 54.09496f, 1.397953f, 51.82354f, 3.543307f, 50.69236f);
            reservoirBuilder.AddNodes(MsoSegmentType.msoSegmentLine, MsoEditingType.msoEditingCorner, 3.543307f, 48f, 0f, 0f, 0f, 0f);
            reservoir = reservoirBuilder.ConvertToShape();
            reservoir.Name = "reservoir";
            reservoir.LockAspectRatio = MsoTriState.msoTrue;
            DisableAutoSize(reservoir);
            System.Runtime.InteropServices.Marshal.ReleaseComObject(reservoirBuilder);

            // Scale
            scale = SlideShapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 3.543307f, 0f, 7.086613f, 48f);
            // The scale spans y 0 to 48. The bar added next covers its lower half, from 24 to 48,
            // and is turned 180 degrees.
            scale.Name = "scale";
            DisableAutoSize(scale);

            // Bar
            bar = SlideShapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 3.543307f, 24f, 7.086613f, 24f);
            bar.Rotation = 180;
            bar.Name = "bar";
            DisableAutoSize(bar);

            // Foreground
            PowerPoint.FreeformBuilder foregroundBuilder = SlideShapes.BuildFreeform(MsoEditingType.msoEditingAuto, 3.543307f, 0f);
            foregroundBuilder.AddNodes(MsoSegmentType.msoSegmentLine, MsoEditingType.msoEditingCorner, 10.62992f, 0f, 0f, 0f, 0f, 0f);
            foregroundBuilder.AddNodes(MsoSegmentType.msoSegmentLine, MsoEditingType.msoEditingCorner, 10.62992f, 50.69236f, 0f, 0f, 0f, 0f);
            foregroundBuilder.AddNodes(MsoSegmentType.msoSegmentCurve, MsoEditingType.msoEditingSmooth, 12.77528f, 51.82354f, 14.17323f, 54.09496f, 14.17323f, 56.69291f);
            foregroundBuilder.AddNodes(MsoSegmentType.msoSegmentCurve, MsoEditingType.msoEditingSmooth, 14.17323f, 60.60677f, 11.00047f, 63.77953f, 7.086614f, 63.77953f);
            foregroundBuilder.AddNodes(MsoSegmentType.msoSegmentCurve, MsoEditingType.msoEditingSmooth, 3.172756f, 63.77953f, 0f, 60.60677f, 0f, 56.69291f);
            foregroundBuilder.AddNodes(MsoSegmentType.msoSegmentCurve, MsoEditingType.msoEditingCorner, 0f, 54.09496f, 1.397953f, 51.82354f, 3.543307f, 50.69236f);
            foregroundBuilder.AddNodes(MsoSegmentType.msoSegmentLine, MsoEditingType.msoEditingCorner, 3.543307f, 0f, 0f, 0f, 0f, 0f);
            foreground = foregroundBuilder.ConvertToShape();
            foreground.Name = "foreground";
            foreground.LockAspectRatio = MsoTriState.msoTrue;
            DisableAutoSize(foreground);
            System.Runtime.InteropServices.Marshal.ReleaseComObject(foregroundBuilder);

            // The parts were added in reservoir, scale, bar, foreground order, so the foreground
            // lies on top.
            CreateGroup(true, reservoir, scale, bar, foreground);

            Shape.Left = x;
            Shape.Top = y;
            Shape.Width = w;

            // percent still holds its default of 0 here, so Update hides the bar.
            Update();
            Format();
            SaveXml();
        }

        /// <summary>
        /// Applies percent to the bar. 0 hides it, and any other value shows it at scale height ×
        /// percent / 100, so a 48-high scale at 25 gives 12. Errors are logged and do not
        /// propagate.
        /// </summary>
        public void Update()
        {
            if (disposed)
            {
                return;
            }

            try
            {
                if (bar != null && scale != null)
                {
                    if (percent == 0)
                    {
                        bar.Visible = MsoTriState.msoFalse;
                    }
                    else
                    {
                        bar.Visible = MsoTriState.msoTrue;
                        bar.Height = scale.Height*percent/100;
                    }
                }
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
        }

        /// <summary>
        /// disposed is set before the references are released, so any later Update returns early
        /// instead of touching released shapes. Scale and bar are each released in their own try
        /// block before the base cleanup.
        /// </summary>
        public override void Dispose()
        {
            disposed = true;

            if (scale != null)
            {
                try
                {
                    System.Runtime.InteropServices.Marshal
                        .ReleaseComObject(scale);
                }
                catch
                {
                    // ignored
                }
                finally
                {
                    scale = null;
                }
            }

            if (bar != null)
            {
                try
                {
                    System.Runtime.InteropServices.Marshal
                        .ReleaseComObject(bar);
                }
                catch
                {
                    // ignored
                }
                finally
                {
                    bar = null;
                }
            }

            base.Dispose();
        }
    }
}
