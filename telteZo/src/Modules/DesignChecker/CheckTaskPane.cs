/*
 * Runs the design checker's task pane inside PowerPoint. It keeps the user's rule profiles in an
 * XML file in the user folder, shows rules in a settings grid and findings in a tree, and starts
 * checks over the current slide, the selected slides or the whole presentation. LoadInstance
 * attaches a CheckInstance and binds its rules. PopulateProfiles then rebuilds the profile combo
 * from the file, with the built-in default at index 0 and user profiles after it in document
 * order, and LoadProfile applies the chosen profile to the rule objects. Each profile command
 * edits the XML, saves it, stores the new combo position in checkInstance.ProfileIndex and calls
 * PopulateProfiles again. Gaining and losing focus show and clear slide highlights and start and
 * stop a mouse-wheel monitor on the instance's window.
 */
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using telteZo.Controls;
using telteZo.Core;
using telteZo.Forms;
using telteZo.Helpers;
using telteZo.Modules.DesignChecker.Rules;
using telteZo.Monitors;
using telteZo.Resources;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTab;

namespace telteZo.Modules.DesignChecker
{
    using Presentation = Microsoft.Office.Interop.PowerPoint.Presentation;
    using Point = System.Drawing.Point;
    [System.Runtime.InteropServices.Guid("EE000006-3B34-41A2-8EF5-A4FF4E95EBF5")]
    [System.Runtime.InteropServices.ProgId("telteZo.CheckTaskPane")]
    [System.Runtime.InteropServices.ComVisible(true)]
    public partial class CheckTaskPane : UserControl
    {
        public const int LEVEL_MIN = 1;
        public const int LEVEL_MAX = 3;

        private const string CHECK_XML = "Check.xml";

        /// <summary>
        /// In-memory copy of the user's Check.xml. PopulateProfiles replaces it with a fresh load
        /// each time, so any XmlElement taken from an earlier load belongs to a document that is no
        /// longer saved.
        /// </summary>
        private SafeXmlDocument xmlUser;

        private DevExpress.Utils.Menu.DXPopupMenu ProfileSettingsMenu;
        private DevExpress.Utils.Menu.DXMenuItem AddProfileButton;
        private DevExpress.Utils.Menu.DXMenuItem DuplicateProfileButton;
        private DevExpress.Utils.Menu.DXMenuItem RenameProfileButton;
        private DevExpress.Utils.Menu.DXMenuItem DeleteProfileButton;
        private DevExpress.Utils.Menu.DXMenuItem ImportProfileButton;
        private DevExpress.Utils.Menu.DXMenuItem ExportProfileButton;
        private DevExpress.Utils.Menu.DXPopupMenu CheckMenu;
        private DevExpress.Utils.Menu.DXMenuItem SelectedSlidesButton;
        private DevExpress.Utils.Menu.DXMenuItem CompletePresentationButton;

        /// <summary>
        /// Null until LoadInstance runs. LoadProfile and the profile commands read it without a
        /// null check.
        /// </summary>
        private CheckInstance checkInstance;
        private List<Highlight> highlights;
        private TaskPaneFocusMonitor focusMonitor;
        /// <summary>
        /// Exists only while the pane has focus and an instance is loaded. It is created in
        /// FocusMonitor_GotFocus and disposed in FocusMonitor_LostFocus.
        /// </summary>
        private MdiClassMonitor mdiClassMonitor;
        private bool updatingAllCheck;
        private DevExpress.XtraTreeList.Nodes.TreeListNode hotTrackNode;
        private DevExpress.XtraTreeList.Nodes.TreeListNode clickNode;
        private bool pressed;

