// Stands in for DevExpress.XtraTreeList.TreeList, built on a WinForms TreeView: nodes hold a value per column
// and show the values of the visible columns.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.ViewInfo;

namespace DevExpress.XtraTreeList
{
    public class TreeList : TreeView, ISupportInitialize
    {
        private int nextId;
        private TreeListNode focused;
        private object stateImageList;

        public TreeList()
        {
            HideSelection = false;
            FullRowSelect = true;
            Nodes = new TreeListNodes(this, null);
            Columns = new TreeListColumnCollection(this);
            Selection = new TreeListMultiSelection(this);
            OptionsView = new TreeListOptionsView(this);
            ViewInfo = new TreeListViewInfo(this);
        }

        public new TreeListNodes Nodes { get; }
        public TreeListColumnCollection Columns { get; }
        public TreeListMultiSelection Selection { get; }
        public TreeListOptionsView OptionsView { get; }
        public TreeListOptionsBehavior OptionsBehavior { get; } = new TreeListOptionsBehavior();
        public TreeListOptionsSelection OptionsSelection { get; } = new TreeListOptionsSelection();
        public TreeListOptionsFilter OptionsFilter { get; } = new TreeListOptionsFilter();
        public TreeListOptionsFind OptionsFind { get; } = new TreeListOptionsFind();
        public TreeListOptionsCustomization OptionsCustomization { get; } = new TreeListOptionsCustomization();
        public TreeListAppearanceCollection Appearance { get; } = new TreeListAppearanceCollection();
        public TreeListViewInfo ViewInfo { get; }
        public DevExpress.XtraTreeList.Painter.TreeListPainter Painter { get; } = new DevExpress.XtraTreeList.Painter.TreeListPainter();
        public TreeListNodesIterator NodesIterator => new TreeListNodesIterator(this);

        public event FocusedNodeChangedEventHandler FocusedNodeChanged;
        public event CellValueChangedEventHandler CellValueChanged;
        /// <summary>
        /// CellValueChanging, InvalidValueException, FilterNode, CalcNodeDragImageIndex and
        /// GetSelectImage are never raised in this stub, unlike DevExpress, which raises them while
        /// editing, filtering, dragging and drawing.
        /// </summary>
        public event CellValueChangedEventHandler CellValueChanging;
        public event DevExpress.XtraEditors.Controls.InvalidValueExceptionEventHandler InvalidValueException;
        public event GetNodeDisplayValueEventHandler GetNodeDisplayValue;
        public event GetCustomNodeCellStyleEventHandler NodeCellStyle;
        public event FilterNodeEventHandler FilterNode;
        public event CalcNodeDragImageIndexEventHandler CalcNodeDragImageIndex;
        public event GetSelectImageEventHandler GetSelectImage;
        public event NodeEventHandler AfterCheckNode;
        public event DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler ValidatingEditor;
        public event CancelEventHandler ShowingEditor;
        public event EventHandler ShownEditor;
        public event EventHandler HiddenEditor;
        public event EventHandler SelectionChanged;

        private CustomDrawNodeCellEventHandler customDrawNodeCell;

        /// <summary>Handlers draw the node text themselves; while any is attached the tree draws its text through them.</summary>
        public event CustomDrawNodeCellEventHandler CustomDrawNodeCell
        {
            add { customDrawNodeCell += value; DrawMode = TreeViewDrawMode.OwnerDrawText; }
            remove { customDrawNodeCell -= value; if (customDrawNodeCell == null) DrawMode = TreeViewDrawMode.Normal; }
        }

        public List<DevExpress.XtraEditors.Repository.RepositoryItem> RepositoryItems { get; } = new List<DevExpress.XtraEditors.Repository.RepositoryItem>();
        private DevExpress.Utils.ToolTipController toolTipController;

        public DevExpress.Utils.ToolTipController ToolTipController
        {
            get { return toolTipController; }
            set { toolTipController = value; value?.SetToolTip(this, null); }
        }
        public TreeListColumn FocusedColumn { get; set; }
        public int AllNodesCount => AllNodes().Count();

        public int TopVisibleNodeIndex
        {
            get { int i = 0; for (var t = base.Nodes.Count > 0 ? base.Nodes[0] : null; t != null && t != TopNode; t = t.NextVisibleNode) i++; return i; }
            set { var t = base.Nodes.Count > 0 ? base.Nodes[0] : null; for (int i = 0; i < value && t?.NextVisibleNode != null; i++) t = t.NextVisibleNode; if (t != null) TopNode = t; }
        }

