/*
 * Drives a save-options dialog for extracting slides: it fills the document-property editors from
 * the presentation's built-in properties and from Settings, and keeps the file-name extension in
 * step with the format radios. It also validates input when OK is pressed and stores file-name
 * options and property defaults back into Settings. OK runs the file-name, layout and
 * hidden-object checks in that order and only then saves and hides. Close also hides, so the form
 * instance and its input can be reused. Handlers share the `ppt` presentation, the `Format` flags,
 * `fileNameExpanded` and the parsed date, time and version values.
 */
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using telteZo.Core;
using telteZo.Helpers;
using telteZo.Modules.Navigator;
using telteZo.Resources;
using telteZo.Resources.Modules.ExtractSlides;
using DevExpress.XtraEditors;
using System.Linq;

namespace telteZo.Modules.ExtractSlides {
    /// <summary>
    /// Presents Save As options to the user
    /// </summary> 
    public partial class SaveOptionsForm : DevExpress.XtraEditors.XtraForm {

        private void PopulateFileFormat() {
            // "ProtectedPdf" must be tested first because it also contains "Pdf"; if neither
            // matches, the radios keep their current state.
            if (this.id.Contains("ProtectedPdf")) {
                ProtectedPdfRadio.Checked = true;
            } else if (this.id.Contains("Pdf")) {
                PdfRadio.Checked = true;
            }
        }

        private void PopulateProperties() {

            // This COM reference is released at the end of the method once every property has been
            // read.
            DocumentProperties props = ppt.BuiltInDocumentProperties;

            // get visibility of automatic properties

            var saveAutoUpdateTitle = Settings.Read("saveAutoUpdateTitle", false);
            // When the title is auto-updated from the presentation it is not hand-editable,
            // because the computed value replaces it.
            TitleEdit.Enabled = !saveAutoUpdateTitle;

            var autoUpdateSubject = Settings.Read("saveAutoUpdateSubject", false);
            SubjectEdit.Enabled = !autoUpdateSubject;

            // get visibility of save locked defaults - only want to display the Save Defaults button if there are settings to lock

            CompanyEdit.Enabled = !Settings.IsPolicy("saveDefaultCompany");
            ManagerEdit.Enabled = !Settings.IsPolicy("saveDefaultManager");
            AuthorEdit.Enabled = !Settings.IsPolicy("saveDefaultAuthor");
            LastAuthorEdit.Enabled = !Settings.IsPolicy("saveDefaultLastAuthor");            
            HyperlinkBaseEdit.Enabled = !Settings.IsPolicy("saveDefaultHyperlinkBase");

            // Save Defaults is shown only when at least one of the five default fields is
            // editable; otherwise the button would have nothing to write.
            SaveDefaultsButton.Visible = CompanyEdit.Enabled || ManagerEdit.Enabled || AuthorEdit.Enabled || LastAuthorEdit.Enabled || HyperlinkBaseEdit.Enabled;

            // get calculated titles

            string title = "";
            string subject = "";

            // Titles are computed only when at least one auto flag is on; entry 0 feeds the title,
            // entry 1 the subject, and a null entry leaves an empty string.
            if (saveAutoUpdateTitle | autoUpdateSubject) {
                var presentationTitles = PowerPointHelpers.GetPresentationTitleAndSubtitle(ppt);

                if (presentationTitles[0] != null) {
                    title = presentationTitles[0];
                }

                if (presentationTitles[1] != null) {
                    subject = presentationTitles[1];
                }
            }

            // In auto mode the computed text is used even when it is empty, rather than falling
            // back to the stored property.
            TitleEdit.Text = saveAutoUpdateTitle ? title : GetProperty(props, "Title");
            SubjectEdit.Text = autoUpdateSubject ? subject : GetProperty(props, "Subject");
            AuthorEdit.Text = GetProperty(props, "Author");
            KeywordsEdit.Text = GetProperty(props, "Keywords");
            CommentsEdit.Text = GetProperty(props, "Comments");
            // Lookups go by PowerPoint's built-in property names; a missing or unreadable property
            // comes back as an empty string from GetProperty.
            LastAuthorEdit.Text = GetProperty(props, "Last author");
            CategoryEdit.Text = GetProperty(props, "Category");
            ManagerEdit.Text = GetProperty(props, "Manager");
            CompanyEdit.Text = GetProperty(props, "Company");
            HyperlinkBaseEdit.Text = GetProperty(props, "Hyperlink base");
            ContentStatusEdit.Text = GetProperty(props, "Content status");

            // load defaults again in case we've overwritten them with properties - the method will honor 'locked' defaults

            var autoLoadDefault = Settings.Read("saveDefaultAutoLoad", false);
            LoadDefaultsButton.Visible = !autoLoadDefault;

            if (autoLoadDefault) {
                LoadDefaults();
            }

            // now get revision number

            var revisionNumber = GetProperty(props, "Revision number");
            // A blank or whitespace revision is shown as an empty editor (null) rather than as
            // literal spaces.
            RevisionNumberEdit.EditValue = string.IsNullOrWhiteSpace(revisionNumber) ? null : revisionNumber;

            // get creation date property

            try {
                // The same DateTime feeds both the date editor and the time editor; if the
                // property has no value or cannot be read as a DateTime, both editors are cleared.
                DateTime date = props["Creation date"].Value;
                CreationDatePropertyDateEdit.EditValue = date;
                CreationDatePropertyTimeEdit.EditValue = date;
            } catch {
                CreationDatePropertyDateEdit.EditValue = null;
                CreationDatePropertyTimeEdit.EditValue = null;
            }

            Marshal.ReleaseComObject(props);

        }

