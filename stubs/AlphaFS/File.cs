// Stands in for Alphaleonis.Win32.Filesystem.File (AlphaFS): hands on to System.IO.File.
using System;
using System.IO;
using System.Text;

namespace Alphaleonis.Win32.Filesystem
{
    public static class File
    {
        public static void Copy(string sourceFileName, string destFileName, bool overwrite = false) => System.IO.File.Copy(Path.In(sourceFileName), Path.In(destFileName), overwrite);

        public static FileStream Create(string path) => System.IO.File.Create(Path.In(path));

        public static FileStream Create(string path, int bufferSize, FileOptions options) => System.IO.File.Create(Path.In(path), bufferSize, options);

        public static void Delete(string path) => System.IO.File.Delete(Path.In(path));

        /// <summary>With ignoreReadOnly a read-only file is made writable first.</summary>
        public static void Delete(string path, bool ignoreReadOnly)
        {
            if (ignoreReadOnly && Exists(path))
                System.IO.File.SetAttributes(Path.In(path), System.IO.File.GetAttributes(Path.In(path)) & ~FileAttributes.ReadOnly);
            Delete(path);
        }

        public static bool Exists(string path) => System.IO.File.Exists(Path.In(path));

        public static DateTime GetCreationTime(string path) => System.IO.File.GetCreationTime(Path.In(path));

        public static DateTime GetLastWriteTime(string path) => System.IO.File.GetLastWriteTime(Path.In(path));

        public static DateTime GetLastWriteTimeUtc(string path) => System.IO.File.GetLastWriteTimeUtc(Path.In(path));

        public static void Move(string sourceFileName, string destFileName) => System.IO.File.Move(Path.In(sourceFileName), Path.In(destFileName));

        public static FileStream Open(string path, FileMode mode, FileAccess access, FileShare share) => System.IO.File.Open(Path.In(path), mode, access, share);

        public static FileStream OpenRead(string path) => System.IO.File.OpenRead(Path.In(path));

        public static StreamReader OpenText(string path) => System.IO.File.OpenText(Path.In(path));

        public static byte[] ReadAllBytes(string path) => System.IO.File.ReadAllBytes(Path.In(path));

        public static string ReadAllText(string path) => System.IO.File.ReadAllText(Path.In(path));

        public static string ReadAllText(string path, Encoding encoding) => System.IO.File.ReadAllText(Path.In(path), encoding);

        public static void SetAttributes(string path, FileAttributes fileAttributes) => System.IO.File.SetAttributes(Path.In(path), fileAttributes);

        public static void SetCreationTimeUtc(string path, DateTime creationTimeUtc) => System.IO.File.SetCreationTimeUtc(Path.In(path), creationTimeUtc);

        public static void SetLastWriteTime(string path, DateTime lastWriteTime) => System.IO.File.SetLastWriteTime(Path.In(path), lastWriteTime);

        public static void SetLastWriteTimeUtc(string path, DateTime lastWriteTimeUtc) => System.IO.File.SetLastWriteTimeUtc(Path.In(path), lastWriteTimeUtc);

        public static void WriteAllBytes(string path, byte[] bytes) => System.IO.File.WriteAllBytes(Path.In(path), bytes);

        public static void WriteAllText(string path, string contents) => System.IO.File.WriteAllText(Path.In(path), contents);

        public static void WriteAllText(string path, string contents, Encoding encoding) => System.IO.File.WriteAllText(Path.In(path), contents, encoding);
    }
}
