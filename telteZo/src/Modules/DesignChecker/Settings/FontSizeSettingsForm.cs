using telteZo.Resources;
using System.Xml;

namespace telteZo.Modules.DesignChecker.Settings
{
    /// <summary>
    /// Edits the allowed font sizes per layout.
    /// </summary>
    public class FontSizeSettingsForm : RuleValuesSettingsForm
    {
        /// <summary>
        /// The columns are layout id, size and autofix, each an attribute of one value element of
        /// the rule.
        /// </summary>
        public FontSizeSettingsForm(XmlElement xRule, XmlElement xProfileRule)
            : base(xRule, xProfileRule, new[] { "layoutId", "size", "autofix" }, new CustomizableResourceManager(typeof(telteZo.Resources.Modules.DesignChecker.Settings.FontSizeSettingsForm)))
        {
        }
    }
}
