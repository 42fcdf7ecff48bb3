// Stands in for Alphaleonis.Win32.Filesystem.DirectoryInfo (AlphaFS): wraps a System.IO.DirectoryInfo.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Alphaleonis.Win32.Filesystem
{
    public sealed class DirectoryInfo : FileSystemInfo
    {
        public DirectoryInfo(string path) : base(new System.IO.DirectoryInfo(Path.In(path)))
        {
        }

        internal DirectoryInfo(System.IO.DirectoryInfo info) : base(info)
        {
        }

        private System.IO.DirectoryInfo Directory => (System.IO.DirectoryInfo)Info;

        public DirectoryInfo Parent => Directory.Parent == null ? null : new DirectoryInfo(Directory.Parent);

        public void Delete(bool recursive) => Directory.Delete(recursive);

        public IEnumerable<DirectoryInfo> EnumerateDirectories(string searchPattern, SearchOption searchOption) => Directory.EnumerateDirectories(searchPattern, searchOption).Select(d => new DirectoryInfo(d));

        public IEnumerable<FileInfo> EnumerateFiles(string searchPattern, SearchOption searchOption) => Directory.EnumerateFiles(searchPattern, searchOption).Select(f => new FileInfo(f));

        public IEnumerable<FileSystemInfo> EnumerateFileSystemInfos(string searchPattern, SearchOption searchOption) => Directory.EnumerateFileSystemInfos(searchPattern, searchOption).Select(i => i is System.IO.DirectoryInfo d ? (FileSystemInfo)new DirectoryInfo(d) : new FileInfo((System.IO.FileInfo)i));

        public DirectoryInfo[] GetDirectories() => EnumerateDirectories("*", SearchOption.TopDirectoryOnly).ToArray();

        public DirectoryInfo[] GetDirectories(string searchPattern, SearchOption searchOption) => EnumerateDirectories(searchPattern, searchOption).ToArray();

        public FileInfo[] GetFiles() => EnumerateFiles("*", SearchOption.TopDirectoryOnly).ToArray();

        public FileInfo[] GetFiles(string searchPattern) => EnumerateFiles(searchPattern, SearchOption.TopDirectoryOnly).ToArray();

        public FileInfo[] GetFiles(string searchPattern, SearchOption searchOption) => EnumerateFiles(searchPattern, searchOption).ToArray();
    }
}