        private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.CheckButton SortBySlideButton;
        private DevExpress.XtraEditors.CheckButton SortByRuleButton;
        private DevExpress.XtraEditors.ComboBoxEdit ProfileCombo;
        private DevExpress.XtraGrid.GridControl SettingsGrid;
        private DevExpress.XtraGrid.Views.Grid.GridView SettingsView;
        private DevExpress.XtraGrid.Columns.GridColumn SettingsActiveColumn;
        private DevExpress.XtraGrid.Columns.GridColumn SettingsNameColumn;
        private DevExpress.XtraGrid.Columns.GridColumn SettingsAutoFixColumn;
        private DevExpress.XtraGrid.Columns.GridColumn SettingsLevelColumn;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit ActiveEdit;
        private DevExpress.XtraEditors.Repository.RepositoryItemTrackBar LevelEdit;
        private DevExpress.XtraGrid.Columns.GridColumn SettingsCategoryColumn;
        private DevExpress.XtraTab.XtraTabControl Tabs;
        private DevExpress.XtraTab.XtraTabPage RulesPage;
        private DevExpress.XtraTab.XtraTabPage FindingsPage;
        private System.Windows.Forms.FlowLayoutPanel ProfilePanel;
        private DevExpress.XtraEditors.LabelControl ProfileLabel;
        private System.Windows.Forms.FlowLayoutPanel SortByPanel;
        private DevExpress.XtraEditors.LabelControl SortByLabel;
        private DevExpress.XtraEditors.TrackBarControl FindingLevelTrackBar;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit EmptyEdit;
        private DevExpress.XtraTreeList.Columns.TreeListColumn FindingsLabelColumn;
        private DevExpress.XtraTreeList.Columns.TreeListColumn FindingsActionColumn;
        private DevExpress.XtraTreeList.Columns.TreeListColumn FindingsHideColumn;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit HideEdit;
        private DevExpress.XtraTreeList.Columns.TreeListColumn FindingsFindingLevelColumn;
        private DevExpress.Utils.ToolTipController ToolTipController;
        private DevExpress.XtraGrid.Columns.GridColumn SettingsSettingsColumn;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit SettingsEdit;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit AutoFixCheckedEdit;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit AutoFixUncheckedEdit;
        private DevExpress.XtraEditors.DropDownButton ProfileSettingsButton;
        private DevExpress.XtraEditors.DropDownButton CheckButton;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit FixAllEdit;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit UndoEdit;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit UndoAllEdit;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit FixEdit;
        private DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit FixOrSelectOptionEdit;
        private DevExpress.XtraEditors.PopupContainerControl FixOptionsContainer;
        private telteZo.Controls.RepositoryItemDropButtonEdit SelectOptionEdit;
        private DevExpress.XtraEditors.ProgressBarControl ProgressBar;
        private DevExpress.XtraTreeList.TreeList FixOptionsTree;
        private DevExpress.XtraTreeList.Columns.TreeListColumn FixOptionColumn;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        private DevExpress.XtraEditors.LabelControl NoFindingsLabel;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit DeleteEdit;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit DeleteAllEdit;
        private DevExpress.XtraTreeList.Columns.TreeListColumn FindingsSlideColumn;
        private DevExpress.XtraTreeList.Columns.TreeListColumn FindingsFindingColumn;
        private DevExpress.XtraTreeList.Columns.TreeListColumn FindingsCategoryColumn;
        private DevExpress.XtraTreeList.Columns.TreeListColumn FindingsRuleColumn;
        private DevExpress.XtraTreeList.Columns.TreeListColumn FindingsNodeTypeColumn;
        private telteZo.Controls.RepositoryItemDropButtonEdit SelectOptionAllEdit;
        private DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit FixOrSelectOptionAllEdit;
        private DevExpress.XtraEditors.LabelControl MoreFindingsLabel;
        private DevExpress.XtraTreeList.TreeList FindingsTree;
        private DevExpress.XtraEditors.SimpleButton CheckCurrentSlideButton;
        private DevExpress.XtraEditors.SimpleButton CheckSelectedSlidesButton;
        private DevExpress.XtraEditors.SimpleButton CheckCompletePresentationButton;
        private DevExpress.XtraEditors.CheckEdit AllCheck;

        public CheckTaskPane()
        {
            // The menu items must exist before Localize runs, because Localize sets their
            // captions. That is why they are built here with empty captions and Localize is called
            // after them.
            InitializeComponent();
            highlights = new List<Highlight>();
            AddProfileButton = new DXMenuItem("", AddProfileButton_Click);
            DuplicateProfileButton = new DXMenuItem("", DuplicateProfileButton_Click);
            RenameProfileButton = new DXMenuItem("", RenameProfileButton_Click);
            DeleteProfileButton = new DXMenuItem("", DeleteProfileButton_Click);
            ImportProfileButton = new DXMenuItem("", ImportProfileButton_Click);
            ExportProfileButton = new DXMenuItem("", ExportProfileButton_Click);
            ProfileSettingsMenu = new DXPopupMenu();
            // The order of this array is the order of the entries in the profile settings
            // drop-down.
            ProfileSettingsMenu.Items.AddRange(new[] { AddProfileButton, DuplicateProfileButton, RenameProfileButton, DeleteProfileButton, ImportProfileButton, ExportProfileButton });
            ProfileSettingsButton.DropDownControl = ProfileSettingsMenu;
            SelectedSlidesButton = new DXMenuItem("", SelectedSlidesButton_Click);
            CompletePresentationButton = new DXMenuItem("", CompletePresentationButton_Click);
            CheckMenu = new DXPopupMenu();
            CheckMenu.Items.AddRange(new[] { SelectedSlidesButton, CompletePresentationButton });
            CheckButton.DropDownControl = CheckMenu;
            Localize();
            // The focus monitor's events drive the highlight overlay and the mouse-wheel monitor.
            // See the two FocusMonitor handlers below.
            focusMonitor = new TaskPaneFocusMonitor(this);
            focusMonitor.GotFocus += FocusMonitor_GotFocus;
            focusMonitor.LostFocus += FocusMonitor_LostFocus;
            // Every PowerPoint window activation rereads the profile file and reapplies the
            // selected profile. This keeps the pane in step with changes made to Check.xml from
            // another window.
            PowerPointHelpers.PptApp.WindowActivate += PptApp_WindowActivate;
        }

