// Stand-in for PowerPoint's undo entry: keeps the slides and shapes of the open presentations as they were when the entry
// began, and takes them back there, the same shape objects again (their place, groups, geometry, text, fill, line and tags;
// not the contents of tables and charts).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Interop.PowerPoint
{
    internal class UndoEntry
    {
        private readonly List<Action> takeBack = new List<Action>();

        internal UndoEntry(Application app)
        {
            foreach (var pres in app.Presentations.Items)
            {
                var slides = pres.Slides.Items.ToList();
                takeBack.Add(() => { pres.Slides.Items.Clear(); pres.Slides.Items.AddRange(slides); });
                foreach (var slide in slides)
                    Keep(slide.Shapes, slide.Shapes.Items, null);
            }
        }

        private void Keep(Shapes owner, List<Shape> list, Shape group)
        {
            var members = list.ToList();
            takeBack.Add(() => { list.Clear(); list.AddRange(members); });
            foreach (var s in members)
            {
                var kept = s.CloneDetached();
                var children = s.Children;
                takeBack.Add(() =>
                {
                    s.TakeBack(kept);
                    s.Owner = owner;
                    s.ParentGroup = group;
                    s.Children = children;
                });
                if (children != null)
                    Keep(owner, children, s);
            }
        }

        internal void TakeBack() => takeBack.ForEach(a => a());
    }
}
