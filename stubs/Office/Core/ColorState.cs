// Stand-in helper for the Office colour objects: one stored colour (RGB as 0xBBGGRR or a theme colour) that ColorFormat views read and write.
namespace Microsoft.Office.Core
{
    public class ColorState
    {
        public ColorState(int rgb) { Rgb = rgb; }

        public int Rgb;
        public MsoColorType Type = MsoColorType.msoColorTypeRGB;
        public MsoThemeColorIndex Theme = MsoThemeColorIndex.msoNotThemeColor;
        public int Scheme;
        public float TintAndShade;
        public float Brightness;

        public ColorState Clone() => (ColorState)MemberwiseClone();

        public void CopyFrom(ColorState o)
        {
            Rgb = o.Rgb;
            Type = o.Type;
            Theme = o.Theme;
            Scheme = o.Scheme;
            TintAndShade = o.TintAndShade;
            Brightness = o.Brightness;
        }

        public bool SameAs(ColorState o) => Rgb == o.Rgb && Type == o.Type && Theme == o.Theme && TintAndShade == o.TintAndShade && Brightness == o.Brightness;

        public void SetRgb(int value)
        {
            Rgb = value;
            Type = MsoColorType.msoColorTypeRGB;
            Theme = MsoThemeColorIndex.msoNotThemeColor;
        }

        public void SetTheme(MsoThemeColorIndex value)
        {
            Theme = value;
            if (value != MsoThemeColorIndex.msoNotThemeColor)
                Type = MsoColorType.msoColorTypeScheme;
        }
    }
}
