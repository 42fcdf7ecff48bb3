// Stand-in for Microsoft.Office.Interop.Outlook.NameSpace.
namespace Microsoft.Office.Interop.Outlook
{
    public class NameSpace
    {
        public MAPIFolder GetDefaultFolder(OlDefaultFolders FolderType) => new MAPIFolder(FolderType);
    }
}
