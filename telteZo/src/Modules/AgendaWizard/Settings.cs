/*
 * Exposes the agenda settings node as typed values, rereading its attributes on every access so
 * that changes to the node show at once. Many settings come as a general value plus Single and
 * Backup variants. The variants fall back to the general value either through HasAttribute or
 * through the default passed to the parser. Id and size lists are split on '|' and number formats
 * on '¦'. Prompts are read in the current culture through XmlHelpers.
 */
using telteZo.Helpers;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;

namespace telteZo.Modules.AgendaWizard
{
    public class Settings
    {
        private XmlElement xSettings;
        public XmlElement Xml
        {
            get { return xSettings; }
        }
        public Settings(XmlElement xSettings)
        {
            this.xSettings = xSettings;
        }
        /// <summary>
        /// An absent or empty attribute gives null, not an empty array. Otherwise "1|3" gives [1,
        /// 3]. int.Parse throws on any piece that is not an integer, such as the empty one in
        /// "1||3".
        /// </summary>
        public int[] AllowedSizingModeIds { get { string v = xSettings.GetAttribute("allowedSizingModeIds"); return string.IsNullOrEmpty(v) ? null : Array.ConvertAll(v.Split('|'), s => int.Parse(s)); } }
        /// <summary>
        /// Uses the same splitting and null rule as AllowedSizingModeIds.
        /// </summary>
        public int[] AllowedTimeFormatIds { get { string v = xSettings.GetAttribute("allowedTimeFormatIds"); return string.IsNullOrEmpty(v) ? null : Array.ConvertAll(v.Split('|'), s => int.Parse(s)); } }
        public float[] AllowedFontSizes
        {
            get
            {
                string allowedFontSizes = xSettings.GetAttribute("allowedFontSizes");
                // Sizes are parsed with the invariant culture, so "10.5|12" gives [10.5, 12]
                // whatever the user's decimal separator is.
                return string.IsNullOrEmpty(allowedFontSizes) ? null : Array.ConvertAll(allowedFontSizes.Split('|'), s => float.Parse(s, CultureInfo.InvariantCulture));
            }
        }
        /// <summary>
        /// No. of supplementary levels that are included in addtion to the first level (hence, 2 means 3 levels in total)
        /// </summary>
        public int AllowedLevels { get { return FileHelpers.ParseInt(xSettings.GetAttribute("allowedLevels"), 2); } }
        /// <summary>
        /// The layout number has 11 as the supplied default. The Single and Backup variants below
        /// reuse it when their own attribute is absent.
        /// </summary>
        public int SlideLayout { get { return FileHelpers.ParseInt(xSettings.GetAttribute("slideLayout"), 11); } }
        /// <summary>
        /// HasAttribute decides the fallback: without slideLayoutSingle, the general slideLayout is
        /// used. A present but empty or unparseable slideLayoutSingle instead goes through ParseInt
        /// with 11 as its default. SlideLayoutBackup works the same way.
        /// </summary>
        public int SlideLayoutSingle { get { return this.xSettings.HasAttribute("slideLayoutSingle") ? FileHelpers.ParseInt(xSettings.GetAttribute("slideLayoutSingle"), 11) : FileHelpers.ParseInt(xSettings.GetAttribute("slideLayout"), 11); } }
        public int SlideLayoutBackup { get { return this.xSettings.HasAttribute("slideLayoutBackup") ? FileHelpers.ParseInt(xSettings.GetAttribute("slideLayoutBackup"), 11) : FileHelpers.ParseInt(xSettings.GetAttribute("slideLayout"), 11); } }
        public char[] CustomLayoutSeparators
        {
            get
            {
                // A new array is built on each call, starting from '|' and '¦'. The first and
                // second characters of customLayoutSeparators replace them in turn, so "/" gives
                // ['/', '¦']. Characters after the second are ignored.
                char[] seps = new char[2] { '|', '¦' };
                string customLayoutSeparators = xSettings.GetAttribute("customLayoutSeparators");
                if (customLayoutSeparators.Length > 0)
                    seps[0] = customLayoutSeparators[0];
                if (customLayoutSeparators.Length > 1)
                    seps[1] = customLayoutSeparators[1];
                return seps;
            }
        }
        /// <summary>
        /// This property, ShowBreak and SingleAgendaSlideSelected call ParseBool without a default,
        /// leaving the fallback to FileHelpers.
        /// </summary>
        public bool CustomLayoutBasedOnFirstSlideDesign { get { return FileHelpers.ParseBool(xSettings.GetAttribute("customLayoutBasedOnFirstSlideDesign")); } }
        public string CustomLayoutName { get { return xSettings.GetAttribute("customLayoutName"); } }
        public string CustomLayoutNameSingle { get { return xSettings.GetAttribute("customLayoutNameSingle"); } }
        public string CustomLayoutNameBackup { get { return xSettings.GetAttribute("customLayoutNameBackup"); } }
        /// <summary>
        /// Index settings have 0 as the supplied default. The layout names above are returned as
        /// raw strings, empty when absent.
        /// </summary>
        public int CustomLayoutIndex { get { return FileHelpers.ParseInt(xSettings.GetAttribute("customLayoutIndex"), 0); } }
        public int CustomLayoutIndexSingle { get { return FileHelpers.ParseInt(xSettings.GetAttribute("customLayoutIndexSingle"), 0); } }
        public int CustomLayoutIndexBackup { get { return FileHelpers.ParseInt(xSettings.GetAttribute("customLayoutIndexBackup"), 0); } }
        public bool ShowBreak { get { return FileHelpers.ParseBool(xSettings.GetAttribute("showBreak")); } }
        public bool SingleAgendaSlideSelected { get { return FileHelpers.ParseBool(xSettings.GetAttribute("singleAgendaSlideSelected")); } }
        /// <summary>
        /// Margins and the minimum width default to 0.
        /// </summary>
        public float TopMargin { get { return FileHelpers.ParseFloat(xSettings.GetAttribute("topMargin"), 0f); } }
        public float LeftMargin { get { return FileHelpers.ParseFloat(xSettings.GetAttribute("leftMargin"), 0f); } }
        public float MinWidth { get { return FileHelpers.ParseFloat(xSettings.GetAttribute("minWidth"), 0f); } }
        /// <summary>
        /// Backup slide texts are returned as stored, empty when absent.
        /// </summary>
        public string BackupSlideTitle { get { return xSettings.GetAttribute("backupSlideTitle"); } }
        public string BackupSlideSubtitle { get { return xSettings.GetAttribute("backupSlideSubtitle"); } }
        /// <summary>
        /// Pictureformat AgendaWizard up to version 4.0.0.2
        /// </summary>
        public string OldItemNoFormat { get { return xSettings.GetAttribute("itemNoFormat"); } }
        public string OldSubItemNoFormat { get { return xSettings.GetAttribute("subItemNoFormat"); } }
        /// <summary>
        /// Pictureformat AgendaWizard up to version 4.0.0.2
        /// </summary>
        public string PageNoFormat { get { return xSettings.GetAttribute("pageNoFormat"); } }
        public bool AlwaysSelectTopLevel { get { return FileHelpers.ParseBool(xSettings.GetAttribute("alwaysSelectTopLevel"), false); } }
        /// <summary>
        /// Default Format for TwelveHourFormat
        /// </summary>
        public TwelveHourFormatId TwelveHourFormatId { get { return (TwelveHourFormatId)FileHelpers.ParseInt(xSettings.GetAttribute("twelveHourFormatId"), 1); } }
        /// <summary>
        /// Determines weather all items or just the current on should be displayed when starting a presentation.
        /// </summary>
        /// <returns>0 = all items displayed, 1 = current item shown only, 2 = custom layout</returns>
        public int ShowCurrentItemOnly { get { return FileHelpers.ParseInt(xSettings.GetAttribute("showCurrentItemOnly"), 0); } }
        /// <summary>
        /// Determines weather or not footer placeholders should be removed from all generated slides.
        /// </summary>
        public bool DeleteFooter { get { return FileHelpers.ParseBool(xSettings.GetAttribute("deleteFooter"), false); } }
        /// <summary>
        /// The Single and Backup variants pass DeleteFooter as their default, so without their own
        /// attribute they follow the general setting. The date, time and slide number flags below
        /// work the same way.
        /// </summary>
        public bool DeleteFooterSingle { get { return FileHelpers.ParseBool(xSettings.GetAttribute("deleteFooterSingle"), DeleteFooter); } }
        public bool DeleteFooterBackup { get { return FileHelpers.ParseBool(xSettings.GetAttribute("deleteFooterBackup"), DeleteFooter); } }
        /// <summary>
        /// Determines weather or not date and time placeholders should be removed from all generated slides.
        /// </summary>
        public bool DeleteDateAndTime { get { return FileHelpers.ParseBool(xSettings.GetAttribute("deleteDateAndTime"), false); } }
        public bool DeleteDateAndTimeSingle { get { return FileHelpers.ParseBool(xSettings.GetAttribute("deleteDateAndTimeSingle"), DeleteDateAndTime); } }
        public bool DeleteDateAndTimeBackup { get { return FileHelpers.ParseBool(xSettings.GetAttribute("deleteDateAndTimeBackup"), DeleteDateAndTime); } }
        /// <summary>
        /// Determines weather or not slide number placeholders should be removed from all generated slides.
        /// </summary>
        public bool DeleteSlideNumber { get { return FileHelpers.ParseBool(xSettings.GetAttribute("deleteSlideNumber"), false); } }
        public bool DeleteSlideNumberSingle { get { return FileHelpers.ParseBool(xSettings.GetAttribute("deleteSlideNumberSingle"), DeleteSlideNumber); } }
        public bool DeleteSlideNumberBackup { get { return FileHelpers.ParseBool(xSettings.GetAttribute("deleteSlideNumberBackup"), DeleteSlideNumber); } }
        /// <summary>
        /// Determines weather or not title placeholders should be removed from all generated slides.
        /// </summary>
        public bool DeleteTitle { get { return FileHelpers.ParseBool(xSettings.GetAttribute("deleteTitle"), false); } }
        /// <summary>
        /// Unlike the other Single and Backup flags, these two pass false as the default rather
        /// than DeleteTitle, so they do not follow the general title setting.
        /// </summary>
        public bool DeleteTitleSingle { get { return FileHelpers.ParseBool(xSettings.GetAttribute("deleteTitleSingle"), false); } }
        public bool DeleteTitleBackup { get { return FileHelpers.ParseBool(xSettings.GetAttribute("deleteTitleBackup"), false); } }
        public bool RightToLeft { get { return FileHelpers.ParseBool(xSettings.GetAttribute("rightToLeft"), false); } }
        /// <summary>
        /// The prompts depend on the current culture at the time of each read.
        /// </summary>
        public string NamePrompt { get { return XmlHelpers.GetAttributeInCurrentCulture(xSettings, "namePrompt"); } }
        public string TitlePrompt { get { return XmlHelpers.GetAttributeInCurrentCulture(xSettings, "titlePrompt"); } }
        public string SubtitlePrompt { get { return XmlHelpers.GetAttributeInCurrentCulture(xSettings, "subtitlePrompt"); } }
        public HideTotalDuration HideTotalDuration
        {
            // 2 is the supplied default, and the cast accepts any integer whether or not
            // HideTotalDuration names it.
            get { return (HideTotalDuration)FileHelpers.ParseInt(xSettings.GetAttribute("hideTotalDuration"), 2); }
        }
        public string[] ItemNoFormats
        {
            get
            {
                string itemNoFormatsString = xSettings.GetAttribute("itemNoFormats");
                if (string.IsNullOrEmpty(itemNoFormatsString))
                    return new string[0];
                // Formats are separated by the broken bar. An absent or empty attribute gives an
                // empty array, unlike the null returned by the Allowed lists above.
                return itemNoFormatsString.Split('¦');
            }
        }
        /// <summary>
        /// The placeholder type list is parsed anew by PowerPointHelpers.ParsePlaceholderTypes on
        /// each read, so callers get a fresh list every time.
        /// </summary>
        public List<PpPlaceholderType> KeepPlaceholders { get { return PowerPointHelpers.ParsePlaceholderTypes(this.xSettings.GetAttribute("keepPlaceholders")); } }
        /// <summary>
        /// Follows the same HasAttribute rule as SlideLayoutSingle: without keepPlaceholdersSingle,
        /// the general list is returned, while a present but empty attribute is parsed on its own.
        /// The Backup variant and the send-to-back and bring-to-front families work the same way.
        /// </summary>
        public List<PpPlaceholderType> KeepPlaceholdersSingle { get { return this.xSettings.HasAttribute("keepPlaceholdersSingle") ? PowerPointHelpers.ParsePlaceholderTypes(this.xSettings.GetAttribute("keepPlaceholdersSingle")) : KeepPlaceholders; } }
        public List<PpPlaceholderType> KeepPlaceholdersBackup { get { return this.xSettings.HasAttribute("keepPlaceholdersBackup") ? PowerPointHelpers.ParsePlaceholderTypes(this.xSettings.GetAttribute("keepPlaceholdersBackup")) : KeepPlaceholders; } }
        public List<PpPlaceholderType> SendPlaceholdersToBack { get { return PowerPointHelpers.ParsePlaceholderTypes(xSettings.GetAttribute("sendPlaceholdersToBack")); } }
        public List<PpPlaceholderType> SendPlaceholdersToBackSingle { get { return this.xSettings.HasAttribute("sendPlaceholdersToBackSingle") ? PowerPointHelpers.ParsePlaceholderTypes(this.xSettings.GetAttribute("sendPlaceholdersToBackSingle")) : SendPlaceholdersToBack; } }
        public List<PpPlaceholderType> SendPlaceholdersToBackBackup { get { return this.xSettings.HasAttribute("sendPlaceholdersToBackBackup") ? PowerPointHelpers.ParsePlaceholderTypes(this.xSettings.GetAttribute("sendPlaceholdersToBackBackup")) : SendPlaceholdersToBack; } }
        public List<PpPlaceholderType> BringPlaceholdersToFront { get { return PowerPointHelpers.ParsePlaceholderTypes(xSettings.GetAttribute("bringPlaceholdersToFront")); } }
        public List<PpPlaceholderType> BringPlaceholdersToFrontSingle { get { return this.xSettings.HasAttribute("bringPlaceholdersToFrontSingle") ? PowerPointHelpers.ParsePlaceholderTypes(this.xSettings.GetAttribute("bringPlaceholdersToFrontSingle")) : BringPlaceholdersToFront; } }
        public List<PpPlaceholderType> BringPlaceholdersToFrontBackup { get { return this.xSettings.HasAttribute("bringPlaceholdersToFrontBackup") ? PowerPointHelpers.ParsePlaceholderTypes(this.xSettings.GetAttribute("bringPlaceholdersToFrontBackup")) : BringPlaceholdersToFront; } }
        /// <summary>
        /// Time format strings are returned as stored, empty when absent, with no check that they
        /// are valid format patterns.
        /// </summary>
        public string TwentyfourHoursFormat { get { return xSettings.GetAttribute("twentyfourHoursFormat"); } }
        public string TwelveHoursFormat { get { return xSettings.GetAttribute("twelveHoursFormat"); } }
        public string TwelveHoursFormatAmPm { get { return xSettings.GetAttribute("twelveHoursFormatAmPm"); } }
        public string MinutesFormat { get { return xSettings.GetAttribute("minutesFormat"); } }
        /// <summary>
        /// A missing attribute gives an empty name, which CultureInfo treats as the invariant
        /// culture. A name the constructor rejects throws, and the catch returns the invariant
        /// culture as well. A new CultureInfo is created on each read.
        /// </summary>
        public CultureInfo Culture
        {
            get
            {
                string cultureString = xSettings.GetAttribute("culture");
                try
                {
                    return new CultureInfo(cultureString);
                }
                catch
                {
                    return CultureInfo.InvariantCulture;
                }
            }
        }

    }
}
