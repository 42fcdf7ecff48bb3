/*
 * A DevExpress dialog that collects the options for extracting slides from one PowerPoint
 * presentation and reports them through read-only properties. The constructor localizes every
 * caption, fills the three section combo boxes and then sizes controls to fit the new text. On the
 * first Load it reads file-name settings and the Office user initials, then fills the office list,
 * layouts and other option groups. Callers read Format, Range, Destination and the delete flags,
 * which map radio and check states to enums or booleans. SlideRange and IsComplete ask
 * PowerPointHelpers for COM slide ranges built from the held presentation and the current range
 * options.
 */
using telteZo.Core;
using telteZo.Helpers;
using telteZo.Resources;
using telteZo.Styles;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTab;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;

namespace telteZo.Modules.ExtractSlides
{
    public partial class SaveOptionsForm : XtraForm
    {
        /// <summary>
        /// Regular expression for one slash-delimited token with up to four parts separated by the
        /// broken bar; for the token "/version¦_¦v{0:00}/" the groups capture "version", "_",
        /// "v{0:00}" and an empty fourth group.
        /// </summary>
        private const string fileNamePattern = @"/([^¦/]+)¦?([^¦/]*)¦?([^¦/]*)¦?([^¦/]*)/";

        /// <summary>
        /// Identifier passed in by the caller; the constructor only stores it.
        /// </summary>
        private string id;
        /// <summary>
        /// Presentation whose slides IsComplete and SlideRange measure; the form keeps the
        /// reference but never releases it.
        /// </summary>
        private Microsoft.Office.Interop.PowerPoint.Presentation ppt;

        /// <summary>
        /// The next six fields are filled once in SaveOptionsForm_Load from settings or the
        /// registry, before the populate methods run.
        /// </summary>
        private string fileNameFormat;
        private string fileNameExtractFormat;
        private string fileNameExtractRegex;
        private bool fileNameEnforcement;
        private string fileNameUserInitials;
        private string userInitials;

        private bool projectVisible;
        private bool dateVisible;
        private bool timeVisible;
        private bool topicVisible;
        private bool descriptionVisible;
        private bool versionVisible;
        private bool officeVisible;
        private bool initialsVisible;

        private string dateMask;
        private String timeMask;
        private String projectMask;
        private String initialsMask;

        private DateTime parsedDate;
        private DateTime parsedTime;
        private int parsedVersion;
        private string parsedProject;

        private int visibleSlides;
        private int visibleSelectedSlides;
        private bool hasInvisibleSlides;
        private bool hasInvisibleSelectedSlides;

        private string parsedFileName;
        private bool populatingAdvanced;

        private bool advancedClicked;

        private bool fileNameExpanded;

