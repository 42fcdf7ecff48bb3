/*
 * Fix option for a shadow type number, displayed through the resource key 'msoShadow' followed by
 * the number; type 3 reads key 'msoShadow3'.
 */
using static telteZo.Resources.Modules.DesignChecker.Model;

namespace telteZo.Modules.DesignChecker.FixOptions {
	public class ShadowFixOption : FixOption {
		public int Type { get; private set; }

		public ShadowFixOption(string label, bool autoFix, int type)
			: base(label, autoFix) {
			this.Type = type;
		}

		public override string ToString() {
			return ResourceManager.GetString("msoShadow" + this.Type.ToString());
		}
	}
}
