// Stand-in for Microsoft.Office.Interop.PowerPoint.ColorFormat: reads the first stored colour it covers, writes all of them.
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class ColorFormat
    {
        private readonly IList<ColorState> targets;

        internal ColorFormat(int rgb) { targets = new[] { new ColorState(rgb) }; }

        internal ColorFormat(IList<ColorState> targets) { this.targets = targets; }

        internal ColorState State => targets[0];

        public int RGB { get => State.Rgb; set { foreach (var t in targets) t.SetRgb(value); } }
        public MsoColorType Type => State.Type;
        public MsoThemeColorIndex ObjectThemeColor { get => State.Theme; set { foreach (var t in targets) t.SetTheme(value); } }
        public PpColorSchemeIndex SchemeColor { get => (PpColorSchemeIndex)State.Scheme; set { foreach (var t in targets) { t.Scheme = (int)value; t.Type = MsoColorType.msoColorTypeScheme; } } }
        public float TintAndShade { get => State.TintAndShade; set { foreach (var t in targets) t.TintAndShade = value; } }
        public float Brightness { get => State.Brightness; set { foreach (var t in targets) t.Brightness = value; } }

        internal void CopyFrom(ColorFormat o)
        {
            foreach (var t in targets)
                t.CopyFrom(o.State);
        }
    }
}