        /// <summary>
        /// Any failure to read or convert the named property yields an empty string, so callers can
        /// assign the result straight to a text box.
        /// </summary>
        private string GetProperty(DocumentProperties props, string name) {

            try {
                return props[name].Value;
            }
            catch {
                return "";
            }

        }

        /// <summary>
        /// Validate form input and return result to caller
        /// </summary>        
        private void OkButton_Click(object sender, EventArgs e) {
            // The checks short-circuit, so the user sees at most one problem per click, and
            // settings are saved and OK returned only when all three pass.
            if (ValidateFileName() && ValidateLayouts() && ValidateHiddenObjects()) {
                SaveSettings();
                DialogResult = DialogResult.OK;
                Hide();
            }
        }

        /// <summary>
        /// Check to see if selected slides have hidden objects
        /// </summary>        
        private bool ValidateHiddenObjects() {

            // The check applies only when hidden objects are excluded and the output format
            // includes PPTX.
            if (!HiddenObjectsCheck.Checked && Format.HasFlag(telteZo.Modules.ExtractSlides.Format.Pptx)) {

                SlideRange slides = null;

                try {
                    slides = SlideRange;
                    // A null result means no selected slide has hidden shapes; otherwise the
                    // returned slide numbers are inserted into the question.
                    string slideNumbersWithShapes = Navigator.Navigator.GetSlideNumbersWithHiddenShapes(slides);

                    if (slideNumbersWithShapes != null) {
                        DialogResult dialogResult = UiHelpers.AskQuestion(string.Format(resources.GetString("ValidateHiddenObjects"), slideNumbersWithShapes), MessageBoxButtons.YesNoCancel, MessageBoxDefaultButton.Button2, FormLocation.NearCursor);

                        // Yes includes hidden objects and continues, No continues without them,
                        // and Cancel stops the OK. Any exception is swallowed and the check
                        // passes.
                        if (dialogResult == DialogResult.Yes) {
                            HiddenObjectsCheck.Checked = true;
                        } else if (dialogResult == DialogResult.Cancel) {
                            return false;
                        }
                    }
                }
                catch { }
                finally {
                    // The slide range is a COM object and is released whether or not the check
                    // succeeded.
                    if (slides != null) {
                        Marshal.ReleaseComObject(slides);
                    }
                }

            }

            return true;
        }

