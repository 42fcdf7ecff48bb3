// Stand-in for Microsoft.Office.Core.MsoNumberedBulletStyle (values the code uses).
namespace Microsoft.Office.Core
{
    public enum MsoNumberedBulletStyle
    {
        msoBulletStyleMixed = -2,
        msoBulletAlphaLCPeriod = 0,
        msoBulletAlphaUCPeriod = 1,
        msoBulletArabicParenRight = 2,
        msoBulletArabicPeriod = 3,
        msoBulletRomanLCParenBoth = 4,
        msoBulletRomanLCParenRight = 5,
        msoBulletRomanLCPeriod = 6,
        msoBulletRomanUCPeriod = 7
    }
}
