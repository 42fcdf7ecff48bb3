// Stand-in for Microsoft.Office.Core.MsoBulletType (values the code uses).
namespace Microsoft.Office.Core
{
    public enum MsoBulletType
    {
        msoBulletMixed = -2,
        msoBulletNone = 0,
        msoBulletUnnumbered = 1,
        msoBulletNumbered = 2,
        msoBulletPicture = 3
    }
}