        /// <summary>
        /// Check to see if filtering is invalid
        /// </summary>        
        private bool ValidateLayouts() {

            if (FilterByLayoutCheck.Checked) {

                // Filtering by layout with no layout checked would match nothing, so OK is blocked
                // with an information message.
                if (LayoutEdit.Properties.Items.GetCheckedValues().Count == 0) {
                    UiHelpers.ShowInformation(resources.GetString("ValidateLayouts_InvalidSelection"), FormLocation.NearCursor, false);
                    return false;
                }

            }

            return true;
        }

        /// <summary>
        /// Save all the user input.
        /// </summary>        
        private void SaveSettings() {

            // The expanded state is always stored; each other option is written only while its
            // control is visible, so options hidden in this dialog keep their previously stored
            // values.
            Settings.Write("fileNameExpanded", fileNameExpanded);

            if (AutoDateCheck.Visible) {
                Settings.Write("fileNameAutoDate", AutoDateCheck.Checked);
            }

            if (AutoTimeCheck.Visible) {
                Settings.Write("fileNameAutoTime", AutoTimeCheck.Checked);
            }

            if (AutoVersionCheck.Visible) {
                Settings.Write("fileNameAutoVersion", AutoVersionCheck.Checked);
            }

            if (InitialsEdit.Visible) {
                Settings.Write("fileNameUserInitials", InitialsEdit.Text.Trim());
            }

            if (OfficeEdit.Visible) {
                // An empty office selection removes the stored entry instead of writing an empty
                // id.
                if (OfficeEdit.SelectedItem != null) {
                    Settings.Write("fileNameUserOffice", ((UserOffice)OfficeEdit.SelectedItem).Id);
                } else {
                    Settings.Delete("fileNameUserOffice");
                }
            }

        }

