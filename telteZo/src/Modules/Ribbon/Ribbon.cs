/*
 * Supplies the ribbon's style and layout indicator controls in PowerPoint and keeps them current.
 * When the presentation or slide selection changes, static handlers invalidate the controls. The
 * ribbon then calls back into GetLabel, GetToolTipTitle and GetImage. Each callback resolves the
 * document window from the control's context, reads the style or layout through StyleManager and
 * releases the COM objects it took. Execute only reacts to the layout button, and does so by
 * showing an information popup.
 */
using telteZo.Modules.SmartElements;
using telteZo.Ribbon;
using telteZo.Styles;
using telteZo.Helpers;
using System.Drawing;
using System;
using System.Data;
using Microsoft.Office.Interop.PowerPoint;
using System.Runtime.InteropServices;

namespace telteZo.Modules.Ribbon
{
    public class Ribbon : Module
    {
        /// <summary>
        /// Static, so it is shared by every instance and makes the event hooks happen once per
        /// process.
        /// </summary>
        private static bool initialized;

        /// <summary>
        /// The first instance hooks the PowerPoint events that refresh the style and layout
        /// controls; the handlers are static, so later instances hook nothing.
        /// </summary>
        public Ribbon()
        {
            if (initialized) return;
            initialized = true;
            PowerPointHelpers.PptApp.ColorSchemeChanged += PptApp_ColorSchemeChanged;
            PowerPointHelpers.PptApp.SlideSelectionChanged += PptApp_SlideSelectionChanged;
        }

        /// <summary>
        /// A color scheme change can alter the layout image, so only the layout control is
        /// refreshed here; the style label is left as is.
        /// </summary>
        private static void PptApp_ColorSchemeChanged(SlideRange SldRange)
        {
            if (!PowerPointHelpers.IsVisible) return;

            try
            {
                RibbonManager.InvalidateControl("telteZo.Ribbon.LayoutInfo");
            }
            catch (Exception ex) { UiHelpers.LogError(ex); }
        }

        private static void PptApp_SlideSelectionChanged(SlideRange SldRange)
        {
            // Selection events can arrive before the ribbon has loaded, when there is nothing to
            // invalidate.
            if (RibbonManager.RibbonUI == null)
            {
                return;
            }

            if (!PowerPointHelpers.IsVisible)
            {
                return;
            }

            try
            {
                RibbonManager.InvalidateControl("telteZo.Ribbon.StyleInfo");
                RibbonManager.InvalidateControl("telteZo.Ribbon.LayoutInfo");
            }
            catch (Exception ex) { UiHelpers.LogError(ex); }
        }

        /// <summary>
        /// Only the "LayoutInfo" id does anything. Other ids, and calls made with no usable active
        /// presentation, return without effect.
        /// </summary>
        public override void Execute(String id, Object sender, String tag)
        {

            if (!PowerPointHelpers.HasActivePresentation(true, true))
                return;

                if (id == "LayoutInfo")
                {
                    LayoutInfo();
                }
        }

        private void LayoutInfo()
        {
            if (!PowerPointHelpers.HasActivePresentation(true, true))
                return;

            string myText = ResourceManager.GetString("LayoutInfo_ToolTipText");

            UiHelpers.ShowInformation(myText, FormLocation.NearCursor, false);
        }

        /// <summary>
        /// Returns null when the control is not an IRibbonControl or its context is not a
        /// DocumentWindow; errors are logged and also give null. The caller owns the returned COM
        /// reference and must release it.
        /// </summary>
        private DocumentWindow GetContextWindow(Object control)
        {
            DocumentWindow window = null;

            try
            {
                var ribbonControl = control as Microsoft.Office.Core.IRibbonControl;
                if (ribbonControl != null)
                {
                    window = ribbonControl.Context as DocumentWindow;
                }
            }
            catch (Exception ex) { UiHelpers.LogError(ex); }

            return window;
        }

        /// <summary>
        /// For example, a layout id of "A1" looks up "Layout_A1_Image". A missing window or a blank
        /// id falls back to the generic "Layout_Image".
        /// </summary>
        public override Bitmap GetImage(string id, string tag = null, object control = null)
        {
            if (id == "LayoutInfo")
            {
                DocumentWindow window = GetContextWindow(control);
                if (window != null)
                {
                    string LayoutID = StyleManager.GetLayoutId(window);
                    // Released as soon as the id is read, because the window is not needed for the
                    // resource lookup.
                    Marshal.ReleaseComObject(window);

                    if (!string.IsNullOrWhiteSpace(LayoutID))
                    {
                        return this.ResourceManager.GetObject("Layout_" + LayoutID + "_Image") as Bitmap;
                    }
                }

                return this.ResourceManager.GetObject("Layout_Image") as Bitmap;
            }

            return base.GetImage(id, tag, control);
        }

        /// <summary>
        /// The label gets the shortened name, while the tooltip title below gets the full one.
        /// </summary>
        public override String GetLabel(String id, String tag = null, Object control = null)
        {
            if (id == "StyleInfo")
            {
                return GetStyleName(control, true);
            }

            return base.GetLabel(id, tag, control);
        }

        public override string GetToolTipTitle(string id, string tag = null, object control = null)
        {
            if (id == "StyleInfo")
            {
                return GetStyleName(control, false);
            }

            return base.GetToolTipTitle(id, tag, control);
        }

        /// <summary>
        /// Resolution order: the style known to StyleManager, then the presentation's
        /// "RENDAVO_STYLE_NAME" tag, then the "UnknownStyle" text. A null window or any exception
        /// yields the "Protected" text instead.
        /// </summary>
        private string GetStyleName(Object control, bool shortened)
        {
            DocumentWindow window = null;
            Microsoft.Office.Interop.PowerPoint.Presentation presentation = null;
            Microsoft.Office.Interop.PowerPoint.Tags tags = null;

            try
            {
                window = GetContextWindow(control);
                if (window != null)
                {
                    Style style = StyleManager.GetStyle(window);
                    if (style != null)
                    {
                        return ProcessStyleName(style.Name, shortened);
                    }

                    presentation = window.Presentation;
                    tags = presentation.Tags;
                    string styleName = tags["RENDAVO_STYLE_NAME"];

                    if (!String.IsNullOrWhiteSpace(styleName))
                    {
                        return ProcessStyleName(styleName, shortened);
                    }

                    return ResourceManager.GetString("UnknownStyle");
                }
                else
                {
                    return ResourceManager.GetString("Protected");
                }
            }
            catch
            {
                return ResourceManager.GetString("Protected");
            }
            finally
            {
                if (tags != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(tags);

                if (presentation != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(presentation);

                if (window != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(window);
            }
        }

        /// <summary>
        /// A 20-character name becomes its first 13 characters plus "…", 14 in all when shortened
        /// is true. Names of 13 characters or fewer come back unchanged.
        /// </summary>
        private string ProcessStyleName(string name, bool shortened)
        {
            if (shortened && name.Length > 13)
            {
                return name.Substring(0, 13) + "…";
            }

            return name;
        }
    }
}
