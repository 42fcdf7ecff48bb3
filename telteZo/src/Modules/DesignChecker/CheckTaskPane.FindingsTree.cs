/*
 * Drives the findings tree of the check pane. It picks the action editor each node shows from its
 * finding, its rule and whether it is fixed, and paints label cells by node type. It also zooms
 * the presentation to the focused finding and overlays highlights. GetRepositoryItem walks visible
 * descendants through the recursive finding helpers, and the draw handler calls it again to tell
 * which nodes are in the undo state, drawing those in gray. On every focus change the view is
 * restored and the shared highlights list is closed and emptied before a new zoom, slide change
 * and highlight pass fills it again.
 */
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using telteZo.Controls;
using telteZo.Core;
using telteZo.Helpers;
using telteZo.Modules.DesignChecker.FixOptions;
using telteZo.Modules.DesignChecker.Findings;
using telteZo.Modules.DesignChecker.Model;
using telteZo.Modules.DesignChecker.Rules;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Rectangle = System.Drawing.Rectangle;
using TreeListNode = DevExpress.XtraTreeList.Nodes.TreeListNode;

namespace telteZo.Modules.DesignChecker {

    public partial class CheckTaskPane : UserControl {

        /// <summary>
        /// Chooses the action cell editor in three cases. A group node offers fix, delete or select
        /// while any visible child is unfixed, and otherwise undo. A single finding is judged on
        /// its own state. A node without a finding, such as a rule node or the root, is judged from
        /// its open descendants. Example: a group whose only option deletes, with two unfixed
        /// visible children, gets DeleteAllEdit.
        /// </summary>
        private RepositoryItem GetRepositoryItem(TreeListNode node) {
            var finding = node[FindingsFindingColumn] as Finding;
            var rule = node[FindingsRuleColumn] as Rule;
            if (finding is FindingGroup) {
                // If it is a group, we check if there is at least one action left for all children
                var findings = GetAllVisibleChildFindings(node);
                // The open state comes from the visible children, but the editor kind comes from
                // the group's own FixOptions, not from those of its children.
                if (findings.Where(f => !f.Fixed).ToList().Count > 0) {
                    if (finding.FixOptions.Count == 1) {
                        return finding.FixOptions[0].Delete ? (RepositoryItem)DeleteAllEdit : FixAllEdit;
                    } else if (finding.FixOptions.Exists(f => f.AutoFix)) {
                        return FixOrSelectOptionEdit;
                    } else {
                        return SelectOptionEdit;
                    }
                } else {
                    // All returns true on an empty list, so a group with no visible children, or
                    // whose children are all NoUndo, shows no editor.
                    return findings.All(f => f.NoUndo) ? EmptyEdit : UndoAllEdit;
                }
            } else if (finding != null) {
                // If the finding is fixed 
                if ((finding.Fixed && finding.NoUndo) || finding.FixOptions.Count == 0 || finding.Error) {
                    // Checked before the plain Fixed test, so a fixed finding that has an error or
                    // no fix options gets no undo editor.
                    return EmptyEdit;
                } else if (finding.Fixed) {
                    return UndoEdit;
                } else if (finding.FixOptions.Count == 1) {
                    // With exactly one option, its Delete flag decides between delete and fix.
                    // With several, any AutoFix option allows a direct fix next to the choice.
                    return finding.FixOptions[0].Delete ? (RepositoryItem)DeleteEdit : FixEdit;
                } else if (finding.FixOptions.Exists(f => f.AutoFix)) {
                    return FixOrSelectOptionEdit;
                } else {
                    return SelectOptionEdit;
                }
            } else if (GetRules(node).Any(r => r.NoFixAll)) {
                // NoFixAll on the node's own rule or on any direct child's rule suppresses the
                // bulk action for the whole node.
                return EmptyEdit;
            } else {
                // It is a node for a rule, but without findings, or the global rule node
                var findings = GetAllVisibleChildFindings(node);
                var openFindings = findings.Where(f => !f.Fixed).ToList();
                if (openFindings.Count > 0) {
                    // A rule carrying its own FixOptions always gets the select editor, whatever
                    // options its findings hold.
                    if (rule != null && rule.FixOptions != null) {
                        // It is a rule that provides node-independent fixes
                        return SelectOptionEdit;
                    } else if (openFindings.All(f => f.FixOptions.Count == 1 && f.FixOptions[0].Delete)) {
                        // Only when every open finding has exactly one option and that option
                        // deletes.
                        return DeleteAllEdit;
                    } else if (openFindings.Exists(f => f.FixOptions.Exists(o => o.AutoFix))) {
                        // One open finding with an AutoFix option is enough to offer fix-all.
                        // Without one, no bulk action is offered.
                        return FixAllEdit;
                    } else {
                        return EmptyEdit;
                    }
                } else {
                    // Every visible finding is fixed here. Undo-all is offered unless all of them
                    // are NoUndo, which includes the empty case.
                    return findings.All(f => f.NoUndo) ? EmptyEdit : UndoAllEdit;
                }
            }
        }

