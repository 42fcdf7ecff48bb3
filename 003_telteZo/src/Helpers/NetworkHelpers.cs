using System;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace telteZo.Helpers
{
    public static class NetworkHelpers
    {
        private const int RESOURCETYPE_DISK = 1;
        private const int CONNECT_UPDATE_PROFILE = 1;

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private class NETRESOURCE
        {
            public int dwScope;
            public int dwType;
            public int dwDisplayType;
            public int dwUsage;
            public string lpLocalName;
            public string lpRemoteName;
            public string lpComment;
            public string lpProvider;
        }

        [DllImport("mpr.dll", CharSet = CharSet.Unicode)]
        private static extern int WNetAddConnection2(NETRESOURCE netResource, string password, string username, int flags);

        [DllImport("mpr.dll", CharSet = CharSet.Unicode)]
        private static extern int WNetCancelConnection2(string name, int flags, bool force);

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

        /// <summary>
        /// Connects to a network share with the given credentials.
        /// </summary>
        public static bool NetUseAdd(string remotePath, string user, string password)
        {
            try
            {
                var resource = new NETRESOURCE { dwType = RESOURCETYPE_DISK, lpRemoteName = remotePath.TrimEnd('\\') };
                return WNetAddConnection2(resource, password, user, 0) == 0;
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
                return false;
            }
        }

        public static bool NetUseDel(string remotePath)
        {
            try
            {
                return WNetCancelConnection2(remotePath.TrimEnd('\\'), CONNECT_UPDATE_PROFILE, true) == 0;
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
                return false;
            }
        }
    }
}
