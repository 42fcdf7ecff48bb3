// Stands in for DevExpress.XtraEditors.MemoEdit: a multi-line TextEdit.
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class MemoEdit : TextEdit
    {
        public MemoEdit()
        {
            Multiline = true;
            ApplyProperties();
        }

        protected override RepositoryItem CreateRepositoryItem()
        {
            return new RepositoryItemMemoEdit();
        }

        public new RepositoryItemMemoEdit Properties => (RepositoryItemMemoEdit)base.Properties;

        protected override void ApplyProperties()
        {
            base.ApplyProperties();
            if (!(base.Properties is RepositoryItemMemoEdit p)) return;
            ScrollBars = p.ScrollBars;
            WordWrap = p.WordWrap;
            AcceptsTab = p.AcceptsTab;
            AcceptsReturn = p.AcceptsReturn;
        }
    }
}
