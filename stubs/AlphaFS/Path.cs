// Stands in for Alphaleonis.Win32.Filesystem.Path (AlphaFS): hands on to System.IO.Path.
// The callers build Windows paths with '\': paths go in with '/' and come back with '\'.
using System.Linq;

namespace Alphaleonis.Win32.Filesystem
{
    public static class Path
    {
        internal static string In(string path) => path?.Replace('\\', '/');

        internal static string Out(string path) => path?.Replace('/', '\\');

        public static string Combine(params string[] paths) => Out(System.IO.Path.Combine(paths.Select(In).ToArray()));

        public static string GetDirectoryName(string path) => Out(System.IO.Path.GetDirectoryName(In(path)));

        public static string GetExtension(string path) => System.IO.Path.GetExtension(In(path));

        public static string GetFileName(string path) => System.IO.Path.GetFileName(In(path));

        public static string GetFileNameWithoutExtension(string path) => System.IO.Path.GetFileNameWithoutExtension(In(path));

        public static string GetFullPath(string path) => Out(System.IO.Path.GetFullPath(In(path)));

        public static string GetRandomFileName() => System.IO.Path.GetRandomFileName();

        public static string GetTempFileName() => Out(System.IO.Path.GetTempFileName());

        public static string GetTempPath() => Out(System.IO.Path.GetTempPath());
    }
}