        /// <summary>
        /// Returns all rules in the given node and its direct child nodes.
        /// </summary>
        private List<Rule> GetRules(TreeListNode node) {
            // The node is inserted first, so its own rule comes before its direct children's
            // rules. Grandchildren are not looked at, and nodes without a rule are filtered out.
            var nodes = node.Nodes.ToList();
            nodes.Insert(0, node);
            return nodes.Select(n => (Rule)n[FindingsRuleColumn]).Where(r => r != null).ToList();
        }

        /// <summary>
        /// Returns all visible findings in the node and its child nodes.
        /// </summary>
        private List<Finding> GetAllVisibleFindings(TreeListNode node) {
            var findings = new List<Finding>();
            // The node's own finding is included regardless of the node's visibility. Only
            // descendants are filtered by visibility.
            var finding = node[FindingsFindingColumn] as Finding;
            if (finding != null) {
                findings.Add(finding);
            }
            findings.AddRange(GetAllVisibleChildFindings(node));
            return findings;
        }

        /// <summary>
        /// Returns all visible findings in the child nodes of the given node.
        /// </summary>
        private List<Finding> GetAllVisibleChildFindings(TreeListNode node) {
            var findings = new List<Finding>();
            if (node.HasChildren) {
                foreach (TreeListNode childNode in node.Nodes) {
                    // A hidden child hides its whole subtree, because recursion only happens
                    // inside this check.
                    if (childNode.Visible) {
                        var finding = childNode[FindingsFindingColumn] as Finding;
                        if (finding != null) {
                            findings.Add(finding);
                        }
                        // The result is in depth-first order: each child's finding comes before
                        // its descendants' findings.
                        findings.AddRange(GetAllVisibleChildFindings(childNode));
                    }
                }
            }
            return findings;
        }

        /// <summary>
        /// Event handler for changes in the focused node
        /// </summary>
        private void FindingsTree_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e) {
            // Clear and redraw the highlights
            ClearHighlights();
            // Clearing first restores the view and disposes the old overlays before the new zoom,
            // so highlights never pile up across focus changes.
            ShowHighlights();
        }