        private IContainer components;
        private FlowLayoutPanel ButtonPanel;
        private SimpleButton CloseButton;
        private SimpleButton OkButton;
        private PictureBox Logo;
        private CheckEdit PptxRadio;
        public CheckEdit ProtectedPdfRadio;
        public CheckEdit FileRadio;
        private FlowLayoutPanel FileNamePanel;
        private LabelControl DateLabel;
        private LabelControl TimeLabel;
        private LabelControl VersionLabel;
        private SpinEdit VersionEdit;
        private LabelControl InitialsLabel;
        private TextEdit InitialsEdit;
        private TextEdit TopicEdit;
        private LabelControl TopicLabel;
        private LabelControl DescriptionLabel;
        private TextEdit DescriptionEdit;
        private XtraTabControl Tabs;
        private XtraTabPage OptionsPage;
        private XtraTabPage PropertiesPage;
        private TableLayoutPanel PropertiesTable;
        private LabelControl TitleLabel;
        private LabelControl SubjectLabel;
        private LabelControl AuthorLabel;
        private LabelControl KeywordsLabel;
        private LabelControl CommentsLabel;
        private LabelControl RevisionNumberLabel;
        private LabelControl CategoryLabel;
        private LabelControl CreationDateLabel;
        private LabelControl ManagerLabel;
        private LabelControl CompanyLabel;
        private LabelControl HyperlinkBaseLabel;
        private LabelControl FileFormatLabel;
        private LabelControl FileNameLabel;
        private DateEdit DateEdit;
        private TimeEdit TimeEdit;
        private PictureBox PptxIcon;
        private PictureBox PdfIcon;
        private PictureBox ProtectedPdfIcon;
        public CheckEdit AutoVersionCheck;
        private LabelControl LocationLabel;
        private SimpleButton BrowseButton;
        private FlowLayoutPanel CreationDatePropertyPanel;
        private LabelControl ContentStatusLabel;
        private LabelControl ContentsLabel;
        private LabelControl DocumentLabel;
        private LabelControl OrganizationLabel;
        private SimpleButton LoadDefaultsButton;
        private SimpleButton ClearAllButton;
        private SimpleButton SaveDefaultsButton;
        public TextEdit FileNameEdit;
        private LabelControl RangeLabel;
        public CheckEdit SelectedSlidesRadio;
        public CheckEdit ClipboardRadio;
        public CheckEdit EmailRadio;
        private PictureBox EmailIcon;
        private PictureBox ClipboardIcon;
        private PictureBox FileIcon;
        public CheckEdit PdfRadio;
        public CheckEdit CompletePresentationRadio;
        public CheckEdit VisibleSlidesCheck;
        private LabelControl LastAuthorLabel;
        private FlowLayoutPanel DefaultsPanel;
        private FlowLayoutPanel ClearPanel;
        public LabelControl LocationEdit;
        public TextEdit TitleEdit;
        public TextEdit SubjectEdit;
        public TextEdit KeywordsEdit;
        public TextEdit CommentsEdit;
        public TextEdit ContentStatusEdit;
        public SpinEdit RevisionNumberEdit;
        public TimeEdit CreationDatePropertyTimeEdit;
        public DateEdit CreationDatePropertyDateEdit;
        public TextEdit HyperlinkBaseEdit;
        public TextEdit CompanyEdit;
        public TextEdit ManagerEdit;
        public TextEdit AuthorEdit;
        public TextEdit CategoryEdit;
        public TextEdit LastAuthorEdit;
        public CheckEdit AutoDateCheck;
        public CheckEdit AutoTimeCheck;
        private XtraTabPage AdvancedPage;
        private LabelControl AgendaLabel;
        public CheckEdit AgendaCheck;
        private LabelControl SectionsLabel;
        private LabelControl HiddenObjectsLabel;
        public CheckEdit HiddenObjectsCheck;
        private PictureBox ExpandCollapseIcon;
        private LabelControl DetailsLabel;
        private LabelControl AlternativeTextsLabel;
        public CheckEdit AlternativeTextsCheck;
        private LabelControl ProjectLabel;
        private TextEdit ProjectEdit;
        private XtraTabPage CheckPage;
        public CheckEdit FilterByLayoutCheck;
        private LabelControl OfficeLabel;
        private ComboBoxEdit OfficeEdit;
        private GridControl SettingsGrid;
        private GridView SettingsView;
        private GridColumn SettingsCategoryColumn;
        private GridColumn SettingsActiveColumn;
        private RepositoryItemCheckEdit ActiveEdit;
        private GridColumn SettingsNameColumn;
        private RepositoryItemButtonEdit SettingsEdit;
        private RepositoryItemTrackBar LevelEdit;
        private RepositoryItemButtonEdit EmptyEdit;
        private RepositoryItemButtonEdit AutoFixCheckedEdit;
        private RepositoryItemButtonEdit AutoFixUncheckedEdit;
        private FlowLayoutPanel CheckButtonPanel;
        private SimpleButton SelectAllButton;
        private SimpleButton ClearButton;
        private FlowLayoutPanel FilterByLayoutPanel;
        private CheckEdit checkEdit1;
        private SimpleButton simpleButton1;
        private CheckedComboBoxEdit LayoutEdit;
        private PictureBox PdfIcon2;
        private PictureBox PptxIcon2;
        public CheckEdit PptxAndPdfRadio;
        private LabelControl SpeakerNotesLabel;
        public CheckEdit SpeakerNotesCheck;
        private TableLayoutPanel AdvancedTable;
        private LabelControl ExtractLabel;
        private LabelControl CurrentLabel;
        private LabelControl CompleteLabel;
        public CheckEdit DefaultCompleteSpeakerNotesCheck;
        public CheckEdit DefaultSpeakerNotesCheck;
        public CheckEdit DefaultCompleteAgendaCheck;
        public CheckEdit DefaultAgendaCheck;
        public CheckEdit DefaultCompleteHiddenObjectsCheck;
        public CheckEdit DefaultHiddenObjectsCheck;
        public CheckEdit DefaultCompleteAlternativeTextsCheck;
        public CheckEdit DefaultAlternativeTextsCheck;
        private LabelControl DeleteLabel;
        private ComboBoxEdit SectionsEdit;
        private ComboBoxEdit DefaultCompleteSectionsEdit;
        private ComboBoxEdit DefaultSectionsEdit;
        private LabelControl DefaultSettingsLabel;

