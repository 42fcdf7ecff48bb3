// Stands in for Alphaleonis.Win32.Filesystem.FileInfo (AlphaFS): wraps a System.IO.FileInfo.
using System.IO;

namespace Alphaleonis.Win32.Filesystem
{
    public sealed class FileInfo : FileSystemInfo
    {
        public FileInfo(string fileName) : base(new System.IO.FileInfo(Path.In(fileName)))
        {
        }

        internal FileInfo(System.IO.FileInfo info) : base(info)
        {
        }

        public long Length => ((System.IO.FileInfo)Info).Length;

        public FileStream Open(FileMode mode, FileAccess access, FileShare share) => ((System.IO.FileInfo)Info).Open(mode, access, share);
    }
}
