/*
 * Serves the ribbon callbacks for chart presets and color schemes: it decides control visibility
 * from the active chart, picks preset icons and builds the dynamic preset and color menus as
 * customUI XML from XmlConfig. The generated menus embed redo buttons that call back into
 * GetVisible and GetLabel. Each callback that fetches the active chart releases that COM object in
 * a finally block.
 */
using telteZo.Helpers;
using telteZo.Ribbon;
using telteZo.Core;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml;

namespace telteZo.Modules.ChartWizard
{
    public partial class ChartWizard : Module
    {
        public override bool GetVisible(string id, string tag = null, object control = null)
        {
            // Declared outside the try so the finally block can release whatever chart was
            // obtained, even if a later step throws.
            dynamic _chart = null;

            // Any exception here is swallowed and the call falls through to base.GetVisible.
            try
            {
                _chart = GetActiveChart();

                // With no active chart, every id is hidden, including ids not handled by the
                // switch below.
                if (_chart == null)
                    return false;

                switch (id)
                {
                    case "Presets":
                        // Shown only when at least one preset sits in a group without a hidden
                        // attribute, which matches the groups GetContentPresets lists.
                        return XmlConfig != null && XmlConfig.SelectNodes($"/rendavo/presets/group[not(@hidden)]/preset").Count > 0;
                    case "RedoPreset":
                        RibbonManager.InvalidateControl("telteZo.ChartWizard.Presets");
                        // The redo button appears only when the chart carries a non-blank "preset"
                        // tag; the Presets control is invalidated first.
                        return !string.IsNullOrWhiteSpace(GetChartTag(_chart, "preset"));
                    case "RedoColor":
                        RibbonManager.InvalidateControl("telteZo.ChartWizard.Colors");
                        return !string.IsNullOrWhiteSpace(GetChartTag(_chart, "colorscheme"));
                }
            }
            catch { }
            finally
            {
                if (_chart != null)
                    Marshal.ReleaseComObject(_chart);
            }

            return base.GetVisible(id, tag, control);
        }

        public override System.Drawing.Bitmap GetImage(string id, string tag = null, object control = null)
        {
            switch (id)
            {
                case "Preset":
                    // Looks for a zoom-specific icon first, so tag "bar" at zoom 150 tries
                    // "bar_150.png" and then "bar.png". If neither file exists, the base image is
                    // used.
                    var path = Path.Combine(Paths.Icons, $"{tag}_{UiHelpers.ZoomPercent}.png");

                    if (!File.Exists(path))
                        path = Path.Combine(Paths.Icons, $"{tag}.png");

                    if (File.Exists(path))
                        return new System.Drawing.Bitmap(path);

                    break;
            }

            return base.GetImage(id, tag, control);
        }

        public override string GetContent(string id, string tag = null, object control = null)
        {
            switch (id)
            {
                case "Presets":
                    return GetContentPresets();
                case "Colors":
                    return GetContentColors();
            }

            return base.GetContent(id, tag, control);
        }

        private string GetContentPresets()
        {
            // Without configuration no menu is produced.
            if (XmlConfig == null)
                return null;

            var content = $"<menu xmlns=\"http://schemas.microsoft.com/office/2006/01/customui\">" +
                           "  <button id=\"telteZo.ChartWizard.RedoPreset\" getLabel=\"GetLabel\" getVisible=\"GetVisible\" imageMso=\"Repeat\" onAction=\"OnAction\"/>" +
                           "  <menuSeparator id=\"telteZo.ChartWizard.RedoPresetSeparator\"/>";

            // Groups are numbered from 1, and each group's presets continue from g * 1000. For
            // example, the third preset of the second group gets id Preset-2003. Ids stay distinct
            // while a group holds fewer than 1000 presets.
            var g = 0;

            foreach (XmlElement xgroup in XmlConfig.SelectNodes($"/rendavo/presets/group[not(@hidden)]"))
            {
                g++;

                content += $"<menu id=\"telteZo.ChartWizard.PresetGroup-{g}\" label=\"{XmlHelpers.EncodeAttribute(xgroup.GetAttribute("name"), true)}\">";

                var l = g * 1000;

                foreach (XmlElement xpreset in xgroup.SelectNodes($"./preset"))
                {
                    l++;

                    // The button tag carries the preset's id attribute, which is what GetImage and
                    // OnAction receive.
                    content += $"<button id=\"telteZo.ChartWizard.Preset-{l}\" label=\"{XmlHelpers.EncodeAttribute(xpreset.GetAttribute("name"), true)}\" tag=\"{xpreset.GetAttribute("id")}\" getImage=\"GetImage\" onAction=\"OnAction\"/>";
                }

                content += "</menu>";
            }

            content += "</menu>";
            return content;
        }

        private string GetContentColors()
        {
            if (XmlConfig == null)
                return null;

            var content = $"<menu xmlns=\"http://schemas.microsoft.com/office/2006/01/customui\">" +
                           "  <button id=\"telteZo.ChartWizard.RedoColor\" getLabel=\"GetLabel\" getVisible=\"GetVisible\" imageMso=\"Repeat\" onAction=\"OnAction\"/>" +
                           "  <menuSeparator id=\"telteZo.ChartWizard.RedoColorSeparator\"/>";

            // The counter k only keeps the button ids distinct. The scheme itself is identified by
            // its name, which is passed in the tag.
            var k = 0;

            foreach (XmlElement xcolorscheme in XmlConfig.SelectNodes($"/rendavo/colorschemes/colorscheme"))
            {
                k++;
                content += $"<button id=\"telteZo.ChartWizard.Color-{k}\" label=\"{XmlHelpers.EncodeAttribute(xcolorscheme.GetAttribute("name"), true)}\" tag=\"{XmlHelpers.EncodeAttribute(xcolorscheme.GetAttribute("name"))}\" onAction=\"OnAction\"/>";
            }

            content += "</menu>";
            return content;
        }

        /// <summary>
        /// Reapplies the color scheme named in the active chart's "colorscheme" tag and does
        /// nothing when there is no chart. Exceptions are not caught here, but the chart is still
        /// released.
        /// </summary>
        private void UpdateColorSchemeWD()
        {
            Microsoft.Office.Interop.Word.Chart _chart = null;

            try
            {
                _chart = GetActiveChart();

                if (_chart != null)
                    ApplyColorSchemeWD(GetChartTag(_chart, "colorscheme"));
            }
            finally
            {
                if (_chart != null)
                    Marshal.ReleaseComObject(_chart);
            }
        }
    }
}
