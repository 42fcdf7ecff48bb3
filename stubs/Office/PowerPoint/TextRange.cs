// Stand-in for Microsoft.Office.Interop.PowerPoint.TextRange: a view on a shape's text; Characters/Words/Runs/Paragraphs/Lines
// are methods taking 1-based unit numbers.
using System;
using System.Collections;
using System.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class TextRange : IEnumerable
    {
        private readonly TextRange2 r;

        public TextRange(TextStore store, int start, int length, TextUnit unit) { r = new TextRange2(store, start, length, unit); }

        private TextRange(TextRange2 r) { this.r = r; }

        private static TextRange Of(TextRange2 x) => x == null ? null : new TextRange(x);

        public dynamic Parent => r.Parent;
        public string Text { get => r.Text; set => r.Text = value; }
        public int Start => r.Start;
        public int Length => r.Length;
        public int Count => r.Count;
        public Font Font => new Font(r.Store.FormatsOf(r.Start - 1, r.Length));
        public ParagraphFormat ParagraphFormat => new ParagraphFormat(r.Store.ParagraphFormatsOf(r.Start - 1, r.Length));
        public int IndentLevel { get => r.ParagraphFormat.IndentLevel; set => r.ParagraphFormat.IndentLevel = value; }

        public TextRange Characters(int Start = -1, int Length = -1) => Of(r.get_Characters(Start, Length));
        public TextRange Words(int Start = -1, int Length = -1) => Of(r.get_Words(Start, Length));
        public TextRange Runs(int Start = -1, int Length = -1) => Of(r.get_Runs(Start, Length));
        public TextRange Paragraphs(int Start = -1, int Length = -1) => Of(r.get_Paragraphs(Start, Length));
        public TextRange Lines(int Start = -1, int Length = -1) => Of(r.get_Lines(Start, Length));

        public TextRange InsertAfter(string NewText = "") => Of(r.InsertAfter(NewText));
        public TextRange InsertBefore(string NewText = "") => Of(r.InsertBefore(NewText));
        public void Delete() => r.Delete();
        public TextRange TrimText() => Of(r.TrimText());
        public TextRange Find(string FindWhat, int After = 0, MsoTriState MatchCase = MsoTriState.msoFalse, MsoTriState WholeWords = MsoTriState.msoFalse) => Of(r.Find(FindWhat, After, MatchCase, WholeWords));
        public TextRange Replace(string FindWhat, string ReplaceWhat, int After = 0, MsoTriState MatchCase = MsoTriState.msoFalse, MsoTriState WholeWords = MsoTriState.msoFalse) => Of(r.Replace(FindWhat, ReplaceWhat, After, MatchCase, WholeWords));

        public float BoundLeft => r.BoundLeft;
        public float BoundTop => r.BoundTop;
        public float BoundWidth => r.BoundWidth;
        public float BoundHeight => r.BoundHeight;

        public void Select() => r.Select();

        public ActionSettings ActionSettings { get; } = new ActionSettings();

        public IEnumerator GetEnumerator() => r.Cast<TextRange2>().Select(x => new TextRange(x)).GetEnumerator();
    }
}
