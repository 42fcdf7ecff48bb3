/*
 * Builds the labels for the two redo buttons from tags stored on the active chart, naming the
 * preset or color scheme last applied to it. Other ids, and any exception, fall through to the
 * base label.
 */
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using telteZo.Helpers;
using telteZo.Ribbon;
using Microsoft.Office.Interop.Excel;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

namespace telteZo.Modules.ChartWizard
{
    public partial class ChartWizard : Module
    {
        public override string GetLabel(string id, string tag = null, object control = null)
        {
            // Declared outside the try so the finally block can release the COM reference on every
            // exit path.
            dynamic chart = null;
            try
            {
                switch (id)
                {
                    case "RedoPreset":
                        chart = GetActiveChart();
                        // With no active chart the label is null.
                        if (chart == null) return null;
                        string presetId = GetChartTag(chart, "preset");
                        RibbonManager.InvalidateControl("telteZo.ChartWizard.Presets");
                        // A matching preset element supplies its name attribute; an unknown or
                        // missing id shows the raw tag value in square brackets instead.
                        if (XmlConfig?.SelectSingleNode("/rendavo/presets/group/preset[@id='" + presetId + "']") is XmlElement preset)
                            return string.Format(ResourceManager.GetString("Redo_Label"), preset.GetAttribute("name"));
                        else
                            return string.Format(ResourceManager.GetString("Redo_Label"), $"[{GetChartTag(chart, "preset")}]");
                    case "RedoColor":
                        chart = GetActiveChart();
                        if (chart == null) return null;
                        RibbonManager.InvalidateControl("telteZo.ChartWizard.Colors");
                        return string.Format(ResourceManager.GetString("Redo_Label"), GetChartTag(chart, "colorscheme"));
                }
            }
            catch {}
            finally
            {
                if (chart != null)
                    Marshal.ReleaseComObject(chart);
            }
            // Reached for unhandled ids and after any exception, which the empty catch discards.
            return base.GetLabel(id, tag, control);
        }
    }
}
