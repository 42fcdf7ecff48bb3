// Stand-in for Microsoft.Office.Interop.PowerPoint.FillFormat.
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class FillFormat
    {
        public ColorFormat ForeColor { get; } = new ColorFormat(0x00C47244);
        public ColorFormat BackColor { get; } = new ColorFormat(0xFFFFFF);
        public MsoTriState Visible { get; set; } = MsoTriState.msoTrue;
        public float Transparency { get; set; }
        public MsoFillType Type { get; private set; } = MsoFillType.msoFillSolid;

        public void Solid()
        {
            Type = MsoFillType.msoFillSolid;
            Visible = MsoTriState.msoTrue;
        }

        public void Background() => Type = MsoFillType.msoFillBackground;

        public MsoGradientStyle GradientStyle { get; private set; } = MsoGradientStyle.msoGradientMixed;
        public int GradientVariant { get; private set; }
        public MsoGradientColorType GradientColorType { get; private set; } = MsoGradientColorType.msoGradientColorMixed;
        public float GradientDegree { get; private set; }
        public float GradientAngle { get; set; }
        public MsoPresetGradientType PresetGradientType { get; private set; } = MsoPresetGradientType.msoPresetGradientMixed;
        public GradientStops GradientStops { get; } = new GradientStops();
        public MsoPatternType Pattern { get; private set; } = MsoPatternType.msoPatternMixed;
        public MsoTextureType TextureType { get; private set; } = MsoTextureType.msoTextureTypeMixed;
        public string PictureFile { get; private set; }

        private void Gradient(MsoGradientStyle style, int variant, MsoGradientColorType type)
        {
            Type = MsoFillType.msoFillGradient;
            Visible = MsoTriState.msoTrue;
            GradientStyle = style;
            GradientVariant = variant;
            GradientColorType = type;
            GradientStops.Reset(ForeColor.RGB, type == MsoGradientColorType.msoGradientTwoColors ? BackColor.RGB : ForeColor.RGB);
        }

        public void OneColorGradient(MsoGradientStyle Style, int Variant, float Degree)
        {
            Gradient(Style, Variant, MsoGradientColorType.msoGradientOneColor);
            GradientDegree = Degree;
        }

        public void TwoColorGradient(MsoGradientStyle Style, int Variant) => Gradient(Style, Variant, MsoGradientColorType.msoGradientTwoColors);

        public void PresetGradient(MsoGradientStyle Style, int Variant, MsoPresetGradientType PresetGradientType)
        {
            Gradient(Style, Variant, MsoGradientColorType.msoGradientPresetColors);
            this.PresetGradientType = PresetGradientType;
        }

        public void Patterned(MsoPatternType Pattern)
        {
            Type = MsoFillType.msoFillPatterned;
            Visible = MsoTriState.msoTrue;
            this.Pattern = Pattern;
        }

        public void UserPicture(string PictureFile)
        {
            Type = MsoFillType.msoFillPicture;
            Visible = MsoTriState.msoTrue;
            this.PictureFile = PictureFile;
        }

        internal void CopyFrom(FillFormat o)
        {
            ForeColor.CopyFrom(o.ForeColor);
            BackColor.CopyFrom(o.BackColor);
            Visible = o.Visible;
            Transparency = o.Transparency;
            Type = o.Type;
            GradientStyle = o.GradientStyle;
            GradientVariant = o.GradientVariant;
            GradientColorType = o.GradientColorType;
            GradientDegree = o.GradientDegree;
            GradientAngle = o.GradientAngle;
            PresetGradientType = o.PresetGradientType;
            GradientStops.CopyFrom(o.GradientStops);
            Pattern = o.Pattern;
            TextureType = o.TextureType;
            PictureFile = o.PictureFile;
        }
    }
}
