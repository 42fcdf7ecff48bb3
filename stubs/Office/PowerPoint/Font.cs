// Stand-in for Microsoft.Office.Interop.PowerPoint.Font: reads the first character's format, writes all.
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class Font
    {
        private readonly IList<CharFormat> chars;

        private readonly bool bullet;

        internal Font(IList<CharFormat> chars, bool bullet = false) { this.chars = chars; this.bullet = bullet; }

        private MsoTriState Tri(System.Func<CharFormat, bool> f)
        {
            bool first = f(chars[0]);
            if (chars.Any(c => f(c) != first))
                return MsoTriState.msoTriStateMixed;
            return first ? MsoTriState.msoTrue : MsoTriState.msoFalse;
        }

        public string Name
        {
            get => bullet ? chars[0].BulletFont : chars[0].Name;
            set { foreach (var c in chars) if (bullet) c.BulletFont = value; else c.Name = value; }
        }
        public float Size { get => chars[0].Size; set { foreach (var c in chars) c.Size = value; } }
        public MsoTriState Bold { get => Tri(c => c.Bold); set { foreach (var c in chars) c.Bold = value == MsoTriState.msoTrue; } }
        public MsoTriState Italic { get => Tri(c => c.Italic); set { foreach (var c in chars) c.Italic = value == MsoTriState.msoTrue; } }
        public MsoTriState Underline { get => Tri(c => c.Underline); set { foreach (var c in chars) c.Underline = value == MsoTriState.msoTrue; } }
        public ColorFormat Color => new ColorFormat(chars.Select(c => bullet ? c.BulletColor : c.Color).ToList());
    }
}