        #region Event Handling

        private void PptApp_WindowActivate(Presentation Pres, DocumentWindow Wn)
        {
            // LoadProfile reads checkInstance, so this depends on LoadInstance having run. Any
            // failure is logged and not passed back into PowerPoint's event.
            try
            {
                PopulateProfiles();
                LoadProfile();
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
        }

        private void RulesPage_Layout(object sender, LayoutEventArgs e)
        {
            // Layout profile panel
            if (RulesPage.Width > 0)
            {
                // The combo is reset to 100 first and then widened by the space left to the right
                // of CheckButton, so repeated layout passes do not keep adding to it. Example:
                // panel width 300, CheckButton.Right 260 and right padding 5 give 35 spare pixels,
                // so the combo becomes 135 wide.
                ProfileCombo.Width = 100;
                ProfilePanel.Width = RulesPage.Width;
                var width = ProfilePanel.Width - CheckButton.Right - ProfilePanel.Padding.Right;
                // When the buttons already reach the edge, width is zero or negative and the combo
                // stays at 100.
                if (width > 0) { ProfileCombo.Width += width; }    // Adjust profile combo box width
            }

            // Layout check grid            
            if (RulesPage.Height > 0) { SettingsGrid.Height = RulesPage.Height - AllCheck.Bottom - SettingsGrid.Margin.Top; }
        }

        /// <summary>
        /// The layout is skipped while the page has no height, for example while it is hidden.
        /// </summary>
        private void FindingsPage_Layout(object sender, LayoutEventArgs e)
        {
            if (FindingsPage.Height > 0) { LayoutFindingsPage(); }
        }

        /// <summary>
        /// Sizes the sort panel to its controls, places the two labels under it and gives the
        /// findings tree whatever height remains.
        /// </summary>
        private void LayoutFindingsPage()
        {
            // Layout sort panel
            SortByPanel.Height = SortByPanel.Controls[SortByPanel.Controls.Count - 1].Bottom;

            // Layout moreFindingsLabel
            MoreFindingsLabel.Top = SortByPanel.Bottom + MoreFindingsLabel.Margin.Top;
            // Both labels share one position. Which of them is visible decides what the user sees
            // there.
            NoFindingsLabel.Top = MoreFindingsLabel.Top;

            // Layout findings tree
            FindingsTree.Height = FindingsPage.Height - SortByPanel.Height
                - (MoreFindingsLabel.Visible ? MoreFindingsLabel.Height + MoreFindingsLabel.Margin.Top : 0)
                - FindingsTree.Margin.Top;
            // The tree's height leaves room for the label only while it is visible. Example: page
            // height 500, sort panel 30, visible label 20 with top margin 3, tree margin 3 gives
            // 500 - 30 - 23 - 3 = 444.
            var pos = MoreFindingsLabel.PointToScreen(new Point(0, 0));
        }

        #endregion

        /// <summary>
        /// A monitor is only started when an instance is loaded, because it needs the instance's
        /// window handle.
        /// </summary>
        private void FocusMonitor_GotFocus(object sender, EventArgs e)
        {
            if (checkInstance != null)
            {
                mdiClassMonitor = new MdiClassMonitor(checkInstance.HWND);
                mdiClassMonitor.MouseWheel += new EventHandler(MdiClassMonitor_MouseWheel);
            }

            // Highlights are drawn only while the pane has focus. FocusMonitor_LostFocus removes
            // them again.
            ShowHighlights();
        }

        private void FocusMonitor_LostFocus(object sender, EventArgs e)
        {
            ClearHighlights();

            // The monitor is unhooked and disposed so no wheel events reach a pane that lost
            // focus. A new delegate for the same target and method compares equal, so the -=
            // removes the handler added in FocusMonitor_GotFocus.
            if (mdiClassMonitor != null)
            {
                mdiClassMonitor.MouseWheel -= new EventHandler(MdiClassMonitor_MouseWheel);
                mdiClassMonitor.Dispose();
                mdiClassMonitor = null;
            }
        }

        /// <summary>
        /// Scrolling the slide window moves the shapes, so the highlights are cleared and drawn
        /// again at their new screen positions.
        /// </summary>
        private void MdiClassMonitor_MouseWheel(object sender, EventArgs e)
        {
            ClearHighlights();
            ShowHighlights();
        }

        #region Commands

        private void ImportProfileButton_Click(object sender, EventArgs e)
        {
        }

        private void ExportProfileButton_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The main part of the split button checks the whole presentation, the same as its
        /// CompletePresentation menu entry.
        /// </summary>
        private void CheckButton_Click(object sender, EventArgs e)
        {
            Check(CheckRange.CompletePresentation);
        }

        private void CurrentSlideButton_Click(object sender, EventArgs e)
        {
            Check(CheckRange.CurrentSlide);
        }

        private void SelectedSlidesButton_Click(object sender, EventArgs e)
        {
            Check(CheckRange.SelectedSlides);
        }

        private void CompletePresentationButton_Click(object sender, EventArgs e)
        {
            Check(CheckRange.CompletePresentation);
        }
        #endregion

        /// <summary>
        /// Sets every visible text from the resource strings. Sizes are recalculated at the end
        /// because caption lengths differ between languages.
        /// </summary>
        private void Localize()
        {
            // UI Elements
            RulesPage.Text = resources.GetString("RulesPage_Text");
            FindingsPage.Text = resources.GetString("FindingsPage_Text");
            ProfileLabel.Text = resources.GetString("ProfileLabel_Text");
            AddProfileButton.Caption = resources.GetString("AddProfileButton_Caption");
            DuplicateProfileButton.Caption = resources.GetString("DuplicateProfileButton_Caption");
            RenameProfileButton.Caption = resources.GetString("RenameProfileButton_Caption");
            DeleteProfileButton.Caption = resources.GetString("DeleteProfileButton_Caption");
            ImportProfileButton.Caption = resources.GetString("ImportProfileButton_Caption");
            ExportProfileButton.Caption = resources.GetString("ExportProfileButton_Caption");
            AllCheck.Text = resources.GetString("AllCheck_Text");
            SelectedSlidesButton.Caption = resources.GetString("SelectedSlidesButton_Caption");
            CompletePresentationButton.Caption = resources.GetString("CompletePresentationButton_Caption");
            CheckButton.Text = resources.GetString("CheckButton_Text");
            CheckButton.ToolTip = resources.GetString("CheckButton_ToolTip");
            SortByLabel.Text = resources.GetString("SortByLabel_Text");
            SortBySlideButton.Text = resources.GetString("SortBySlideButton_Text");
            SortByRuleButton.Text = resources.GetString("SortByRuleButton_Text");
            CheckCurrentSlideButton.ToolTip = resources.GetString("CheckCurrentSlideButton_ToolTip");
            CheckSelectedSlidesButton.ToolTip = resources.GetString("CheckSelectedSlidesButton_ToolTip");
            CheckCompletePresentationButton.ToolTip = resources.GetString("CheckCompletePresentationButton_ToolTip");

            // Findings grid
            FixEdit.Buttons[0].Caption = resources.GetString("FixEdit_Button_Caption");
            DeleteEdit.Buttons[0].Caption = resources.GetString("DeleteEdit_Button_Caption");
            // The fix-or-select, select-option and fix buttons share one caption resource. The
            // "all" variants share the FixAll caption.
            FixOrSelectOptionEdit.Buttons[0].Caption = resources.GetString("FixEdit_Button_Caption");
            FixOrSelectOptionAllEdit.Buttons[0].Caption = resources.GetString("FixAllEdit_Button_Caption");
            SelectOptionEdit.Buttons[0].Caption = resources.GetString("FixEdit_Button_Caption");
            SelectOptionAllEdit.Buttons[0].Caption = resources.GetString("FixAllEdit_Button_Caption");
            FixAllEdit.Buttons[0].Caption = resources.GetString("FixAllEdit_Button_Caption");
            DeleteAllEdit.Buttons[0].Caption = resources.GetString("DeleteAllEdit_Button_Caption");
            UndoEdit.Buttons[0].Caption = resources.GetString("UndoEdit_Button_Caption");
            UndoAllEdit.Buttons[0].Caption = resources.GetString("UndoAllEdit_Button_Caption");
            NoFindingsLabel.Text = resources.GetString("NoFindingsLabel_Text");
            MoreFindingsLabel.Text = resources.GetString("MoreFindingsLabel_Text");

            // Adjust controls sizes
            FindingsActionColumn.BestFit();
            // Best sizes are computed after the captions are set, since they depend on the
            // localized text.
            SortBySlideButton.Width = SortBySlideButton.CalcBestSize().Width;
            SortByRuleButton.Width = SortByRuleButton.CalcBestSize().Width;
            CheckButton.Width = CheckButton.CalcBestSize().Width;
        }

        /// <summary>
        /// Attaches a check instance and fills the pane from it. The rules are bound to the grid
        /// before the profile is loaded, so the values LoadProfile writes into the rule objects
        /// show in the grid.
        /// </summary>
        public void LoadInstance(CheckInstance instance)
        {
            checkInstance = instance;
            // With HideRules the rules tab is hidden and the findings tab gets its own title, so
            // only findings are shown.
            if (instance.HideRules)
            {
                RulesPage.PageVisible = false;
                FindingsPage.Text = resources.GetString("FindingsPage_HideRules_Text");
                FindingsPage.PageVisible = true;
            }
            SettingsGrid.DataSource = checkInstance.Rules;
            PopulateProfiles();
            LoadProfile();
            UpdateFindings();
            // The track bar is set last, after the findings are refreshed.
            FindingLevelTrackBar.Value = checkInstance.FindingLevel;
        }

        private void CheckTaskPane_Load(object sender, EventArgs e)
        {
            PopulateProfiles();
        }

        /// <summary>
        /// Rebuilds the profile combo from the file on disk. Index 0 is always the built-in
        /// default, and index n (n ≥ 1) is the n-th profile element under the rendavo root.
        /// </summary>
        private void PopulateProfiles()
        {
            xmlUser = FileHelpers.LoadXmlDocument(Paths.User + CHECK_XML);

            // A file that is missing or fails to load is replaced by an empty rendavo root, which
            // is saved at once so later loads find it.
            if (xmlUser == null)
            {
                xmlUser = new SafeXmlDocument();
                var root = xmlUser.CreateElement("rendavo");
                xmlUser.AppendChild(root);
                xmlUser.Save(Paths.User + CHECK_XML);
            }

            xmlUser.PreserveWhitespace = true;

            ProfileCombo.Properties.Items.Clear();

            // The default profile is not stored in the XML. It only exists as the first combo
            // item.
            ProfileCombo.Properties.Items.Add(resources.GetString("DefaultProfile"));

            foreach (XmlElement xProfile in xmlUser.SelectNodes("/rendavo/profile"))
            {
                var profileName = xProfile.GetAttribute("name");

                // Rename profiles stored under the old default name
                if (profileName == "rendavo_default")
                {
                    // The legacy name is rewritten and saved at once, so later reloads see the new
                    // name.
                    profileName = GetNextUserProfileName();
                    // The element is renamed in place and saved before the loop goes on.
                    // GetNextUserProfileName above already counts this element's old name, so the
                    // new number does not clash with other stored user profiles.
                    xProfile.SetAttribute("name", profileName);
                    SaveSettings();

                    if (checkInstance != null)
                    {
                        // Items.Count here is the index this renamed profile gets on the next
                        // line. Example: with the default and one profile already listed, Count is
                        // 2 and the renamed profile becomes item 2.
                        checkInstance.ProfileIndex = ProfileCombo.Properties.Items.Count;
                    }
                }

                ProfileCombo.Properties.Items.Add(profileName);
            }


            if (checkInstance != null)
            {
                // Clamps an index that no longer fits, for example after a profile was removed
                // from the file. With three items, a stored index of 3 falls back to 0, the
                // default.
                if (checkInstance.ProfileIndex >= ProfileCombo.Properties.Items.Count) { checkInstance.ProfileIndex = 0; }

                ProfileCombo.SelectedIndex = checkInstance.ProfileIndex;
            }
        }

        /// <summary>
        /// Applies the selected profile to the rule objects. The default (index 0) resets every
        /// rule. A user profile updates only the rules whose id appears in it.
        /// </summary>
        private void LoadProfile()
        {
            // Profile 0 = Default profile
            if (checkInstance.ProfileIndex == 0)
            {
                foreach (var rule in checkInstance.Rules)
                {
                    rule.Reset();
                }
            }
            else
            {
                var profileName = ProfileCombo.Text;
                if (GetProfileXml(profileName) is XmlElement xProfile)
                {
                    foreach (XmlElement xRule in xProfile.SelectNodes("rule"))
                    {
                        // Profile rules whose id matches no rule are skipped. Rules that the
                        // profile does not mention keep their current values instead of being
                        // reset. SingleOrDefault throws if two rules share an id.
                        var rule = checkInstance.Rules.SingleOrDefault(r => r.Id == xRule.GetAttribute("id"));
                        if (rule != null) { rule.Update(xRule); }
                    }
                }
                else
                {
                    // A combo name with no matching XML element falls back to the default. This
                    // path returns before UpdateAllCheck.
                    ProfileCombo.SelectedIndex = 0;
                    return;
                }
            }

            UpdateAllCheck();
        }

        /// <summary>
        /// Writes the current rule states into the selected profile. With the default selected, it
        /// writes them into a new, automatically named user profile instead, so the default itself
        /// is never stored.
        /// </summary>
        private void UpdateProfile()
        {
            int index = ProfileCombo.SelectedIndex;
            string profileName = index == 0 ? GetNextUserProfileName() : (string)ProfileCombo.Properties.Items[index];

            XmlElement xProfile = GetProfileXml(profileName);
            if (xProfile == null)
            {
                xProfile = xmlUser.CreateElement("profile");
                xProfile.SetAttribute("name", profileName);
                xmlUser.DocumentElement.AppendChild(xProfile);
            }

            foreach (var rule in checkInstance.Rules)
            {
                // The profile is reused when found. Missing profile and rule elements are created,
                // so profiles written before a rule existed get its element here.
                XmlElement xRule = xProfile.SelectSingleNode(string.Format("rule[@id='{0}']", rule.Id)) as XmlElement;
                if (xRule == null)
                {
                    xRule = xmlUser.CreateElement("rule");
                    xRule.SetAttribute("id", rule.Id);
                    xProfile.AppendChild(xRule);
                }

                xRule.SetAttribute("active", rule.Active ? "1" : "0");
                // "" marks a rule with no auto-fix option (AutoFix is null), while "1" and "0"
                // mark a rule that has one, on or off.
                xRule.SetAttribute("autofix", rule.AutoFix == null ? "" : rule.AutoFix == true ? "1" : "0");
                xRule.SetAttribute("level", rule.Level.ToString());
            }

            SaveSettings();

            if (index == 0)
            {
                // The new profile was appended after all existing ones, so its combo index after
                // repopulation equals the current item count. Example: the default plus two
                // profiles gives a count of 3, and the new profile becomes item 3.
                checkInstance.ProfileIndex = ProfileCombo.Properties.Items.Count;
                xmlUser.DocumentElement.SetAttribute("current", checkInstance.ProfileIndex.ToString());
            }

            PopulateProfiles();
        }

        /// <summary>
        /// Builds a name "&lt;prefix&gt; &lt;n&gt;" with n one above the highest number among
        /// existing profiles that match that pattern exactly. Example: "Profile 1" and "Profile 3"
        /// give "Profile 4", since gaps are not filled. With no match the result is "&lt;prefix&gt;
        /// 1".
        /// </summary>
        private string GetNextUserProfileName()
        {
            var existing = new List<int>();

            var prefix = resources.GetString("UserProfile_Prefix");
            // The prefix is put into the pattern as is, and the number must be the whole rest of
            // the name after a single space.
            var regex = new System.Text.RegularExpressions.Regex(string.Format("^{0} (\\d+)$", prefix));

            foreach (XmlElement xProfile in xmlUser.SelectNodes("/rendavo/profile"))
            {
                var match = regex.Match(xProfile.GetAttribute("name"));
                if (match.Success)
                {
                    int i = int.Parse(match.Groups[1].Value);
                    if (!existing.Contains(i)) { existing.Add(i); };
                }
            }

            return string.Format("{0} {1}", prefix, existing.Count > 0 ? existing.Max() + 1 : 1);
        }

        private void ProfileCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The index is kept on the instance, so a later PopulateProfiles selects the same
            // profile again.
            checkInstance.ProfileIndex = ProfileCombo.SelectedIndex;
            xmlUser.DocumentElement.SetAttribute("current", ProfileCombo.SelectedIndex.ToString());
            LoadProfile();
        }

