// Stands in for DevExpress.XtraWizard.Direction: which way the wizard moves.
namespace DevExpress.XtraWizard
{
    public enum Direction { Forward, Backward }
}