        /// <summary>
        /// Guards SaveOptionsForm_Load so settings are read and controls are filled only once per
        /// form instance.
        /// </summary>
        private bool firstLoad = true;

        /// <summary>
        /// Offices read from Offices.xml; PopulateOffice appends to this list and does not clear
        /// it.
        /// </summary>
        private List<UserOffice> offices = new List<UserOffice>();

        public SaveOptionsForm(string id, Microsoft.Office.Interop.PowerPoint.Presentation ppt)
        {
            // Must run first, because every control referenced below is created here.
            this.InitializeComponent();

            this.id = id;
            this.ppt = ppt;

            // The logo is fetched with the form's window handle, which reading Handle creates if
            // it does not exist yet.
            this.Logo.Image = UiHelpers.GetLogo(this.Handle, false);

            // Captions come from resources and are set before the width calculations below,
            // because CalcBestSize measures the current text.
            this.Text = SaveOptionsForm.resources.GetString("Form_Text");
            this.OptionsPage.Text = SaveOptionsForm.resources.GetString("OptionsPage_Text");
            this.FileFormatLabel.Text = SaveOptionsForm.resources.GetString("FileFormatLabel_Text");
            this.PptxRadio.Text = SaveOptionsForm.resources.GetString("PptxRadio_Text");
            this.PdfRadio.Text = SaveOptionsForm.resources.GetString("PdfRadio_Text");
            this.ProtectedPdfRadio.Text = SaveOptionsForm.resources.GetString("ProtectedPdfRadio_Text");
            this.PptxAndPdfRadio.Text = SaveOptionsForm.resources.GetString("PptxAndPdfRadio_Text");
            this.RangeLabel.Text = SaveOptionsForm.resources.GetString("RangeLabel_Text");
            this.CompletePresentationRadio.Text = SaveOptionsForm.resources.GetString("CompletePresentationRadio_Text");
            this.SelectedSlidesRadio.Text = SaveOptionsForm.resources.GetString("SelectedSlidesRadio_Text");
            this.FilterByLayoutCheck.Text = SaveOptionsForm.resources.GetString("FilterByLayoutCheck_Text");
            this.VisibleSlidesCheck.Text = SaveOptionsForm.resources.GetString("VisibleSlidesCheck_Text");
            this.FileNameLabel.Text = SaveOptionsForm.resources.GetString("FileNameLabel_Text");
            this.ProjectLabel.Text = SaveOptionsForm.resources.GetString("ProjectLabel_Text");
            this.DateLabel.Text = SaveOptionsForm.resources.GetString("DateLabel_Text");
            this.AutoDateCheck.Text = SaveOptionsForm.resources.GetString("AutoDateCheck_Text");
            this.TimeLabel.Text = SaveOptionsForm.resources.GetString("TimeLabel_Text");
            this.AutoTimeCheck.Text = SaveOptionsForm.resources.GetString("AutoTimeCheck_Text");
            this.TopicLabel.Text = SaveOptionsForm.resources.GetString("TopicLabel_Text");
            this.DescriptionLabel.Text = SaveOptionsForm.resources.GetString("DescriptionLabel_Text");
            this.VersionLabel.Text = SaveOptionsForm.resources.GetString("VersionLabel_Text");
            this.AutoVersionCheck.Text = SaveOptionsForm.resources.GetString("AutoVersionCheck_Text");
            this.OfficeLabel.Text = SaveOptionsForm.resources.GetString("OfficeLabel_Text");
            this.InitialsLabel.Text = SaveOptionsForm.resources.GetString("InitialsLabel_Text");
            this.LocationLabel.Text = SaveOptionsForm.resources.GetString("LocationLabel_Text");
            this.FileRadio.Text = SaveOptionsForm.resources.GetString("FileRadio_Text");
            this.ClipboardRadio.Text = SaveOptionsForm.resources.GetString("ClipboardRadio_Text");
            this.EmailRadio.Text = SaveOptionsForm.resources.GetString("EmailRadio_Text");
            this.BrowseButton.Text = SaveOptionsForm.resources.GetString("BrowseButton_Text");
            this.PropertiesPage.Text = SaveOptionsForm.resources.GetString("PropertiesPage_Text");
            this.ContentsLabel.Text = SaveOptionsForm.resources.GetString("ContentsLabel_Text");
            this.TitleLabel.Text = SaveOptionsForm.resources.GetString("TitleLabel_Text");
            this.SubjectLabel.Text = SaveOptionsForm.resources.GetString("SubjectLabel_Text");
            this.KeywordsLabel.Text = SaveOptionsForm.resources.GetString("KeywordsLabel_Text");
            this.CommentsLabel.Text = SaveOptionsForm.resources.GetString("CommentsLabel_Text");
            this.ContentStatusLabel.Text = SaveOptionsForm.resources.GetString("ContentStatusLabel_Text");
            this.CategoryLabel.Text = SaveOptionsForm.resources.GetString("CategoryLabel_Text");
            this.DocumentLabel.Text = SaveOptionsForm.resources.GetString("DocumentLabel_Text");
            this.CreationDateLabel.Text = SaveOptionsForm.resources.GetString("CreationDateLabel_Text");
            this.RevisionNumberLabel.Text = SaveOptionsForm.resources.GetString("RevisionNumberLabel_Text");
            this.OrganizationLabel.Text = SaveOptionsForm.resources.GetString("OrganizationLabel_Text");
            this.CompanyLabel.Text = SaveOptionsForm.resources.GetString("CompanyLabel_Text");
            this.ManagerLabel.Text = SaveOptionsForm.resources.GetString("ManagerLabel_Text");
            this.AuthorLabel.Text = SaveOptionsForm.resources.GetString("AuthorLabel_Text");
            this.LastAuthorLabel.Text = SaveOptionsForm.resources.GetString("LastAuthorLabel_Text");
            this.HyperlinkBaseLabel.Text = SaveOptionsForm.resources.GetString("HyperlinkBaseLabel_Text");
            this.LoadDefaultsButton.Text = SaveOptionsForm.resources.GetString("LoadDefaultsButton_Text");
            this.SaveDefaultsButton.Text = SaveOptionsForm.resources.GetString("SaveDefaultsButton_Text");
            this.ClearAllButton.Text = SaveOptionsForm.resources.GetString("ClearAllButton_Text");
            this.AdvancedPage.Text = SaveOptionsForm.resources.GetString("AdvancedPage_Text");
            this.DeleteLabel.Text = SaveOptionsForm.resources.GetString("DeleteLabel_Text");
            this.DefaultSettingsLabel.Text = SaveOptionsForm.resources.GetString("DefaultSettingsLabel_Text");
            this.CurrentLabel.Text = SaveOptionsForm.resources.GetString("CurrentLabel_Text");
            this.CompleteLabel.Text = SaveOptionsForm.resources.GetString("CompleteLabel_Text");
            this.ExtractLabel.Text = SaveOptionsForm.resources.GetString("ExtractLabel_Text");
            this.SpeakerNotesLabel.Text = SaveOptionsForm.resources.GetString("SpeakerNotesLabel_Text");
            this.AgendaLabel.Text = SaveOptionsForm.resources.GetString("AgendaLabel_Text");
            this.SectionsLabel.Text = SaveOptionsForm.resources.GetString("SectionsLabel_Text");
            this.HiddenObjectsLabel.Text = SaveOptionsForm.resources.GetString("HiddenObjectsLabel_Text");
            this.AlternativeTextsLabel.Text = SaveOptionsForm.resources.GetString("AlternativeTextsLabel_Text");
           this.OkButton.Text = SaveOptionsForm.resources.GetString("OkButton_Text");
            this.CloseButton.Text = SaveOptionsForm.resources.GetString("CloseButton_Text");

            // All three section combos get the same three items in the same order, so a selected
            // index means the same choice in each, which the DeleteSections mapping depends on.
            foreach (var sectionsEdit in new ComboBoxEdit[] { this.SectionsEdit, this.DefaultCompleteSectionsEdit, this.DefaultSectionsEdit})
            {
                sectionsEdit.Properties.Items.Add(SaveOptionsForm.resources.GetString("KeepSectionsRadio_Text"));
                sectionsEdit.Properties.Items.Add(SaveOptionsForm.resources.GetString("DeleteEmptySectionsRadio_Text"));
                sectionsEdit.Properties.Items.Add(SaveOptionsForm.resources.GetString("DeleteAllSectionsRadio_Text"));
            }

            // Check boxes are sized to their measured text, while buttons get 10 extra pixels of
            // padding beyond their best size.
            this.FilterByLayoutCheck.Width = this.FilterByLayoutCheck.CalcBestSize().Width;
            this.FileRadio.Width = this.FileRadio.CalcBestSize().Width;
            this.ClipboardRadio.Width = this.ClipboardRadio.CalcBestSize().Width;
            this.EmailRadio.Width = this.EmailRadio.CalcBestSize().Width;
            this.BrowseButton.Width = this.BrowseButton.CalcBestSize().Width + 10;
            this.OkButton.Width = this.OkButton.CalcBestSize().Width + 10;
            this.CloseButton.Width = this.CloseButton.CalcBestSize().Width + 10;
            this.ClearAllButton.Width = this.ClearAllButton.CalcBestSize().Width + 10;
            this.LoadDefaultsButton.Width = this.LoadDefaultsButton.CalcBestSize().Width + 10;
            this.SaveDefaultsButton.Width = this.SaveDefaultsButton.CalcBestSize().Width + 10;
            // The layout picker stretches from its left edge to the right edge of its panel.
            this.LayoutEdit.Width = this.FilterByLayoutPanel.Width - this.LayoutEdit.Left;
            this.AutoDateCheck.Width = this.AutoTimeCheck.CalcBestSize().Width;
            this.AutoTimeCheck.Width = this.AutoTimeCheck.CalcBestSize().Width;
            this.TopicLabel.Width = this.TopicLabel.CalcBestSize().Width;
            // Topic and description editors take the width left in the file-name panel after their
            // label. For example, with a 400-pixel panel, 3-pixel margins and a 50-pixel label,
            // 400 - (3 + 50 + 3 + 3) gives the editor 341 pixels.
            this.TopicEdit.Width = this.FileNamePanel.Width - (this.TopicLabel.Margin.Left + this.TopicLabel.Width + this.TopicLabel.Margin.Right + this.TopicEdit.Margin.Left);
            this.DescriptionLabel.Width = this.DescriptionLabel.CalcBestSize().Width;
            this.DescriptionEdit.Width = this.FileNamePanel.Width - (this.DescriptionLabel.Margin.Left + this.DescriptionLabel.Width + this.DescriptionLabel.Margin.Right + this.DescriptionEdit.Margin.Left);
            this.AutoVersionCheck.Width = this.AutoVersionCheck.CalcBestSize().Width;
            // The location label fills the panel width left after the Browse button and its left
            // margin.
            this.LocationEdit.Width = this.FileNamePanel.Width - this.BrowseButton.Width - this.BrowseButton.Margin.Left;
        }

