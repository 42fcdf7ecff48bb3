/*
 * Fix option holding a proofing language ID, shown as the upper-case two-letter ISO code followed
 * by the culture's display name.
 */
using Microsoft.Office.Core;
using System.Globalization;

namespace telteZo.Modules.DesignChecker.FixOptions
{
    public class ProofingLanguageFixOption : FixOption
    {
        public MsoLanguageID LanguageID
        {
            get;
            private set;
        }

        public ProofingLanguageFixOption(string label, bool autoFix, MsoLanguageID languageID) : base(label, autoFix, false)
        {
            this.LanguageID = languageID;
        }

        public override string ToString()
        {
            // The enum value is used directly as a culture identifier, and an ID with no matching
            // culture makes GetCultureInfo throw.
            var ci = CultureInfo.GetCultureInfo((int)this.LanguageID);
            return $"{ci.TwoLetterISOLanguageName.ToUpper()}: {ci.DisplayName}";
        }
    }
}
