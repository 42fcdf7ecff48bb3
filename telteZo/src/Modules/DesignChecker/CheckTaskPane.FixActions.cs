/*
 * Event handlers for the design checker task pane. They provide tooltips, let the user customise
 * rules and toggle auto-fix in the settings grid, and hide, fix or undo findings in the findings
 * tree. They also drive a hot-tracked popup list of fix options. The fix and undo handlers act on
 * the focused findings node, mostly through GetAllVisibleChildFindings, and then call
 * RefreshFindingsTree to commit the editor, repaint and update highlights. The popup shares
 * hotTrackNode, clickNode and pressed across its handlers: QueryPopUp resets them, MouseDown sets
 * clickNode and pressed, and MouseUp applies an option only when the release lands on the pressed
 * node, then clears the state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;

using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

using telteZo.Forms;

using telteZo.Helpers;
using telteZo.Modules.DesignChecker.FixOptions;
using telteZo.Modules.DesignChecker.Rules;
using telteZo.Modules.DesignChecker.Findings;
using telteZo.Resources;

namespace telteZo.Modules.DesignChecker
{
	public partial class CheckTaskPane : UserControl
	{
		/// <summary>
		/// Chooses tooltip text by the control under the mouse and, for grids and trees, by the hit
		/// cell's column. Most text comes from resources by a fixed key. Any control without its
		/// own branch falls through to a key built from its Name.
		/// </summary>
		private void ToolTipController_GetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
		{
			if (e.SelectedControl == SettingsGrid)
			{
				GridView view = SettingsGrid.GetViewAt(e.ControlMousePosition) as GridView;
				if (view != null)
				{
					GridHitInfo info = view.CalcHitInfo(e.ControlMousePosition);
					if (info != null && info.InRowCell)
					{
						if (info.Column == SettingsActiveColumn)
						{
							e.Info = new ToolTipControlInfo("Active", resources.GetString("ToolTip_Active"));
						} 
						else if (info.Column == SettingsNameColumn)
						{
							Rules.Rule rule = view.GetRow(info.RowHandle) as Rules.Rule;
							if (rule != null)
							{
								// The rule object itself is the tooltip identity, so moving
								// between rows of different rules shows that rule's own
								// description and name as the title.
								e.Info = new ToolTipControlInfo(rule, rule.Description, rule.Name);
							}
						}
						else if (info.Column == SettingsSettingsColumn)
						{
							e.Info = new ToolTipControlInfo("Settings", resources.GetString("ToolTip_Settings"));
						}
						else if (info.Column == SettingsAutoFixColumn)
						{
							e.Info = new ToolTipControlInfo("AutoFix", resources.GetString("ToolTip_AutoFix"));
						}
						else if (info.Column == SettingsLevelColumn)
						{
							// The key is built from the cell's level value, so a level value of 2
							// looks up "ToolTip_RuleLevel_2".
							e.Info = new ToolTipControlInfo("RuleLevel", resources.GetString($"ToolTip_RuleLevel_{view.GetRowCellValue(info.RowHandle, SettingsLevelColumn)}"));
						}
					}
				}
			}
			else if (e.SelectedControl == FindingLevelTrackBar)
			{
				e.Info = new ToolTipControlInfo("RuleLevel", resources.GetString($"ToolTip_RuleLevel_{FindingLevelTrackBar.EditValue}"));
			}
			else if (e.SelectedControl == FindingsTree)
			{
				TreeListHitInfo info = FindingsTree.CalcHitInfo(e.ControlMousePosition);
				// Only the action column shows a tooltip. An errored finding shows the error text
				// in preference to its fix option's label.
				if (info != null && info.HitInfoType == HitInfoType.Cell && info.Column == FindingsActionColumn)
				{
					Finding finding = info.Node[FindingsFindingColumn] as Finding;
					if (finding != null)
					{
						if (finding.Error)
						{
							e.Info = new ToolTipControlInfo("FindingError", resources.GetString("ToolTip_FindingError"));
						}
						else if (finding.FixOption != null)
						{
							e.Info = new ToolTipControlInfo("FixOption", finding.FixOption.Label);
						}
					}
				}
			}
			else if (e.SelectedControl == CheckButton)
			{
				// The drop-down button gets separate tooltips for its arrow part and its main
				// part.
				if ((e.SelectedControl as DropDownButton).IsArrowButtonContainsPoint(e.ControlMousePosition))
				{
					e.Info = new ToolTipControlInfo("CheckButtonArrow_ToolTip", resources.GetString("CheckButtonArrow_ToolTip"));
				}
				else
				{
					e.Info = new ToolTipControlInfo("CheckButton_ToolTip", resources.GetString("CheckButton_ToolTip"));
				}
			}
			else
			{
				// For example, a control named SortButton looks up "SortButton_ToolTip".
				string toolTip = $"{e.SelectedControl.Name}_ToolTip";
				e.Info = new ToolTipControlInfo(toolTip, resources.GetString(toolTip));
			}
		}

		private void SettingsEdit_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
		{
			// Nothing happens without a focused rule row or when the profile has no XML for that
			// rule.
			Rules.Rule rule = SettingsView.GetRow(SettingsView.FocusedRowHandle) as Rules.Rule;
			if (rule != null)
			{
				// The profile is updated before reading the rule's XML and again after Customize
				// changes it. Invalidate then repaints the grid with the new settings.
				UpdateProfile();
				XmlElement ruleXml = GetProfileRuleXml(rule);
				if (ruleXml != null)
				{
					rule.Customize(ruleXml);
					UpdateProfile();
					SettingsView.Invalidate();
				}
			}
		}

		private void AutoFixEdit_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
		{
			// Null, DBNull and false count as off and anything else counts as on, and the value is
			// then inverted. For example, null becomes true and true becomes false.
			object val = (sender as ButtonEdit).EditValue;
			bool not = true;
			if (val == null || val == DBNull.Value || Equals(val, false))
			{
				not = false;
			}
			not = !not;
			(sender as ButtonEdit).EditValue = not;
			// Closing the editor commits the toggled value to the row.
			SettingsView.CloseEditor();
		}

		private void SortButton_CheckedChanged(object sender, EventArgs e)
		{
			// Changing the sort rebuilds the findings tree from scratch.
			CleanupFindings();
			UpdateFindings();
		}

		private void HideEdit_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
		{
			// Removes every finding shown under the focused node from the check results. This
			// covers top-level findings and children inside groups. Groups left empty are dropped
			// too, and all removed findings are disposed.
			TreeListNode node = FindingsTree.FocusedNode;
			if (node != null)
			{
				List<Finding> visible = GetAllVisibleFindings(node);
				List<Finding> toDelete = new List<Finding>();

				foreach (Finding finding in checkInstance.Findings)
				{					
					if (visible.Contains(finding))
					{
						toDelete.Add(finding);
					}
					FindingGroup group = finding as FindingGroup;
					if (group != null)
					{
						List<Finding> sub = new List<Finding>();
						foreach (Finding child in group.Findings)
						{
							if (visible.Contains(child))
							{
								sub.Add(child);
							}
						}
						group.Findings = group.Findings.Except(sub).ToList();
						// A group whose last child was just hidden is removed along with it.
						if (group.Findings.Count == 0)
						{
							toDelete.Add(group);
						}
					}
				}
				checkInstance.Findings = checkInstance.Findings.Except(toDelete).ToList();
				foreach (Finding finding in toDelete)
				{
					finding.Dispose();
				}
				FindingsTree.DeleteNode(node);
				// Deleting the node can leave parent category or group nodes empty, so these are
				// pruned afterwards.
				DeleteNodesWithoutChildren(FindingsTree.Nodes);
			}
		}

		/// <summary>
		/// Walks the nodes backwards so deleting one does not shift the indices still to be
		/// visited. It recurses first, so a container whose children were all deleted in this pass
		/// is removed as well. Plain finding leaves are never removed here; only non-finding nodes
		/// and groups are.
		/// </summary>
		void DeleteNodesWithoutChildren(TreeListNodes nodes)
		{
			for (int i = nodes.Count; i > 0; i--)
			{
				TreeListNode node = nodes[i - 1];
				if (!(node[FindingsFindingColumn] is Finding) || node[FindingsFindingColumn] is FindingGroup)
				{
					DeleteNodesWithoutChildren(node.Nodes);
					if (!node.HasChildren)
					{
						nodes.TreeList.DeleteNode(node);
					}
				}
			}
		}

		private void FixEdit_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
		{
			// The Plus button kind is ignored by this handler.
			if (e.Button.Kind == DevExpress.XtraEditors.Controls.ButtonPredefines.Plus)
			{
				return;
			}
			TreeListNode node = FindingsTree.FocusedNode;
			if (node != null)
			{
				// FindingGroup is a kind of Finding, so the group test must come first. Otherwise
				// a group would be auto-fixed as a single finding instead of through its visible
				// children.
				FindingGroup group = node[FindingsFindingColumn] as FindingGroup;
				Finding finding = node[FindingsFindingColumn] as Finding;

				if (group != null)
				{
					foreach (Finding f in GetAllVisibleChildFindings(node))
					{
						f.AutoFix();
					}
					RefreshFindingsTree();
				}
				else if (finding != null)
				{
					finding.AutoFix();
					RefreshFindingsTree();
				}
			}
		}

		private void FixAllEdit_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
		{
			TreeListNode node = FindingsTree.FocusedNode;
			if (node != null)
			{
				// Auto-fixes every visible finding under the focused node, whatever kind of node
				// is focused.
				foreach (Finding finding in GetAllVisibleChildFindings(node))
				{
					finding.AutoFix();
				}
				RefreshFindingsTree();
			}
		}

		private void UndoEdit_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
		{
			TreeListNode node = FindingsTree.FocusedNode;
			if (node != null)
			{
				Finding finding = node[FindingsFindingColumn] as Finding;

				if (finding != null)
				{
					finding.TryUndo();
					RefreshFindingsTree();
				}
			}
		}
		
		private void UndoAllEdit_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
		{
			TreeListNode node = FindingsTree.FocusedNode;
			if (node != null)
			{
				foreach (Finding finding in GetAllVisibleChildFindings(node))
				{
					// Groups and findings flagged NoUndo are skipped, and only the remaining
					// findings are undone.
					if (!finding.NoUndo && !(finding is FindingGroup))
					{
						finding.TryUndo();
					}
				}
				RefreshFindingsTree();
			}
		}

		private void SelectOptionEdit_QueryPopUp(object sender, CancelEventArgs e)
		{
			// Hover and press state from an earlier popup is cleared so no row appears highlighted
			// when the list opens.
			hotTrackNode = null;
			clickNode = null;
			pressed = false;
			PopupContainerEdit edit = sender as PopupContainerEdit;
			if (edit != null)
			{
				edit.Properties.PopupControl = FixOptionsContainer;

				// The tree is enlarged first so that BestFit below can measure the widest option
				// without being clipped.
				FixOptionsTree.Width = 700;
				FixOptionsTree.Height = 700;
				FixOptionsTree.Nodes.Clear();
				TreeListNode node = FindingsTree.FocusedNode;
				Finding finding = node[FindingsFindingColumn] as Finding;
				// A rule node offers the rule's fix options; otherwise the focused finding's
				// options are shown.
				List<FixOption> options = (node[FindingsRuleColumn] as Rules.Rule)?.FixOptions ?? finding?.FixOptions;
				if (options != null)
				{
					foreach (FixOption option in options)
					{
						FixOptionsTree.Nodes.Add(new object[] { option });
					}
				}
				FixOptionsTree.FocusedNode = null;
				FixOptionsTree.Selection.Clear();

				// The tree is initialised and its view info recalculated so that the column width
				// and RowsTotalHeight reflect the nodes just added.
				FixOptionsTree.ForceInitialize();

				FixOptionsTree.ViewInfo.CalcViewInfo();
				FixOptionColumn.BestFit();

				Point screenPosition = PointToScreen(edit.Location);
				Screen screen = Screen.FromPoint(screenPosition);
				int screenHeightDown = screen.WorkingArea.Height - screenPosition.Y;
				int screenHeightUp = screenPosition.Y - screen.WorkingArea.Y;
				// The popup may open below or above the editor, so the larger of the two spaces is
				// the height limit.
				int screenHeight = Math.Max(screenHeightDown, screenHeightUp);

				// The width is the best-fit column width plus 40, clamped to 100–600. For example,
				// a 45-pixel column gives 85, which is raised to 100.
				int width = FixOptionColumn.Width + 40;
				if (width < 100)
				{
					width = 100;
				}
				if (width > 600)
				{
					width = 600;
				}

				// The height is the total row height, capped at 616 and at the available screen
				// space. For example, 800 pixels of rows with 500 pixels free gives 500.
				int height = FixOptionsTree.ViewInfo.ViewRects.RowsTotalHeight;
				if (height > 616)
				{
					height = 616;
				}
				if (height > screenHeight)
				{
					height = screenHeight;
				}

				FixOptionColumn.Width = width;
				FixOptionsTree.Width = width;
				FixOptionsTree.Height = height;
				// The popup form is two pixels larger than the tree in each dimension, and its
				// size is fixed to that minimum.
				edit.Properties.PopupFormMinSize = new Size(width + 2, height + 2);
				edit.Properties.PopupFormSize = edit.Properties.PopupFormMinSize;
			}
		}

		private TreeListNode HotTrackNode
		{
			get { return hotTrackNode; }
			// Only the old and new hot nodes are repainted, and only when the value actually
			// changes, so that NodeCellStyle restyles them.
			set
			{
				if (hotTrackNode != value)
				{
					TreeListNode old = hotTrackNode;
					hotTrackNode = value;
					FixOptionsTree.RefreshNode(old);
					FixOptionsTree.RefreshNode(hotTrackNode);
				}
			}
		}

		private void FixOptionsTree_NodeCellStyle(object sender, GetCustomNodeCellStyleEventArgs e)
		{
			// The hovered row gets a light grey background. The pressed row gets a darker grey
			// only while the mouse button is down.
			if (e.Node == HotTrackNode)
			{
				e.Appearance.BackColor = Color.FromArgb(233, 233, 233);
			}
			else if (e.Node == clickNode && pressed)
			{
				e.Appearance.BackColor = Color.FromArgb(211, 211, 211);
			}
		}

		private void FixOptionsTree_MouseMove(object sender, MouseEventArgs e)
		{
			// Hot tracking is frozen while a press is in progress so that the pressed row keeps
			// its look.
			if (pressed)
			{
				return;
			}
			TreeListHitInfo info = (sender as TreeList).CalcHitInfo(new Point(e.X, e.Y));
			HotTrackNode = info.HitInfoType == HitInfoType.Cell ? info.Node : null;
		}

		private void FixOptionsTree_MouseLeave(object sender, EventArgs e)
		{
			HotTrackNode = null;
		}

		private void FixOptionsTree_MouseDown(object sender, MouseEventArgs e)
		{
			// Pressing clears the hover highlight and remembers the pressed cell's node, or null
			// when the press is off a cell.
			HotTrackNode = null;
			TreeListHitInfo info = FixOptionsTree.CalcHitInfo(e.Location);
			clickNode = info.HitInfoType == HitInfoType.Cell ? info.Node : null;
			pressed = true;
			FixOptionsTree.RefreshNode(clickNode);
		}

		private void FixOptionsTree_MouseUp(object sender, MouseEventArgs e)
		{
			TreeListHitInfo info = FixOptionsTree.CalcHitInfo(e.Location);
			TreeListNode node = info.HitInfoType == HitInfoType.Cell ? info.Node : null;
			// An option is applied only when the mouse is released on the same node it was pressed
			// on, as with a normal click.
			if (node != null && node == clickNode)
			{
				FixOption fixOption = node[0] as FixOption;
				TreeListNode focusedNode = FindingsTree.FocusedNode;
				if (fixOption != null && focusedNode != null)
				{
					Rules.Rule rule = focusedNode[FindingsRuleColumn] as Rules.Rule;
					FindingGroup group = focusedNode[FindingsFindingColumn] as FindingGroup;
					Finding finding = focusedNode[FindingsFindingColumn] as Finding;
					TextRangeFixOption textRangeFixOption = fixOption as TextRangeFixOption;
					// Options flagged Edit first ask for text, prefilled with the option's Text.
					// Cancelling sets fixOption to null, so nothing is applied.
					if (textRangeFixOption != null && textRangeFixOption.Flags.HasFlag(Flags.Edit))
					{
						string name = rule != null ? rule.Name : finding.Rule.Name;
						using (TextInput box = new TextInput(resources.GetString("TextRangeFixOption_TextInputPrompt"), name, textRangeFixOption.Text ?? "", false))
						{
							box.CenterForm();
							if (box.ShowDialog(PowerPointHelpers.IWin32Window()) == DialogResult.OK)
							{
								textRangeFixOption.CustomText = box.Input;
							}
							else
							{
								fixOption = null;
							}
						}
					}
					if (fixOption != null)
					{
						if (group != null)
						{
							foreach (Finding child in GetAllVisibleChildFindings(focusedNode))
							{
								child.TryFix(fixOption);
							}
							// The group is marked fixed with the chosen option after each of its
							// visible children has been fixed.
							group.Fixed = true;
							group.FixOption = fixOption;
							FixOptionsContainer.OwnerEdit?.ClosePopup();
							RefreshFindingsTree();
						}
						else if (finding != null)
						{
							finding.TryFix(fixOption);
							FixOptionsContainer.OwnerEdit?.ClosePopup();
							RefreshFindingsTree();
						}
						else if (rule != null)
						{
							foreach (Finding child in GetAllVisibleChildFindings(focusedNode))
							{
								// Under a rule node, groups are only marked fixed, while the other
								// findings are fixed with the option directly.
								FindingGroup childGroup = child as FindingGroup;
								if (childGroup != null)
								{
									childGroup.Fixed = true;
									childGroup.FixOption = fixOption;
								}
								else
								{
									child.TryFix(fixOption);
								}
							}
							FixOptionsContainer.OwnerEdit?.ClosePopup();
							RefreshFindingsTree();
						}
						if (textRangeFixOption != null)
						{
							// The entered text is cleared after use, so the next edit starts again
							// from the option's own Text.
							textRangeFixOption.CustomText = null;
						}
					}
				}
			}
			// The press state is reset and the pressed row is repainted whether or not an option
			// was applied.
			pressed = false;
			FixOptionsTree.RefreshNode(clickNode);
			clickNode = null;
		}

		void RefreshFindingsTree()
		{
			// The open editor is committed and pending messages are processed before the tree
			// repaints. Every highlight is then updated to match the new fix states.
			FindingsTree.CloseEditor();
			Application.DoEvents();
			FindingsTree.Refresh();
			foreach (Highlight highlight in highlights)
			{
				highlight.UpdateHighlight();
			}
		}

		/// <summary>
		/// Colour options are drawn with a 14×14 swatch with a grey border, 3 pixels from the left
		/// and vertically centred. Their text is shifted 21 pixels right. For example, a 20-pixel
		/// row places the swatch 3 pixels down. Options that auto-fix are drawn in bold.
		/// </summary>
		private void FixOptionsTree_CustomDrawNodeCell(object sender, CustomDrawNodeCellEventArgs e)
		{
			try
			{
				FixOption fixOption = e.Node[0] as FixOption;
				bool bold = fixOption != null && fixOption.AutoFix;
				ColorFixOption colorFixOption = e.Node[0] as ColorFixOption;
				if (colorFixOption != null)
				{
					e.Appearance.FillRectangle(e.Cache, e.Bounds);
					Rectangle rect = new Rectangle(e.Bounds.X + 3, e.Bounds.Y + (e.Bounds.Height - 14) / 2, 14, 14);
					using (Brush brush = new SolidBrush(colorFixOption.ColorFormat.RGB.FromRgb()))
					{
						e.Graphics.FillRectangle(brush, rect);
					}
					using (Pen pen = new Pen(Color.FromArgb(161, 161, 161)))
					{
						e.Graphics.DrawRectangle(pen, rect);
					}
					Rectangle textRect = new Rectangle(e.Bounds.X + 21, e.Bounds.Y, e.Bounds.Width - 21, e.Bounds.Height);
					if (bold)
					{
						using (Font bfont = new Font(e.Appearance.Font, FontStyle.Bold))
						{
							e.Appearance.DrawString(e.Cache, e.CellText, textRect, bfont, e.Appearance.GetStringFormat());
						}
					}
					else
					{
						e.Appearance.DrawString(e.Cache, e.CellText, textRect);
					}
					e.Handled = true;
				}
				else if (bold)
				{
					e.Appearance.FillRectangle(e.Cache, e.Bounds);
					// For plain bold text, the editor's text rectangle is used so the text lines
					// up with normally drawn rows.
					TextEditViewInfo info = (TextEditViewInfo)e.EditViewInfo;
					using (Font bfont = new Font(e.Appearance.Font, FontStyle.Bold))
					{
						e.Appearance.DrawString(e.Cache, e.CellText, info.MaskBoxRect, bfont, e.Appearance.GetStringFormat());
					}
					e.Handled = true;
				}
			}
			catch (Exception ex)
			{
				// Drawing errors are logged rather than thrown, and the cell then falls back to
				// default drawing.
				ex.LogError();
			}
		}

		private void FindingsTree_CustomNodeCellEdit(object sender, GetCustomNodeCellEditEventArgs e)
		{
			if (e.Column == FindingsActionColumn)
			{
				// Each node in the action column gets its own editor, chosen by GetRepositoryItem
				// for that node.
				e.RepositoryItem = GetRepositoryItem(e.Node);
			}
		}
	}
}
