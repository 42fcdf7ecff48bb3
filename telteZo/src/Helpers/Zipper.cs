using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace telteZo.Helpers
{
    /// <summary>
    /// Zip archives of files and folders. Entry names use '/' and are relative to a base folder,
    /// or are bare file names when no base folder is given.
    /// </summary>
    public static class Zipper
    {
        public static void Zip(string zipFile, IEnumerable<string> files, string basePath = null)
        {
            using (var zip = new ZipArchive(File.Create(zipFile), ZipArchiveMode.Create))
            {
                foreach (var file in files)
                {
                    zip.CreateEntryFromFileLongPath(file, GetEntryName(file, basePath), CompressionLevel.Optimal);
                }
            }
        }

        /// <summary>
        /// Zips every file under <paramref name="folder"/>, subfolders included.
        /// </summary>
        public static void Zip(string zipFile, string folder, string basePath)
        {
            Zip(zipFile, Directory.GetFiles(folder, "*", SearchOption.AllDirectories), basePath);
        }

        /// <summary>
        /// Extracts every entry into <paramref name="folder"/>, replacing files that exist.
        /// </summary>
        public static void Unzip(string zipFile, string folder)
        {
            using (var zip = ZipFile.OpenRead(zipFile))
            {
                zip.ExtractToDirectoryLongPath(folder);
            }
        }

        public static ZipArchiveEntry CreateEntryFromFileLongPath(this ZipArchive zip, string file, string entryName, CompressionLevel level)
        {
            var entry = zip.CreateEntry(entryName, level);
            entry.LastWriteTime = File.GetLastWriteTime(file);
            using (var source = File.Open(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (var target = entry.Open())
            {
                source.CopyTo(target);
            }

            return entry;
        }

        public static void ExtractToDirectoryLongPath(this ZipArchive zip, string folder)
        {
            var root = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, '\\') + Path.DirectorySeparatorChar;
            foreach (var entry in zip.Entries)
            {
                var target = Path.GetFullPath(Path.Combine(root, entry.FullName.Replace('\\', '/')));
                if (!target.StartsWith(root, StringComparison.OrdinalIgnoreCase))
                {
                    throw new IOException($"Entry outside the target folder: {entry.FullName}");
                }

                if (entry.Name.Length == 0)
                {
                    Directory.CreateDirectory(target);
                    continue;
                }

                entry.ExtractToFileLongPath(target, true);
            }
        }

        public static void ExtractToFileLongPath(this ZipArchiveEntry entry, string file, bool overwrite)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            using (var source = entry.Open())
            using (var target = File.Open(file, overwrite ? FileMode.Create : FileMode.CreateNew, FileAccess.Write))
            {
                source.CopyTo(target);
            }

            File.SetLastWriteTime(file, entry.LastWriteTime.DateTime);
        }

        private static string GetEntryName(string file, string basePath)
        {
            if (string.IsNullOrEmpty(basePath))
            {
                return Path.GetFileName(file.Replace('\\', Path.DirectorySeparatorChar));
            }

            // Compared with '/' only: a folder from the settings may mix both separators (e.g.
            // %HOME%\User\ expanded), while the file names come back with '\'.
            var relative = file.Replace('\\', '/');
            var root = basePath.Replace('\\', '/');
            return (relative.StartsWith(root, StringComparison.OrdinalIgnoreCase) ? relative.Substring(root.Length) : relative).TrimStart('/');
        }
    }
}
