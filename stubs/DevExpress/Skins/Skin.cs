// Stands in for DevExpress.Skins.Skin: a skin's named colors.
namespace DevExpress.Skins
{
    public class Skin
    {
        public static Skin System { get; } = new Skin();

        public SkinColors Colors { get; } = new SkinColors();
    }
}
