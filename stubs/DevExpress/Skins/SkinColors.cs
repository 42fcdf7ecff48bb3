// Stands in for DevExpress.Skins.SkinColors: a skin's colors by name, taken from the system colors of the same name.
using System.Drawing;

namespace DevExpress.Skins
{
    public class SkinColors
    {
        public Color GetColor(string name)
        {
            switch (name)
            {
                case "Text": return SystemColors.WindowText;
                case "Window": return SystemColors.Window;
                default:
                    var c = Color.FromName(name);
                    return c.IsKnownColor ? c : SystemColors.ControlText;
            }
        }
    }
}
