// Stands in for DevExpress.Utils.Animation.WaitingAnimatorType: the kind of wait animation a progress panel shows.
namespace DevExpress.Utils.Animation
{
    public enum WaitingAnimatorType { Default, Ring, Line, Bar }
}
