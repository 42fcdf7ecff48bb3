/*
 * Opens the agenda wizard dialog for the active PowerPoint presentation. The constructor sets
 * localized text from the shared resource manager, builds the Actions drop-down menu and the
 * grid's context-menu items, and lines up the controls in a left label column and a right content
 * column. It then calls Initialize, which loads layout definitions from the current style's
 * AgendaWizard.xml into layouts and keeps that document in xXml. Initialize also reads the agenda
 * XML stored in the presentation's tags into xPpt, migrating the older tag format when present,
 * and adds one tab per agenda. The context-menu handlers only forward to AddItem, DeleteItems and
 * ChangeLevel, which work on that shared state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using DevExpress.Utils.Menu;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraTab;
using telteZo.Controls;
using telteZo.Core;
using telteZo.Helpers;
using telteZo.Modules.AgendaWizard.Controls;
using telteZo.Resources.Modules.AgendaWizard;
using Microsoft.Office.Interop.PowerPoint;

namespace telteZo.Modules.AgendaWizard {
	using Presentation = Microsoft.Office.Interop.PowerPoint.Presentation;
	public partial class AgendaWizardForm : XtraForm {
		#region Private members

		/// <summary>
		/// Filled in Initialize: built from the /rendavo/layouts element of the style XML, then
		/// each child layout element is added to it.
		/// </summary>
		private Layouts layouts;
		/// <summary>
		/// xXml is the style's AgendaWizard.xml with layouts and blank-agenda data; xPpt holds the
		/// agendas read from, or later written to, the presentation tags.
		/// </summary>
		private SafeXmlDocument xXml, xPpt;
		/// <summary>
		/// Starts as an empty list, so code that adds to or reads it never needs a null check.
		/// </summary>
		private List<string> deletedSlides = new List<string>();
		/// <summary>
		/// False for presentations whose name ends in ".ppt" or ".pot"; set once in Initialize.
		/// </summary>
		private bool sectionsAvailable;
		private bool populatingHeadings;
		private DXMenuItem IncreaseLevelMenuItem;
		private DXMenuItem DecreaseLevelMenuItem;
		private DXMenuItem InsertBeforeMenuItem;
		private DXMenuItem InsertAfterMenuItem;
		private DXMenuItem InsertChildMenuItem;
		private DXMenuItem DeleteMenuItem;
		private DXEditMenuItem StartItemNoMenuItem;
		private Dictionary<string, List<int>> attachedSlides;
		private int firstAgendaSlideIndex;
		private Presentation ppt;
		private XtraTabPage page;
		/// <summary>
		/// Starts at Point.Empty, (0,0), until something assigns it.
		/// </summary>
		private System.Drawing.Point p = System.Drawing.Point.Empty;
		/// <summary>
		/// Static, so one resource manager serves every instance; all captions, tooltips and error
		/// texts below are looked up through it.
		/// </summary>
		private static telteZo.Resources.CustomizableResourceManager resources = new telteZo.Resources.CustomizableResourceManager(typeof(telteZo.Resources.Modules.AgendaWizard.AgendaWizardForm));

		private IContainer components;
		private FlowLayoutPanel ButtonPanel;
		private SimpleButton CloseButton;
		private SimpleButton OkButton;
		private LabelControl CreateLabel;
		private XtraTabPage TabAdd;
		private LabelControl NameLabel;
		private LabelControl SubtitleLabel;
		private PictureBox Logo;
		private TextEdit Subtitle;
		private LabelControl TitleLabel;
		private TextEdit NameText;
		private MemoEdit Title;
		private DropDownButton ActionsButton;
		private XtraTabControl Tabs;
		private LabelControl ContentsLabel;
		private LabelControl OptionsLabel;
		private LabelControl LayoutLabel;
		private RepositoryItemCheckEdit checkEdit;
		private RepositoryItemSpinEdit spinEdit;
		private AgendaWizardGridView ContentsView;
		private GridColumn topic;
		private GridColumn itemNo;
		private GridColumn duration;
		private GridColumn timeSlot;
		private GridColumn isBreak;
		private GridColumn generateAgendaSlide;
		private GridColumn showAgendaItem;
		private AgendaWizardGridControl Contents;
		private GridColumn responsible;
		private SimpleButton AddItemButton;
		private FlowLayoutPanel SlidesPanel;
		private CheckEdit CreateSingleAgendaSlide;
		private CheckEdit CreateSeparatingSlides;
		private CheckEdit CreateBackupSlide;
		private FlowLayoutPanel OptionsPanel;
		private LabelControl StartTimeLabel;
		private TimeEdit StartTime;
		private LabelControl EndTimeLabel;
		private TextEdit EndTime;
		private LabelControl TimeFormatLabel;
		private telteZo.Controls.ComboBoxAutoWidth TimeFormatEdit;
		private LabelControl StartItemNoLabel;
		private SpinEdit StartItemNo;
		private LabelControl ColumnsLabel;
		private FlowLayoutPanel ColumnsPanel;
		private CheckEdit ShowResponsible;
		private CheckEdit ShowTimeSlot;
		private CheckEdit ShowPageNumber;
		private CheckEdit ShowFreeColumn;
		private TextEdit FreeColumnName;
		private GridColumn freeColumn;
		private RepositoryItemMemoEdit memoEdit;
		private RepositoryItemAgendaWizardMemoEdit agendaWizardMemoEdit;
		private FlowLayoutPanel LayoutPanel;
		private telteZo.Controls.ComboBoxAutoWidth LayoutEdit;
		private LabelControl SizingModeLabel;
		private telteZo.Controls.ComboBoxAutoWidth SizingModeEdit;
		private LabelControl FontSizeLabel;
		private ComboBoxEdit FontSize;
		private BarManager ActionsManager;
		private BarDockControl barDockControlTop;
		private BarDockControl barDockControlBottom;
		private BarDockControl barDockControlLeft;
		private BarDockControl barDockControlRight;
		private PopupMenu ActionsMenu;
		private BarButtonItem barButtonItem1;
		private CheckEdit CreateSections;
		private telteZo.Controls.LinkLabel CustomizationHintLabel;
		private PictureBox CustomizationHintImage;
		private SimpleButton IncreaseLevelButton;
		private SimpleButton DecreaseLevelButton;
		private SimpleButton DeleteItemButton;
		private BarManager ContextManager;
		private BarDockControl barDockControl1;
		private BarDockControl barDockControl2;
		private BarDockControl barDockControl3;
		private BarDockControl barDockControl4;
		private RepositoryItemSpinEdit StartItemNoSpinEdit;
		private LabelControl HeadingsLabel;
		private telteZo.Controls.ComboBoxAutoWidth HeadingsEdit;
		private FlowLayoutPanel CreatePanel;
		private CheckEdit CreateIndicators;
		private LabelControl SlidesLabel;
		private LabelControl HideSeparatingSlidesLeftBracket;
		private CheckEdit HideSeparatingSlides;
		private LabelControl HideSeparatingSlidesRightBracket;

		#endregion

		#region Constructor

		public AgendaWizardForm() {
			// Must run first, because every control and the bar managers used below are created
			// here.
			this.InitializeComponent();

			this.Logo.Image = UiHelpers.GetLogo(this.Handle, false);

			// A missing setting reads as false, so customization hints stay hidden unless the user
			// turned them on.
			var showHints = telteZo.Core.Settings.Read("showCustomizationHints", false);
			this.CustomizationHintImage.Visible = showHints;
			this.CustomizationHintLabel.Visible = showHints;
			// The resource text is a format pattern whose {0} placeholder receives the help
			// address.
			this.CustomizationHintLabel.Text = string.Format(resources.GetString("CustomizationHintLabel_Text"), "https://www.help.example/powerpoint/customization");
			this.NameLabel.Text = resources.GetString("NameLabel_Text");
			this.ActionsButton.Text = resources.GetString("ActionsButton_Text");
			this.TitleLabel.Text = resources.GetString("TitleLabel_Text");
			this.SubtitleLabel.Text = resources.GetString("SubtitleLabel_Text");
			this.LayoutLabel.Text = resources.GetString("LayoutLabel_Text");
			this.SizingModeLabel.Text = resources.GetString("SizingModeLabel_Text");
			this.FontSizeLabel.Text = resources.GetString("FontSizeLabel_Text");
			this.HeadingsLabel.Text = resources.GetString("HeadingsLabel_Text");
			this.ColumnsLabel.Text = resources.GetString("ColumnsLabel_Text");
			this.ShowResponsible.Text = resources.GetString("ResponsibleCheck_Text");
			this.ShowTimeSlot.Text = resources.GetString("TimeSlotCheck_Text");
			this.ShowPageNumber.Text = resources.GetString("PageNumberCheck_Text");
			this.ShowFreeColumn.Text = resources.GetString("FreeColumnCheck_Text");
			this.OptionsLabel.Text = resources.GetString("OptionsLabel_Text");
			this.TimeFormatLabel.Text = resources.GetString("TimeFormatLabel_Text");
			this.StartTimeLabel.Text = resources.GetString("StartTimeLabel_Text");
			this.EndTimeLabel.Text = resources.GetString("EndTimeLabel_Text");
			this.StartItemNoLabel.Text = resources.GetString("StartItemNoLabel_Text");
			this.AddItemButton.Text = resources.GetString("AddItemButton_Text");
			this.DeleteItemButton.Text = resources.GetString("DeleteItemButton_Text");
			this.DecreaseLevelButton.ToolTip = resources.GetString("DecreaseLevelButton_ToolTip");
			this.IncreaseLevelButton.ToolTip = resources.GetString("IncreaseLevelButton_ToolTip");
			this.ContentsLabel.Text = resources.GetString("ContentsLabel_Text");
			this.duration.Caption = resources.GetString("Duration_Caption");
			this.generateAgendaSlide.ToolTip = resources.GetString("GenerateAgendaSlide_ToolTip");
			this.showAgendaItem.ToolTip = resources.GetString("ShowAgendaItem_ToolTip");
			this.isBreak.ToolTip = resources.GetString("IsBreak_ToolTip");
			this.SlidesLabel.Text = resources.GetString("SlidesLabel_Text");
			this.CreateSingleAgendaSlide.Text = resources.GetString("CreateSingleAgendaSlide_Text");
			this.CreateSeparatingSlides.Text = resources.GetString("CreateSeparatingSlides_Text");
			this.HideSeparatingSlides.Text = resources.GetString("HideSeparatingSlides_Text");
			this.CreateBackupSlide.Text = resources.GetString("CreateBackupSlide_Text");
			this.CreateLabel.Text = resources.GetString("CreateLabel_Text");
			this.CreateSections.Text = resources.GetString("CreateSections_Text");
			this.CreateIndicators.Text = resources.GetString("CreateIndicators_Text");
			this.CloseButton.Text = resources.GetString("CloseButton_Text");
			this.OkButton.Text = resources.GetString("OkButton_Text");

			// Create main menu
			this.ActionsManager.ForceInitialize();
			BarButtonItem deleteAgendaItem = new BarButtonItem();
			deleteAgendaItem.Caption = resources.GetString("DeleteAgenda_Caption");
			deleteAgendaItem.Glyph = Resources.Modules.AgendaWizard.AgendaWizardForm.DeleteAgenda_Image;
			deleteAgendaItem.ItemClick += this.DeleteAgenda_ItemClick;
			this.ActionsMenu.AddItem(deleteAgendaItem);
			BarButtonItem importFromPptxItem = new BarButtonItem();
			importFromPptxItem.Caption = resources.GetString("ImportFromPptx_Caption");
			importFromPptxItem.Glyph = Resources.Modules.AgendaWizard.AgendaWizardForm.ImportFromPptx_Image;
			importFromPptxItem.ItemClick += this.ImportFromPptx_ItemClick;
			// BeginGroup draws a separator above the item. The menu therefore falls into three
			// groups: delete, the two imports, and the two exports.
			this.ActionsMenu.AddItem(importFromPptxItem).BeginGroup = true;
			BarButtonItem importFromXmlItem = new BarButtonItem();
			importFromXmlItem.Caption = resources.GetString("ImportFromXml_Caption");
			importFromXmlItem.Glyph = Resources.Modules.AgendaWizard.AgendaWizardForm.ImportFromXml_Image;
			importFromXmlItem.ItemClick += this.ImportFromXml_ItemClick;
			this.ActionsMenu.AddItem(importFromXmlItem);
			BarButtonItem exportToClipboardItem = new BarButtonItem();
			exportToClipboardItem.Caption = resources.GetString("ExportToClipboard_Caption");
			exportToClipboardItem.Glyph = Resources.Modules.AgendaWizard.AgendaWizardForm.ExportToClipboard_Image;
			exportToClipboardItem.ItemClick += this.ExportToClipboard_ItemClick;
			this.ActionsMenu.AddItem(exportToClipboardItem).BeginGroup = true;
			BarButtonItem exportToXmlItem = new BarButtonItem();
			exportToXmlItem.Caption = resources.GetString("ExportToXml_Caption");
			exportToXmlItem.Glyph = Resources.Modules.AgendaWizard.AgendaWizardForm.ExportToXml_Image;
			exportToXmlItem.ItemClick += this.ExportToXml_ItemClick;
			this.ActionsMenu.AddItem(exportToXmlItem);
			// Clicking the drop-down part of ActionsButton opens ActionsMenu.
			this.ActionsButton.DropDownControl = this.ActionsMenu;

			// Create context menu
			InsertBeforeMenuItem = new DXMenuItem(resources.GetString("InsertBeforeMenuItem_Caption"));
			InsertBeforeMenuItem.Click += new EventHandler(InsertBeforeMenuItem_Click);
			InsertAfterMenuItem = new DXMenuItem(resources.GetString("InsertAfterMenuItem_Caption"));
			InsertAfterMenuItem.Click += new EventHandler(InsertAfterMenuItem_Click);
			InsertChildMenuItem = new DXMenuItem(resources.GetString("InsertChildMenuItem_Caption"));
			InsertChildMenuItem.Click += new EventHandler(InsertChildMenuItem_Click);
			IncreaseLevelMenuItem = new DXMenuItem(resources.GetString("InreaseLevelMenuItem_Caption"));
			IncreaseLevelMenuItem.BeginGroup = true;
			IncreaseLevelMenuItem.Click += new EventHandler(IncreaseLevelMenuItem_Click);
			IncreaseLevelMenuItem.Image = Resources.Modules.AgendaWizard.AgendaWizardForm.IncreaseIndentButton;
			DecreaseLevelMenuItem = new DXMenuItem(resources.GetString("DereaseLevelMenuItem_Caption"));
			DecreaseLevelMenuItem.Click += new EventHandler(DecreaseLevelMenuItem_Click);
			DecreaseLevelMenuItem.Image = Resources.Modules.AgendaWizard.AgendaWizardForm.DecreaseIndentButton;
			DeleteMenuItem = new DXMenuItem(resources.GetString("DeleteMenuItem_Caption"));
			DeleteMenuItem.BeginGroup = true;
			DeleteMenuItem.Click += new EventHandler(DeleteMenuItem_Click);
			// The start number is edited inside the menu item itself, through the
			// StartItemNoSpinEdit repository editor.
			StartItemNoMenuItem = new DXEditMenuItem(resources.GetString("StartItemNoMenuItem_Caption"), (RepositoryItem)this.StartItemNoSpinEdit);
			StartItemNoMenuItem.BeginGroup = true;


			// Compute positions
			this.NameLabel.Width = this.NameLabel.CalcBestSize().Width;
			this.TitleLabel.Width = this.TitleLabel.CalcBestSize().Width;
			this.SubtitleLabel.Width = this.SubtitleLabel.CalcBestSize().Width;
			this.LayoutLabel.Width = this.LayoutLabel.CalcBestSize().Width;
			this.OptionsLabel.Width = this.OptionsLabel.CalcBestSize().Width;
			this.ContentsLabel.Width = ContentsLabel.CalcBestSize().Width;
			// Buttons get 10 extra pixels beyond their text so the caption does not touch the
			// border.
			this.AddItemButton.Width = this.AddItemButton.CalcBestSize().Width + 10;
			this.DeleteItemButton.Width = this.DeleteItemButton.CalcBestSize().Width + 10;
			this.SlidesLabel.Width = this.SlidesLabel.CalcBestSize().Width;
			this.CreateLabel.Width = this.CreateLabel.CalcBestSize().Width;
			// Max over all ten widths. For example, label widths of 60, 85 and 70 with a 95-wide
			// button give 95, and every entry below is set to 95.
			var leftLabelTextWidth = new int[] { this.NameLabel.Width, this.TitleLabel.Width, this.SubtitleLabel.Width, this.LayoutLabel.Width, this.OptionsLabel.Width, this.ContentsLabel.Width, this.AddItemButton.Width, this.DeleteItemButton.Width, this.SlidesLabel.Width, this.CreateLabel.Width }.Max();
			this.NameLabel.Width = leftLabelTextWidth;
			this.TitleLabel.Width = leftLabelTextWidth;
			this.SubtitleLabel.Width = leftLabelTextWidth;
			this.LayoutLabel.Width = leftLabelTextWidth;
			this.OptionsLabel.Width = leftLabelTextWidth;
			this.ContentsLabel.Width = leftLabelTextWidth;
			this.AddItemButton.Width = leftLabelTextWidth;
			this.DeleteItemButton.Width = leftLabelTextWidth;
			this.SlidesLabel.Width = leftLabelTextWidth;
			this.CreateLabel.Width = leftLabelTextWidth;
			// Centers the decrease/increase pair inside the left column under AddItemButton. For
			// example, with a column width of 100, buttons 24 wide and margins of 3:
			// (100-24-24-3-3)/2 = 23, so DecreaseLevelButton starts 23 px right of
			// AddItemButton.Left.
			this.DecreaseLevelButton.Left = this.AddItemButton.Left + (leftLabelTextWidth - this.IncreaseLevelButton.Width - this.DecreaseLevelButton.Width - this.DecreaseLevelButton.Margin.Right - this.IncreaseLevelButton.Margin.Left) / 2;
			// Places IncreaseLevelButton directly right of DecreaseLevelButton, separated by the
			// sum of the two facing margins.
			this.IncreaseLevelButton.Left = this.DecreaseLevelButton.Right + this.DecreaseLevelButton.Margin.Right + this.IncreaseLevelButton.Margin.Left;
			// midX is the shared left edge of the right column: label start plus column width plus
			// a 10 px gap, scaled by UiHelpers.Zoom for this window's handle.
			var midX = this.NameLabel.Left + leftLabelTextWidth + UiHelpers.Zoom(10, this.Handle);
			this.NameText.Left = midX;
			// ActionsButton sits right of NameText on the same row, so it depends on NameText
			// having been moved to midX first.
			this.ActionsButton.Left = this.NameText.Bounds.Right + UiHelpers.Zoom(10, this.Handle);
			this.Title.Left = midX;
			this.Subtitle.Left = midX;
			this.LayoutPanel.Left = midX;
			this.ColumnsPanel.Left = midX;
			this.OptionsPanel.Left = midX;
			this.Contents.Left = midX;
			this.SlidesPanel.Left = midX;
			this.CreatePanel.Left = midX;
			// The right column fills the client area up to a 24 px right margin, also zoomed. For
			// example, a client width of 800 with midX 120 and a zoom factor of 1 gives 656.
			var rightWidth = this.ClientSize.Width - midX - UiHelpers.Zoom(24, this.Handle);
			this.ActionsButton.Width = this.ActionsButton.CalcBestSize().Width + 10;
			this.Title.Width = rightWidth;
			this.Subtitle.Width = rightWidth;
			this.LayoutPanel.Width = rightWidth;
			this.ColumnsPanel.Width = rightWidth;
			this.OptionsPanel.Width = rightWidth;
			this.Contents.Width = rightWidth;
			this.SlidesPanel.Width = rightWidth;
			this.CreatePanel.Width = rightWidth;
			// These controls sit inside flow panels, so only their width is fitted to the text;
			// the panels handle their placement.
			this.StartTimeLabel.Width = this.StartTimeLabel.CalcBestSize().Width;
			this.EndTimeLabel.Width = this.EndTimeLabel.CalcBestSize().Width;
			this.TimeFormatLabel.Width = this.TimeFormatLabel.CalcBestSize().Width;
			this.StartItemNoLabel.Width = this.StartItemNoLabel.CalcBestSize().Width;
			this.ShowResponsible.Width = this.ShowResponsible.CalcBestSize().Width;
			this.ShowTimeSlot.Width = this.ShowTimeSlot.CalcBestSize().Width;
			this.ShowPageNumber.Width = this.ShowPageNumber.CalcBestSize().Width;
			this.ShowFreeColumn.Width = this.ShowFreeColumn.CalcBestSize().Width;
			this.CreateBackupSlide.Width = this.CreateBackupSlide.CalcBestSize().Width;
			this.CreateSeparatingSlides.Width = this.CreateSeparatingSlides.CalcBestSize().Width;
			this.HideSeparatingSlides.Width = this.HideSeparatingSlides.CalcBestSize().Width;
			this.CreateSingleAgendaSlide.Width = this.CreateSingleAgendaSlide.CalcBestSize().Width;
			this.CreateSections.Width = this.CreateSections.CalcBestSize().Width;
			this.CreateIndicators.Width = this.CreateIndicators.CalcBestSize().Width;
			this.OkButton.Width = this.OkButton.CalcBestSize().Width + 10;
			this.CloseButton.Width = this.CloseButton.CalcBestSize().Width + 10;
			// The tab control stretches down to 10 zoomed pixels above the button panel, so its
			// height follows the form's designed size.
			this.Tabs.Height = this.ButtonPanel.Top - this.Tabs.Top - UiHelpers.Zoom(10, this.Handle);

			// Runs after all sizing, so tabs added while loading agendas are created in an already
			// laid-out form.
			this.Initialize();
		}

		/// <summary>
		/// Displays the edited value of the sending DXEditMenuItem in a message box.
		/// </summary>
		private void StartItemNoMenuItem_EditValueChanged(object sender, EventArgs e) {
			MessageBox.Show(((DXEditMenuItem)sender).EditValue.ToString());
		}

		#endregion

		#region Form events

		/// <summary>
		/// The context-menu handlers hold no logic of their own. Each picks an AgendaInsertMode for
		/// AddItem, or a direction for ChangeLevel (true raises the level, false lowers it), or
		/// calls DeleteItems.
		/// </summary>
		void InsertChildMenuItem_Click(object sender, EventArgs e) {
			this.AddItem(AgendaInsertMode.AsChildren);
		}

		void DeleteMenuItem_Click(object sender, EventArgs e) {
			this.DeleteItems();
		}

		void DecreaseLevelMenuItem_Click(object sender, EventArgs e) {
			this.ChangeLevel(false);
		}

		void IncreaseLevelMenuItem_Click(object sender, EventArgs e) {
			this.ChangeLevel(true);
		}

		void InsertBeforeMenuItem_Click(object sender, EventArgs e) {
			this.AddItem(AgendaInsertMode.Before);
		}

		void InsertAfterMenuItem_Click(object sender, EventArgs e) {
			this.AddItem(AgendaInsertMode.After);
		}
		#endregion

		#region Private methods

		/// <summary>
		/// Initializes the dialog box.
		/// </summary>
		private void Initialize() {
			// The file is taken from the current style, so the available layouts depend on that
			// style.
			this.xXml = FileHelpers.LoadXmlDocumentInCurrentStyle("AgendaWizard.xml");
			var xLayouts = (XmlElement)xXml.SelectSingleNode("/rendavo/layouts");
			this.layouts = new Layouts(xLayouts);
			// Each layout element becomes its own Layout object inside the layouts collection.
			foreach (XmlElement xLayout in xLayouts.SelectNodes("./layout")) {
				var layout = new Layout(xLayout);
				this.layouts.Add(layout);
			}

			// The form works on whatever presentation is active when the dialog opens; ppt keeps
			// that reference for later use.
			this.ppt = PowerPointHelpers.PptApp.ActivePresentation;
			var tags = this.ppt.Tags;
			// Two tags are read: the current agenda XML and the older format. Both are compared by
			// Length below, so an empty value counts as "no data".
			var xml = (string)tags["rendavo_AgendaWizard"];
			var oldXml = (string)tags["rendavo_AgendaWizardXml"];
			// The Tags COM object is released as soon as both values have been copied into managed
			// strings.
			Marshal.ReleaseComObject(tags);

			// Ordinal comparison is case-sensitive, so a name ending in ".PPT" still counts as
			// supporting sections.
			this.sectionsAvailable = !this.ppt.Name.EndsWith(".ppt", StringComparison.Ordinal)
										&& !this.ppt.Name.EndsWith(".pot", StringComparison.Ordinal);
			bool needsSave = false;

			// Load settings from ppt
			try {
				// The old format is checked first. If both tags hold data, the old agenda is
				// migrated into a fresh document and the current tag is ignored. needsSave marks
				// that the presentation now differs from its tags.
				if (oldXml.Length > 0) {
					// Old agendas exist
					xPpt = AgendaCreator.CreateNewXml();
					MigrateOldAgenda(oldXml, xPpt);
					needsSave = true;
				} else if (xml.Length > 0) {
					xPpt = new SafeXmlDocument();
					xPpt.LoadXml(xml);
				} else {
					xPpt = AgendaCreator.CreateNewXml();
				}
			} catch (Exception ex) {
				UiHelpers.LogError(ex);
				UiHelpers.ShowError(resources.GetString("Initialize_XmlError"), FormLocation.NearCursor);
				xPpt = AgendaCreator.CreateNewXml();
			}

			// Add tabs for each agenda
			foreach (XmlElement xAgenda in xPpt.SelectNodes("/rendavo/contents/agenda")) {
				this.AddTab(this.CreateAgenda(xAgenda));
			}

			// If there is no agenda yet, create a new one
			if (this.Tabs.TabPages.Count == 1) {
				this.AddTab(this.CreateAgenda(AgendaCreator.CreateBlankXmlAgenda(xXml, xPpt)));
			}

			this.Tabs.SelectedTabPageIndex = 0;

			// Check if there are any manual changes
			if (!needsSave) {
				// Compares the slides in ppt with the agenda data in xPpt. When differences are
				// found, only the information message is shown and the drag-and-drop hint is
				// skipped.
				if (AgendaWizardHelpers.CheckForManualChanges(this.ppt, xPpt)) {
					UiHelpers.ShowInformation(resources.GetString("Initialize_ManualChangesFound"), FormLocation.NearCursor, false);
				}

				// Show hint for drag & drop
				else if (!telteZo.Core.Settings.Read("noDragAndDropHint", false)) {
					var dontShowAgain = false;
					UiHelpers.ShowMessageBoxWithCheck(resources.GetString("Initialize_DragAndDropHint"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1, resources.GetString("Initialize_DoNotShowAgain"), ref dontShowAgain);
					// The message box sets dontShowAgain through ref when its check box is ticked.
					// Only then is the setting saved, so the hint stops appearing on later
					// openings.
					if (dontShowAgain) {
						telteZo.Core.Settings.Write("noDragAndDropHint", true);
					}
				}
			}
		}

		#endregion
	}
}