        private void AddProfileButton_Click(object sender, EventArgs e)
        {
            // The dialog is placed next to the task pane before it is shown modally.
            using (var form = new TextInput(resources.GetString("AddProfile_Prompt"),
                resources.GetString("AddProfile_Caption")))
            {
                PowerPointHelpers.GlueFormToTaskPane(form);
                if (form.ShowDialog() == DialogResult.OK)
                {
                    var profileName = form.Input;

                    // Empty or whitespace-only names are rejected. Names are compared exactly, so
                    // "Work" and "work" count as different profiles.
                    if (string.IsNullOrWhiteSpace(profileName))
                    {
                        UiHelpers.ShowWarning(resources.GetString("Profile_InvalidName"), FormLocation.NearCursor);
                        return;
                    }

                    if (GetProfileXml(profileName) == null)
                    {
                        var xProfile = xmlUser.CreateElement("profile");
                        xProfile.SetAttribute("name", profileName);
                        xmlUser.DocumentElement.AppendChild(xProfile);

                        // Each rule gets an element with only id and autofix. Auto-fix starts off
                        // ("0") for rules that have the option and stays "" for those that do not.
                        // Active and level are not written.
                        foreach (var rule in checkInstance.Rules)
                        {
                            var xRule = xmlUser.CreateElement("rule");
                            xRule.SetAttribute("id", rule.Id);
                            xRule.SetAttribute("autofix", rule.AutoFix == null ? "" : "0");
                            xProfile.AppendChild(xRule);
                        }

                        SaveSettings();
                        // The profile is appended last, so its position after repopulation is the
                        // current item count. See the example in UpdateProfile.
                        checkInstance.ProfileIndex = ProfileCombo.Properties.Items.Count;
                        PopulateProfiles();
                    }
                    else
                    {
                        UiHelpers.ShowInformation(string.Format(resources.GetString("Profile_Existing"),
                            profileName), FormLocation.NearCursor);
                    }
                }
            }
        }

