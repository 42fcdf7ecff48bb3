/*
 * Groups a list of texts with a start index and a total count; the constructor replaces the
 * default empty list with the one passed in.
 */
using System.Collections.Generic;

namespace telteZo.Modules.AIWizard
{
    public class TextChunk
    {
        public int StartIndex { get; set; }

        public List<string> Texts { get; set; } = new List<string>();

        public int TotalCount { get; set; }

        public TextChunk(int startIndex, List<string> texts, int totalCount)
        {
            this.StartIndex = startIndex;
            this.Texts = texts;
            this.TotalCount = totalCount;
        }
    }
}
