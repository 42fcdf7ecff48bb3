// Stands in for DevExpress.XtraTreeList.FindControl: the find panel of a TreeList; typing hides the nodes
// whose text does not contain the find text (their parents stay shown).
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    public class FindControl : UserControl, IFindPanel
    {
        protected LayoutControlItem lciFind;
        protected LayoutControlGroup lcGroupMain;

        public FindControl(TreeList client, object properties)
        {
            Client = client;
            FindEdit = new TextEdit { Dock = DockStyle.Fill };
            FindEdit.EditValueChanged += (s, e) => ApplyFilter();
            Controls.Add(FindEdit);
            lciFind = new LayoutControlItem { Control = FindEdit };
            lcGroupMain = new LayoutControlGroup();
            lcGroupMain.Items.Add(lciFind);
            Height = FindEdit.Height;
        }

        public TreeList Client { get; }
        public TextEdit FindEdit { get; }

        public string FindText
        {
            get { return FindEdit.Text; }
            set { FindEdit.Text = value; }
        }

        private void ApplyFilter()
        {
            if (Client == null) return;
            Client.BeginUpdate();
            foreach (var n in Client.Nodes) Filter(n);
            Client.EndUpdate();
        }

        private bool Filter(TreeListNode node)
        {
            bool any = false;
            foreach (var c in node.Nodes) any |= Filter(c);
            bool match = FindText.Length == 0 || Client.DisplayTextOf(node).IndexOf(FindText, StringComparison.CurrentCultureIgnoreCase) >= 0;
            node.Visible = match || any;
            return node.Visible;
        }
    }
}
