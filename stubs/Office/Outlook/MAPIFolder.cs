// Stand-in for Microsoft.Office.Interop.Outlook.MAPIFolder.
namespace Microsoft.Office.Interop.Outlook
{
    public class MAPIFolder
    {
        internal MAPIFolder(OlDefaultFolders type) { Type = type; }

        public OlDefaultFolders Type { get; }

        public void Display() => Application.Displayed.Add(this);
    }
}
