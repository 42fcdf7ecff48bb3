/*
 * Exposes built-in PowerPoint commands through the Module interface, treating each id as an Office
 * control id. It asks the application's CommandBars for a command's enabled state, label and
 * supertip, or runs the command. Each method that fetches CommandBars releases it in finally.
 * Exceptions are swallowed, so callers get null or nothing back.
 */
using Microsoft.Office.Core;
using System.Drawing;
using System.Runtime.InteropServices;

namespace telteZo.Modules.Native
{
    public class Native : Module
    {

        public override void Execute(string id, object sender, string tag)
        {
            CommandBars cbs = null;

            try
            {
                cbs = Helpers.PowerPointHelpers.PptApp.CommandBars;

                // Runs only enabled commands; a disabled one shows a localized notice near the
                // cursor instead.
                if (cbs.GetEnabledMso(id))
                {
                    Helpers.PowerPointHelpers.ExecuteMso(id);
                }
                else
                {
                    Helpers.UiHelpers.ShowInformation(ResourceManager.GetString("Execute_CommandNotAvailable"), Helpers.FormLocation.NearCursor, false);
                }
            }
            catch { }
            finally
            {
                // Releases the COM reference even after a swallowed exception, so the CommandBars
                // reference is not left held.
                if (cbs != null) Marshal.ReleaseComObject(cbs);
            }
        }

        public override Bitmap GetImage(string id, string tag = null, object control = null)
        {
            if (id == null) return null;

            return Helpers.PowerPointHelpers.GetImageMso(id);
        }

        public override string GetLabel(string id, string tag = null, object control = null)
        {
            if (id == null) return null;

            CommandBars cbs = null;

            try
            {
                cbs = Helpers.PowerPointHelpers.PptApp.CommandBars;
                // Returning inside try still runs the finally release before the label reaches the
                // caller.
                return cbs.GetLabelMso(id);
            }
            catch { }
            finally
            {
                if (cbs != null) Marshal.ReleaseComObject(cbs);
            }

            return null;
        }

        public override string GetToolTipTitle(string id, string tag = null, object control = null)
        {
            // The tooltip title reuses the command's label.
            return GetLabel(id, tag, control);
        }

        public override string GetToolTipText(string id, string tag = null, object control = null)
        {
            if (id == null) return null;

            CommandBars cbs = null;

            try
            {
                cbs = Helpers.PowerPointHelpers.PptApp.CommandBars;
                // The supertip is the longer description; null comes back when the lookup throws.
                return cbs.GetSupertipMso(id);
            }
            catch { }
            finally
            {
                if (cbs != null) Marshal.ReleaseComObject(cbs);
            }

            return null;
        }

    }

}
