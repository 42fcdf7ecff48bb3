/*
 * Wraps a grouped PowerPoint shape as a smart element whose editing toolbar is
 * MapSmartElementsBar; disposal is left to the base class.
 */
namespace telteZo.Modules.SmartElements.Elements
{
    using Forms;
    using Microsoft.Office.Interop.PowerPoint;

    public class MapSmartElement : SmartElement
    {
        public MapSmartElement(Shape shp)
            : base(shp, true)
        {
            FormType = typeof(MapSmartElementsBar);
        }

        public override void Dispose()
        {
            base.Dispose();
        }
    }
}
