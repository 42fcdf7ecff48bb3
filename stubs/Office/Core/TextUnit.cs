// Stand-in helper for Office text: the unit a range is split into (characters, words, runs, paragraphs, lines).
namespace Microsoft.Office.Core
{
    public enum TextUnit
    {
        None,
        Character,
        Word,
        Run,
        Paragraph,
        Line
    }
}
