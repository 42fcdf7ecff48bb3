/*
 * Lets the user edit a dictionary of predefined translations in a dialog with two tabs that share
 * one grid: a user list that can be edited and a customization list that is only shown. The
 * constructor fills both BindingLists from TranslationSettings, swapping each language code for
 * its ListBoxEntry so the combo column can show it, and the tab handler rebinds the grid to the
 * list of the selected tab. After every structural change a covering check marks each entry Green,
 * Amber or Red, depending on whether an earlier entry's source text occurs inside it. OK maps
 * entries back to codes and writes only the user list to the settings, while hasChanges makes
 * closing ask for confirmation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Linq;
using telteZo.Helpers;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.Data;
using DevExpress.Utils.Extensions;
using DevExpress.Utils;

namespace telteZo.Modules.AIWizard
{
    public partial class AITranslationDictionaryForm : XtraForm
    {
        #region Member
        /// <summary>
        /// Static resource manager shared by every instance; it supplies the localized captions,
        /// tooltips, messages and the traffic-light images looked up by key below.
        /// </summary>
        private static telteZo.Resources.CustomizableResourceManager resources = new telteZo.Resources.CustomizableResourceManager(typeof(telteZo.Resources.Modules.AIWizard.AITranslationDictionaryForm));

        /// <summary>
        /// Settings object passed to the constructor. Only its PredefinedTranslationsUser is
        /// assigned back (in OkButton_Click); import and export also go through it.
        /// </summary>
        private TranslationSettings translationSettings;
        /// <summary>
        /// Languages offered in the combo, with TranslationLanguage.AnyLanguage at index 0. It is
        /// the single lookup table for turning a Code into a ListBoxEntry and back, in both
        /// directions.
        /// </summary>
        private List<TranslationLanguage> prioritizedTranslationLanguages;

        /// <summary>
        /// While the form is open the bound entries hold ListBoxEntry strings in their language
        /// fields, not codes. The constructor replaces both initial lists.
        /// </summary>
        private BindingList<PredefinedTranslation> predefinedTranslationsUser = new BindingList<PredefinedTranslation>();
        private BindingList<PredefinedTranslation> predefinedTranslationsCust = new BindingList<PredefinedTranslation>();

        /// <summary>
        /// Set by add, remove, drop, import and new-row initialisation, and cleared only by a
        /// confirmed OK. FormClosing asks before discarding when it is true.
        /// </summary>
        private bool hasChanges;

        /// <summary>
        /// Hit info of the last plain left press on a data row, used by MouseMove as the drag
        /// origin; null means no drag can start.
        /// </summary>
        private GridHitInfo downHitInfo;
        #endregion

        #region Construction
        /// <summary>
        /// InitializeComponent must run first so every control referenced below exists.
        /// TranslationLanguage.InitResources is called before any TranslationLanguage value is read
        /// here.
        /// </summary>
        public AITranslationDictionaryForm(TranslationSettings translationSettings)
        {
            InitializeComponent();
            TranslationLanguage.InitResources();

            this.translationSettings = translationSettings;

            // ToList gives a separate list, so inserting AnyLanguage at the front leaves the
            // settings' sequence unchanged and makes "any language" the first combo entry.
            this.prioritizedTranslationLanguages = this.translationSettings.PrioritizedTranslationLanguages.ToList();
            this.prioritizedTranslationLanguages.Insert(0, TranslationLanguage.AnyLanguage);

            // Each settings entry goes through Clone, and only the result has its language fields
            // rewritten from Code to ListBoxEntry. A code not found in the table is kept as it is,
            // so it shows verbatim in the cell and also passes unchanged through the reverse
            // mapping on OK.
            this.predefinedTranslationsUser = new BindingList<PredefinedTranslation>
                (this.translationSettings.PredefinedTranslationsUser.Select(t =>
                {
                    PredefinedTranslation newT = t.Clone();
                    newT.SourceLanguageCode = this.prioritizedTranslationLanguages.Find(l => l.Code == t.SourceLanguageCode)?.ListBoxEntry ?? t.SourceLanguageCode;
                    newT.TargetLanguageCode = this.prioritizedTranslationLanguages.Find(l => l.Code == t.TargetLanguageCode)?.ListBoxEntry ?? t.TargetLanguageCode;
                    return newT;
                }).ToList());
            // The user list accepts editing, new rows and removal. DragDrop checks AllowRemove, so
            // reordering by drag only works while this list is bound.
            this.predefinedTranslationsUser.AllowEdit = true;
            this.predefinedTranslationsUser.AllowNew = true;
            this.predefinedTranslationsUser.AllowRemove = true;

            this.predefinedTranslationsCust = new BindingList<PredefinedTranslation>
                (this.translationSettings.PredefinedTranslationsCust.ToList() .Select(t =>
                {
                    PredefinedTranslation newT = t.Clone();
                    newT.SourceLanguageCode = this.prioritizedTranslationLanguages.Find(l => l.Code == t.SourceLanguageCode)?.ListBoxEntry ?? t.SourceLanguageCode;
                    newT.TargetLanguageCode = this.prioritizedTranslationLanguages.Find(l => l.Code == t.TargetLanguageCode)?.ListBoxEntry ?? t.TargetLanguageCode;
                    return newT;
                }).ToList());
            // The customization list refuses edit, new and remove. With AllowRemove false,
            // DragDrop returns early, so this list cannot be reordered by drag either.
            this.predefinedTranslationsCust.AllowEdit = false;
            this.predefinedTranslationsCust.AllowNew = false;
            this.predefinedTranslationsCust.AllowRemove = false;

            // PopulateUserTab is also called explicitly below, so the grid is bound to the user
            // list whether or not selecting the page raises SelectedPageChanged at this point.
            this.PredefinedTranslationsTabControl.SelectedTabPage = this.predefinedTranslationsUserTab;

            this.PopulateUserTab();
            // The combo items are the ListBoxEntry strings, which is why the bound entries store
            // entries instead of codes. Both language columns share this one repository item.
            this.SelectLanguageCombo.Items.AddRange(this.prioritizedTranslationLanguages.Select(l => l.ListBoxEntry).ToList());
            
            // The localized resource texts replace the captions and tooltips set in
            // InitializeComponent.
            this.Text = resources.GetString("AITranslationDictionaryForm_Text");

            this.SourceText.Caption = resources.GetString("SourceTextColumn_Caption");
            this.SourceText.ToolTip = resources.GetString("SourceTextColumn_ToolTip");
            this.SourceLanguage.Caption = resources.GetString("SourceLanguageColumn_Caption");
            this.SourceLanguage.ToolTip = resources.GetString("SourceLanguageColumn_ToolTip");
            this.IsWholeWord.Caption = resources.GetString("IsWholeWordColumn_Caption");
            this.IsWholeWord.ToolTip = resources.GetString("IsWholeWordColumn_ToolTip");
            this.TargetText.Caption = resources.GetString("TargetTextColumn_Caption");
            this.TargetText.ToolTip = resources.GetString("TargetTextColumn_ToolTip");
            this.TargetLanguage.Caption = resources.GetString("TargetLanguageColumn_Caption");
            this.TargetLanguage.ToolTip = resources.GetString("TargetLanguageColumn_ToolTip");
            this.StateTrafficLight.Caption = resources.GetString("StateTrafficLight_Caption");
            this.StateTrafficLight.ToolTip = resources.GetString("StateTrafficLight_ToolTip");

            this.OkButton.Text = resources.GetString("OkButton_Text");
            this.CloseButton.Text = resources.GetString("CloseButton_Text");

            this.AddButton.ToolTipTitle = resources.GetString("TranslationsAddButton_ToolTipTitle");
            this.AddButton.ToolTip = resources.GetString("TranslationsAddButton_ToolTip");
            this.RemoveButton.ToolTipTitle = resources.GetString("TranslationsRemoveButton_ToolTipTitle");
            this.RemoveButton.ToolTip = resources.GetString("TranslationsRemoveButton_ToolTip");
            this.MoveUpButton.ToolTipTitle = resources.GetString("TranslationsMoveUpButton_ToolTipTitle");
            this.MoveUpButton.ToolTip = resources.GetString("TranslationsMoveUpButton_ToolTip");
            this.MoveDownButton.ToolTipTitle = resources.GetString("TranslationsMoveDownButton_ToolTipTitle");
            this.MoveDownButton.ToolTip = resources.GetString("TranslationsMoveDownButton_ToolTip");
            this.ExportButton.ToolTipTitle = resources.GetString("TranslationsExportButton_ToolTipTitle");
            this.ExportButton.ToolTip = resources.GetString("TranslationsExportButton_ToolTip");
            this.ImportButton.ToolTipTitle = resources.GetString("TranslationsImportButton_ToolTipTitle");
            this.ImportButton.ToolTip = resources.GetString("TranslationsImportButton_ToolTip");

            this.LegendHeadLineLabel.Text = resources.GetString("LegendHeadLineLabel_Text");
            this.LegendGreenLabel.Text = resources.GetString("LegendGreenLabel_Text");
            this.LegendAmberLabel.Text = resources.GetString("LegendAmberLabel_Text");
            this.LegendRedLabel.Text = resources.GetString("LegendRedLabel_Text");

            // The legend panel grows and shrinks with its wrapped labels, and this handler makes
            // the form height follow it.
            this.LegendPanel.SizeChanged += LegendPanel_SizeChanged;

            // The three narrow columns are sized to their content once and then fixed, so later
            // width changes leave them at that width while the text columns take the rest.
            this.SourceLanguage.BestFit();
            this.IsWholeWord.BestFit();
            this.TargetLanguage.BestFit();
            this.SourceLanguage.OptionsColumn.FixedWidth = true;
            this.IsWholeWord.OptionsColumn.FixedWidth = true;
            this.TargetLanguage.OptionsColumn.FixedWidth = true;

            // The buttons are widened to their measured text plus 10 pixels so localized captions
            // of any length fit.
            this.OkButton.Width = this.OkButton.CalcBestSize().Width + 10;
            this.CloseButton.Width = this.CloseButton.CalcBestSize().Width + 10;

            // The image items must exist before any State is shown. The first covering check then
            // gives every entry its initial State and sets both tab icons.
            this.SetupTrafficLightColumn(this.TranslationDictionaryGridView);
            this.CheckForCoveringDefinitions();

            this.TranslationDictionaryGridView.SelectionChanged += TranslationDictionaryGridView_SelectionChanged;

            // Row-based multi-select is what GetSelectedRows, the move buttons, export and drag
            // rely on to handle several entries at once.
            this.TranslationDictionaryGridView.OptionsSelection.MultiSelect = true;
            this.TranslationDictionaryGridView.OptionsSelection.MultiSelectMode = GridMultiSelectMode.RowSelect;

            // With MouseUp the editor opens only when the button is released, so a press followed
            // by a move on a cell reaches the drag handlers instead of opening an editor on the
            // press.
            this.TranslationDictionaryGridView.OptionsBehavior.EditorShowMode = DevExpress.Utils.EditorShowMode.MouseUp;

            this.TranslationDictionaryGrid.AllowDrop = true;
        }

        /// <summary>
        /// Keeps the width and sets the client height to 12 pixels below the legend. For example, a
        /// legend at y 415 with height 91 has bottom 506, giving a client height of 518.
        /// </summary>
        private void LegendPanel_SizeChanged(object sender, EventArgs e)
        {
            this.ClientSize = new System.Drawing.Size(this.ClientSize.Width, this.LegendPanel.Bottom + 12);
        }

        /// <summary>
        /// Builds the image list for the State column. ReadOnly is lifted while the items are added
        /// and set again at the end, so the column only displays images and is never edited.
        /// </summary>
        private void SetupTrafficLightColumn(GridView gridView)
        {
            this.TrafficLightComboBox.ReadOnly = false;

            // Images are added to a fresh 16x16 collection in the order Off, Red, Amber, Green,
            // and the index returned by each Add is kept so each item below points at its own
            // picture.
            ImageCollection trafficLightImages = new ImageCollection();
            trafficLightImages.ImageSize = new Size(16, 16);
            int indexOfTrafficLightOffImage =
                trafficLightImages.Images.Add((Image)resources.GetObject("TrafficLightOff_Image"));
            int indexOfTrafficLightRedImage =
                trafficLightImages.Images.Add((Image)resources.GetObject("TrafficLightRed_Image"));
            int indexOfTrafficLightAmberImage =
                trafficLightImages.Images.Add((Image)resources.GetObject("TrafficLightAmber_Image"));
            int indexOfTrafficLightGreenImage =
                trafficLightImages.Images.Add((Image)resources.GetObject("TrafficLightGreen_Image"));
            this.TrafficLightComboBox.SmallImages = trafficLightImages;

            // Each item has an empty description and an enum value. A cell whose State equals that
            // value shows only the matching image.
            this.TrafficLightComboBox.Items.Add(new ImageComboBoxItem("", PredefinedTranslation.TrafficLightState.Off, indexOfTrafficLightOffImage));
            this.TrafficLightComboBox.Items.Add(new ImageComboBoxItem("", PredefinedTranslation.TrafficLightState.Red, indexOfTrafficLightRedImage));
            this.TrafficLightComboBox.Items.Add(new ImageComboBoxItem("", PredefinedTranslation.TrafficLightState.Amber, indexOfTrafficLightAmberImage));
            this.TrafficLightComboBox.Items.Add(new ImageComboBoxItem("", PredefinedTranslation.TrafficLightState.Green, indexOfTrafficLightGreenImage));

            this.TrafficLightComboBox.ReadOnly = true;
        }
        #endregion

        #region Control

        /// <summary>
        /// Closes and saves only when no entry is Red or Amber, or when the user answers No to the
        /// covering message. Any other answer keeps the dialog open for corrections.
        /// </summary>
        private void OkButton_Click(object sender, EventArgs e)
        {
            bool canCloseForm = true;

            if (this.GridsContainCoverings())
            {
                canCloseForm = (System.Windows.Forms.DialogResult.No == UiHelpers.ShowMessageBox(resources.GetString("CoveringList_Message"),
                                                                                            System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question,
                                                                                            System.Windows.Forms.MessageBoxDefaultButton.Button1, FormLocation.NearCursor, false));
            }

            if (canCloseForm)
            {                
                // Entries with an empty source text, such as blank rows added but never filled,
                // are dropped before saving.
                this.predefinedTranslationsUser = new BindingList<PredefinedTranslation>(this.predefinedTranslationsUser.Where(t => !String.IsNullOrEmpty(t.SourceText)).ToList());
                this.translationSettings.PredefinedTranslationsUser = this.predefinedTranslationsUser.Select(t =>
                {
                    // Reverse of the constructor mapping: the entry whose ListBoxEntry matches
                    // gives back its Code, and an unmatched value is kept as it is. The
                    // customization list is never written back.
                    t.SourceLanguageCode = this.prioritizedTranslationLanguages.Find(l => l.ListBoxEntry == t.SourceLanguageCode)?.Code ?? t.SourceLanguageCode;
                    t.TargetLanguageCode = this.prioritizedTranslationLanguages.Find(l => l.ListBoxEntry == t.TargetLanguageCode)?.Code ?? t.TargetLanguageCode;
                    return t;
                });

                // Cleared before Close so FormClosing does not ask about discarding changes that
                // were just saved.
                this.hasChanges = false;

                this.Hide();
                this.Close();
            }
        }

        /// <summary>
        /// Closing here still goes through FormClosing, which asks for confirmation when hasChanges
        /// is set.
        /// </summary>
        private void CloseButton_Click(object sender, EventArgs e)
        {
            this.Hide();
            this.Close();
        }

        /// <summary>
        /// On a No answer the close is cancelled and the form stays open. The default button is
        /// Button2, so pressing Enter keeps the form open.
        /// </summary>
        private void AITranslationDictionaryForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            if (this.hasChanges &&
                (System.Windows.Forms.DialogResult.No == UiHelpers.AskQuestion(resources.GetString("CloseAnyway_Confirm"), System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxDefaultButton.Button2, 
                            FormLocation.NearCursor, System.Windows.Forms.MessageBoxIcon.Question)))
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Reads the State values left by the last CheckForCoveringDefinitions and does not
        /// recompute them. Two empty lists give false.
        /// </summary>
        private bool GridsContainCoverings()
        {
            if (this.predefinedTranslationsUser.Any(u => ((u.State == PredefinedTranslation.TrafficLightState.Red) ||
                                                            (u.State == PredefinedTranslation.TrafficLightState.Amber))))
            {
                return true;
            }

            if (this.predefinedTranslationsCust.Any(u => ((u.State == PredefinedTranslation.TrafficLightState.Red) ||
                                                            (u.State == PredefinedTranslation.TrafficLightState.Amber))))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Resets every entry to Green, then compares each entry (upper) with every later entry
        /// (lower) of the same list, and each user entry with every customization entry.
        /// Customization entries never mark user entries, and list order decides which of two
        /// entries counts as the one that covers.
        /// </summary>
        private void CheckForCoveringDefinitions()
        {
            this.predefinedTranslationsUser.ForEach(u => u.State = PredefinedTranslation.TrafficLightState.Green);
            this.predefinedTranslationsCust.ForEach(u => u.State = PredefinedTranslation.TrafficLightState.Green);

            // check dependencies for the predefined translations of user
            for (int upperIndex = 0; upperIndex < this.predefinedTranslationsUser.Count; upperIndex++)
            {
                // Assigning through the indexer stores the same object back, but BindingList
                // raises an ItemChanged notification for it, so the grid redraws the new State.
                for (int lowerIndex = (upperIndex + 1); lowerIndex < this.predefinedTranslationsUser.Count; lowerIndex++)
                {
                    this.predefinedTranslationsUser[lowerIndex] = this.ComparePredefinedTranslations(this.predefinedTranslationsUser[upperIndex],
                                                                                                            this.predefinedTranslationsUser[lowerIndex]);
                }

                for (int lowerIndex = 0; lowerIndex < this.predefinedTranslationsCust.Count; lowerIndex++)
                {
                    this.predefinedTranslationsCust[lowerIndex] = this.ComparePredefinedTranslations(this.predefinedTranslationsUser[upperIndex],
                                                                                                        this.predefinedTranslationsCust[lowerIndex]);
                }
            }

            // check dependencies for the predefined translations of customizing
            for (int upperIndex = 0; upperIndex < this.predefinedTranslationsCust.Count; upperIndex++)
            {
                for (int lowerIndex = (upperIndex + 1); lowerIndex < this.predefinedTranslationsCust.Count; lowerIndex++)
                {
                    this.predefinedTranslationsCust[lowerIndex] = this.ComparePredefinedTranslations(this.predefinedTranslationsCust[upperIndex],
                                                                                                            this.predefinedTranslationsCust[lowerIndex]);
                }
            }

            // set indicator images for tab headlines
            if (this.predefinedTranslationsUser.Any(u => (u.State == PredefinedTranslation.TrafficLightState.Red)))
            {
                this.predefinedTranslationsUserTab.Image = (Image)resources.GetObject("TrafficLightRed_Image");
            }
            else if (this.predefinedTranslationsUser.Any(u => (u.State == PredefinedTranslation.TrafficLightState.Amber)))
            {
                this.predefinedTranslationsUserTab.Image = (Image)resources.GetObject("TrafficLightAmber_Image");
            }
            else
            {
                this.predefinedTranslationsUserTab.Image = (Image)resources.GetObject("TrafficLightGreen_Image");
            }

            if (this.predefinedTranslationsCust.Any(u => (u.State == PredefinedTranslation.TrafficLightState.Red)))
            {
                this.predefinedTranslationsCustTab.Image = (Image)resources.GetObject("TrafficLightRed_Image");
            }
            else if (this.predefinedTranslationsCust.Any(u => (u.State == PredefinedTranslation.TrafficLightState.Amber)))
            {
                this.predefinedTranslationsCustTab.Image = (Image)resources.GetObject("TrafficLightAmber_Image");
            }
            else
            {
                this.predefinedTranslationsCustTab.Image = (Image)resources.GetObject("TrafficLightGreen_Image");
            }
        }

        /// <summary>
        /// Marks lower when its source text contains upper's nonempty source text, using ordinal,
        /// case-sensitive matching. The language fields hold ListBoxEntry strings, so they are
        /// compared with AnyLanguage.ListBoxEntry. Example: upper "Data" for any language and lower
        /// "Database" gives Red; upper "Data" for a specific language and lower "Database" for any
        /// language gives Amber; with the same specific source and target languages it gives Red;
        /// any other mix leaves lower's State as it is.
        /// </summary>
        private PredefinedTranslation ComparePredefinedTranslations(PredefinedTranslation upper, PredefinedTranslation lower)
        {
            if ((!String.IsNullOrEmpty(upper.SourceText)) && lower.SourceText.Contains(upper.SourceText))
            {
                if (upper.SourceLanguageCode == TranslationLanguage.AnyLanguage.ListBoxEntry)
                {
                    lower.State = PredefinedTranslation.TrafficLightState.Red;
                }
                else if (lower.SourceLanguageCode == TranslationLanguage.AnyLanguage.ListBoxEntry)
                {
                    // Amber never replaces Red, and the other branches only set Red, so after all
                    // comparisons each entry keeps the worst result it got from any earlier entry.
                    if (lower.State != PredefinedTranslation.TrafficLightState.Red)
                    {
                        lower.State = PredefinedTranslation.TrafficLightState.Amber;
                    }
                }
                else if ((upper.SourceLanguageCode == lower.SourceLanguageCode) && (upper.TargetLanguageCode == lower.TargetLanguageCode))
                {
                    lower.State = PredefinedTranslation.TrafficLightState.Red;
                }
            }

            return lower;
        }
        #endregion

        #region tab changing

        /// <summary>
        /// The grid is shared, so switching tabs only rebinds it to the other list and resets
        /// read-only state and buttons.
        /// </summary>
        private void PredefinedTranslationsTabControl_SelectedPageChanged(object sender, DevExpress.XtraTab.TabPageChangedEventArgs e)
        {
            if (e.Page == this.predefinedTranslationsUserTab)
            {
                this.PopulateUserTab();
            }
            else if (e.Page == this.predefinedTranslationsCustTab)
            {
                this.PopulateCustTab();
            }
        }

        /// <summary>
        /// SetButtons uses only the selected tab page to decide, and the page has already changed
        /// here, so the buttons are hidden before the read-only list is bound.
        /// </summary>
        private void PopulateCustTab()
        {
            this.SetButtons();

            this.TranslationDictionaryGrid.DataSource = this.predefinedTranslationsCust;
            this.TranslationDictionaryGridView.OptionsBehavior.ReadOnly = true;
        }

        /// <summary>
        /// Read-only is lifted before binding, and SetButtons runs after binding so the selection
        /// indices it reads come from the user list.
        /// </summary>
        private void PopulateUserTab()
        {
            this.TranslationDictionaryGridView.OptionsBehavior.ReadOnly = false;

            this.TranslationDictionaryGrid.DataSource = this.predefinedTranslationsUser;
            this.SetButtons();
        }

        #endregion

        #region Buttons

        /// <summary>
        /// On the customization tab every action button is hidden and OK is disabled, so that list
        /// can be neither changed nor saved. On the user tab, Remove and Export need at least one
        /// selected row.
        /// </summary>
        private void SetButtons()
        {
            IEnumerable<(int Index, PredefinedTranslation Item)> items = this.GetSelectedItemsWithIndices();

            int[] selectedRows = this.TranslationDictionaryGridView.GetSelectedRows();

            bool isUserTab = (this.PredefinedTranslationsTabControl.SelectedTabPage == this.predefinedTranslationsUserTab);

            this.AddButton.Visible = isUserTab;
            this.AddButton.Enabled = isUserTab;

            this.RemoveButton.Visible = isUserTab;
            this.RemoveButton.Enabled = (isUserTab && (selectedRows.Count() > 0));

            this.MoveUpButton.Visible = isUserTab;
            // First and Last follow the order returned by GetSelectedItemsWithIndices. For
            // example, with RowCount 5, Move down is enabled only if that last index is below 3.
            this.MoveUpButton.Enabled = (isUserTab && (items.Count() > 0) && (items.First().Index > 0));

            this.MoveDownButton.Visible = isUserTab;
            this.MoveDownButton.Enabled = (isUserTab && (items.Count() > 0) && (items.Last().Index < (this.TranslationDictionaryGridView.RowCount - 2)));

            this.ImportButton.Visible = isUserTab;
            this.ImportButton.Enabled = isUserTab;

            this.ExportButton.Visible = isUserTab;
            this.ExportButton.Enabled = (isUserTab && (selectedRows.Count() > 0));

            this.OkButton.Enabled = isUserTab;
        }

        /// <summary>
        /// Clears any pending drag, then records the press only for a left click on a data row
        /// (negative handles, such as the new-item row, are skipped) with no modifier keys, so Ctrl
        /// and Shift clicks stay pure selection.
        /// </summary>
        private void TranslationDictionaryGridView_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            GridView view = (GridView)sender;

            downHitInfo = null;

            GridHitInfo hitInfo = view.CalcHitInfo(e.Location);
            if (e.Button == System.Windows.Forms.MouseButtons.Left && hitInfo.RowHandle >= 0 && ModifierKeys == System.Windows.Forms.Keys.None)
            {
                downHitInfo = hitInfo;
            }
        }

        private void TranslationDictionaryGridView_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            GridView view = (GridView)sender;

            // The drag starts only after the pointer leaves a box twice the system drag size
            // centred on the press point. For example, a 4x4 drag size and a press at (100,50)
            // give the box (96,46) with size 8x8, and moving to (105,50) starts the drag.
            if (e.Button == System.Windows.Forms.MouseButtons.Left && downHitInfo != null)
            {
                Size dragSize = System.Windows.Forms.SystemInformation.DragSize;
                Rectangle dragRect = new Rectangle(new Point(downHitInfo.HitPoint.X - dragSize.Width, downHitInfo.HitPoint.Y - dragSize.Height), dragSize + dragSize);

                if (!dragRect.Contains(e.Location))
                {
                    int[] selectedRows = view.GetSelectedRows();
                    List<PredefinedTranslation> items = new List<PredefinedTranslation>();

                    // Collects the selected entries in GetSelectedRows order. This order is later
                    // the insertion order in DragDrop.
                    foreach (int rowHandle in selectedRows.Where(h => (h >= 0)))
                    {
                        PredefinedTranslation item = view.GetRow(rowHandle) as PredefinedTranslation;
                        if (item != null)
                        {
                            items.Add(item);
                        }
                    }

                    if (items.Count > 0)
                    {
                        // Start the drag operation if items are selected
                        view.GridControl.DoDragDrop(items, System.Windows.Forms.DragDropEffects.Move);
                        // DoDragDrop returns only when the drop has finished. The press is then
                        // forgotten, and the event is marked handled so the grid does not also
                        // process this move.
                        downHitInfo = null;
                        DXMouseEventArgs.GetMouseArgs(e).Handled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Offers Move only for data in the List&lt;PredefinedTranslation&gt; format that MouseMove
        /// produces. Any other data gets None, so it cannot be dropped.
        /// </summary>
        private void TranslationDictionaryGrid_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(List<PredefinedTranslation>)))
            {
                e.Effect = System.Windows.Forms.DragDropEffects.Move;
            }
            else
            {
                e.Effect = System.Windows.Forms.DragDropEffects.None;
            }
        }

        private void TranslationDictionaryGrid_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(List<PredefinedTranslation>)))
            {
                e.Effect = System.Windows.Forms.DragDropEffects.Move;
            }
            else
            {
                e.Effect = System.Windows.Forms.DragDropEffects.None;
            }
        }


        /// <summary>
        /// Moves the dragged entries as one block before the row under the cursor, or after it when
        /// Shift is held. A drop below the last row targets the last row. Returns without change
        /// when the bound list does not allow removal.
        /// </summary>
        private void TranslationDictionaryGrid_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
            GridControl grid = (GridControl)sender;

            GridView view = grid.FocusedView as GridView;
            if (view == null)
                return;

            BindingList<PredefinedTranslation> list = grid.DataSource as BindingList<PredefinedTranslation>;
            List<PredefinedTranslation> draggedItems = e.Data.GetData(typeof(List<PredefinedTranslation>)) as List<PredefinedTranslation>;

            if (list == null || !list.AllowRemove || draggedItems == null || draggedItems.Count == 0)
                return;

            // The drag event gives screen coordinates, and CalcHitInfo needs client coordinates.
            Point pt = grid.PointToClient(new Point(e.X, e.Y));
            GridHitInfo hitInfo = view.CalcHitInfo(pt);

            bool insertAfter = (ModifierKeys & System.Windows.Forms.Keys.Shift) == System.Windows.Forms.Keys.Shift;
            int targetRowHandle = (hitInfo.RowHandle < 0) ? (view.RowCount - 1) : hitInfo.RowHandle;
            int targetIndex = view.GetDataSourceRowIndex(targetRowHandle);

            // Source positions are sorted ascending, and entries not found in the list are
            // skipped.
            List<int> sourceIndices = draggedItems
                .Select(item => list.IndexOf(item))
                .Where(idx => idx >= 0)
                .OrderBy(idx => idx)
                .ToList();

            if (sourceIndices.Count == 0)
                return;

            // Each removed entry above the target shifts it up by one. Example: list A B C D E,
            // drag B and D onto E at index 4: sources 1 and 3 are both below 4, so the target
            // becomes 2; after removal the list is A C E, and inserting at 2 and 3 gives A C B D
            // E, or A C E B D with Shift.
            int removedBeforeTarget = sourceIndices.Count(idx => idx < targetIndex);
            targetIndex -= removedBeforeTarget;

            // Removing from the highest position down keeps the lower stored positions pointing at
            // the same entries.
            for (int i = sourceIndices.Count - 1; i >= 0; i--)
            {
                list.RemoveAt(sourceIndices[i]);
            }

            if (insertAfter)
            {
                targetIndex = Math.Min(targetIndex + 1, list.Count);
            }

            for (int i = 0; i < draggedItems.Count; i++)
            {
                // Math.Min keeps the insert position within the list when the target was the end.
                int insertIndex = Math.Min(targetIndex + i, list.Count);
                list.Insert(insertIndex, draggedItems[i]);
            }

            view.BeginUpdate();
            try
            {
                view.ClearSelection();

                // Row handles are used as list positions here. Sorting, grouping and filtering are
                // turned off in the designer, so they match.
                int newFirstRowHandle = view.GetRowHandle(targetIndex);
                view.FocusedRowHandle = newFirstRowHandle;

                for (int i = 0; i < draggedItems.Count; i++)
                {
                    int insertIndex = targetIndex + i;
                    int rowHandle = view.GetRowHandle(insertIndex);
                    if (rowHandle >= 0)
                    {
                        view.SelectRow(rowHandle);
                    }
                }

                view.MakeRowVisible(view.FocusedRowHandle);
            }
            finally
            {
                view.EndUpdate();
            }

            this.hasChanges = true;
        }

        /// <summary>
        /// Inserts a blank entry at the first selected row (with several selected) or at the
        /// focused row, pushing that row down, then opens the source text editor on it. Both
        /// language fields take the ListBoxEntry of the "*" language, and State starts as Off.
        /// </summary>
        private void AddButton_Click(object sender, EventArgs e)
        {
            if (this.TranslationDictionaryGridView.DataSource is BindingList<PredefinedTranslation> list)
            {
                int selectedRow;

                if (this.TranslationDictionaryGridView.SelectedRowsCount > 1)
                {
                    selectedRow = this.TranslationDictionaryGridView.GetSelectedRows().First();
                }
                else
                {
                    selectedRow = this.TranslationDictionaryGridView.FocusedRowHandle;
                }

                string sepcificLanguageCode = this.prioritizedTranslationLanguages.Find(l => l.Code == "*").ListBoxEntry;

                // A negative handle means no data row is selected, for example an empty grid or
                // the new-item row, so the entry is appended instead of inserted.
                if (selectedRow >= 0)
                {
                    // Commits a value still being typed before the list shifts, so the value is
                    // stored in the row it was typed into.
                    this.TranslationDictionaryGridView.PostEditor();

                    list.Insert(selectedRow, new PredefinedTranslation("", sepcificLanguageCode, "", sepcificLanguageCode, false, PredefinedTranslation.TrafficLightState.Off));

                    this.TranslationDictionaryGridView.ClearSelection();
                    this.TranslationDictionaryGridView.SelectRow(selectedRow);
                    this.TranslationDictionaryGridView.FocusedRowHandle = selectedRow;
                }
                else
                {
                    list.Add(new PredefinedTranslation("", sepcificLanguageCode, "", sepcificLanguageCode, false, PredefinedTranslation.TrafficLightState.Off));
                    this.TranslationDictionaryGridView.FocusedRowHandle = 0;
                }

                // Focusing SourceText and calling ShowEditor lets the user type the new source
                // text straight away.
                this.TranslationDictionaryGridView.FocusedColumn = this.TranslationDictionaryGridView.Columns["SourceText"];
                this.TranslationDictionaryGridView.ShowEditor();
            }

            this.hasChanges = true;
        }

        private void RemoveButton_Click(object sender, EventArgs e)
        {
            RemoveSelectedRows();
        }


        /// <summary>
        /// Shared by the Remove button and the Delete key. It asks first, with No as the default
        /// answer. When nothing is selected it falls back to the focused data row.
        /// </summary>
        private void RemoveSelectedRows()
        {
            if (System.Windows.Forms.DialogResult.No == UiHelpers.AskQuestion(resources.GetString("RemoveItem_Confirm"), 
                                                                                                    System.Windows.Forms.MessageBoxButtons.YesNo, 
                                                                                                    System.Windows.Forms.MessageBoxDefaultButton.Button2, 
                                                                                                    FormLocation.NearCursor, 
                                                                                                    System.Windows.Forms.MessageBoxIcon.Question))
            {
                return;
            }

            int[] selectedRows = this.TranslationDictionaryGridView.GetSelectedRows();
            if ((selectedRows.Length == 0) && (this.TranslationDictionaryGridView.FocusedRowHandle >= 0))
            {
                selectedRows = new int[] { this.TranslationDictionaryGridView.FocusedRowHandle };
            }
            // Handles are sorted and deleted from the highest down, so lower handles still point
            // at the same rows. For example, handles 1 and 3 delete row 3 first, then row 1.
            Array.Sort(selectedRows);

            for (int selectedIndex = selectedRows.Length - 1; selectedIndex >= 0; selectedIndex--)
            {
                this.TranslationDictionaryGridView.DeleteRow(selectedRows[selectedIndex]);
            }

            // Removing an entry can clear its coverings of later entries, so the states and tab
            // icons are recomputed.
            this.CheckForCoveringDefinitions();

            this.hasChanges = true;
        }

        /// <summary>
        /// Moves every selected entry up one place, keeping their order. The whole move is skipped
        /// when the topmost selected entry is already first.
        /// </summary>
        private void MoveUpButton_Click(object sender, EventArgs e)
        {
            BindingList<PredefinedTranslation> list = this.GetList();
            if (list == null || list.Count == 0)
                return;

            var selected = this.GetSelectedItemsWithIndices();
            if (selected.Count() == 0)
                return;

            var ordered = selected.OrderBy(t => t.Index).ToList();
            if (ordered.First().Index == 0)
                return; // already at top

            // Move each selected item up by 1     
            foreach (var entry in ordered)
            {
                int index = entry.Index;
                var item = entry.Item;
                list.RemoveAt(index);
                list.Insert(index - 1, item);
            }

            // Focus goes to the new position of the topmost moved entry.
            int focusIndex = ordered.First().Index - 1;
            this.RestoreSelectionAfterMove(ordered.Select(t => t.Item), focusIndex);
        }

        /// <summary>
        /// Mirror of MoveUpButton_Click. The move is skipped when the lowest selected entry is
        /// already last.
        /// </summary>
        private void MoveDownButton_Click(object sender, EventArgs e)
        {
            BindingList<PredefinedTranslation> list = this.GetList();
            if (list == null || list.Count == 0)
                return;

            var selected = this.GetSelectedItemsWithIndices();
            if (selected.Count() == 0)
                return;

            var orderedDesc = selected.OrderByDescending(t => t.Index).ToList();
            if (orderedDesc.First().Index == list.Count - 1)
                return; // already at bottom

            // Going in descending order keeps the stored positions valid. Example: A B C D with B
            // and C selected: C moves from 2 to 3 giving A B D C, then B from 1 to 2 giving A D B
            // C.
            foreach (var entry in orderedDesc)
            {
                int index = entry.Index;
                var item = entry.Item;
                list.RemoveAt(index);
                int insertIndex = Math.Min(index + 1, list.Count);
                list.Insert(insertIndex, item);
            }

            // Focus goes to the new position of the lowest moved entry, clamped to the last row.
            int focusIndex = Math.Min(orderedDesc.First().Index + 1, list.Count - 1);
            this.RestoreSelectionAfterMove(orderedDesc.Select(t => t.Item), focusIndex);
        }

        /// <summary>
        /// Returns null when the grid is not bound to a BindingList of entries.
        /// </summary>
        private BindingList<PredefinedTranslation> GetList()
        {
            return this.TranslationDictionaryGrid.DataSource as BindingList<PredefinedTranslation>;
        }

        /// <summary>
        /// Turns the selected row handles into list positions paired with their entries. Negative
        /// handles and rows that are not entries are skipped. The result is a built list, so
        /// callers can count and index it repeatedly.
        /// </summary>
        private IEnumerable<(int Index, PredefinedTranslation Item)> GetSelectedItemsWithIndices()
        {
            var view = this.TranslationDictionaryGridView;
            var list = this.GetList();
            var result = new List<(int, PredefinedTranslation)>();

            foreach (int handle in view.GetSelectedRows())
            {
                if (handle < 0)
                    continue;

                var row = view.GetRow(handle) as PredefinedTranslation;
                if (row == null)
                    continue;

                int index = list.IndexOf(row);
                if (index >= 0)
                    result.Add((index, row));
            }

            return result;
        }

        /// <summary>
        /// Focuses the row at the hint, clamped to 0..Count-1 (an empty list also gives 0), and
        /// selects each given entry at its current position. BeginUpdate and EndUpdate batch the
        /// repaint, and the finally block makes sure EndUpdate runs even if selecting fails.
        /// </summary>
        private void RestoreSelectionAfterMove(IEnumerable<PredefinedTranslation> moved, int focusIndexHint)
        {
            var view = this.TranslationDictionaryGridView;
            var list = this.GetList();

            view.BeginUpdate();
            try
            {
                view.ClearSelection();

                int focusRowHandle = view.GetRowHandle(Math.Max(0, Math.Min(focusIndexHint, list.Count - 1)));
                view.FocusedRowHandle = focusRowHandle;

                foreach (var item in moved)
                {
                    int newIndex = list.IndexOf(item);
                    int rowHandle = view.GetRowHandle(newIndex);
                    if (rowHandle >= 0)
                        view.SelectRow(rowHandle);
                }

                view.MakeRowVisible(view.FocusedRowHandle);
            }
            finally
            {
                view.EndUpdate();
            }
        }

        private void ImportButton_Click(object sender, EventArgs e)
        {
            Import();
        }

        /// <summary>
        /// Asks for one existing .xml file. Nothing is imported when the dialog is cancelled.
        /// </summary>
        private void Import()
        {
            string fileName = null;

            using (System.Windows.Forms.OpenFileDialog dlg = new System.Windows.Forms.OpenFileDialog())
            {
                dlg.CheckFileExists = true;
                dlg.CheckPathExists = true;
                dlg.DefaultExt = "xml";
                dlg.Filter = String.Format("{0} (*.xml)|*.xml", resources.GetString("Import_DialogFilter"));
                dlg.Multiselect = false;
                dlg.ShowReadOnly = false;
                dlg.Title = resources.GetString("Import_DialogTitle");

                if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    fileName = dlg.FileName;
                }
            }

            if (fileName != null)
            {
                this.Import(fileName);
            }
        }

        /// <summary>
        /// The settings object reads the file. An empty result is reported as a failure, and the
        /// grid is left unchanged.
        /// </summary>
        private void Import(string xmlFileName)
        {
            IEnumerable<PredefinedTranslation> imports = this.translationSettings.ImportPredefinedTranslations(xmlFileName);
            if(imports.Count() > 0)
            {
                int count = 0;

                if (this.TranslationDictionaryGridView.DataSource is BindingList<PredefinedTranslation> list)
                {
                    int selectedRow;
                    if (this.TranslationDictionaryGridView.SelectedRowsCount > 1)
                    {
                        selectedRow = this.TranslationDictionaryGridView.GetSelectedRows().First();
                    }
                    else
                    {
                        selectedRow = this.TranslationDictionaryGridView.FocusedRowHandle;
                    }
                    // The entries go right below the first selected row, or below the focused row
                    // when at most one row is selected.
                    int dataSourceRow = this.TranslationDictionaryGridView.GetDataSourceRowIndex(selectedRow);

                    this.TranslationDictionaryGridView.PostEditor();

                    // Each import is inserted at the same position in reverse order, so they end
                    // up in file order. Example: target index 2 and imports X, Y, Z: inserting Z,
                    // then Y, then X at 3 gives row 2, X, Y, Z. Codes are turned into display
                    // entries first, matching the rest of the list.
                    foreach (PredefinedTranslation imported in imports.Reverse())
                    {
                        imported.SourceLanguageCode = this.prioritizedTranslationLanguages.Find(l => l.Code == imported.SourceLanguageCode)?.ListBoxEntry ?? imported.SourceLanguageCode;
                        imported.TargetLanguageCode = this.prioritizedTranslationLanguages.Find(l => l.Code == imported.TargetLanguageCode)?.ListBoxEntry ?? imported.TargetLanguageCode;
                        list.Insert(dataSourceRow + 1, imported);
                        count++;
                    }

                    this.RestoreSelectionAfterMove(imports, dataSourceRow + 1);
                }

                this.hasChanges = true;

                // count is the number of entries inserted. It stays 0 when the grid is not bound
                // to a BindingList.
                UiHelpers.ShowInformation(String.Format(resources.GetString("Import_Success"), count), FormLocation.NearCursor, false);
            }
            else
            {
                UiHelpers.ShowError(resources.GetString("Import_Failed"), FormLocation.NearCursor);
            }    
        }

        /// <summary>
        /// Export works only on a selection, so with nothing selected nothing happens.
        /// </summary>
        private void ExportButton_Click(object sender, EventArgs e)
        {
            if (this.TranslationDictionaryGridView.GetSelectedRows().Count() > 0)
            {
                this.Export();
            }
        }

        /// <summary>
        /// Suggests a file name made from the user name and a timestamp (two-digit year, month,
        /// day, hour, minute, second) in invariant culture. The writing itself happens in
        /// SaveFileDialog_FileOk, which runs during ShowDialog when the user confirms a name.
        /// </summary>
        private void Export()
        {
            System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog() { CheckPathExists = true, ValidateNames = true, DefaultExt = "xml" };

            saveFileDialog.FileName = String.Format("Contoso_Export_{0}_{1}.xml", Environment.UserName,
                                                       DateTime.Now.ToString("yyMMddHHmmss", CultureInfo.InvariantCulture));
            saveFileDialog.FileOk += SaveFileDialog_FileOk;
            saveFileDialog.Filter = String.Format("{0} (*.xml)|*.xml", resources.GetString("Import_DialogFilter"));
            saveFileDialog.Title = resources.GetString("Export_DialogTitle");

            saveFileDialog.ShowDialog();

            saveFileDialog.Dispose();
        }

        /// <summary>
        /// Exports the selected entries that have a source text. With none, it returns without
        /// cancelling, so the dialog closes and no file is written.
        /// </summary>
        private void SaveFileDialog_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
        {
            System.Windows.Forms.SaveFileDialog dialog = sender as System.Windows.Forms.SaveFileDialog;

            IEnumerable<PredefinedTranslation> exports = this.GetSelectedItemsWithIndices().Select(s => s.Item).ToList().Where(t => !String.IsNullOrEmpty(t.SourceText));
            if (exports.Count() == 0)
            {
                return;
            }

            // Entries go through Clone and only the results get codes in place of display entries,
            // so the bound entries keep the form of their language fields.
            IEnumerable<PredefinedTranslation> fileContent = exports.Select(t =>
            {
                PredefinedTranslation newT = t.Clone();
                newT.SourceLanguageCode = this.prioritizedTranslationLanguages.Find(l => l.ListBoxEntry == t.SourceLanguageCode)?.Code ?? t.SourceLanguageCode;
                newT.TargetLanguageCode = this.prioritizedTranslationLanguages.Find(l => l.ListBoxEntry == t.TargetLanguageCode)?.Code ?? t.TargetLanguageCode;
                return newT;
            }).ToList();

            this.translationSettings.ExportPredefinedTranslations(fileContent, dialog.FileName);
            UiHelpers.ShowInformation(String.Format(resources.GetString("Export_Success"), 1), FormLocation.NearCursor, false);

            // Opens Explorer with the new file highlighted. Any failure to start it is swallowed,
            // because the export has already succeeded.
            try
            {
                Process.Start("explorer.exe", "/select, \"" + dialog.FileName + "\"");
            }
            catch
            {
                // ignore exceptions and don't show the folder    
            }
        }

        /// <summary>
        /// Recomputes coverings before SetButtons, so states and tab icons match the current list.
        /// </summary>
        private void TranslationDictionaryGridView_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            this.CheckForCoveringDefinitions();
            this.SetButtons();
        }

        private void TranslationDictionaryGridView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.SetButtons();
        }

        /// <summary>
        /// Fills the grid's new-item row. The source language is the entry for the UI culture's
        /// two-letter code if that language is in the list, otherwise "any language". The target is
        /// the "*" entry.
        /// </summary>
        private void TranslationDictionaryGridView_InitNewRow(object sender, InitNewRowEventArgs e)
        {
            this.TranslationDictionaryGridView.SetRowCellValue(e.RowHandle, this.SourceLanguage, this.prioritizedTranslationLanguages.Find(l => l.Code == UiHelpers.CurrentCulture.TwoLetterISOLanguageName)?.ListBoxEntry ?? TranslationLanguage.AnyLanguage.ListBoxEntry);
            this.TranslationDictionaryGridView.SetRowCellValue(e.RowHandle, this.TargetLanguage, this.prioritizedTranslationLanguages.Find(l => l.Code == "*").ListBoxEntry);

            this.hasChanges = true;
        }

        /// <summary>
        /// Delete goes through RemoveSelectedRows, with the same confirmation and covering recheck
        /// as the Remove button.
        /// </summary>
        private void TranslationDictionaryGrid_PreviewKeyDown(object sender, System.Windows.Forms.PreviewKeyDownEventArgs e)
        {
            if (e.KeyCode == System.Windows.Forms.Keys.Delete)
            {
                RemoveSelectedRows();
            }
        }
        #endregion
    }
}
