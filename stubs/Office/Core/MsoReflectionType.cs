// Stand-in for Microsoft.Office.Core.MsoReflectionType (values the code uses).
namespace Microsoft.Office.Core
{
    public enum MsoReflectionType
    {
        msoReflectionTypeMixed = -2,
        msoReflectionTypeNone = 0,
        msoReflectionType1 = 1
    }
}
