using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;

namespace telteZo.Modules.AgendaWizard.Controls
{
    /// <summary>
    /// The topic editor of the agenda grid: the text is indented by the item's level.
    /// </summary>
    public class AgendaWizardMemoEdit : MemoEdit
    {
        private const int IndentPerLevel = 12;

        protected override RepositoryItem CreateRepositoryItem()
        {
            return new RepositoryItemAgendaWizardMemoEdit();
        }

        public new RepositoryItemAgendaWizardMemoEdit Properties => (RepositoryItemAgendaWizardMemoEdit)base.Properties;

        public override void Refresh()
        {
            Padding = new System.Windows.Forms.Padding(Properties.Level * IndentPerLevel, 0, 0, 0);
            base.Refresh();
        }
    }
}
