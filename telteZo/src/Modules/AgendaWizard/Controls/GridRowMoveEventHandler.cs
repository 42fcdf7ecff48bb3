/*
 * Delegate signature for grid row move handlers, which receive GridRowMoveEventArgs.
 */
namespace telteZo.Modules.AgendaWizard.Controls
{
    public delegate void GridRowMoveEventHandler(object source, GridRowMoveEventArgs e);
}
