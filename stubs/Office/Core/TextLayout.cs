// Stand-in helper for Office text: an estimate of where text stands in its shape (one line per paragraph, average glyph width).
using System;
using System.Linq;

namespace Microsoft.Office.Core
{
    public static class TextLayout
    {
        /// <summary>Left, top, width, height in points of a range of the store.</summary>
        public static float[] Bounds(TextStore store, int start, int length)
        {
            var origin = store.Origin?.Invoke() ?? new float[2];
            float left = origin[0], top = origin[1];
            string text = store.Text.ToString();
            int line = text.Take(start).Count(c => TextStore.IsBreak(c) || c == '\v');
            int lineStart = start;
            while (lineStart > 0 && !TextStore.IsBreak(text[lineStart - 1]) && text[lineStart - 1] != '\v') lineStart--;
            var fmt = store.FormatsOf(start, length);
            float size = fmt.Max(f => f.Size), lineHeight = size * 1.2f;
            float x = left + store.MarginLeft + (start - lineStart) * size * 0.5f;
            float y = top + store.MarginTop + line * lineHeight;
            float w = length * size * 0.5f;
            int lines = 1 + text.Substring(start, length).TrimEnd('\r', '\n').Count(c => TextStore.IsBreak(c) || c == '\v');
            return new[] { x, y, w, lines * lineHeight };
        }
    }
}
