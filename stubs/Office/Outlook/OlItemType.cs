// Stand-in for Microsoft.Office.Interop.Outlook.OlItemType (values the code uses).
namespace Microsoft.Office.Interop.Outlook
{
    public enum OlItemType
    {
        olMailItem = 0
    }
}
