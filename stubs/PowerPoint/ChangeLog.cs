// Stand-in for seeing a command's effect in PowerPoint: a text snapshot of every shape, compared before and after.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Microsoft.Office.Interop.PowerPoint;

namespace PowerPoint
{
    public static class ChangeLog
    {
        public static Dictionary<string, string> Snapshot(Application app)
        {
            var result = new Dictionary<string, string>();
            foreach (Presentation pres in app.Presentations)
            {
                result[pres.Name] = "slides " + pres.Slides.Count + ", tags " + TagsOf(pres.Tags);
                foreach (Slide slide in pres.Slides)
                {
                    string key = pres.Name + " slide " + slide.SlideID;
                    result[key] = "#" + slide.SlideIndex + " " + slide.CustomLayout?.Name + " tags " + TagsOf(slide.Tags);
                    foreach (Shape s in slide.Shapes)
                        Add(result, key, s);
                }
            }
            return result;
        }

        private static void Add(Dictionary<string, string> result, string key, Shape s)
        {
            string text = s.HasTextFrame == Microsoft.Office.Core.MsoTriState.msoTrue ? s.TextFrame.TextRange.Text.Replace("\r", "¶") : "";
            result[key + " shape " + s.Id] = string.Format(CultureInfo.InvariantCulture,
                "{0} {1} ({2:0.#},{3:0.#} {4:0.#}x{5:0.#}) rot {6:0.#} z {7} fill {8:X6} text \"{9}\" tags {10}",
                s.Name, s.Type, s.Left, s.Top, s.Width, s.Height, s.Rotation, s.ZOrderPosition, s.Fill.ForeColor.RGB, text,
                TagsOf(s.Tags));
            if (s.Type == Microsoft.Office.Core.MsoShapeType.msoGroup)
                foreach (Shape c in s.GroupItems)
                    Add(result, key, c);
        }

        private static string TagsOf(Tags tags) => string.Join(",", Enumerable.Range(1, tags.Count).Select(i => tags.Name(i) + "=" + tags.Value(i)));

        public static IEnumerable<string> Compare(Dictionary<string, string> before, Dictionary<string, string> after)
        {
            foreach (var k in after.Keys.Except(before.Keys))
                yield return "+ " + k + ": " + after[k];
            foreach (var k in before.Keys.Except(after.Keys))
                yield return "- " + k + ": " + before[k];
            foreach (var k in after.Keys.Intersect(before.Keys).Where(k => before[k] != after[k]))
                yield return "* " + k + ": " + after[k];
        }
    }
}
