// Stands in for the Selection object of DevExpress.XtraTreeList.TreeList: the selected nodes.
using System.Collections;
using System.Collections.Generic;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    /// <summary>
    /// Adding or removing nodes here raises no SelectionChanged, unlike DevExpress.
    /// </summary>
    public class TreeListMultiSelection : IEnumerable<TreeListNode>
    {
        private readonly List<TreeListNode> nodes = new List<TreeListNode>();
        private readonly TreeList treeList;

        internal TreeListMultiSelection(TreeList treeList)
        {
            this.treeList = treeList;
        }

        public int Count => nodes.Count;
        public TreeListNode this[int index] => nodes[index];

        public void Add(TreeListNode node)
        {
            if (node != null && !nodes.Contains(node)) nodes.Add(node);
        }

        public void Add(IEnumerable<TreeListNode> list)
        {
            foreach (var n in list) Add(n);
        }

        public void Remove(TreeListNode node) { nodes.Remove(node); }
        public bool Contains(TreeListNode node) => nodes.Contains(node);
        public void Clear() { nodes.Clear(); }

        public IEnumerator<TreeListNode> GetEnumerator() => nodes.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
