using telteZo.Resources;
using System.Xml;

namespace telteZo.Modules.DesignChecker.Settings
{
    /// <summary>
    /// Edits the allowed arrow heads.
    /// </summary>
    public class LineArrowHeadSettingsForm : RuleValuesSettingsForm
    {
        /// <summary>
        /// The columns are length, style, width and autofix, each an attribute of one value element
        /// of the rule.
        /// </summary>
        public LineArrowHeadSettingsForm(XmlElement xRule, XmlElement xProfileRule)
            : base(xRule, xProfileRule, new[] { "length", "style", "width", "autofix" }, new CustomizableResourceManager(typeof(telteZo.Resources.Modules.DesignChecker.Settings.LineArrowHeadSettingsForm)))
        {
        }
    }
}
