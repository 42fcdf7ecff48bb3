// Stand-in for Microsoft.Office.Interop.PowerPoint.Designs.
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class Designs : ComCollection<Design>
    {
        private readonly Presentation pres;

        internal Designs(Presentation pres) { this.pres = pres; Parent = pres; }

        internal override string NameOf(Design item) => item.Name;

        public Design Add(string designName, int Index = -1)
        {
            var d = new Design(pres, designName);
            if (Index < 1 || Index > Items.Count)
                Items.Add(d);
            else
                Items.Insert(Index - 1, d);
            return d;
        }
    }
}
