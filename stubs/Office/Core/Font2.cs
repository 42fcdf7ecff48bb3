// Stand-in for Microsoft.Office.Core.Font2: reads the first character's format (Mixed where they differ), writes all.
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Core
{
    public class Font2
    {
        private readonly IList<CharFormat> chars;

        private readonly bool bullet;

        internal Font2(IList<CharFormat> chars, bool bullet = false) { this.chars = chars; this.bullet = bullet; }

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
        public string NameFarEast { get => chars[0].NameFarEast; set { foreach (var c in chars) c.NameFarEast = value; } }
        public string NameComplexScript { get => chars[0].NameComplexScript; set { foreach (var c in chars) c.NameComplexScript = value; } }
        public float Size { get => chars[0].Size; set { foreach (var c in chars) c.Size = value; } }
        public MsoTriState Bold { get => Tri(c => c.Bold); set { foreach (var c in chars) c.Bold = value == MsoTriState.msoTrue; } }
        public MsoTriState Italic { get => Tri(c => c.Italic); set { foreach (var c in chars) c.Italic = value == MsoTriState.msoTrue; } }
        public MsoTextUnderlineType UnderlineStyle
        {
            get => chars[0].Underline ? MsoTextUnderlineType.msoUnderlineSingleLine : MsoTextUnderlineType.msoNoUnderline;
            set { foreach (var c in chars) c.Underline = value != MsoTextUnderlineType.msoNoUnderline; }
        }
        public MsoTriState Superscript { get => Tri(c => c.Superscript); set { foreach (var c in chars) c.Superscript = value == MsoTriState.msoTrue; } }
        public MsoTriState Subscript { get => Tri(c => c.Subscript); set { foreach (var c in chars) c.Subscript = value == MsoTriState.msoTrue; } }
        public float Spacing { get => chars[0].Spacing; set { foreach (var c in chars) c.Spacing = value; } }
        public MsoTextCaps Caps { get => chars[0].Caps; set { foreach (var c in chars) c.Caps = value; } }
        public MsoTriState Allcaps { get => Tri(c => c.AllCaps); set { foreach (var c in chars) c.AllCaps = value == MsoTriState.msoTrue; } }
        public float Kerning { get => chars[0].Kerning; set { foreach (var c in chars) c.Kerning = value; } }
        public float BaselineOffset { get => chars[0].BaselineOffset; set { foreach (var c in chars) c.BaselineOffset = value; } }
        public string NameAscii { get => chars[0].NameAscii; set { foreach (var c in chars) c.NameAscii = value; } }
        public string NameOther { get => chars[0].NameOther; set { foreach (var c in chars) c.NameOther = value; } }
        public ColorFormat Highlight => new ColorFormat(chars.Select(c => c.Highlight).ToList());
        public GlowFormat Glow { get; } = new GlowFormat();
        public ReflectionFormat Reflection { get; } = new ReflectionFormat();
        public ShadowFormat Shadow { get; } = new ShadowFormat();
        public Microsoft.Office.Interop.PowerPoint.LineFormat Line { get; } = new Microsoft.Office.Interop.PowerPoint.LineFormat { Visible = MsoTriState.msoFalse };
        public FillFormat Fill => new FillFormat(chars, bullet);
    }
}
