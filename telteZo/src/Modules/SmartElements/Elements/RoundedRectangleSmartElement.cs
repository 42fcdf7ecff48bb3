/*
 * Exposes the first two adjustment handles of a PowerPoint autoshape as corner radii in the user's
 * unit of measurement. Each adjustment is a fraction of the shape's shorter side. The getters
 * multiply the adjustment by that side converted to the unit, and the setters convert the radius
 * to points and divide by the side. The Adjustments collection is taken from the shape at
 * construction and released in Dispose.
 */
using System;
using Microsoft.Office.Core;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using telteZo.Helpers;
using telteZo.Modules.SmartElements.Forms;

namespace telteZo.Modules.SmartElements.Elements
{
    public class RoundedRectangleSmartElement : SmartElement
    {
        public string Unit { get; private set; }
        public PowerPoint.Adjustments Adjustments { get; private set; }
        public MsoAutoShapeType AutoShapeType { get; private set; }

        /// <summary>
        /// Unit "pt" uses points directly, "in" uses inches, and any other value uses centimetres.
        /// For a 100 × 50 shape with adjustment 0.2 the radius is 0.2 × 50 = 10 points, and the
        /// setter reverses this: 10 points over 50 gives 0.2. When height equals width the width is
        /// used, which is the same value.
        /// </summary>
        public float Radius
        {
            get
            {
                float x = Shape.Height < Shape.Width ? Shape.Height : Shape.Width;
                
                if (Unit == "pt")
                {
                    return Adjustments[1]*x;
                }
                else if (Unit == "in")
                {
                    return Adjustments[1]*PowerPointHelpers.PointsToInches(x);
                }

                return Adjustments[1]*PowerPointHelpers.PointsToCentimeters(x);
            }
            set
            {
                try
                {
                    float radius;

                    if (Unit == "pt")
                    {
                        radius = value;
                    }
                    else if (Unit == "in")
                    {
                        radius = PowerPointHelpers.InchesToPoints(value);
                    }
                    else
                    {
                        radius = PowerPointHelpers.CentimetersToPoints(value);
                    }

                    Adjustments[1] = Shape.Height < Shape.Width ? radius/Shape.Height : radius/Shape.Width;
                }
                catch (Exception ex)
                {
                    UiHelpers.LogError(ex);
                }
            }
        }

        /// <summary>
        /// Same conversion as Radius, applied to the second adjustment handle.
        /// </summary>
        public float Radius2
        {
            get
            {
                float x = Shape.Height < Shape.Width ? Shape.Height : Shape.Width;
                
                if (Unit == "pt")
                {
                    return Adjustments[2]*x;
                }
                else if (Unit == "in")
                {
                    return Adjustments[2]*PowerPointHelpers.PointsToInches(x);
                }

                return Adjustments[2]*PowerPointHelpers.PointsToCentimeters(x);
            }
            set
            {
                try
                {
                    float radius;

                    if (Unit == "pt")
                    {
                        radius = value;
                    }
                    else if (Unit == "in")
                    {
                        radius = PowerPointHelpers.InchesToPoints(value);
                    }
                    else
                    {
                        radius = PowerPointHelpers.CentimetersToPoints(value);
                    }

                    Adjustments[2] = Shape.Height < Shape.Width ? radius/Shape.Height : radius/Shape.Width;
                }
                catch (Exception ex)
                {
                    UiHelpers.LogError(ex);
                }
            }
        }

        /// <summary>
        /// Loads the element XML for this type and caches the shape's autoshape type, its
        /// Adjustments and the current unit. A later change of unit is not picked up by this
        /// instance.
        /// </summary>
        public RoundedRectangleSmartElement(PowerPoint.Shape shp) : base(shp, true)
        {
            Xml = SmartElements.GetSmartElementXml("RoundedRectangle");
            AutoShapeType = shp.AutoShapeType;
            FormType = typeof(RoundedRectangleSmartElementsBar);
            Adjustments = shp.Adjustments;
            Unit = UiHelpers.UnitOfMeasurement;
        }

        /// <summary>
        /// Releases the cached Adjustments before the base cleanup.
        /// </summary>
        public override void Dispose()
        {
            if (Adjustments != null)
            {
                try
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(Adjustments);
                }
                catch
                {
                    // ignored
                }
                finally
                {
                    Adjustments = null;
                }
            }

            base.Dispose();
        }
    }
}
