using Microsoft.Win32;

namespace telteZo.Helpers
{
    public static class NetworkHelpers
    {
        /// <summary>
        /// The UNC path behind a path on a mapped network drive (e.g. "Z:\a" for "Z:" mapped to
        /// "\\server\share" gives "\\server\share\a"), or <c>null</c> if the drive is not mapped.
        /// </summary>
        public static string GetUNCPath(string path)
        {
            if (string.IsNullOrEmpty(path) || path.Length < 2 || path[1] != ':')
            {
                return null;
            }

            using (var key = Registry.CurrentUser.OpenSubKey(@"Network\" + char.ToUpperInvariant(path[0])))
            {
                var remote = key?.GetValue("RemotePath") as string;
                return string.IsNullOrEmpty(remote) ? null : remote.TrimEnd('\\') + path.Substring(2);
            }
        }
    }
}
