// Stand-in for Microsoft.Office.Core.MsoPermission (values the code uses).
namespace Microsoft.Office.Core
{
    public enum MsoPermission
    {
        msoPermissionView = 1,
        msoPermissionRead = 1,
        msoPermissionEdit = 2,
        msoPermissionSave = 4,
        msoPermissionExtract = 8,
        msoPermissionChange = 15,
        msoPermissionPrint = 16,
        msoPermissionObjModel = 32,
        msoPermissionFullControl = 64
    }
}
