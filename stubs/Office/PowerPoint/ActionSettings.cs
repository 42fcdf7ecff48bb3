// Stand-in for Microsoft.Office.Interop.PowerPoint.ActionSettings: what a click and a mouse-over on a shape do.
using System.Collections.Generic;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class ActionSettings
    {
        private readonly Dictionary<PpMouseActivation, ActionSetting> settings = new Dictionary<PpMouseActivation, ActionSetting>();

        public int Count => 2;

        [System.Runtime.CompilerServices.IndexerName("_Default")]
        public ActionSetting this[PpMouseActivation Index] => Item(Index);

        public ActionSetting Item(PpMouseActivation Index)
        {
            if (!settings.TryGetValue(Index, out var s))
                settings[Index] = s = new ActionSetting();
            return s;
        }
    }
}
