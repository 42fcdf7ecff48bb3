// Stands in for DevExpress.Utils.HKeyPrefix.
namespace DevExpress.Utils
{
    public enum HKeyPrefix { Default, None, Show, Hide }
}
