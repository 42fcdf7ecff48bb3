/*
 * Loads, keeps and saves predefined translations and preferred target-language codes from two
 * AI.xml files, one in the user folder and one in the customization folder. Each document is
 * loaded lazily, then cached. The user and customization setters write their list back into that
 * cached document and save it. Every language list is derived from the provider's target languages
 * and filtered or ordered by the customization file's preferred codes. Errors inside the
 * constructor and the read and write helpers are logged through UiHelpers.LogError rather than
 * thrown.
 */
using telteZo.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace telteZo.Modules.AIWizard
{
   public class TranslationSettings
   {
      private SafeXmlDocument? aiWizardXmlUser;
      private SafeXmlDocument? aiWizardXmlCust;
      private IEnumerable<PredefinedTranslation> predefinedTranslationsUser;
      private IEnumerable<PredefinedTranslation> predefinedTranslationsCust;
      private readonly IEnumerable<string> preferredTranslationLanguageCodesUser;
      private readonly IEnumerable<string> preferredTranslationLanguageCodesCust;
      const string ImAndExportFilename = "MyPredefinedTranslations.xml";

      /// <summary>
      /// This is the merged cache behind AllPredefinedTranslations. The setters reset it to an
      /// empty list, which the getter treats as stale just like null.
      /// </summary>
      private IEnumerable<PredefinedTranslation>? allPredefinedTranslations;

      public IEnumerable<PredefinedTranslation> PredefinedTranslationsUser
      {
         get
         {
            return predefinedTranslationsUser;
         }
         // Replaces the user list, rewrites the translations section of the cached user AI.xml and
         // saves it. Save sits outside any try, so a save failure reaches the caller. The merged
         // cache is then reset so that the next read includes the new entries.
         set
         {
            predefinedTranslationsUser = value;
            WriteTranslationsFile(predefinedTranslationsUser, GetAIWizardXmlUser());
            GetAIWizardXmlUser().Save();
            allPredefinedTranslations = new List<PredefinedTranslation>();
         }
      }

      public IEnumerable<PredefinedTranslation> PredefinedTranslationsCust
      {
         get
         {
            return predefinedTranslationsCust;
         }
         // Follows the same sequence as the user setter, against the customization AI.xml.
         set
         {
            predefinedTranslationsCust = value;
            WriteTranslationsFile(predefinedTranslationsCust, GetAIWizardXmlCust());
            GetAIWizardXmlCust().Save();
            allPredefinedTranslations = new List<PredefinedTranslation>();
         }
      }

      /// <summary>
      /// Keeps the order of allTranslationLanguages, not the order of the preferred codes, and
      /// matches codes exactly as written, case included.
      /// </summary>
      public IEnumerable<TranslationLanguage> PreferredTranslationLanguages
         => allTranslationLanguages.FindAll(ttl => preferredTranslationLanguageCodesCust.Contains(ttl.Code));

      public IEnumerable<TranslationLanguage> AdditionalTranslationLanguages
         => allTranslationLanguages.FindAll(ttl => !preferredTranslationLanguageCodesCust.Contains(ttl.Code));

      /// <summary>
      /// A null or empty list falls back to excluding the preferred codes. A non-empty list
      /// replaces them, so with preferred codes de and fr, passing ["en"] returns de and fr among
      /// the rest.
      /// </summary>
      public IEnumerable<TranslationLanguage> GetAdditionalTranslationLanguages(List<string>? alreadyListedCodes = null)
         => alreadyListedCodes is null || !alreadyListedCodes.Any()
            ? allTranslationLanguages.FindAll(ttl => !preferredTranslationLanguageCodesCust.Contains(ttl.Code))
            : allTranslationLanguages.FindAll(ttl => !alreadyListedCodes.Contains(ttl.Code));

      /// <summary>
      /// Orders languages by their position in the preferred codes and puts unlisted ones last with
      /// int.MaxValue. OrderBy is stable, so those keep their original order; for example, codes
      /// "fr,de" and languages en, de, fr, it give fr, de, en, it.
      /// </summary>
      public IEnumerable<TranslationLanguage> PrioritizedTranslationLanguages =>
         allTranslationLanguages.OrderBy(lang =>
             preferredTranslationLanguageCodesCust.ToList().IndexOf(lang.Code) == -1
                 ? int.MaxValue
                 : preferredTranslationLanguageCodesCust.ToList().IndexOf(lang.Code)
         ).ToList();

      /// <summary>
      /// This list stays empty when no provider is given or the constructor fails, and then every
      /// language list above is empty too.
      /// </summary>
      readonly List<TranslationLanguage> allTranslationLanguages = new List<TranslationLanguage>();

      /// <summary>
      /// All steps run inside one try, so an exception is logged and stops the remaining steps,
      /// which leaves later fields at their defaults. Target languages come from the first
      /// translator, with the two-letter code of UiHelpers.CurrentCulture.
      /// </summary>
      public TranslationSettings(AIProvider? aiProvider)
      {
         try
         {
            predefinedTranslationsUser = ReadTranslationsFromFile(GetAIWizardXmlUser());
            preferredTranslationLanguageCodesUser = LoadTranslationLanguageCodes(GetAIWizardXmlUser());
            predefinedTranslationsCust = ReadTranslationsFromFile(GetAIWizardXmlCust());
            preferredTranslationLanguageCodesCust = LoadTranslationLanguageCodes(GetAIWizardXmlCust());
            if (aiProvider is not null)
            {
               allTranslationLanguages = aiProvider.GetTranslationTargetLanguages(aiProvider.Translators.First()!,
                                         UiHelpers.CurrentCulture.TwoLetterISOLanguageName);
            }
         }
         catch (Exception e)
         {
            UiHelpers.LogError(e);
         }
      }

      /// <summary>
      /// Splits the preferredTranslationLanguageCodes attribute of /rendavo/translations on commas,
      /// so " de, fr,,en" becomes de, fr, en. A missing document, section or attribute gives an
      /// empty list.
      /// </summary>
      private IEnumerable<string> LoadTranslationLanguageCodes(SafeXmlDocument? aiWizardXml)
      {
         IEnumerable<string> lstPreferredTranslationLanguages = new List<string>();
         try
         {
            if (aiWizardXml is not null)
            {
               var translationsSection = (System.Xml.XmlElement?)aiWizardXml.SelectSingleNode("/rendavo/translations");
               if (translationsSection is not null)
               {
                  lstPreferredTranslationLanguages = translationsSection.GetAttribute("preferredTranslationLanguageCodes")
                     .Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                     .Select(s => s.Trim()).ToList();
               }
            }
         }
         catch (Exception e)
         {
            UiHelpers.LogError(e);
         }

         return lstPreferredTranslationLanguages;
      }

      /// <summary>
      /// Each translation element becomes one entry marked TrafficLightState.Off. Missing
      /// attributes read as empty strings, isWholeWord defaults to false, and entries without
      /// sourceText are dropped. Entries are added as they are read, so an exception part-way
      /// returns the entries read so far.
      /// </summary>
      private IEnumerable<PredefinedTranslation> ReadTranslationsFromFile(SafeXmlDocument? aiWizardXml)
      {
         List<PredefinedTranslation> predefinedTranslations = new();
         try
         {
            if (aiWizardXml is not null)
            {
               var xmlElemRoot = (System.Xml.XmlElement?)aiWizardXml.SelectSingleNode("/rendavo/translations");
               if (xmlElemRoot is not null)
               {
                  System.Xml.XmlNodeList xmlTranslations = xmlElemRoot.SelectNodes("./translation")!;
                  foreach (System.Xml.XmlElement xmlTranslation in xmlTranslations)
                  {
                     string sourceText = xmlTranslation.GetAttribute("sourceText");
                     string sourceLang = xmlTranslation.GetAttribute("sourceLang");
                     string targetText = xmlTranslation.GetAttribute("targetText");
                     string targetLang = xmlTranslation.GetAttribute("targetLang");
                     bool isWholeWord = FileHelpers.ParseBool(xmlTranslation.GetAttribute("isWholeWord"), false);
                     if (!string.IsNullOrEmpty(sourceText))
                     {
                        predefinedTranslations.Add(new PredefinedTranslation(sourceText, sourceLang, targetText, targetLang, isWholeWord, PredefinedTranslation.TrafficLightState.Off));
                     }
                  }
               }
            }
         }
         catch (Exception e)
         {
            UiHelpers.LogError(e);
         }
         return predefinedTranslations;
      }

      /// <summary>
      /// The document is loaded on first use and cached, and the setters modify and save this same
      /// instance.
      /// </summary>
      private SafeXmlDocument GetAIWizardXmlUser()
      {
         if (aiWizardXmlUser is null)
         {
            aiWizardXmlUser = FileHelpers.LoadXmlDocument(Alphaleonis.Win32.Filesystem.Path.Combine(
               telteZo.Core.Paths.User, "AI.xml"))!;
         }
         return aiWizardXmlUser;
      }

      private SafeXmlDocument GetAIWizardXmlCust()
      {
         if (aiWizardXmlCust is null)
         {
            aiWizardXmlCust = FileHelpers.LoadXmlDocument(Alphaleonis.Win32.Filesystem.Path.Combine(
               telteZo.Core.Paths.Customization, "AI.xml"))!;
         }
         return aiWizardXmlCust;
      }

      /// <summary>
      /// Creates /rendavo/translations when it is absent. Setting IsEmpty then clears its child
      /// entries but keeps its attributes, so preferredTranslationLanguageCodes survives a rewrite.
      /// Nothing is saved here; the callers save.
      /// </summary>
      public void WriteTranslationsFile(IEnumerable<PredefinedTranslation> predefinedTranslations, SafeXmlDocument xDocument)
      {
         try
         {
            var xmlElementRoot = (System.Xml.XmlElement?)xDocument.SelectSingleNode("/rendavo");
            if (xmlElementRoot is null)
            {
               xmlElementRoot = xDocument.CreateElement("rendavo");
               xDocument.AppendChild(xmlElementRoot);
            }

            var translationsElem = (System.Xml.XmlElement?)xmlElementRoot.SelectSingleNode("translations");
            if (translationsElem is null)
            {
               translationsElem = xDocument.CreateElement("translations");
               xmlElementRoot.AppendChild(translationsElem);
            }

            translationsElem.IsEmpty = true;
            foreach (PredefinedTranslation translation in predefinedTranslations)
            {
               // Entries with blank source text are skipped, matching the reader, which drops them
               // as well.
               if (!string.IsNullOrWhiteSpace(translation.SourceText))
               {
                  var translationElem = xDocument.CreateElement("translation");
                  translationElem.SetAttribute("sourceText", translation.SourceText!);
                  translationElem.SetAttribute("sourceLang", translation.SourceLanguageCode);
                  translationElem.SetAttribute("isWholeWord", translation.IsWholeWord ? "1" : "0");
                  if (!string.IsNullOrWhiteSpace(translation.TargetText))
                  {
                     translationElem.SetAttribute("targetText", translation.TargetText!);
                     translationElem.SetAttribute("targetLang", translation.TargetLanguageCode);
                  }
                  else
                  {
                     // A blank target is written as empty text with targetLang "*", and
                     // ReadTranslationsFromFile reads that back with "*" as the target language.
                     translationElem.SetAttribute("targetText", string.Empty);
                     translationElem.SetAttribute("targetLang", "*");
                  }
                  translationsElem.AppendChild(translationElem);
               }
            }
         }
         catch (Exception e)
         {
            UiHelpers.LogError(e);
         }
      }

      /// <summary>
      /// Read-only property that combines customization-specific and user-specific predefined translations.
      /// </summary>
      public IEnumerable<PredefinedTranslation> AllPredefinedTranslations
      {
         get
         {
            // User entries come first, then customization entries. Because an empty cache counts
            // as stale, the list is rebuilt on each read while both sources are empty.
            if (allPredefinedTranslations is null || !allPredefinedTranslations.Any())
            {
               allPredefinedTranslations = predefinedTranslationsUser.Concat(predefinedTranslationsCust).ToList();
            }
            return allPredefinedTranslations;
         }
      }

      /// <summary>
      /// Imports predefined translations from an XML file.
      /// </summary>
      public IEnumerable<PredefinedTranslation>? ImportPredefinedTranslations(string xmlFileName)
      {
         // Returns an empty list when LoadXmlDocument returns null. The result is not merged into
         // either stored list.
         IEnumerable<PredefinedTranslation>? predefinedTranslations = new List<PredefinedTranslation>();
         var aiWizardXml = FileHelpers.LoadXmlDocument(xmlFileName);
         if (aiWizardXml is not null)
         {
            predefinedTranslations = ReadTranslationsFromFile(aiWizardXml);
         }
         return predefinedTranslations;
      }

      /// <summary>
      /// Export predefined translations to an XML file.
      /// </summary>
      public void ExportPredefinedTranslations(IEnumerable<PredefinedTranslation> predefinedTranslations, string xmlFileName)
      {
         // Builds a fresh document with only the rendavo/translations structure, separate from either
         // AI.xml.
         var xDocument = new SafeXmlDocument();
         // The fresh document has no preferredTranslationLanguageCodes attribute, so the exported
         // file carries the translations only.
         WriteTranslationsFile(predefinedTranslations, xDocument);
         xDocument.Save(xmlFileName);
      }
   }
}
