// Stands in for Microsoft.Web.WebView2.Core.CoreWebView2Environment (WebView2): the stand-in itself is the runtime.
using System;
using System.IO;
using System.Threading.Tasks;

namespace Microsoft.Web.WebView2.Core
{
    public class CoreWebView2Environment
    {
        public string UserDataFolder { get; }
        public CoreWebView2EnvironmentOptions Options { get; }

        private CoreWebView2Environment(string userDataFolder, CoreWebView2EnvironmentOptions options)
        {
            UserDataFolder = userDataFolder;
            Options = options ?? new CoreWebView2EnvironmentOptions();
        }

        public static Task<CoreWebView2Environment> CreateAsync(string browserExecutableFolder = null, string userDataFolder = null, CoreWebView2EnvironmentOptions options = null)
        {
            if (!string.IsNullOrEmpty(userDataFolder))
                Directory.CreateDirectory(userDataFolder);
            return Task.FromResult(new CoreWebView2Environment(userDataFolder, options));
        }

        public static string GetAvailableBrowserVersionString(string browserExecutableFolder = null)
        {
            // Returns this assembly's version; WebView2 returns the installed runtime's version.
            return typeof(CoreWebView2Environment).Assembly.GetName().Version.ToString();
        }

        /// <summary>Compares two dotted version strings part by part: negative, zero or positive.</summary>
        public static int CompareBrowserVersions(string version1, string version2)
        {
            return new Version(version1).CompareTo(new Version(version2));
        }
    }
}