        private void DuplicateProfileButton_Click(object sender, EventArgs e)
        {
            using (var form = new TextInput(resources.GetString("DuplicateProfile_Prompt"), resources.GetString("DuplicateProfile_Caption")))
            {
                PowerPointHelpers.GlueFormToTaskPane(form);
                if (form.ShowDialog() == DialogResult.OK)
                {
                    var profileName = form.Input;

                    if (string.IsNullOrWhiteSpace(profileName))
                    {
                        UiHelpers.ShowWarning(resources.GetString("Profile_InvalidName"), FormLocation.NearCursor);
                        return;
                    }

                    if (GetProfileXml(profileName) == null)
                    {
                        // Duplicating the default copies each rule's own Xml. Duplicating a user
                        // profile deep-clones its element. In both cases the copy is renamed and
                        // appended at the end.
                        XmlElement xProfile;

                        if (ProfileCombo.SelectedIndex == 0)
                        {
                            xProfile = xmlUser.CreateElement("profile");
                            foreach (var rule in checkInstance.Rules)
                            {
                                // ImportNode is needed because rule.Xml belongs to another
                                // XmlDocument, and a node from a different document cannot be
                                // appended here.
                                var xRule = (XmlElement)xmlUser.ImportNode(rule.Xml, true);
                                xProfile.AppendChild(xRule);
                            }
                        }
                        else
                        {
                            // Index 0 is handled above, so GetProfileXml() here looks up the
                            // selected user profile by its combo text.
                            xProfile = (XmlElement)GetProfileXml().CloneNode(true);
                        }

                        xProfile.SetAttribute("name", profileName);

                        xmlUser.DocumentElement.AppendChild(xProfile);
                        SaveSettings();
                        checkInstance.ProfileIndex = ProfileCombo.Properties.Items.Count;

                        PopulateProfiles();
                    }
                    else
                    {
                        UiHelpers.ShowInformation(string.Format(resources.GetString("Profile_Existing"), profileName), FormLocation.NearCursor);
                    }
                }
            }
        }

