/*
 * Bundles a count, a spacing, a direction, a layout and a textbox flag into one object whose
 * public setters let any holder change them after construction.
 */
namespace telteZo.Modules.AlignPosition
{
    public class MultiplyAndDistributeInfo
    {
        public int Count { get; set; }

        public float Spacing { get; set; }

        public MultiplyAndDistributeDirection Direction { get; set; }

        public MultiplyAndDistributeLayout Layout { get; set; }

        public bool Textboxes { get; set; }

        public MultiplyAndDistributeInfo(int count, float spacing, MultiplyAndDistributeDirection direction, MultiplyAndDistributeLayout layout, bool textboxes)
        {
            // Arguments are stored without checks, so a zero or negative count or spacing is kept
            // exactly as given.
            Count = count;
            Spacing = spacing;
            Direction = direction;
            Layout = layout;
            Textboxes = textboxes;
        }
    }
}