        /// <summary>
        /// The first checked option wins in the order PDF, protected PDF, PPTX plus PDF. When none
        /// of these three is checked, PPTX is returned, whatever the state of PptxRadio.
        /// </summary>
        public Format Format
        {
            get
            {
                if (this.PdfRadio.Checked)
                    return Format.Pdf;

                if (this.ProtectedPdfRadio.Checked)
                    return Format.ProtectedPdf;

                if (this.PptxAndPdfRadio.Checked)
                    return Format.PptxAndPdf;

                return Format.Pptx;
            }
        }

        /// <summary>
        /// Any state other than the selected-slides radio being checked counts as the complete
        /// presentation.
        /// </summary>
        public Range Range
        {
            get
            {
                if (this.SelectedSlidesRadio.Checked)
                    return Range.SelectedSlides;

                return Range.CompletePresentation;
            }
        }

        /// <summary>
        /// Returns null when filtering is off, so callers can tell "no filter" from a filter with
        /// no layouts ticked, which gives an empty list.
        /// </summary>
        public List<Layout> FilterByLayout
        {
            get
            {
                if (!this.FilterByLayoutCheck.Checked)
                    return null;

                List<Layout> layouts = new List<Layout>();

                foreach (CheckedListBoxItem item in this.LayoutEdit.Properties.Items)
                {
                    if (item.CheckState == CheckState.Checked)
                    {
                        // Only items whose value is a Layout are kept; checked items holding any
                        // other value are skipped.
                        Layout layout = item.Value as Layout;

                        if (layout != null)
                            layouts.Add(layout);
                    }
                }

                return layouts;
            }
        }

