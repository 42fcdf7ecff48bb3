// Stand-in helper for Office text: the formatting of one character and of the paragraph it stands in.
namespace Microsoft.Office.Core
{
    public class CharFormat
    {
        public string Name = "Calibri", NameFarEast = "", NameComplexScript = "";
        public float Size = 18;
        public bool Bold, Italic, Underline, Superscript, Subscript;
        public ColorState Color = new ColorState(0);
        public float Transparency;
        public float Spacing, BaselineOffset, Kerning;
        public bool AllCaps;
        public ColorState Highlight = new ColorState(0xFFFFFF);
        public string NameAscii = "", NameOther = "";
        public MsoTextDirection TextDirection = MsoTextDirection.msoTextDirectionLeftToRight;
        public MsoBaselineAlignment BaselineAlignment = MsoBaselineAlignment.msoBaselineAlignAuto;
        public bool HangingPunctuation = true, ParagraphWordWrap = true;
        public float RightIndent;
        public MsoLanguageID LanguageID = MsoLanguageID.msoLanguageIDEnglishUS;
        public int BulletStartValue = 1;
        public MsoTextCaps Caps = MsoTextCaps.msoNoCaps;
        public MsoParagraphAlignment Alignment = MsoParagraphAlignment.msoAlignLeft;
        public int IndentLevel = 1;
        public MsoBulletType BulletType = MsoBulletType.msoBulletNone;
        public int BulletChar = 8226;
        public MsoNumberedBulletStyle BulletStyle = MsoNumberedBulletStyle.msoBulletArabicPeriod;
        public string BulletFont = "Arial";
        public bool BulletUseTextColor = true, BulletUseTextFont = false;
        public float BulletRelativeSize = 1;
        public ColorState BulletColor = new ColorState(0);
        public bool LineRuleWithin = true, LineRuleBefore = true, LineRuleAfter = true;
        public float SpaceBefore, SpaceAfter, SpaceWithin = 1, LeftIndent, FirstLineIndent;

        public CharFormat Clone()
        {
            var c = (CharFormat)MemberwiseClone();
            c.Color = Color.Clone();
            c.BulletColor = BulletColor.Clone();
            c.Highlight = Highlight.Clone();
            return c;
        }

        /// <summary>Whether two characters belong to one run (same character formatting).</summary>
        public bool SameRun(CharFormat o) =>
            Name == o.Name && Size == o.Size && Bold == o.Bold && Italic == o.Italic && Underline == o.Underline
            && Superscript == o.Superscript && Subscript == o.Subscript && Color.SameAs(o.Color) && Spacing == o.Spacing && Caps == o.Caps;
    }
}
