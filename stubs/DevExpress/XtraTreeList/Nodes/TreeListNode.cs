// Stands in for DevExpress.XtraTreeList.Nodes.TreeListNode: one row of a TreeList, holding a value per column.
using System;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Columns;

namespace DevExpress.XtraTreeList.Nodes
{
    public class TreeListNode
    {
        private object[] values;

        internal TreeListNode(TreeList treeList, int id, object[] values, TreeListNode parent)
        {
            TreeList = treeList;
            Id = id;
            this.values = values ?? new object[0];
            ParentNode = parent;
            Nodes = new TreeListNodes(treeList, this);
            View = new TreeNode { Tag = this };
        }

        /// <summary>The WinForms node that shows this node.</summary>
        internal TreeNode View { get; }

        public TreeList TreeList { get; }
        public int Id { get; }
        public TreeListNode ParentNode { get; internal set; }
        public TreeListNodes Nodes { get; }
        public object Tag { get; set; }

        public TreeListNodes OwnerCollection => ParentNode?.Nodes ?? TreeList?.Nodes;
        public TreeListNode RootNode => ParentNode == null ? this : ParentNode.RootNode;
        public int Level => ParentNode == null ? 0 : ParentNode.Level + 1;
        public bool HasChildren => Nodes.Count > 0;
        public TreeListNode FirstNode => Nodes.FirstNode;
        public TreeListNode LastNode => Nodes.LastNode;
        public TreeListNode PrevNode => (View.PrevNode?.Tag) as TreeListNode;
        public TreeListNode NextNode => (View.NextNode?.Tag) as TreeListNode;
        public TreeListNode NextVisibleNode => (View.NextVisibleNode?.Tag) as TreeListNode;
        public TreeListNode PrevVisibleNode => (View.PrevVisibleNode?.Tag) as TreeListNode;
        public bool Focused => TreeList != null && TreeList.FocusedNode == this;
        /// <summary>
        /// Changing Selected raises no SelectionChanged in this stub, unlike DevExpress.
        /// </summary>
        public bool Selected
        {
            get { return TreeList != null && TreeList.Selection.Contains(this); }
            set { if (TreeList == null) return; if (value) TreeList.Selection.Add(this); else TreeList.Selection.Remove(this); }
        }

        public bool Expanded
        {
            get { return View.IsExpanded; }
            set { if (value) View.Expand(); else View.Collapse(); }
        }

        /// <summary>Hidden nodes are kept here but taken out of the WinForms tree.</summary>
        public bool Visible
        {
            get { return visible; }
            set { if (visible == value) return; visible = value; TreeList?.RefreshNode(this); }
        }
        private bool visible = true;

        /// <summary>
        /// Setting Checked leaves CheckState as it was in this stub, unlike DevExpress, where
        /// Checked and CheckState always agree.
        /// </summary>
        public bool Checked
        {
            get { return View.Checked; }
            set { View.Checked = value; }
        }

        public CheckState CheckState
        {
            get { return checkState; }
            set { checkState = value; if (View.Checked != (value == CheckState.Checked)) View.Checked = value == CheckState.Checked; }
        }
        private CheckState checkState;

        public int ImageIndex { get { return View.ImageIndex; } set { View.ImageIndex = value; } }
        public int SelectImageIndex { get { return View.SelectedImageIndex; } set { View.SelectedImageIndex = value; } }
        public int StateImageIndex { get { return View.StateImageIndex; } set { View.StateImageIndex = value; } }

        public object this[object column]
        {
            get { return GetValue(column); }
            set { SetValue(column, value); }
        }

        public object GetValue(object column)
        {
            int i = TreeList == null ? -1 : TreeList.IndexOfColumn(column);
            return i >= 0 && i < values.Length ? values[i] : null;
        }

        public void SetValue(object column, object value)
        {
            int i = TreeList == null ? -1 : TreeList.IndexOfColumn(column);
            if (i < 0) return;
            if (i >= values.Length) Array.Resize(ref values, i + 1);
            object old = values[i];
            values[i] = value;
            TreeList.OnNodeValueChanged(this, TreeList.Columns.Count > i ? TreeList.Columns[i] : null, value, old);
        }

        /// <summary>The text the cell shows: its value as the tree's GetNodeDisplayValue handlers give it.</summary>
        public string GetDisplayText(object column)
        {
            return TreeList == null ? Convert.ToString(GetValue(column)) : Convert.ToString(TreeList.DisplayValueOf(this, column));
        }

        public void Expand() { View.Expand(); }
        public void Collapse() { View.Collapse(); }
        public void ExpandAll() { View.ExpandAll(); }

        public bool HasAsParent(TreeListNode node)
        {
            for (var p = ParentNode; p != null; p = p.ParentNode) if (p == node) return true;
            return false;
        }

        public void Remove()
        {
            OwnerCollection?.Remove(this);
        }

        /// <summary>Shows the values of the visible columns (the first value when there are no columns).</summary>
        internal void UpdateView()
        {
            string text = TreeList == null ? null : TreeList.DisplayTextOf(this);
            if (View.Text != text) View.Text = text ?? "";
        }
    }
}