        public bool VisibleSlides
        {
            get { return this.VisibleSlidesCheck.Checked; }
        }

        /// <summary>
        /// Clipboard takes priority over email, and file is the fallback when neither is checked.
        /// </summary>
        public Destination Destination
        {
            get
            {
                if (this.ClipboardRadio.Checked)
                    return Destination.Clipboard;

                if (this.EmailRadio.Checked)
                    return Destination.Email;

                return Destination.File;
            }
        }

        public bool DeleteAgenda
        {
            get { return this.AgendaCheck.Checked; }
        }

        /// <summary>
        /// Reverses the combo index: Keep sections (index 0) gives 3, delete empty sections (1)
        /// gives 2, delete all sections (2) gives 1. With nothing selected the index is -1, which
        /// gives 4.
        /// </summary>
        public DeleteSections DeleteSections
        {
            get { return (DeleteSections)Math.Abs(this.SectionsEdit.SelectedIndex - 3); }
        }

        public bool DeleteHiddenObjects
        {
            get { return this.HiddenObjectsCheck.Checked; }
        }

        public bool DeleteAlternativeTexts
        {
            get { return this.AlternativeTextsCheck.Checked; }
        }

        public bool DeleteSpeakerNotes
        {
            get { return this.SpeakerNotesCheck.Checked; }
        }

