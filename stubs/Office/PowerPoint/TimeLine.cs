// Stand-in for Microsoft.Office.Interop.PowerPoint.TimeLine: the slide's animations (none unless added).
namespace Microsoft.Office.Interop.PowerPoint
{
    public class TimeLine
    {
        public Sequence MainSequence { get; } = new Sequence();
        public Sequences InteractiveSequences { get; } = new Sequences();
    }
}
