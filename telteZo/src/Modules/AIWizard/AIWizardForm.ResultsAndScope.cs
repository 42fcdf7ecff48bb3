/*
 * Keeps AI results, the text scope and the PowerPoint highlights in step with the controls on the
 * wizard form. ResultText shows one result at a time, and its Tag holds the call context for that
 * result. When the tab changes, the previous page takes that context into its own Tag and the
 * newly selected page loads its own context back. Each scope, title, content or notes control
 * first sets a filter flag and then calls CollectConsideredTextRanges, which rebuilds
 * consideredTextRanges through FilterTextFindings. When that call returns false, the handler puts
 * its control back with the event detached. Highlight windows go into the highlights list so they
 * can be closed later, and Dispose releases the images, findings and the preserved COM selection.
 */
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Utils.Layout;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;
using DevExpress.XtraRichEdit;
using DevExpress.XtraRichEdit.API.Native;
using DevExpress.XtraRichEdit.Commands;
using DevExpress.XtraTab;
using DevExpress.XtraTab.Buttons;
using DevExpress.XtraTab.ViewInfo;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Data;
using DevExpress.XtraTreeList.Nodes;
using telteZo.Core;
using telteZo.Helpers;
using telteZo.Modules.AIWizard.Findings;
using telteZo.Resources;
using telteZo.Resources.Modules.AIWizard;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Application = System.Windows.Forms.Application;
using Form = System.Windows.Forms.Form;

namespace telteZo.Modules.AIWizard
{
    public partial class AIWizardForm : XtraForm
    {
        /// <summary>
        /// ResultText.Tag must already hold an AIWizardCallValues. The result is written into that
        /// context so SaveResultTabPage can later attach it to the current tab page.
        /// </summary>
        private void ReplaceResult(string result)
        {
            ResultText.HtmlText = result;
            AIWizardCallValues callContext = (AIWizardCallValues)ResultText.Tag;
            callContext.Result = result;

            // Any null link in this chain leaves pos null, so the caret move and scroll are
            // skipped and only the scrollbar and message pump run.
            DocumentPosition pos = ResultText?.Document?.Range?.End;
            if (pos != null)
            {
                ResultText.Document.CaretPosition = pos;
                // The scroll is queued on the control's message loop so it runs after the new HTML
                // has been laid out, not while this method still runs.
                ResultText.BeginInvoke(new Action(() => ResultText.ScrollToCaret(0.95f)));
            }
            ResultText.Options.VerticalScrollbar.Visibility = RichEditScrollbarVisibility.Auto;
            // Pumps pending messages, including the queued scroll, so the new text appears at
            // once.
            Application.DoEvents();
        }

        #region Result Tab Pages

        /// <summary>
        /// Both pages share the one ResultText control, so the old page must save its context
        /// before the new page overwrites ResultText. In the other order the new context would end
        /// up on the old page.
        /// </summary>
        private void ResultTabs_SelectedPageChanged(object sender, TabPageChangedEventArgs e)
        {
            if (e.PrevPage != null)
            {
                SaveResultTabPage(e.PrevPage);
            }

            if (e.Page != null)
            {
                PopulateResultTabPage(e.Page);
            }
        }

        private void SaveResultTabPage(XtraTabPage resultTabPage)
        {
            if (resultTabPage != null)
            {
                // The page receives whatever ResultText.Tag holds, and PopulateResultTabPage later
                // reads it back.
                resultTabPage.Tag = ResultText.Tag;
            }
        }

        private void PopulateResultTabPage(XtraTabPage resultTabPage)
        {
            // A page with no stored context, such as one just made by AddResultTab, only empties
            // the text. The label and ResultText.Tag keep their previous values.
            if (resultTabPage != null && resultTabPage.Tag != null)
            {
                AIWizardCallValues callContext = (AIWizardCallValues)resultTabPage.Tag;
                ResultTextLabel.Text = callContext.UserPrompt;
                ResultText.HtmlText = callContext.Result;
                ResultText.Tag = callContext;
            }
            else
            {
                ResultText.Text = string.Empty;
            }
        }

        private void ResultTabs_CloseButton_Click(object sender, EventArgs e)
        {
            RemoveResultTab();
        }

