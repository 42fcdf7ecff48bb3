/*
 * Fix option carrying an animation effect number. Its display text is a localized resource looked
 * up by the effect's enum member name.
 */
using Microsoft.Office.Interop.PowerPoint;
using static telteZo.Resources.Modules.DesignChecker.Model;

namespace telteZo.Modules.DesignChecker.FixOptions {
	public class AnimationFixOption : FixOption {
		public int EffectType { get; private set; }

		public AnimationFixOption(string label, bool autoFix, int effectType)
			: base(label, autoFix) {
			this.EffectType = effectType;
		}

		public override string ToString() {
			// -1 means no effect and is never cast to the enum; it has its own resource key.
			if (this.EffectType == -1) {
				return ResourceManager.GetString("msoAnimEffectNone");
			}

			return ResourceManager.GetString(((MsoAnimEffect)this.EffectType).ToString());
		}
	}
}
