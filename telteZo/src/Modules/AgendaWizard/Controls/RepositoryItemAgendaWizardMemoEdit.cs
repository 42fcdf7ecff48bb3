using DevExpress.XtraEditors.Repository;

namespace telteZo.Modules.AgendaWizard.Controls
{
    /// <summary>
    /// The settings of the topic editor: the item being edited, its 0-based level and whether
    /// the item number is shown in front of the text.
    /// </summary>
    public class RepositoryItemAgendaWizardMemoEdit : RepositoryItemMemoEdit
    {
        public AgendaItem AgendaItem { get; set; }
        public int Level { get; set; }
        public bool ShowItemNo { get; set; }
    }
}
