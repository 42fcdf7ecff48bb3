/*
 * Fix option carrying a target auto shape type and its adjustments string. It has no ToString
 * override, so it displays its Label.
 */
using Microsoft.Office.Core;

namespace telteZo.Modules.DesignChecker.FixOptions {
	public class AutoShapeFixOption : FixOption {
		public MsoAutoShapeType AutoShapeType { get; private set; }
		public string Adjustments { get; private set; }

		public AutoShapeFixOption(string label, MsoAutoShapeType autoShapeType, string adjustments, bool autoFix)
			: base(label, autoFix) {
			this.AutoShapeType = autoShapeType;
			this.Adjustments = adjustments;
		}
	}
}