        private void RenameProfileButton_Click(object sender, EventArgs e)
        {
            // The default has no XML element, so it cannot be renamed or deleted.
            if (ProfileCombo.SelectedIndex == 0)
            {
                UiHelpers.ShowInformation(resources.GetString("RenameProfile_Default"), FormLocation.NearCursor);
                return;
            }

            using (var form = new TextInput(resources.GetString("RenameProfile_Prompt"), resources.GetString("RenameProfile_Caption"),
                ProfileCombo.Text))
            {
                PowerPointHelpers.GlueFormToTaskPane(form);
                if (form.ShowDialog() == DialogResult.OK)
                {
                    var profileName = form.Input;

                    if (string.IsNullOrWhiteSpace(profileName))
                    {
                        UiHelpers.ShowWarning(resources.GetString("Profile_InvalidName"), FormLocation.NearCursor);
                        return;
                    }

                    // The new name must not already be in use. The old element is found by the
                    // combo's current text.
                    if (GetProfileXml(profileName) == null)
                    {
                        var xProfile = GetProfileXml(ProfileCombo.Text);
                        if (xProfile != null)
                        {
                            xProfile.SetAttribute("name", profileName);
                            SaveSettings();
                        }
                        // ProfileIndex is left as it is, because renaming keeps the element's
                        // position in the document and so its combo index.
                        PopulateProfiles();
                    }
                    else
                    {
                        UiHelpers.ShowInformation(string.Format(resources.GetString("Profile_Existing"), profileName), FormLocation.NearCursor);
                    }
                }
            }
        }

