// Stand-in for Microsoft.Office.Core.ParagraphFormat2: the format of the paragraphs a range touches.
using System.Collections.Generic;

namespace Microsoft.Office.Core
{
    public class ParagraphFormat2
    {
        private readonly IList<CharFormat> chars;

        internal ParagraphFormat2(IList<CharFormat> chars) { this.chars = chars; }

        public MsoParagraphAlignment Alignment { get => chars[0].Alignment; set { foreach (var c in chars) c.Alignment = value; } }
        public int IndentLevel { get => chars[0].IndentLevel; set { foreach (var c in chars) c.IndentLevel = value; } }
        public float SpaceBefore { get => chars[0].SpaceBefore; set { foreach (var c in chars) c.SpaceBefore = value; } }
        public float SpaceAfter { get => chars[0].SpaceAfter; set { foreach (var c in chars) c.SpaceAfter = value; } }
        public float SpaceWithin { get => chars[0].SpaceWithin; set { foreach (var c in chars) c.SpaceWithin = value; } }
        public float LeftIndent { get => chars[0].LeftIndent; set { foreach (var c in chars) c.LeftIndent = value; } }
        public float FirstLineIndent { get => chars[0].FirstLineIndent; set { foreach (var c in chars) c.FirstLineIndent = value; } }
        public MsoTriState LineRuleWithin { get => Tri(chars[0].LineRuleWithin); set { foreach (var c in chars) c.LineRuleWithin = value == MsoTriState.msoTrue; } }
        public MsoTriState LineRuleBefore { get => Tri(chars[0].LineRuleBefore); set { foreach (var c in chars) c.LineRuleBefore = value == MsoTriState.msoTrue; } }
        public MsoTriState LineRuleAfter { get => Tri(chars[0].LineRuleAfter); set { foreach (var c in chars) c.LineRuleAfter = value == MsoTriState.msoTrue; } }
        private static MsoTriState Tri(bool b) => b ? MsoTriState.msoTrue : MsoTriState.msoFalse;
        public float RightIndent { get => chars[0].RightIndent; set { foreach (var c in chars) c.RightIndent = value; } }
        public MsoTextDirection TextDirection { get => chars[0].TextDirection; set { foreach (var c in chars) c.TextDirection = value; } }
        public MsoBaselineAlignment BaselineAlignment { get => chars[0].BaselineAlignment; set { foreach (var c in chars) c.BaselineAlignment = value; } }
        public MsoTriState HangingPunctuation { get => Tri(chars[0].HangingPunctuation); set { foreach (var c in chars) c.HangingPunctuation = value == MsoTriState.msoTrue; } }
        public MsoTriState WordWrap { get => Tri(chars[0].ParagraphWordWrap); set { foreach (var c in chars) c.ParagraphWordWrap = value == MsoTriState.msoTrue; } }
        public BulletFormat2 Bullet => new BulletFormat2(chars);
    }
}
