/*
 * Routes two command ids: "ShowMapWizard" opens a centered modal element wizard with the "Maps"
 * tag, "EditMap" hands off to MapWizardManager, and any other id does nothing.
 */
using telteZo.Helpers;
using telteZo.Modules.ElementWizard;
using System;

namespace telteZo.Modules.MapWizard
{
    public class MapWizard : Module
    {
        public override void Execute(string id, Object sender, String tag)
        {
            // The incoming tag is not passed on; the wizard always receives "Maps".
            if (string.Equals(id, "ShowMapWizard"))
                this.ShowMapWizard(id,sender, "Maps");
            else if (string.Equals(id, "EditMap"))
                MapWizardManager.EditMap();
        }

        private void ShowMapWizard(string id, Object sender, string tag)
        {
            ElementWizardForm f = new ElementWizardForm(this, id, sender, tag,false);
            PowerPointHelpers.CenterForm(f);
            f.ShowDialog();
            f.Dispose();
        }

        public override bool RestoreClipboard(string id)
        {
            return true;
        }
    }
}
