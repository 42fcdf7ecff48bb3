// Stand-in for Microsoft.Office.Core.ColorFormat (text fill colours): reads the first stored colour it covers, writes all of them.
using System.Collections.Generic;

namespace Microsoft.Office.Core
{
    public class ColorFormat
    {
        private readonly IList<ColorState> targets;

        internal ColorFormat(IList<ColorState> targets) { this.targets = targets; }

        private ColorState State => targets.Count > 0 ? targets[0] : new ColorState(0);

        public int RGB { get => State.Rgb; set { foreach (var t in targets) t.SetRgb(value); } }
        public MsoColorType Type => State.Type;
        public MsoThemeColorIndex ObjectThemeColor { get => State.Theme; set { foreach (var t in targets) t.SetTheme(value); } }
        public float TintAndShade { get => State.TintAndShade; set { foreach (var t in targets) t.TintAndShade = value; } }
        public float Brightness { get => State.Brightness; set { foreach (var t in targets) t.Brightness = value; } }
    }
}
