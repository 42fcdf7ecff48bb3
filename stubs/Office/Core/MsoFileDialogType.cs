// Stand-in for Microsoft.Office.Core.MsoFileDialogType (values the code uses).
namespace Microsoft.Office.Core
{
    public enum MsoFileDialogType
    {
        msoFileDialogOpen = 1,
        msoFileDialogSaveAs = 2,
        msoFileDialogFilePicker = 3,
        msoFileDialogFolderPicker = 4
    }
}
