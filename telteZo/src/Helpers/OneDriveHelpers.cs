using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace telteZo.Helpers
{
    public static class OneDriveHelpers
    {
        /// <summary>
        /// Whether the folder lies inside a folder the OneDrive client syncs: the OneDrive roots
        /// the client publishes in the environment and the mount points of its libraries in the
        /// registry.
        /// </summary>
        public static bool IsOneDriveFolder(string path)
        {
            if (string.IsNullOrWhiteSpace(path)) return false;

            string folder = Normalize(path);
            return GetSyncRoots().Any(root => folder.Equals(root, StringComparison.OrdinalIgnoreCase) ||
                                              folder.StartsWith(root + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase));
        }

        private static IEnumerable<string> GetSyncRoots()
        {
            foreach (string variable in new[] { "OneDrive", "OneDriveCommercial", "OneDriveConsumer" })
            {
                string value = Environment.GetEnvironmentVariable(variable);
                if (!string.IsNullOrWhiteSpace(value)) yield return Normalize(value);
            }

            using (RegistryKey providers = Registry.CurrentUser.OpenSubKey(@"Software\SyncEngines\Providers\OneDrive"))
            {
                if (providers == null) yield break;
                foreach (string name in providers.GetSubKeyNames())
                {
                    using (RegistryKey provider = providers.OpenSubKey(name))
                    {
                        string mountPoint = provider?.GetValue("MountPoint") as string;
                        if (!string.IsNullOrWhiteSpace(mountPoint)) yield return Normalize(mountPoint);
                    }
                }
            }
        }

        private static string Normalize(string path)
        {
            return Path.GetFullPath(path).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
        }
    }
}
