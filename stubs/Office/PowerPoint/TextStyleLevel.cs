// Stand-in for Microsoft.Office.Interop.PowerPoint.TextStyleLevel: the formats of one outline level.
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class TextStyleLevel
    {
        private readonly CharFormat[] format;

        internal TextStyleLevel(int level)
        {
            format = new[] { new CharFormat { IndentLevel = level, BulletType = MsoBulletType.msoBulletUnnumbered, LeftIndent = 27 * level } };
        }

        public ParagraphFormat ParagraphFormat => new ParagraphFormat(format);
        public Font Font => new Font(format);
    }
}
