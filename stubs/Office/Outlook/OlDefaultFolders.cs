// Stand-in for Microsoft.Office.Interop.Outlook.OlDefaultFolders (values the code uses).
namespace Microsoft.Office.Interop.Outlook
{
    public enum OlDefaultFolders
    {
        olFolderInbox = 6
    }
}