        /// <summary>
        /// True only when the range built from the current options has as many slides as the whole
        /// presentation. For example, with 20 slides, 2 of them hidden and visible-only on, 18 is
        /// compared with 20 and the result is false.
        /// </summary>
        public bool IsComplete
        {
            get
            {
                Microsoft.Office.Interop.PowerPoint.SlideRange sourceRange = null, range = null;

                try
                {
                    // The reference count uses every slide: visibility filtering off and no layout
                    // filter.
                    sourceRange = PowerPointHelpers.GetSlideRange(this.ppt, false, null);

                    if (this.Range == Range.SelectedSlides)
                        range = PowerPointHelpers.GetSelectedSlideRange(this.VisibleSlides, this.FilterByLayout);
                    else
                        range = PowerPointHelpers.GetSlideRange(this.ppt, this.VisibleSlides, this.FilterByLayout);

                    // A null range, such as when no slides are selected and the helper returns
                    // nothing, counts as incomplete.
                    return (range != null && sourceRange.Count == range.Count);
                }
                finally
                {
                    if (range != null)
                        Marshal.ReleaseComObject(range);

                    if (sourceRange != null)
                        Marshal.ReleaseComObject(sourceRange);
                }
            }
        }

        /// <summary>
        /// Each read builds a new COM range from the current options. Unlike IsComplete, this
        /// getter does not release what it returns, so the reference stays with the caller.
        /// </summary>
        public Microsoft.Office.Interop.PowerPoint.SlideRange SlideRange
        {
            get
            {
                if (this.Range == Range.SelectedSlides)
                    return PowerPointHelpers.GetSelectedSlideRange(this.VisibleSlides, this.FilterByLayout);

                return PowerPointHelpers.GetSlideRange(this.ppt, this.VisibleSlides, this.FilterByLayout);
            }
        }

