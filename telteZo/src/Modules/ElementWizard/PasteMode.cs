namespace telteZo.Modules.ElementWizard
{
    /// <summary>
    /// How an element is put into the presentation. Saved shapes carry pasteMode "0"
    /// (PasteElement); the form remembers Auto and InsertSlide as an int setting. Review's
    /// stickers (Default) and comments (Unknown) go onto the current slide as PasteElement does.
    /// </summary>
    public enum PasteMode
    {
        Undefined = -1,
        PasteElement = 0,
        InsertSlide = 1,
        Both = 2,
        ReplaceInMaster = 3,
        SlideBackground = 4,
        PasteOnSelectedSlides = 5,
        Auto = 6,
        AutoStyle = 7,
        Default = PasteElement,
        Unknown = PasteElement
    }
}
