/*
 * Exposes the first adjustment handle of a connector shape as a position across the shape's width,
 * either as a whole percent or as an absolute distance in the unit read when the instance is
 * built. An inverted flag, stored as a shape tag, mirrors the handle so that the stored fraction
 * is one minus the value shown. The constructor caches the shape's Adjustments and Tags COM
 * objects. Each accessor reads adjustments.Count inside a try, so a shape with no readable handle
 * gives a midpoint default on read and ignores writes. Dispose releases both cached objects before
 * calling the base class.
 */
using System;
using telteZo.Helpers;
using telteZo.Modules.SmartElements.Forms;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Marshal = System.Runtime.InteropServices.Marshal;

namespace telteZo.Modules.SmartElements.Elements
{
    public class ElbowConnectorSmartElement : SmartElement
    {
        /// <summary>
        /// Read once in the constructor, so later changes to the setting do not affect this
        /// instance; Absolute treats any value other than "pt" and "in" as centimetres.
        /// </summary>
        public string Unit { get; private set; }

        /// <summary>
        /// Index 1 is the only handle this class reads or writes.
        /// </summary>
        private Adjustments adjustments;

        public int Percent
        {
            get
            {
                int adjustmentsCount = 0;
                // A failing COM call leaves the count at zero, and the getter then falls back to
                // 50.
                try
                {
                    adjustmentsCount = adjustments.Count;
                }
                catch { }
                if (adjustmentsCount > 0)
                {
                    // Example: a handle of 0.3 gives 30, or round(0.7 * 100) = 70 when inverted.
                    return (int)Math.Round((inverted ? 1 - adjustments[1] : adjustments[1]) * 100);
                }
                else
                {
                    return 50;
                }
            }
            set
            {
                int adjustmentsCount = 0;
                try
                {
                    adjustmentsCount = adjustments.Count;
                }
                catch { }
                if (adjustmentsCount > 0)
                {
                    // Setting 25 stores 0.25, or 0.75 when inverted; with no handle the value is
                    // silently dropped.
                    float percent = value / 100f;
                    adjustments[1] = inverted ? 1 - percent : percent;
                }
            }
        }

        public float Absolute
        {
            get
            {
                int adjustmentsCount = 0;
                try
                {
                    adjustmentsCount = adjustments.Count;
                }
                catch { }
                float percent = 0.5f;
                if (adjustmentsCount > 0)
                {
                    percent = inverted ? 1 - adjustments[1] : adjustments[1];
                }
                // Fraction times the width in points, e.g. 0.5 * 200 pt = 100 pt, then converted
                // to the display unit.
                float absolutePt = percent * Width;
                if (Unit == "pt")
                {
                    return absolutePt;
                }
                else if (Unit == "in")
                {
                    return PowerPointHelpers.PointsToInches(absolutePt);
                }
                // Every unit other than pt and in lands here.
                return PowerPointHelpers.PointsToCentimeters(absolutePt);
            }
            set
            {
                int adjustmentsCount = 0;
                try
                {
                    adjustmentsCount = adjustments.Count;
                }
                catch { }
                if (adjustmentsCount > 0)
                {
                    float percent;
                    if (Unit == "pt")
                    {
                        // Inverse of the getter: the value is converted back to points and divided
                        // by Width, so 100 pt on a 200 pt wide shape gives 0.5.
                        percent = (float)(value / Width);
                    }
                    else if (Unit == "in")
                    {
                        percent = (float)(PowerPointHelpers.InchesToPoints(value) / Width);
                    }
                    else
                    {
                        percent = (float)(PowerPointHelpers.CentimetersToPoints(value) / Width);
                    }
                    // A rejected write is logged rather than thrown to the caller.
                    try
                    {
                        adjustments[1] = inverted ? 1 - percent : percent;
                    }
                    catch (Exception ex)
                    {
                        UiHelpers.LogError(ex);
                    }
                }
            }
        }

        public bool Inverted
        {
            get
            {
                return inverted;
            }
            set
            {
                // The tag is touched only on a real change, so repeated sets leave it alone.
                if (value != inverted)
                {
                    inverted = value;
                    if (inverted)
                    {
                        // The constructor reads this tag back, so the flag is kept with the
                        // presentation.
                        tgs.Add("rendavo_smart_element_inverted", "1");
                    }
                    else
                    {
                        tgs.Delete("rendavo_smart_element_inverted");
                    }
                }
            }
        }

        public float Width
        {
            get
            {
                return Shape.Width;
            }
        }

        private Tags tgs;

        private bool inverted;

        public ElbowConnectorSmartElement(Shape shp) : base(shp, true)
        {
            FormType = typeof(ElbowConnectorSmartElementsBar);
            adjustments = shp.Adjustments;
            tgs = shp.Tags;
            // Any tag value other than "1" means not inverted.
            inverted = tgs["rendavo_smart_element_inverted"] == "1";
            Unit = UiHelpers.UnitOfMeasurement;
        }

        /// <summary>
        /// Releases the cached COM objects, ignoring release errors, and nulls them so a second
        /// call skips them; base.Dispose runs last.
        /// </summary>
        public override void Dispose()
        {
            if(adjustments != null)
            {
                try
                {
                    Marshal.ReleaseComObject(adjustments);
                }
                catch
                {
                } finally
                {
                    adjustments = null;
                }
            }
            if(tgs != null)
            {
                try
                {
                    Marshal.ReleaseComObject(tgs);
                }
                catch
                {
                } finally
                {
                    tgs = null;
                }
            }
            base.Dispose();
        }
    }
}