        /// <summary>
        /// Validate filename user input.
        /// </summary>        
        private bool ValidateFileName() {

            // The trimmed text is written back so the overwrite check and the caller see the same
            // name the user is warned about.
            FileNameEdit.Text = FileNameEdit.Text.Trim();

            if (FileNameEdit.Text.Length == 0) {
                UiHelpers.ShowWarning(resources.GetString("ValidateFileName_Empty"), FormLocation.NearCursor);
                return false;
            }

            try {
                // The FileInfo is built only to validate the name: a too-long path gets its own
                // warning, and any other exception, such as invalid characters, is reported as
                // illegal characters.
                FileInfo fi = new FileInfo(FileNameEdit.Text);
            }
            catch (PathTooLongException) {
                UiHelpers.ShowWarning(resources.GetString("ValidateFileName_PathTooLong"), FormLocation.NearCursor);
                return false;
            }
            catch {
                UiHelpers.ShowWarning(resources.GetString("ValidateFileName_IllegalCharacters"), FormLocation.NearCursor);
                return false;
            }

            // The overwrite question is asked only for a file destination, because the save dialog
            // has its overwrite prompt turned off; answering No keeps the form open.
            if (Destination == telteZo.Modules.ExtractSlides.Destination.File) {
                if (Alphaleonis.Win32.Filesystem.File.Exists(FileHelpers.CombinePathOrUrl(LocationEdit.Text, FileNameEdit.Text))) {
                    if (UiHelpers.AskQuestion(string.Format(resources.GetString("Validate_FileExists"), FileNameEdit.Text), MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button2, FormLocation.NearCursor) == DialogResult.No) {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Hide rather than close to persist user input
        /// </summary> 
        private void CloseButton_Click(object sender, EventArgs e) {
            Hide();
        }

        private void SaveOptionsForm_Activated(object sender, EventArgs e) {
            // Each time the form is activated, the file name is selected so the user can type over
            // it at once.
            SelectFileName();
        }

        /// <summary>
        /// Select all filename text and set focus on form control
        /// </summary>  
        private void SelectFileName() {
            FileNameEdit.SelectAll();
            FileNameEdit.Focus();
        }

        private void FileFormat_CheckedChanged(object sender, EventArgs e) {
            UpdateExtension();
        }

        /// <summary>
        /// Example with a PPTX radio: "Deck.pdf" loses ".pdf" and gains ".pptx", and "Deck" becomes
        /// "Deck.pptx". With any other radio, "Deck.pptx" becomes "Deck.pdf". Other extensions are
        /// kept and the new one appended, so "Deck.txt" becomes "Deck.txt.pdf".
        /// </summary>
        private void UpdateExtension() {

            // fix extension in case user is mucking about

            string updatedFileName = FileNameEdit.Text.Trim();

            if (PptxRadio.Checked || PptxAndPdfRadio.Checked) {

                // if pptx (or both) then ensure the file ends in '.pptx'

                if (updatedFileName.ToLower().EndsWith(".pdf", StringComparison.Ordinal)) {
                    updatedFileName = updatedFileName.Substring(0, updatedFileName.Length - 4);
                }

                // The test is against the unmodified editor text, so a name that already ends in
                // ".pptx" is not given a second extension.
                if (!FileNameEdit.Text.ToLower().EndsWith(".pptx", StringComparison.Ordinal)) {
                    updatedFileName += ".pptx";
                }

            } else {

                // end in pdf

                if (updatedFileName.ToLower().EndsWith(".pptx", StringComparison.Ordinal)) {
                    updatedFileName = updatedFileName.Substring(0, updatedFileName.Length - 5);
                }

                if (!FileNameEdit.Text.ToLower().EndsWith(".pdf", StringComparison.Ordinal)) {
                    updatedFileName += ".pdf";
                }

            }

            FileNameEdit.Text = updatedFileName;
        }

        private void ClearAllButton_Click(object sender, EventArgs e) {

            // Only the form's editors are reset; nothing is written to the presentation, whose
            // properties stay unchanged until the caller applies them.
            DocumentProperties props = ppt.BuiltInDocumentProperties;

            TitleEdit.Text = "";
            SubjectEdit.Text = "";
            AuthorEdit.Text = "";
            KeywordsEdit.Text = "";
            CommentsEdit.Text = "";
            LastAuthorEdit.Text = "";
            RevisionNumberEdit.EditValue = null;

            // PowerPoint will not let us clear the creation date so let's set it to the actual saved date provided we're dealing with a saved deck

            try {
                // An empty Path means the presentation has never been saved, so there is no file
                // to take a creation time from and the date editors keep their values.
                if (!string.IsNullOrEmpty(ppt.Path)) {
                    DateTime fileDate = Alphaleonis.Win32.Filesystem.File.GetCreationTime(ppt.FullName);
                    // Creation times at or before the cutoff are treated as no usable date and
                    // ignored. A failed file lookup is swallowed, leaving the editors unchanged.
                    if (fileDate > new DateTime(1601, 1, 2)) {
                        CreationDatePropertyDateEdit.EditValue = fileDate;
                        CreationDatePropertyTimeEdit.EditValue = fileDate;
                    }
                }
            }
            catch { }

            CategoryEdit.Text = "";
            ManagerEdit.Text = "";
            CompanyEdit.Text = "";
            HyperlinkBaseEdit.Text = "";
            ContentStatusEdit.Text = "";

            Marshal.ReleaseComObject(props);

        }

        private void LoadDefaultsButton_Click(object sender, EventArgs e) {
            LoadDefaults();
        }

        /// <summary>
        /// All five fields are overwritten with their stored values, or an empty string when none
        /// is stored, whether or not the field is enabled.
        /// </summary>
        private void LoadDefaults() {
            CompanyEdit.Text = Settings.Read("saveDefaultCompany", "");
            ManagerEdit.Text = Settings.Read("saveDefaultManager", "");
            AuthorEdit.Text = Settings.Read("saveDefaultAuthor", "");
            LastAuthorEdit.Text = Settings.Read("saveDefaultLastAuthor", "");
            HyperlinkBaseEdit.Text = Settings.Read("saveDefaultHyperlinkBase", "");
        }

        private void SaveDefaultsButton_Click(object sender, EventArgs e) {
            SaveDefaults();
        }

        private void SaveDefaults() {

            // Only fields not locked by policy are saved, so a policy value is never overwritten
            // from this form.
            if (CompanyEdit.Enabled) { Settings.Write("saveDefaultCompany", CompanyEdit.Text); }
            if (ManagerEdit.Enabled) { Settings.Write("saveDefaultManager", ManagerEdit.Text); }
            if (AuthorEdit.Enabled) { Settings.Write("saveDefaultAuthor", AuthorEdit.Text); }
            if (LastAuthorEdit.Enabled) { Settings.Write("saveDefaultLastAuthor", LastAuthorEdit.Text); }
            if (HyperlinkBaseEdit.Enabled) { Settings.Write("saveDefaultHyperlinkBase", HyperlinkBaseEdit.Text); }

        }

        /// <summary>
        /// Show Windows Save File dialog
        /// </summary>  
        private void BrowseButton_Click(object sender, EventArgs e) {

            using (SaveFileDialog sfd = new SaveFileDialog()) {
                sfd.InitialDirectory = LocationEdit.Text;
                sfd.FileName = FileNameEdit.Text;
                sfd.AddExtension = true;
                // No overwrite prompt is shown here, because ValidateFileName asks about an
                // existing file when OK is pressed.
                sfd.OverwritePrompt = false;
                sfd.Filter = string.Format("{0} ({1})|{1}|{2} ({3})|{3}", resources.GetString("BrowseButton_Filter_pptx"), "*.pptx", resources.GetString("BrowseButton_Filter_pdf"), "*.pdf");
                // Filter index 1 is PPTX and 2 is PDF, matching the order in the filter string
                // above.
                sfd.FilterIndex = Format.HasFlag(telteZo.Modules.ExtractSlides.Format.Pptx) ? 1 : 2;

                if (sfd.ShowDialog() == DialogResult.OK) {

                    try {
                        // The chosen full path is split into folder and name; on a too-long path
                        // the user is warned and the format radios are left as they were.
                        LocationEdit.Text = Alphaleonis.Win32.Filesystem.Path.GetDirectoryName(sfd.FileName);
                        FileNameEdit.Text = Alphaleonis.Win32.Filesystem.Path.GetFileName(sfd.FileName);
                    }
                    catch (PathTooLongException) {
                        UiHelpers.ShowWarning(resources.GetString("ValidateFileName_PathTooLong"), FormLocation.NearCursor);
                        return;
                    }

                    // ensure we're ending with a valid option - specifically we need to account for someone creating a folder on the fly

                    var ext = Alphaleonis.Win32.Filesystem.Path.GetExtension(FileNameEdit.Text).ToLower();
                    var valid = ext == ".pptx" || ext == ".pdf";

                    // A name without .pptx or .pdf, for example a folder created and named in the
                    // dialog, gets the current format's extension appended and a warning. A valid
                    // extension switches the format radio to match it when the two disagree.
                    if (!valid) {
                        UpdateExtension();
                        UiHelpers.ShowWarning(string.Format(resources.GetString("BrowseButton_FormatNotSupported"), ext), FormLocation.NearCursor);
                    } else {

                        if (ext == ".pptx") {
                            if (!Format.HasFlag(telteZo.Modules.ExtractSlides.Format.Pptx)) {
                                PptxRadio.Checked = true;
                            }
                        } else if (ext == ".pdf") {
                            if (Format.HasFlag(telteZo.Modules.ExtractSlides.Format.Pptx)) {
                                PdfRadio.Checked = true;
                            }
                        }
                    }
                }
            }
        }

        private void Location_CheckedChanged(object sender, EventArgs e) {
            // The folder editor and Browse button only matter when saving to a file, so they are
            // hidden for the other destinations.
            LocationEdit.Visible = FileRadio.Checked;
            BrowseButton.Visible = FileRadio.Checked;
        }

        private void Range_CheckedChanged(object sender, EventArgs e) {
            var sendingRadioButton = sender as DevExpress.XtraEditors.CheckEdit;

            // Checked-changed fires for the radio being cleared as well as the one being set, so
            // the updates run only for the newly checked radio.
            if (sendingRadioButton != null && sendingRadioButton.Checked) {
                UpdateVisibleSlides();
                UpdateFileName();
                UpdateAdvancedSettings();
            }
        }

        /// <summary>
        /// If neither range radio is checked, the enabled state is left as it was and only the
        /// unchecking and label rules below apply.
        /// </summary>
        private void UpdateVisibleSlides() {

            // update disabled state of visible slide check

            if (CompletePresentationRadio.Checked) {
                VisibleSlidesCheck.Enabled = hasInvisibleSlides;
            } else if (SelectedSlidesRadio.Checked) {
                VisibleSlidesCheck.Enabled = hasInvisibleSelectedSlides;
            }

            if (!VisibleSlidesCheck.Enabled) {
                // A disabled check is also unchecked, so a hidden "visible slides only" choice
                // cannot stay in effect.
                VisibleSlidesCheck.Checked = false;
            }

            // update visible slide text

            if (VisibleSlidesCheck.Enabled) {
                // The label carries the count for the active range; with 12 visible slides it
                // reads the resource text followed by " (12)".
                VisibleSlidesCheck.Text = resources.GetString("VisibleSlidesCheck_Text") + string.Format(" ({0})", CompletePresentationRadio.Checked ? visibleSlides : visibleSelectedSlides);
            } else {
                VisibleSlidesCheck.Text = resources.GetString("VisibleSlidesCheck_Text");
            }
        }

        private void AutoDateCheck_CheckedChanged(object sender, EventArgs e) {
            DateEdit.Enabled = !AutoDateCheck.Checked;

            if (AutoDateCheck.Checked) {
                // Auto mode shows the current time and locks the editor; turning it off restores
                // the parsed date.
                DateEdit.EditValue = DateTime.Now;
            } else {
                DateEdit.EditValue = parsedDate;
            }
        }

        private void AutoTimeCheck_CheckedChanged(object sender, EventArgs e) {
            TimeEdit.Enabled = !AutoTimeCheck.Checked;

            if (AutoTimeCheck.Checked) {
                TimeEdit.EditValue = DateTime.Now;
            } else {
                TimeEdit.EditValue = parsedTime;
            }
        }

        private void AutoVersionCheck_CheckedChanged(object sender, EventArgs e) {
            VersionEdit.Enabled = !AutoVersionCheck.Checked;

            if (AutoVersionCheck.Checked) {
                // Example: with parsedVersion 3, auto shows 4 and manual shows 3; with
                // parsedVersion 0, both show 1 because manual is raised to at least 1.
                VersionEdit.EditValue = parsedVersion + 1;
            } else {
                VersionEdit.EditValue = Math.Max(parsedVersion, 1);
            }
        }

        private void VisibleSlidesCheck_CheckedChanged(object sender, EventArgs e) {
            UpdateFileName();
            UpdateAdvancedSettings();
        }

        /// <summary>
        /// Both the changing and changed events rebuild the file name, so dependent parts stay
        /// current while the user types.
        /// </summary>
        private void FileName_EditValueChanging(object sender, DevExpress.XtraEditors.Controls.ChangingEventArgs e) {
            UpdateFileName();
        }

        private void FileName_EditValueChanged(object sender, EventArgs e) {
            UpdateFileName();
        }

        private void FileNameEdit_Validating(object sender, CancelEventArgs e) {

            // remove leading and trailing whitespace and trim any leading or trailing quotes 

            FileNameEdit.Text = FileNameEdit.Text.Trim();
            FileNameEdit.Text = FileNameEdit.Text.Trim(new char[] { '"' });

            // then ensure we're not using an unsupported format

            var ext = Alphaleonis.Win32.Filesystem.Path.GetExtension(FileNameEdit.Text).ToLower();

            // The extension is checked on the whole text before any path is split off, so a pasted
            // full path still switches the format radio.
            if (ext == ".pptx") {
                if (!Format.HasFlag(telteZo.Modules.ExtractSlides.Format.Pptx)) {
                    PptxRadio.Checked = true;
                }
            } else if (ext == ".pdf") {
                if (Format.HasFlag(telteZo.Modules.ExtractSlides.Format.Pptx)) {
                    PdfRadio.Checked = true;
                }
            } else if (ext != ".pdf" && ext != ".pptx") {
                // Any extension other than .pptx or .pdf, including none, is corrected to match
                // the current format.
                UpdateExtension();
            }

            // test if user inadvertantly dumped the path in the file name - this is really common when using F4

            if (FileNameEdit.Text.StartsWith(@"\") || FileNameEdit.Text.Contains(":")) {
                // Example: "C:\Work\Deck.pptx" puts "C:\Work" in the location and leaves
                // "Deck.pptx" as the name.
                LocationEdit.Text = Alphaleonis.Win32.Filesystem.Path.GetDirectoryName(FileNameEdit.Text);
                FileNameEdit.Text = Alphaleonis.Win32.Filesystem.Path.GetFileName(FileNameEdit.Text);
            }
        }

        private void FileIcon_Click(object sender, EventArgs e) {
            // Each icon click checks its radio, so that radio's own change handling runs as if it
            // had been clicked.
            FileRadio.Checked = true;
        }

        private void ClipboardIcon_Click(object sender, EventArgs e) {
            ClipboardRadio.Checked = true;
        }

        private void EmailIcon_Click(object sender, EventArgs e) {
            EmailRadio.Checked = true;
        }

        private void PptxIcon_Click(object sender, EventArgs e) {
            PptxRadio.Checked = true;
        }

        private void PdfIcon_Click(object sender, EventArgs e) {
            PdfRadio.Checked = true;
        }

        private void ProtectedPdfIcon_Click(object sender, EventArgs e) {
            ProtectedPdfRadio.Checked = true;
        }

        private void ExpandCollapseIcon_MouseEnter(object sender, EventArgs e) {
            // Hovering shows the active icon for the current state (collapse when expanded) and
            // highlights the label; leaving restores the inactive icon and grey text.
            ExpandCollapseIcon.Image = fileNameExpanded ? telteZo.Resources.Modules.ExtractSlides.SaveOptionsForm.Collapse_Image : telteZo.Resources.Modules.ExtractSlides.SaveOptionsForm.Expand_Image;
            DetailsLabel.ForeColor = Constants.CORPORATE_RED;
        }

        private void ExpandCollapseIcon_MouseLeave(object sender, EventArgs e) {
            ExpandCollapseIcon.Image = fileNameExpanded ? telteZo.Resources.Modules.ExtractSlides.SaveOptionsForm.CollapseInactive_Image : telteZo.Resources.Modules.ExtractSlides.SaveOptionsForm.ExpandInactive_Image;
            DetailsLabel.ForeColor = Color.FromArgb(185, 185, 185);
        }

        private void ExpandCollapseIcon_Click(object sender, EventArgs e) {
            // The panel and file name are rebuilt after the toggle; on collapse, focus returns to
            // the file name, and the icon uses its active image because the pointer is still over
            // it.
            fileNameExpanded = !fileNameExpanded;
            UpdateFileNamePanel();
            UpdateFileName();
            if (!fileNameExpanded) {
                SelectFileName();
            }
            ExpandCollapseIcon.Image = fileNameExpanded ? telteZo.Resources.Modules.ExtractSlides.SaveOptionsForm.Collapse_Image : telteZo.Resources.Modules.ExtractSlides.SaveOptionsForm.Expand_Image;
            DetailsLabel.Text = fileNameExpanded ? resources.GetString("DetailsLabel_Text_Hide") : resources.GetString("DetailsLabel_Text_Show");
        }

        private void UpdateFileNamePanel() {
            FileNamePanel.SuspendLayout();
            foreach (Control c in FileNamePanel.Controls) {
                // Only the controls of file-name parts flagged as visible are shown or hidden;
                // controls of other parts keep their current Visible state.
                if (
                   (dateVisible && (c == DateLabel || c == DateEdit || c == AutoDateCheck)) ||
                   (timeVisible && (c == TimeLabel || c == TimeEdit || c == AutoTimeCheck)) ||
                   (topicVisible && (c == TopicLabel || c == TopicEdit)) ||
                   (descriptionVisible && (c == DescriptionLabel || c == DescriptionEdit)) ||
                   (versionVisible && (c == VersionLabel || c == VersionEdit || c == AutoVersionCheck)) ||
                   (initialsVisible && (c == InitialsLabel || c == InitialsEdit)) ||
                   (officeVisible && (c == OfficeLabel || c == OfficeEdit)) ||
                   (projectVisible && (c == ProjectLabel || c == ProjectEdit))
                 ) {
                    c.Visible = fileNameExpanded;
                }
            }
            // The plain file-name editor is locked only while the parts are expanded and
            // enforcement is on; collapsed, or without enforcement, it stays editable.
            FileNameEdit.Enabled = !fileNameExpanded || !fileNameEnforcement;
            FileNamePanel.ResumeLayout();
        }

        private void FilterByLayoutCheck_CheckedChanged(object sender, EventArgs e) {
            // The layout list can be edited only while filtering by layout is on.
            LayoutEdit.Enabled = FilterByLayoutCheck.Checked;
            UpdateAdvancedSettings();
        }

        private void AdvancedTable_CellPaint(object sender, TableLayoutCellPaintEventArgs e) {

            // tweak the bounds a little to remove artifacts

            Rectangle bounds = e.CellBounds;
            // Each cell is drawn one pixel narrower, and columns 0 and 1 three pixels narrower in
            // total, so fills do not touch the neighbouring cell.
            bounds.Width--;

            if (e.Column < 2) {
                bounds.Width -= 2;
            }

            // Header row 0 gets a light grey rule three pixels above its bottom, in columns 2 and
            // beyond only.
            if (e.Row == 0 && e.Column > 1) {
                e.Graphics.DrawLine(Pens.LightGray, bounds.Left, bounds.Bottom - 3, bounds.Right, bounds.Bottom - 3);
            }

            if (e.Row > 0) {
                // Body rows are striped by row parity, with column 1 one shade darker; for
                // example, row 2 column 1 is LightGray and row 1 column 3 is White.
                if (e.Column == 1) {
                    if (e.Row % 2 == 0) {
                        e.Graphics.FillRectangle(Brushes.LightGray, bounds);
                    } else {
                        e.Graphics.FillRectangle(Brushes.Gainsboro, bounds);
                    }

                } else {
                    if (e.Row % 2 == 0) {
                        e.Graphics.FillRectangle(Brushes.Gainsboro, bounds);
                    } else {
                        e.Graphics.FillRectangle(Brushes.White, bounds);
                    }
                }
            }

        }

    }
}
