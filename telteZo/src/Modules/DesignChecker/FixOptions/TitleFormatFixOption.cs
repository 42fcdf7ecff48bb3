/*
 * Fix option pairing a captured title shape format with an optional XML element, which stays null
 * when not given.
 */
using System.Xml;
using telteZo.Modules.DesignChecker.Model;

namespace telteZo.Modules.DesignChecker.FixOptions {
	public class TitleFormatFixOption : FixOption {
		public PowerPointShapeFormat Format { get; private set; }
		public XmlElement XmlValue { get; private set; }

		public TitleFormatFixOption(string label, bool autoFix, PowerPointShapeFormat format, XmlElement xValue = null)
			: base(label, autoFix) {
			this.Format = format;
			this.XmlValue = xValue;
		}
	}
}
