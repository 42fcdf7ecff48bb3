/*
 * Describes a translation language and supplies three sentinel entries: automatic source detection
 * with an empty code, any language with "*", and an additional language with "NEW". Equality and
 * hashing compare all four string properties, so separate instances with the same values are
 * equal.
 */
using System;

using telteZo.Resources;
using telteZo.Resources.Modules.AIWizard;

namespace telteZo.Modules.AIWizard
{
    public class TranslationLanguage : IEquatable<TranslationLanguage>
    {
        private const string AdditionalLanguageCode = "NEW";
        private static CustomizableResourceManager resources = new CustomizableResourceManager(typeof(telteZo.Resources.Modules.AIWizard.AITranslationForm));
        /// <summary>
        /// These English defaults are used until InitResources replaces them with localized
        /// strings.
        /// </summary>
        private static string automaticDetectionResource = "Automatic detection";
        private static string additionalLanguageResource = "Additional language";
        private static string anyLanguageResource = "Any";

        public string Code { get; set; }

        public string Name { get; set; }

        public string NativeName { get; set; }

        public string Direction { get; set; }

        public string ListBoxEntry
        {
            get
            {
                // An empty code or the additional-language code shows just the name; any other
                // code is appended, so Name "French" with Code "fr" shows "French (fr)".
                if (string.IsNullOrEmpty(Code) || Code == AdditionalLanguageCode)
                {
                    return Name;
                }

                return $"{Name} ({Code})";
            }
        }

        /// <summary>
        /// Each read builds a new instance, so a caller can change one without affecting later
        /// reads.
        /// </summary>
        public static TranslationLanguage AutomaticSourceLanguage => new TranslationLanguage
        {
            Code = string.Empty,
            Name = automaticDetectionResource,
            NativeName = "Automatic Detection",
            Direction = "ltr"
        };

        public static TranslationLanguage AnyLanguage => new TranslationLanguage
        {
            Code = "*",
            Name = anyLanguageResource,
            NativeName = "Any Language",
            Direction = "ltr"
        };

        public static TranslationLanguage AdditionalLanguage => new TranslationLanguage
        {
            Code = AdditionalLanguageCode,
            Name = additionalLanguageResource,
            NativeName = "Additional Language",
            Direction = "ltr"
        };

        /// <summary>
        /// Instances built before this call keep the old Name, and because Name takes part in
        /// Equals, they will not equal instances built after it.
        /// </summary>
        public static void InitResources()
        {
            anyLanguageResource = resources.GetString("TranslationLanguage_Any");
            automaticDetectionResource = resources.GetString("TranslationLanguage_AutomaticDetection");
            additionalLanguageResource = resources.GetString("TranslationLanguage_AdditionalLanguage");
        }

        public bool Equals(TranslationLanguage other)
        {
            if (other == null)
            {
                return false;
            }

            return Code == other.Code
                && Name == other.Name
                && NativeName == other.NativeName
                && Direction == other.Direction;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as TranslationLanguage);
        }

        public override int GetHashCode()
        {
            // Spezielle Behandlung für null-Felder (obwohl meist nicht null)
            int hash = 17;
            // Multiplying by 23 before each addition makes field order matter; overflow wraps in
            // the default unchecked context.
            hash = hash * 23 + (Code != null ? Code.GetHashCode() : 0);
            hash = hash * 23 + (Name != null ? Name.GetHashCode() : 0);
            hash = hash * 23 + (NativeName != null ? NativeName.GetHashCode() : 0);
            hash = hash * 23 + (Direction != null ? Direction.GetHashCode() : 0);
            return hash;
        }
    }
}
