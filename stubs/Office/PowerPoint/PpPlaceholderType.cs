// Stand-in for Microsoft.Office.Interop.PowerPoint.PpPlaceholderType (values the code uses).
namespace Microsoft.Office.Interop.PowerPoint
{
    public enum PpPlaceholderType
    {
        ppPlaceholderMixed = -2,
        ppPlaceholderTitle = 1,
        ppPlaceholderBody = 2,
        ppPlaceholderCenterTitle = 3,
        ppPlaceholderSubtitle = 4,
        ppPlaceholderVerticalTitle = 5,
        ppPlaceholderVerticalBody = 6,
        ppPlaceholderObject = 7,
        ppPlaceholderChart = 8,
        ppPlaceholderBitmap = 9,
        ppPlaceholderMediaClip = 10,
        ppPlaceholderOrgChart = 11,
        ppPlaceholderTable = 12,
        ppPlaceholderSlideNumber = 13,
        ppPlaceholderHeader = 14,
        ppPlaceholderFooter = 15,
        ppPlaceholderDate = 16,
        ppPlaceholderVerticalObject = 17,
        ppPlaceholderPicture = 18
    }
}
