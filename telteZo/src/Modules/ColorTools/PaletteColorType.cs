/*
 * Palette color kind: none, an RGB value, or a theme color.
 */
namespace telteZo.Modules.ColorTools
{
    public enum PaletteColorType
    {
        None,
        RGB,
        ThemeColor
    }
}
