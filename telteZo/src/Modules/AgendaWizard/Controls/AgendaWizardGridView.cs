using DevExpress.XtraGrid.Views.Grid;

namespace telteZo.Modules.AgendaWizard.Controls
{
    /// <summary>
    /// The view of the agenda grid.
    /// </summary>
    public class AgendaWizardGridView : GridView
    {
    }
}
