using telteZo.Resources;
using System.Xml;

namespace telteZo.Modules.DesignChecker.Settings
{
    /// <summary>
    /// Edits the allowed fonts (names, styles, title, symbol, auto-fix).
    /// </summary>
    public class FontSettingsForm : RuleValuesSettingsForm
    {
        /// <summary>
        /// The grid shows these attributes as columns, in this order, and each one is read from and
        /// written to a value element.
        /// </summary>
        public FontSettingsForm(XmlElement xRule, XmlElement xProfileRule)
            : base(xRule, xProfileRule, new[] { "name", "nameFarEast", "nameComplexScript", "bold", "italic", "underlineStyle", "title", "symbol", "autofix" }, new CustomizableResourceManager(typeof(telteZo.Resources.Modules.DesignChecker.Settings.FontSettingsForm)))
        {
        }
    }
}
