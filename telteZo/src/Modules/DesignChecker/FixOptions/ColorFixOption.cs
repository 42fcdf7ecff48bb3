/*
 * Fix option carrying an Office color format, displayed through that format's own ToString instead
 * of the label.
 */
using telteZo.Modules.DesignChecker.Model;

namespace telteZo.Modules.DesignChecker.FixOptions {
	public class ColorFixOption : FixOption {
		public OfficeColorFormat ColorFormat { get; private set; }

		public ColorFixOption(string label, bool autoFix, OfficeColorFormat cf)
			: base(label, autoFix) {
			this.ColorFormat = cf;
		}

		public override string ToString() {
			return this.ColorFormat.ToString();
		}
	}
}