        private void ResultTabs_CustomHeaderButton_Click(object sender, CustomHeaderButtonEventArgs e)
        {
            // Header buttons are told apart by a string Tag, and only "ClearResults" does anything
            // here.
            if (e.Button.Tag is string && ((string)e.Button.Tag) == "ClearResults")
            {
                ClearResultTabs();
            }
        }

        private void AddResultTab()
        {
            // The title is the localized label plus the count after adding. With the label
            // "Result" and two existing pages, the new page is "Result 3".
            XtraTabPage resultTabPage = ResultTabs.TabPages.Add(string.Format("{0} {1}", resources.GetString("ResultTextLabel_Text"), ResultTabs.TabPages.Count + 1));
            resultTabPage.ShowCloseButton = DefaultBoolean.True;
            // Selecting the new last page raises SelectedPageChanged when the selection moves. The
            // old page stores the current context, and the Tag-less new page empties ResultText.
            ResultTabs.SelectedTabPageIndex = ResultTabs.TabPages.Count - 1;
            ResultTabs.Visible = true;
        }

        /// <summary>
        /// Clear callValue.Results.
        /// </summary>
        private void ClearResultTabs()
        {
            // Removing all pages drops every stored call context, so there is nothing left to
            // accept.
            ResultTabs.TabPages.Clear();
            ResultTabs.Visible = false;
            ResultTextLabel.Text = resources.GetString("ResultTextLabel_Text");
            RequestParameterLabel.Text = string.Empty;
            ResultText.Text = string.Empty;
            AcceptButton.Enabled = false;
        }

        /// <summary>
        /// Remove the currently selected callValue.Results.
        /// </summary>
        private void RemoveResultTab()
        {
            ResultTabs.TabPages.Remove(ResultTabs.SelectedTabPage);
            // When the last page goes, the form is reset the same way as in ClearResultTabs.
            if (!ResultTabs.TabPages.Any())
            {
                ResultTabs.Visible = false;
                ResultTextLabel.Text = "Result";
                RequestParameterLabel.Text = string.Empty;
                ResultText.Text = string.Empty;
                AcceptButton.Enabled = false;
            }
        }

        #endregion Result Tab Pages

        #region Scope and Consideration methods

        private void ScopeOptions_SelectedIndexChanged(object sender, EventArgs e)
        {
            RadioGroup radioGroup = sender as RadioGroup;
            // Index 1 means the entire presentation and index 0 means the current selection.
            editEntirePresentation = radioGroup.SelectedIndex == 1;
            if (!CollectConsideredTextRanges()) // check if if we can continue, e.g. if we are on speaker notes
            {
                // reset the scope selection without firing the event again
                ScopeOptions.SelectedIndexChanged -= ScopeOptions_SelectedIndexChanged;
                // Flips between the two options to restore the previous choice. For example, if
                // the user picks 1 and collection fails, the index goes back to 0. The event is
                // detached so this revert does not run the collection again.
                if (editEntirePresentation)
                {
                    radioGroup.SelectedIndex = 0;
                }
                else
                {
                    radioGroup.SelectedIndex = 1;
                }
                // The flag is recomputed from the restored index so it matches the control again.
                editEntirePresentation = radioGroup.SelectedIndex == 1;

                ScopeOptions.SelectedIndexChanged += ScopeOptions_SelectedIndexChanged;
            }
        }

