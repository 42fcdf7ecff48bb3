/*
 * Holds no state; its only member is an empty parameterless constructor.
 */
using telteZo.Helpers;

namespace telteZo.Modules.TimelineWizard.Settings
{
    public class TimelineColumnSettings
    {
        public TimelineColumnSettings()
        {
        }
    }
}