        public object StateImageList
        {
            get { return stateImageList; }
            set { stateImageList = value; base.StateImageList = value as ImageList ?? (value as DevExpress.Utils.ImageCollection)?.ImageList; }
        }

        public object SelectImageList
        {
            get { return ImageList; }
            set { ImageList = value as ImageList ?? (value as DevExpress.Utils.ImageCollection)?.ImageList; }
        }

        public TreeListNode FocusedNode
        {
            // A tree whose window is gone (a dialog after it closed) still knows its focused node.
            get { return SelectedNode?.Tag as TreeListNode ?? (!IsHandleCreated && focused?.OwnerCollection?.IndexOf(focused) >= 0 ? focused : null); }
            set { SelectedNode = value?.View; UpdateFocus(); }
        }

        public int VisibleNodesCount
        {
            get
            {
                int n = 0;
                for (var t = base.Nodes.Count > 0 ? base.Nodes[0] : null; t != null; t = t.NextVisibleNode) n++;
                return n;
            }
        }

        public void BeginInit() { }
        public void EndInit() { RefreshTexts(); }

        public void BeginUnboundLoad() { BeginUpdate(); }
        public void EndUnboundLoad() { EndUpdate(); EndSort(); }

        public TreeListNode AppendNode(object nodeData, int parentNodeId) => AppendNode(nodeData, FindNodeByID(parentNodeId), null);
        public TreeListNode AppendNode(object nodeData, int parentNodeId, object tag) => AppendNode(nodeData, FindNodeByID(parentNodeId), tag);
        public TreeListNode AppendNode(object nodeData, TreeListNode parentNode) => AppendNode(nodeData, parentNode, null);

        public TreeListNode AppendNode(object nodeData, TreeListNode parentNode, object tag)
        {
            var values = nodeData as object[] ?? (nodeData == null ? new object[0] : new[] { nodeData });
            var node = new TreeListNode(this, nextId++, (object[])values.Clone(), parentNode) { Tag = tag };
            (parentNode?.Nodes ?? Nodes).Insert(-1, node);
            node.UpdateView();
            (parentNode?.View.Nodes ?? base.Nodes).Add(node.View);
            return node;
        }

        public TreeListNode FindNodeByID(int id)
        {
            return id < 0 ? null : AllNodes().FirstOrDefault(n => n.Id == id);
        }

        public TreeListHitInfo CalcHitInfo(System.Drawing.Point pt)
        {
            var h = HitTest(pt);
            var node = h.Node?.Tag as TreeListNode;
            var type = node == null ? HitInfoType.Empty
                : h.Location == TreeViewHitTestLocations.PlusMinus ? HitInfoType.Button
                : h.Location == TreeViewHitTestLocations.StateImage ? HitInfoType.StateImage
                : h.Location == TreeViewHitTestLocations.Image ? HitInfoType.SelectImage
                : h.Location == TreeViewHitTestLocations.Label ? HitInfoType.Cell : HitInfoType.Row;
            // The label shows the visible columns' texts side by side: the cell is the column whose text is under the point.
            var shown = Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex).ToList();
            int right = h.Node?.Bounds.Left ?? 0;
            var column = type != HitInfoType.Cell ? null : shown.FirstOrDefault(c => pt.X < (right += TextRenderer.MeasureText(Convert.ToString(DisplayValue(node, c)) + "    ", Font).Width)) ?? shown.LastOrDefault();
            return new TreeListHitInfo(pt, node, column, type);
        }

        public int GetNodeIndex(TreeListNode node) => node?.OwnerCollection?.IndexOf(node) ?? -1;

        public void SetNodeIndex(TreeListNode node, int index) => Place(node, node.ParentNode, index);

        public bool MoveNode(TreeListNode node, TreeListNode destinationNode) => MoveNode(node, destinationNode, false);

        /// <summary>
        /// moveChildren is ignored here: the children always move with the node, while in
        /// DevExpress the argument decides whether they go along.
        /// </summary>
        public bool MoveNode(TreeListNode node, TreeListNode destinationNode, bool moveChildren) => MoveNode(node, destinationNode, moveChildren, -1);

