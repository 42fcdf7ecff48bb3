using System;
using System.Linq;
using System.Windows.Forms;
using telteZo.Forms;
using telteZo.Helpers;

namespace telteZo.Core
{
    /// <summary>
    /// News from the vendor: the "info" service answers with an HTML page, or with nothing or "0"
    /// when there is no news.
    /// </summary>
    public static class InfoManager
    {
        private const string SERVICE_INFO = "info";

        /// <summary>
        /// Asks for news and shows them in the <see cref="Info"/> dialog on the UI thread.
        /// </summary>
        /// <returns><c>true</c> if news were shown.</returns>
        public static bool CheckForInfo(bool silent)
        {
            var news = WebHelpers.HttpPost(SERVICE_INFO, LicenseManager.UserData, silent);
            if (string.IsNullOrWhiteSpace(news) || news == "0")
            {
                return false;
            }

            var owner = Application.OpenForms.Cast<Form>().FirstOrDefault();
            Action show = () =>
            {
                using (var info = new Info())
                {
                    var browser = info.Controls.Find("Browser", true).OfType<WebBrowser>().FirstOrDefault();
                    if (browser != null)
                    {
                        browser.DocumentText = news;
                    }
                    info.ShowDialog(owner);
                }
            };

            if (owner != null && owner.InvokeRequired)
            {
                owner.Invoke(show);
            }
            else
            {
                show();
            }

            return true;
        }
    }
}
