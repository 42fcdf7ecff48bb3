/*
 * Builds one translation service configuration from an XML element. The type attribute picks
 * Foundry, Azure or Google and decides which attributes are read and which endpoint URLs are
 * formed. Each instance takes a sequential Id from a static counter. The API version string is
 * also parsed for a date, and Version reports 2 or 1 depending on whether that date reaches a
 * fixed split date.
 */
using System;
using System.Xml;

namespace telteZo.Modules.AIWizard
{
    public class Translator
    {
        private string translationUrlSchema = "https://api.cognitive.microsofttranslator.com/translate?api-version={0}{1}";
        private string targetLanguagesUrlSchema = "https://api.cognitive.microsofttranslator.com/languages?api-version={0}";
        private string translationUrlSchemaFoundry30 = "https://{0}.cognitiveservices.azure.com/translator/text/v3.0/translate?api-version={1}{2}";
        private string translationUrlSchemaFoundry = "https://{0}.cognitiveservices.azure.com/translator/text/translate?api-version={1}";
        private string targetLanguagesUrlSchemaFoundry = "https://api.cognitive.microsofttranslator.com/languages?api-version={0}";

        private string translationUrlSchemaGoogle = "https://translation.googleapis.com/language/translate/v2";
        private string targetLanguagesUrlSchemaGoogle = "https://translation.googleapis.com/language/translate/v2/languages";

        private DateTime version2Split = new DateTime(2025, 10, 1);
        private DateTime? apiVersionDate;
        private static int idCounter;

        public int Id { get; private set; }

        public string Name { get; private set; } = string.Empty;

        public string Type { get; private set; } = string.Empty;

        public string Region { get; private set; } = string.Empty;

        public string ResourceId { get; private set; } = string.Empty;

        public string ModelDeploymentName { get; private set; } = string.Empty;

        public string SubscriptionKey { get; private set; } = string.Empty;

        public string ResourceName { get; private set; } = string.Empty;

        public string ApiVersion { get; private set; } = string.Empty;

        public string TranslationEndpointUrl { get; private set; } = string.Empty;

        public string TranslationEndpointUrl30 { get; private set; } = string.Empty;

        public string TargetLanguagesEndpointUrl { get; private set; } = string.Empty;

        public string ListBoxEntry { get; private set; }

        public Translator(XmlElement xTranslator)
        {
            Id = idCounter++;
            Name = xTranslator.GetAttribute("name");
            Type = xTranslator.GetAttribute("type");
            ApiVersion = xTranslator.GetAttribute("apiVersion");
            // GetAttribute returns an empty string for a missing attribute, so an absent
            // apiVersion becomes "3.0".
            if (ApiVersion == "")
                ApiVersion = "3.0";
            // Null when ExtractDate finds no date, which keeps Version at 1.
            apiVersionDate = Helpers.ExtractDate(ApiVersion);

            // Any other type leaves all endpoints empty and ListBoxEntry null.
            if (Type == "Foundry")
            {
                ResourceName = xTranslator.GetAttribute("resourceName");
                ModelDeploymentName = xTranslator.GetAttribute("modelDeploymentName");
                SubscriptionKey = xTranslator.GetAttribute("subscriptionKey");

                TranslationEndpointUrl = string.Format(translationUrlSchemaFoundry, ResourceName, ApiVersion);
                // Passing "{0}" as an argument leaves a literal {0} at the end of the URL, so the
                // URL stays a format string for a later string.Format.
                TranslationEndpointUrl30 = string.Format(translationUrlSchemaFoundry30, ResourceName, ApiVersion, "{0}");
                // The languages endpoint does not use the resource name, unlike the two translate
                // endpoints.
                TargetLanguagesEndpointUrl = string.Format(targetLanguagesUrlSchemaFoundry, ApiVersion);
                // An empty deployment name is shown as NMT.
                ListBoxEntry = Name + " (" + Type + ", " + (string.IsNullOrEmpty(ModelDeploymentName) ? "NMT" : ModelDeploymentName) + ")";
            }

            else if (Type == "Azure")
            {
                Region = xTranslator.GetAttribute("region");
                ResourceId = xTranslator.GetAttribute("resourceId");

                TranslationEndpointUrl = string.Format(translationUrlSchema, ApiVersion, "{0}");
                TargetLanguagesEndpointUrl = string.Format(targetLanguagesUrlSchema, ApiVersion);
                // ModelDeploymentName is not set in this branch, so an Azure entry shows NMT.
                ListBoxEntry = Name + " (" + Type + ", " + (string.IsNullOrEmpty(ModelDeploymentName) ? "NMT" : ModelDeploymentName) + ")";
            }

            else if (Type == "Google")
            {
                // The Google entry has a fixed NMT label, and its endpoints are used as given,
                // without the API version.
                ListBoxEntry = Name + " (" + Type + ", NMT " + ")";
                SubscriptionKey = xTranslator.GetAttribute("subscriptionKey");

                TranslationEndpointUrl = translationUrlSchemaGoogle;
                TargetLanguagesEndpointUrl = targetLanguagesUrlSchemaGoogle;

            }
        }

        public int Version
        {
            get
            {
                // A missing date gives 1, as does a date before the split.
                if (apiVersionDate != null && apiVersionDate >= version2Split)
                    return 2;
                else
                    return 1;
            }
        }

    }
}
