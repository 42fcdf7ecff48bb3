using System;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using telteZo.Helpers;

namespace telteZo.Controls
{
    /// <summary>
    /// Label whose text may hold a link as &lt;link=address&gt;caption&lt;/link&gt; (or with href);
    /// a click opens the address.
    /// </summary>
    public class LinkLabel : LabelControl
    {
        public LinkLabel()
        {
            AllowHtmlString = true;
            Cursor = Cursors.Hand;
            Click += LinkLabel_Click;
        }

        private void LinkLabel_Click(object sender, EventArgs e)
        {
            var match = Regex.Match(Text ?? "", "<(?:link|href)=([^>]+)>");
            if (!match.Success)
                return;

            try
            {
                Process.Start(match.Groups[1].Value.Trim('"', '\''));
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
        }
    }
}
