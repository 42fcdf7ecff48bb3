// Stand-in for Microsoft.Office.Interop.PowerPoint.MsoAnimEffect (the code casts stored numbers to it).
namespace Microsoft.Office.Interop.PowerPoint
{
    public enum MsoAnimEffect
    {
        msoAnimEffectCustom = 0,
        msoAnimEffectAppear = 1,
        msoAnimEffectFly = 2,
        msoAnimEffectFade = 10,
        msoAnimEffectWipe = 22,
        msoAnimEffectZoom = 23
    }
}
