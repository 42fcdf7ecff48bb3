// Stand-in helper for Office text: the text of one shape with a format per character; ranges are views on it.
using System;
using System.Collections.Generic;
using System.Text;

namespace Microsoft.Office.Core
{
    public class TextStore
    {
        internal readonly StringBuilder Text = new StringBuilder();
        internal readonly List<CharFormat> Formats = new List<CharFormat>();
        internal CharFormat Default = new CharFormat();

        public TextStore(object owner) { Owner = owner; }

        public object Owner { get; }

        /// <summary>Left and top of the owning shape, for text bounds.</summary>
        internal Func<float[]> Origin;

        /// <summary>Selects a range of this text in the window (set by the owning shape).</summary>
        internal Action<int, int> Select;

        /// <summary>Sets the owning shape's width (0: keep it) and height (set by the owning shape).</summary>
        internal Action<float, float> Resize;

        /// <summary>With "shape to fit text" on, fits the owning shape to the text: its height, and its width too when the text does not wrap.</summary>
        internal void FitShape()
        {
            if (AutoSize != MsoAutoSize.msoAutoSizeShapeToFitText || Resize == null)
                return;
            var b = TextLayout.Bounds(this, 0, Length);
            Resize(WordWrap == MsoTriState.msoFalse ? b[2] + MarginLeft + MarginRight : 0, b[3] + MarginTop + MarginBottom);
        }
        public float MarginLeft = 7.2f, MarginRight = 7.2f, MarginTop = 3.6f, MarginBottom = 3.6f;
        public MsoTriState WordWrap = MsoTriState.msoTrue;
        public MsoAutoSize AutoSize = MsoAutoSize.msoAutoSizeNone;
        public MsoVerticalAnchor VerticalAnchor = MsoVerticalAnchor.msoAnchorTop;
        public MsoHorizontalAnchor HorizontalAnchor = MsoHorizontalAnchor.msoAnchorNone;
        public MsoTextOrientation Orientation = MsoTextOrientation.msoTextOrientationHorizontal;

        public int Length => Text.Length;

        public void SetText(string text) => Replace(0, Text.Length, text);

        /// <summary>Replaces text; new characters take the format of the character they follow (or of the first replaced one).</summary>
        public void Replace(int start, int length, string text) => Replace(start, length, text, null);

        /// <summary>Replaces text and keeps the other ranges on this text in step, as PowerPoint's ranges are;
        /// the editing range sets its own bounds.</summary>
        internal void Replace(int start, int length, string text, TextRange2 editor)
        {
            text = text ?? "";
            ranges.RemoveAll(w => !w.TryGetTarget(out var r) || (r != editor && !r.Shift(start, length, text.Length)));
            CharFormat proto = start < Formats.Count ? Formats[start] : start > 0 ? Formats[start - 1] : Default;
            Text.Remove(start, length);
            Formats.RemoveRange(start, length);
            Text.Insert(start, text);
            for (int i = 0; i < text.Length; i++)
                Formats.Insert(start + i, proto.Clone());
            FitShape();
        }

        /// <summary>The formats of the characters of a range; an empty range gives the format that typing there would get.</summary>
        public IList<CharFormat> FormatsOf(int start, int length)
        {
            if (length > 0)
                return Formats.GetRange(start, length);
            return new[] { start < Formats.Count ? Formats[start] : start > 0 ? Formats[start - 1] : Default };
        }

        /// <summary>The formats of the whole paragraphs that a range touches.</summary>
        public IList<CharFormat> ParagraphFormatsOf(int start, int length)
        {
            int s = start, e = start + Math.Max(length, 0);
            while (s > 0 && !IsBreak(Text[s - 1])) s--;
            if (e > start && e <= Text.Length && IsBreak(Text[e - 1])) return FormatsOf(s, e - s);
            while (e < Text.Length && !IsBreak(Text[e])) e++;
            if (e < Text.Length) e++;
            return FormatsOf(s, e - s);
        }

        public static bool IsBreak(char c) => c == '\r' || c == '\n';

        /// <summary>Splits a range into units; each piece is (start, length), 0-based.</summary>
        public List<int[]> Split(int start, int length, TextUnit unit)
        {
            var parts = new List<int[]>();
            int end = start + length;
            if (unit == TextUnit.None)
            {
                parts.Add(new[] { start, length });
                return parts;
            }
            int i = start;
            if (unit == TextUnit.Paragraph || unit == TextUnit.Line)
            {
                // paragraphs that the range touches, each with its paragraph mark
                while (i > 0 && !IsBreak(Text[i - 1]) && !(unit == TextUnit.Line && Text[i - 1] == '\v')) i--;
                if (Text.Length == 0)
                    return parts;
                do
                {
                    int j = i;
                    while (j < Text.Length && !IsBreak(Text[j]) && !(unit == TextUnit.Line && Text[j] == '\v')) j++;
                    if (j < Text.Length) j++;
                    parts.Add(new[] { i, j - i });
                    i = j;
                } while (i < end);
                return parts;
            }
            while (i < end)
            {
                int j = i + 1;
                if (unit == TextUnit.Word)
                {
                    if (char.IsLetterOrDigit(Text[i]))
                        while (j < end && char.IsLetterOrDigit(Text[j])) j++;
                    while (j < end && Text[j] == ' ') j++;
                }
                else if (unit == TextUnit.Run)
                    while (j < end && Formats[j].SameRun(Formats[i])) j++;
                parts.Add(new[] { i, j - i });
                i = j;
            }
            return parts;
        }

        private readonly List<WeakReference<TextRange2>> ranges = new List<WeakReference<TextRange2>>();

        internal void Track(TextRange2 range) => ranges.Add(new WeakReference<TextRange2>(range));

        public void CopyFrom(TextStore o)
        {
            Text.Clear().Append(o.Text);
            Formats.Clear();
            foreach (var f in o.Formats)
                Formats.Add(f.Clone());
            Default = o.Default.Clone();
            MarginLeft = o.MarginLeft; MarginRight = o.MarginRight; MarginTop = o.MarginTop; MarginBottom = o.MarginBottom;
            WordWrap = o.WordWrap; HorizontalAnchor = o.HorizontalAnchor; AutoSize = o.AutoSize; VerticalAnchor = o.VerticalAnchor; Orientation = o.Orientation;
        }
    }
}
