/*
 * Slide scope for a design check, from none to the whole presentation.
 */
namespace telteZo.Modules.DesignChecker
{
    /// <summary>
    /// Checking range
    /// </summary>
    public enum CheckRange
    {
        None,
        CurrentSlide,
        SelectedSlides,
        CompletePresentation
    }
}
