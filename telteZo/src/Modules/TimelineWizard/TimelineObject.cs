using telteZo.Modules.TimelineWizard.Highlights;

namespace telteZo.Modules.TimelineWizard
{
    /// <summary>
    /// Base of everything on a timeline that the editor can hit, select and highlight.
    /// </summary>
    public class TimelineObject
    {
        public TimelineHighlight Highlight { get; protected set; }
    }
}
