// Stand-in for Microsoft.Office.Core.GradientStops: the colour stops of a gradient fill, 1-based.
using System.Linq;

namespace Microsoft.Office.Core
{
    public class GradientStops : ComCollection<GradientStop>
    {
        public void Insert(int RGB, float Position, float Transparency = 0, int Index = -1)
        {
            var stop = new GradientStop(RGB, Position, Transparency);
            if (Index < 1 || Index > Items.Count)
                Items.Add(stop);
            else
                Items.Insert(Index - 1, stop);
        }

        public void Delete(int Index = -1)
        {
            Items.RemoveAt(Index < 1 ? Items.Count - 1 : Index - 1);
        }

        internal void Reset(int from, int to)
        {
            Items.Clear();
            Insert(from, 0);
            Insert(to, 1);
        }

        internal void CopyFrom(GradientStops o)
        {
            Items.Clear();
            Items.AddRange(o.Items.Select(s => new GradientStop(s.Color.RGB, s.Position, s.Transparency)));
        }
    }
}