        private void DeleteProfileButton_Click(object sender, EventArgs e)
        {
            if (ProfileCombo.SelectedIndex == 0)
            {
                UiHelpers.ShowInformation(resources.GetString("DeleteProfile_Default"), FormLocation.NearCursor);
                return;
            }

            // The confirmation defaults to No, so pressing Enter does not delete.
            var answer = UiHelpers.AskQuestion(string.Format(resources.GetString("DeleteProfile_Confirm"), ProfileCombo.Text),
                MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button2, FormLocation.NearCursor);

            if (answer == DialogResult.No) { return; }

            var xProfile = GetProfileXml(ProfileCombo.Text);
            if (xProfile != null)
            {
                xProfile.ParentNode.RemoveChild(xProfile);
                SaveSettings();
                // After deleting, the default is selected. The "current" attribute is changed to
                // "0" after the removal and is written by a second save.
                checkInstance.ProfileIndex = 0; // Back to default profile
                xmlUser.DocumentElement.SetAttribute("current", "0");
                SaveSettings();
            }
            PopulateProfiles();
        }

        #region Auxiliar

        /// <summary>
        /// Returns the first profile element whose name matches exactly, or null when none does.
        /// </summary>
        private XmlElement GetProfileXml(string name)
        {
            foreach (XmlElement xProfile in xmlUser.SelectNodes("/rendavo/profile"))
            {
                if (xProfile.GetAttribute("name") == name) { return xProfile; }
            }

            return null;
        }

