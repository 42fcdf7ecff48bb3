// Stand-in for PowerPoint's file reading and writing: the stand-in keeps presentations in its own plain XML format
// (slides, shapes with geometry, text runs, fill/line, tags, groups and tables; page size and layouts).
using System;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public static class PresentationFile
    {
        private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        // XML keeps no carriage returns or vertical tabs: paragraph ends are written as new lines, line breaks as U+2028.
        private const char LineBreak = '\u2028';

        public static void Save(Presentation pres, string fileName)
        {
            var root = new XElement("presentation",
                new XAttribute("width", pres.PageSetup.SlideWidth.ToString(Inv)),
                new XAttribute("height", pres.PageSetup.SlideHeight.ToString(Inv)),
                TagsOf(pres.Tags),
                pres.Designs.Select(d => new XElement("design", new XAttribute("name", d.Name),
                    d.SlideMaster.CustomLayouts.Select(l => new XElement("layout", new XAttribute("name", l.Name), new XAttribute("type", l.LayoutType))))),
                pres.Slides.Select(s => new XElement("slide",
                    new XAttribute("id", s.SlideID),
                    new XAttribute("layout", s.CustomLayout?.Name ?? ""),
                    TagsOf(s.Tags),
                    s.Shapes.Select(ShapeOf))));
            // The file is plain XML whatever its extension, unlike PowerPoint, which writes a
            // zipped Open XML package for a .pptx name.
            root.Save(fileName);
        }

        private static XElement TagsOf(Tags tags) =>
            new XElement("tags", tags.Items.Select(p => new XElement("tag", new XAttribute("name", p.Key), new XAttribute("value", p.Value))));

        private static string F(float f) => f.ToString("R", Inv);

        private static XElement ShapeOf(Shape s)
        {
            var e = new XElement("shape",
                new XAttribute("type", s.Type), new XAttribute("autoShape", s.AutoShapeType),
                new XAttribute("id", s.Id), new XAttribute("name", s.Name ?? ""),
                new XAttribute("rotation", F(s.Rotation)),
                new XAttribute("flipH", s.HorizontalFlip == MsoTriState.msoTrue), new XAttribute("flipV", s.VerticalFlip == MsoTriState.msoTrue),
                new XAttribute("visible", s.Visible != MsoTriState.msoFalse),
                TagsOf(s.Tags));
            if (s.Children == null)
            {
                e.Add(new XAttribute("left", F(s.Left)), new XAttribute("top", F(s.Top)), new XAttribute("width", F(s.Width)), new XAttribute("height", F(s.Height)));
                e.Add(new XElement("fill", new XAttribute("visible", s.Fill.Visible != MsoTriState.msoFalse), new XAttribute("rgb", s.Fill.ForeColor.RGB), new XAttribute("theme", s.Fill.ForeColor.ObjectThemeColor), new XAttribute("transparency", F(s.Fill.Transparency))));
                e.Add(new XElement("line", new XAttribute("visible", s.Line.Visible != MsoTriState.msoFalse), new XAttribute("rgb", s.Line.ForeColor.RGB), new XAttribute("theme", s.Line.ForeColor.ObjectThemeColor), new XAttribute("weight", F(s.Line.Weight))));
                if (s.Adjustments.Count > 0)
                    e.Add(new XElement("adjustments", string.Join(" ", s.Adjustments.Values.Select(F))));
                if (s.PlaceholderFormat != null)
                    e.Add(new XAttribute("placeholder", s.PlaceholderFormat.Type));
                if (s.PictureFile != null)
                    e.Add(new XAttribute("picture", s.PictureFile));
                if (s.TextStore.Length > 0)
                    e.Add(TextOf(s.TextStore));
                if (s.Table != null)
                    e.Add(new XElement("table",
                        new XAttribute("columns", string.Join(" ", s.Table.ColumnWidths.Select(F))),
                        new XAttribute("rows", string.Join(" ", s.Table.RowHeights.Select(F))),
                        s.Table.Grid.SelectMany(r => r).Select(c => new XElement("cell", TextOf(c.Shape.TextStore)))));
            }
            else
                e.Add(s.Children.Select(ShapeOf));
            return e;
        }

        private static XElement TextOf(TextStore t) =>
            new XElement("text", t.Split(0, t.Length, TextUnit.Run).Select(p =>
            {
                var f = t.Formats[p[0]];
                return new XElement("run",
                    new XAttribute("font", f.Name), new XAttribute("size", F(f.Size)), new XAttribute("bold", f.Bold), new XAttribute("italic", f.Italic),
                    new XAttribute("underline", f.Underline), new XAttribute("rgb", f.Color.Rgb), new XAttribute("theme", f.Color.Theme),
                    new XAttribute("align", f.Alignment), new XAttribute("level", f.IndentLevel), new XAttribute("bullet", f.BulletType),
                    t.Text.ToString(p[0], p[1]).Replace('\r', '\n').Replace('\v', LineBreak));
            }));

        public static Presentation Load(Application app, string fileName)
        {
            if (!System.IO.File.Exists(fileName))
                throw new System.Runtime.InteropServices.COMException("Presentations.Open : PowerPoint can't open the file " + fileName);
            XElement root;
            try
            {
                root = XElement.Load(fileName);
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException("Presentations.Open : PowerPoint can't read " + fileName + ": " + ex.Message);
            }
            var pres = new Presentation(app);
            pres.FullName = System.IO.Path.GetFullPath(fileName);
            pres.Path = System.IO.Path.GetDirectoryName(pres.FullName);
            pres.Name = System.IO.Path.GetFileName(fileName);
            pres.PageSetup.SlideWidth = Fl(root, "width", 960);
            pres.PageSetup.SlideHeight = Fl(root, "height", 540);
            ReadTags(root, pres.Tags);
            var designs = root.Elements("design").ToList();
            if (designs.Count > 0)
            {
                pres.Designs.Items.Clear();
                foreach (var d in designs)
                {
                    var design = pres.Designs.Add((string)d.Attribute("name"));
                    var layouts = design.SlideMaster.CustomLayouts;
                    foreach (var l in d.Elements("layout"))
                        if (!layouts.Items.Any(x => x.Name == (string)l.Attribute("name")))
                            layouts.Add(layouts.Count + 1, (string)l.Attribute("name"), Enum<PpSlideLayout>(l, "type", PpSlideLayout.ppLayoutCustom));
                }
            }
            foreach (var se in root.Elements("slide"))
            {
                var layout = pres.SlideMaster.CustomLayouts.Items.FirstOrDefault(l => l.Name == (string)se.Attribute("layout")) ?? pres.SlideMaster.CustomLayouts.Item(1);
                var slide = new Slide(pres, layout);
                if (se.Attribute("id") != null)
                {
                    slide.SlideID = (int)se.Attribute("id");
                    slide.Name = "Slide" + slide.SlideID;
                    pres.NextSlideId = Math.Max(pres.NextSlideId, slide.SlideID + 1);
                }
                pres.Slides.Items.Add(slide);
                ReadTags(se, slide.Tags);
                foreach (var sh in se.Elements("shape"))
                    slide.Shapes.Add(ReadShape(sh, null), -1, true);
                slide.Shapes.NextId = slide.Shapes.Items.SelectMany(s => s.Children ?? Enumerable.Repeat(s, 1).ToList()).Select(s => s.Id).DefaultIfEmpty(1).Max() + 1;
            }
            pres.Saved = MsoTriState.msoTrue;
            return pres;
        }

        private static float Fl(XElement e, string name, float def) => e.Attribute(name) == null ? def : float.Parse((string)e.Attribute(name), Inv);

        private static T Enum<T>(XElement e, string name, T def) where T : struct => e.Attribute(name) != null && System.Enum.TryParse((string)e.Attribute(name), out T v) ? v : def;

        private static MsoTriState Tri(XElement e, string name, bool def) => (e.Attribute(name) == null ? def : (bool)e.Attribute(name)) ? MsoTriState.msoTrue : MsoTriState.msoFalse;

        private static void ReadTags(XElement e, Tags tags)
        {
            foreach (var t in e.Elements("tags").Elements("tag"))
                tags.Add((string)t.Attribute("name"), (string)t.Attribute("value"));
        }

        private static Shape ReadShape(XElement e, Shape group)
        {
            var s = new Shape(Enum(e, "type", MsoShapeType.msoAutoShape), Fl(e, "left", 0), Fl(e, "top", 0), Fl(e, "width", 0), Fl(e, "height", 0))
            {
                AutoShapeType = Enum(e, "autoShape", MsoAutoShapeType.msoShapeRectangle),
                Name = (string)e.Attribute("name"),
                Rotation = Fl(e, "rotation", 0),
                HorizontalFlip = Tri(e, "flipH", false),
                VerticalFlip = Tri(e, "flipV", false),
                Visible = Tri(e, "visible", true),
                PictureFile = (string)e.Attribute("picture"),
                ParentGroup = group,
            };
            s.Id = (int?)e.Attribute("id") ?? 0;
            ReadTags(e, s.Tags);
            var fill = e.Element("fill");
            if (fill != null)
            {
                s.Fill.Visible = Tri(fill, "visible", true);
                s.Fill.ForeColor.RGB = (int)fill.Attribute("rgb");
                s.Fill.ForeColor.ObjectThemeColor = Enum(fill, "theme", MsoThemeColorIndex.msoNotThemeColor);
                s.Fill.Transparency = Fl(fill, "transparency", 0);
            }
            var line = e.Element("line");
            if (line != null)
            {
                s.Line.Visible = Tri(line, "visible", true);
                s.Line.ForeColor.RGB = (int)line.Attribute("rgb");
                s.Line.ForeColor.ObjectThemeColor = Enum(line, "theme", MsoThemeColorIndex.msoNotThemeColor);
                s.Line.Weight = Fl(line, "weight", 0.75f);
            }
            var adj = e.Element("adjustments");
            if (adj != null)
                s.Adjustments.Values.AddRange(adj.Value.Split(' ').Select(v => float.Parse(v, Inv)));
            if (e.Attribute("placeholder") != null)
                s.PlaceholderFormat = new PlaceholderFormat(Enum(e, "placeholder", PpPlaceholderType.ppPlaceholderBody));
            ReadText(e.Element("text"), s.TextStore);
            var table = e.Element("table");
            if (table != null)
            {
                var cols = ((string)table.Attribute("columns")).Split(' ').Select(v => float.Parse(v, Inv)).ToList();
                var rows = ((string)table.Attribute("rows")).Split(' ').Select(v => float.Parse(v, Inv)).ToList();
                s.Table = new Table(s, rows.Count, cols.Count);
                s.Table.ColumnWidths.Clear();
                s.Table.ColumnWidths.AddRange(cols);
                s.Table.RowHeights.Clear();
                s.Table.RowHeights.AddRange(rows);
                var cells = table.Elements("cell").ToList();
                for (int i = 0; i < cells.Count; i++)
                    ReadText(cells[i].Element("text"), s.Table.Grid[i / cols.Count][i % cols.Count].Shape.TextStore);
            }
            var children = e.Elements("shape").ToList();
            if (children.Count > 0)
                s.Children = children.Select(c => ReadShape(c, s)).ToList();
            return s;
        }

        private static void ReadText(XElement text, TextStore store)
        {
            if (text == null)
                return;
            foreach (var r in text.Elements("run"))
            {
                var f = new CharFormat
                {
                    Name = (string)r.Attribute("font"),
                    Size = Fl(r, "size", 18),
                    Bold = (bool)r.Attribute("bold"),
                    Italic = (bool)r.Attribute("italic"),
                    Underline = (bool)r.Attribute("underline"),
                    Alignment = Enum(r, "align", MsoParagraphAlignment.msoAlignLeft),
                    IndentLevel = (int)r.Attribute("level"),
                    BulletType = Enum(r, "bullet", MsoBulletType.msoBulletNone),
                };
                f.Color.SetRgb((int)r.Attribute("rgb"));
                f.Color.SetTheme(Enum(r, "theme", MsoThemeColorIndex.msoNotThemeColor));
                foreach (char c in r.Value.Replace('\n', '\r').Replace(LineBreak, '\v'))
                {
                    store.Text.Append(c);
                    store.Formats.Add(f.Clone());
                }
            }
        }
    }
}
