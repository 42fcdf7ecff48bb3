/*
 * Fix option holding a line dash style; its display text is looked up in the model resources by
 * the enum member name.
 */
using Microsoft.Office.Core;
using ModelResources = telteZo.Resources.Modules.DesignChecker.Model;

namespace telteZo.Modules.DesignChecker.FixOptions
{
    public class LineDashStyleFixOption : FixOption
    {
        public MsoLineDashStyle DashStyle
        {
            get;
            private set;
        }

        public LineDashStyleFixOption(string label, bool autoFix, MsoLineDashStyle dashStyle) : base(label, autoFix, false)
        {
            this.DashStyle = dashStyle;
        }

        public override string ToString()
        {
            // For example, msoLineDash is looked up under the key "msoLineDash", and a missing key
            // makes GetString return null.
            return ModelResources.ResourceManager.GetString(this.DashStyle.ToString());
        }
    }
}
