/*
 * Values start at 1, so the default value of zero names no member.
 */
namespace telteZo.Modules.ExtractSlides
{
    public enum DeleteSections
    {
        All = 1,
        Empty = 2,
        None = 3
    }
}
