// Stands in for DevExpress.Skins.CommonSkins: the skin of a look and feel (here the system colors).
using DevExpress.LookAndFeel;

namespace DevExpress.Skins
{
    public static class CommonSkins
    {
        public static Skin GetSkin(UserLookAndFeel lookAndFeel) => Skin.System;
    }
}
