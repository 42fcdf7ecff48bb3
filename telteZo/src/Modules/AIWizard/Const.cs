/*
 * String constants for the AI wizard: a tag name and value for the translation source language,
 * the settings file name, placeholder tokens, paragraph markers, and the tags that frame the whole
 * text body.
 */
using Microsoft.Office.Interop.Word;
using Microsoft.Office.Interop.PowerPoint;

namespace telteZo.Modules.AIWizard
{
    public static class Const
    {
        public const string TransLangTagName = "RENDAVO_TRANSLATION_LANGUAGE";
        public const string TransLangTagValueSource = "source";
        public const string FileNameAIXml = "AI.xml";
        public const string AIWizardPlaceholderEmpty = "[-_LLL_-]";
        public const string AIWizardPlaceholderTabulator = "[-_TTT_-]";
        public const string StartOfParagraph = "►";
        public const string EndOfParagraph = "◄";
        public const string StartOfText = "<body>";
        public const string EndOfText = "</body>";
    }
}
