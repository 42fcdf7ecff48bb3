using System;

namespace telteZo.Modules.ElementWizard
{
    /// <summary>
    /// Where a pasted picture goes; ImageOptionsForm receives the offered choices as a
    /// combination and returns one of them, or Cancel.
    /// </summary>
    [Flags]
    public enum ImageMode
    {
        Undefined = 0,
        Default = 1,
        SelectedImage = 2,
        SelectedPlaceholder = 4,
        EmptyPlaceholder = 8,
        NewObject = 16,
        Cancel = 32
    }
}
