/*
 * Runs a design check and shows its results in this pane. The settings-grid handlers keep each
 * rule's cell editors and the tri-state AllCheck in step with rule state, and they save the
 * profile on every change. Check builds a fresh presentation model for the chosen range and runs
 * each active rule, gathering their findings into checkInstance.Findings. It then auto-fixes
 * findings whose rule has AutoFix set to true and calls UpdateFindings. UpdateFindings rebuilds
 * the tree, grouped by category or by slide, and then calls ApplyFindingsFilter. That filter hides
 * nodes by the trackbar level and decides whether the "more findings" link is shown.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTreeList.Nodes;

using telteZo.Core;
using telteZo.Helpers;
using telteZo.Modules.DesignChecker.Findings;
using telteZo.Modules.DesignChecker.Model;
using telteZo.Modules.DesignChecker.Rules;
using telteZo.Resources;

using TreeList = DevExpress.XtraTreeList;

namespace telteZo.Modules.DesignChecker {
    public partial class CheckTaskPane : UserControl {

        #region Settings

        #region Settings Grid

        /// <summary>
        /// Chooses the editor for each visible cell. An AutoFix cell gets EmptyEdit when its value
        /// is null, and a checked or unchecked editor otherwise. Any cell that must not be edited
        /// is then given EmptyEdit. For example, an inactive rule shows blank Level, Settings and
        /// AutoFix cells, and an active rule with AutoFix true shows a blank Level cell.
        /// </summary>
        private void SettingsView_CustomRowCellEdit(object sender, CustomRowCellEditEventArgs e) {
            if (e.Column.Visible) {
                if (e.Column == SettingsAutoFixColumn) {
                    if (e.CellValue == null) {
                        e.RepositoryItem = EmptyEdit;
                    } else {
                        e.RepositoryItem = Equals(e.CellValue, true) ? AutoFixCheckedEdit : AutoFixUncheckedEdit;
                    }
                }
                // Rows that are not a Rule count as non-custom, so their Settings cell is blanked.
                bool custom = (SettingsView.GetRow(e.RowHandle) as Rule)?.Custom ?? false;
                bool active = (bool)SettingsView.GetRowCellValue(e.RowHandle, SettingsActiveColumn);
                bool? autoFix = (bool?)SettingsView.GetRowCellValue(e.RowHandle, SettingsAutoFixColumn);
                // Keeps the editor when no blanking rule applies: Level needs an active rule
                // without AutoFix true, Settings needs an active custom rule, and AutoFix needs an
                // active rule.
                if ((e.Column != SettingsLevelColumn || active)
                        && (e.Column != SettingsSettingsColumn || active)
                        && (e.Column != SettingsSettingsColumn || custom)
                        && (e.Column != SettingsAutoFixColumn || active)
                        && (e.Column != SettingsLevelColumn || autoFix != true)) {
                    return;
                }
                e.RepositoryItem = EmptyEdit;

            }
        }

        /// <summary>
        /// Every committed cell change, whatever the column, updates the profile. AutoFix edits
        /// also close the in-place editor, so the cell stops using the editor picked for its old
        /// value.
        /// </summary>
        private void SettingsView_CellValueChanged(object sender, CellValueChangedEventArgs e) {
            if (e.Column == SettingsAutoFixColumn) {
                SettingsView.CloseEditor();
            }
            UpdateProfile();
        }

        /// <summary>
        /// Posting on mouse up commits the chosen level at once, which raises CellValueChanged and
        /// saves the profile without the user leaving the cell.
        /// </summary>
        private void LevelEdit_MouseUp(object sender, MouseEventArgs e) {
            SettingsView.PostEditor();
        }

        #endregion

        #region AllCheck

        /// <summary>
        /// Toggling Active changes which cells in the row may be edited. The editor is closed to
        /// commit the value, and LayoutChanged redraws the grid so CustomRowCellEdit picks editors
        /// again before AllCheck is updated.
        /// </summary>
        private void ActiveEdit_EditValueChanged(object sender, EventArgs e) {
            SettingsView.CloseEditor();
            SettingsView.LayoutChanged();
            UpdateAllCheck();
        }

        /// <summary>
        /// Sets AllCheck to Checked when every rule is active and Unchecked when none is. A mix
        /// gives a null value, the indeterminate state. An empty rule list satisfies the first test
        /// and ends Checked. updatingAllCheck is true only while AllCheck is being set here.
        /// </summary>
        private void UpdateAllCheck() {
            updatingAllCheck = true;
            if (checkInstance.Rules.All(r => r.Active)) {
                AllCheck.CheckState = CheckState.Checked;
            } else if (checkInstance.Rules.All(r => !r.Active)) {
                AllCheck.CheckState = CheckState.Unchecked;
            } else {
                AllCheck.EditValue = null;
            }
            updatingAllCheck = false;
        }
        #endregion

        #endregion

        #region Queries

        #region Check

        /// <summary>
        /// Returns without checking when the range is None, or when the selection or presentation
        /// it needs is missing. A range with no case here goes on to the check.
        /// </summary>
        public void Check(CheckRange range) {
            switch (range) {
                case CheckRange.None:
                    // don't check
                    return;
                case CheckRange.CurrentSlide:
                    if (!PowerPointHelpers.HasSlideSelection(minSlides: 1, maxSlides: 1)) {
                        return;
                    }
                    break;
                case CheckRange.SelectedSlides:
                    if (!PowerPointHelpers.HasSlideSelection(minSlides: 1)) {
                        return;
                    }
                    break;
                case CheckRange.CompletePresentation:
                    if (!PowerPointHelpers.HasActivePresentation(showInfo: true)) {
                        return;
                    }
                    break;
            }
            // With no active rules, findings and model are left untouched; the user is told and
            // the Rules page is shown.
            List<Rule> activeRules = checkInstance.Rules.Where(r => r.Active).ToList();
            if (activeRules.Count == 0) {
                UiHelpers.ShowInformation(resources.GetString("Check_NoActiveRules"), FormLocation.NearCursor);
                RulesPage.PageVisible = true;
                return;
            }
            if (!FindingsPage.PageVisible) {
                FindingsPage.PageVisible = true;
            }
            // The tree and labels are hidden while the progress bar takes their place during the
            // check.
            FindingsTree.Visible = false;
            MoreFindingsLabel.Visible = false;
            NoFindingsLabel.Visible = false;
            // Set up progress bar for preparing
            ProgressBar.Tag = resources.GetString("ProgressBar_Preparing");
            ProgressBar.EditValue = 0;
            ProgressBar.Visible = true;

            // Show and Refresh paint the page now, because the check below runs on the UI thread
            // and nothing repaints until it ends.
            FindingsPage.Show();
            FindingsPage.Refresh();

            // The previous model is disposed before the new one is built, so two models are not
            // held at once.
            if (checkInstance.Model != null) {
                checkInstance.Model.Dispose();
                PowerPointHelpers.CollectGarbage();
            }
            checkInstance.Model = new PowerPointPresentation(checkInstance, range);

            // Only check if there are slides to check in, otherwise findings persist
            if (checkInstance.Model.Slides.Count > 0) {
                // Reduce size of findings collection before performing a new check
                foreach (Finding finding in checkInstance.Findings) {
                    // Old findings are disposed before the list is replaced, freeing the slide
                    // data they hold.
                    finding.Dispose();
                }
                checkInstance.Findings = new List<Finding>();
                // Check presentation with every active rule & update UI for every rule
                for (int r = 0; r < activeRules.Count; r++) {
                    Rule ruleToUse = activeRules[r];
                    // Each rule gets the shared model plus its own settings from the profile; a
                    // null result adds nothing.
                    List<Finding> findingsFromRule = ruleToUse.Check(checkInstance.Model, GetProfileRuleXml(ruleToUse));
                    if (findingsFromRule != null) {
                        checkInstance.Findings.AddRange(findingsFromRule);
                    }
                    // Integer percentage after each rule; with three rules it shows 33, 66, then
                    // 100. The label then names the rule just finished.
                    ProgressBar.EditValue = ((r + 1) * 100) / activeRules.Count;
                    ProgressBar.Tag = ruleToUse.ToString();
                    FindingsPage.Refresh();
                }
                ProgressBar.Tag = resources.GetString("ProgressBar_Fixing");
                FindingsPage.Refresh();
                // Auto-fix runs only after every rule has checked, and only for rules whose
                // AutoFix is exactly true; null and false are skipped.
                foreach (Finding finding in checkInstance.Findings.Where(f => f.Rule.AutoFix == true)) {
                    finding.AutoFix();
                }
            }
            // Runs even when the new model has no slides, so the previous findings are shown again
            // and keep deciding NoFindingsLabel.
            UpdateFindings();
            ProgressBar.Visible = false;
            FindingsTree.Visible = true;
            NoFindingsLabel.Visible = checkInstance.Findings.Count == 0;
        }

        #region ProgressBar

        /// <summary>
        /// Turns the text in Tag into the bar caption, e.g. a Tag of "Preparing" shows
        /// "Preparing...".
        /// </summary>
        private void ProgressBar_CustomDisplayText(object sender, CustomDisplayTextEventArgs e) {
            e.DisplayText = string.Format("{0}...", ProgressBar.Tag);
        }
        #endregion

        #endregion

        #region Layout

        /// <summary>
        /// Clears and rebuilds the whole tree from checkInstance.Findings. Every node stores a
        /// level so the filter can hide it, and a parent's level is the lowest level among its
        /// rules.
        /// </summary>
        public void UpdateFindings() {
            if (!FindingsPage.PageVisible) {
                FindingsPage.PageVisible = true;
            }
            // Batches the node adds until EndUnboundLoad below.
            FindingsTree.BeginUnboundLoad();

            // The focus handler is detached while nodes are cleared and added, so it does not fire
            // for each change; it is attached again after the tree is built.
            FindingsTree.FocusedNodeChanged -= FindingsTree_FocusedNodeChanged;
            FindingsTree.ClearNodes();
            List<Finding> foundFindings = checkInstance.Findings;
            // Rule view: categories sorted by name, their rules by name, and each rule's findings
            // in list order.
            if (SortByRuleButton.Checked) {
                var rules = foundFindings.Select(f => f.Rule).Distinct().ToList();
                // Starts at 3 and ends as the lowest category level; with no findings it stays 3.
                int minLevel = 3;
                foreach (string category in rules.Select(r => r.Category).Distinct().OrderBy(cat => cat)) {
                    int categoryLevel = 3;
                    TreeListNode categoryNode = FindingsTree.Nodes.Add();
                    categoryNode[FindingsLabelColumn] = category;
                    categoryNode[FindingsNodeTypeColumn] = FindingNodeType.Category;
                    categoryNode[FindingsCategoryColumn] = category;
                    foreach (Rule rule in rules.Where(r => r.Category == category).OrderBy(r => r.Name)) {
                        TreeListNode ruleNode = categoryNode.Nodes.Add();
                        ruleNode[FindingsLabelColumn] = rule.Name;
                        ruleNode[FindingsNodeTypeColumn] = FindingNodeType.Rule;
                        ruleNode[FindingsCategoryColumn] = category;
                        ruleNode[FindingsRuleColumn] = rule;
                        ruleNode[FindingsFindingLevelColumn] = rule.Level;
                        foreach (Finding finding in foundFindings.Where(f => f.Rule == rule)) {
                            // A group becomes an extra node labelled from all its members, with
                            // one child per member.
                            if (finding is FindingGroup group) {
                                TreeListNode groupNode = ruleNode.Nodes.Add();
                                groupNode[FindingsLabelColumn] = group.GetLabel(group.Findings);
                                groupNode[FindingsNodeTypeColumn] = FindingNodeType.FindingGroup;
                                groupNode[FindingsCategoryColumn] = category;
                                groupNode[FindingsRuleColumn] = rule;
                                groupNode[FindingsFindingColumn] = group;
                                groupNode[FindingsFindingLevelColumn] = rule.Level;
                                foreach (Finding groupFinding in group.Findings) {
                                    TreeListNode findingNode = groupNode.Nodes.Add();
                                    findingNode[FindingsLabelColumn] = groupFinding.Label;
                                    findingNode[FindingsNodeTypeColumn] = FindingNodeType.Finding;
                                    findingNode[FindingsCategoryColumn] = category;
                                    findingNode[FindingsRuleColumn] = rule;
                                    findingNode[FindingsFindingColumn] = groupFinding;
                                    findingNode[FindingsFindingLevelColumn] = rule.Level;
                                }
                            } else {
                                TreeListNode findingNode = ruleNode.Nodes.Add();
                                findingNode[FindingsLabelColumn] = finding.Label;
                                findingNode[FindingsNodeTypeColumn] = FindingNodeType.Finding;
                                findingNode[FindingsCategoryColumn] = category;
                                findingNode[FindingsRuleColumn] = rule;
                                findingNode[FindingsFindingColumn] = finding;
                                findingNode[FindingsFindingLevelColumn] = rule.Level;
                            }
                        }
                        ruleNode.Expanded = true;
                        if (rule.Level < categoryLevel) {
                            // Category level is the lowest rule level inside it, starting from 3;
                            // rules at levels 2 and 1 give a category level of 1.
                            categoryLevel = rule.Level;
                        }
                    }
                    categoryNode[FindingsFindingLevelColumn] = categoryLevel;
                    categoryNode.Expanded = true;
                    if (categoryLevel < minLevel) {
                        minLevel = categoryLevel;
                    }
                }
                // The trackbar is only raised to minLevel here, never lowered.
                if (FindingLevelTrackBar.Value < minLevel) {
                    FindingLevelTrackBar.Value = minLevel;
                }
            } else {
                // Slide view: one node per distinct slide found in any finding's Slides, ordered
                // by slide number, each holding the rules with findings there.
                int minLevel = 3;
                foreach (PowerPointSlide sld in foundFindings.SelectMany(f => f.Slides).Distinct().OrderBy(sld => sld.SlideNumber)) {
                    int slideLevel = 3;
                    TreeListNode slideNode = FindingsTree.Nodes.Add();
                    slideNode[FindingsLabelColumn] = string.Format(resources.GetString("SlideNo"), sld.SlideNumber);
                    slideNode[FindingsNodeTypeColumn] = FindingNodeType.Slide;
                    slideNode[FindingsSlideColumn] = sld;
                    // Rules are ordered by their first finding label on this slide, then by rule
                    // name, and Distinct keeps the first occurrence of each rule. The findings
                    // below are only those of that rule on this slide.
                    foreach (Rule rule in foundFindings.Where(f => f.Slide == sld).OrderBy(f => f.Label).ThenBy(f => f.Rule.Name).Select(f => f.Rule).Distinct()) {
                        TreeListNode ruleNode = slideNode.Nodes.Add();
                        ruleNode[FindingsLabelColumn] = rule.Name;
                        ruleNode[FindingsNodeTypeColumn] = FindingNodeType.Rule;
                        ruleNode[FindingsSlideColumn] = sld;
                        ruleNode[FindingsRuleColumn] = rule;
                        ruleNode[FindingsFindingLevelColumn] = rule.Level;
                        // A group belongs under this slide when any of its members is on it; a
                        // plain finding needs its own Slide to match.
                        foreach (Finding finding in foundFindings.Where(f => f.Rule == rule && (f is FindingGroup g ? g.Findings.Any(gf => gf.Slide == sld) : f.Slide == sld))) {
                            if (finding is FindingGroup group) {
                                // Only the group members on this slide are listed, and the label
                                // is built from that subset. Groups with no members on this slide
                                // are skipped.
                                List<Finding> findings = group.Findings.Where(f => f.Slide == sld).ToList();
                                TreeListNode groupNode = ruleNode.Nodes.Add();
                                groupNode[FindingsLabelColumn] = group.GetLabel(findings);
                                groupNode[FindingsNodeTypeColumn] = FindingNodeType.FindingGroup;
                                groupNode[FindingsSlideColumn] = sld;
                                groupNode[FindingsRuleColumn] = rule;
                                groupNode[FindingsFindingColumn] = group;
                                groupNode[FindingsFindingLevelColumn] = rule.Level;
                                foreach (Finding groupFinding in findings) {
                                    TreeListNode findingNode = groupNode.Nodes.Add();
                                    findingNode[FindingsLabelColumn] = groupFinding.Label;
                                    findingNode[FindingsNodeTypeColumn] = FindingNodeType.Finding;
                                    findingNode[FindingsSlideColumn] = sld;
                                    findingNode[FindingsRuleColumn] = rule;
                                    findingNode[FindingsFindingColumn] = groupFinding;
                                    findingNode[FindingsFindingLevelColumn] = rule.Level;
                                }
                            } else {
                                TreeListNode findingNode = ruleNode.Nodes.Add();
                                findingNode[FindingsLabelColumn] = finding.Label;
                                findingNode[FindingsNodeTypeColumn] = FindingNodeType.Finding;
                                findingNode[FindingsSlideColumn] = sld;
                                findingNode[FindingsRuleColumn] = rule;
                                findingNode[FindingsFindingColumn] = finding;
                                findingNode[FindingsFindingLevelColumn] = rule.Level;
                            }
                        }
                        ruleNode.Expanded = true;
                        if (rule.Level < slideLevel) {
                            slideLevel = rule.Level;
                        }
                    }
                    // Slide level is the lowest level of its rules, starting from 3.
                    slideNode[FindingsFindingLevelColumn] = slideLevel;
                    slideNode.Expanded = true;
                    if (slideLevel < minLevel) {
                        minLevel = slideLevel;
                    }
                }
                if (FindingLevelTrackBar.Value < minLevel) {
                    FindingLevelTrackBar.Value = minLevel;
                }
            }
            // The handler is attached again before the load ends, and the filter is applied last
            // so it covers the finished tree.
            FindingsTree.FocusedNodeChanged += FindingsTree_FocusedNodeChanged;
            FindingsTree.EndUnboundLoad();
            ApplyFindingsFilter();
        }

        /// <summary>
        /// Drops findings whose slide has a SlideNumber of -1 and disposes them. Findings with no
        /// slide are kept. Groups are pruned member by member, and a group with no members left is
        /// dropped from the list. The tree is not rebuilt here.
        /// </summary>
        public void CleanupFindings() {
            List<Finding> foundFindings = new List<Finding>();
            foreach (Finding finding in checkInstance.Findings) {
                if (finding is FindingGroup group) {
                    List<Finding> newGroupedFindings = new List<Finding>();
                    foreach (Finding groupedFinding in group.Findings) {
                        if (groupedFinding.Slide == null || groupedFinding.Slide.SlideNumber > -1) {
                            // only keep finding if no slide assigned or if slide exists in current presentation
                            newGroupedFindings.Add(groupedFinding);
                        } else {
                            // release slide
                            groupedFinding.Dispose();
                        }
                    }
                    group.Findings = newGroupedFindings;
                    if (group.Findings.Count > 0) {
                        foundFindings.Add(group);
                    }
                } else {
                    if (finding.Slide == null || finding.Slide.SlideNumber > -1) {
                        // only keep finding if no slide assigned or if slide exists in current presentation
                        foundFindings.Add(finding);
                    } else {
                        // release slide
                        finding.Dispose();
                    }
                }
            }
            checkInstance.Findings = foundFindings;
        }

        /// <summary>
        /// Stores the chosen level on checkInstance, then filters the tree again.
        /// </summary>
        private void FindingLevelTrackBar_EditValueChanged(object sender, EventArgs e) {
            checkInstance.FindingLevel = FindingLevelTrackBar.Value;
            ApplyFindingsFilter();
        }

        /// <summary>
        /// Shows only nodes whose level is greater than the trackbar value. The "more findings"
        /// link appears when GetNodeCount at that value is below the tree's total node count. The
        /// page layout is redone last because label visibility may have changed.
        /// </summary>
        private void ApplyFindingsFilter() {
            FindingsTree.FilterConditions.Clear();
            FindingsTree.FilterConditions.Add(
                new TreeList.FilterCondition(TreeList.FilterConditionEnum.Greater, FindingsFindingLevelColumn, FindingLevelTrackBar.EditValue));
            FindingsTree.FilterNodes();
            MoreFindingsLabel.Visible = GetNodeCount(FindingLevelTrackBar.Value) < FindingsTree.AllNodesCount;
            LayoutFindingsPage();
        }

        #region MoreFindings

        /// <summary>
        /// Moves the trackbar to the first higher level whose node count exceeds the current one.
        /// Setting Value raises EditValueChanged, which saves the level and filters again. For
        /// example, at level 1 with counts 5, 5 and 9 for levels 1 to 3, it jumps to 3; if no level
        /// increases the count, nothing changes.
        /// </summary>
        private void MoreFindingsLabel_Click(object sender, EventArgs e) {
            int currentNodeCount = GetNodeCount(FindingLevelTrackBar.Value);
            // Look at next level values to jump to first increase in node count 
            for (int level = FindingLevelTrackBar.Value + 1; level <= FindingLevelTrackBar.Properties.Maximum; level++) {
                if (GetNodeCount(level) > currentNodeCount) {
                    FindingLevelTrackBar.Value = level;
                    break;
                }
            }
        }

        /// <summary>
        /// Hover colour for the link; leaving restores the red.
        /// </summary>
        private void MoreFindingsLabel_MouseEnter(object sender, EventArgs e) {
            MoreFindingsLabel.ForeColor = Color.DarkGray;
        }

        private void MoreFindingsLabel_MouseLeave(object sender, EventArgs e) {
            MoreFindingsLabel.ForeColor = Constants.CORPORATE_RED;
        }
        #endregion

        /// <summary>
        /// Runs the count-by-level operation across all tree nodes for the given level and returns
        /// its Count.
        /// </summary>
        private int GetNodeCount(int level) {
            TreeListNodeCountByLevelOperation operation = new TreeListNodeCountByLevelOperation(FindingsFindingLevelColumn, level);
            FindingsTree.NodesIterator.DoOperation(operation);
            return operation.Count;
        }

        #endregion

        #endregion
    }
}