        /// <summary>
        /// Event handler of the CustomDrawNodeCell event of the FindingsTree, used to change the paint logic for special nodes and cells
        /// </summary>
        private void FindingsTree_CustomDrawNodeCell(object sender, CustomDrawNodeCellEventArgs e) {
            // Any exception while painting is logged and swallowed, so one bad node does not stop
            // the tree from drawing.
            try {
                // Columns FindingsActionColumn
                if (e.Column == FindingsActionColumn && e.Node != null) {
                    // Draw the error icon 
                    var finding = e.Node[FindingsFindingColumn] as Finding;
                    if (finding != null && finding.Error) {
                        e.Appearance.FillRectangle(e.Cache, e.Bounds);
                        // The error image is centred in the cell. Example: a 16-wide image in a
                        // 40-wide cell is drawn at X + 12.
                        var errorImage = (Image)resources.GetObject("Error_Image");
                        e.Graphics.DrawImage(errorImage, e.Bounds.X + (e.Bounds.Width - errorImage.Width) / 2, e.Bounds.Y + (e.Bounds.Height - errorImage.Height) / 2);
                        // Marking the cell handled keeps the default action editor from painting
                        // over the error icon.
                        e.Handled = true;
                    }
                }

                // Column FindingsLabelColumn
                if (e.Column == FindingsLabelColumn && e.Node != null && e.Node[FindingsNodeTypeColumn] != null) {

                    // Prepare drawings
                    var repositoryItem = GetRepositoryItem(e.Node);
                    // An undo editor means the node is fully fixed, and the label drawing below
                    // uses this to draw its text in gray.
                    var isUndoRepositoryItem = repositoryItem == UndoAllEdit || repositoryItem == UndoEdit;
                    var nodeType = (FindingNodeType)e.Node[FindingsNodeTypeColumn];
                    var format = e.Appearance.GetStringFormat();
                    // Labels stay on one line and are cut with an ellipsis instead of wrapping.
                    format.FormatFlags = StringFormatFlags.NoWrap;
                    format.Trimming = StringTrimming.EllipsisCharacter;

                    // Category and slide nodes
                    if (nodeType == FindingNodeType.Category || nodeType == FindingNodeType.Slide) {
                        using (Font boldFont = new Font(e.Appearance.Font, FontStyle.Bold)) {
                            // Category and slide headers are bold. They are red while anything
                            // below them is open and gray once everything is fixed.
                            using (SolidBrush brush = new SolidBrush(isUndoRepositoryItem ? Constants.CORPORATE_GRAY : Constants.CORPORATE_RED))  {
                                e.Appearance.FillRectangle(e.Cache, e.Bounds);
                                // The text rectangle is inset by 2 pixels on each side.
                                var r = new Rectangle(e.Bounds.Left + 2, e.Bounds.Top, e.Bounds.Width - 4, e.Bounds.Height);
                                e.Appearance.DrawString(e.Cache, e.CellText, r, boldFont, brush, format);
                            }
                        }
                        e.Handled = true;
                        return;
                    } 

                    if (nodeType == FindingNodeType.Rule) {
                        using (Font boldFont = new Font(e.Appearance.Font, FontStyle.Bold)) {
                            e.Appearance.FillRectangle(e.Cache, e.Bounds);
                            var r = new Rectangle(e.Bounds.Left + 2, e.Bounds.Top, e.Bounds.Width - 4, e.Bounds.Height);
                            if (isUndoRepositoryItem) {
                                using (SolidBrush brush = new SolidBrush(Constants.CORPORATE_GRAY)) {
                                    e.Appearance.DrawString(e.Cache, e.CellText, r, boldFont, brush, format);
                                }
                            } else {
                                // An open rule label keeps the appearance's own text colour and is
                                // only made bold.
                                e.Appearance.DrawString(e.Cache, e.CellText, r, boldFont, format);
                            }
                        }
                        e.Handled = true;
                        return;
                    }

                    // Prepare drawings
                    var colorFinding = e.Node[FindingsFindingColumn] as ColorFinding;
                    var colorFindingGroup = e.Node[FindingsFindingColumn] as ColorFindingGroup;
                    // int.MaxValue marks "no colour". If both casts succeed, the group's RGB wins
                    // because it is assigned last.
                    int rgb = int.MaxValue;
                    if (colorFinding != null) {
                        rgb = colorFinding.RGB;
                    }
                    if (colorFindingGroup != null) {
                        rgb = colorFindingGroup.RGB;
                    }

                    // Color drawing for color rules 
                    if (rgb != int.MaxValue) {
                        e.Appearance.FillRectangle(e.Cache, e.Bounds);
                        // A 14x14 swatch, 3 pixels from the left and vertically centred. Example:
                        // with a cell height of 20, its top is Y + 3.
                        var rect = new Rectangle(e.Bounds.X + 3, e.Bounds.Y + (e.Bounds.Height - 14) / 2, 14, 14);
                        using (var brush = new SolidBrush(ColorHelpers.FromRgb(rgb))) {
                            e.Graphics.FillRectangle(brush, rect);
                        }
                        using (var pen = new Pen(Color.FromArgb(0xA1, 0xA1, 0xA1))) {
                            e.Graphics.DrawRectangle(pen, rect);
                        }
                        // The text starts 21 pixels in: 3 before the swatch, 14 of swatch and a
                        // 4-pixel gap.
                        var r = new Rectangle(e.Bounds.X + 21, e.Bounds.Y, e.Bounds.Width - 21, e.Bounds.Height);
                        if (isUndoRepositoryItem) {
                            using (SolidBrush brush = new SolidBrush(Constants.CORPORATE_GRAY)) {
                                e.Appearance.DrawString(e.Cache, e.CellText, r, brush);
                            }
                        } else {
                            e.Appearance.DrawString(e.Cache, e.CellText, r);
                        }
                        e.Handled = true;
                        return;
                    }

                    // Text drawing for pattern rules, with the matched part marked
                    var textRangeFinding = e.Node[FindingsFindingColumn] as TextRangeFinding;
                    // Pattern-rule findings get their matched text marked. Other findings fall
                    // through to the generic finding drawing.
                    if (textRangeFinding != null && textRangeFinding.Rule is PatternRule) {
                        e.Appearance.FillRectangle(e.Cache, e.Bounds);
                        string[] parts;
                        // A fixed pattern finding is drawn gray as plain text. Otherwise vertical
                        // tabs and carriage returns become spaces so they do not break the line,
                        // and the text is split on zero-width spaces.
                        if (isUndoRepositoryItem) {
                            var r = new Rectangle(e.Bounds.Left + 2, e.Bounds.Top, e.Bounds.Width - 4, e.Bounds.Height);
                            using (var brush = new SolidBrush(Constants.CORPORATE_GRAY)) {
                                e.Appearance.DrawString(e.Cache, e.CellText, r, brush);
                            }
                            e.Handled = true;
                        } else if ((parts = e.CellText.Replace('\v', ' ').Replace('\r', ' ').Split('\u200b')).Length == 3) {
                            // Text in the node
                            var r = new Rectangle(e.Bounds.Left + 2, e.Bounds.Top, e.Bounds.Width - 4, e.Bounds.Height);
                            var regularFont = new Font(e.Appearance.Font, FontStyle.Regular);
                            e.Appearance.DrawString(e.Cache, parts[0], r, regularFont, e.Appearance.GetForeBrush(e.Cache), e.Appearance.GetStringFormat());
                            // The pen moves right by the measured width of the prefix so the match
                            // starts where the prefix ended.
                            r.X += e.Appearance.CalcTextSize(e.Cache, parts[0], e.Bounds.Width).ToSize().Width;

                            // Calculate size of drawn elements
                            var realTextSize = e.Appearance.CalcTextSize(e.Cache, parts[1], e.Bounds.Width).ToSize();
                            // The red box is widened by one pixel on each end where the match has
                            // a non-whitespace character. Example: "x y" starts 1 pixel left with
                            // width + 2, while " y" keeps its left edge and gets width + 1. An
                            // empty match gets an I-shaped marker.
                            using (var brush = new SolidBrush(Constants.CORPORATE_RED)) {
                                if (parts[1].Length == 0) {
                                    // Opening/closing start marker
                                    e.Graphics.FillRectangle(brush, new Rectangle(new Point(r.X - 3, r.Y + 3), new Size(6, 2)));
                                    e.Graphics.FillRectangle(brush, new Rectangle(new Point(r.X - 1, r.Y + 5), new Size(2, realTextSize.Height - 1)));
                                    e.Graphics.FillRectangle(brush, new Rectangle(new Point(r.X - 3, r.Y + 17), new Size(6, 2)));
                                } else if (Regex.IsMatch(parts[1], @"^\s.*\s$|^\s$")) {
                                    // Filling
                                    e.Graphics.FillRectangle(brush, new Rectangle(new Point(r.X, r.Y + 5), new Size(realTextSize.Width, realTextSize.Height - 1)));
                                } else if (Regex.IsMatch(parts[1], @"^\s.*\S$")) {
                                    //  Filling and closing end marker
                                    e.Graphics.FillRectangle(brush, new Rectangle(new Point(r.X, r.Y + 5), new Size(realTextSize.Width + 1, realTextSize.Height - 1)));
                                } else if (Regex.IsMatch(parts[1], @"^\S.*\s$")) {
                                    // Opening start marker and filling
                                    e.Graphics.FillRectangle(brush, new Rectangle(new Point(r.X - 1, r.Y + 5), new Size(realTextSize.Width + 1, realTextSize.Height - 1)));
                                } else {
                                    // Opening start marker, filling and closing end marker
                                    e.Graphics.FillRectangle(brush, new Rectangle(new Point(r.X - 1, r.Y + 5), new Size(realTextSize.Width + 2, realTextSize.Height - 1)));
                                }
                            }
                            // The matched part is drawn in white on the red box, then the pen
                            // moves past it for the suffix.
                            e.Appearance.DrawString(e.Cache, parts[1], r, regularFont, Brushes.White, e.Appearance.GetStringFormat());
                            r.X += realTextSize.Width;
                            e.Appearance.DrawString(e.Cache, parts[2], r, regularFont, e.Appearance.GetForeBrush(e.Cache), e.Appearance.GetStringFormat());
                            regularFont.Dispose();
                            e.Handled = true;
                            return;
                        }
                    }

                    // Findings
                    if (nodeType == FindingNodeType.Finding || nodeType == FindingNodeType.FindingGroup) {
                        // The generic label for findings and groups: gray when undoable, otherwise
                        // the appearance colour, single line with an ellipsis.
                        e.Appearance.FillRectangle(e.Cache, e.Bounds);
                        var r = new Rectangle(e.Bounds.Left + 2, e.Bounds.Top, e.Bounds.Width - 4, e.Bounds.Height);
                        if (isUndoRepositoryItem) {
                            using (SolidBrush brush = new SolidBrush(Constants.CORPORATE_GRAY)) {
                                e.Appearance.DrawString(e.Cache, e.CellText, r, brush, format);
                            }
                        } else {
                            e.Appearance.DrawString(e.Cache, e.CellText, r, format);
                        }
                        e.Handled = true;
                        return;
                    }
                }
            } catch (Exception ex) {
                UiHelpers.LogError(ex);
            }
        }

