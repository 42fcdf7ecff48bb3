// Stand-in for Microsoft.Office.Core.FillFormat (the fill of text in TextRange2.Font).
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Core
{
    public class FillFormat
    {
        private readonly IList<CharFormat> chars;

        private readonly bool bullet;

        internal FillFormat(IList<CharFormat> chars, bool bullet = false) { this.chars = chars; this.bullet = bullet; }

        public ColorFormat ForeColor => new ColorFormat(chars.Select(c => bullet ? c.BulletColor : c.Color).ToList());
        public MsoTriState Visible { get; set; } = MsoTriState.msoTrue;
        public MsoFillType Type => MsoFillType.msoFillSolid;
        public float Transparency { get => chars.Count > 0 ? chars[0].Transparency : 0; set { foreach (var c in chars) c.Transparency = value; } }

        public void Solid() => Visible = MsoTriState.msoTrue;
    }
}