        /// <summary>
        /// Setup the RichEdit control.
        /// Firstly extend the selection.
        /// Collect the text ranges and populate the ResultText control with the first item.
        /// </summary>
        private bool CollectConsideredTextRanges(bool initializing = false)
        {
            Pane pptPane = null;
            bool result = true;

            try
            {
                Cursor.Current = Cursors.WaitCursor;
                Application.DoEvents();
                // The active pane is read even for whole-presentation scope, but only its view
                // type is used later.
                pptPane = pptApp.ActiveWindow.ActivePane;

                // empty selection is allowed

                if (isScopeChangeWarningRequired &&
                    UiHelpers.ShowMessageBox(resources.GetString("ScopeChange_Message"), MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxDefaultButton.Button1, FormLocation.NearCursor) == DialogResult.Cancel)
                {
                    // Cancel on the scope-change warning aborts with false, so the calling handler
                    // reverts its control and the previous ranges stay unchanged.
                    result = false;
                }

                if (result)
                {
                    // The predicate reads the include flags each time it is evaluated, so the
                    // values set by the calling handler just before this call apply.
                    Predicate<TextRangeFinding> filterTextFindings = new Predicate<TextRangeFinding>(this.FilterTextFindings);

                    // Whole-presentation scope filters AllFindings. Selection scope is used only
                    // in slide, thumbnails, notes page or normal view. In any other view,
                    // consideredTextRanges keeps its previous list.
                    if (editEntirePresentation)
                    {
                        // use all text ranges and remove empty ones
                        this.consideredTextRanges = AllFindings.FindAll(tr => filterTextFindings(tr));
                    }
                    else if (pptPane.ViewType == PpViewType.ppViewSlide
                        || pptPane.ViewType == PpViewType.ppViewThumbnails
                        || pptPane.ViewType == PpViewType.ppViewNotesPage
                        || pptPane.ViewType == PpViewType.ppViewNormal)
                    {
                        // The flag goes through a local so that the helper's update via ref can be
                        // written back to DoNotAskAgainForSelectionExtension.
                        bool localDoNotAskAgainForSelectionExtension = DoNotAskAgainForSelectionExtension;
                        // The selection is extended before SelTextRanges is filtered on the next
                        // line.
                        Helpers.ExtendCaretInText(AIWizardExtendSelectionForm.EExtendSelectionMode.Chat, this.Left, this.Top, this.Width, this.Height, ref localDoNotAskAgainForSelectionExtension);
                        DoNotAskAgainForSelectionExtension = localDoNotAskAgainForSelectionExtension;

                        this.consideredTextRanges = SelTextRanges.FindAll(tr => filterTextFindings(tr));
                    }
                    // The index is reset to -1, before any item, so navigation starts again on the
                    // new list.
                    currentTextRange = -1;

                    if (consideredTextRanges == null || !consideredTextRanges.Any())
                    {
                        // During initialization, an empty scope closes the form, and the warning
                        // is still shown afterwards.
                        if (initializing)
                        {
                            Close();
                        }

                        UiHelpers.ShowWarning(resources.GetString("NoTextSelected_Message"), FormLocation.NearCursor);
                        result = false;
                    }
                    else
                    {
                        GotoNextConsideredText();
                    }
                    // The warning flag is cleared after any pass the user did not cancel, even
                    // when nothing was found, so later scope changes do not ask again.
                    isScopeChangeWarningRequired = false;
                }
            }
            finally
            {
                // Runs even if a PowerPoint COM call throws, so the wait cursor never stays on.
                Cursor.Current = Cursors.Default;
                Application.DoEvents();
            }
            return result;
        }

        private bool FilterTextFindings(TextRangeFinding tr)
        {
            // A non-title TextRangeFinding needs includeSlideContent, a title needs includeTitles,
            // and a SpeechNotesFinding needs includeNotesPages. Because the types are compared
            // exactly, any other derived type is always rejected.
            return (((this.includeSlideContent && tr.GetType() == typeof(TextRangeFinding)) && !tr.TextRange.IsTitle) || ((this.includeTitles && tr.GetType() == typeof(TextRangeFinding)) && tr.TextRange.IsTitle) || (this.includeNotesPages && tr.GetType() == typeof(SpeechNotesFinding)));
        }

        private void IncludeTitlesCheckbox_CheckedChanged(object sender, EventArgs e)
        {
            CheckEdit checkEdit = sender as CheckEdit;
            includeTitles = checkEdit.Checked;
            if (!CollectConsideredTextRanges())
            {
                IncludeTitlesCheckbox.CheckedChanged -= IncludeTitlesCheckbox_CheckedChanged;

                // The checkbox is toggled back and the flag is set from it again, so the control
                // and includeTitles stay in agreement.
                checkEdit.Checked = !checkEdit.Checked;
                includeTitles = checkEdit.Checked;

                IncludeTitlesCheckbox.CheckedChanged += IncludeTitlesCheckbox_CheckedChanged;
            }
        }

