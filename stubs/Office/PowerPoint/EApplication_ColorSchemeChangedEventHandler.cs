// Stand-in for the PowerPoint Application event delegate of the same name.
namespace Microsoft.Office.Interop.PowerPoint
{
    public delegate void EApplication_ColorSchemeChangedEventHandler(SlideRange SldRange);
}
