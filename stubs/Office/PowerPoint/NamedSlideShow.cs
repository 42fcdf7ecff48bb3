// Stand-in for Microsoft.Office.Interop.PowerPoint.NamedSlideShow.
namespace Microsoft.Office.Interop.PowerPoint
{
    public class NamedSlideShow
    {
        private readonly NamedSlideShows owner;

        internal NamedSlideShow(NamedSlideShows owner, string name, int[] ids)
        {
            this.owner = owner;
            Name = name;
            SlideIDs = ids;
        }

        public string Name { get; }
        public dynamic SlideIDs { get; }
        public int Count => ((int[])SlideIDs).Length;

        public void Delete() => owner.Items.Remove(this);
    }
}
