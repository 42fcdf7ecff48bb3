/*
 * Loads the dialog's advanced delete options, slide-range choice, save location and output file
 * name from Settings and the current slides. PopulateFileName reads which tags the naming format
 * uses and then runs the Parse methods in a fixed order. Each Parse method cuts its match out of
 * the shared parsedFileName field, and whatever remains becomes the topic and description.
 * UpdateFileName then rebuilds the name from the format's tags and the editors, or in the simple
 * case from FileNameEdit or ppt.Name. When only selected or visible slides are taken, it adds a
 * timestamped extract suffix from GetExtractString.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Alphaleonis.Win32.Filesystem;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using Group = System.Text.RegularExpressions.Group;
using Microsoft.Office.Interop.PowerPoint;
using telteZo.Core;
using telteZo.Helpers;
using telteZo.Resources.Modules.ExtractSlides;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

namespace telteZo.Modules.ExtractSlides
{
    public partial class SaveOptionsForm : XtraForm
    {
        /// <summary>
        /// Populates the advanced settings page
        /// </summary>
        private void PopulateAdvanced()
        {
            // The flag stays true for the whole load, including the UpdateAdvancedSettings call,
            // and the finally block clears it even if a Settings read throws.
            populatingAdvanced = true;
            try
            {
                // Delete speaker notes
                DefaultSpeakerNotesCheck.Checked = Settings.Read("extractDeleteSpeakerNotes", false);
                DefaultSpeakerNotesCheck.Enabled = !Settings.IsPolicy("extractDeleteSpeakerNotes");
                DefaultCompleteSpeakerNotesCheck.Checked = Settings.Read("extractDeleteSpeakerNotesComplete", false);
                DefaultCompleteSpeakerNotesCheck.Enabled = !Settings.IsPolicy("extractDeleteSpeakerNotesComplete");

                // Delete Agenda
                DefaultAgendaCheck.Checked = Settings.Read("extractDeleteAgenda", true);
                DefaultAgendaCheck.Enabled = !Settings.IsPolicy("extractDeleteAgenda");
                DefaultCompleteAgendaCheck.Checked = Settings.Read("extractDeleteAgendaComplete", false);
                DefaultCompleteAgendaCheck.Enabled = !Settings.IsPolicy("extractDeleteAgendaComplete");

                // Delete sections
                SectionsEdit.Enabled = true;                // We just don't display it so we can read the sections count and check for matching templates
                // The section editors are disabled when their key is set by policy, just like the
                // check boxes.
                DefaultSectionsEdit.Enabled = !Settings.IsPolicy("extractDeleteSections");
                var defaultDeleteSections = (DeleteSections)Settings.Read("extractDeleteSections", (int)DeleteSections.Empty);
                // A stored number outside the DeleteSections values falls back to
                // DeleteSections.Empty, so the index computed below is always taken from a defined
                // member.
                if (!Enum.IsDefined(typeof(DeleteSections), defaultDeleteSections))
                {
                    defaultDeleteSections = DeleteSections.Empty;
                }
                // Maps the enum's integer value to a list index by its distance from 3. A stored 3
                // selects index 0 and a stored 0 selects index 3.
                DefaultSectionsEdit.SelectedIndex = Math.Abs((int)defaultDeleteSections - 3);
                DefaultCompleteSectionsEdit.Enabled = !Settings.IsPolicy("extractDeleteSectionsComplete");
                var defaultDeleteCompleteSections = (DeleteSections)Settings.Read("extractDeleteSectionsComplete", (int)DeleteSections.Empty);
                if (!Enum.IsDefined(typeof(DeleteSections), defaultDeleteCompleteSections))
                {
                    defaultDeleteCompleteSections = DeleteSections.Empty;
                }
                // Uses the same distance-from-3 mapping as the non-complete editor.
                DefaultCompleteSectionsEdit.SelectedIndex = Math.Abs((int)defaultDeleteCompleteSections - 3);

                // Delete hidden
                DefaultHiddenObjectsCheck.Checked = Settings.Read("extractDeleteHiddenObjects", false);
                DefaultHiddenObjectsCheck.Enabled = !Settings.IsPolicy("extractDeleteHiddenObjects");
                DefaultCompleteHiddenObjectsCheck.Checked = Settings.Read("extractDeleteHiddenObjectsComplete", false);
                DefaultCompleteHiddenObjectsCheck.Enabled = !Settings.IsPolicy("extractDeleteHiddenObjectsComplete");

                // Remove alternative texts
                DefaultAlternativeTextsCheck.Checked = Settings.Read("extractDeleteAlternativeTexts", true);
                DefaultAlternativeTextsCheck.Enabled = !Settings.IsPolicy("extractDeleteAlternativeTexts");
                DefaultCompleteAlternativeTextsCheck.Checked = Settings.Read("extractDeleteAlternativeTextsComplete", true);
                DefaultCompleteAlternativeTextsCheck.Enabled = !Settings.IsPolicy("extractDeleteAlternativeTextsComplete");

                // Update settings 
                UpdateAdvancedSettings();
            }
            finally
            {
                populatingAdvanced = false;
            }
        }
        /// <summary>
        /// Populates the selected slides panel
        /// </summary>
        private void PopulateRange()
        {
            // Only preselects the radio. The checks below can still force
            // CompletePresentationRadio when the selection is empty or covers every slide.
            if (id.Contains("SelectedSlides"))
            {
                SelectedSlidesRadio.Checked = true;
            }

            // Get slide counts and check if the presentation contains invisible slides, only taking into consideration the current ppt window 
            var allSlides = PowerPointHelpers.GetSlideRange(ppt, false, null);
            var visSlides = PowerPointHelpers.GetSlideRange(ppt, true, null);
            var selectedSlides = PowerPointHelpers.GetSelectedSlideRange(false, null);
            var visSelSlides = PowerPointHelpers.GetSelectedSlideRange(true, null);
            // The count of visible slides is stored only when hidden slides exist. For example,
            // with 10 slides of which 8 are visible, hasInvisibleSlides is true and visibleSlides
            // is 8.
            hasInvisibleSlides = allSlides != null && visSlides != null && allSlides.Count != visSlides.Count;
            if (hasInvisibleSlides) visibleSlides = visSlides.Count;
            hasInvisibleSelectedSlides = selectedSlides != null && visSelSlides != null && selectedSlides.Count != visSelSlides.Count;
            if (hasInvisibleSelectedSlides) visibleSelectedSlides = visSelSlides.Count;

            // Disable selected slides if selection is empty or contains all slides
            if ((selectedSlides != null && allSlides != null && selectedSlides.Count == allSlides.Count) || !PowerPointHelpers.HasSlideSelection(1, int.MaxValue, false))
            {
                SelectedSlidesRadio.Enabled = false;
                CompletePresentationRadio.Checked = true;
            }
            else
            {
                // Appends the count to the radio captions, for example " (4)". The counts are read
                // here, before the ranges are released below.
                SelectedSlidesRadio.Text += string.Format(" ({0})", selectedSlides.Count);
            }
            CompletePresentationRadio.Text += string.Format(" ({0})", allSlides.Count);

            // Free resources
            if (visSlides != null) Marshal.ReleaseComObject(visSlides);
            if (allSlides != null) Marshal.ReleaseComObject(allSlides);
            if (visSelSlides != null) Marshal.ReleaseComObject(visSelSlides);
            if (selectedSlides != null) Marshal.ReleaseComObject(selectedSlides);

            // Runs last, because it depends on the hidden-slide fields set above.
            UpdateVisibleSlides();
        }
        /// <summary>
        /// Populates the location or email panel
        /// </summary>
        private void PopulateLocation()
        {
            // Location
            var oneDrivePath = PowerPointHelpers.GetLocalOneDrivePath(ppt.Path);
            // Falls back to the Personal folder when no local path comes back, or when the result
            // still starts with "http" and so is not a local folder.
            LocationEdit.Text = string.IsNullOrWhiteSpace(oneDrivePath) || oneDrivePath.StartsWith("http", StringComparison.Ordinal) ? Environment.GetFolderPath(Environment.SpecialFolder.Personal) : oneDrivePath;

            // End option
            if (id.Contains("ToClipboard"))
            {
                ClipboardRadio.Checked = true;
            }
            if (id.StartsWith("Email", StringComparison.Ordinal))
            {
                EmailRadio.Checked = true;
            }
        }

        /// <summary>
        /// Populates file name panel
        /// </summary>
        private void PopulateFileName()
        {
            // file naming
            if ( !string.IsNullOrWhiteSpace(fileNameFormat) )
            {
                // Layout is suspended while many controls change width, visibility and flow
                // breaks, and it is resumed before UpdateFileNamePanel runs.
                FileNamePanel.SuspendLayout();

                // When the expanded state is set by policy, the expand/collapse controls are
                // hidden and the label ends its row.
                if (Settings.IsPolicy("fileNameExpanded"))
                {
                    FileNamePanel.SetFlowBreak(FileNameLabel, true);
                    ExpandCollapseIcon.Visible = false;
                    DetailsLabel.Visible = false;
                }

                // Read settings
                AutoVersionCheck.Checked = Settings.Read("fileNameAutoVersion", false);
                AutoDateCheck.Checked = Settings.Read("fileNameAutoDate", false);
                AutoTimeCheck.Checked = Settings.Read("fileNameAutoTime", false);
                fileNameExpanded = Settings.Read("fileNameExpanded", true);

                // Parse the naming format
                foreach (Match match in Regex.Matches(fileNameFormat, fileNamePattern))
                {
                    if (match.Success)
                    {
                        var key = match.Groups[1].Value;

                        switch (key)
                        {
                            case "date":
                                dateVisible = true;
                                var m = match.Groups[4].Value;
                                if (!string.IsNullOrWhiteSpace(m))
                                {
                                    dateMask = m;
                                    DateEdit.Properties.Mask.EditMask = dateMask;
                                }
                                // We simulate the value to get the best size
                                DateEdit.EditValue = DateTime.Now;
                                DateEdit.Width = DateEdit.CalcBestSize().Width;
                                DateEdit.EditValue = null;
                                break;
                            case "time":
                                timeVisible = true;
                                m = match.Groups[4].Value;
                                if (!string.IsNullOrWhiteSpace(m))
                                {
                                    timeMask = m;
                                    TimeEdit.Properties.Mask.EditMask = timeMask;
                                }
                                // We simulate the value to get the best size
                                TimeEdit.EditValue = DateTime.Now;
                                TimeEdit.Width = TimeEdit.CalcBestSize().Width;
                                TimeEdit.EditValue = null;
                                break;
                            case "topic":
                                topicVisible = true;
                                break;
                            case "description":
                                descriptionVisible = true;
                                break;
                            case "version":
                                versionVisible = true;
                                break;
                            case "initials":
                                // Without a mask in the format, initials default to two to four
                                // uppercase letters. The same pattern is later used as a regex in
                                // ParseInitials.
                                var initMask = match.Groups[4].Value;
                                if (string.IsNullOrWhiteSpace(initMask))
                                {
                                    initMask = "[A-Z]{2,4}";
                                }
                                initialsMask = initMask;
                                InitialsEdit.Properties.Mask.EditMask = initialsMask;
                                initialsVisible = true;
                                break;
                            case "office":
                                // The office tag is shown only when the office list has entries,
                                // so a format with an office tag and no offices adds nothing.
                                officeVisible = OfficeEdit.Properties.Items.Count > 0;
                                break;
                            case "project":
                                var projectMask = match.Groups[4].Value;
                                if (!string.IsNullOrWhiteSpace(projectMask))
                                {
                                    // The local variable shadows the field, so "this." is needed
                                    // to store the mask.
                                    this.projectMask = projectMask;
                                    ProjectEdit.Properties.Mask.EditMask = this.projectMask;
                                }
                                projectVisible = true;
                                break;
                        }
                    }
                }

                // With a date but no time, the row breaks after the auto-date box, so nothing
                // follows it on the same line.
                if (dateVisible && !timeVisible)
                    FileNamePanel.SetFlowBreak(AutoDateCheck, true);

                // Open or close panel
                ExpandCollapseIcon.Image = fileNameExpanded ? global::telteZo.Resources.Modules.ExtractSlides.SaveOptionsForm.CollapseInactive_Image : global::telteZo.Resources.Modules.ExtractSlides.SaveOptionsForm.ExpandInactive_Image;
                DetailsLabel.Text = fileNameExpanded ? resources.GetString("DetailsLabel_Text_Hide") : resources.GetString("DetailsLabel_Text_Show");

                // Read the filename
                parsedFileName = Path.GetFileNameWithoutExtension(ppt.Name);
                parsedFileName = Regex.Replace(parsedFileName, fileNameExtractRegex, "");  // Remove existing extract tags
                // The order matters because each parser removes its match before the next one
                // runs. Topic and description go last and take whatever text is left over.
                if (dateVisible) DateEdit.EditValue = ParseDate();
                if (timeVisible) TimeEdit.EditValue = ParseTime();
                if (versionVisible) VersionEdit.EditValue = ParseVersion();
                if (projectVisible) ProjectEdit.Text = ParseProject();
                if (officeVisible) ParseOffice();
                if (initialsVisible) InitialsEdit.Text = ParseInitials();
                if (topicVisible || descriptionVisible) ParseTopicAndDesription();

                // Layout resumes only after every editor has its final size and value.
                FileNamePanel.ResumeLayout();
                UpdateFileNamePanel();
            }

            // Automatic update
            UpdateFileName();
        }

        /// <summary>
        /// Parses the file name for a date.
        /// </summary>
        private DateTime ParseDate()
        {
            // Starts from the current time. Each pattern below is tried only if the ones before it
            // failed, and the first success wins.
            parsedDate = DateTime.Now;

            Match m;

            // Numbers
            var yr = "(19[8-9]|20[0-3])\\d";
            var yy = "([8-9]|[0-3])\\d";
            var mm = "(0[1-9]|1[012])";
            var dd = "(0[1-9]|[12][0-9]|3[01])";

            // Try various formats

            // yyyy-MM-dd
            m = Regex.Match(parsedFileName, $@"([\s_]|^)({yr}-{mm}-{dd})([\s_]|$)");
            if (m.Success && DateTime.TryParseExact(m.Groups[2].Value, "yyyy'-'MM'-'dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out parsedDate))
            {
                parsedFileName = parsedFileName.Replace(m.Groups[2].Value, "");
                // The matched date is always removed from the name. With auto-date on, the result
                // is still today's date rather than the one found.
                return (AutoDateCheck.Checked) ? DateTime.Now : parsedDate;
            }
            // yyyyMMdd
            m = Regex.Match(parsedFileName, $@"([\s_]|^)({yr}{mm}{dd})([\s_]|$)");
            if (m.Success && DateTime.TryParseExact(m.Groups[2].Value, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out parsedDate))
            {
                parsedFileName = parsedFileName.Replace(m.Groups[2].Value, "");
                return (AutoDateCheck.Checked) ? DateTime.Now : parsedDate;
            }
            // yyyy_MM_dd
            m = Regex.Match(parsedFileName, $@"([\s_]|^)({yr}_{mm}_{dd})([\s_]|$)");
            if (m.Success && DateTime.TryParseExact(m.Groups[2].Value, "yyyy'_'MM'_'dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out parsedDate))
            {
                parsedFileName = parsedFileName.Replace(m.Groups[2].Value, "");
                return (AutoDateCheck.Checked) ? DateTime.Now : parsedDate;
            }
            // yy-MM-dd
            m = Regex.Match(parsedFileName, $@"([\s_]|^)({yy}-{mm}-{dd})([\s_]|$)");
            if (m.Success && DateTime.TryParseExact(m.Groups[2].Value, "yy'-'MM'-'dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out parsedDate))
            {
                parsedFileName = parsedFileName.Replace(m.Groups[2].Value, "");
                return (AutoDateCheck.Checked) ? DateTime.Now : parsedDate;
            }
            // yyMMdd
            m = Regex.Match(parsedFileName, $@"([\s_]|^)({yy}{mm}{dd})([\s_]|$)");
            if (m.Success && DateTime.TryParseExact(m.Groups[2].Value, "yyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out parsedDate))
            {
                parsedFileName = parsedFileName.Replace(m.Groups[2].Value, "");
                return (AutoDateCheck.Checked) ? DateTime.Now : parsedDate;
            }
            // yy_MM_dd
            m = Regex.Match(parsedFileName, $@"([\s_]|^)({yy}_{mm}_{dd})([\s_]|$)");
            if (m.Success && DateTime.TryParseExact(m.Groups[2].Value, "yy'_'MM'_'dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out parsedDate))
            {
                parsedFileName = parsedFileName.Replace(m.Groups[2].Value, "");
                return (AutoDateCheck.Checked) ? DateTime.Now : parsedDate;
            }
            // dd.MM.yy
            m = Regex.Match(parsedFileName, $@"([\s_]|^)({dd}\.{mm}\.{yy})([\s_]|$)");
            if (m.Success && DateTime.TryParseExact(m.Groups[2].Value, "dd'.'MM'.'yy", CultureInfo.InvariantCulture, DateTimeStyles.None, out parsedDate))
            {
                parsedFileName = parsedFileName.Replace(m.Groups[2].Value, "");
                return (AutoDateCheck.Checked) ? DateTime.Now : parsedDate;
            }
            // dd.MM.yyyy
            m = Regex.Match(parsedFileName, $@"([\s_]|^)({dd}\.{mm}\.{yr})([\s_]|$)");
            if (m.Success && DateTime.TryParseExact(m.Groups[2].Value, "dd'.'MM'.'yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out parsedDate))
            {
                parsedFileName = parsedFileName.Replace(m.Groups[2].Value, "");
                return (AutoDateCheck.Checked) ? DateTime.Now : parsedDate;
            }


            // Wordy date
            var cultureNames = new[] { "en", "fr", "es", "de", "pt", "it", "ja", "zh", "ru" };
            var cultures = new List<CultureInfo>();
            var monthNames = new List<string>();
            foreach (var name in cultureNames)
            {
                var culture = new CultureInfo(name);
                cultures.Add(culture);
                // get AbbreviatedMonthNames by index
                for (var i = 0; i < 12; i++)
                {
                    if (!monthNames.Contains(culture.DateTimeFormat.AbbreviatedMonthNames[i]))
                    {
                        monthNames.Add(culture.DateTimeFormat.AbbreviatedMonthNames[i]);
                    }
                }
            }
            var monthRep = "(" + string.Join("|", monthNames) + ")";
            // Matches day, month abbreviation and two-digit year with no separators, for example
            // "17May23". The regex is case-sensitive.
            m = Regex.Match(parsedFileName, $@"([\s_]|^)({dd}{monthRep}{yy})([\s_]|$)");
            if ( m.Success )
            {
                // The shared match is tried against each culture in list order, because only the
                // culture that owns the month name can parse it.
                foreach (var culture in cultures)
                {
                    if (DateTime.TryParseExact(m.Groups[2].Value, "ddMMMyy", culture, DateTimeStyles.None, out parsedDate))
                    {
                        parsedFileName = parsedFileName.Replace(m.Groups[2].Value, "");
                        return (AutoDateCheck.Checked) ? DateTime.Now : parsedDate;
                    }
                }
            }

            // When no regex matched, parsedDate still holds the DateTime.Now set at the start,
            // because TryParseExact is only reached after a match.
            return parsedDate;
        }
        /// <summary>
        /// Parses the file name for a time
        /// </summary>
        private DateTime ParseTime()
        {
            // Works like ParseDate. Hours run from 00 to 23 and minutes and seconds from 00 to 59,
            // and forms with seconds are tried first.
            parsedTime = DateTime.Now;
            Match m;

            // Numbers
            var hh = "([0-1]\\d|2[0-3])";
            var mm = "[0-5]\\d";
            var ss = "[0-5]\\d";

            // Try various formats
            // HH-mm-ss
            m = Regex.Match(parsedFileName, $@"([\s_]|^)({hh}-{mm}-{ss})([\s_]|$)");
            if (m.Success && DateTime.TryParseExact(m.Groups[2].Value, "HH'-'mm'-'ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out parsedTime))
            {
                parsedFileName = parsedFileName.Replace(m.Groups[2].Value, "");
                return (AutoTimeCheck.Checked) ? DateTime.Now : parsedTime;
            }
            // HHmmss
            m = Regex.Match(parsedFileName, $@"([\s_]|^)({hh}{mm}{ss})([\s_]|$)");
            if (m.Success && DateTime.TryParseExact(m.Groups[2].Value, "HHmmss", CultureInfo.InvariantCulture, DateTimeStyles.None, out parsedTime))
            {
                parsedFileName = parsedFileName.Replace(m.Groups[2].Value, "");
                return (AutoTimeCheck.Checked) ? DateTime.Now : parsedTime;
            }
            // HH_mm_ss
            m = Regex.Match(parsedFileName, $@"([\s_]|^)({hh}_{mm}_{ss})([\s_]|$)");
            if (m.Success && DateTime.TryParseExact(m.Groups[2].Value, "HH'_'mm'_'ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out parsedTime))
            {
                parsedFileName = parsedFileName.Replace(m.Groups[2].Value, "");
                return (AutoTimeCheck.Checked) ? DateTime.Now : parsedTime;
            }
            // HH-mm
            m = Regex.Match(parsedFileName, $@"([\s_]|^)({hh}-{mm})([\s_]|$)");
            if (m.Success && DateTime.TryParseExact(m.Groups[2].Value, "HH'-'mm", CultureInfo.InvariantCulture, DateTimeStyles.None, out parsedTime))
            {
                parsedFileName = parsedFileName.Replace(m.Groups[2].Value, "");
                return (AutoTimeCheck.Checked) ? DateTime.Now : parsedTime;
            }
            // HHmm
            m = Regex.Match(parsedFileName, $@"([\s_]|^)({hh}{mm})([\s_]|$)");
            if (m.Success && DateTime.TryParseExact(m.Groups[2].Value, "HHmm", CultureInfo.InvariantCulture, DateTimeStyles.None, out parsedTime))
            {
                parsedFileName = parsedFileName.Replace(m.Groups[2].Value, "");
                return (AutoTimeCheck.Checked) ? DateTime.Now : parsedTime;
            }
            // HH_mm
            m = Regex.Match(parsedFileName, $@"([\s_]|^)({hh}_{mm})([\s_]|$)");
            if (m.Success && DateTime.TryParseExact(m.Groups[2].Value, "HH'_'mm", CultureInfo.InvariantCulture, DateTimeStyles.None, out parsedTime))
            {
                parsedFileName = parsedFileName.Replace(m.Groups[2].Value, "");
                return (AutoTimeCheck.Checked) ? DateTime.Now : parsedTime;
            }
            // As in ParseDate, this still holds the DateTime.Now set at the start when nothing
            // matched.
            return parsedTime;
        }
        /// <summary>
        /// Parses the file name for a version number
        /// </summary>
        private int ParseVersion()
        {
            // RightToLeft finds the last version-like token. It is an underscore, "v" or "V",
            // optional space/dash/underscore/dot separators, 1–3 digits, then an underscore or the
            // end.
            var versionMatch = Regex.Match(parsedFileName, @"_([vV][\s\-_\.]*)(\d{1,3})($|_)", RegexOptions.RightToLeft);
            if (versionMatch.Success)
            {
                Group v1 = versionMatch.Groups[1];
                Group v2 = versionMatch.Groups[2];
                // Only the prefix and the digits are cut out, so the underscores around them stay.
                // For example, "Deck_v12_final" becomes "Deck__final" and parsedVersion becomes
                // 12.
                parsedFileName = parsedFileName.Substring(0, v1.Index) + parsedFileName.Substring(v2.Index + v2.Length);
                parsedVersion = int.Parse(v2.Value);
                // With auto-version on, 12 becomes 13. A result of 0 means no version was found,
                // and UpdateFileName leaves the version tag empty in that case.
                return (AutoVersionCheck.Checked) ? parsedVersion + 1 : parsedVersion;
            }
            return 0;
        }
        /// <summary>
        /// Parses the file name for an initials
        /// </summary>
        private string ParseInitials()
        {
            // The initials mask is placed inside the regex as is. RightToLeft with a count of 1
            // removes only the last match, together with its underscores.
            var regex = new Regex("_(" + initialsMask + ")($|_)", RegexOptions.RightToLeft);
            parsedFileName = regex.Replace(parsedFileName, "", 1);
            // The matched initials are removed from the name and then discarded. The result is
            // fileNameUserInitials, or userInitials when that is null.
            return fileNameUserInitials ?? userInitials;
        }
        /// <summary>
        /// Parses the file name for an office
        /// </summary>
        private void ParseOffice()
        {
            // The office codes are joined into an alternation. The last "_code" token is removed,
            // together with a following underscore if there is one.
            var regex = new Regex("_(" + string.Join("|", offices.Select(o => o.Code)) + ")($|_)", RegexOptions.RightToLeft);
            parsedFileName = regex.Replace(parsedFileName, "", 1);
        }
        /// <summary>
        /// Parses the file name for an project
        /// </summary>        
        private string ParseProject()
        {
            // Returns empty when there is no project mask or the project tag is not in the format.
            // Nothing is removed from the name in that case.
            if (projectMask == null || !projectVisible) return "";
            // Unlike the other token parsers, this one searches left to right, so the first
            // project-like token wins. It may sit at the very start of the name.
            var regex = new Regex("(^|_)(" + projectMask + ")($|_)");
            var match = regex.Match(parsedFileName);
            if (match.Success)
            {
                // Group 2 is the project itself. The regex's groups 1 and 3 are the surrounding
                // delimiters, which Replace removes along with it.
                parsedProject = match.Groups[2].Value;
                parsedFileName = regex.Replace(parsedFileName, "", 1);
                return parsedProject;
            }
            return "";
        }
        /// <summary>
        /// Parses the file name for topic and description
        /// </summary>
        private void ParseTopicAndDesription()
        {
            // Tidies the leftovers of the earlier removals, so for example "Budget__Draft" becomes
            // "Budget_Draft".
            parsedFileName = parsedFileName.Trim(' ', '_'); // Remove remaning underscores, spaces, etc. at the start and at the end.
            parsedFileName = Regex.Replace(parsedFileName, @"\s+", " ");   // Replace double (or more) spaces by a single space 
            parsedFileName = Regex.Replace(parsedFileName, @"_+", "_"); // Replace double (or more) underscore by a single underscore
            // the rest go's to the topic or description
            if (topicVisible && !descriptionVisible)
            {
                TopicEdit.Text = parsedFileName;
            }
            else if (!topicVisible && descriptionVisible)
            {
                DescriptionEdit.Text = parsedFileName;
            }
            else
            {
                // With both tags present, the text before the first underscore is the topic and
                // the rest is the description. For example, "Sales_Q3_Review" gives "Sales" and
                // "Q3_Review".
                if (parsedFileName.Contains("_"))
                {
                    var parsedValues = parsedFileName.Split('_');
                    TopicEdit.Text = parsedValues[0];
                    DescriptionEdit.Text = string.Join("_", parsedValues, 1, parsedValues.Length - 1);
                }
                else
                {
                    TopicEdit.Text = parsedFileName;
                }
            }
        }
        /// <summary>
        /// Updates the file name
        /// </summary>
        private void UpdateFileName()
        {
            var fileName = "";
            // File name is a formatted string
            if (string.IsNullOrWhiteSpace(fileNameFormat) || !fileNameExpanded)
            {
                // A collapsed panel always starts again from ppt.Name and ignores typed text. An
                // empty edit box does the same.
                if (string.IsNullOrWhiteSpace(FileNameEdit.Text) || !fileNameExpanded)
                {
                    fileName = ppt.Name;
                }
                else
                {
                    fileName = FileNameEdit.Text;
                }
                // Old extract tags are removed first, so repeated extracts do not stack suffixes.
                fileName = Regex.Replace(fileName, fileNameExtractRegex, "");  // Remove existing extract tags
                // The extension is dropped only when a suffix is added. Otherwise the name keeps
                // whatever extension ppt.Name or the typed text had.
                if (Range == Range.SelectedSlides || VisibleSlides) 
                {
                    fileName = Path.GetFileNameWithoutExtension(fileName) + GetExtractString();
                }
            }
            // File name is a default format
            else
            {
                // Starts from the format text and replaces each tag in place. Group 2 is the
                // separator, added only in front of a value that is not empty.
                fileName = fileNameFormat;
                // Substitute tags
                foreach (Match match in Regex.Matches(fileNameFormat, fileNamePattern))
                {
                    if (match.Success)
                    {
                        var key = match.Groups[1].Value;
                        var separator = match.Groups[2].Value;
                        var mask = match.Groups[3].Value;
                        switch (key)
                        {
                            case "project":
                                if (!string.IsNullOrWhiteSpace(ProjectEdit.Text))
                                {
                                    // string.Replace replaces every copy of the tag text, so a tag
                                    // written twice in the format is filled twice.
                                    fileName = fileName.Replace(match.Value, separator + ProjectEdit.Text);
                                }
                                else
                                {
                                    fileName = fileName.Replace(match.Value, "");
                                }
                                break;
                            case "office":
                                // Only a UserOffice item with a non-blank code adds text. Any
                                // other selection removes the tag.
                                if (OfficeEdit.SelectedItem is UserOffice)
                                {
                                    var office = (UserOffice)OfficeEdit.SelectedItem;
                                    if (!string.IsNullOrWhiteSpace(office.Code))
                                    {
                                        fileName = fileName.Replace(match.Value, separator + office.Code);
                                    }
                                    else
                                    {
                                        fileName = fileName.Replace(match.Value, "");
                                    }
                                }
                                else
                                {
                                    fileName = fileName.Replace(match.Value, "");
                                }
                                break;
                            case "date":
                                if (DateEdit.EditValue != null)
                                {
                                    // Group 3 is a .NET date format applied with the invariant
                                    // culture. For example, the mask "yyyyMMdd" turns 17 May 2023
                                    // into "20230517".
                                    fileName = fileName.Replace(match.Value, separator + ((DateTime)DateEdit.EditValue).ToString(mask, CultureInfo.InvariantCulture));
                                }
                                else
                                {
                                    fileName = fileName.Replace(match.Value, "");
                                }
                                break;
                            case "time":
                                if (TimeEdit.EditValue != null)
                                {
                                    fileName = fileName.Replace(match.Value, separator + ((DateTime)TimeEdit.EditValue).ToString(mask, CultureInfo.InvariantCulture));
                                }
                                else
                                {
                                    fileName = fileName.Replace(match.Value, "");
                                }
                                break;
                            case "topic":
                                if (!string.IsNullOrWhiteSpace(TopicEdit.Text))
                                {
                                    fileName = fileName.Replace(match.Value, separator + TopicEdit.Text);
                                }
                                else
                                {
                                    fileName = fileName.Replace(match.Value, "");
                                }
                                break;
                            case "description":
                                if (!string.IsNullOrWhiteSpace(DescriptionEdit.Text))
                                {
                                    fileName = fileName.Replace(match.Value, separator + DescriptionEdit.Text);
                                }
                                else
                                {
                                    fileName = fileName.Replace(match.Value, "");
                                }
                                break;
                            case "version":
                                // Zero or empty means no version. The mask is a composite format
                                // string, so a mask of "v{0:00}" with the value 3 would give
                                // "v03".
                                if (VersionEdit.EditValue != null && Convert.ToInt32(VersionEdit.EditValue) > 0)
                                {
                                    fileName = fileName.Replace(match.Value, separator + string.Format(mask, VersionEdit.EditValue));
                                }
                                else
                                {
                                    fileName = fileName.Replace(match.Value, "");
                                }
                                break;
                            case "initials":
                                if (!string.IsNullOrWhiteSpace(InitialsEdit.Text))
                                {
                                    fileName = fileName.Replace(match.Value, separator + InitialsEdit.Text);
                                }
                                else
                                {
                                    fileName = fileName.Replace(match.Value, "");
                                }
                                break;
                            case "extract":
                                // The extract tag gets no separator. GetExtractString supplies the
                                // whole suffix, and the tag is dropped when the full visible deck
                                // is taken.
                                if (Range == Range.SelectedSlides || VisibleSlides) 
                                {
                                    fileName = fileName.Replace(match.Value, GetExtractString());
                                }
                                else
                                {
                                    fileName = fileName.Replace(match.Value, "");
                                }
                                break;
                        }
                    }
                }
            }
            // Tidy up and add extension
            fileName = fileName.Trim(' ', '_');     // Remove remaning underscores, spaces, etc. at the start and at the end.
            fileName = Regex.Replace(fileName, @"\s+", " ");   // Replace double (or more) spaces by a single space 
            fileName = Regex.Replace(fileName, @"_+", "_");    // Replace double (or more) underscore by a single underscore
            // UpdateExtension runs only after the base name is final.
            FileNameEdit.Text = fileName;
            UpdateExtension();
        }
        /// <summary>
        /// Builds the extract suffix from fileNameExtractFormat, using the current time.
        /// </summary>
        private string GetExtractString()
        {
            var extractString = fileNameExtractFormat;
            // Only the first {…} supplies the date format, but Replace fills every {…} with that
            // same text. For example, "_extract_{yyMMdd}" becomes "_extract_" followed by today's
            // date as yyMMdd.
            var r = new Regex(@"{([^}]+)}");
            var match = r.Match(fileNameExtractFormat);
            if ( match.Success )
            {
                extractString = r.Replace(fileNameExtractFormat, DateTime.Now.ToString(match.Groups[1].Value, CultureInfo.InvariantCulture));
            }
            // A format without braces is returned unchanged.
            return extractString;
        }

    }
}
