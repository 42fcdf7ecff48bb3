// Stands in for DevExpress.XtraTreeList.Nodes.TreeListNodes: the child nodes of a TreeList or of a node.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace DevExpress.XtraTreeList.Nodes
{
    public class TreeListNodes : IEnumerable<TreeListNode>
    {
        private readonly List<TreeListNode> list = new List<TreeListNode>();

        internal TreeListNodes(TreeList treeList, TreeListNode parentNode)
        {
            TreeList = treeList;
            ParentNode = parentNode;
        }

        public TreeList TreeList { get; }
        public TreeListNode ParentNode { get; }
        public int Count => list.Count;
        public TreeListNode this[int index] => list[index];
        public TreeListNode FirstNode => list.Count > 0 ? list[0] : null;
        public TreeListNode LastNode => list.Count > 0 ? list[list.Count - 1] : null;

        public TreeListNode Add(object[] nodeData)
        {
            return TreeList.AppendNode(nodeData, ParentNode);
        }

        public int IndexOf(TreeListNode node) => list.IndexOf(node);
        public bool Contains(TreeListNode node) => list.Contains(node);

        public void Remove(TreeListNode node)
        {
            if (list.Remove(node)) TreeList.OnNodeRemoved(node);
        }

        public void RemoveAt(int index)
        {
            Remove(list[index]);
        }

        public void Clear()
        {
            for (int i = list.Count - 1; i >= 0; i--) Remove(list[i]);
        }

        internal void Insert(int index, TreeListNode node)
        {
            list.Insert(index < 0 || index > list.Count ? list.Count : index, node);
        }

        internal void Detach(TreeListNode node) { list.Remove(node); }

        public IEnumerator<TreeListNode> GetEnumerator() => list.ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public TreeListNode Add(object nodeData)
        {
            return TreeList.AppendNode(nodeData, ParentNode);
        }
    
        private TreeListNode autoFilterNode;

        /// <summary>The auto filter row: a node that is never in the list, so it is focused never.</summary>
        public TreeListNode AutoFilterNode => autoFilterNode ?? (autoFilterNode = new TreeListNode(TreeList, -1, new object[0], null));

        public TreeListNode Add()
        {
            return TreeList.AppendNode(null, ParentNode);
        }
    }
}
