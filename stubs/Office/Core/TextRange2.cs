// Stand-in for Microsoft.Office.Core.TextRange2: a view on a shape's text (start and length), split into units
// by Characters/Words/Runs/Paragraphs/Lines; the indexer and Item pick units, 1-based.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Core
{
    public class TextRange2 : IEnumerable
    {
        internal readonly TextStore Store;
        private int start, length;
        private readonly TextUnit unit;

        public TextRange2(TextStore store, int start, int length, TextUnit unit)
        {
            Store = store;
            this.start = start;
            this.length = length;
            this.unit = unit;
            store.Track(this);
        }

        /// <summary>Follows an edit of the text at pos (removed characters, inserted ones); always true (stay tracked).</summary>
        internal bool Shift(int pos, int removed, int inserted)
        {
            int end = start + length;
            start = start < pos ? start : start >= pos + removed ? start - removed + inserted : pos;
            end = end <= pos ? end : end >= pos + removed ? end - removed + inserted : pos;
            length = Math.Max(0, end - start);
            return true;
        }

        private List<int[]> Parts => Store.Split(start, length, unit);

        /// <summary>The text frame the range belongs to (its shape's, in a presentation).</summary>
        public dynamic Parent => Store.Owner is Microsoft.Office.Interop.PowerPoint.Shape ? new Microsoft.Office.Interop.PowerPoint.TextFrame2(Store) : Store.Owner;
        public int Start => start + 1;
        public int Length => length;
        public int Count => unit == TextUnit.None ? 1 : Parts.Count;

        public string Text
        {
            get => Store.Text.ToString(start, length);
            set
            {
                Store.Replace(start, length, value, this);
                length = (value ?? "").Length;
            }
        }

        public MsoLanguageID LanguageID { get => Store.FormatsOf(start, length)[0].LanguageID; set { foreach (var f in Store.FormatsOf(start, length)) f.LanguageID = value; } }

        /// <summary>Equation zones; the stand-in keeps no equations, so this is an empty range.</summary>
        public TextRange2 get_MathZones(int Start = -1, int Length = -1) => new TextRange2(Store, start, 0, TextUnit.Character);

        /// <summary>Copies the text to the Windows clipboard.</summary>
        public void Copy() => System.Windows.Forms.Clipboard.SetText(Text);

        public Font2 Font => new Font2(Store.FormatsOf(start, length));
        public ParagraphFormat2 ParagraphFormat => new ParagraphFormat2(Store.ParagraphFormatsOf(start, length));

        public TextRange2 Characters => Sub(TextUnit.Character);
        public TextRange2 Words => Sub(TextUnit.Word);
        public TextRange2 Runs => Sub(TextUnit.Run);
        public TextRange2 Paragraphs => Sub(TextUnit.Paragraph);
        public TextRange2 Lines => Sub(TextUnit.Line);

        private TextRange2 Sub(TextUnit u) => new TextRange2(Store, start, length, u);

        public TextRange2 get_Characters(int Start = -1, int Length = -1) => Sub(TextUnit.Character)[Start, Length];
        public TextRange2 get_Words(int Start = -1, int Length = -1) => Sub(TextUnit.Word)[Start, Length];
        public TextRange2 get_Runs(int Start = -1, int Length = -1) => Sub(TextUnit.Run)[Start, Length];
        public TextRange2 get_Paragraphs(int Start = -1, int Length = -1) => Sub(TextUnit.Paragraph)[Start, Length];
        public TextRange2 get_Lines(int Start = -1, int Length = -1) => Sub(TextUnit.Line)[Start, Length];

        /// <summary>Units Start..Start+Length-1 of this range as one range (Start -1: the whole range, still counted and enumerated by its units; Length -1: one unit).</summary>
        [System.Runtime.CompilerServices.IndexerName("_Default")]
        public TextRange2 this[int Start, int Length = -1]
        {
            get
            {
                // All units: the range keeps its unit, so Count and the indexer go by it (e.g. Paragraphs[-1, -1][2] is the second paragraph).
                if (Start < 0)
                    return new TextRange2(Store, start, length, unit);
                var parts = unit == TextUnit.None ? Store.Split(start, length, TextUnit.Character) : Parts;
                if (Length < 0) Length = 1;
                if (Start > parts.Count || parts.Count == 0)
                    return new TextRange2(Store, start + length, 0, TextUnit.None);
                int last = Math.Min(parts.Count, Start + Length - 1);
                int s = parts[Start - 1][0], e = Length == 0 ? s : parts[last - 1][0] + parts[last - 1][1];
                return new TextRange2(Store, s, e - s, TextUnit.None);
            }
        }

        public TextRange2 Item(object Index) => this[Convert.ToInt32(Index)];

        public TextRange2 InsertAfter(string NewText = "")
        {
            Store.Replace(start + length, 0, NewText, this);
            // The range grows by the new text, so further insertions follow it.
            length += (NewText ?? "").Length;
            return new TextRange2(Store, start + length - (NewText ?? "").Length, (NewText ?? "").Length, TextUnit.None);
        }

        public TextRange2 InsertBefore(string NewText = "")
        {
            Store.Replace(start, 0, NewText, this);
            var r = new TextRange2(Store, start, (NewText ?? "").Length, TextUnit.None);
            start += r.length;
            return r;
        }

        /// <summary>Selects this text in the window showing its shape.</summary>
        public void Select() => Store.Select?.Invoke(start, length);

        /// <summary>Replaces the text with the clipboard's text.</summary>
        public TextRange2 Paste()
        {
            Text = System.Windows.Forms.Clipboard.GetText();
            return this;
        }

        public void Delete()
        {
            Store.Replace(start, length, "", this);
            length = 0;
        }

        public TextRange2 TrimText()
        {
            string t = Text;
            int a = 0, b = t.Length;
            while (a < b && char.IsWhiteSpace(t[a])) a++;
            while (b > a && char.IsWhiteSpace(t[b - 1])) b--;
            return new TextRange2(Store, start + a, b - a, TextUnit.None);
        }

        public TextRange2 Find(string FindWhat, int After = 0, MsoTriState MatchCase = MsoTriState.msoFalse, MsoTriState WholeWords = MsoTriState.msoFalse)
        {
            if (After < 0 || After > length || string.IsNullOrEmpty(FindWhat))
                return null;
            int i = Text.IndexOf(FindWhat, After, MatchCase == MsoTriState.msoTrue ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase);
            return i < 0 ? null : new TextRange2(Store, start + i, FindWhat.Length, TextUnit.None);
        }

        public TextRange2 Replace(string FindWhat, string ReplaceWhat, int After = 0, MsoTriState MatchCase = MsoTriState.msoFalse, MsoTriState WholeWords = MsoTriState.msoFalse)
        {
            var r = Find(FindWhat, After, MatchCase, WholeWords);
            if (r == null)
                return null;
            r.Text = ReplaceWhat;
            return r;
        }

        public float BoundLeft => TextLayout.Bounds(Store, start, length)[0];
        public float BoundTop => TextLayout.Bounds(Store, start, length)[1];
        public float BoundWidth => TextLayout.Bounds(Store, start, length)[2];
        public float BoundHeight => TextLayout.Bounds(Store, start, length)[3];

        public IEnumerator GetEnumerator()
        {
            if (unit == TextUnit.None)
                return new[] { this }.GetEnumerator();
            return Parts.Select(p => new TextRange2(Store, p[0], p[1], TextUnit.None)).ToList().GetEnumerator();
        }
    }
}