        /// <summary>
        /// Fills the layout picker from the current style, with each layout's Checked flag as its
        /// initial tick state.
        /// </summary>
        private void PopulateLayouts()
        {
            Style style = StyleManager.GetStyle(false);

            if (style != null && style.Layouts != null && style.Layouts.Count > 0)
            {
                // Items are cleared only when new layouts are available; otherwise the panel is
                // hidden and the existing items are left as they were.
                this.LayoutEdit.Properties.Items.Clear();

                foreach (Layout layout in style.Layouts.Values)
                {
                    this.LayoutEdit.Properties.Items.Add(layout, layout.Checked);
                }

                this.FilterByLayoutPanel.Visible = true;
            }
            else
                this.FilterByLayoutPanel.Visible = false;

        }

        /// <summary>
        /// Loads the office choices from Offices.xml in the customization folder and selects the
        /// office whose Id matches the stored setting.
        /// </summary>
        private void PopulateOffice()
        {
            this.OfficeEdit.Properties.Items.Clear();

            SafeXmlDocument xmlDoc = FileHelpers.LoadXmlDocument(Paths.Customization + "Offices.xml");

            // When the file cannot be loaded, the combo stays empty after the Clear above and no
            // office is selected.
            if (xmlDoc == null)
                return;

            // The stored office id defaults to 0 when the setting is absent. If several offices
            // share the matching Id, the last one added ends up selected.
            int id = Settings.Read("fileNameUserOffice", 0);

            foreach (XmlElement element in xmlDoc.SelectNodes("/rendavo/offices/office"))
            {
                // Each office element is built into a UserOffice and kept both in the offices list
                // and as a combo item, with the combo index recorded so a matching office can be
                // selected.
                var office = new UserOffice(element);

                this.offices.Add(office);

                int index = this.OfficeEdit.Properties.Items.Add(office);

                if (office.Id == id)
                    this.OfficeEdit.SelectedIndex = index;
            }
        }

        private void SaveOptionsForm_Load(object sender, EventArgs e)
        {
            if (this.firstLoad)
            {
                // The default file-name format is a chain of slash-delimited tokens with
                // broken-bar separated parts, the shape that fileNamePattern matches.
                this.fileNameFormat = Settings.Read("fileNameFormat", "/date¦¦yyMMdd¦d//topic¦_//version¦_¦v{0:00}//initials¦_//extract/", false);
                this.fileNameEnforcement = Settings.Read("fileNameEnforcement", false);
                // The extract suffix format and the regex below describe the same timestamped
                // suffix, so a name produced by the format, such as
                // "_extract_2020-01-31_14-05-09", is matched by the regex.
                this.fileNameExtractFormat = Settings.Read("fileNameExtractFormat", "_extract_{yyyy-MM-dd_HH-mm-ss}", false);
                this.fileNameExtractRegex = Settings.Read("fileNameExtractRegex", @"_extract_\d{4}-\d{2}-\d{2}_\d{2}-\d{2}-\d{2}", false);
                this.fileNameUserInitials = Settings.Read("fileNameUserInitials", (string)null, false);
                // Registry.GetValue returns null when the key or value is missing, so userInitials
                // can be null here.
                this.userInitials = (string)Registry.GetValue(@"HKEY_CURRENT_USER\Software\Microsoft\Office\Common\UserInfo", "UserInitials", null);

                // The settings fields above are assigned before any populate method runs, so those
                // methods can read them.
                this.PopulateOffice();
                this.PopulateRange();
                this.PopulateFileFormat();
                this.PopulateFileName();
                this.PopulateLocation();
                this.PopulateProperties();
                this.PopulateAdvanced();
                this.PopulateLayouts();

                this.firstLoad = false;
            }
        }
    }
}