        /// <summary>
        /// Returns the element of the selected profile. It returns null for the default, which has
        /// no element.
        /// </summary>
        private XmlElement GetProfileXml()
        {
            if (ProfileCombo.SelectedIndex == 0) { return null; }

            return GetProfileXml(ProfileCombo.Text);
        }

        /// <summary>
        /// Returns the selected profile's stored element for one rule. It returns null when the
        /// default is selected or the profile has no element for that rule id.
        /// </summary>
        private XmlElement GetProfileRuleXml(Rule rule)
        {
            var xProfile = GetProfileXml();
            if (xProfile == null) { return null; }

            return xProfile.SelectSingleNode(string.Format("rule[@id='{0}']", rule.Id)) as XmlElement;
        }

        private void SaveSettings()
        {
            xmlUser.Save(Paths.User + CHECK_XML);
        }

        #endregion

        private void SettingsView_RowCellClick(object sender, DevExpress.XtraGrid.Views.Grid.RowCellClickEventArgs e)
        {
            // A click on the rule name flips the Active cell, so the whole name acts as a toggle.
            // The cell value must be a bool for the cast.
            if (e.Column == SettingsNameColumn)
            {
                SettingsView.SetRowCellValue(e.RowHandle, SettingsActiveColumn, !(bool)SettingsView.GetRowCellValue(e.RowHandle, SettingsActiveColumn));
            }
        }

        /// <summary>
        /// Auto-fix is drawn as a button, and a pressed look stands for "on".
        /// </summary>
        private void SettingsView_CustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
        {
            try
            {
                if (e.Column == SettingsAutoFixColumn)
                {
                    // Show the auto fix button as pressed when it is on
                    if (e.Cell is GridCellInfo info)
                    {

                        if (info.ViewInfo is DevExpress.XtraEditors.ViewInfo.ButtonEditViewInfo v)
                        {
                            if (v.RightButtons.Count > 0)
                            {
                                var b = v.RightButtons[0];
                                // object.Equals also covers a null cell value, for rules with no
                                // auto-fix option. Only the Normal state is replaced, so hover and
                                // pressed looks still show while the mouse is over the button.
                                if (object.Equals(e.CellValue, true) && b.State == DevExpress.Utils.Drawing.ObjectState.Normal)
                                {
                                    b.State = DevExpress.Utils.Drawing.ObjectState.Pressed;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Drawing errors are logged and not thrown, so one bad cell does not stop the grid
                // from painting.
                UiHelpers.LogError(ex);
            }
        }

    }
}