        private void IncludeSlideContentCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            CheckEdit checkEdit = sender as CheckEdit;
            includeSlideContent = checkEdit.Checked;
            if (!CollectConsideredTextRanges())
            {
                checkEdit.CheckedChanged -= IncludeSlideContentCheckBox_CheckedChanged;

                // Same revert as for titles, with the handler detached so the toggle does not run
                // a second collection.
                checkEdit.Checked = !checkEdit.Checked;
                includeSlideContent = checkEdit.Checked;

                checkEdit.CheckedChanged += IncludeSlideContentCheckBox_CheckedChanged;
            }
        }

        private void IncludeNotesPagesCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            CheckEdit checkEdit = sender as CheckEdit;
            includeNotesPages = checkEdit.Checked;
            if (!CollectConsideredTextRanges())
            {
                IncludeNotesPagesCheckBox.CheckedChanged -= IncludeNotesPagesCheckBox_CheckedChanged;

                // Same revert for notes pages, which restores the previous includeNotesPages
                // value.
                checkEdit.Checked = !checkEdit.Checked;
                includeNotesPages = checkEdit.Checked;

                IncludeNotesPagesCheckBox.CheckedChanged += IncludeNotesPagesCheckBox_CheckedChanged;
            }
        }

        #endregion Scope and Consideration methods

        #region Highlight methods

        private void ShowHighlights()
        {
            PowerPointHelpers.ZoomToFit();
            Application.DoEvents();
            // Findings without a positive slide index get no highlight.
            if (consideredTextRange != null && consideredTextRange.SlideIndex>0)
            {
                if (GoToSlide(consideredTextRange.SlideIndex))
                {
                    Application.DoEvents();
                    List<Highlight> newHighlights = consideredTextRange.Highlight();
                    foreach (Highlight h in newHighlights)
                    {
                        // Each highlight window is positioned relative to this form's window
                        // handle.
                        WindowHelpers.SetWindowPos(h.Handle, Handle);
                    }
                    // New highlights are added to any old ones, so callers that need a fresh set
                    // call ClearHighlights first.
                    highlights.AddRange(newHighlights);
                }
            }
        }

        private void ClearHighlights()
        {
            // The loop runs backwards so RemoveAt does not shift entries that have not been
            // visited yet.
            for (int i = highlights.Count - 1; i >= 0; i--)
            {
                Highlight current = highlights[i];
                current.Close();
                current.Dispose();
                highlights.RemoveAt(i);
            }
        }

        /// <summary>
        /// Any exception while navigating returns false after a slide-deleted notice. The view and
        /// window references obtained here are released in the finally block on both paths.
        /// </summary>
        public bool GoToSlide(int slideIndex)
        {
            Microsoft.Office.Interop.PowerPoint.View nowView = null;
            DocumentWindow nowWindow = null;
            try
            {
                nowWindow = pptApp.ActiveWindow;
                nowView = nowWindow.View;

                nowView.GotoSlide(slideIndex);
                return true;
            }
            catch // no idea.. just don't crash if for some reason no slide wants to be selected
            {
                UiHelpers.ShowInformation(Resources.Modules.DesignChecker.CheckTaskPane.SlideDeletedInfo, FormLocation.NearCursor);
                return false;
            }
            finally
            {
                if (nowView != null)
                {
                    // Release failures are swallowed so they cannot replace the return value.
                    try { Marshal.ReleaseComObject(nowView); } catch { }
                }
                if (nowWindow != null)
                {
                    try { Marshal.ReleaseComObject(nowWindow); } catch { }
                }
            }
        }

        #endregion Highlight methods

        private void PromptMemo_EditValueChanged(object sender, EventArgs e)
        {
            // Whitespace-only text counts as empty. Processing also requires an initialized
            // provider, while adding to prompts needs only text.
            bool promptEntered = (PromptMemo.Text.Trim().Length > 0) && aiProvider.IsWizardInitialized;
            ProcessPromptButton.Enabled = promptEntered;
            AddToPromptsButton.Enabled = (PromptMemo.Text.Trim().Length > 0);
        }

        private void RichTextEdit_DocumentLoaded(object sender, System.EventArgs e)
        {
            // Every paragraph of the loaded document gets zero spacing before and after, with
            // single line spacing.
            foreach (Paragraph p in ((RichEditControl)sender).Document.Paragraphs)
            {
                p.SpacingAfter = 0f;
                p.SpacingBefore = 0f;
                p.LineSpacingType = ParagraphLineSpacing.Single;
            }
        }

        private void PromptsTree_GetSelectImage(object sender, GetSelectImageEventArgs e)
        {
            PromptTreeItem promptItem = e.Node[PromptItemColumn] as PromptTreeItem;
            if (promptItem != null)
            {
                // Root nodes get image 0 for the predefined group or 1 for the user group, and a
                // root that is neither keeps its default image. Deeper nodes get 2 for folders and
                // 3 for prompts.
                if (e.Node.Level == 0)
                {
                    if (promptItem.IsPredefinedPromptsGroup)
                    {
                        e.NodeImageIndex = 0;
                    }
                    else if (promptItem.IsUsersPromptsGroup)
                    {
                        e.NodeImageIndex = 1;
                    }
                }
                else
                {
                    if (promptItem.IsFolder)
                    {
                        e.NodeImageIndex = 2;
                    }
                    else
                    {
                        e.NodeImageIndex = 3;
                    }
                }
            }
        }

        private void ModelDeploymentsSwitch_MouseEnter(object sender, EventArgs e)
        {
            // While hovered, the icon shows the active collapse or expand image and the label
            // turns to the highlight colour.
            ModelDeploymentsSwitchIcon.Image = modelDeploymentSettingsVisible ? Resources.Modules.AIWizard.AIWizardForm.Collapse_Image : Resources.Modules.ExtractSlides.SaveOptionsForm.Expand_Image;
            ModelDeploymentsSwitchDetailsLabel.ForeColor = Core.Constants.CORPORATE_RED;
        }

        private void ModelDeploymentsSwitch_MouseLeave(object sender, EventArgs e)
        {
            ModelDeploymentsSwitchIcon.Image = modelDeploymentSettingsVisible ? Resources.Modules.AIWizard.AIWizardForm.CollapseInactive_Image : Resources.Modules.ExtractSlides.SaveOptionsForm.ExpandInactive_Image;
            ModelDeploymentsSwitchDetailsLabel.ForeColor = Color.FromArgb(185, 185, 185);
        }

        private void ModelDeploymentsSwitch_Click(object sender, EventArgs e)
        {
            // The new visibility is applied to the panel and stored under
            // "AIWizardModelSettingsVisible".
            modelDeploymentSettingsVisible = !modelDeploymentSettingsVisible;
            ModelDeploymentsSwitchIcon.Image = modelDeploymentSettingsVisible ? Resources.Modules.AIWizard.AIWizardForm.Collapse_Image : Resources.Modules.AIWizard.AIWizardForm.Expand_Image;
            ModelDeploymentsSwitchDetailsLabel.Text = modelDeploymentSettingsVisible ? resources.GetString("ModelDeploymentsSwitchDetailsLabel_Text_Hide") : resources.GetString("ModelDeploymentsSwitchDetailsLabel_Text_Show");
            ModelDeploymentsSettingsPanel.Visible = modelDeploymentSettingsVisible;
            Settings.Write("AIWizardModelSettingsVisible", modelDeploymentSettingsVisible);
        }

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            // The tree images are freed only on the disposing path. Errors are logged so that
            // components is still disposed.
            if (disposing && (components != null))
            {
                try
                {
                    foreach (System.Drawing.Image img in PromptsTreeImages.Images)
                    {
                        img.Dispose();
                    }
                    PromptsTreeImages.Clear();
                    PromptsTreeImages = null;
                }
                catch (Exception ex)
                {
                    UiHelpers.LogError(ex);
                }

                components.Dispose();
            }

            // Findings, considered ranges and changed ranges are disposed whether or not disposing
            // is true. Failures are logged rather than thrown.
            try
            {
                aiWizardFindings?.Dispose();
                aiWizardFindings = null;

                consideredTextRanges?.ForEach(f =>
                {
                    f.Dispose();
                });
                consideredTextRanges = null;
                consideredTextRange?.Dispose();
                consideredTextRange = null;

                allChangedTextRanges?.ForEach(f =>
                {
                    f.Dispose();
                });
                allChangedTextRanges = null;

                if (preservedSelectedText != null)
                {
                    // Releases the COM selection kept by the form. The field itself is not set to
                    // null.
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(preservedSelectedText);
                }
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }

            // The base form is disposed last, after every resource owned here.
            base.Dispose(disposing);
        }
    }
}
