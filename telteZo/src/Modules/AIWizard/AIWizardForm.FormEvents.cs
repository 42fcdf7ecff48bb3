/*
 * Drives the AI wizard dialog over PowerPoint, from opening to closing, and keeps its prompt tree
 * in sync with the user's prompt XML. On load it records PowerPoint's current selection, sets the
 * option controls without firing their handlers, builds the prompt tree and binds the model and
 * parameter lookups. On shown it disables PowerPoint's windows, remembers the view type and
 * collects the text ranges to work on. Accept, Skip and Back step through consideredTextRanges via
 * the shared index currentTextRange, and ShowConsideredText redraws the source, highlights and
 * buttons for the range at that index. On closing the windows are re-enabled, and once closed the
 * view type and original selection are restored. Every COM object fetched from PowerPoint is
 * released in a finally block.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraRichEdit;

using telteZo.Core;
using telteZo.Forms;
using telteZo.Helpers;
using System;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;

using Office = Microsoft.Office.Core;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Interop.PowerPoint;
using telteZo.Modules.AIWizard.Findings;

namespace telteZo.Modules.AIWizard
{
    public partial class AIWizardForm : XtraForm
    {
        /// <summary>
        /// PreserveSelection runs first so the recorded selection is the one PowerPoint had when
        /// the form opened, before anything else can move it. SelectPreservedObjects puts it back
        /// after the form closes.
        /// </summary>
        private void AIWizardForm_Load(object sender, EventArgs e)
        {
            PreserveSelection();

            // Each checkbox handler is detached while Checked is set from its stored field and
            // attached again afterwards. Setting the value in code therefore never runs the change
            // handler during load.
            this.IncludeTitlesCheckbox.CheckedChanged -= IncludeTitlesCheckbox_CheckedChanged;
            this.IncludeTitlesCheckbox.Checked = includeTitles;
            this.IncludeTitlesCheckbox.CheckedChanged += IncludeTitlesCheckbox_CheckedChanged;

            this.IncludeSlideContentCheckBox.CheckedChanged -= IncludeSlideContentCheckBox_CheckedChanged;
            this.IncludeSlideContentCheckBox.Checked = includeSlideContent;
            this.IncludeSlideContentCheckBox.CheckedChanged += IncludeSlideContentCheckBox_CheckedChanged;

            this.IncludeNotesPagesCheckBox.CheckedChanged -= IncludeNotesPagesCheckBox_CheckedChanged;
            this.IncludeNotesPagesCheckBox.Checked = includeNotesPages;
            this.IncludeNotesPagesCheckBox.CheckedChanged += IncludeNotesPagesCheckBox_CheckedChanged;

            // The scope handler stays detached until after the settings read below, so neither the
            // index assignment nor PopulatePrompts or UpdateButtons can trigger scope-change
            // handling.
            this.ScopeOptions.SelectedIndexChanged -= ScopeOptions_SelectedIndexChanged;
            // Index 1 is used when the whole presentation is to be edited, index 0 in every other
            // case.
            if (editEntirePresentation)
            {
                this.ScopeOptions.SelectedIndex = 1;
            }
            else
            {
                this.ScopeOptions.SelectedIndex = 0;
            }

            PopulatePrompts();

            UpdateButtons();

            // When the setting is missing, the default false is used and the selection-extension
            // question is asked again.
            doNotAskAgainForSelectionExtension = Settings.Read("AIWizardSelectionExtensionDoNotAsk", false);

            this.ScopeOptions.SelectedIndexChanged += ScopeOptions_SelectedIndexChanged;

            // The width is fitted only after the selected index is set, so the measured size
            // reflects the final content.
            ScopeOptions.Width = ScopeOptions.CalcBestSize().Width;

            // set client and model deployment selection control
            this.ModelDeploymentsLookUp.Properties.ShowHeader = false;
            // Both the display and the value come from the ListBoxEntry member of each client in
            // WizardClients.
            this.ModelDeploymentsLookUp.Properties.DataSource = aiProvider.WizardClients;
            this.ModelDeploymentsLookUp.Properties.DisplayMember = "ListBoxEntry";
            this.ModelDeploymentsLookUp.Properties.ValueMember = "ListBoxEntry";
            // ForceInitialize followed by PopulateColumns creates a column for each field of the
            // data items. The loop below then hides every column except ListBoxEntry, so the
            // drop-down shows a single column.
            this.ModelDeploymentsLookUp.Properties.ForceInitialize();
            this.ModelDeploymentsLookUp.Properties.PopulateColumns();
            foreach (DevExpress.XtraEditors.Controls.LookUpColumnInfo column in this.ModelDeploymentsLookUp.Properties.Columns)
            {
                if (column.FieldName != "ListBoxEntry") column.Visible = false;
            }
            // The drop-down height is capped at five rows: eight clients show 5 rows with
            // scrolling, three clients show 3.
            this.ModelDeploymentsLookUp.Properties.DropDownRows = Math.Min(aiProvider.WizardClients.Count, 5);
            // The current client is preselected by its position in WizardClients. If it is not in
            // the list, FindIndex yields -1.
            this.ModelDeploymentsLookUp.ItemIndex = aiProvider.WizardClients.FindIndex(c => c == aiProvider.CurrentWizardClient);
            // With a single client there is nothing to choose, so the lookup is disabled but still
            // shows that client.
            this.ModelDeploymentsLookUp.Enabled = aiProvider.WizardClients.Count > 1;

            // Shows the reasoning, verbosity or temperature controls that the current client's
            // WizardSettings support.
            SetWizardParameterControl();

            // only a single client and no reasoning or verbosity choice and no temperature
            // then do not show the whole settings panel
            if (aiProvider.WizardClients.Count <= 1
                && (!aiProvider.CurrentWizardClient.WizardSettings.SupportsReasoning || aiProvider.CurrentWizardClient.WizardSettings.ReasoningEffortValues.Count <= 1)
                && (!aiProvider.CurrentWizardClient.WizardSettings.SupportsVerbosity || aiProvider.CurrentWizardClient.WizardSettings.VerbosityValues.Count <= 1)
                && !aiProvider.CurrentWizardClient.WizardSettings.SupportsTemperature)
            {
                ModelDeploymentsSwitchPanel.Visible = false;
                ModelDeploymentsSettingsPanel.Visible = false;

            }
            else
            {
                // When there is something to choose, only the outer panel's visibility is set,
                // from modelDeploymentSettingsVisible. The switch and settings panels are left as
                // they are.
                ModelDeploymentsPanel.Visible = modelDeploymentSettingsVisible;

            }
        }

        /// <summary>
        /// Only a Normal close, meaning an item was picked, changes the client. A cancelled popup
        /// keeps the current client and its parameter controls.
        /// </summary>
        private void ModelDeploymentLookUp_Closed(object sender, DevExpress.XtraEditors.Controls.ClosedEventArgs e)
        {
            if (e.CloseMode == DevExpress.XtraEditors.PopupCloseMode.Normal)
            {
                var editor = sender as DevExpress.XtraEditors.LookUpEdit;
                // The selected data row is the WizardClients item bound at load. After switching,
                // the parameter panels are rebuilt for the new client's settings.
                var selectedValue = editor.GetSelectedDataRow() as AIAzureWizardClient;
                aiProvider.CurrentWizardClient = selectedValue;
                SetWizardParameterControl();
            }
        }

        /// <summary>
        /// All four controls are hidden first, so nothing from a previously selected client stays
        /// visible. Reasoning and verbosity take precedence: the temperature panel and
        /// RequestParameterLabel appear only when the client supports neither of them.
        /// </summary>
        private void SetWizardParameterControl()
        {
            this.ReasoningEffortPanel.Visible = false;
            this.VerbosityPanel.Visible = false;
            this.TemperaturePanel.Visible = false;
            this.RequestParameterLabel.Visible = false;

            if (aiProvider.CurrentWizardClient.WizardSettings.SupportsReasoning || aiProvider.CurrentWizardClient.WizardSettings.SupportsVerbosity)
            {
                if (aiProvider.CurrentWizardClient.WizardSettings.SupportsReasoning)
                {
                    ReasoningEffortPanel.Visible = true;
                    // The value list is bound like the model lookup: no header, at most five rows,
                    // the configured default preselected, and the lookup enabled only when there
                    // is more than one value.
                    this.ReasoningEffortLookUp.Properties.ShowHeader = false;
                    this.ReasoningEffortLookUp.Properties.DataSource = aiProvider.CurrentWizardClient.WizardSettings.ReasoningEffortValues;
                    this.ReasoningEffortLookUp.Properties.ForceInitialize();
                    this.ReasoningEffortLookUp.Properties.PopulateColumns();
                    this.ReasoningEffortLookUp.Properties.DropDownRows = Math.Min(aiProvider.CurrentWizardClient.WizardSettings.ReasoningEffortValues.Count, 5);
                    this.ReasoningEffortLookUp.ItemIndex = aiProvider.CurrentWizardClient.WizardSettings.ReasoningEffortValues.FindIndex(s => s == aiProvider.CurrentWizardClient.WizardSettings.ReasoningEffortDefault);
                    this.ReasoningEffortLookUp.Enabled = aiProvider.CurrentWizardClient.WizardSettings.ReasoningEffortValues.Count > 1;
                }
                if (aiProvider.CurrentWizardClient.WizardSettings.SupportsVerbosity)
                {
                    VerbosityPanel.Visible = true;
                    // Same binding pattern as the reasoning lookup, here over VerbosityValues and
                    // VerbosityDefault.
                    this.VerbosityLookUp.Properties.ShowHeader = false;
                    this.VerbosityLookUp.Properties.DataSource = aiProvider.CurrentWizardClient.WizardSettings.VerbosityValues;
                    this.VerbosityLookUp.Properties.ForceInitialize();
                    this.VerbosityLookUp.Properties.PopulateColumns();
                    this.VerbosityLookUp.Properties.DropDownRows = Math.Min(aiProvider.CurrentWizardClient.WizardSettings.VerbosityValues.Count, 5);
                    this.VerbosityLookUp.ItemIndex = aiProvider.CurrentWizardClient.WizardSettings.VerbosityValues.FindIndex(s => s == aiProvider.CurrentWizardClient.WizardSettings.VerbosityDefault);
                    this.VerbosityLookUp.Enabled = aiProvider.CurrentWizardClient.WizardSettings.VerbosityValues.Count > 1;
                }
            }
            else if (aiProvider.CurrentWizardClient.WizardSettings.SupportsTemperature)
            {
                TemperaturePanel.Visible = true;
                this.RequestParameterLabel.Visible = true;
                // The editor holds ten times the configured temperature, for example a default of
                // 0.7 is shown as 7.
                TemperatureEdit.EditValue = aiProvider.CurrentWizardClient.WizardSettings.TemperatureDefault * 10f;
            }
        }
        /// <summary>
        /// PowerPoint's windows are disabled for as long as the wizard is open, and FormClosing
        /// enables them again. Any failure is logged and not rethrown, so the form still opens.
        /// </summary>
        private void AIWizardForm_Shown(object sender, EventArgs e)
        {
            DocumentWindow window = null;
            try
            {
                PowerPointHelpers.DisableAllWindows();

                window = pptApp.ActiveWindow;
                // Recorded so that ResetViewType can return the window to this view after the form
                // closes.
                initialViewType = window.ViewType;
                // Cleared at the start and set again by Accept, Skip and Back once the user has
                // moved off the first text or applied a result.
                isScopeChangeWarningRequired = false;

                CollectConsideredTextRanges(true);
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
            finally
            {
                if (window != null) Marshal.ReleaseComObject(window);
            }
        }

        private void AIWizardForm_Resize(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Undoes the DisableAllWindows call made in Shown and gives focus back to PowerPoint's
        /// main window through its HWND.
        /// </summary>
        private void AIWizardForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            PowerPointHelpers.EnableAllWindows();
            WindowHelpers.FocusWindow((IntPtr)pptApp.HWND);
        }

        /// <summary>
        /// Order matters here. ResetViewType runs before SelectPreservedObjects, so a restored
        /// slide selection switches the window to normal view even if the initial view was
        /// different.
        /// </summary>
        private void AIWizardForm_Closed(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            ClearHighlights();
            ResetViewType();
            SelectPreservedObjects();
        }

        /// <summary>
        /// The selection is stored according to its type: a list of slide indices, a slide index
        /// plus shape Ids, or the TextRange2 itself. Any other selection type leaves all three
        /// fields untouched. Failures are logged, and fields already filled before the failure keep
        /// their values.
        /// </summary>
        private void PreserveSelection()
        {
            DocumentWindow window = null;
            PowerPoint.Selection preservedSelection = null;
            try
            {
                window = pptApp.ActiveWindow;
                preservedSelection = window.Selection;

                switch (preservedSelection.Type)
                {
                    case PowerPoint.PpSelectionType.ppSelectionSlides:
                        // Indices are kept instead of Slide objects, so each Slide can be released
                        // right after its index is read.
                        this.preservedSelectedSlideIndices = new System.Collections.Generic.List<int>();
                        foreach (PowerPoint.Slide slide in preservedSelection.SlideRange)
                        {
                            this.preservedSelectedSlideIndices.Add(slide.SlideIndex);
                            Marshal.ReleaseComObject(slide);
                        }
                        break;
                    case PowerPoint.PpSelectionType.ppSelectionShapes:
                        // PowerPoint collections are 1-based, so [1] is the first slide of the
                        // range, taken as the slide that holds the selected shapes.
                        var preservedSelectionShapeRange = preservedSelection.SlideRange;
                        var preservedSelectionShapeSlide = preservedSelectionShapeRange[1];
                        this.preservedSelectedShapesSlideIndex = preservedSelectionShapeSlide.SlideIndex;
                        this.preservedSelectedShapeIds = new System.Collections.Generic.List<int>();
                        // Shapes are remembered by Id. SelectPreservedObjects later finds them
                        // again by comparing each shape's Id on that slide.
                        foreach (PowerPoint.Shape shape in preservedSelection.ShapeRange)
                        {
                            this.preservedSelectedShapeIds.Add(shape.Id);
                            Marshal.ReleaseComObject(shape);
                        }
                        Marshal.ReleaseComObject(preservedSelectionShapeSlide);
                        Marshal.ReleaseComObject(preservedSelectionShapeRange);
                        break;

                    case PowerPoint.PpSelectionType.ppSelectionText:
                        // The TextRange2 is stored as a live COM object and is not released in the
                        // finally block, because SelectPreservedObjects selects it again later.
                        this.preservedSelectedText = preservedSelection.TextRange2;
                        break;
                }
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
            finally
            {
                if (preservedSelection != null) Marshal.ReleaseComObject(preservedSelection);
                if (window != null) Marshal.ReleaseComObject(window);
            }

        }
        /// <summary>
        /// The selection is restored in a fixed order of precedence: slide indices, then shape Ids,
        /// then the saved text range. There is no catch here, so an error while restoring slides or
        /// shapes reaches the caller. Every COM object acquired is released in the finally block.
        /// </summary>
        private void SelectPreservedObjects()
        {
            PowerPoint.Presentation presentation = null;
            PowerPoint.Slides slides = null;
            PowerPoint.SlideRange preservedSelectedSlides = null;
            PowerPoint.DocumentWindow window = null;
            PowerPoint.View view = null;
            PowerPoint.Selection window_selection = null;
            PowerPoint.Slide currentSlide = null;
            PowerPoint.Shapes currentShapes = null;

            try
            {

                presentation = pptApp.ActivePresentation;
                slides = presentation.Slides;

                window = pptApp.ActiveWindow;
                window_selection = window.Selection;

                if (preservedSelectedSlideIndices != null)
                {
                    // The window is switched to normal view before the saved slide indices are
                    // selected as one range.
                    window.ViewType = PowerPoint.PpViewType.ppViewNormal;
                    int[] indices = preservedSelectedSlideIndices.ToArray();
                    preservedSelectedSlides = presentation.Slides.Range(indices);
                    preservedSelectedSlides.Select();
                }
                // select shapes
                else if (preservedSelectedShapeIds != null)
                {
                    // The existing selection is cleared first, because Select(msoFalse) adds each
                    // matching shape to the selection instead of replacing it.
                    window_selection.Unselect();
                    view = window.View;
                    view.GotoSlide(preservedSelectedShapesSlideIndex);
                    currentSlide = view.Slide;
                    currentShapes = currentSlide.Shapes;
                    foreach (PowerPoint.Shape shape in currentShapes)
                    {
                        if (preservedSelectedShapeIds.Contains(shape.Id))
                        {
                            shape.Select(Office.MsoTriState.msoFalse);

                        }
                        Marshal.ReleaseComObject(shape);
                    }
                }
                else if (preservedSelectedText != null)
                {
                    // Any exception from selecting the saved text range is swallowed, so restoring
                    // text never stops the form from closing.
                    window_selection.Unselect();
                    try
                    {
                        preservedSelectedText.Select();
                    }
                    catch { }

                }
            }
            finally
            {
                // Objects are released roughly in the reverse order of acquisition, and any that
                // were never fetched are skipped.
                if (currentShapes != null) Marshal.ReleaseComObject(currentShapes);
                if (currentSlide != null) Marshal.ReleaseComObject(currentSlide);
                if (window_selection != null) Marshal.ReleaseComObject(window_selection);
                if (view != null) Marshal.ReleaseComObject(view);
                if (window != null) Marshal.ReleaseComObject(window);
                if (preservedSelectedSlides != null) Marshal.ReleaseComObject(preservedSelectedSlides);
                if (slides != null) Marshal.ReleaseComObject(slides);
                if (presentation != null) Marshal.ReleaseComObject(presentation);
            }

        }
        /// <summary>
        /// The view is changed only when a type was recorded in Shown and the window now shows a
        /// different one. initialViewType has no value if Shown failed before recording it.
        /// </summary>
        private void ResetViewType()
        {
            DocumentWindow window = null;
            try
            {
                window = pptApp.ActiveWindow;
                if (initialViewType.HasValue && initialViewType != window.ViewType)
                {
                    window.ViewType = initialViewType.Value;
                }
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
            finally
            {
                if (window != null) Marshal.ReleaseComObject(window);
            }
        }

        /// <summary>
        /// The HTML result stored in ResultText.Tag replaces the text of the current range. Indent
        /// formatting from the current style's Indents.xml is applied only when that file loads.
        /// </summary>
        private void AcceptButton_Click(object sender, EventArgs e)
        {
            var source = consideredTextRange.TextRange.TextRange;
            string htmlResult = ((AIWizardCallValues)ResultText.Tag).Result;

            // set result text
            Helpers.SetTextRangeFromHtml(source, htmlResult);

            // apply indent settings
            var xIndentStyle = FileHelpers.LoadXmlDocumentInCurrentStyle("Indents.xml");
            if (xIndentStyle != null)
            {
                Modules.Indents.Indents.FormatTextFrame(source, xIndentStyle);
            }

            // The range is recorded as changed, and its cached Text is refreshed from the slide
            // after formatting, so it matches what PowerPoint now holds.
            allChangedTextRanges.Add(consideredTextRange);
            consideredTextRange.Text = source.Text;

            source.Select();
            // The accepted text is selected on the slide, then the wizard moves on; after the last
            // range it closes.
            GotoNextConsideredText();

            // if one result was accepted then warn when they switch back
            isScopeChangeWarningRequired = true;
        }
        /// <summary>
        /// Measures the whole text frame that owns the given range, not the range itself. It goes
        /// through the range's Parent to the frame's full TextRange, and returns width then height.
        /// Exceptions propagate after both COM objects are released.
        /// </summary>
        private SizeF GetTextDimensions(Office.TextRange2 textRange)
        {
            PowerPoint.TextFrame2 textFrame = null;
            Office.TextRange2 innerTextRange = null;
            float ch = 0;
            float cw = 0;
            try
            {
                textFrame = (PowerPoint.TextFrame2)textRange.Parent;
                innerTextRange = textFrame.TextRange;
                ch = innerTextRange.BoundHeight;
                cw = innerTextRange.BoundWidth;
            }
            finally
            {
                if (innerTextRange != null) Marshal.ReleaseComObject(innerTextRange);
                if (textFrame != null) Marshal.ReleaseComObject(textFrame);
            }

            return new SizeF(cw, ch);
        }

        private void SkipButton_Click(object sender, EventArgs e)
        {
            // Moves on without changing the slide; when the current range is the last one this
            // closes the form.
            GotoNextConsideredText();

            // if we went to another text then warn when they switch back
            isScopeChangeWarningRequired = true;

        }

        private void BackButton_Click(object sender, EventArgs e)
        {
            GotoPreviousConsideredText();

            // if we went to another text then warn when they switch back
            isScopeChangeWarningRequired = true;
        }

        private void GotoPreviousConsideredText()
        {
            // At the first range (index 0) nothing happens.
            if (currentTextRange != 0)
            {
                currentTextRange--;
                consideredTextRange = consideredTextRanges[currentTextRange];
                ShowConsideredText();
            }
        }

        private void GotoNextConsideredText()
        {
            // Closes the form when no range follows. With 3 ranges at index 2, 2 + 1 >= 3 closes;
            // at index 1 it moves to index 2. An empty list also closes, since 1 >= 0.
            if (currentTextRange + 1 >= consideredTextRanges.Count())
            {
                Hide();
                Close();
            }
            else
            {
                currentTextRange++;
                consideredTextRange = consideredTextRanges[currentTextRange];
                ShowConsideredText();
            }
        }


        private void ShowConsideredText()
        {
            string html = Helpers.GetHtmlFromTextRange(consideredTextRange.TextRange.TextRange);
            SourceText.HtmlText = html;
            SourceText.Tag = html;  // just to keep a copy of the source text to be able to compare when switching slides

            // The source panel is hidden only when the single range's text is blank or consists of
            // just a zero-width space (U+200B).
            if ((string.IsNullOrWhiteSpace(SourceText.Text) || SourceText.Text == "\u200B") && consideredTextRanges.Count == 1)
            {
                // if there is only one shape with empty text then hide the vertical splitter
                VerticalLowerSplitControl.PanelVisibility = SplitPanelVisibility.Panel2;
            }
            else
            {
                VerticalLowerSplitControl.PanelVisibility = SplitPanelVisibility.Both;
            }

            // Highlights and result tabs belong to the previously shown range, so they are cleared
            // before the new highlights are drawn.
            ClearHighlights();
            ShowHighlights();
            ClearResultTabs();

            // Accept starts disabled for each newly shown range. Skip needs a later range and Back
            // an earlier one.
            this.AcceptButton.Enabled = false;
            this.SkipButton.Enabled = currentTextRange < consideredTextRanges.Count() - 1;
            this.BackButton.Enabled = currentTextRange > 0;
            // The position is 1-based: index 0 of 4 ranges passes "1" and "4" to the localized
            // format.
            this.PositionLabel.Text = string.Format(resources.GetString("PositionLabel_Text"), (currentTextRange + 1).ToString(), consideredTextRanges.Count().ToString());

        }

        private void CloseButton_Click(object sender, EventArgs e)
        {
            // Closing this way also runs the FormClosing and FormClosed cleanup that re-enables
            // and restores PowerPoint.
            Hide();
            Close();
        }

        /// <summary>
        /// Tooltips are built in two cases. A prompt tree cell gets its name and prompt text, and
        /// the result editor gets the AI call values. Folder and group nodes return before e.Info
        /// is set, so they show no tooltip, and neither do other controls.
        /// </summary>
        private void AIWizardToolTipController_GetActiveObjectInfo(object sender, DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            if (e == null) return;
            DevExpress.XtraTreeList.TreeList tree = e.SelectedControl as DevExpress.XtraTreeList.TreeList;
            if (tree != null)
            {
                DevExpress.XtraTreeList.TreeListHitInfo hitInfo = tree.CalcHitInfo(e.ControlMousePosition);
                if (hitInfo.HitInfoType == DevExpress.XtraTreeList.HitInfoType.Cell)
                {
                    DevExpress.XtraTreeList.Nodes.TreeListNode node = hitInfo.Node;
                    // The title is added before the type check; for non-prompt items the built
                    // tooltip is simply discarded on return.
                    PromptTreeItem promptDefinition = node[PromptItemColumn] as PromptTreeItem;

                    DevExpress.Utils.SuperToolTip superTip = new DevExpress.Utils.SuperToolTip();
                    superTip.Items.AddTitle(promptDefinition.Name);
                    DevExpress.Utils.ToolTipItem text = new DevExpress.Utils.ToolTipItem();
                    if (promptDefinition.PromptTreeItemType == PromptTreeItemType.Prompt)
                    {
                        text.Text = promptDefinition.Prompt;
                    }
                    else return;
                    // The image is looked up by the enum's integer value, so the order of
                    // PromptsTreeImages must follow PromptTreeItemType.
                    text.ImageOptions.Image = PromptsTreeImages.Images[(int)promptDefinition.PromptTreeItemType];
                    text.ImageOptions.ImageToTextDistance = 8;
                    superTip.Items.Add(text);

                    // The cell info is passed as the tooltip's object, tying the hint to that node
                    // and column.
                    DevExpress.XtraTreeList.ViewInfo.TreeListCellToolTipInfo treeListInfo = new DevExpress.XtraTreeList.ViewInfo.TreeListCellToolTipInfo(hitInfo.Node, hitInfo.Column, null);
                    e.Info = new DevExpress.Utils.ToolTipControlInfo(treeListInfo, "");
                    e.Info.ToolTipType = DevExpress.Utils.ToolTipType.SuperTip;
                    e.Info.SuperTip = superTip;
                    e.Info.HideHintOnMouseMove = false;

                }
            }
            else
            {
                DevExpress.XtraRichEdit.RichEditControl richEdit = e.SelectedControl as DevExpress.XtraRichEdit.RichEditControl;
                if (richEdit != null)
                {
                    if (richEdit == this.ResultText)
                    {
                        // The tooltip appears only after a call has stored its AIWizardCallValues
                        // in the result editor's Tag. The user prompt and the parameters are shown
                        // with a separator between them.
                        AIWizardCallValues values = (AIWizardCallValues)ResultText.Tag;
                        if (values != null)
                        {
                            DevExpress.Utils.SuperToolTip superTip = new DevExpress.Utils.SuperToolTip();
                            superTip.Items.AddTitle(values.ToolTipTitle);
                            DevExpress.Utils.ToolTipItem promptTextInfo = new DevExpress.Utils.ToolTipItem();
                            promptTextInfo.Text = values.ToolTipUserPromptText;
                            promptTextInfo.ImageOptions.Image = (Image)resources.GetObject("ProcessPromptButton");
                            promptTextInfo.ImageOptions.ImageToTextDistance = 8;
                            DevExpress.Utils.ToolTipItem valuesInfo = new DevExpress.Utils.ToolTipItem();
                            valuesInfo.Text = values.ToolTipParametersText;
                            superTip.Items.Add(promptTextInfo);
                            superTip.Items.AddSeparator();
                            superTip.Items.Add(valuesInfo);

                            DevExpress.Utils.ToolTipControlInfo info = new DevExpress.Utils.ToolTipControlInfo("Key", "AI Wizard Call Values");
                            info.ToolTipType = DevExpress.Utils.ToolTipType.SuperTip;
                            info.SuperTip = superTip;
                            info.HideHintOnMouseMove = false;
                            e.Info = info;
                        }
                    }
                }

            }
        }

        /// <summary>
        /// The tree is rebuilt inside BeginUnboundLoad and EndUnboundLoad as one batch. It gets two
        /// expanded root groups: predefined prompts from custAIWizardXml and the user's own from
        /// userAIWizardXml.
        /// </summary>
        private void PopulatePrompts()
        {
            this.PromptsTree.BeginUnboundLoad();
            this.PromptsTree.ClearNodes();
            predefinedPromptsGroupNode = PopulatePromptGroup(custAIWizardXml, resources.GetString("PromptsTree_PredefinedGroup_Text"), PromptTreeItemType.PredefinedPromptsGroup);
            predefinedPromptsGroupNode.Expanded = true;
            userPromptsGroupNode = PopulatePromptGroup(userAIWizardXml, resources.GetString("PromptsTree_UserGroup_Text"), PromptTreeItemType.UsersPromptsGroup);
            userPromptsGroupNode.Expanded = true;
            this.PromptsTree.EndUnboundLoad();
        }
        private DevExpress.XtraTreeList.Nodes.TreeListNode PopulatePromptGroup(SafeXmlDocument xPromptsDoc, string groupText, PromptTreeItemType type)
        {
            // A group node is appended at the root (parent null) and is returned even when its
            // document is null, in which case it stays empty.
            DevExpress.XtraTreeList.Nodes.TreeListNode groupNode = this.PromptsTree.AppendNode(new object[] { new PromptTreeItem(groupText, type) }, null);

            if (xPromptsDoc != null)
            {
                // Prompts are read from the /rendavo/prompts element; when it is absent,
                // PopulatePrompts returns at once and the group stays empty.
                System.Xml.XmlElement xPrompts = (System.Xml.XmlElement)xPromptsDoc.SelectSingleNode("/rendavo/prompts");
                PopulatePrompts(groupNode, xPrompts);
            }
            return groupNode;
        }

        /// <summary>
        /// Reads the folders and prompts below the given element into the tree
        /// </summary>
        private void PopulatePrompts(DevExpress.XtraTreeList.Nodes.TreeListNode nParent, System.Xml.XmlElement xPrompts)
        {
            // OfType skips comments, text and other non-element nodes. A menu becomes a folder, a
            // prompt becomes a leaf, and any other element name is logged and skipped.
            if (xPrompts == null) return;

            foreach (System.Xml.XmlElement xNode in xPrompts.ChildNodes.OfType<System.Xml.XmlElement>())
            {
                switch (xNode.Name)
                {
                    case "menu":
                        AddMenu(nParent, xNode);
                        break;
                    case "prompt":
                        AddPrompt(nParent, xNode);
                        break;
                    default:
                        UiHelpers.LogError("Unknown node in AI.Xml file " + xNode.Name);
                        break;
                }
            }
        }
        private void AddMenu(DevExpress.XtraTreeList.Nodes.TreeListNode nParent, System.Xml.XmlElement xMenu)
        {
            // The folder recurses into its own children, so nested menu elements become nested
            // folders. It is expanded after its children are added.
            var promptTreeNode = new PromptTreeItem(xMenu, PromptTreeItemType.Folder);
            DevExpress.XtraTreeList.Nodes.TreeListNode nFolder = nParent.Nodes.Add(new object[] { promptTreeNode });
            PopulatePrompts(nFolder, xMenu);

            nFolder.Expanded = true;
        }
        private DevExpress.XtraTreeList.Nodes.TreeListNode AddPrompt(DevExpress.XtraTreeList.Nodes.TreeListNode parentNode, System.Xml.XmlElement xPrompt)
        {
            var promptTreeNode = new PromptTreeItem(xPrompt, PromptTreeItemType.Prompt);
            DevExpress.XtraTreeList.Nodes.TreeListNode node = parentNode.Nodes.Add(new object[] { promptTreeNode });

            // The node's Tag keeps the prompt text alongside the PromptTreeItem.
            node.Tag = promptTreeNode.Prompt;
            return node;
        }
        private void PromptsAddFolderButton_Click(object sender, EventArgs e)
        {
            PromptsTreeAddFolderItem();
        }

        /// <summary>
        /// The folder is added in two places: as a menu element in the user XML and as a child of
        /// the focused tree node. The XML target is the focused item's own element when it has one,
        /// and otherwise the user document's /rendavo/prompts element.
        /// </summary>
        private void PromptsTreeAddFolderItem()
        {
            using (Forms.TextInput frmInput = new Forms.TextInput(resources.GetString("AddFolderDialog_Prompt"), resources.GetString("AddFolderDialog_Caption"), resources.GetString("AddFolderDialog_DefaultName"), false, null))
            {
                frmInput.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
                frmInput.ShowDialog(this);

                if (frmInput.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    DevExpress.XtraTreeList.Nodes.TreeListNode parentNode = this.PromptsTree.FocusedNode;
                    var currentPromptItem = parentNode[PromptItemColumn] as PromptTreeItem;
                    System.Xml.XmlElement xPrompts = currentPromptItem != null && currentPromptItem.XmlPromptElement != null ? currentPromptItem.XmlPromptElement
                        : (System.Xml.XmlElement)userAIWizardXml.DocumentElement?.SelectSingleNode("/rendavo/prompts");
                    System.Xml.XmlElement xGroup = userAIWizardXml.CreateElement("menu");
                    // The name is stored through the culture-aware helper, and each folder gets a
                    // fresh GUID as its id.
                    XmlHelpers.SetAttributeInCurrentCulture(xGroup, "name", frmInput.Input);
                    xGroup.SetAttribute("id", Guid.NewGuid().ToString());

                    xPrompts.AppendChild(xGroup);

                    // The user prompt file is saved at once, before the tree node is added, so the
                    // new folder persists even if the form is later cancelled.
                    userAIWizardXml.Save();

                    // The new node is focused after the selection is cleared, so it becomes the
                    // only highlighted item.
                    DevExpress.XtraTreeList.Nodes.TreeListNode n = this.PromptsTree.AppendNode(new object[] { new PromptTreeItem(xGroup, PromptTreeItemType.Folder) }, parentNode);
                    this.PromptsTree.Selection.Clear();
                    this.PromptsTree.FocusedNode = n;
                }
            }
        }

        private void PromptsRenameFolderButton_Click(object sender, EventArgs e)
        {
            PromptsTreeRenameFolderItem();
        }

        private void PromptsTreeRenameFolderItem()
        {

            // The rename dialog starts with the node's current display text, and the entered name
            // is trimmed.
            string text = PromptsTree.FocusedNode.GetDisplayText(PromptItemColumn);
            using (Forms.TextInput frmInput = new Forms.TextInput(resources.GetString("RenameFolderDialog_Prompt"), resources.GetString("RenameFolderDialog_Caption"), text, false, null))
            {
                frmInput.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
                frmInput.ShowDialog(this);

                if (frmInput.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    DevExpress.XtraTreeList.Nodes.TreeListNode node = PromptsTree.FocusedNode;
                    if ((node[PromptItemColumn] is PromptTreeItem treeItem))
                    {
                        treeItem.Name = frmInput.Input.Trim();
                        PromptsTree.RefreshNode(node);
                        // The tree node is redrawn to show the new name, then the user prompt file
                        // is saved. Nodes without a PromptTreeItem are left unchanged.
                        userAIWizardXml.Save();
                    }
                }
            }
        }
        private void AddToPromptsButton_Click(object sender, EventArgs e)
        {
            // The dialog asks only for a list name, and the text now in PromptMemo becomes the
            // prompt. Both are trimmed, and the dialog is owned by the PowerPoint window.
            using (Forms.TextInput frmInput = new Forms.TextInput(resources.GetString("AddToUserPromptsDialog_Prompt"), resources.GetString("AddToUserPromptsDialog_Caption"), "", false, null))
            {
                frmInput.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
                if (frmInput.ShowDialog(PowerPointHelpers.IWin32Window()) == System.Windows.Forms.DialogResult.OK)
                {
                    AddCustomPromptItem(frmInput.Input.Trim(), PromptMemo.Text.Trim());
                }
            }
        }
        private void PromptsAddPromptButton_Click(object sender, EventArgs e)
        {
            PromptsTreeAddPromptItem();
        }
        private void PromptsTreeAddPromptItem()
        {
            // A blank EditPromptForm in New mode collects both the list text and the prompt text,
            // which are trimmed and passed to AddCustomPromptItem.
            using (var newPromptForm = new EditPromptForm(EditPromptForm.EditMode.New))
            {
                if (newPromptForm.ShowDialog(PowerPointHelpers.IWin32Window()) == System.Windows.Forms.DialogResult.OK)
                {
                    AddCustomPromptItem(newPromptForm.ListEntryText.Trim(), newPromptForm.PromptText.Trim());
                }
            }
        }
    }
}
