/*
 * Wraps a shape as a process-arrow element edited through ProcessArrowSmartElementsBar, exposing
 * the shape's angle as an integer Angle property.
 */
using telteZo.Helpers;
using telteZo.Modules.SmartElements.Forms;
using System;
using ppt = Microsoft.Office.Interop.PowerPoint;

namespace telteZo.Modules.SmartElements.Elements
{
    public class ProcessArrowSmartElement : SmartElement
    {        
        public int Angle
        {
            get { return (int) (180 - Math.Round(Shape.GetAngle() * 360 / Math.PI)); }
            set 
            {
                // For values from 0 to 180 the setter and getter invert each other: 90 stores π/4,
                // which reads back as 180 − 90 = 90. Errors are logged and not thrown.
                try { Shape.SetAngle(Math.Abs(value - 180) / 360d * Math.PI); }
                catch (Exception e) { UiHelpers.LogError(e); }
            }
        }
        
        public ProcessArrowSmartElement(ppt.Shape shp) : base(shp, true)
        {
            FormType = typeof(ProcessArrowSmartElementsBar);
        }

        public override void Dispose()
        {
            base.Dispose();
        }
    }
}
