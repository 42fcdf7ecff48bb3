/*
 * Shows a modal dialog in which the user picks the settings for an AI translation of PowerPoint
 * text. The caller builds it with a provider, saved settings and a starting scope, and reads the
 * choices back through the public members after it closes. Load copies the constructor values into
 * the controls. Shown reads the current view, checks that there is translatable text (closing the
 * dialog if there is none), and binds the language and translator lists. Each later change to
 * scope or notes pages re-runs the text check and reverts the change when no text would remain.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using telteZo.Helpers;
using telteZo.Resources;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

namespace telteZo.Modules.AIWizard
{
  /// <summary>
  /// Dialog that gathers the settings for an AI translation: scope, whether notes pages count,
  /// where the result goes, source and target language, and translator. The caller reads them back
  /// through the public properties once the dialog is closed.
  /// </summary>
  public class AITranslationForm : DevExpress.XtraEditors.XtraForm
  {
    /// <summary>
    /// Supplies every user-visible text in the constructor and the message texts used by
    /// CheckAtLeastOneTextSelected, looked up by key.
    /// </summary>
    private static readonly CustomizableResourceManager resources = new CustomizableResourceManager(typeof(telteZo.Resources.Modules.AIWizard.AITranslationForm));
    private readonly PowerPoint.Application pptApp;
    private readonly AIProvider aiProvider;

    /// <summary>
    /// Notes-page flag read by the text checks. It is kept in step with the check box by the Load
    /// and CheckedChanged handlers, so IncludeNotes and this field agree.
    /// </summary>
    private bool includeNotesPages;

    /// <summary>
    /// Cast to and from ScopeOptions.SelectedIndex, so its values must follow the radio item order:
    /// CurrentSelection 0, EntirePresentation 1. The constructor always overwrites the initial
    /// value.
    /// </summary>
    private EScope scope = EScope.EntirePresentation;

    /// <summary>
    /// One settings object serves three uses: the prioritized language lists, the
    /// additional-language lookup, and the dictionary dialog.
    /// </summary>
    private TranslationSettings translationSettings;

    /// <summary>
    /// Keeps ppViewNormal until Shown reads the active window's view type.
    /// </summary>
    private PowerPoint.PpViewType initialView = PowerPoint.PpViewType.ppViewNormal;

    /// <summary>
    /// Both codes stay empty unless OK is clicked with a language row selected.
    /// </summary>
    public string TargetLanguageCode { get; set; } = string.Empty;
    public string SourceLanguageCode { get; set; } = string.Empty;
    /// <summary>
    /// Null until OK is clicked, and still null if no translator row was selected then.
    /// </summary>
    public Translator? Translator;

    /// <summary>
    /// Reflects the scope after validation, so a scope the user chose but that was reverted is not
    /// reported.
    /// </summary>
    public EScope Scope { get { return scope; } }

    /// <summary>
    /// The cast relies on the item order Replace original (0), Slide copy (1), Presentation copy
    /// (2) matching ETarget.
    /// </summary>
    public ETarget Target
    {
      get { return (ETarget)TargetOptions.SelectedIndex; }
    }

    /// <summary>
    /// Read straight from the check box, which always equals includeNotesPages once the handlers
    /// have run.
    /// </summary>
    public bool IncludeNotes { get { return IncludeNotesPagesCheckBox.Checked; } }
    public PowerPoint.PpViewType InitialView { get { return initialView; } }

    /// <summary>
    /// Constructor
    /// </summary>
    public AITranslationForm(AIProvider aiProvider, TranslationSettings translationSettings, EScope scope)
    {
      // Has to run before anything else here, because every line below writes to controls that it
      // creates.
      InitializeComponent();

      this.aiProvider = aiProvider;
      this.translationSettings = translationSettings;
      this.scope = scope;

      // Notes pages are included by default. AITranslationForm_Load copies this value into the
      // check box.
      includeNotesPages = true;

      pptApp = PowerPointHelpers.PptApp;
      // Reading Handle creates the window handle now, before the form is shown.
      Logo.Image = UiHelpers.GetLogo(Handle, false);

      ScopeLabel.Text = resources.GetString("ScopeLabel_Text");
      InclosuresLabel.Text = resources.GetString("InclosuresLabel_Text");
      TargetLabel.Text = resources.GetString("TargetLabel_Text");
      SourceLanguageLabel.Text = resources.GetString("SourceLanguageLabel_Text");
      TargetLanguageLabel.Text = resources.GetString("TargetLanguageLabel_Text");
      TranslatorLabel.Text = resources.GetString("TranslatorLabel_Text");

      // Indexes follow the designer's item order: 0 is Current Selection and 1 is Entire
      // Presentation.
      this.ScopeOptions.Properties.Items[0].Description = resources.GetString("ScopeOptions_CurrentSelection_Description");
      this.ScopeOptions.Properties.Items[1].Description = resources.GetString("ScopeOptions_EntirePresentation_Description");

      // Items are addressed by index, so the order of these assignments does not matter.
      this.TargetOptions.Properties.Items[0].Description = resources.GetString("TargetOptions_ReplaceOriginal_Description");
      this.TargetOptions.Properties.Items[2].Description = resources.GetString("TargetOptions_PresentationCopy_Description");
      this.TargetOptions.Properties.Items[1].Description = resources.GetString("TargetOptions_SlideCopy_Description");

      this.IncludeNotesPagesCheckBox.Properties.Caption = resources.GetString("IncludeNotesPagesCheckBox_Caption");

      this.CloseButton.Text = resources.GetString("CloseButton_Text");
      this.CloseButton.ToolTip = resources.GetString("CloseButton_ToolTip");
      this.CloseButton.ToolTipTitle = resources.GetString("CloseButton_ToolTipTitle");

      this.OKButton.Text = resources.GetString("OKButton_Text");
      this.OKButton.ToolTip = resources.GetString("OKButton_ToolTip");
      this.OKButton.ToolTipTitle = resources.GetString("OKButton_ToolTipTitle");

      this.DictionaryButton.Text = resources.GetString("DictionaryButton_Text");
      this.DictionaryButton.ToolTip = resources.GetString("DictionaryButton_ToolTip");
      this.DictionaryButton.ToolTipTitle = resources.GetString("DictionaryButton_ToolTipTitle");

      TranslatorLookUpEdit.ToolTip = resources.GetString("TranslatorLookUpEdit_ToolTip");
      TranslatorLookUpEdit.ToolTipTitle = resources.GetString("TranslatorLookUpEdit_ToolTipTitle");

      Text = resources.GetString("AITranslationForm_Text");

      TranslationLanguage.InitResources();
    }

    /// <summary>
    /// Runs before Shown, so the controls already show the constructor's values when the text check
    /// runs there.
    /// </summary>
    private void AITranslationForm_Load(object sender, EventArgs e)
    {
      // The handler is unhooked while the saved value is applied. Otherwise setting Checked would
      // run the text check and could show a message or revert the box during load.
      this.IncludeNotesPagesCheckBox.CheckedChanged -= new System.EventHandler(this.IncludeNotesPagesCheckBox_CheckedChanged);
      this.IncludeNotesPagesCheckBox.Checked = includeNotesPages;
      this.IncludeNotesPagesCheckBox.CheckedChanged += new System.EventHandler(this.IncludeNotesPagesCheckBox_CheckedChanged);

      // The handler is unhooked for the same reason. SelectedIndex relies on the radio item order
      // matching the EScope values.
      this.ScopeOptions.SelectedIndexChanged -= new System.EventHandler(this.ScopeOptions_SelectedIndexChanged);
      // Example: a scope of CurrentSelection (0) selects the first radio item, "Current
      // Selection".
      this.ScopeOptions.SelectedIndex = (int)scope;
      this.ScopeOptions.SelectedIndexChanged += new System.EventHandler(this.ScopeOptions_SelectedIndexChanged);
      // Presentation copy is only offered for the whole presentation. A selection can be replaced
      // or copied within the slide.
      if (scope == EScope.EntirePresentation)
      {
        this.TargetOptions.Properties.Items[0].Enabled = true;
        this.TargetOptions.Properties.Items[1].Enabled = true;
        this.TargetOptions.Properties.Items[2].Enabled = true;

        // Defaults to index 2, the third radio item.
        this.TargetOptions.SelectedIndex = (int)ETarget.PresentationCopy;
      }
      else if (scope == EScope.CurrentSelection)
      {
        this.TargetOptions.Properties.Items[0].Enabled = true;
        this.TargetOptions.Properties.Items[1].Enabled = true;
        this.TargetOptions.Properties.Items[2].Enabled = false;

        this.TargetOptions.SelectedIndex = (int)ETarget.SlideCopy;
      }

      // size layout-ScopeOptions relative to available space
      ScopeOptions.Width = ScopeOptions.CalcBestSize().Width;
    }

    /// <summary>
    /// Does the PowerPoint work only after the form is visible: it captures the view, validates the
    /// text, then binds the three lookups.
    /// </summary>
    private void AITranslationForm_Shown(object sender, EventArgs e)
    {
      try
      {
        Cursor.Current = Cursors.WaitCursor;
        // Pumps messages so the wait cursor shows before the PowerPoint calls below.
        Application.DoEvents();

        PowerPoint.DocumentWindow? activeWindow = null;
        // The active window is a COM object, so it is released here even if reading ViewType
        // throws.
        try
        {
          activeWindow = PowerPointHelpers.PptApp.ActiveWindow;
          // Read before the text check, which for a selection may call ExtendCaretInText.
          initialView = activeWindow.ViewType;
        }
        finally
        {
          if (activeWindow != null)
          {
            Marshal.ReleaseComObject(activeWindow);
          }
        }

        // With initializing set, the check closes the form itself when nothing usable is selected,
        // so the lookups are only filled when there is text.
        if (CheckAtLeastOneTextSelected(true))
        {
          this.InvokeIfRequired(() =>
          {
            IEnumerable<TranslationLanguage> prioritizedLanguages = translationSettings.PrioritizedTranslationLanguages;

            TargetLanguagesLookUpEdit.Properties.ShowHeader = false;
            TargetLanguagesLookUpEdit.Properties.DataSource = prioritizedLanguages;
            TargetLanguagesLookUpEdit.Properties.DisplayMember = nameof(TranslationLanguage.ListBoxEntry);
            TargetLanguagesLookUpEdit.Properties.ValueMember = nameof(TranslationLanguage.Code);
            TargetLanguagesLookUpEdit.Properties.ForceInitialize();
            TargetLanguagesLookUpEdit.Properties.PopulateColumns();
            // PopulateColumns creates a column for each property. Hiding these four leaves
            // ListBoxEntry as the visible text.
            TargetLanguagesLookUpEdit.Properties.Columns[nameof(TranslationLanguage.Code)].Visible = false;
            TargetLanguagesLookUpEdit.Properties.Columns[nameof(TranslationLanguage.Name)].Visible = false;
            TargetLanguagesLookUpEdit.Properties.Columns[nameof(TranslationLanguage.NativeName)].Visible = false;
            TargetLanguagesLookUpEdit.Properties.Columns[nameof(TranslationLanguage.Direction)].Visible = false;
            TargetLanguagesLookUpEdit.ItemIndex = 0;  // top = most prior language

            // The source list gets the automatic entry at the top and is made into a List.
            // LanguagesLookUpEdit_Closed and PreferAdditionalLanguage read the data source as a
            // List and insert into it.
            prioritizedLanguages = prioritizedLanguages.Prepend(TranslationLanguage.AutomaticSourceLanguage ).ToList();

            SourceLanguagesLookUpEdit.Properties.ShowHeader = false;
            SourceLanguagesLookUpEdit.Properties.DataSource = prioritizedLanguages;
            SourceLanguagesLookUpEdit.Properties.DisplayMember = nameof(TranslationLanguage.ListBoxEntry);
            SourceLanguagesLookUpEdit.Properties.ValueMember = nameof(TranslationLanguage.Code);
            SourceLanguagesLookUpEdit.Properties.ForceInitialize();
            SourceLanguagesLookUpEdit.Properties.PopulateColumns();
            SourceLanguagesLookUpEdit.Properties.Columns[nameof(TranslationLanguage.Code)].Visible = false;
            SourceLanguagesLookUpEdit.Properties.Columns[nameof(TranslationLanguage.Name)].Visible = false;
            SourceLanguagesLookUpEdit.Properties.Columns[nameof(TranslationLanguage.NativeName)].Visible = false;
            SourceLanguagesLookUpEdit.Properties.Columns[nameof(TranslationLanguage.Direction)].Visible = false;
            SourceLanguagesLookUpEdit.ItemIndex = 0;  // top = most prior language

            TranslatorLookUpEdit.Properties.ShowHeader = false;
            // The same collection also sets the drop-down height below, through its Count.
            TranslatorLookUpEdit.Properties.DataSource = aiProvider.Translators;
            TranslatorLookUpEdit.Properties.DisplayMember = nameof(Translator.ListBoxEntry);
            TranslatorLookUpEdit.Properties.ValueMember = nameof(Translator.Id);
            TranslatorLookUpEdit.Properties.ForceInitialize();
            TranslatorLookUpEdit.Properties.PopulateColumns();
            foreach (LookUpColumnInfo columnInfo in TranslatorLookUpEdit.Properties.Columns)
            {
              // Any column other than ListBoxEntry is hidden, whatever properties Translator
              // exposes.
              if(columnInfo.FieldName != nameof(Translator.ListBoxEntry))
              
                columnInfo.Visible = false;
            }
            // Caps the drop-down height at 6 rows. With 3 translators it shows 3 rows, with 10 it
            // shows 6 and scrolls.
            TranslatorLookUpEdit.Properties.DropDownRows = Math.Min(aiProvider.Translators.Count, 6);
            TranslatorLookUpEdit.ItemIndex = 0;  // top = most prior 
          });

          // Called after binding so that OK reflects the default selections. It is not reached
          // when the check fails and the dialog closes.
          EnableProcessTranslationButton();
        }
      }
      finally
      {
        // Restores the cursor even when the check has closed the form or a PowerPoint call has
        // thrown.
        Cursor.Current = Cursors.Default;
        Application.DoEvents();
      }
    }

    /// <summary>
    /// OK is enabled only when both lookups hold a real language and neither is the
    /// AdditionalLanguage entry. That entry only opens the selection dialog.
    /// </summary>
    private void EnableProcessTranslationButton()
    {
      // The ItemIndex < 0 test comes first, and || stops there, so no Equals call is made when
      // nothing is selected.
      if((SourceLanguagesLookUpEdit.ItemIndex < 0) || (SourceLanguagesLookUpEdit.GetSelectedDataRow() as TranslationLanguage).Equals(TranslationLanguage.AdditionalLanguage))
      {
        OKButton.Enabled=false;
      }
      else
      {
        if ((TargetLanguagesLookUpEdit.ItemIndex < 0) || (TargetLanguagesLookUpEdit.GetSelectedDataRow() as TranslationLanguage).Equals(TranslationLanguage.AdditionalLanguage))
        {
          OKButton.Enabled=false;
        }
        else
        {
          OKButton.Enabled=true;
        }
      }
    }

    /// <summary>
    /// Turns the selected rows into the public result members. A code is left unchanged when its
    /// lookup has no row.
    /// </summary>
    private void ProcessTranslationButton_Click(object sender, EventArgs e)
    {
      try
      {
        Cursor.Current = Cursors.WaitCursor;
        Application.DoEvents();

        TranslationLanguage? targetLanguage = TargetLanguagesLookUpEdit.GetSelectedDataRow() as TranslationLanguage;
        if (targetLanguage != null)
        {
          this.TargetLanguageCode = targetLanguage.Code;
        }

        TranslationLanguage? sourceLanguage = SourceLanguagesLookUpEdit.GetSelectedDataRow() as TranslationLanguage;
        if (sourceLanguage != null)
        {
          this.SourceLanguageCode = sourceLanguage.Code;
        }

        // Stays null if no translator row is selected.
        this.Translator = TranslatorLookUpEdit.GetSelectedDataRow() as Translator;

        // OKButton carries DialogResult.OK from the designer, so the caller sees OK after this
        // close.
        Hide();
        // Hide comes first, so the dialog disappears at once and does not stay visible while
        // closing.
        Close();
      }
      finally
      {
        Cursor.Current = Cursors.Default;
        Application.DoEvents();
      }
    }

    private void ScopeOptions_SelectedIndexChanged(object sender, EventArgs e)
    {
      RadioGroup? radioGroup = sender as RadioGroup;
      // If the new scope has no selected text, the radio group is flipped back to the other
      // option. The handler is unhooked so the flip does not re-enter this method.
      scope = (EScope)radioGroup.SelectedIndex;
      if (!CheckAtLeastOneTextSelected())
      {
        this.ScopeOptions.SelectedIndexChanged -= new System.EventHandler(this.ScopeOptions_SelectedIndexChanged);
        if (scope == EScope.EntirePresentation)
        {
          // Example: picking Entire Presentation when it has no text moves the radio back to
          // Current Selection. The restored option is not checked again.
          radioGroup.SelectedIndex = (int)EScope.CurrentSelection;
        }
        else
        {
          radioGroup.SelectedIndex = (int)EScope.EntirePresentation;
        }
        scope = (EScope)radioGroup.SelectedIndex;
        this.ScopeOptions.SelectedIndexChanged += new System.EventHandler(this.ScopeOptions_SelectedIndexChanged);
      }

      // Target availability follows the final scope, whether the user's choice was kept or
      // reverted.
      if (scope == EScope.EntirePresentation)
      {
        this.TargetOptions.Properties.Items[0].Enabled = true;
        this.TargetOptions.Properties.Items[2].Enabled = true;
        this.TargetOptions.Properties.Items[1].Enabled = true;
      }
      else
      {
        // Presentation copy is about to be disabled, so a selected presentation copy is switched
        // to slide copy first. Otherwise a disabled option would stay chosen.
        if(this.TargetOptions.SelectedIndex == (int)ETarget.PresentationCopy)
        {
          this.TargetOptions.SelectedIndex = (int)ETarget.SlideCopy;
        }

        this.TargetOptions.Properties.Items[0].Enabled = true;
        this.TargetOptions.Properties.Items[2].Enabled = false;
        this.TargetOptions.Properties.Items[1].Enabled = true;
      }
    }

    /// <summary>
    /// Returns true only for AtLeastOne. None and Caret each show their own message, and during
    /// initialization they also close the dialog. For the current selection, the caret is first
    /// extended through ExtendCaretInText before the selection is checked.
    /// </summary>
    private bool CheckAtLeastOneTextSelected(bool initializing = false)
    {
      // Keeps None if neither branch assigns a value, so the no-element message is shown.
      ESelectedText selectedText = ESelectedText.None;

      if (scope == EScope.EntirePresentation)
      {
        // The whole-presentation check does not touch the selection. Only the selection branch
        // extends the caret first.
        selectedText = AIWizardTextCheck.CheckAll(includeNotesPages);
      }
      else
      {
        bool moveToTop = false;
        // The form's bounds are passed to ExtendCaretInText. moveToTop is not read afterwards.
        Helpers.ExtendCaretInText(Modules.AIWizard.AIWizardExtendSelectionForm.EExtendSelectionMode.Translation, Left, Top, Width, Height, ref moveToTop);
        selectedText = AIWizardTextCheck.CheckSelected(includeNotesPages);
      }

      // During initialization the form is closed before the message, and the message is shown in
      // both modes. Only AtLeastOne gives true.
      if (selectedText == ESelectedText.None)
      {
        if (initializing)
        {
          Close();
        }
        UiHelpers.ShowInformation(resources.GetString("Error_NoTextElementSelected"), FormLocation.NearCursor, false);
      }
      if (selectedText == ESelectedText.Caret)
      {
        if (initializing)
        {
          Close();
        }
        UiHelpers.ShowInformation(resources.GetString("Error_NoTextSelected"), FormLocation.NearCursor, false);
      }
      return selectedText == ESelectedText.AtLeastOne;
    }

    /// <summary>
    /// Handles user toggles only. Load and the revert below detach it.
    /// </summary>
    private void IncludeNotesPagesCheckBox_CheckedChanged(object sender, EventArgs e)
    {
      DevExpress.XtraEditors.CheckEdit? checkEdit = sender as DevExpress.XtraEditors.CheckEdit;
      includeNotesPages = checkEdit.Checked;
      // A toggle that leaves no text to translate is undone, with the handler detached so the
      // revert does not trigger another check.
      if (!CheckAtLeastOneTextSelected())
      {
        this.IncludeNotesPagesCheckBox.CheckedChanged -= new System.EventHandler(this.IncludeNotesPagesCheckBox_CheckedChanged);
        // Example: unchecking notes pages when only the notes hold text fails the check, so the
        // box is checked again and the field follows it.
        checkEdit.Checked = !checkEdit.Checked;
        includeNotesPages = checkEdit.Checked;
        this.IncludeNotesPagesCheckBox.CheckedChanged += new System.EventHandler(this.IncludeNotesPagesCheckBox_CheckedChanged);
      }
    }

    /// <summary>
    /// Shared by the source and target lookups. The sender tells which list is meant.
    /// </summary>
    private void LanguagesLookUpEdit_Closed(object sender, ClosedEventArgs e)
    {
      // Only a normal close, that is an item actually picked, can open the additional-language
      // dialog.
      if(e.CloseMode== PopupCloseMode.Normal)
      {
        LookUpEdit lookupEdit = (LookUpEdit)sender;
        if ((lookupEdit.GetSelectedDataRow() as TranslationLanguage).Equals(TranslationLanguage.AdditionalLanguage))
        {
          // The codes already in this list are passed to GetAdditionalTranslationLanguages. The
          // cast expects the data source to be a List.
          var presentLanguages = (lookupEdit.Properties.DataSource as List<TranslationLanguage>).Select(l => l.Code).ToList();
          AITranslationLanguageSelectionForm aITranslationLanguageSelectionForm = new AITranslationLanguageSelectionForm(translationSettings.GetAdditionalTranslationLanguages(presentLanguages));
          // Modal and owned by the PowerPoint window wrapper, so this handler waits here for the
          // user's choice.
          aITranslationLanguageSelectionForm.ShowDialog(PowerPointHelpers.IWin32Window());
          // If the user cancels, the AdditionalLanguage entry stays selected, and the call below
          // keeps OK disabled.
          if (aITranslationLanguageSelectionForm.DialogResult == DialogResult.OK)
          {
            PreferAdditionalLanguage(lookupEdit, aITranslationLanguageSelectionForm.ResultLanguage);
          }
        }
      }
      // Runs on every close, so OK always matches the current choice.
      EnableProcessTranslationButton();
    }

    /// <summary>
    /// Inserts the chosen language just before the last entry, so whatever sat last stays last. For
    /// example, with 5 entries the new language goes to index 4 and becomes the selection, and the
    /// former last entry moves to index 5.
    /// </summary>
    private void PreferAdditionalLanguage(LookUpEdit languagesLookUpEdit, TranslationLanguage resultLanguage)
    {
      // The cast succeeds for the source list, which Shown built with ToList.
      List<TranslationLanguage> dataList = (List<TranslationLanguage>)languagesLookUpEdit.Properties.DataSource;
      // Only reached when the AdditionalLanguage row is selected, so the list holds at least one
      // entry and the position is at least 0.
      int addLanguagePosition= dataList.Count - 1;
      dataList.Insert(addLanguagePosition, resultLanguage);

      // Selecting the new entry moves the choice off AdditionalLanguage, so the following
      // EnableProcessTranslationButton call can enable OK.
      languagesLookUpEdit.ItemIndex = addLanguagePosition;
    }

    /// <summary>
    /// The designer also gives CloseButton DialogResult.Cancel, so the dialog ends as cancelled
    /// either way.
    /// </summary>
    private void CloseButton_Click(object sender, EventArgs e)
    {
      // Setting DialogResult on a modal form closes it.
      this.DialogResult = DialogResult.Cancel;
    }

    /// <summary>
    /// The dictionary dialog gets the same settings object, and its result is not read here.
    /// </summary>
    private void TranslatorButton_Click(object sender, EventArgs e)
    {
      AITranslationDictionaryForm aiTranslationDictionaryForm = new AITranslationDictionaryForm(translationSettings);

      aiTranslationDictionaryForm.ShowDialog(PowerPointHelpers.IWin32Window());
    }

    /// <summary>
    /// Releases the designer container only when called from Dispose() and only if it exists, then
    /// lets the base form release its controls.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private IContainer components = null;
    private DevExpress.XtraEditors.SimpleButton OKButton;
    private System.Windows.Forms.FlowLayoutPanel InclosuresFlowPanel;
    private DevExpress.XtraEditors.CheckEdit IncludeNotesPagesCheckBox;
    private DevExpress.XtraEditors.RadioGroup ScopeOptions;
    private DevExpress.XtraEditors.LabelControl ScopeLabel;
    private DevExpress.XtraEditors.LabelControl InclosuresLabel;
    private System.Windows.Forms.TableLayoutPanel TableLayoutPanel;
    private System.Windows.Forms.PictureBox Logo;
    private DevExpress.XtraEditors.SimpleButton CloseButton;
    private DevExpress.XtraEditors.LabelControl TargetLanguageLabel;
    private DevExpress.XtraEditors.RadioGroup TargetOptions;
    private DevExpress.XtraEditors.LabelControl TargetLabel;
    private DevExpress.XtraEditors.LabelControl SourceLanguageLabel;
    private DevExpress.XtraEditors.LookUpEdit SourceLanguagesLookUpEdit;
    private DevExpress.XtraEditors.LookUpEdit TargetLanguagesLookUpEdit;
    private DevExpress.XtraEditors.LookUpEdit TranslatorLookUpEdit;
    private DevExpress.XtraEditors.LabelControl TranslatorLabel;
    private DevExpress.XtraEditors.SimpleButton DictionaryButton;

    /// <summary>
    /// Defines the radio item order that the casts to ETarget and EScope depend on. Reordering
    /// items here changes what Target and Scope report. It also wires the Load, Shown,
    /// CheckedChanged, SelectedIndexChanged and Closed handlers used above.
    /// </summary>
    private void InitializeComponent()
    {
      this.TableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
      this.TargetOptions = new DevExpress.XtraEditors.RadioGroup();
      this.TargetLabel = new DevExpress.XtraEditors.LabelControl();
      this.ScopeOptions = new DevExpress.XtraEditors.RadioGroup();
      this.InclosuresFlowPanel = new System.Windows.Forms.FlowLayoutPanel();
      this.IncludeNotesPagesCheckBox = new DevExpress.XtraEditors.CheckEdit();
      this.InclosuresLabel = new DevExpress.XtraEditors.LabelControl();
      this.ScopeLabel = new DevExpress.XtraEditors.LabelControl();
      this.OKButton = new DevExpress.XtraEditors.SimpleButton();
      this.Logo = new System.Windows.Forms.PictureBox();
      this.CloseButton = new DevExpress.XtraEditors.SimpleButton();
      this.TargetLanguageLabel = new DevExpress.XtraEditors.LabelControl();
      this.SourceLanguageLabel = new DevExpress.XtraEditors.LabelControl();
      this.SourceLanguagesLookUpEdit = new DevExpress.XtraEditors.LookUpEdit();
      this.TargetLanguagesLookUpEdit = new DevExpress.XtraEditors.LookUpEdit();
      this.TranslatorLookUpEdit = new DevExpress.XtraEditors.LookUpEdit();
      this.TranslatorLabel = new DevExpress.XtraEditors.LabelControl();
      this.DictionaryButton = new DevExpress.XtraEditors.SimpleButton();
      this.TableLayoutPanel.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.TargetOptions.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.ScopeOptions.Properties)).BeginInit();
      this.InclosuresFlowPanel.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.IncludeNotesPagesCheckBox.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.Logo)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.SourceLanguagesLookUpEdit.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.TargetLanguagesLookUpEdit.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.TranslatorLookUpEdit.Properties)).BeginInit();
      this.SuspendLayout();
      // 
      // TableLayoutPanel
      // 
      this.TableLayoutPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.TableLayoutPanel.ColumnCount = 2;
      this.TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.TableLayoutPanel.Controls.Add(this.TargetOptions, 1, 2);
      this.TableLayoutPanel.Controls.Add(this.TargetLabel, 0, 2);
      this.TableLayoutPanel.Controls.Add(this.ScopeOptions, 1, 0);
      this.TableLayoutPanel.Controls.Add(this.InclosuresFlowPanel, 1, 1);
      this.TableLayoutPanel.Controls.Add(this.InclosuresLabel, 0, 1);
      this.TableLayoutPanel.Controls.Add(this.ScopeLabel, 0, 0);
      this.TableLayoutPanel.Location = new System.Drawing.Point(5, 5);
      this.TableLayoutPanel.Name = "TableLayoutPanel";
      this.TableLayoutPanel.RowCount = 3;
      this.TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
      this.TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
      this.TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
      this.TableLayoutPanel.Size = new System.Drawing.Size(556, 90);
      this.TableLayoutPanel.TabIndex = 0;
      // 
      // TargetOptions
      // 
      this.TargetOptions.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.TargetOptions.AutoSizeInLayoutControl = true;
      this.TargetOptions.Location = new System.Drawing.Point(51, 62);
      this.TargetOptions.Margin = new System.Windows.Forms.Padding(2);
      this.TargetOptions.Name = "TargetOptions";
      this.TargetOptions.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
      this.TargetOptions.Properties.Appearance.Options.UseBackColor = true;
      this.TargetOptions.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
      this.TargetOptions.Properties.Columns = 3;
      this.TargetOptions.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(((short)(0)), "Replace original"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(((short)(1)), "Slide copy"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(((short)(2)), "Presentation copy")});
      this.TargetOptions.Properties.ItemsLayout = DevExpress.XtraEditors.RadioGroupItemsLayout.Flow;
      this.TargetOptions.Size = new System.Drawing.Size(503, 26);
      this.TargetOptions.TabIndex = 7;
      // 
      // TargetLabel
      // 
      this.TargetLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.TargetLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
      this.TargetLabel.Location = new System.Drawing.Point(2, 65);
      this.TargetLabel.Margin = new System.Windows.Forms.Padding(2, 5, 12, 8);
      this.TargetLabel.Name = "TargetLabel";
      this.TargetLabel.Size = new System.Drawing.Size(16, 13);
      this.TargetLabel.TabIndex = 6;
      this.TargetLabel.Text = "Ziel";
      // 
      // ScopeOptions
      // 
      this.ScopeOptions.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.ScopeOptions.AutoSizeInLayoutControl = true;
      this.ScopeOptions.Location = new System.Drawing.Point(51, 2);
      this.ScopeOptions.Margin = new System.Windows.Forms.Padding(2);
      this.ScopeOptions.Name = "ScopeOptions";
      this.ScopeOptions.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
      this.ScopeOptions.Properties.Appearance.Options.UseBackColor = true;
      this.ScopeOptions.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
      this.ScopeOptions.Properties.Columns = 2;
      this.ScopeOptions.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(((short)(0)), "Current Selection"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(((short)(1)), "Entire Presentation")});
      this.ScopeOptions.Properties.ItemsLayout = DevExpress.XtraEditors.RadioGroupItemsLayout.Flow;
      this.ScopeOptions.Size = new System.Drawing.Size(503, 26);
      this.ScopeOptions.TabIndex = 2;
      this.ScopeOptions.SelectedIndexChanged += new System.EventHandler(this.ScopeOptions_SelectedIndexChanged);
      // 
      // InclosuresFlowPanel
      // 
      this.InclosuresFlowPanel.AutoSize = true;
      this.InclosuresFlowPanel.BackColor = System.Drawing.Color.Transparent;
      this.InclosuresFlowPanel.Controls.Add(this.IncludeNotesPagesCheckBox);
      this.InclosuresFlowPanel.Location = new System.Drawing.Point(49, 30);
      this.InclosuresFlowPanel.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
      this.InclosuresFlowPanel.Name = "InclosuresFlowPanel";
      this.InclosuresFlowPanel.Size = new System.Drawing.Size(90, 29);
      this.InclosuresFlowPanel.TabIndex = 4;
      // 
      // IncludeNotesPagesCheckBox
      // 
      this.IncludeNotesPagesCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.IncludeNotesPagesCheckBox.AutoSizeInLayoutControl = true;
      this.IncludeNotesPagesCheckBox.Location = new System.Drawing.Point(5, 5);
      this.IncludeNotesPagesCheckBox.Margin = new System.Windows.Forms.Padding(5, 5, 3, 5);
      this.IncludeNotesPagesCheckBox.Name = "IncludeNotesPagesCheckBox";
      this.IncludeNotesPagesCheckBox.Properties.AutoHeight = false;
      this.IncludeNotesPagesCheckBox.Properties.AutoWidth = true;
      this.IncludeNotesPagesCheckBox.Properties.Caption = "Notes pages";
      this.IncludeNotesPagesCheckBox.Size = new System.Drawing.Size(82, 19);
      this.IncludeNotesPagesCheckBox.TabIndex = 5;
      this.IncludeNotesPagesCheckBox.CheckedChanged += new System.EventHandler(this.IncludeNotesPagesCheckBox_CheckedChanged);
      // 
      // InclosuresLabel
      // 
      this.InclosuresLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.InclosuresLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
      this.InclosuresLabel.Location = new System.Drawing.Point(2, 35);
      this.InclosuresLabel.Margin = new System.Windows.Forms.Padding(2, 5, 12, 8);
      this.InclosuresLabel.Name = "InclosuresLabel";
      this.InclosuresLabel.Size = new System.Drawing.Size(35, 13);
      this.InclosuresLabel.TabIndex = 3;
      this.InclosuresLabel.Text = "Include";
      // 
      // ScopeLabel
      // 
      this.ScopeLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.ScopeLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
      this.ScopeLabel.Location = new System.Drawing.Point(2, 5);
      this.ScopeLabel.Margin = new System.Windows.Forms.Padding(2, 5, 12, 8);
      this.ScopeLabel.Name = "ScopeLabel";
      this.ScopeLabel.Size = new System.Drawing.Size(29, 13);
      this.ScopeLabel.TabIndex = 1;
      this.ScopeLabel.Text = "Scope";
      // 
      // OKButton
      // 
      this.OKButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.OKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.OKButton.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleLeft;
      this.OKButton.Location = new System.Drawing.Point(480, 125);
      this.OKButton.Name = "OKButton";
      this.OKButton.ShowFocusRectangle = DevExpress.Utils.DefaultBoolean.True;
      this.OKButton.Size = new System.Drawing.Size(106, 20);
      this.OKButton.TabIndex = 12;
      this.OKButton.Text = "&OK";
      this.OKButton.Click += new System.EventHandler(this.ProcessTranslationButton_Click);
      // 
      // Logo
      // 
      this.Logo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.Logo.Image = global::telteZo.Properties.Resources.Logo32;
      this.Logo.Location = new System.Drawing.Point(568, 5);
      this.Logo.Margin = new System.Windows.Forms.Padding(0);
      this.Logo.Name = "Logo";
      this.Logo.Size = new System.Drawing.Size(32, 32);
      this.Logo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
      this.Logo.TabIndex = 110;
      this.Logo.TabStop = false;
      // 
      // CloseButton
      // 
      this.CloseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.CloseButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.CloseButton.Location = new System.Drawing.Point(480, 157);
      this.CloseButton.Name = "CloseButton";
      this.CloseButton.ShowFocusRectangle = DevExpress.Utils.DefaultBoolean.True;
      this.CloseButton.Size = new System.Drawing.Size(106, 20);
      this.CloseButton.TabIndex = 13;
      this.CloseButton.Text = "&Cancel";
      this.CloseButton.ToolTip = "Close dialog and return to PowerPoint. Not yet accepted processings will be lost!";
      this.CloseButton.ToolTipTitle = "Cancel";
      this.CloseButton.Click += new System.EventHandler(this.CloseButton_Click);
      // 
      // TargetLanguageLabel
      // 
      this.TargetLanguageLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
      this.TargetLanguageLabel.Location = new System.Drawing.Point(299, 106);
      this.TargetLanguageLabel.Name = "TargetLanguageLabel";
      this.TargetLanguageLabel.Size = new System.Drawing.Size(79, 13);
      this.TargetLanguageLabel.TabIndex = 10;
      this.TargetLanguageLabel.Text = "Target language";
      // 
      // SourceLanguageLabel
      // 
      this.SourceLanguageLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
      this.SourceLanguageLabel.Location = new System.Drawing.Point(118, 106);
      this.SourceLanguageLabel.Name = "SourceLanguageLabel";
      this.SourceLanguageLabel.Size = new System.Drawing.Size(80, 13);
      this.SourceLanguageLabel.TabIndex = 8;
      this.SourceLanguageLabel.Text = "Source language";
      // 
      // SourceLanguagesLookUpEdit
      // 
      this.SourceLanguagesLookUpEdit.Location = new System.Drawing.Point(118, 125);
      this.SourceLanguagesLookUpEdit.Name = "SourceLanguagesLookUpEdit";
      this.SourceLanguagesLookUpEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
      this.SourceLanguagesLookUpEdit.Properties.ShowFooter = false;
      this.SourceLanguagesLookUpEdit.Size = new System.Drawing.Size(175, 20);
      this.SourceLanguagesLookUpEdit.TabIndex = 9;
      this.SourceLanguagesLookUpEdit.Closed += new DevExpress.XtraEditors.Controls.ClosedEventHandler(this.LanguagesLookUpEdit_Closed);
      // 
      // TargetLanguagesLookUpEdit
      // 
      this.TargetLanguagesLookUpEdit.Location = new System.Drawing.Point(299, 125);
      this.TargetLanguagesLookUpEdit.Name = "TargetLanguagesLookUpEdit";
      this.TargetLanguagesLookUpEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
      this.TargetLanguagesLookUpEdit.Properties.ShowFooter = false;
      this.TargetLanguagesLookUpEdit.Size = new System.Drawing.Size(175, 20);
      this.TargetLanguagesLookUpEdit.TabIndex = 11;
      this.TargetLanguagesLookUpEdit.Closed += new DevExpress.XtraEditors.Controls.ClosedEventHandler(this.LanguagesLookUpEdit_Closed);
      // 
      // TranslatorLookUpEdit
      // 
      this.TranslatorLookUpEdit.Location = new System.Drawing.Point(8, 125);
      this.TranslatorLookUpEdit.Name = "TranslatorLookUpEdit";
      this.TranslatorLookUpEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
      this.TranslatorLookUpEdit.Properties.ShowFooter = false;
      this.TranslatorLookUpEdit.Size = new System.Drawing.Size(104, 20);
      this.TranslatorLookUpEdit.TabIndex = 112;
      // 
      // TranslatorLabel
      // 
      this.TranslatorLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
      this.TranslatorLabel.Location = new System.Drawing.Point(8, 106);
      this.TranslatorLabel.Name = "TranslatorLabel";
      this.TranslatorLabel.Size = new System.Drawing.Size(49, 13);
      this.TranslatorLabel.TabIndex = 111;
      this.TranslatorLabel.Text = "Translator";
      // 
      // DictionaryButton
      // 
      this.DictionaryButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.DictionaryButton.Location = new System.Drawing.Point(8, 157);
      this.DictionaryButton.Name = "DictionaryButton";
      this.DictionaryButton.ShowFocusRectangle = DevExpress.Utils.DefaultBoolean.True;
      this.DictionaryButton.Size = new System.Drawing.Size(104, 20);
      this.DictionaryButton.TabIndex = 113;
      this.DictionaryButton.Text = "&Dictionary";
      this.DictionaryButton.ToolTip = "Opens a dialog to define expressions that should not be translated or that should be translated into a specific expression.";
      this.DictionaryButton.ToolTipTitle = "Dictionary";
      this.DictionaryButton.Click += new System.EventHandler(this.TranslatorButton_Click);
      // 
      // AITranslationForm
      // 
      this.Appearance.BackColor = System.Drawing.Color.White;
      this.Appearance.Options.UseBackColor = true;
      this.Appearance.Options.UseTextOptions = true;
      this.Appearance.TextOptions.HotkeyPrefix = DevExpress.Utils.HKeyPrefix.Show;
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.ClientSize = new System.Drawing.Size(605, 185);
      this.Controls.Add(this.DictionaryButton);
      this.Controls.Add(this.TranslatorLookUpEdit);
      this.Controls.Add(this.TranslatorLabel);
      this.Controls.Add(this.TargetLanguagesLookUpEdit);
      this.Controls.Add(this.SourceLanguagesLookUpEdit);
      this.Controls.Add(this.SourceLanguageLabel);
      this.Controls.Add(this.TargetLanguageLabel);
      this.Controls.Add(this.OKButton);
      this.Controls.Add(this.CloseButton);
      this.Controls.Add(this.TableLayoutPanel);
      this.Controls.Add(this.Logo);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.Icon = global::telteZo.Properties.Resources.Logo;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.MinimumSize = new System.Drawing.Size(540, 185);
      this.Name = "AITranslationForm";
      this.Padding = new System.Windows.Forms.Padding(5);
      this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
      this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
      this.Text = "AI Translation";
      this.Load += new System.EventHandler(this.AITranslationForm_Load);
      this.Shown += new System.EventHandler(this.AITranslationForm_Shown);
      this.TableLayoutPanel.ResumeLayout(false);
      this.TableLayoutPanel.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.TargetOptions.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.ScopeOptions.Properties)).EndInit();
      this.InclosuresFlowPanel.ResumeLayout(false);
      this.InclosuresFlowPanel.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.IncludeNotesPagesCheckBox.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.Logo)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.SourceLanguagesLookUpEdit.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.TargetLanguagesLookUpEdit.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.TranslatorLookUpEdit.Properties)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
