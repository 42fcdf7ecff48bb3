/*
 * A highlight for a timeline text object that adds nothing to the TimelineHighlight base.
 */
namespace telteZo.Modules.TimelineWizard.Highlights
{
    public class TimelineTextHighlight : TimelineHighlight
    {
        public TimelineTextHighlight(TimelineText text)
            : base(text)
        {
            
        }
    }
}
