// Stands in for Alphaleonis.Win32.Filesystem.Directory (AlphaFS): hands on to System.IO.Directory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Alphaleonis.Win32.Filesystem
{
    public static class Directory
    {
        /// <summary>Copies the folder with everything beneath it; the destination must not exist.</summary>
        public static void Copy(string sourcePath, string destinationPath)
        {
            if (Exists(destinationPath))
                throw new IOException($"Destination '{destinationPath}' exists.");
            System.IO.Directory.CreateDirectory(Path.In(destinationPath));
            foreach (string file in GetFiles(sourcePath))
                File.Copy(file, Path.Combine(destinationPath, Path.GetFileName(file)));
            foreach (string directory in GetDirectories(sourcePath))
                Copy(directory, Path.Combine(destinationPath, Path.GetFileName(directory)));
        }

        public static DirectoryInfo CreateDirectory(string path) => new DirectoryInfo(System.IO.Directory.CreateDirectory(Path.In(path)));

        public static void Delete(string path, bool recursive) => System.IO.Directory.Delete(Path.In(path), recursive);

        /// <summary>With ignoreReadOnly the read-only flag of each item is cleared first.</summary>
        public static void Delete(string path, bool recursive, bool ignoreReadOnly)
        {
            if (ignoreReadOnly)
            {
                foreach (string entry in System.IO.Directory.EnumerateFileSystemEntries(Path.In(path), "*", recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly))
                    System.IO.File.SetAttributes(entry, System.IO.File.GetAttributes(entry) & ~FileAttributes.ReadOnly);
            }
            Delete(path, recursive);
        }

        public static IEnumerable<string> EnumerateDirectories(string path) => System.IO.Directory.EnumerateDirectories(Path.In(path)).Select(Path.Out);

        public static IEnumerable<string> EnumerateFiles(string path) => System.IO.Directory.EnumerateFiles(Path.In(path)).Select(Path.Out);

        public static IEnumerable<string> EnumerateFiles(string path, string searchPattern) => System.IO.Directory.EnumerateFiles(Path.In(path), searchPattern).Select(Path.Out);

        public static bool Exists(string path) => System.IO.Directory.Exists(Path.In(path));

        public static DateTime GetCreationTime(string path) => System.IO.Directory.GetCreationTime(Path.In(path));

        public static string[] GetDirectories(string path) => EnumerateDirectories(path).ToArray();

        public static string[] GetFiles(string path) => EnumerateFiles(path).ToArray();

        public static string[] GetFiles(string path, string searchPattern) => EnumerateFiles(path, searchPattern).ToArray();

        public static string[] GetFiles(string path, string searchPattern, SearchOption searchOption) => System.IO.Directory.GetFiles(Path.In(path), searchPattern, searchOption).Select(Path.Out).ToArray();

        public static DirectoryInfo GetParent(string path)
        {
            System.IO.DirectoryInfo parent = System.IO.Directory.GetParent(Path.In(path));
            return parent == null ? null : new DirectoryInfo(parent);
        }

        public static void Move(string sourceDirName, string destDirName) => System.IO.Directory.Move(Path.In(sourceDirName), Path.In(destDirName));
    }
}
