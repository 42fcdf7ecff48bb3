// Stand-in for Microsoft.Office.Core.FileDialog: Show opens a WinForms file dialog.
using System.Windows.Forms;

namespace Microsoft.Office.Core
{
    public class FileDialog
    {
        private readonly MsoFileDialogType type;

        internal FileDialog(MsoFileDialogType type) { this.type = type; }

        public string Title { get; set; } = "";
        public bool AllowMultiSelect { get; set; }
        public string InitialFileName { get; set; } = "";
        public FileDialogFilters Filters { get; } = new FileDialogFilters();
        public FileDialogSelectedItems SelectedItems { get; } = new FileDialogSelectedItems();

        /// <summary>-1 when the user chose, 0 when cancelled.</summary>
        public int Show()
        {
            if (type == MsoFileDialogType.msoFileDialogFolderPicker)
                using (var dlg = new FolderBrowserDialog { Description = Title })
                {
                    if (dlg.ShowDialog() != DialogResult.OK)
                        return 0;
                    SelectedItems.Set(new[] { dlg.SelectedPath });
                    return -1;
                }
            using (var dlg = type == MsoFileDialogType.msoFileDialogSaveAs ? (System.Windows.Forms.FileDialog)new SaveFileDialog() : new OpenFileDialog { Multiselect = AllowMultiSelect })
            {
                dlg.Title = Title;
                dlg.FileName = InitialFileName;
                dlg.Filter = Filters.ToFilter();
                if (dlg.ShowDialog() != DialogResult.OK)
                    return 0;
                SelectedItems.Set(dlg.FileNames);
                return -1;
            }
        }
    }
}