        /// <summary>
        /// Zooms the PowerPoint view to the current Finding or FindingGroup node. Shows the zoomed in region by drawing Highlights.
        /// </summary>
        private void ShowHighlights() {
            // Zoom the current view to the current node
            var node = FindingsTree.FocusedNode;
            if (node != null) {
                // DoEvents processes pending window messages so the zoom takes effect before the
                // slide change and highlight placement.
                PowerPointHelpers.ZoomToFit();
                Application.DoEvents();
                var findingGroup = node[FindingsFindingColumn] as FindingGroup;
                var finding = node[FindingsFindingColumn] as Finding;
                if (findingGroup != null) {
                    PowerPointSlide slide = null;
                    // When sorted by slide, a group node carries its slide in the slide column.
                    // Otherwise the slide of the group's first finding is used, and an empty group
                    // gets none.
                    if (SortBySlideButton.Checked) {
                        slide = (PowerPointSlide)node[FindingsSlideColumn];
                    } else if (findingGroup.Findings.Count > 0) {
                        slide = findingGroup.Findings[0].Slide;
                    }
                    // Highlights are added only if GoToSlide reports success, so a failed
                    // navigation leaves the list empty.
                    if (slide != null && checkInstance.GoToSlide(slide)) {
                        Application.DoEvents();
                        highlights.AddRange(findingGroup.Highlight(slide, null));
                    }
                } else if (finding != null) {
                    // For a finding inside a group, the fix option whose Findings contain it is
                    // passed so the highlight can show that option. Ungrouped findings pass null.
                    var fixOption = finding.FindingGroup != null ? finding.FixOptions.FirstOrDefault(f => f.Findings != null && f.Findings.Contains(finding)) : null;
                    var slide = finding.Slide;
                    if (slide != null && checkInstance.GoToSlide(slide)) {
                        Application.DoEvents();
                        highlights.AddRange(finding.Highlight(slide, fixOption));
                    }
                }
            }
        }

        /// <summary>
        /// Restores the start view and closes all highlights.
        /// </summary>
        private void ClearHighlights() {
            // Clear the view
            checkInstance.RestoreView();
            // Walks backwards so RemoveAt does not shift the entries not yet visited. Each
            // highlight is closed, then disposed, then removed.
            for (int i = highlights.Count - 1; i >= 0; i--) {
                Highlight highlight = highlights[i];
                highlight.Close();
                highlight.Dispose();
                highlights.RemoveAt(i);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            // Settings are saved and the focus monitor is disposed on every Dispose call, whether
            // or not disposing is true. Only the designer components depend on that flag.
            SaveSettings();
            if (disposing && (components != null)) {
                components.Dispose();
            }
            focusMonitor.Dispose();
            base.Dispose(disposing);
        }
    }
}
