/*
 * Fix option wrapping an XML element. Its display text is the element's label attribute in the
 * current culture, not the empty base label.
 */
using System.Xml;
using telteZo.Helpers;

namespace telteZo.Modules.DesignChecker.FixOptions {
	public class FormatFixOption : FixOption {
		public XmlElement Xml { get; private set; }

		public FormatFixOption(bool autoFix, XmlElement xml)
			: base("", autoFix) {
			this.Xml = xml;
		}

		public override string ToString() {
			return XmlHelpers.GetAttributeInCurrentCulture(this.Xml, "label");
		}
	}
}
