using System.Collections.Generic;
using telteZo.Core;
using telteZo.Helpers;
using Microsoft.Office.Interop.PowerPoint;

namespace telteZo.Modules.Zoom
{
    public partial class Zoom
    {
        public Zoom()
        {
            PowerPointHelpers.PptApp.WindowSelectionChange += PptApp_WindowSelectionChange;
        }

        private void SubscribeCommandBarsOnUpdateIfApplicable()
        {
            // The initialized flag hooks OnUpdate at most once. The setting is checked again on
            // every update, so turning smart zoom off later stops the redraws without unhooking.
            if (initialized || Settings.Read("disableSmartZoom", false))
            {
                return;
            }

            cmdbars = PowerPointHelpers.PptApp.CommandBars;
            // The CommandBars object is kept in a field, so the object whose event is hooked stays
            // referenced.
            cmdbars.OnUpdate += Cmdbars_OnUpdate;
            initialized = true;
        }

        // A selected zoom shape that was moved, resized or rotated since it was recorded gets its
        // zooms redrawn.
        private void Cmdbars_OnUpdate()
        {
            if (Settings.Read("disableSmartZoom", false) || dicShapeConf.Count == 0)
            {
                return;
            }

            try
            {
                var sel = PowerPointHelpers.PptApp.ActiveWindow.Selection;
                if (sel.Type != PpSelectionType.ppSelectionShapes)
                {
                    return;
                }

                foreach (Shape shp in sel.ShapeRange)
                {
                    var id = shp.Id.ToString();
                    var conf = new ShapeConf(shp.Left, shp.Top, shp.Width, shp.Height, shp.Rotation);
                    // Only shapes already recorded are checked. The record is updated before the
                    // redraw, so one change is handled only once.
                    if (dicShapeConf.TryGetValue(id, out var old) && !EqualityComparer<ShapeConf>.Default.Equals(old, conf))
                    {
                        dicShapeConf[id] = conf;
                        UpdateCommonTangentsTo2Forms(shp);
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Runs on every command bar update, so errors are logged and not thrown.
                UiHelpers.LogError(ex);
            }
        }
    }
}