        /// <summary>Makes the node a child of the destination (null: a top node) at the index (-1: last).</summary>
        public bool MoveNode(TreeListNode node, TreeListNode destinationNode, bool moveChildren, int index)
        {
            if (node == null || node == destinationNode || (destinationNode != null && destinationNode.HasAsParent(node))) return false;
            Place(node, destinationNode, index);
            return true;
        }

        private void Place(TreeListNode node, TreeListNode parent, int index)
        {
            var focus = FocusedNode;
            node.OwnerCollection.Detach(node);
            node.View.Remove();
            node.ParentNode = parent;
            var owner = parent?.Nodes ?? Nodes;
            owner.Insert(index, node);
            RefreshNode(node);
            if (focus != null) FocusedNode = focus;
        }

        public void ShowEditor()
        {
            var e = new CancelEventArgs();
            ShowingEditor?.Invoke(this, e);
            if (e.Cancel || SelectedNode == null || !OptionsBehavior.Editable) return;
            LabelEdit = true;
            SelectedNode.BeginEdit();
            (activeEditor ?? (activeEditor = new DevExpress.XtraEditors.TextEdit())).OldEditValue = (SelectedNode.Tag as TreeListNode)?.GetValue(FocusedColumn ?? Columns.FirstOrDefault(c => c.Visible));
            ShownEditor?.Invoke(this, EventArgs.Empty);
        }

        public void CloseEditor() { SelectedNode?.EndEdit(false); }

        /// <summary>
        /// This ends the edit and closes the editor, unlike DevExpress, where PostEditor saves the
        /// value and leaves the editor open.
        /// </summary>
        public void PostEditor() { SelectedNode?.EndEdit(false); }

        public void ClearNodes()
        {
            Nodes.Clear();
            Selection.Clear();
        }

        public void DeleteNode(TreeListNode node)
        {
            node?.Remove();
        }

        public TreeListNode GetNodeByVisibleIndex(int index)
        {
            var t = base.Nodes.Count > 0 ? base.Nodes[0] : null;
            for (int i = 0; i < index && t != null; i++) t = t.NextVisibleNode;
            return t?.Tag as TreeListNode;
        }

        public void MakeNodeVisible(TreeListNode node)
        {
            node?.View.EnsureVisible();
        }

        /// <summary>
        /// Always false in this stub, unlike DevExpress, which gives true for the auto filter row
        /// node.
        /// </summary>
        public bool IsAutoFilterNode(TreeListNode node) => false;

        public void SelectNode(TreeListNode node)
        {
            if (!OptionsSelection.MultiSelect) Selection.Clear();
            Selection.Add(node);
        }

        /// <summary>Shows or hides the node after its visibility changed.</summary>
        public void RefreshNode(TreeListNode node)
        {
            node.UpdateView();
            var owner = node.ParentNode?.View.Nodes ?? base.Nodes;
            if (!node.Visible) { node.View.Remove(); return; }
            if (node.View.TreeView != null) return;
            int index = node.OwnerCollection.Where(n => n.Visible && n.View.TreeView != null).Count(n => node.OwnerCollection.IndexOf(n) < node.OwnerCollection.IndexOf(node));
            owner.Insert(index, node.View);
        }

        /// <summary>Every node, parents before children.</summary>
        public IEnumerable<TreeListNode> AllNodes()
        {
            var stack = new Stack<TreeListNode>(Nodes.Reverse());
            while (stack.Count > 0)
            {
                var n = stack.Pop();
                yield return n;
                foreach (var c in n.Nodes.Reverse()) stack.Push(c);
            }
        }

        protected virtual IFindPanel CreateFindPanelCore()
        {
            return new FindControl(this, null);
        }

        public void ShowFindPanel()
        {
            if (findPanel == null && CreateFindPanelCore() is Control c) { findPanel = c; c.Dock = DockStyle.Top; Controls.Add(c); }
        }
        private Control findPanel;

        internal int IndexOfColumn(object column)
        {
            if (column is TreeListColumn c) return Columns.IndexOf(c);
            if (column is int i) return i;
            if (column is string s) { var col = Columns[s]; return col == null ? -1 : Columns.IndexOf(col); }
            return -1;
        }

