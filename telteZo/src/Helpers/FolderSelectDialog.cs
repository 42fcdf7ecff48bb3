using System;
using System.Windows.Forms;

namespace telteZo.Helpers
{
    /// <summary>
    /// Asks the user for a folder; FileName holds the chosen folder after Show returns true.
    /// </summary>
    public class FolderSelectDialog
    {
        private readonly string title;

        public string InitialDirectory { get; set; }

        public string FileName { get; private set; }

        public FolderSelectDialog(string title)
        {
            this.title = title;
        }

        /// <summary>
        /// Shows the dialog owned by the given window; false when the user cancels.
        /// </summary>
        public bool Show(IntPtr owner)
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                dialog.Description = title;
                dialog.ShowNewFolderButton = true;
                if (!string.IsNullOrEmpty(InitialDirectory)) dialog.SelectedPath = InitialDirectory;

                if (dialog.ShowDialog(new WindowWrapper(owner)) != DialogResult.OK) return false;

                FileName = dialog.SelectedPath;
                return true;
            }
        }
    }
}
