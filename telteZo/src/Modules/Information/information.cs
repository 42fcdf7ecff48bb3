/*
 * Opens an information link or document for a command and supplies its icon. Execute uses the tag,
 * or the "info"+id setting when the tag is blank, and starts web addresses directly. For names
 * ending in pdf, pptx or potx it starts a culture-specific file under the customization folder.
 * Any other value does nothing.
 */
using telteZo.Core;
using System.Diagnostics;
using System.Drawing;
using System.IO;

namespace telteZo.Modules.Information
{
    public class Information: Module
    {
        public override void Execute(string id, object sender, string tag)
        {
            string url = string.IsNullOrWhiteSpace(tag) ? Settings.Read("info" + id, "") : tag;
            if (url.StartsWith("http://", System.StringComparison.Ordinal) || url.StartsWith("https://", System.StringComparison.Ordinal))
                Process.Start(url);
            else if (url.EndsWith(".pdf", System.StringComparison.OrdinalIgnoreCase)
                || url.EndsWith(".pptx", System.StringComparison.OrdinalIgnoreCase)
                || url.EndsWith(".potx", System.StringComparison.OrdinalIgnoreCase))
            { 
                string file= Helpers.FileHelpers.FindFileInCurrentCulture(
                    Paths.Customization + url);
                // If the file is missing, nothing starts and no error is raised.
                if (File.Exists(file))
                    Process.Start(file);
            }
        }

        public override Bitmap GetImage(string id, string tag = null, object control = null)
        {
            // For example, id "3" with ZoomPercent 150 looks for info3_150.png.
            var filename = Path.Combine(Paths.Icons, string.Format("info{0}_{1}.png", id, Helpers.UiHelpers.ZoomPercent));
            if (!File.Exists(filename))
            {
                filename = Path.Combine(Paths.Icons, $"info{id}.png");
            }
            // The order is the zoom-specific icon, then the plain icon, then the base module's
            // image.
            return File.Exists(filename) ? new Bitmap(filename) : base.GetImage(id, tag, control);
        }

    }
}
