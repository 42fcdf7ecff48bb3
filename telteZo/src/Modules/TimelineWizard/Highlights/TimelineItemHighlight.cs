namespace telteZo.Modules.TimelineWizard.Highlights
{
    /// <summary>
    /// Adds no members of its own; passes the item straight to the TimelineHighlight constructor.
    /// </summary>
    public class TimelineItemHighlight : TimelineHighlight
    {
        public TimelineItemHighlight(TimelineItem item) : base(item)
        {
        }
    }
}
