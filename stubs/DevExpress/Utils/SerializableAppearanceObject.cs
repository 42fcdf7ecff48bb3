// Stands in for DevExpress.Utils.SerializableAppearanceObject: an appearance as the designer stores it.
namespace DevExpress.Utils
{
    public class SerializableAppearanceObject : AppearanceObject { }
}
