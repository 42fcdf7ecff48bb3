// Stand-in for Microsoft.Office.Interop.PowerPoint.PpBulletType (values the code uses).
namespace Microsoft.Office.Interop.PowerPoint
{
    public enum PpBulletType
    {
        ppBulletMixed = -2,
        ppBulletNone = 0,
        ppBulletUnnumbered = 1,
        ppBulletNumbered = 2,
        ppBulletPicture = 3
    }
}
