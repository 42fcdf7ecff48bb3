using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Xml;
using telteZo.Core;

namespace telteZo.Helpers
{
    public static class ImageMsoHelpers
    {
        /// <summary>
        /// Saves the Office icon of every imageMso named in the customization files as a PNG
        /// into a new transient folder and opens that folder.
        /// </summary>
        public static void ExtractAllIcons()
        {
            SortedSet<string> ids = new SortedSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (string file in Directory.GetFiles(Paths.Customization, "*.xml", SearchOption.AllDirectories))
            {
                try
                {
                    XmlDocument doc = new XmlDocument();
                    doc.Load(file);
                    foreach (XmlAttribute attribute in doc.SelectNodes("//@imageMso").Cast<XmlAttribute>())
                    {
                        if (!string.IsNullOrWhiteSpace(attribute.Value)) ids.Add(attribute.Value);
                    }
                }
                catch (Exception ex)
                {
                    UiHelpers.LogError(ex);
                }
            }

            string folder = Paths.CreateTransientFolder();
            foreach (string id in ids)
            {
                try
                {
                    using (Bitmap icon = PowerPointHelpers.GetImageMso(id))
                    {
                        icon?.Save(Path.Combine(folder, id + ".png"), ImageFormat.Png);
                    }
                }
                catch (Exception ex)
                {
                    // an id this Office version does not know
                    UiHelpers.LogError(ex);
                }
            }

            Process.Start(folder);
        }
    }
}
