// Stand-in for Microsoft.Office.Interop.PowerPoint.ParagraphFormat.
using System.Collections.Generic;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class ParagraphFormat
    {
        private readonly IList<CharFormat> chars;

        internal ParagraphFormat(IList<CharFormat> chars) { this.chars = chars; }

        public PpParagraphAlignment Alignment
        {
            get
            {
                switch (chars[0].Alignment)
                {
                    case MsoParagraphAlignment.msoAlignCenter: return PpParagraphAlignment.ppAlignCenter;
                    case MsoParagraphAlignment.msoAlignRight: return PpParagraphAlignment.ppAlignRight;
                    case MsoParagraphAlignment.msoAlignJustify: return PpParagraphAlignment.ppAlignJustify;
                    default: return PpParagraphAlignment.ppAlignLeft;
                }
            }
            set
            {
                var a = value == PpParagraphAlignment.ppAlignCenter ? MsoParagraphAlignment.msoAlignCenter
                    : value == PpParagraphAlignment.ppAlignRight ? MsoParagraphAlignment.msoAlignRight
                    : value == PpParagraphAlignment.ppAlignJustify ? MsoParagraphAlignment.msoAlignJustify : MsoParagraphAlignment.msoAlignLeft;
                foreach (var c in chars) c.Alignment = a;
            }
        }

        public float SpaceBefore { get => chars[0].SpaceBefore; set { foreach (var c in chars) c.SpaceBefore = value; } }
        public float SpaceAfter { get => chars[0].SpaceAfter; set { foreach (var c in chars) c.SpaceAfter = value; } }
        public float SpaceWithin { get => chars[0].SpaceWithin; set { foreach (var c in chars) c.SpaceWithin = value; } }
        public BulletFormat Bullet => new BulletFormat(chars);
    }
}
