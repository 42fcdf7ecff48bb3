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
        public TreeListAppearanceCollection Appearance { get; } = new TreeListAppearanceCollection();
        public TreeListViewInfo ViewInfo { get; }

        public event FocusedNodeChangedEventHandler FocusedNodeChanged;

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
            get { return SelectedNode?.Tag as TreeListNode; }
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
        public void EndUnboundLoad() { EndUpdate(); }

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

        public void ClearNodes()
        {
            Nodes.Clear();
            Selection.Clear();
        }

        public void DeleteNode(TreeListNode node)
        {
            node?.Remove();
        }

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
            if (shown.Count == 0) return node.GetDisplayText(0);
            return string.Join("    ", shown.Select(c => node.GetDisplayText(c)));
        }

        internal void RefreshTexts()
        {
            foreach (var n in AllNodes()) n.UpdateView();
        }

        internal void OnNodeValueChanged(TreeListNode node, TreeListColumn column, object value, object oldValue)
        {
            node.UpdateView();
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
            if (!OptionsSelection.MultiSelect) { Selection.Clear(); if (now != null) Selection.Add(now); }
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
    }
}
