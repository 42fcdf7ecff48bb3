using System;
using telteZo.Helpers;
using telteZo.Modules.ColorTools;

namespace telteZo
{
    /// <summary>
    /// A colour picked on the <see cref="ColorBar"/> and the format it goes to.
    /// </summary>
    public class ColorBarEventArgs : EventArgs
    {
        public ColorHelpers.ColorFormatType ColorFormatType { get; }

        public PaletteColor PaletteColor { get; }

        public bool ResetFocus { get; }

        public ColorBarEventArgs(ColorHelpers.ColorFormatType colorFormatType, PaletteColor paletteColor, bool resetFocus)
        {
            ColorFormatType = colorFormatType;
            PaletteColor = paletteColor;
            ResetFocus = resetFocus;
        }
    }
}
