/*
 * Marks the divider line above or below a given timeline row as a selectable timeline object,
 * holding the row, which side it is on, and its highlight.
 */
using Microsoft.Office.Interop.PowerPoint;
using telteZo.Modules.TimelineWizard.Highlights;

namespace telteZo.Modules.TimelineWizard
{
    public class TimelineRowDivider : TimelineObject
    {
        public TimelineRow Row { get; private set; }
        public bool LineAbove { get; private set; }

        public TimelineRowDivider(TimelineRow row, bool lineAbove)
        {
            this.Row = row;
            this.LineAbove = lineAbove;

            Highlight = new TimelineRowDividerHighlight(this);
        }
    }
}
