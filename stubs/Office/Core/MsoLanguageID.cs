// Stand-in for Microsoft.Office.Core.MsoLanguageID (values the code uses).
namespace Microsoft.Office.Core
{
    public enum MsoLanguageID
    {
        msoLanguageIDMixed = -2,
        msoLanguageIDNone = 0,
        msoLanguageIDGerman = 1031,
        msoLanguageIDEnglishUS = 1033,
        msoLanguageIDFrench = 1036
    }
}
