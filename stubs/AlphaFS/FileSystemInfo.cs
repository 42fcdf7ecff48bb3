// Stands in for Alphaleonis.Win32.Filesystem.FileSystemInfo (AlphaFS): wraps a System.IO.FileSystemInfo.
using System;
using System.IO;

namespace Alphaleonis.Win32.Filesystem
{
    public abstract class FileSystemInfo
    {
        protected readonly System.IO.FileSystemInfo Info;

        protected FileSystemInfo(System.IO.FileSystemInfo info)
        {
            Info = info;
        }

        public FileAttributes Attributes
        {
            get => Info.Attributes;
            set => Info.Attributes = value;
        }

        public bool Exists => Info.Exists;

        public string FullName => Path.Out(Info.FullName);

        public string Name => Info.Name;

        public DateTime LastWriteTime => Info.LastWriteTime;

        public DateTime LastWriteTimeUtc => Info.LastWriteTimeUtc;

        public void Delete() => Info.Delete();
    }
}
