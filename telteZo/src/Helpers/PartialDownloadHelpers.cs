using System;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.PowerPoint;
using telteZo.Resources;

namespace telteZo.Helpers
{
    /// <summary>
    /// Presentations opened from cloud storage can be open before all their content has been
    /// downloaded; PowerPoint then fails on their content with <see cref="NotFullyDownloadedErrorCode"/>.
    /// </summary>
    public static class PartialDownloadHelpers
    {
        public const int NotFullyDownloadedErrorCode = -2147188128;
        private static readonly CustomizableResourceManager resources = new CustomizableResourceManager(typeof(Resources.Helpers.PartialDownloadHelpers));

        public static string NotFullyDownloaded_Error => resources.GetString("NotFullyDownloaded_Error");

        /// <summary>
        /// Whether the content of the presentation (the active one if <c>null</c>) can be read.
        /// Having no presentation counts as fully downloaded.
        /// </summary>
        public static bool IsFullyDownloaded(Presentation presentation = null, bool showError = true)
        {
            var active = presentation == null;
            Slides slides = null;
            try
            {
                if (active)
                {
                    var presentations = PowerPointHelpers.PptApp?.Presentations;
                    var open = presentations != null && presentations.Count > 0;
                    if (presentations != null)
                    {
                        Marshal.ReleaseComObject(presentations);
                    }
                    if (!open)
                    {
                        return true;
                    }
                    presentation = PowerPointHelpers.PptApp.ActivePresentation;
                }

                slides = presentation.Slides;
                var count = slides.Count;
                return true;
            }
            catch (COMException ex) when (ex.ErrorCode == NotFullyDownloadedErrorCode)
            {
                if (showError)
                {
                    UiHelpers.ShowError(NotFullyDownloaded_Error, FormLocation.NearCursor);
                }
                return false;
            }
            finally
            {
                if (slides != null)
                {
                    Marshal.ReleaseComObject(slides);
                }
                if (active && presentation != null)
                {
                    Marshal.ReleaseComObject(presentation);
                }
            }
        }
    }
}