        internal string DisplayTextOf(TreeListNode node)
        {
            var shown = Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex).ToList();
            if (shown.Count == 0) return Convert.ToString(DisplayValue(node, null));
            return string.Join("    ", shown.Select(c => Convert.ToString(DisplayValue(node, c))));
        }

        private object DisplayValue(TreeListNode node, TreeListColumn column)
        {
            object value = column == null ? node.GetValue(0) : node.GetValue(column);
            if (GetNodeDisplayValue == null) return value;
            var e = new GetNodeDisplayValueEventArgs(node, column, value);
            GetNodeDisplayValue(this, e);
            return e.Value;
        }

        internal void RefreshTexts()
        {
            foreach (var n in AllNodes()) n.UpdateView();
        }

        internal void OnNodeValueChanged(TreeListNode node, TreeListColumn column, object value, object oldValue)
        {
            node.UpdateView();
            CellValueChanged?.Invoke(this, new CellValueChangedEventArgs(node, column, value, oldValue));
        }

        protected override void OnDrawNode(DrawTreeNodeEventArgs e)
        {
            base.OnDrawNode(e);
            var node = e.Node.Tag as TreeListNode;
            if (customDrawNodeCell == null || node == null || e.Bounds.IsEmpty) { e.DrawDefault = true; return; }
            // The handlers run once per node, for the first visible column only, unlike
            // DevExpress, which raises CustomDrawNodeCell for every cell. NodeCellStyle is raised
            // only here, and the style it sets is never applied.
            var column = Columns.FirstOrDefault(c => c.Visible);
            var a = new CustomDrawNodeCellEventArgs(new DevExpress.Utils.Drawing.GraphicsCache(e.Graphics), e.Bounds, node, column, column == null ? node.GetValue(0) : node.GetValue(column), e.Node.Text);
            NodeCellStyle?.Invoke(this, new GetCustomNodeCellStyleEventArgs(node, column));
            customDrawNodeCell(this, a);
            e.DrawDefault = !a.Handled;
        }

        protected override void OnAfterCheck(TreeViewEventArgs e)
        {
            base.OnAfterCheck(e);
            if (e.Node.Tag is TreeListNode node) AfterCheckNode?.Invoke(this, new NodeEventArgs(node));
        }

        protected override void OnAfterLabelEdit(NodeLabelEditEventArgs e)
        {
            base.OnAfterLabelEdit(e);
            LabelEdit = false;
            var node = e.Node.Tag as TreeListNode;
            // The typed value always goes to the first visible column, whatever FocusedColumn is,
            // unlike DevExpress, which edits the focused cell.
            if (node != null && e.Label != null)
            {
                var v = new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs(e.Label);
                ValidatingEditor?.Invoke(this, v);
                if (!v.Valid) e.CancelEdit = true;
                else { e.CancelEdit = true; node.SetValue(Columns.Count > 0 ? (object)Columns.First(c => c.Visible) : 0, v.Value); }
            }
            HiddenEditor?.Invoke(this, EventArgs.Empty);
        }

        internal void OnNodeRemoved(TreeListNode node)
        {
            Unselect(node);
            node.View.Remove();
            UpdateFocus();
        }

        private void Unselect(TreeListNode node)
        {
            Selection.Remove(node);
            foreach (var c in node.Nodes) Unselect(c);
        }

        private void UpdateFocus()
        {
            var now = FocusedNode;
            if (now == focused) return;
            var old = focused;
            focused = now;
            if (!OptionsSelection.MultiSelect) { Selection.Clear(); if (now != null) Selection.Add(now); SelectionChanged?.Invoke(this, EventArgs.Empty); }
            OnFocusedNodeChanged(new FocusedNodeChangedEventArgs(old, now));
        }

        protected virtual void OnFocusedNodeChanged(FocusedNodeChangedEventArgs e)
        {
            FocusedNodeChanged?.Invoke(this, e);
        }

        protected override void OnAfterSelect(TreeViewEventArgs e)
        {
            base.OnAfterSelect(e);
            UpdateFocus();
        }

        // Sorting by the column that has a sort order (through CustomColumnSort when handled), the in-place
        // editor, drag images and scrolling to a node.
        private int sortLock;
        private DevExpress.XtraEditors.TextEdit activeEditor;

        public event CustomColumnSortEventHandler CustomColumnSort;

        /// <summary>The editor of the node text while it is being edited, otherwise null.</summary>
        public DevExpress.XtraEditors.TextEdit ActiveEditor => SelectedNode != null && SelectedNode.IsEditing ? activeEditor ?? (activeEditor = new DevExpress.XtraEditors.TextEdit()) : null;

        public void BeginSort() { sortLock++; }

        public void EndSort()
        {
            if (sortLock > 0 && --sortLock > 0) return;
            var column = Columns.FirstOrDefault(c => c.SortOrder != SortOrder.None);
            if (column != null) SortChildren(Nodes, column);
        }

        private void SortChildren(TreeListNodes nodes, TreeListColumn column)
        {
            var sorted = nodes.OrderBy(n => n, Comparer<TreeListNode>.Create((a, b) => CompareNodes(a, b, column))).ToList();
            for (int i = 0; i < sorted.Count; i++)
                if (nodes.IndexOf(sorted[i]) != i) SetNodeIndex(sorted[i], i);
            foreach (var n in sorted) SortChildren(n.Nodes, column);
        }

        private int CompareNodes(TreeListNode a, TreeListNode b, TreeListColumn column)
        {
            object v1 = a.GetValue(column), v2 = b.GetValue(column);
            if (CustomColumnSort == null)
            {
                int r = string.Compare(Convert.ToString(v1), Convert.ToString(v2), StringComparison.CurrentCulture);
                return column.SortOrder == SortOrder.Descending ? -r : r;
            }
            var e = new CustomColumnSortEventArgs(a, b, v1, v2, column) { SortOrder = column.SortOrder };
            CustomColumnSort(this, e);
            return e.Result;
        }

        public void ClearSelection()
        {
            Selection.Clear();
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Redraws the tree after the drag arrow (ViewInfo's drag state) changed.</summary>
        private void InvalidateDragArrow()
        {
            Invalidate();
        }

        /// <summary>The filter of the auto-filter row values, e.g. "Contains([Name], 'ab')"; empty when nothing is typed.</summary>
        public string FilterPanelText => string.Join(" And ", Columns
            .Where(c => !string.IsNullOrEmpty(Convert.ToString(c.FilterInfo.AutoFilterRowValue)))
            .Select(c => string.Format("{0}([{1}], '{2}')", c.OptionsFilter.AutoFilterCondition == AutoFilterCondition.Contains ? "Contains" : "StartsWith", c.Caption, c.FilterInfo.AutoFilterRowValue)));

        public void ClearSorting()
        {
            foreach (var c in Columns) c.SortOrder = SortOrder.None;
        }

        public void SetFocusedNode(TreeListNode node) { FocusedNode = node; }
        public TreeListColumn TreeViewColumn { get; set; }

        /// <summary>
        /// Never raised in this stub, unlike DevExpress, which raises it to choose a cell's editor.
        /// </summary>
        public event GetCustomNodeCellEditEventHandler CustomNodeCellEdit;
        public List<FilterCondition> FilterConditions { get; } = new List<FilterCondition>();
        /// <summary>
        /// Stored but never applied to the scroll bars, unlike DevExpress.
        /// </summary>
        public ScrollVisibility HorzScrollVisibility { get; set; }
        public int RowHeight { get { return ItemHeight; } set { if (value > 0) ItemHeight = value; } }
        public int TreeLevelWidth { get { return Indent; } set { Indent = value; } }

        public new DevExpress.XtraEditors.Controls.BorderStyles BorderStyle
        {
            get { return base.BorderStyle == System.Windows.Forms.BorderStyle.None ? DevExpress.XtraEditors.Controls.BorderStyles.NoBorder : DevExpress.XtraEditors.Controls.BorderStyles.Default; }
            set { base.BorderStyle = value == DevExpress.XtraEditors.Controls.BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.Fixed3D; }
        }

        /// <summary>Hides the nodes that meet a filter condition and shows the others.</summary>
        public void FilterNodes()
        {
            foreach (var node in AllNodes().ToList()) node.Visible = !FilterConditions.Any(c => c.Fits(node));
        }

        /// <summary>Creates the handle so the tree's layout exists before it is first shown.</summary>
        public void ForceInitialize() { CreateControl(); }

        /// <summary>The value a cell shows (column: a column, its index or field name).</summary>
        internal object DisplayValueOf(TreeListNode node, object column)
        {
            int i = IndexOfColumn(column);
            return i >= 0 && i < Columns.Count ? DisplayValue(node, Columns[i]) : node.GetValue(column);
        }
    }
}
