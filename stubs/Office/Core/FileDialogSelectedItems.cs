// Stand-in for Microsoft.Office.Core.FileDialogSelectedItems: the chosen paths, 1-based.
using System.Collections.Generic;

namespace Microsoft.Office.Core
{
    public class FileDialogSelectedItems : ComCollection<string>
    {
        internal void Set(IEnumerable<string> paths)
        {
            Items.Clear();
            Items.AddRange(paths);
        }
    }
}
