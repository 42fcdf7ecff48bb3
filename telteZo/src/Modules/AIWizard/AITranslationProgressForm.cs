/*
 * Translates the text of the active PowerPoint presentation, or of a saved copy of it, with an AI
 * provider, and shows progress while it runs. The constructor picks the source and target
 * presentations and sets up the UI. The Shown handler then runs TranslateAsync, which collects the
 * findings, extracts their HTML, sends the ones to translate to the provider and maps the results
 * back. Provider progress events update the texts bar. FillInTranslation writes the translations
 * into the slides, either when the user accepts or automatically. The closing handlers use the
 * shared flags translationInProgress, translationIsSaved and isTranslationCancelled to decide
 * whether to ask for confirmation, delete the temporary copy, re-enable PowerPoint windows and
 * restore the initial view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Alphaleonis.Win32.Filesystem;
using DevExpress.XtraEditors;
using telteZo.Core;
using telteZo.Helpers;
using telteZo.Modules.AIWizard.Findings;
using telteZo.Properties;
using telteZo.Resources;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Application = Microsoft.Office.Interop.PowerPoint.Application;
using Form = System.Windows.Forms.Form;
using Task = System.Threading.Tasks.Task;

namespace telteZo.Modules.AIWizard
{
    using Presentation = Microsoft.Office.Interop.PowerPoint.Presentation;
    public partial class AITranslationProgressForm : DevExpress.XtraEditors.XtraForm
    {
        private static readonly CustomizableResourceManager resources = new CustomizableResourceManager(typeof(telteZo.Resources.Modules.AIWizard.AITranslationProgressForm));

        private readonly Application pptApp;

        private readonly AIProvider aiProvider;
        private readonly string sourceLanguageCode;
        private readonly string targetLanguageCode;
        private readonly EScope scope = EScope.EntirePresentation;
        private readonly ETarget target;
        private readonly bool includeNotes;
        private readonly bool automaticAcception;

        public event EventHandler<AIWizardErrorEventArgs> ErrorOccurred;
        public event Action EnableTranslationRemoveDropItems;

        /// <summary>
        /// The view type that FormClosed restores on the active window when the form closes.
        /// </summary>
        private PpViewType initialView = PpViewType.ppViewNormal;

        /// <summary>
        /// Created lazily by AllFindings or SelTextRanges and disposed in Dispose. Its
        /// paragraph-splitting flag is captured when it is created, so changing
        /// splitTextIntoParagraphs later does not affect it.
        /// </summary>
        private AIWizardFindings aiWizardFindings;

        /// <summary>
        /// Findings for every text range in the target presentation, so the ranges belong to the
        /// copy when the target is PresentationCopy and to the active presentation otherwise.
        /// </summary>
        private List<TextRangeFinding> AllFindings
        {
            get
            {
                if (aiWizardFindings == null)
                {
                    aiWizardFindings = new AIWizardFindings(splitTextIntoParagraphs);
                }
                return aiWizardFindings.GetAll(translationTargetPresentation);
            }
        }

        /// <summary>
        /// Findings for the current selection only; used when scope is not EntirePresentation.
        /// </summary>
        private List<TextRangeFinding> SelTextRanges
        {
            get
            {
                if (aiWizardFindings == null)
                {
                    aiWizardFindings = new AIWizardFindings(splitTextIntoParagraphs);
                }
                return aiWizardFindings.GetSelected();
            }
        }

        /// <summary>
        /// Empty means no copy name has been generated yet; the getter fills it on first use.
        /// </summary>
        private string presentationCopyFileName = string.Empty;
        public string PresentationCopyFileName
        {
            get
            {
                // The name is built once, so the constructor's SaveCopyAs and the following Open
                // see the same yyMMddHHmmss timestamp even if a second passes between the two
                // calls.
                if (presentationCopyFileName == string.Empty)
                {
                    presentationCopyFileName = Path.Combine(Paths.Temp, $@"aitrans_{DateTime.Now.ToString("yyMMddHHmmss")}.pptx");
                }
                return presentationCopyFileName;
            }
        }

        /// <summary>
        /// The presentation that was active when the form was built. FillInTranslation uses its
        /// window to place the copy beside it.
        /// </summary>
        private readonly Presentation translationSourcePresentation;
        /// <summary>
        /// Either the same object as the source or a windowless copy opened from the temp file. All
        /// findings and edits refer to this one.
        /// </summary>
        private readonly Presentation translationTargetPresentation;

        /// <summary>
        /// A placeholder presentation that is kept open while the translated copy is closed and
        /// reopened. It is closed and deleted in FillInTranslation's finally block.
        /// </summary>
        private readonly string dummyPresentationFileName = Path.Combine(Paths.Temp, "rendavo_dummy.pptx");

        /// <summary>
        /// Chooses paragraph-wise HTML extraction and writing (true) or whole-range extraction and
        /// writing (false). The same mode must be used for both reading and writing.
        /// </summary>
        private bool splitTextIntoParagraphs = true;

        /// <summary>
        /// Set for the duration of TranslateAsync. FormClosing reads it to decide between asking to
        /// cancel and asking to discard.
        /// </summary>
        private bool translationInProgress = false;
        /// <summary>
        /// Set by FillInTranslation just before Close, so FormClosing skips the discard prompt.
        /// </summary>
        private bool translationIsSaved = false;
        /// <summary>
        /// Set when the user cancels, discards or the call fails. FormClosed then deletes the copy,
        /// and FormClosing closes without asking.
        /// </summary>
        private bool isTranslationCancelled = false;

        /// <summary>
        /// The filtered findings in document order, including those with DoTranslation false. The
        /// result mapping in TranslateAsync depends on this order.
        /// </summary>
        private List<TextRangeFinding> textFindings;

        /// <summary>
        /// Number of findings with DoTranslation set. It is the denominator of the texts progress
        /// bar.
        /// </summary>
        private int textsTotalCount;
        /// <summary>
        /// Sum of the completed chunks reported by the provider.
        /// </summary>
        private int textsCounter;

        private CancellationTokenSource translationCancellationTokenSource;

        private TranslationSettings translationSettings;
        private Translator translator;

        public AITranslationProgressForm(AIProvider aiProvider, TranslationSettings translationSettings, Translator translator, string sourceLanguageCode, string targetLanguageCode, EScope scope, ETarget target, PpViewType initialView, bool includeNotes, bool automaticAcception = false)
        {
            InitializeComponent();

            this.aiProvider = aiProvider;
            // Subscribed here and removed in FormClosed, so progress events reach only this form
            // while it is open.
            this.aiProvider.ProgressChanged += AiProvider_ProgressChanged;

            this.translationSettings = translationSettings;
            this.translator = translator;

            this.sourceLanguageCode = sourceLanguageCode;
            this.targetLanguageCode = targetLanguageCode;
            this.scope = scope;
            this.target = target;

            this.initialView = initialView;

            this.includeNotes = includeNotes;

            this.automaticAcception = automaticAcception;

            pptApp = PowerPointHelpers.PptApp;

            translationSourcePresentation = pptApp.ActivePresentation;
            // For a copy target, the active presentation is saved to the temp file and reopened
            // read-write, not untitled and without a window, so the user's original stays
            // untouched until FillInTranslation shows the result.
            if (target == ETarget.PresentationCopy)
            {
                pptApp.ActivePresentation.SaveCopyAs(PresentationCopyFileName, PpSaveAsFileType.ppSaveAsDefault, MsoTriState.msoTriStateMixed);
                translationTargetPresentation = pptApp.Presentations.Open(presentationCopyFileName, MsoTriState.msoFalse, MsoTriState.msoFalse, MsoTriState.msoFalse);
            }
            else { translationTargetPresentation = pptApp.ActivePresentation; }

            Logo.Image = UiHelpers.GetLogo(this.Handle);

            Text = resources.GetString("AITranslationProgressForm_Text");
            TranslationInProgressPanel.Caption = resources.GetString("TranslationInitializing_Text");
            TranslationInProgressPanel.Description = resources.GetString("TranslationInitializingDescription_Text");
            // The button starts as a close button. While translation runs, clicking it closes the
            // form, which goes through the cancel confirmation in FormClosing.
            TranslationButton.Text = resources.GetString("CloseButton_Text");
            TranslationButton.ToolTip = resources.GetString("CloseButton_ToolTip");
            TranslationButton.ToolTipTitle = resources.GetString("CloseButton_ToolTipTitle");

            DisclaimerLabel.Text = resources.GetString("DisclaimerLabel_Text");

            SlidesProgressBar.Properties.ShowTitle = true;
            SlidesProgressBar.Properties.PercentView = false;
            SlidesProgressBar.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            // The slides bar shows 0 of an unknown total until progress arrives.
            SlidesProgressBar.Properties.DisplayFormat.FormatString = String.Format(resources.GetString("ProgressSlides_Text"), @"0", "?");

            TextsProgressBar.Properties.ShowTitle = true;
            TextsProgressBar.Properties.PercentView = false;
            TextsProgressBar.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            TextsProgressBar.Properties.DisplayFormat.FormatString = String.Format(resources.GetString("ProgressTexts_Text"), @"0", "?");
        }

        private void AITranslationProgressForm_Load(object sender, EventArgs e)
        {
        }

        private async void AITranslationProgressForm_Shown(object sender, EventArgs e)
        {

            // When translating in place, the PowerPoint windows are disabled so the presentation
            // cannot be edited while its ranges are read and rewritten. FormClosing re-enables
            // them. A copy is opened without a window, so the user may keep working.
            if (target != ETarget.PresentationCopy) { PowerPointHelpers.DisableAllWindows(); }
            // Lets the form paint before the long-running translation starts.
            System.Windows.Forms.Application.DoEvents();

            try
            {
                await TranslateAsync();
                // Cancellation inside TranslateAsync is swallowed there, so this flag is the only
                // signal that the user stopped the run. Closing now passes FormClosing without a
                // prompt and lets FormClosed delete the copy.
                if (isTranslationCancelled) { this.Close(); return; }

                if (this.InvokeRequired)
                {
                    this.Invoke(new Action(() =>
                    {
                        ShowTranslationFinished();
                    }));
                }
                else
                {
                    ShowTranslationFinished();
                }

                // With automatic acceptance the user is not asked; the translations are written
                // and the form closes at once.
                if (automaticAcception)
                {
                    FillInTranslation();
                }
            }
            catch (OperationCanceledException canceledEx)
            {
                ErrorOccurred?.Invoke(this, new AIWizardErrorEventArgs(canceledEx));
            }
            catch (Exception ex)
            {
                UiHelpers.LogError("Translation call failed!");
                UiHelpers.LogError(ex);
                UiHelpers.ShowError("Translation call failed! \n " + ex.Message, FormLocation.NearCursor);
                // Setting the flag before Close makes FormClosing skip its prompts and makes
                // FormClosed remove the temporary copy.
                isTranslationCancelled = true;
                Close(); 
            }
        }

        private void AITranslationProgressForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Already cancelled or discarded: close without asking again.
            if (isTranslationCancelled)
            {
                e.Cancel = false;
            }
            else
            {
                // Still translating: OK cancels the token and marks the run cancelled. Cancel
                // keeps the form open.
                if (translationInProgress)
                {
                    if (UiHelpers.ShowMessageBox(resources.GetString("ConfirmCancelTranslationMessage"), MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, FormLocation.NearCursor, false) == DialogResult.OK)
                    {
                        isTranslationCancelled = true;
                        translationCancellationTokenSource.Cancel();
                        // If the translation is still running, the close is refused. When
                        // TranslateAsync then ends, its finally clears translationInProgress, and
                        // the Shown handler closes the form again through the
                        // isTranslationCancelled path.
                        e.Cancel = translationInProgress;
                    }
                    else { e.Cancel = true; }
                }
                else if (!translationIsSaved)
                {
                    if (UiHelpers.ShowMessageBox(resources.GetString("ConfirmNotSavingTranslationMessage"), MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, FormLocation.NearCursor, false) == DialogResult.Cancel)
                    {
                        e.Cancel = true;
                    }
                    else
                    {
                        e.Cancel = false;
                        isTranslationCancelled = true;
                    }
                }
            }
            // Runs only when the close goes ahead and the presentation was edited in place,
            // undoing DisableAllWindows from the Shown handler and returning focus to PowerPoint.
            if (!e.Cancel && target != ETarget.PresentationCopy)
            {
                PowerPointHelpers.EnableAllWindows();
                WindowHelpers.FocusWindow((IntPtr)pptApp.HWND);
            }
        }

        private void AITranslationProgressForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Only a cancelled or discarded run removes the temp copy. After acceptance
            // FillInTranslation has already closed the copy and deleted its file.
            if (isTranslationCancelled)
            {
                try
                {
                    if (target == ETarget.PresentationCopy)
                    {
                        if (translationTargetPresentation != null)
                        {
                            // The full name is read before Close, because the presentation object
                            // cannot be queried after it is closed.
                            string presentationFullName = translationTargetPresentation.FullName;
                            translationTargetPresentation.Close();
                            File.Delete(presentationFullName);
                        }
                    }
                }
                catch (Exception ex)
                {
                    UiHelpers.LogError("Clean up after translation failed");
                    UiHelpers.LogError(ex);
                }
            }
            // Raised on every close, whether the run was accepted, cancelled or failed.
            EnableTranslationRemoveDropItems?.Invoke();

            // restore the view the presentation window had when the form was opened
            DocumentWindow activeWindow = null;
            try
            {
                activeWindow = PowerPointHelpers.PptApp.ActiveWindow;
                if (activeWindow.ViewType != initialView) { activeWindow.ViewType = initialView; }
            }
            finally
            {
                if (activeWindow != null) { System.Runtime.InteropServices.Marshal.ReleaseComObject(activeWindow); }
            }

            aiProvider.ProgressChanged -= AiProvider_ProgressChanged;
        }

        /// <summary>
        /// Collects the findings for the chosen scope, stores source HTML and edge whitespace for
        /// each one to translate, sends those to the provider in one call and writes each result's
        /// text, with the original whitespace restored, into TranslationHtml. Cancellation is
        /// logged and not rethrown; other exceptions propagate to the Shown handler.
        /// </summary>
        private async Task TranslateAsync()
        {
            try
            {
                translationInProgress = true;

                var result = pptApp.ActiveWindow.Selection.Type;
                Predicate<TextRangeFinding> filterTextFindings = FilterTextFindings;
                if (scope == EScope.EntirePresentation)
                {
                    // Only plain text-range findings, plus speaker notes when includeNotes is set,
                    // are kept (see FilterTextFindings).
                    textFindings = AllFindings.FindAll(tf => filterTextFindings(tf));
                }
                else
                {
                    textFindings = SelTextRanges.FindAll(tf => filterTextFindings(tf));
                }

                textsTotalCount = textFindings.Count(tf => tf.DoTranslation);
                textsCounter = 0;

                if (this.InvokeRequired)
                {
                    this.Invoke(new Action(() =>
                    {
                        ShowTranslationStarted();
                    }));
                }
                else
                {
                    ShowTranslationStarted();
                }

                // text ranges for translations
                foreach (TextRangeFinding textRangeFinding in textFindings)
                {
                    // Findings to translate get their source HTML and the whitespace that
                    // surrounds it, so the whitespace can be put back around the AI output.
                    if (textRangeFinding.DoTranslation)
                    {
                        Microsoft.Office.Core.TextRange2 textRange = textRangeFinding.TextRange.TextRange;

                        string sourceTextHtml = string.Empty;
                        if (splitTextIntoParagraphs)
                        {
                            // Paragraph mode also passes the provider's FindingsInContext setting
                            // to the HTML extraction.
                            sourceTextHtml = Helpers.GetHtmlFromParagraph(textRange, aiProvider.FindingsInContext);
                        }
                        else
                        {
                            sourceTextHtml = Helpers.GetHtmlFromTextRange(textRange);
                        }
                        textRangeFinding.SourceTextHtml = sourceTextHtml;

                        textRangeFinding.StartingWhiteSpaces = Helpers.GetStartingWhiteSpaces(sourceTextHtml);
                        textRangeFinding.TrailingWhiteSpaces = Helpers.GetTrailingWhiteSpaces(sourceTextHtml);
                    }
                    else
                    {
                        // Findings not to translate carry their plain text as both source and
                        // translation, so FillInTranslation writes them back unchanged.
                        textRangeFinding.SourceTextHtml = textRangeFinding.Text;
                        textRangeFinding.TranslationHtml = textRangeFinding.Text;
                    }
                }

                var textRangesFindingsToTranslate = textFindings.FindAll(tf => tf.DoTranslation);
                translationCancellationTokenSource = new CancellationTokenSource();
                // Only the findings to translate are sent, with a single target language, so each
                // result is expected to line up with them in order.
                List<TranslationResult> translations = await aiProvider.TranslationAsync(translationCancellationTokenSource.Token, translator, textRangesFindingsToTranslate, sourceLanguageCode, new List<string> { targetLanguageCode }, ETextFormat.Html, translationSettings.AllPredefinedTranslations);

                // The results are indexed over the translated findings only, while textFindings
                // also holds skipped ones. skip counts the skipped findings passed so far.
                // Example: if the DoTranslation flags are [true, false, true], result 0 maps to
                // finding 0; for result 1, finding 1 is skipped (skip = 1), so it maps to finding
                // 2.
                int skip = 0;
                for (int i = 0; i < translations.Count(); i++)
                {
                    TranslationResult tr = translations[i];
                    TextRangeFinding tf = textFindings[i + skip];
                    while (tf.DoTranslation == false)
                    {
                        skip++;
                        tf = textFindings[i + skip];
                    }
                    if (tr != null && tf != null)
                    {
                        // With one target language there is normally one translation; if there are
                        // several, the last one written wins.
                        foreach (Translation translation in tr.Translations)
                        {
                            string localHTML = Helpers.AddStartingWhiteSpaces(translation.Text, tf.StartingWhiteSpaces);
                            localHTML = Helpers.AddTrailingWhiteSpaces(localHTML, tf.TrailingWhiteSpaces);
                            tf.TranslationHtml = localHTML;
                        }
                    }
                }
            }
            catch (OperationCanceledException operationCanceledEx) { UiHelpers.LogError("User stopped translation process"); UiHelpers.LogError(operationCanceledEx); } // user stopped process
            catch (Exception) { throw; }
            finally
            {
                translationInProgress = false;
            }
        }

        /// <summary>
        /// Compares exact runtime types, so subclasses of TextRangeFinding other than
        /// SpeechNotesFinding are excluded, and notes pass only when includeNotes is set.
        /// </summary>
        private bool FilterTextFindings(TextRangeFinding tr)
        {
            return tr.GetType() == typeof(TextRangeFinding) || (includeNotes && tr.GetType() == typeof(SpeechNotesFinding));
        }

        private void TranslationButton_Click(object sender, EventArgs e)
        {
            // During translation the button acts as Close, which triggers the cancel prompt;
            // afterwards it accepts and writes the results.
            if (translationInProgress)
            {
                this.Close();
            }
            else
            {
                FillInTranslation();
            }
        }

        /// <summary>
        /// Writes each finding's translation, or its source HTML when the translation is empty,
        /// back into its text range. It updates the finding's Text from the result and releases the
        /// range. For a copy target it then saves, closes and reopens the copy as an untitled
        /// presentation. Finally it marks the translation saved and closes the form.
        /// </summary>
        private void FillInTranslation()
        {
            Presentation translationPresentation = null;
            Presentation translationPresentationOpened = null;

            try
            {
                Cursor.Current = Cursors.WaitCursor;
                System.Windows.Forms.Application.DoEvents();

                // Slide-copy mode first removes old translation tags, then duplicates the slides.
                // The original slides, whose ranges the findings point at, receive the
                // translation, and the duplicates keep the source text.
                if (target == ETarget.SlideCopy)
                {
                    Helpers.DeleteTranslationTags(pptApp.ActivePresentation);
                    DuplicateSelectedSlides();
                }

                foreach (TextRangeFinding textRangeFinding in textFindings)
                {
                    Microsoft.Office.Core.TextRange2 textRange = textRangeFinding.TextRange.TextRange;
                    string translationHtml = textRangeFinding.TranslationHtml;
                    // A finding whose result was missing or empty keeps its source text instead of
                    // being cleared.
                    if (string.IsNullOrEmpty(translationHtml)) { translationHtml = textRangeFinding.SourceTextHtml; }
                    if (splitTextIntoParagraphs)
                    {
                        Helpers.SetParagraphFromHtml(textRange, translationHtml);
                    }
                    else
                    {
                        Helpers.SetTextRangeFromHtml(textRange, translationHtml);
                    }
                    textRangeFinding.Text = textRange.Text;
                    Marshal.ReleaseComObject(textRange);
                }

                if (target == ETarget.PresentationCopy)
                {
                    // The source window handle is looked up before the copy is reopened. If that
                    // lookup throws, hwnd stays zero and the window placement below is skipped.
                    IntPtr hwnd = IntPtr.Zero;
                    try
                    {
                        var test = translationSourcePresentation.Name;
                        hwnd = (IntPtr)translationSourcePresentation.Application.HWND;
                    }
                    catch (Exception ex)
                    {
                        var msg = ex.Message;
                    }

                    if (File.Exists(dummyPresentationFileName))
                    {
                        translationPresentation = pptApp.Presentations.Open(dummyPresentationFileName, MsoTriState.msoFalse, MsoTriState.msoFalse, MsoTriState.msoFalse);
                    }
                    else
                    {
                        translationPresentation = pptApp.Presentations.Add(MsoTriState.msoFalse);
                        translationPresentation.SaveAs(Path.Combine(dummyPresentationFileName), PpSaveAsFileType.ppSaveAsDefault, MsoTriState.msoTriStateMixed);
                    }

                    // The copy is saved and closed, then reopened untitled with a window, and its
                    // file is deleted. Saved is set to false so that PowerPoint asks where to save
                    // it when it is closed.
                    translationTargetPresentation.Save();
                    string presentationCopyFileName = translationTargetPresentation.FullName;
                    translationTargetPresentation.Close();

                    translationPresentationOpened = pptApp.Presentations.Open(presentationCopyFileName, MsoTriState.msoFalse, MsoTriState.msoTrue, MsoTriState.msoTrue);
                    translationPresentationOpened.Saved = MsoTriState.msoFalse;
                    File.Delete(presentationCopyFileName);

                    // Splits the working area into halves. Example: a 1920-pixel-wide area puts
                    // the source window at x 0 and the copy window at x 960, each 960 wide and
                    // full height.
                    if (hwnd != IntPtr.Zero)
                    {
                        Screen screen = Screen.FromHandle(hwnd);
                        IntPtr copyHwnd = (IntPtr)translationPresentationOpened.Application.HWND;

                        int screenWidth = screen.WorkingArea.Width;
                        int screenHeight = screen.WorkingArea.Height;

                        MoveWindow(hwnd, 0, 0, screenWidth / 2, screenHeight, true);
                        MoveWindow(copyHwnd, (screenWidth / 2), 0, screenWidth / 2, screenHeight, true);
                    }
                }
                // Set before Close so FormClosing does not ask about discarding, and FormClosed
                // does not delete the copy.
                translationIsSaved = true;

                this.Close();
            }
            finally
            {
                if (translationPresentationOpened != null)
                {
                    Marshal.ReleaseComObject(translationPresentationOpened);
                }
                if (translationPresentation != null)
                {
                    // Errors while removing the dummy presentation are ignored, so the cursor is
                    // still reset below.
                    try
                    {
                        translationPresentation.Close();
                        File.Delete(dummyPresentationFileName);
                        Marshal.ReleaseComObject(translationPresentation);
                    }
                    catch {  }
                }

                Cursor.Current = Cursors.Default;
                System.Windows.Forms.Application.DoEvents();
            }
        }

        /// <summary>
        /// Pairs each slide in scope with a duplicate tagged "source" placed before it, and tags
        /// the original with the target language code. It works on the selected slides, on the
        /// slide holding the selected shapes or text, or on all slides for EntirePresentation.
        /// </summary>
        private void DuplicateSelectedSlides()
        {
            DocumentWindow window = null;
            Selection selection = null;
            SlideRange slideRange = null;
            Slide currentSlide = null;
            SlideRange duplicateSlideRange = null;
            Presentation presentation = null;
            Slide slide = null;
            try
            {
                window = PowerPointHelpers.PptApp.ActiveWindow;
                selection = window.Selection;
                slideRange = selection.SlideRange;

                if (scope == EScope.EntirePresentation)
                {
                    // Walks from the last slide to the first, so that each inserted duplicate does
                    // not shift the indices of the slides still to process. Example with 3 slides:
                    // i = 3 duplicates slide 3 to position 4, then MoveTo(3) puts the copy at 3
                    // and the original at 4.
                    for (int i = PowerPointHelpers.PptApp.ActivePresentation.Slides.Count; i >= 1; i--)
                    {
                        currentSlide = PowerPointHelpers.PptApp.ActivePresentation.Slides[i];
                        duplicateSlideRange = currentSlide.Duplicate();
                        currentSlide.Tags.Add("RENDAVO_TRANSLATION_LANGUAGE", targetLanguageCode);
                        duplicateSlideRange[1].Tags.Add("RENDAVO_TRANSLATION_LANGUAGE", "source");
                        // Duplicate inserts the copy right after the original. Moving it to the
                        // original's old index puts the source copy first and the slide to
                        // translate after it.
                        duplicateSlideRange[1].MoveTo(i);
                        Marshal.ReleaseComObject(currentSlide);
                    }
                }
                else
                {
                    PpSelectionType selectionType = selection.Type;

                    switch (selectionType)
                    {
                        case PpSelectionType.ppSelectionSlides:
                            foreach (Slide slideItem in slideRange)
                            {
                                duplicateSlideRange = slideItem.Duplicate();
                                slideItem.Tags.Add("RENDAVO_TRANSLATION_LANGUAGE", targetLanguageCode);
                                duplicateSlideRange[1].Tags.Add("RENDAVO_TRANSLATION_LANGUAGE", "source");
                                duplicateSlideRange[1].MoveTo(slideItem.SlideIndex);
                                Marshal.ReleaseComObject(slideItem);
                            }
                            break;
                        case PpSelectionType.ppSelectionShapes:
                            // The slide is fetched again by index from the presentation, and the
                            // "source" copy is placed before it as in the whole-presentation case.
                            currentSlide = slideRange[1];
                            presentation = PowerPointHelpers.PptApp.ActivePresentation;
                            slide = presentation.Slides[currentSlide.SlideIndex];
                            duplicateSlideRange = slide.Duplicate();
                            slide.Tags.Add("RENDAVO_TRANSLATION_LANGUAGE", targetLanguageCode);
                            duplicateSlideRange[1].Tags.Add("RENDAVO_TRANSLATION_LANGUAGE", "source");
                            duplicateSlideRange[1].MoveTo(slide.SlideIndex);
                            break;
                        case PpSelectionType.ppSelectionText:
                            currentSlide = slideRange[1];
                            presentation = PowerPointHelpers.PptApp.ActivePresentation;
                            slide = presentation.Slides[currentSlide.SlideIndex];
                            duplicateSlideRange = slide.Duplicate();
                            slide.Tags.Add("RENDAVO_TRANSLATION_LANGUAGE", targetLanguageCode);
                            duplicateSlideRange[1].Tags.Add("RENDAVO_TRANSLATION_LANGUAGE", "source");
                            duplicateSlideRange[1].MoveTo(slide.SlideIndex);
                            break;
                    }
                }
            }
            finally
            {
                // Only the references still held by these variables are released. In the
                // whole-presentation loop, each duplicate range but the last is reassigned without
                // being released here.
                if (duplicateSlideRange != null) { Marshal.ReleaseComObject(duplicateSlideRange); }
                if (slide != null) { Marshal.ReleaseComObject(slide); }
                if (currentSlide != null) { Marshal.ReleaseComObject(currentSlide); }
                if (slideRange != null) { Marshal.ReleaseComObject(slideRange); }
                if (selection != null) { Marshal.ReleaseComObject(selection); }
                if (presentation != null) { Marshal.ReleaseComObject(presentation); }
                if (window != null) { Marshal.ReleaseComObject(window); }
            }
        }

        /// <summary>
        /// The provider may report from another thread, so the update is marshalled to the UI
        /// thread when needed.
        /// </summary>
        private void AiProvider_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Action(() =>
                {
                    ShowProgress(e.CompletedChunks);
                }));
            }
            else
            {
                ShowProgress(e.CompletedChunks);
            }
        }

        private void ShowTranslationStarted()
        {
            TranslationInProgressPanel.Caption = resources.GetString("TranslationInProgress_Text");
            TranslationInProgressPanel.Description = resources.GetString("TranslationInProgressDescription_Text");
            // The resource text is wrapped in quotes so the bar's custom display format shows it
            // as literal text. string.Format then substitutes the counter and the total. The
            // position is a percentage, for example 7 of 20 texts gives 35.
            TextsProgressBar.Properties.DisplayFormat.FormatString = "'" + resources.GetString("ProgressTexts_Text") + "'"; ;
            TextsProgressBar.Properties.DisplayFormat.FormatString = string.Format(TextsProgressBar.Properties.DisplayFormat.FormatString, textsCounter, textsTotalCount);
            if (textsTotalCount > 0) { TextsProgressBar.Position = textsCounter * 100 / textsTotalCount; };
        }

        private void ShowProgress(int processedTranslationsCount)
        {
            // CompletedChunks is added to the running total, so each event reports an increment,
            // not a cumulative count.
            textsCounter += processedTranslationsCount;
            TextsProgressBar.Properties.DisplayFormat.FormatString = "'" + resources.GetString("ProgressTexts_Text") + "'"; ;
            TextsProgressBar.Properties.DisplayFormat.FormatString = string.Format(TextsProgressBar.Properties.DisplayFormat.FormatString, textsCounter, textsTotalCount);
            TextsProgressBar.Position = textsCounter * 100 / textsTotalCount;
            // Pumps messages so the bar repaints while the translation is running.
            System.Windows.Forms.Application.DoEvents();
        }

        /// <summary>
        /// Turns the close button into the accept button, whose click runs FillInTranslation.
        /// </summary>
        private void ShowTranslationFinished()
        {
            TranslationInProgressPanel.Caption = resources.GetString("TranslationInProgressFinished_Text");
            TranslationInProgressPanel.Description = resources.GetString("TranslationInProgressDescriptionFinished_Text");
            TranslationInProgressPanel.ForeColor = System.Drawing.Color.White;
            TranslationButton.Text = resources.GetString("AcceptButton_Text");
            TranslationButton.ToolTip = resources.GetString("AcceptButton_ToolTip");
            TranslationButton.ToolTipTitle = resources.GetString("AcceptButton_ToolTipTitle");
            System.Windows.Forms.Application.DoEvents();
        }

        /// <summary>
        /// Win32 MoveWindow from user32, used to place the source and copy windows side by side.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "MoveWindow")]
        private static extern bool MoveWindow(IntPtr hWnd, int X, int Y, int nWidth, int nHeight, bool bRepaint);
    }
}
